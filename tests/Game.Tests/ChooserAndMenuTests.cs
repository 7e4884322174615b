using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ChooserAndMenuTests : GameTest
{
	static readonly Vector2 Right = new Vector2(1500f, 400f), Left = new Vector2(400f, 400f);

	/// <summary>
	/// Local position of each house's first shaker; it sits at zero while still, so any nonzero
	/// entry means a house is shaking.
	/// </summary>
	Vector3[] Bodies() { return s.houses.Select(h => h.m_Shakers[0].transform.localPosition).ToArray(); }
	bool Shaking() { return Bodies().Any(p => p != Vector3.zero); }

	[Fact]
	public void SwipeSlidesTheHousesAndHelpFingerStopsOnceUsed()
	{
		Launch();
		C_FingerSlide finger = s.sm.m_Fingers_manager.m_Finger_Slide;
		Assert.True(finger.gameObject.activeSelf);
		float house1 = s.houses[0].transform.position.x;

		ShellScene.DragScreen(Right, Left);
		Engine.Run(0.5f);
		Assert.Equal(0f, Global.f_Choose_X_last, 3);
		// One left swipe moves the first house 8 units left in world space and leaves
		// f_Choose_X_last at 0.
		Assert.Equal(house1 - 8f, s.houses[0].transform.position.x, 3);
		Assert.True(Global.b_ChooseMenu_HelpFinger);
		Assert.False(finger.gameObject.activeSelf);

		// A swipe right brings the first houses back; there is no page left of them.
		ShellScene.DragScreen(Left, Right);
		Engine.Run(0.5f);
		// One right swipe undoes the left one, bringing the value back to 2; a second right swipe
		// leaves it there.
		Assert.Equal(2f, Global.f_Choose_X_last, 3);
		ShellScene.DragScreen(Left, Right);
		Engine.Run(0.5f);
		Assert.Equal(2f, Global.f_Choose_X_last, 3);

		// The finger does not come back on the next visit.
		s.sm.SwitchScene(s.ActiveRoot, s.roots["menu"]);
		s.WaitControl();
		s.sm.SwitchScene(s.ActiveRoot, s.roots["choose"]);
		s.WaitControl();
		Assert.False(finger.gameObject.activeSelf);
		Assert.Equal(8f, s.slider.transform.localPosition.x, 3);
		NoExceptions();
	}

	[Fact]
	public void HousesShakeEveryTwoSecondsButNotDuringASlide()
	{
		// The slide is lengthened to 3 s so the sampled frames below fall inside it; a first shake
		// must come within 2.5 s, and one second later every body is back at zero.
		Launch(sc => sc.slider.f_Slide_Time = 3f);
		Assert.True(Engine.RunUntil(Shaking, 2.5f));
		Engine.Run(1f);
		Assert.False(Shaking());

		ShellScene.DragScreen(Right, Left, 0.1f);
		bool shook = false;
		// Samples every frame, so a single shaking frame during the slide fails the test.
		for (int i = 0; i < 170; i++) { Engine.Frame(); shook |= Shaking(); }
		Assert.False(s.slider.m_enabled);
		Assert.False(shook);
		Assert.True(Engine.RunUntil(Shaking, 3f));
		NoExceptions();
	}

	[Fact]
	public void MainMenuButtonsSlideInAndReachTheServices()
	{
		Launch();
		s.Tap(s.ui.but_BackToMenu.transform.position);
		WaitScene(s.menu);
		Assert.Equal("snd_birds", s.sound.m_Sound_Loop.clip.name);
		Assert.True(s.sound.m_Sound_Loop.isPlaying);
		Assert.Equal("music_mainMenu", s.sound.m_Music.clip.name);
		Assert.Contains("_idleHappy", s.cow.m_Animator.triggers);
		Engine.Run(0.5f);
		// Read after 0.5 s, once the buttons have slid in; the later taps aim at these places.
		Vector3 exit = s.ui.but_Exit.transform.position, play = s.ui.but_Play.transform.position;
		Assert.Equal(new Vector3(-7.5f, 4f, -2f), exit);
		Assert.Equal(new Vector3(0f, -2.5f, -2f), play);

		s.Tap(exit);
		Engine.Run(1f);
		Assert.True(Reported("Application.Quit"));
		s.Tap(s.ui.but_Site.transform.position);
		Engine.Run(1f);
		Assert.True(Reported("Application.OpenURL https://example.com/developer"));
		s.Tap(s.ui.but_Score.transform.position);
		Engine.Run(1f);
		Assert.True(Reported("Application.OpenURL https://example.com/store-page"));

		s.Tap(play);
		Engine.Run(1f);
		// After Play the buttons slide out again: Play drops from y -2.5 to -7.5, and Exit rises
		// from y 4 to 7.
		Assert.Equal(new Vector3(0f, -7.5f, -2f), s.ui.but_Play.transform.position);
		Assert.Equal(new Vector3(-7.5f, 7f, -2f), s.ui.but_Exit.transform.position);
		WaitScene(s.chooser);
		Assert.False(s.sound.m_Sound_Loop.isPlaying);
		NoExceptions();
	}
}
