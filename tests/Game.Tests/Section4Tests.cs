/*
 * Plays section 4's three games with simulated touches and checks their rules. In 4_1 wheat stalks
 * are tapped into a basket. In 4_2 straw balls are rolled and cut, then a house is built and given
 * a window and door. In 4_3 seeds are dragged into a basket. The helpers wait for each item to be
 * offered before touching it, since items arrive by animation. The rule tests cover refused drops,
 * the idle hint in 4_3 and leaving by the back button midway, after which each game must start
 * over with its counter at zero.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Section 4: 4_1 shaking the wheat, 4_2 straw balls, cutting and the house, 4_3 collecting the
/// seeds. Each game is played through with touches, and its rules are checked.
/// </summary>
public class Section4Tests : GameTest
{
	// ---- helpers ----

	T Manager<T>(string id) where T : Game_Manager { return s.roots[id].GetComponent<T>(); }

	/// <summary>Waits until the given game is on screen and takes input.</summary>
	bool OnScreen(UI_Button_Move button)
	{
		// The button counts as shown only when active and more than 60 pixels inside both side
		// edges; y is not checked.
		float x = s.ToScreen(button.transform.position).x;
		return button.gameObject.activeInHierarchy && x > 60f && x < Screen.width - 60f;
	}

	/// <summary>Waits for a HUD button to slide in and taps it (InputRaycast).</summary>
	void TapWhenShown(UI_Button_Move button)
	{
		Until(() => OnScreen(button), 10f, button.name + " shown");
		// 0.4 s lets the button stop sliding before the tap.
		Engine.Run(0.4f);
		s.Tap(button.transform.position);
	}

	/// <summary>Taps every stalk once, on its ear where it stands upright.</summary>
	void TapStalks(Game_4_1_manager m)
	{
		// Taps 2.4 units above each stalk's origin, where its ear is when upright. There are 5
		// stalks and each tap adds one job, so two passes reach 10 and one pass reaches 5.
		foreach (G41_Spica spica in m.m_Spicas) s.Tap(spica.transform.position + new Vector3(0f, 2.4f, 0f));
	}

	void EnterAndWaitForInput41()
	{
		s.Tap(s.houses[3].transform.position);
		WaitScene("4_1", 10f);
		// Input counts as on once the item controller's object is active.
		Until(() => s.sm.m_itemController.gameObject.activeSelf, 5f, "input on");
	}

	/// <summary>
	/// Slides a finger left and right over the arrived ball until it is rolled up and settles;
	/// returns the largest turn of the ball seen while rolling.
	/// </summary>
	float Roll(G42_SolomaVal ball)
	{
		Until(() => ball.m_enabled, 5f, ball.name + " arrived");
		// The finger swings around the rotator's zero x at the ball's height, and turn keeps the
		// widest angle seen.
		float x0 = ball.m_Rotator.f_Zero_X_pos, y = ball.transform.position.y, turn = 0f;
		Engine.TouchDown(s.ToScreen(ball.transform.position));
		Engine.Frame();
		// Up to 30 swings of up to 30 frames each, alternating 0.4 left and right of x0. Both
		// loops stop as soon as the ball is no longer enabled, which means it is rolled up.
		for (int swing = 0; ball.m_enabled && swing < 30; swing++)
			for (int f = 0; f < 30 && ball.m_enabled; f++)
			{
				Engine.TouchMove(s.ToScreen(new Vector3(x0 + (swing % 2 == 0 ? -0.4f : 0.4f), y, 0f)));
				Engine.Frame();
				// DeltaAngle maps z into -180 to 180, so the absolute value is the turn either
				// way.
				turn = Mathf.Max(turn, Mathf.Abs(Mathf.DeltaAngle(0f, ball.m_Ball_tr.eulerAngles.z)));
			}
		Engine.TouchUp();
		Engine.Frame();
		Assert.False(ball.m_enabled, ball.name + " was never rolled up");
		Until(() => s.sm.m_itemController.m_follow_Item == null, 1f, ball.name + " settled");
		// Once settled, the ball is back exactly at x0.
		Assert.Equal(x0, ball.transform.position.x);
		return turn;
	}

	/// <summary>Waits for the paw's scissors and drags them so that their cut point lands on the spot.</summary>
	void DragScissors(G42_Scissors scissors, Vector3 cutAt)
	{
		Until(() => scissors.b_mayTaken, 5f, "scissors brought");
		Vector3 from = scissors.transform.position;
		// The drag is shifted by the gap from the scissors to their cut point, so the cut point
		// lands on cutAt. Example: scissors at (2, 0) with the cut point at (1.5, -0.5) and cutAt
		// at (0, 0) are dragged to (0.5, 0.5).
		s.Drag(from, from + (cutAt - scissors.m_Cut_Point.position));
	}

	/// <summary>Rolls and cuts the given balls of 4_2, each until the paw and the panel are done with it.</summary>
	void MakeBalls(Game_4_2_manager m, int count)
	{
		// The same scissors, the first entry of m_Lapa.m_items, are reused for every ball.
		G42_Scissors scissors = (G42_Scissors)m.m_Lapa.m_items[0]._item;
		for (int i = 0; i < count; i++)
		{
			G42_SolomaVal ball = (G42_SolomaVal)m.m_Items_SolomaBalls[i];
			// The ball must turn more than 10 degrees while rolling. It then ends unrotated and at
			// v_ScaleEnd.
			Assert.True(Roll(ball) > 10f, ball.name + " did not turn while rolling");
			Assert.Equal(Quaternion.identity, ball.m_Ball_tr.rotation);
			Assert.Equal(ball.v_ScaleEnd, ball.m_Ball_tr.localScale);
			DragScissors(scissors, ball.m_Kontur.transform.position);
			// Each ball adds two jobs by the time it is stored in the panel, so balls 0, 1 and 2
			// end at 2, 4 and 6.
			Until(() => m.m_JobCounter == 2 * i + 2, 15f, ball.name + " cut and stored");
			Assert.Same(m.m_Panel.transform, ball.transform.parent);
			Assert.False(scissors.gameObject.activeSelf, "the paw took the scissors away");
		}
	}

	void BuildHouse(Game_4_2_manager m)
	{
		foreach (G_Following_Item part in m.m_Items_HouseParts)
		{
			Until(() => part.b_mayTaken, 5f, part.name + " offered");
			int before = m.m_JobCounter;
			// Each part is dragged onto its first helper and must land exactly there.
			s.Drag(part.transform.position, part.m_Help_Obj[0].transform.position);
			Until(() => m.m_JobCounter == before + 1, 5f, part.name + " placed");
			Assert.Equal(part.m_Help_Obj[0].transform.position, part.transform.position);
		}
	}

	/// <summary>Taps a window or door option once the panel has brought it in.</summary>
	void Choose(Game_4_2_manager m, G_Following_Item option)
	{
		// The panel is in place at x = 7, within 0.01.
		Until(() => option.gameObject.activeInHierarchy && Mathf.Abs(m.m_Panel.transform.position.x - 7f) < 0.01f, 10f, option.name + " offered");
		s.Tap(option.transform.position);
	}

	G33_Basket BasketBrought(Game_4_3_manager m)
	{
		G33_Basket basket = (G33_Basket)m.m_Lapa.m_items[0]._item;
		// The basket is ready once its collider is enabled and input is on.
		Until(() => basket.GetComponent<Collider2D>().enabled && s.sm.m_itemController.gameObject.activeSelf, 5f, "basket brought");
		return basket;
	}

	void IntoBasket(Game_4_3_manager m, G33_Basket basket, TimeScale seed)
	{
		int before = m.m_JobCounter;
		s.Drag(seed.transform.position, basket.transform.position);
		Until(() => m.m_JobCounter == before + 1, 3f, seed.name + " in the basket");
		// A seed taken in is parented under the basket.
		Assert.Same(basket.transform, seed.transform.parent);
	}

	/// <summary>The seed a hint is scaling now (smaller than its full size), or null.</summary>
	static TimeScale Pulsing(Game_4_3_manager m)
	{
		// A seed under 0.99 x scale counts as pulsing; null when every seed is at full size.
		return m.m_Seeds_Scale.FirstOrDefault(t => t.transform.localScale.x < 0.99f);
	}

	// ---- each game played through ----

	[Fact]
	public void Game41_TenShakesFillTheBasket_TheWindSpillsIt_NextLeadsTo42()
	{
		Launch(Section4Scene.Build);
		Game_4_1_manager m = Manager<Game_4_1_manager>("4_1");
		EnterAndWaitForInput41();
		Assert.True(m.m_Basket.gameObject.activeInHierarchy, "the paw brought the basket");

		TapStalks(m);
		Engine.Run(1.2f);
		TapStalks(m);
		// 5 stalks times 2 passes.
		Assert.Equal(10, m.m_JobCounter);
		Engine.Run(1f);
		// A second later every seed hangs under the basket.
		Assert.All(m.m_Spicas, sp => Assert.All(sp.m_Seeds, seed => Assert.Same(m.m_Basket.transform, seed.parent)));

		TapWhenShown(s.ui.but_Next);
		// After Next the basket tilts to f_Basket_Z_angle. Its seeds lose their parent and lie
		// between v_Seeds_Y.y and v_Seeds_Y.x, within 0.02.
		Assert.Equal(m.f_Basket_Z_angle, Mathf.DeltaAngle(0f, m.m_Basket.transform.eulerAngles.z), 2);
		Assert.All(m.m_Spicas, sp => Assert.All(sp.m_Seeds, seed =>
		{
			Assert.Null(seed.parent);
			Assert.InRange(seed.position.y, m.v_Seeds_Y.y - 0.02f, m.v_Seeds_Y.x + 0.02f);
		}));
		Assert.Contains("_idleSad", m.m_Jerboa.m_Animator.triggers);
		WaitScene("4_2", 10f);
		NoExceptions();
	}

	[Fact]
	public void Game42_ThreeBallsRolledAndCut_HouseBuilt_WindowAndDoorChosen_NextLeadsTo43()
	{
		Launch(Section4Scene.Build);
		Game_4_2_manager m = Manager<Game_4_2_manager>("4_2");
		SwitchTo("4_2");

		MakeBalls(m, 3);
		BuildHouse(m);
		// 6 jobs from the three balls plus one for each of the 3 house parts.
		Assert.Equal(9, m.m_JobCounter);

		Choose(m, m.m_Items_Windows[1]);
		TapWhenShown(s.ui.but_Next);
		Assert.True(m.m_Windows[1].activeSelf && !m.m_Windows[0].activeSelf && !m.m_Windows[2].activeSelf, "window 2 shown");
		Choose(m, m.m_Items_Doors[2]);
		TapWhenShown(s.ui.but_Next);
		Assert.True(m.m_Doors[2].activeSelf && !m.m_Doors[0].activeSelf, "door 3 shown");
		WaitScene("4_3", 10f);
		// The window and the door bring 9 to 11.
		Assert.Equal(11, m.m_JobCounter);
		Assert.Contains("_happy", m.m_Jerboa.m_Animator.triggers);
		NoExceptions();
	}

	[Fact]
	public void Game43_AllSeedsGoInTheBasket_SalutThenBackToTheChooser()
	{
		Launch(Section4Scene.Build);
		Game_4_3_manager m = Manager<Game_4_3_manager>("4_3");
		SwitchTo("4_3");
		G33_Basket basket = BasketBrought(m);

		foreach (TimeScale seed in m.m_Seeds_Scale) IntoBasket(m, basket, seed);
		// Every seed counts one job, and afterwards the item controller no longer receives
		// touches.
		Assert.Equal(m.m_Seeds_Scale.Length, m.m_JobCounter);
		Assert.DoesNotContain(s.sm.m_itemController, InputClass.insta.m_TouchReceivers);
		Assert.Contains("_happy", m.m_Jerboa.m_Animator.triggers);
		Until(() => s.sm.m_FinalSalut.gameObject.activeSelf, 2f, "salut");
		WaitScene("choose", 10f);
		NoExceptions();
	}

	// ---- the rules ----

	[Fact]
	public void DropsOffTheTarget_ReturnTheItem_AndLeaveTheJobUndone()
	{
		Launch(Section4Scene.Build);

		// 4_3: a seed dropped above the basket glides back to its spot on the ground.
		Game_4_3_manager m3 = Manager<Game_4_3_manager>("4_3");
		SwitchTo("4_3");
		G33_Basket basket = BasketBrought(m3);
		G33_Carrot seed = m3.m_Seeds_Scale[0].GetComponent<G33_Carrot>();
		Vector3 home = seed.transform.position;
		// A drop 2.5 units above the basket misses it.
		s.Drag(home, basket.transform.position + new Vector3(0f, 2.5f, 0f));
		Until(() => seed.transform.position == home && seed.b_mayTaken, 5f, "seed back on the ground");
		Assert.Same(m3.m_Seeds_parent, seed.transform.parent);
		Assert.Equal(0, m3.m_JobCounter);

		// 4_2: scissors whose cut point misses the contour go back to where the paw left them,
		// the contour hides, and the scissors can be taken again for the cut.
		Game_4_2_manager m2 = Manager<Game_4_2_manager>("4_2");
		SwitchTo("4_2");
		G42_SolomaVal ball = (G42_SolomaVal)m2.m_Items_SolomaBalls[0];
		G42_Scissors scissors = (G42_Scissors)m2.m_Lapa.m_items[0]._item;
		Roll(ball);
		Until(() => scissors.b_mayTaken, 5f, "scissors brought");
		Vector3 rest = scissors.transform.position;
		// The cut point lands 2.5 units above the contour, a miss.
		DragScissors(scissors, ball.m_Kontur.transform.position + new Vector3(0f, 2.5f, 0f));
		Until(() => scissors.transform.position == rest && scissors.b_mayTaken, 5f, "scissors back");
		Assert.False(ball.m_Kontur.activeSelf, "contour hidden again");
		Assert.Equal(0, m2.m_JobCounter);
		DragScissors(scissors, ball.m_Kontur.transform.position);
		// The first successful cut adds one job.
		Until(() => m2.m_JobCounter == 1, 5f, "cut after the miss");
		NoExceptions();
	}

	[Fact]
	public void Hint43_PulsesASeedLeftOnTheGround_AfterIdleTime_NeverWhileOneIsHeld()
	{
		Launch(Section4Scene.Build);
		Game_4_3_manager m = Manager<Game_4_3_manager>("4_3");
		SwitchTo("4_3");
		G33_Basket basket = BasketBrought(m);

		IntoBasket(m, basket, m.m_Seeds_Scale[0]);
		// RunUntil returning false means no hint within f_Time_To_Help minus 0.1 s after the seed
		// went in. One must then appear within the next 0.2 s.
		Assert.False(Engine.RunUntil(() => Pulsing(m) != null, m.f_Time_To_Help - 0.1f), "a hint came early");
		Until(() => Pulsing(m) != null, 0.2f, "a hint after f_Time_To_Help");
		Assert.Same(m.m_Seeds_parent, Pulsing(m).transform.parent);
		Engine.Run(0.5f);

		// Held past the hint time: no hint; let go off the basket: the wait starts again.
		TimeScale held = m.m_Seeds_Scale[1];
		Engine.TouchDown(s.ToScreen(held.transform.position));
		Engine.Frame();
		// The seed is held for a full second past the hint time and no hint appears.
		Assert.False(Engine.RunUntil(() => Pulsing(m) != null, m.f_Time_To_Help + 1f), "a hint while a seed is held");
		Engine.TouchUp();
		Engine.Frame();
		// The held seed was released where it was taken, so the counter stays at 1.
		Until(() => Pulsing(m) != null, m.f_Time_To_Help + 0.2f, "a hint after the release");
		Assert.Equal(1, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void BackWhileNextIsShownTakesNextAway()
	{
		Launch(Section4Scene.Build);
		Game_4_1_manager m = Manager<Game_4_1_manager>("4_1");
		EnterAndWaitForInput41();
		TapStalks(m);
		Engine.Run(1.2f);
		TapStalks(m);
		Until(() => OnScreen(s.ui.but_Next), 10f, "Next shown");
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose", 10f);
		// Back while Next is shown takes Next off screen before the chooser is reached.
		Assert.False(OnScreen(s.ui.but_Next));
		// The next visit offers Next only at the game's end again.
		EnterAndWaitForInput41();
		Engine.Run(1f);
		// On the next visit Next stays hidden for a second after input is on.
		Assert.False(OnScreen(s.ui.but_Next));
		NoExceptions();
	}

	[Fact]
	public void Replay41_AfterBackDuringTheWind_StartsClean()
	{
		Launch(Section4Scene.Build);
		Game_4_1_manager m = Manager<Game_4_1_manager>("4_1");
		EnterAndWaitForInput41();
		TapStalks(m);
		Engine.Run(1.2f);
		TapStalks(m);
		TapWhenShown(s.ui.but_BackToMenu);
		Until(() => !s.roots["4_1"].activeSelf, 5f, "left");
		// Checked as soon as the root goes off: the first stalk is already at v_Angle_Z.x, within
		// 1 decimal.
		Assert.Equal(m.v_Angle_Z.x, Mathf.DeltaAngle(0f, m.m_Spicas[0].transform.eulerAngles.z), 1);
		WaitScene("choose", 10f);

		EnterAndWaitForInput41();
		Assert.Equal(0, m.m_JobCounter);
		Assert.Empty(m.m_Basket.m_Childs);
		// Every seed is back under its own stalk.
		Assert.All(m.m_Spicas, sp => Assert.All(sp.m_Seeds, seed => Assert.Same(sp.transform, seed.parent)));
		float[] before = m.m_Spicas.Select(sp => sp.transform.eulerAngles.z).ToArray();
		Engine.Run(0.5f);
		// Half a second later each stalk has moved but stays within plus or minus its
		// m_SinRot.f_Angle.
		for (int i = 0; i < m.m_Spicas.Length; i++)
		{
			float z = Mathf.DeltaAngle(0f, m.m_Spicas[i].transform.eulerAngles.z);
			Assert.InRange(z, -m.m_Spicas[i].m_SinRot.f_Angle - 0.01f, m.m_Spicas[i].m_SinRot.f_Angle + 0.01f);
			Assert.NotEqual(before[i], m.m_Spicas[i].transform.eulerAngles.z);
		}
		TapStalks(m);
		// One pass over the 5 stalks gives 5 jobs.
		Assert.Equal(5, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Replay42_AfterBackAtTheDoors_StartsClean_WithoutTheNextButton()
	{
		Launch(Section4Scene.Build);
		Game_4_2_manager m = Manager<Game_4_2_manager>("4_2");
		SwitchTo("4_2");
		MakeBalls(m, 3);
		BuildHouse(m);
		Choose(m, m.m_Items_Windows[0]);
		TapWhenShown(s.ui.but_Next);
		Until(() => m.m_Items_Doors[0].gameObject.activeInHierarchy, 5f, "doors offered");
		Until(() => !OnScreen(s.ui.but_Next), 2f, "Next gone");
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose", 10f);
		Engine.Run(1f);
		Assert.False(OnScreen(s.ui.but_Next), "Next shown in the chooser");

		SwitchTo("4_2");
		Assert.False(OnScreen(s.ui.but_Next), "Next shown at the start of 4_2");
		Assert.Equal(0, m.m_JobCounter);
		Assert.DoesNotContain(m.m_Windows.Concat(m.m_Doors), w => w.activeSelf);
		Assert.DoesNotContain(m.m_Items_HouseParts.Concat(m.m_Items_Windows).Concat(m.m_Items_Doors), it => it.gameObject.activeSelf);
		MakeBalls(m, 1);
		NoExceptions();
	}

	[Fact]
	public void Replay43_ASeedHintCutOffByBack_ComesBackFullSize()
	{
		Launch(Section4Scene.Build);
		Game_4_3_manager m = Manager<Game_4_3_manager>("4_3");
		SwitchTo("4_3");
		BasketBrought(m);
		Until(() => Pulsing(m) != null, m.f_Time_To_Help + 1f, "a hint");
		// The scene leaves (the press, time_back, then the fade) just after the next hint has begun.
		ButtonBase back = s.ui.but_BackToMenu.GetComponent<ButtonBase>();
		// The subtracted terms are the time from the tap until the root goes off, so the extra 0.1
		// s puts the leave just after the next hint starts.
		Engine.Run(m.f_Time_To_Help - back.m_timePressed - back.m_AfterScaleDelay - m.time_back - s.sm.fadeMiddle + 0.1f);
		s.Tap(back.transform.position);
		Until(() => !s.roots["4_3"].activeSelf, 5f, "left");
		// A seed is still shrunk when the root goes off.
		Assert.NotNull(Pulsing(m));
		WaitScene("choose", 10f);

		SwitchTo("4_3");
		// On re-entry every seed is back at full size.
		Assert.All(m.m_Seeds_Scale, seed => Near(Vector3.one, seed.transform.localScale));
		NoExceptions();
	}

	[Fact]
	public void Replay43_AfterBack_StartsClean_WithEveryBasketSlotFree()
	{
		Launch(Section4Scene.Build);
		Game_4_3_manager m = Manager<Game_4_3_manager>("4_3");
		SwitchTo("4_3");
		G33_Basket basket = BasketBrought(m);
		// Eight seeds go in before leaving.
		for (int i = 0; i < 8; i++) IntoBasket(m, basket, m.m_Seeds_Scale[i]);
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose", 10f);

		SwitchTo("4_3");
		Assert.Equal(0, m.m_JobCounter);
		Assert.All(m.m_Seeds_Scale, seed =>
		{
			Assert.Same(m.m_Seeds_parent, seed.transform.parent);
			// Every seed is back under m_Seeds_parent and can be taken.
			Assert.True(seed.GetComponent<G33_Carrot>().b_mayTaken);
		});
		basket = BasketBrought(m);
		// Three seeds fit again, which shows the slots filled on the last visit were freed.
		for (int i = 0; i < 3; i++) IntoBasket(m, basket, m.m_Seeds_Scale[i]);
		NoExceptions();
	}
}
