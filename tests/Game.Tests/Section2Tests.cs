/*
 * Plays section 2's three games with simulated touches and checks their rules: fishing in 2_1,
 * filling and freezing ice moulds in 2_2, and building the igloo and snowman in 2_3. Each test
 * launches Section2Scene.Build and enters a game. Its helpers wait for each item or button to be
 * ready before touching it, because the games animate things in and take input only at set
 * moments. Progress is read from m_JobCounter, with the expected value asserted after each step.
 * Some tests leave midway through the back button and re-enter to check the game starts over.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Section 2: 2_1 fishing, 2_2 ice moulds, 2_3 igloo and snowman, played through the shell.</summary>
public class Section2Tests : GameTest
{
	// ---- helpers ----

	/// <summary>Runs until the given game is the active scene and control is given back.</summary>
	bool OnScreen(UI_Button_Move b)
	{
		// The button counts as on screen only when it is active and its screen point lies strictly
		// inside the screen rectangle, so a button still sliding in from outside gives false.
		Vector3 p = s.ToScreen(b.transform.position);
		return b.gameObject.activeInHierarchy && p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height;
	}

	/// <summary>Waits for a slid-in button to settle, then taps it through InputRaycast.</summary>
	void TapButton(UI_Button_Move b)
	{
		// The extra half second lets the slide finish after the button first comes into view.
		Until(() => OnScreen(b), 20f, b.name + " on screen");
		Engine.Run(0.5f);
		s.Tap(b.transform.position);
	}

	// ---- 2_1 ----

	/// <summary>The rod swings through its middle (a tap there casts the same way whether or not the swing snaps back).</summary>
	static bool Middle(G21_Pinguin p, float restAngle)
	{
		// DeltaAngle gives the shortest signed difference, so 359 and 1 degrees are 2 apart.
		// Within 3 degrees of the rest angle counts as the middle.
		return Mathf.Abs(Mathf.DeltaAngle(p.m_Fishing_Rod.localRotation.eulerAngles.z, restAngle)) < 3f;
	}

	static bool UnderHook(G21_Pinguin p, G21_Fish f) { return Near(p, f, 0.3f); }

	/// <summary>The rod's line at the fish's depth: true if the fish will be within range of it when the hook arrives.</summary>
	static bool Near(G21_Pinguin p, G21_Fish f, float range)
	{
		// Follows the rod's line from its pivot at world angle a down to the fish's height. dist
		// is the length along the line to that height, and cross is the x where the line gets
		// there.
		Transform rod = p.m_Fishing_Rod;
		float a = rod.rotation.eulerAngles.z * Mathf.Deg2Rad;
		float rest = p.v_Fishing_Rod_Scale.z * p.f_X_koef;
		// Example: a rod at 270 degrees points straight down, so sin is -1 and cos is 0. dist is
		// then just the height gap, and cross is the rod's own x.
		float dist = (rod.position.y - f.transform.position.y) / -Mathf.Sin(a);
		float cross = rod.position.x + dist * Mathf.Cos(a);
		// travel is the time the hook needs to grow from the rod's resting length
		// (v_Fishing_Rod_Scale.z times f_X_koef) to dist at f_Catch_speed.
		float travel = (dist - rest) / (p.f_Catch_speed * p.f_X_koef);
		// ahead is where the fish will be by then, moving right when flipX is set and left
		// otherwise, at v_SpeedRange.x.
		float ahead = f.transform.position.x + (f.m_render.flipX ? 1f : -1f) * f.v_SpeedRange.x * travel;
		return Mathf.Abs(ahead - cross) < range;
	}

	[Fact]
	public void Fishing_TenFishCaughtFreezeThePenguinAndNextOpensTheMoulds()
	{
		Launch(Section2Scene.Build);
		s.Tap(s.houses[1].transform.position);
		WaitScene("2_1");
		Game_2_1_manager g = (Game_2_1_manager)s.Current;
		G21_Pinguin p = g.m_Pinguin;
		// The rod's angle on entry is taken as the centre of its swing.
		float restAngle = p.m_Fishing_Rod.localRotation.eulerAngles.z;

		int casts = 0;
		// Each pass waits for the rod to swing again and stops at ten fish. Otherwise it waits for
		// a good moment, taps and waits for the cast to start. Twenty casts is the cap allowed for
		// ten fish.
		while (true)
		{
			Until(() => p.m_enabled, 10f, "the rod to swing again");
			if (g.m_JobCounter == 10) break;
			Assert.True(++casts <= 20, "too many casts for ten fish: " + g.m_JobCounter);
			// A player taps as the rod swings through its middle with a fish about to pass under it.
			Until(() => Middle(p, restAngle) && g.m_Fish_manager.m_Fishes.Any(f => f.gameObject.activeSelf && f.m_enabled && UnderHook(p, f)), 30f, "a fish under the rod after " + g.m_JobCounter + " fish in " + casts + " casts");
			// A tap at the world origin triggers the cast.
			s.Tap(Vector3.zero);
			Until(() => !p.m_enabled, 1f, "the cast");
		}

		Assert.Equal(1f, g.m_Progress_Bar.f_Value);
		Rect zone = p.Catched_Fish_Zone;
		// Caught fish stay active but are no longer enabled; all ten must have x between zone.x
		// and zone.width.
		Assert.Equal(10, g.m_Fish_manager.m_Fishes.Count(f => f.gameObject.activeSelf && !f.m_enabled
			&& f.transform.position.x >= zone.x && f.transform.position.x <= zone.width));
		TapButton(s.ui.but_Next);
		// Tapping Next fires the freeze trigger and shows the think bubble before 2_2 opens.
		Assert.Contains("_freeze", p.m_Animator.triggers);
		Assert.True(p.m_Think_Bubble.gameObject.activeSelf);
		WaitScene("2_2");
		NoExceptions();
	}

	[Fact]
	public void Fishing_AMissEndsOnTheBottomAndTheRodSwingsAgain()
	{
		Launch(Section2Scene.Build);
		Game_2_1_manager g = (Game_2_1_manager)SwitchTo("2_1");
		G21_Pinguin p = g.m_Pinguin;
		float restAngle = p.m_Fishing_Rod.localRotation.eulerAngles.z;
		Until(() => p.m_enabled, 10f, "the rod to swing");
		// No fish anywhere near the rod's line, and the rod well off its rest angle.
		Until(() => Mathf.Abs(Mathf.DeltaAngle(p.m_Fishing_Rod.localRotation.eulerAngles.z, restAngle)) > 8f
			&& g.m_Fish_manager.m_Fishes.All(f => !f.gameObject.activeSelf || !Near(p, f, 1.5f)), 30f, "clear water");
		s.Tap(Vector3.zero);
		// The tap stops the swing within the same call.
		Assert.False(p.m_enabled);
		// The line goes out the way the rod pointed when the player tapped.
		float cast = p.m_Fishing_Rod.localRotation.eulerAngles.z;
		Engine.Run(0.3f);
		// The angle holds, to 2 decimals, for 0.3 s, so the line keeps the direction of the tap.
		Assert.Equal(cast, p.m_Fishing_Rod.localRotation.eulerAngles.z, 2);
		Assert.True(Mathf.Abs(Mathf.DeltaAngle(cast, restAngle)) > 5f);
		Until(() => p.m_enabled, 5f, "the rod back");
		Assert.Equal(0, g.m_JobCounter);
		// After the miss the rod is back at its resting length and no fish was caught.
		Assert.Equal(p.v_Fishing_Rod_Scale.z, p.m_Fishing_Rod.localScale.x);
		Assert.All(g.m_Fish_manager.m_Fishes, f => Assert.True(f.m_enabled || !f.gameObject.activeSelf));
		NoExceptions();
	}

	// ---- 2_2 ----

	/// <summary>The item controller takes touches (the game has given the player control).</summary>
	bool ItemsListen() { return s.sm.m_InputClass.m_TouchReceivers.Contains(s.sm.m_itemController); }

	/// <summary>
	/// Filled slots are switched off, as ItemDragTests shows, so this picks the first free one.
	/// First throws if none is left.
	/// </summary>
	static G_Helper FreeSlot(G_Following_Item item) { return item.m_Help_Obj.First(h => h.m_enabled); }

	/// <summary>Drags the item from where it lies onto the point, then lets the drop settle.</summary>
	void DragItem(G_Following_Item item, Vector3 to)
	{
		s.Drag(item.transform.position, to);
		// 0.3 s lets the drop settle before the caller checks it.
		Engine.Run(0.3f);
	}

	void PlaceMoulds(Game_2_2_manager g)
	{
		// Waits until every mould can be taken and the item controller is listening.
		Until(() => g.m_Items_Form_brix.All(f => f.b_mayTaken) && ItemsListen(), 5f, "the moulds in the panel");
		foreach (G_Following_Item mould in g.m_Items_Form_brix)
		{
			int before = g.m_JobCounter;
			DragItem(mould, FreeSlot(mould).transform.position);
			Until(() => g.m_JobCounter == before + 1, 5f, "a mould placed");
		}
	}

	[Fact]
	public void Moulds_FilledFrozenAndBrokenOutThenNextOpensTheIgloo()
	{
		Launch(Section2Scene.Build);
		Game_2_2_manager g = (Game_2_2_manager)SwitchTo("2_2");
		PlaceMoulds(g);
		// The bucket is the first entry of m_Lapa.m_items.
		G22_Vedro bucket = (G22_Vedro)g.m_Lapa.m_items[0]._item;
		Transform hole = s.roots["2_2"].GetComponentInChildren<G22_Prorub>().transform;
		// The moulds were placed as jobs 1 to 4. Each pass fills the bucket (job 5 + 2k) and pours
		// into mould k (job 6 + 2k), so k = 3 ends at 11. The four taps below reach 15, and the
		// count reads 16 by the time 2_3 is reached.
		for (int k = 0; k < 4; k++)
		{
			Until(() => bucket.b_mayTaken, 10f, "the bucket to take");
			DragItem(bucket, hole.position);
			Until(() => g.m_JobCounter == 5 + 2 * k && bucket.b_mayTaken, 10f, "the bucket filled");
			DragItem(bucket, g.m_Items_Form_brix[k].transform.position);
			Until(() => g.m_JobCounter == 6 + 2 * k, 10f, "the mould filled");
		}
		// Frozen moulds are those with b_OnGesture set, and only then do taps break the bricks
		// out.
		Until(() => g.m_Items_Form_brix.All(f => f.b_OnGesture), 20f, "the frozen moulds");
		Assert.False(bucket.gameObject.activeSelf);
		Assert.Equal("-40", g.m_Termometr.m_Text.text);
		foreach (G_Following_Item mould in g.m_Items_Form_brix)
		{
			int before = g.m_JobCounter;
			s.Tap(mould.transform.position);
			Until(() => g.m_JobCounter == before + 1, 5f, "a brick broken out");
		}
		TapButton(s.ui.but_Next);
		// After Next every mould shows its ice brick and sits under the panel.
		Assert.All(g.m_Items_Form_brix, f => Assert.True(((G22_Form_For_Brix)f).m_IceBrix.activeSelf));
		Assert.All(g.m_Items_Form_brix, f => Assert.Same(g.m_Panel.transform, f.transform.parent));
		WaitScene("2_3");
		Assert.Equal(16, g.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Moulds_DropsOffTargetOrOnTheWrongTargetReturn()
	{
		Launch(Section2Scene.Build);
		Game_2_2_manager g = (Game_2_2_manager)SwitchTo("2_2");
		G22_Form_For_Brix mould = (G22_Form_For_Brix)g.m_Items_Form_brix[0];
		Until(() => mould.b_mayTaken && ItemsListen(), 5f, "the moulds in the panel");
		Vector3 inPanel = mould.transform.position;
		// (-3, -1) is off every slot, so the mould must glide back to its panel spot with its icon
		// showing.
		DragItem(mould, new Vector3(-3f, -1f, 0f));
		Until(() => mould.b_mayTaken, 5f, "the mould back");
		Assert.Equal(inPanel, mould.transform.position);
		Assert.True(mould.m_Icon.activeSelf);
		Assert.Equal(0, g.m_JobCounter);

		PlaceMoulds(g);
		G22_Vedro bucket = (G22_Vedro)g.m_Lapa.m_items[0]._item;
		Transform hole = s.roots["2_2"].GetComponentInChildren<G22_Prorub>().transform;
		Until(() => bucket.b_mayTaken, 10f, "the bucket to take");
		Vector3 rest = bucket.transform.position;
		// Back asserts a refused drop: the bucket returns exactly to rest and the counter is
		// unchanged.
		void Back(Vector3 to)
		{
			int before = g.m_JobCounter;
			DragItem(bucket, to);
			Until(() => bucket.b_mayTaken, 5f, "the bucket back");
			Assert.Equal(rest, bucket.transform.position);
			Assert.Equal(before, g.m_JobCounter);
		}
		// Use asserts an accepted drop: one more job, and the bucket can be taken again.
		void Use(Vector3 to)
		{
			int before = g.m_JobCounter;
			DragItem(bucket, to);
			Until(() => g.m_JobCounter == before + 1 && bucket.b_mayTaken, 10f, "the bucket used");
		}
		// The position of mould 0, the mould that gets filled first.
		Vector3 filled = mould.transform.position;
		Back(filled);                // empty, on a mould
		Use(hole.position);
		Back(hole.position);         // full, on the hole
		Use(filled);
		Use(hole.position);
		Back(filled);                // full, on a mould already filled
		// Four moulds placed plus the three accepted uses make 7.
		Assert.Equal(7, g.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Moulds_BackWhileTheBucketPours_TheNextVisitStartsWithAnEmptyUprightBucket()
	{
		Launch(Section2Scene.Build);
		Game_2_2_manager g = (Game_2_2_manager)SwitchTo("2_2");
		PlaceMoulds(g);
		G22_Vedro bucket = (G22_Vedro)g.m_Lapa.m_items[0]._item;
		Transform hole = s.roots["2_2"].GetComponentInChildren<G22_Prorub>().transform;
		Until(() => bucket.b_mayTaken, 10f, "the bucket to take");
		DragItem(bucket, hole.position);
		Until(() => g.m_JobCounter == 5 && bucket.b_mayTaken, 10f, "the bucket filled");
		DragItem(bucket, g.m_Items_Form_brix[0].transform.position);
		// Leaves while the water particles are still showing, that is, in the middle of the pour.
		Until(() => bucket.PS_Water.activeSelf, 2f, "the pour");
		s.Tap(s.ui.but_BackToMenu.transform.position);
		WaitScene("choose");

		g = (Game_2_2_manager)SwitchTo("2_2");
		// On re-entry the bucket's pivot is back upright.
		Assert.Equal(Quaternion.identity, bucket.m_Pivot_tr.localRotation);
		PlaceMoulds(g);
		Until(() => bucket.b_mayTaken, 10f, "the bucket to take");
		DragItem(bucket, hole.position);
		// After the moulds are placed again, filling the bucket reads 5 again, which shows the
		// counter restarted at zero.
		Until(() => g.m_JobCounter == 5, 10f, "the hole taking the bucket again");
		NoExceptions();
	}

	// ---- 2_3 ----

	/// <summary>Drags each panel item onto a free slot of its own, in the panel's order.</summary>
	void PlaceAll(Game_2_3_manager g, System.Collections.Generic.IEnumerable<G_Following_Item> items)
	{
		// ToList copies the sequence first, so the loop keeps its order even if the source changes
		// while items are placed.
		foreach (G_Following_Item item in items.ToList())
		{
			int before = g.m_JobCounter;
			// The item must also be back on the item layer before it can be dragged.
			Until(() => item.b_mayTaken && item.gameObject.layer == ShellScene.ItemLayer && ItemsListen(), 5f, item.name + " to take");
			DragItem(item, FreeSlot(item).transform.position);
			Until(() => g.m_JobCounter == before + 1, 5f, item.name + " placed");
		}
	}

	/// <summary>Taps a window or door choice in the panel once the panel has come in.</summary>
	void Choose(Game_2_3_manager g, G_Following_Item choice)
	{
		// The panel is in place when its x equals the right anchor's x plus the panel's offset,
		// within 0.01.
		float onScreen = s.sm.m_AnchorRight.position.x + g.m_Panel.m_Offset.x;
		Until(() => choice.gameObject.activeInHierarchy && Mathf.Abs(g.m_Panel.transform.position.x - onScreen) < 0.01f, 5f, choice.name);
		Engine.Run(0.2f);
		s.Tap(choice.transform.position);
	}

	/// <summary>Rolls the ball that has come in: the finger slides left and right of it, then brings it back to its stop.</summary>
	void Roll(G23_SnowBall ball)
	{
		// Holds the finger at the ball's stop point and swings it 0.4 left and right eight times,
		// 0.35 s each. It then returns to the stop and lifts the finger only after the ball is no
		// longer enabled.
		Until(() => ball.m_enabled, 10f, ball.name + " rolled in");
		Vector3 stop = ball.m_Mover.m_Point2.position;
		Engine.TouchDown(s.ToScreen(stop));
		for (int i = 0; i < 8; i++)
		{
			Engine.TouchMove(s.ToScreen(stop + new Vector3(i % 2 == 0 ? -0.4f : 0.4f, 0f, 0f)));
			Engine.Run(0.35f);
		}
		Engine.TouchMove(s.ToScreen(stop));
		Until(() => !ball.m_enabled, 3f, ball.name + " rolled big");
		Engine.TouchUp();
		Engine.Frame();
	}

	[Fact]
	public void Igloo_BuiltFurnishedSnowmanMadeAndThePenguinWalksHomeToTheSalut()
	{
		Launch(Section2Scene.Build);
		Game_2_3_manager g = (Game_2_3_manager)SwitchTo("2_3");
		PlaceAll(g, g.m_Items_IceBrix);
		Choose(g, g.m_Items_Windows[1]);
		TapButton(s.ui.but_Next);
		Choose(g, g.m_Items_Doors[2]);
		TapButton(s.ui.but_Next);
		// The placed bricks, the window and the door bring the counter to 15.
		Until(() => g.m_JobCounter == 15, 2f, "the door confirmed");
		Assert.True(g.m_Windows[1].activeSelf && g.m_Doors[2].activeSelf);

		// The first snowball rolls in leftward, spinning counterclockwise as a leftward roll turns it.
		G23_SnowBall first = (G23_SnowBall)g.m_Items_SnowBalls[0];
		Until(() => first.gameObject.activeSelf, 6f, "the first snowball");
		float spin = first.m_Ball_tr.localEulerAngles.z;
		Engine.Run(0.1f);
		// DeltaAngle handles the wrap at 360 degrees. A positive change of 1 to 90 degrees in 0.1
		// s is a counterclockwise turn about z.
		Assert.InRange(Mathf.DeltaAngle(spin, first.m_Ball_tr.localEulerAngles.z), 1f, 90f);
		foreach (G23_SnowBall ball in g.m_Items_SnowBalls) Roll(ball);
		// The three rolled balls take the count from 15 to 18.
		Until(() => g.m_JobCounter == 18, 10f, "the third snowball in the panel");
		PlaceAll(g, g.m_Items_SnowManParts);
		// PlaceAll adds one job per part, so 29 means 11 snowman parts after the 18.
		Assert.Equal(29, g.m_JobCounter);
		WaitScene("choose", 20f);
		Assert.False(g.m_Pinguin.gameObject.activeSelf);
		Assert.Contains("audio Sound_One one-shot snd_salut", Engine.Events);
		NoExceptions();
	}

	[Fact]
	public void Igloo_RopesWaitForTheBricksAndAnOffTargetBrickReturns()
	{
		Launch(Section2Scene.Build);
		Game_2_3_manager g = (Game_2_3_manager)SwitchTo("2_3");
		G_Following_Item rope = g.m_Ropes[0], brick = g.m_Items_IceBrix[0];
		Until(() => brick.b_mayTaken && ItemsListen(), 5f, "the bricks in the panel");
		Vector3 ropeAt = rope.transform.position, brickAt = brick.transform.position;
		// A rope dropped on its own slot before any brick is placed stays where it was.
		DragItem(rope, rope.m_Help_Obj[0].transform.position);
		Assert.Equal(ropeAt, rope.transform.position);
		DragItem(brick, new Vector3(5f, 3f, 0f));
		Until(() => brick.b_mayTaken, 5f, "the brick back");
		Assert.Equal(brickAt, brick.transform.position);
		Assert.Equal(0, g.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Igloo_BackAfterTheWindowBeforeTheDoor_TheNextVisitKeepsNextHidden()
	{
		Launch(Section2Scene.Build);
		Game_2_3_manager g = (Game_2_3_manager)SwitchTo("2_3");
		PlaceAll(g, g.m_Items_IceBrix);
		Choose(g, g.m_Items_Windows[0]);
		// Leaves after the window is chosen but before the door, while Next is showing.
		Until(() => OnScreen(s.ui.but_Next), 3f, "Next after the window");
		TapButton(s.ui.but_BackToMenu);
		WaitScene("choose");

		g = (Game_2_3_manager)SwitchTo("2_3");
		Engine.Run(1f);
		// On the next visit Next stays hidden and the chosen window is off again.
		Assert.False(OnScreen(s.ui.but_Next));
		Assert.False(g.m_Windows[0].activeSelf);
		NoExceptions();
	}
}
