/*
 * Plays the section 6 games through simulated touches and checks job counters, object states and
 * scene changes against the expected results. One tracked finger position, kept in world
 * coordinates, is shared by Down, MoveTo and DragPointTo, so each MoveTo glides from wherever the
 * last Down or MoveTo left the finger. Per-game helpers such as SmokeBeesAndOpenHives, Extract,
 * ClearBugs, BuildHouse and Seed chain these gestures with Until waits. The facts call the helpers
 * in the order each game unfolds, so a helper assumes the earlier steps of its game have already
 * run and the counter stands where they left it.
 */
using System;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Section 6 (6_1 bees and honey, 6_2 bugs and the plane, 6_3 the house, 6_4 the garden), played by touch.</summary>
public class Section6Tests : GameTest
{
	/// <summary>
	/// World position of the touch as last sent. Down sets it and MoveTo advances it, so offsets
	/// such as the smoker's nozzle or the hose's water point are measured against where the finger
	/// really is.
	/// </summary>
	Vector3 finger;

	// ---- a finger on the screen, in world coordinates ----

	void Down(Vector3 w) { finger = w; Engine.TouchDown(s.ToScreen(w)); Engine.Frame(); }
	/// <summary>
	/// Glides in seconds*60 frames, but never fewer than two, with one touch move per frame. For
	/// example, 0.2 s gives 12 frames and 0.15 s gives 9. A seconds of 0 still gives two moves, so
	/// Extract's 0f calls step to each point on the circle in two frames.
	/// </summary>
	void MoveTo(Vector3 w, float seconds = 0.2f)
	{
		// The start is captured before the loop because finger is overwritten on every step;
		// lerping from the field itself would make each step shorter than the last.
		Vector3 from = finger;
		int steps = Math.Max(2, (int)(seconds * 60f));
		for (int i = 1; i <= steps; i++)
		{
			finger = Vector3.Lerp(from, w, (float)i / steps);
			Engine.TouchMove(s.ToScreen(finger));
			Engine.Frame();
		}
	}
	/// <summary>
	/// Compares only x and y, ignoring depth, with a 0.01 tolerance, so small float error in a
	/// position does not fail the check.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return ((Vector2)a - (Vector2)b).magnitude < 0.01f; }
	void Up() { Engine.TouchUp(); Engine.Frame(); }
	/// <summary>Drags an item by its centre so that the given point of it lands on the target; it is then on its way.</summary>
	void DragPointTo(G_Following_Item item, Transform point, Vector3 target)
	{
		Down(item.transform.position);
		// Holds still for 0.3 s before moving, so the item is picked up before the offset on the
		// next line is measured.
		Engine.Run(0.3f);
		// Shifts the target by the point's offset from the finger, so the given point ends on the
		// target rather than the finger. That point is the saw's cut point, the packet's pivot or
		// the shovel's dig point. When the point is the item's own transform, this uses the item's
		// position relative to the finger after the hold.
		MoveTo(target - (point.position - finger), 0.3f);
		Up();
		// Once let go, the item stays untakeable until it settles, so a takeable item here means
		// the touch never picked it up.
		Assert.False(item.b_mayTaken, item.name + " was not taken");
	}
	/// <summary>The item may be taken and the item controller listens.</summary>
	bool Takeable(G_Following_Item item) { return item.b_mayTaken && s.sm.m_itemController.gameObject.activeSelf; }
	/// <summary>
	/// A HUD button counts as shown when it is active and within 8.5 units of centre horizontally;
	/// its height is not checked.
	/// </summary>
	bool OnScreen(UI_Button_Move b) { return Mathf.Abs(b.transform.position.x) < 8.5f && b.gameObject.activeInHierarchy; }
	void TapWhenShown(UI_Button_Move b)
	{
		Until(() => OnScreen(b), 10f, b.name + " shown");
		// Lets 0.4 s pass after the button comes within range, then reads its position for the
		// tap.
		Engine.Run(0.4f);
		s.Tap(b.transform.position);
	}
	// ---- 6_1 ----

	/// <summary>From the chooser: swipe the houses along and tap the sixth house.</summary>
	Game_6_1_manager EnterBees()
	{
		Launch(Section6Scene.Build);
		// The swipe from x = 4 to x = -4 scrolls the houses left. The 0.6 s wait lets the scroll
		// settle before the sixth house's position (index 5) is read.
		s.Drag(new Vector3(4f, 0f, 0f), new Vector3(-4f, 0f, 0f));
		Engine.Run(0.6f);
		s.Tap(s.houses[5].transform.position);
		WaitScene("6_1");
		return (Game_6_1_manager)s.Current;
	}

	/// <summary>Holds the smoker's nozzle over each hive a bee is flying to, until every wave has left; then taps each hive.</summary>
	void SmokeBeesAndOpenHives(Game_6_1_manager m)
	{
		G61_Smoker smoker = m.m_Smoker;
		Until(() => smoker.b_OnScreen, 5f, "smoker on screen");
		Down(smoker.transform.position);
		// The nozzle's offset from the finger, taken right after touch-down. Moving the finger to
		// a target minus this offset puts the kick point on that target.
		Vector3 nozzle = smoker.m_Kick_Point.position - finger;
		// Each poll finds the first live bee, moves the nozzle over the hive that bee is heading
		// for, and waits up to 3 s for the bee to be smoked or gone. The poll then re-checks, and
		// the wait ends when the counter reaches 12.
		Until(() =>
		{
			foreach (G61_Bee bee in m.m_Bee_Spawner.m_Bees)
				if (bee.gameObject.activeSelf && bee.i_Health > 0)
				{
					MoveTo(bee.m_TargetHive.m_Bee_point.position - nozzle, 0.15f);
					Engine.RunUntil(() => bee.i_Health <= 0 || !bee.gameObject.activeSelf, 3f);
					break;
				}
			return m.m_JobCounter == 12;
		}, 30f, "all bees smoked");
		// The finger stays down for 1.2 s after the counter reaches 12, then lifts.
		Engine.Run(1.2f);
		Up();
		Assert.Equal(12, m.m_JobCounter);

		// The smoker leaves (the manager let it go); each hive tapped opens its lid.
		G61_Hive[] hives = m.m_Bee_Spawner.m_Hives;
		// Only the third hive's gesture flag is polled. All hives are then tapped in order, 0.6 s
		// apart, after which the fact expects the counter at 15 and each lid at its open point.
		Until(() => hives[2].b_OnGesture, 8f, "hives tappable");
		foreach (G61_Hive hive in hives)
		{
			s.Tap(hive.transform.position);
			Engine.Run(0.6f);
		}
	}

	/// <summary>Drags comb i into the extractor and turns the handle clockwise until it comes back empty.</summary>
	void Extract(Game_6_1_manager m, int i)
	{
		G61_Sota comb = m.m_Sotas[i];
		G61_HonetBucket bucket = m.m_HoneyBucket;
		Until(() => Takeable(comb) && bucket.b_OnScreen, 5f, "comb " + i + " takeable");
		DragPointTo(comb, comb.transform, bucket.transform.position);
		Until(() => bucket.m_Arrows.gameObject.activeSelf, 3f, "comb " + i + " in the extractor");
		Vector3 c = bucket.m_Arrows.transform.position;
		// The finger goes down 1.2 units above the ring's centre, at an angle of 90°.
		Down(c + new Vector3(0f, 1.2f, 0f));
		for (int k = 1; k <= 60 && bucket.m_Arrows.gameObject.activeSelf; k++)
		{
			// Each step lowers the angle by 10°, so the finger moves clockwise around a circle of
			// radius 1.2. For example, k = 9 gives a = 0, the point 1.2 to the right of the
			// centre. Sixty steps make 600°, about 1.7 turns, and the loop stops early once the
			// arrows hide.
			float a = Mathf.PI / 2f - k * 10f * Mathf.Deg2Rad;
			MoveTo(c + new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f) * 1.2f, 0f);
		}
		Up();
		Assert.False(bucket.m_Arrows.gameObject.activeSelf, "the handle is still to turn");
		// The ring shrank while it turned, down to its minimum.
		Assert.Equal(bucket.m_Arrows.f_scale.y, bucket.m_Arrows.m_Sprite.localScale.x, 3);
		// The bees and hives leave the counter at 15, and each comb adds one, so comb 0 gives 16
		// and comb 2 gives 18.
		Until(() => m.m_JobCounter == 16 + i, 5f, "comb " + i + " back empty");
		Assert.Equal(G61_Sota.EState.empty, comb.m_state);
	}

	[Fact]
	public void BeesAreSmokedHivesOpenedCombsSpunAndTheHoneyFillsTheJarThenNextGoesTo62()
	{
		Game_6_1_manager m = EnterBees();
		SmokeBeesAndOpenHives(m);
		G61_Hive[] hives = m.m_Bee_Spawner.m_Hives;
		Assert.Equal(15, m.m_JobCounter);
		foreach (G61_Hive hive in hives) Assert.Equal(hive.m_rooth_point_2.position, hive.m_Rooth.position);

		// Each comb into the extractor, then the handle turned clockwise until it comes back empty.
		G61_HonetBucket bucket = m.m_HoneyBucket;
		// The combs must be extracted in index order, because Extract expects the counter at 16 +
		// i.
		for (int i = 0; i < 3; i++) Extract(m, i);

		// The jar comes; a tap on it (the hint's callback) starts the honey; the bear comes, sad.
		C_Finger hint = s.sm.m_Fingers_manager.m_Finger_Touch;
		// Checking m_function for StartHoney makes sure this is the jar's hint and not an earlier
		// one still showing.
		Until(() => hint.gameObject.activeSelf && hint.m_function == "StartHoney", 5f, "jar hint");
		s.Tap(m.m_Banka.transform.position);
		Until(() => m.m_JobCounter == 19, 6f, "honey in the jar");
		Assert.True(m.m_Banka.m_Bankas[3].activeSelf);
		TapWhenShown(s.ui.but_Next);
		WaitScene("6_2");
		Assert.Contains("_idleSad", m.m_Bear.m_Animator.triggers);
		NoExceptions();
	}

	[Fact]
	public void ACombDroppedBesideTheExtractorGoesBackFullAndIsTakenAgain()
	{
		Launch(Section6Scene.Build);
		Game_6_1_manager m = (Game_6_1_manager)SwitchTo("6_1");
		SmokeBeesAndOpenHives(m);
		G61_Sota comb = m.m_Sotas[1];
		G61_HonetBucket bucket = m.m_HoneyBucket;
		Until(() => Takeable(comb) && bucket.b_OnScreen, 5f, "comb takeable");
		Vector3 place = comb.transform.position;
		// The point (-4, 2) is off the extractor, so the comb must come back to its place, still
		// full, with the counter unchanged at 15.
		DragPointTo(comb, comb.transform, new Vector3(-4f, 2f, 0f));
		Until(() => Takeable(comb), 3f, "comb back");
		Assert.Equal(place, comb.transform.position);
		Assert.Equal(G61_Sota.EState.full, comb.m_state);
		Assert.Equal(15, m.m_JobCounter);
		DragPointTo(comb, comb.transform, bucket.transform.position);
		Until(() => bucket.m_Arrows.gameObject.activeSelf, 3f, "comb in the extractor");
		NoExceptions();
	}

	[Fact]
	public void OnASecondVisitTo61EachCombShowsItsHoneyUntilItIsExtracted()
	{
		Launch(Section6Scene.Build);
		Game_6_1_manager m = (Game_6_1_manager)SwitchTo("6_1");
		SmokeBeesAndOpenHives(m);
		Extract(m, 0);
		Assert.False(m.m_Sotas[0].m_Honey.gameObject.activeSelf);
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose");

		// Switching back reuses the same manager m, so the bees and hives are played again on it
		// before the combs come out.
		SwitchTo("6_1");
		SmokeBeesAndOpenHives(m);
		Until(() => Takeable(m.m_Sotas[0]), 5f, "combs out");
		Assert.All(m.m_Sotas, comb => Assert.True(comb.m_Honey.gameObject.activeInHierarchy, comb.name + " without honey"));
		Extract(m, 0);
		Assert.False(m.m_Sotas[0].m_Honey.gameObject.activeSelf);
		NoExceptions();
	}

	// ---- 6_2 ----

	G62_Brevno Log() { return s.roots["6_2"].GetComponentInChildren<G62_Brevno>(true); }

	/// <summary>Taps the hint away (which starts the game) and every bug of every wave.</summary>
	void ClearBugs(Game_6_2_manager m)
	{
		C_Finger hint = s.sm.m_Fingers_manager.m_Finger_Touch;
		// The wait looks for the StartGame hint specifically; tapping the popup then starts the
		// game.
		Until(() => hint.gameObject.activeSelf && hint.m_function == "StartGame", 3f, "start hint");
		s.Tap(m.m_PanelPopup.transform.position);
		Until(() =>
		{
			// Each poll taps at most one bug that is active in the hierarchy and has b_Ready at 1.
			// Bugs from later waves are caught by later polls within the 10 s, until the counter
			// reaches 1.
			foreach (G31_Bug bug in m.m_PanelPopup.m_Bugs_manager.m_bugs)
				if (bug.gameObject.activeInHierarchy && bug.b_Ready == 1) { s.Tap(bug.transform.position); break; }
			return m.m_JobCounter == 1;
		}, 10f, "all bugs tapped");
	}

	/// <summary>A stroke along a line of the log, the finger a little ahead of the plane, held until it is planed.</summary>
	void Plane(G62_Rubanok plane, CLine line)
	{
		// ahead is 0.3 units along the line. The finger therefore runs 0.3 past the plane's
		// position from start to end, which drags the plane all the way to Point2.
		Vector3 from = line.m_Point1.position, to = line.m_Point2.position, ahead = (to - from).normalized * 0.3f;
		Until(() => plane.m_enabled && Near(plane.transform.position, from), 3f, "plane at the line's start");
		Down(from + ahead);
		MoveTo(to + ahead, 0.5f);
		Until(() => Near(plane.transform.position, to), 3f, "line planed");
		Up();
	}

	[Fact]
	public void BugsTappedWaveByWaveThenThePlaneDroppedOnTheLogPlanesBothLinesAndGoesTo63()
	{
		Launch(Section6Scene.Build);
		Game_6_2_manager m = (Game_6_2_manager)SwitchTo("6_2");
		ClearBugs(m);

		G62_Rubanok plane = m.m_Rubanok;
		G62_Brevno log = Log();
		Until(() => Takeable(plane), 6f, "plane takeable");
		Engine.Run(0.3f);
		// Dropping the plane's centre on the log's centre puts it on the log, ready for the first
		// line.
		DragPointTo(plane, plane.transform, log.transform.position);
		Plane(plane, log.m_Lines[0]);
		Plane(plane, log.m_Lines[1]);
		// Two planed lines bring the counter to 2, after the 1 from the bugs.
		Assert.Equal(2, m.m_JobCounter);
		foreach (CLine line in log.m_Lines) Assert.Equal(line.f_Mask_scale, line.m_Mask.localScale.x);
		WaitScene("6_3");
		NoExceptions();
	}

	[Fact]
	public void ThePlaneDroppedBesideTheLogGlidesBackAndIsTakenAgain()
	{
		Launch(Section6Scene.Build);
		Game_6_2_manager m = (Game_6_2_manager)SwitchTo("6_2");
		ClearBugs(m);
		G62_Rubanok plane = m.m_Rubanok;
		Until(() => Takeable(plane), 6f, "plane takeable");
		Engine.Run(0.3f);
		Vector3 rest = plane.transform.position;
		DragPointTo(plane, plane.transform, new Vector3(-5f, 3f, 0f));
		Until(() => Takeable(plane), 3f, "plane back");
		Assert.Equal(rest, plane.transform.position);
		// The first line's mask stays hidden, showing that the missed drop started no planing.
		Assert.False(Log().m_Lines[0].m_Mask.gameObject.activeSelf);
		DragPointTo(plane, plane.transform, Log().transform.position);
		Until(() => plane.m_enabled, 3f, "plane on the log");
		NoExceptions();
	}

	[Fact]
	public void AfterBackASecondVisitTo62StartsTheBugWavesOver()
	{
		Launch(Section6Scene.Build);
		Game_6_2_manager m = (Game_6_2_manager)SwitchTo("6_2");
		ClearBugs(m);
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose");
		// Assert.Same checks that the revisit hands back the same manager, whose counter must then
		// be 0 again.
		Assert.Same(m, SwitchTo("6_2"));
		Assert.Equal(0, m.m_JobCounter);
		ClearBugs(m);
		Assert.Equal(1, m.m_JobCounter);
		NoExceptions();
	}

	// ---- 6_3 ----

	bool PanelIn(G13_Panel_RightSide panel)
	{
		// A panel counts as in only when it sits exactly at the right anchor plus its offset, so a
		// panel still sliding fails the check.
		return panel.gameObject.activeSelf && panel.transform.position.x == s.sm.m_AnchorRight.position.x + panel.m_Offset.x;
	}

	/// <summary>Drags each house part from the panel to its outline, walls first, then the roof and the chimney.</summary>
	void BuildHouse(Game_6_3_manager m)
	{
		for (int i = 0; i < 6; i++)
		{
			G_Following_Item part = m.m_Items_HouseParts[i];
			// A part is grabbed only when it is takeable, on the item layer and back at scale 1,
			// so it is never taken while still growing or shrinking from an earlier drag.
			Until(() => Takeable(part) && part.gameObject.layer == ShellScene.ItemLayer && part.transform.localScale.x == 1f, 5f, "part " + i + " takeable");
			Engine.Run(0.3f);
			DragPointTo(part, part.transform, part.m_Help_Obj[0].transform.position);
			Until(() => m.m_JobCounter == i + 1, 3f, "part " + i + " placed");
		}
	}

	/// <summary>Saws both boards off, taps the second window in the panel, then Next: the doors come.</summary>
	void SawBoardsAndChooseWindow2(Game_6_3_manager m)
	{
		G52_Saw saw = m.m_Saw;
		// Collects every wood piece under 6_3, inactive ones included. The first two are sawn in
		// order, taking the counter to 7 and 8 after the six parts.
		G52_WoodPiece[] boards = s.roots["6_3"].GetComponentsInChildren<G52_WoodPiece>(true);
		for (int i = 0; i < 2; i++)
		{
			Until(() => Takeable(saw), 5f, "saw takeable");
			// Drops the saw by its cut point, so the blade's tip lands on the board rather than
			// the saw's centre.
			DragPointTo(saw, saw.m_Cut_Point, boards[i].transform.position);
			Until(() => m.m_JobCounter == 7 + i, 3f, "board " + i + " sawn");
		}
		foreach (G52_WoodPiece board in boards) Assert.False(board.m_Collider.enabled);

		Until(() => PanelIn(m.m_Panel) && m.m_Items_Windows[1].gameObject.activeInHierarchy, 5f, "windows in the panel");
		s.Tap(m.m_Items_Windows[1].transform.position);
		Until(() => m.m_Windows[1].activeSelf, 2f, "window 2 on the house");
		TapWhenShown(s.ui.but_Next);
		Until(() => PanelIn(m.m_Panel) && m.m_Items_Doors[2].gameObject.activeInHierarchy, 5f, "doors in the panel");
	}

	[Fact]
	public void HousePartsRoofAndChimneyPlacedBoardsSawnThenAWindowAndADoorChosenWithNextGoesTo64()
	{
		Launch(Section6Scene.Build);
		Game_6_3_manager m = (Game_6_3_manager)SwitchTo("6_3");
		BuildHouse(m);
		foreach (G_Following_Item part in m.m_Items_HouseParts) Assert.Equal(part.m_Help_Obj[0].transform.position, part.transform.position);

		SawBoardsAndChooseWindow2(m);
		s.Tap(m.m_Items_Doors[2].transform.position);
		Until(() => m.m_Doors[2].activeSelf, 2f, "door 3 on the house");
		TapWhenShown(s.ui.but_Next);
		WaitScene("6_4");
		// Only the chosen window (index 1) and the chosen door (index 2) remain active.
		Assert.Equal(new[] { false, true, false, false }, Array.ConvertAll(m.m_Windows, w => w.activeSelf));
		Assert.Equal(new[] { false, false, true, false }, Array.ConvertAll(m.m_Doors, d => d.activeSelf));
		NoExceptions();
	}

	[Fact]
	public void AHousePartDroppedOnAnotherPartsPlaceGoesBackToItsSlot()
	{
		Launch(Section6Scene.Build);
		Game_6_3_manager m = (Game_6_3_manager)SwitchTo("6_3");
		G_Following_Item part = m.m_Items_HouseParts[0], other = m.m_Items_HouseParts[1];
		Until(() => Takeable(part), 3f, "part takeable");
		Engine.Run(0.3f);
		Vector3 slot = part.transform.position;
		DragPointTo(part, part.transform, other.m_Help_Obj[0].transform.position);
		Until(() => Takeable(part), 3f, "part back");
		Assert.Equal(slot, part.transform.position);
		Assert.Equal(0, m.m_JobCounter);
		Assert.True(((G13_HouseItem)part).m_Icon.activeSelf);
		Assert.False(part.m_Help_Obj[0].gameObject.activeSelf);
		// Let go on its slot and taken again at once, a part that grows when taken grows to that size, not past it.
		part.m_Item_ScaleOffset = new Vector3(0.2f, 0.2f, 0f);
		Down(slot);
		Engine.Run(0.2f);
		Up();
		Until(() => Takeable(part), 1f, "part back, still shrinking");
		Down(slot);
		Engine.Run(0.3f);
		Assert.Equal(1.2f, part.transform.localScale.x, 2);
		Up();
		Until(() => Takeable(part), 3f, "part back again");
		Engine.Run(0.3f);
		Assert.Equal(1f, part.transform.localScale.x, 2);
		DragPointTo(part, part.transform, part.m_Help_Obj[0].transform.position);
		Until(() => m.m_JobCounter == 1, 3f, "part placed");
		NoExceptions();
	}

	[Fact]
	public void AfterBackInTheDoorStepASecondVisitTo63StartsWithoutNextAndWithTheHousePartsInThePanel()
	{
		Launch(Section6Scene.Build);
		Game_6_3_manager m = (Game_6_3_manager)SwitchTo("6_3");
		BuildHouse(m);
		SawBoardsAndChooseWindow2(m);
		Assert.False(OnScreen(s.ui.but_Next));
		TapWhenShown(s.ui.but_BackToMenu);
		WaitScene("choose");
		Assert.Same(m, SwitchTo("6_3"));
		// Gives 1.5 s for Next to show up, so that its absence is meaningful.
		Engine.Run(1.5f);
		Assert.False(OnScreen(s.ui.but_Next), "Next is shown at the start of the game");
		// The panel's item list must again be exactly the house parts, in the same order.
		Assert.Equal(m.m_Items_HouseParts, m.m_Panel.m_Items);
		Assert.DoesNotContain(m.m_Windows, w => w.activeSelf);
		BuildHouse(m);
		NoExceptions();
	}

	// ---- 6_4 ----

	void Seed(Game_6_4_manager m, Vector3 at, int jobs)
	{
		G64_Seed_Package packet = m.m_Seed_Package;
		Until(() => Takeable(packet), 5f, "packet takeable");
		// Drops the packet by its pivot. The jobs argument is the counter value expected after
		// this hole.
		DragPointTo(packet, packet.m_Pivot_tr, at);
		Until(() => m.m_JobCounter == jobs, 3f, "hole seeded");
	}

	[Fact]
	public void NineHolesSeededPitsDugAndFlowersWateredThenTheSalutAndBackToTheChooser()
	{
		Launch(Section6Scene.Build);
		Game_6_4_manager m = (Game_6_4_manager)SwitchTo("6_4");
		G31_EarthHole[] holes = s.roots["6_4"].GetComponentsInChildren<G31_EarthHole>(true);
		// Holes are seeded in child order, taking the counter from 1 to 9. The pits then take it
		// from 10 to 18, and the nine flowers from 19 to 27.
		for (int i = 0; i < 9; i++) Seed(m, holes[i].transform.position, i + 1);
		foreach (G31_EarthHole hole in holes) Assert.True(hole.m_enabled);

		G64_Shovel shovel = m.m_Shovel;
		for (int i = 0; i < 9; i++)
		{
			Until(() => Takeable(shovel), 5f, "shovel takeable");
			// Drops the shovel by its dig point on each pit in turn.
			DragPointTo(shovel, shovel.m_Dig_Point, m.m_Pits[i].transform.position);
			Until(() => m.m_JobCounter == 10 + i, 3f, "pit " + i + " dug");
		}

		// The hose let go over the first flower glides back across the others: it waters none of them.
		G64_Shlang hose = m.m_Shlang;
		Until(() => Takeable(hose), 5f, "hose takeable");
		// water is the hose's water point relative to its centre. up lifts the path 2.5 units, so
		// the hose is carried above the flowers and then lowered onto flower 0.
		Vector3 water = hose.m_Water_Point.position - hose.transform.position, up = new Vector3(0f, 2.5f, 0f);
		Down(hose.transform.position);
		MoveTo(finger + up);
		MoveTo(m.m_Flowers[0].transform.position - water + up);
		MoveTo(m.m_Flowers[0].transform.position - water);
		Up();
		Assert.False(hose.b_mayTaken, "the hose was not taken");
		// Flower 0's first stage is still active, which shows that letting go over it did not
		// water it.
		Assert.True(m.m_Flowers[0].m_Flowers[0].gameObject.activeSelf, "the held hose did not water");
		Until(() => hose.b_mayTaken, 3f, "hose back");
		for (int i = 1; i < 9; i++) Assert.DoesNotContain(m.m_Flowers[i].m_Flowers, stage => stage.gameObject.activeSelf);
		Assert.False(hose.m_Animator.gameObject.activeSelf);

		Down(hose.transform.position);
		// The hose is held down and moved from flower 8 to flower 0. Each flower is waited on
		// until its collider is disabled, the test's mark of a watered flower.
		for (int i = 8; i >= 0; i--)
		{
			MoveTo(m.m_Flowers[i].transform.position - water, 0.15f);
			Until(() => !m.m_Flowers[i].m_Collider.enabled, 2f, "flower " + i + " watered");
		}
		Assert.Equal(27, m.m_JobCounter);
		// The hose is held a further 1.2 s before the finger lifts and the scene returns to the
		// chooser.
		Engine.Run(1.2f);
		Up();
		WaitScene("choose");
		Assert.True(Reported("audio Sound_One one-shot snd_salut"));
		Assert.Contains("_happy", m.m_Bear.m_Animator.triggers);
		NoExceptions();
	}

	[Fact]
	public void ASeedPacketOffAHoleOrOnASeededOneComesBackAndAcrossTwoHolesSeedsTheNearer()
	{
		Launch(Section6Scene.Build);
		Game_6_4_manager m = (Game_6_4_manager)SwitchTo("6_4");
		G64_Seed_Package packet = m.m_Seed_Package;
		G31_EarthHole[] holes = s.roots["6_4"].GetComponentsInChildren<G31_EarthHole>(true);
		Until(() => Takeable(packet), 5f, "packet takeable");
		Vector3 rest = packet.transform.position;
		DragPointTo(packet, packet.m_Pivot_tr, new Vector3(0f, 2f, 0f));
		Until(() => Takeable(packet), 3f, "packet back");
		Assert.Equal(rest, packet.transform.position);
		Assert.Equal(0, m.m_JobCounter);

		// Holes 3 and 4 touch; the packet's pivot lands 0.72 from hole 3 and 0.78 from hole 4.
		Seed(m, holes[3].transform.position + new Vector3(0.72f, 0f, 0f), 1);
		Assert.True(holes[3].m_enabled && !holes[4].m_enabled);
		Until(() => Takeable(packet), 3f, "packet back");
		// Hole 3 is now seeded, so a drop on it must send the packet back and leave the counter at
		// 1.
		DragPointTo(packet, packet.m_Pivot_tr, holes[3].transform.position);
		Until(() => Takeable(packet), 3f, "packet back from the seeded hole");
		Assert.Equal(1, m.m_JobCounter);
		NoExceptions();
	}
}
