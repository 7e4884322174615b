/*
 * Checks the no-ads purchase through a store simulator in four cases: declined, approved, already
 * held at launch, and a store that fails to start. Each test reads YSupport.m_isAds, whether the
 * no-ads button is visible and how many interstitials were logged. Interstitials counts these from
 * the engine's event list. The last two tests set up the simulator on a freshly built scene before
 * Launch, so the store state is in place as the game starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

public class PurchaseTests : GameTest
{
	int Interstitials() { return Engine.Events.Count(e => e == "ad: interstitial shown"); }

	/// <summary>
	/// Taps the back button and waits for the menu, plus half a second for it to settle.
	/// </summary>
	void ToMenu()
	{
		s.Tap(s.ui.but_BackToMenu.transform.position);
		WaitScene(s.menu);
		Engine.Run(0.5f);
	}

	/// <summary>
	/// A round trip from the menu to the chooser and back; entering the chooser is where an
	/// interstitial would be shown.
	/// </summary>
	void MenuAndBack()
	{
		s.Tap(s.ui.but_Play.transform.position);
		WaitScene(s.chooser);
		ToMenu();
	}

	[Fact]
	public void NoAdsButtonAsksTheStoreWhichAnswersUnpaid()
	{
		Launch();
		ToMenu();
		s.Tap(s.butAds.transform.position);
		Engine.Run(1f);
		Assert.True(Reported("IAP: purchase of disableads requested"));
		Assert.True(Reported("IAP: purchase of disableads declined (unpaid)"));
		Assert.True(YSupport.m_isAds);
		Assert.True(s.butAds.gameObject.activeSelf);

		int ads = Interstitials();
		s.Tap(s.ui.but_Play.transform.position);
		WaitScene(s.chooser);
		// Ads are still on, so entering the chooser logs exactly one more interstitial.
		Assert.Equal(ads + 1, Interstitials());
		NoExceptions();
	}

	[Fact]
	public void ApprovedPurchaseTurnsAdsOffAndHidesTheButtonForGood()
	{
		Launch();
		ToMenu();
		StoreSimulator.ApprovePurchases = true;
		s.Tap(s.butAds.transform.position);
		Engine.Run(1f);
		Assert.True(Reported("IAP: purchase of disableads approved"));
		Assert.False(YSupport.m_isAds);
		Assert.False(s.butAds.gameObject.activeSelf);

		int ads = Interstitials();
		MenuAndBack();
		// With ads off, the round trip adds no interstitial, and the button stays hidden after it.
		Assert.Equal(ads, Interstitials());
		Assert.False(s.butAds.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void PurchaseHeldByTheStoreAtLaunchHidesTheButton()
	{
		s = ShellScene.Build();
		StoreSimulator.GiveReceipt("disableads");
		s.Launch();
		Assert.False(YSupport.m_isAds);
		ToMenu();
		Assert.False(s.butAds.gameObject.activeSelf);
		MenuAndBack();
		Assert.False(s.butAds.gameObject.activeSelf);
		Assert.Equal(0, Interstitials());
		NoExceptions();
	}

	[Fact]
	public void StoreThatFailsToInitializeLeavesAdsOn()
	{
		s = ShellScene.Build();
		StoreSimulator.FailInitialization = true;
		s.Launch();
		Assert.True(Reported("IAP: initialization failed"));
		Assert.True(YSupport.m_isAds);
		ToMenu();
		Assert.True(s.butAds.gameObject.activeSelf);
		// The failed store leaves ads on, so the single trip into the menu logged one
		// interstitial.
		Assert.Equal(1, Interstitials());
		NoExceptions();
	}
}
