/*
 * Plays the three games of section 1 through the shell with simulated touches and frames, then
 * checks counters, visuals and scene switches, along with the rules for misses, drops, replays and
 * the tool hand-over. The helpers at the top turn player moves into Engine touch calls. Falling
 * picks the banana to chase, CatchBananas steers the monkey, and DragBy is the shared press, wait,
 * drag and release gesture behind Cut and Carry. PlaceAll, Choose and TapNext drive 1_3 and the
 * Next button. Each test launches with Section1Scene.Build, switches to a root, plays, and ends by
 * checking that Engine logged no exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Section 1: 1_1 (the monkey catches bananas), 1_2 (scissors and axe cut leaves and timbers),
/// 1_3 (the monkey's house), played through the shell with touches as a player would.
/// </summary>
public class Section1Tests : GameTest
{
	/// <summary>
	/// The event text Engine records when a banana reaches the sea; the tests count how often it
	/// appears.
	/// </summary>
	const string Splash = "audio Sound_One one-shot snd_banana_sea";

	// ---- the player's moves ----

	/// <summary>The banana falling nearest the sea (not one being drawn into the basket).</summary>
	static g_11_Banan Falling(Game_1_1_manager m)
	{
		// Stays null when no banana is both active and simulated, for example right after a scene
		// is entered, so every caller handles null.
		g_11_Banan low = null;
		foreach (g_11_Banan b in m.m_Bananas)
			if (b.gameObject.activeSelf && b.m_rig.simulated && (low == null || b.transform.position.y < low.transform.position.y)) low = b;
		return low;
	}

	/// <summary>
	/// Holds a finger on the ground below each falling banana, so the monkey runs there, and lets go
	/// once the basket is under it; until the job counter reaches the count.
	/// </summary>
	void CatchBananas(Game_1_1_manager m, int count)
	{
		// Tracks whether a touch is down so that TouchDown and TouchUp stay paired.
		bool holding = false;
		// The budget is in game seconds. Time.time only advances with Engine.Frame, so a stuck
		// game fails with the count reached so far instead of looping forever.
		double end = Time.time + 60f;
		while (m.m_JobCounter < count)
		{
			Assert.True(Time.time < end, "caught only " + m.m_JobCounter);
			g_11_Banan b = Falling(m);
			// With no banana, dx is 0, so a held finger is lifted and the monkey waits for the
			// next one.
			float dx = b == null ? 0f : b.transform.position.x - m.m_Monkey.transform.position.x;
			// The finger goes down on the ground line y = -3.5 only when the banana is more than
			// 0.2 away. For example, with a banana at x = 2 and the monkey at 0, the press lands
			// at (2, -3.5) and is lifted once the monkey passes 1.8.
			if (!holding && Math.Abs(dx) > 0.2f) { Engine.TouchDown(s.ToScreen(new Vector3(b.transform.position.x, -3.5f, 0f))); holding = true; }
			else if (holding && Math.Abs(dx) <= 0.2f) { Engine.TouchUp(); holding = false; }
			// One frame per pass, so positions change between checks.
			Engine.Frame();
		}
		// A touch left down here would carry over into the caller's next step.
		if (holding) { Engine.TouchUp(); Engine.Frame(); }
	}

	/// <summary>Touches an item, waits for what taking it shows, drags it by the given offset and lets go.</summary>
	void DragBy(Transform item, Func<Vector3> offset, Func<bool> shown)
	{
		// The start is taken before the touch, so the path begins at the item's resting spot.
		Vector3 from = item.position;
		Engine.TouchDown(s.ToScreen(from));
		Engine.Frame();
		// The drag starts only once the game shows it accepted the touch. offset is called after
		// this, so it uses positions as they are once the item is taken.
		Until(shown, 2f, "taking " + item.name + " showed nothing");
		Vector3 to = from + offset();
		// Eighteen equal steps with one frame each: step i lies i/18 of the way, and step 18 lands
		// exactly on the target.
		for (int i = 1; i <= 18; i++) { Engine.TouchMove(s.ToScreen(Vector3.Lerp(from, to, i / 18f))); Engine.Frame(); }
		Engine.TouchUp();
		// The frame after release lets the game handle the drop before the caller checks the
		// result.
		Engine.Frame();
	}

	/// <summary>Takes the tool once it may be taken and drops it with its cut point on the line's centre.</summary>
	void Cut(G_Following_Item tool, Transform cutPoint, G12_Line line)
	{
		// Both conditions must hold: the tool may be taken and is active in the hierarchy.
		Until(() => tool.b_mayTaken && tool.gameObject.activeInHierarchy, 15f, tool.name + " never came");
		// Moves the item by the gap between the cut point and the line's centre. The drag starts
		// only when the line is visible and has grown to full width (x scale above 0.99).
		DragBy(tool.transform, () => line.transform.position - cutPoint.position, () => line.gameObject.activeSelf && line.transform.localScale.x > 0.99f);
	}

	/// <summary>The bottom part of the side panel, once the panel has stopped and dragging is on.</summary>
	G_Following_Item BottomPart(G13_Panel_RightSide panel)
	{
		// Waits for a listed part that may be taken and for the item controller to be active in
		// the hierarchy.
		Until(() => panel.m_Items.Count > 0 && panel.m_Items[0].b_mayTaken && s.sm.m_itemController.gameObject.activeInHierarchy, 15f, "no part to take");
		Engine.Run(0.25f);
		// Index 0 is treated as the bottom part and is read again after the pause.
		return panel.m_Items[0];
	}

	/// <summary>Drags the part onto the slot, whose helpers show while the part is held.</summary>
	void Carry(G_Following_Item part, Vector3 to)
	{
		// Taking counts as shown once any of the part's helpers is active; the offset is computed
		// after taking, so the part ends at the absolute point to.
		DragBy(part.transform, () => to - part.transform.position, () => Array.Exists(part.m_Help_Obj, h => h.gameObject.activeSelf));
	}

	/// <summary>Places the panel's parts one by one on the kind's slots, from slot `first` on.</summary>
	void PlaceAll(Game_1_3_manager m, G_Helper[] slots, int first, int count)
	{
		// Covers slots first to first + count - 1. For example, first = 4 with count = 1 places
		// only the fifth leaf.
		for (int k = first; k < first + count; k++)
		{
			// The counter is read before each drag, so each placement must add exactly one within
			// 3 seconds.
			int jobs = m.m_JobCounter;
			// BottomPart is asked again each time, because the next part only becomes takeable
			// after the panel offers it.
			Carry(BottomPart(m.m_Panel), slots[k].transform.position);
			Until(() => m.m_JobCounter == jobs + 1, 3f, "part " + k + " was not placed");
		}
	}

	/// <summary>Taps a panel choice (a button item) once the panel is in, with the given list shown.</summary>
	void Choose(Game_1_3_manager m, List<G_Following_Item> shown, int index)
	{
		// The panel counts as bringing this list only when its count and first item match shown.
		G13_Panel_RightSide p = m.m_Panel;
		// 7.3 is the panel's stop on screen (the right anchor plus its offset).
		Until(() => p.m_Items.Count == shown.Count && p.m_Items[0] == shown[0] && p.transform.position.x < 7.31f, 8f, "the panel never brought the choices");
		Engine.Run(0.2f);
		// Taps the choice where it stands after the short pause.
		s.Tap(shown[index].transform.position);
	}

	/// <summary>Waits for the Next button to slide on screen and taps it.</summary>
	void TapNext()
	{
		// The button counts as on screen once its x is below 8.5; the replay test treats x above 9
		// as off screen.
		Until(() => s.ui.but_Next.gameObject.activeInHierarchy && s.ui.but_Next.transform.position.x < 8.5f, 20f, "Next never came");
		Engine.Run(0.4f);
		s.Tap(s.ui.but_Next.transform.position);
	}

	// ---- each game played through ----

	[Fact]
	public void Game_1_1_TenBananasCaughtThenRainThenNextLeadsTo_1_2()
	{
		Launch(Section1Scene.Build);
		s.Tap(s.houses[0].transform.position);
		WaitScene("1_1", 10f);
		// IsType both checks the type and casts, so the bar settings below reach the real manager.
		Game_1_1_manager m = Assert.IsType<Game_1_1_manager>(s.Current);
		// A bar that grows to each value over an eighth of a second reaches each one.
		m.m_Progress_Bar.b_Instantly = false;
		m.m_Progress_Bar.f_time_scale = 0.125f;

		// Stops at nine first to check the bar midway.
		CatchBananas(m, 9);
		Engine.Run(0.3f);
		// The bar's x scale is 3.6 at nine catches and 4 at ten, 0.4 per banana, compared to three
		// decimals.
		Assert.Equal(3.6f, m.m_Progress_Bar.m_Line.localScale.x, 3);
		CatchBananas(m, 10);
		Assert.Equal(10, m.m_JobCounter);
		Engine.Run(0.3f);
		Assert.Equal(4f, m.m_Progress_Bar.m_Line.localScale.x, 3);

		// After Next, the rain, the sad trigger and the thought bubble are checked before the
		// switch to 1_2.
		TapNext();
		Assert.True(m.m_Rain_ps.isPlaying);
		Assert.Contains("_sad", m.m_Monkey.m_Animator.triggers);
		Assert.True(m.m_Monkey.m_Think_Bubble.gameObject.activeSelf);
		WaitScene("1_2", 10f);
		// The counter keeps its value of 10 after the scene is left.
		Assert.Equal(10, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Game_1_2_FiveLeavesCutThenFourTimbersThenNextLeadsTo_1_3()
	{
		Launch(Section1Scene.Build);
		Game_1_2_manager m = Assert.IsType<Game_1_2_manager>(SwitchTo("1_2"));
		// The hand's item list holds the scissors at 0 and the axe at 1; the casts fail otherwise.
		G12_Scissors scissors = (G12_Scissors)m.m_Lapa.m_items[0]._item;
		G12_Axe axe = (G12_Axe)m.m_Lapa.m_items[1]._item;

		// Leaves are cut in order, and each cut must raise the counter to k + 1.
		for (int k = 0; k < 5; k++)
		{
			Cut(scissors, scissors.m_Cut_Point, m.m_Lines_Leaf[k]);
			Until(() => m.m_JobCounter == k + 1, 5f, "leaf " + k + " was not cut");
			// A cut leaf's finished object ends up under the map.
			Assert.Same(m.m_Map_tr, m.m_Lines_Leaf[k].m_CompliteObj.transform.parent);
		}
		// The hand takes the scissors away and brings the axe.
		for (int k = 0; k < 4; k++)
		{
			// Timbers count on from the five leaves, so timber k brings the counter to k + 6.
			Cut(axe, axe.m_Cut_Point, m.m_Lines_Timbers[k]);
			Until(() => m.m_JobCounter == k + 6, 5f, "timber " + k + " was not cut");
		}
		Assert.False(scissors.gameObject.activeSelf);
		Assert.Same(m.m_Map_tr, m.m_Bananas.transform.parent);

		TapNext();
		Assert.False(axe.gameObject.activeSelf);
		Assert.Equal(Vector3.one, m.m_Map_tr.localScale);
		WaitScene("1_3", 10f);
		// Nine jobs: 5 leaves plus 4 timbers.
		Assert.Equal(9, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Game_1_3_HouseBuiltAndDecoratedThenTheMonkeyGoesHomeAndTheSalutLeadsBack()
	{
		Launch(Section1Scene.Build);
		Game_1_3_manager m = Assert.IsType<Game_1_3_manager>(SwitchTo("1_3"));

		// Each kind's slots come from its first part's helpers and serve every part of that kind:
		// 8 sticks, then 9 wall pieces.
		PlaceAll(m, m.m_Items_Sticks[0].m_Help_Obj, 0, 8);
		PlaceAll(m, m.m_Items_Puzzles[0].m_Help_Obj, 0, 9);
		Until(() => m.m_Puzzles_Walls[0].gameObject.activeSelf, 1f, "the walls never replaced the pieces");
		PlaceAll(m, m.m_Items_Leafs[0].m_Help_Obj, 0, 4);
		// The fifth leaf is placed on its own so the test can show the rope appears only after it.
		Assert.False(m.m_Rope.gameObject.activeSelf, "the rope came before the fifth leaf");
		PlaceAll(m, m.m_Items_Leafs[0].m_Help_Obj, 4, 1);
		Assert.True(m.m_Rope.gameObject.activeSelf, "the rope did not come after the leaves");
		PlaceAll(m, m.m_Rope.m_Help_Obj, 0, 1);
		// 8 + 9 + 5 + 1 = 23 jobs.
		Assert.Equal(23, m.m_JobCounter);
		foreach (G_Following_Item part in m.m_Items_Sticks)
			Assert.Contains(part.m_Help_Obj, h => h.transform.position == part.transform.position);

		// Picks the second colour, the second window and the third door, each confirmed with Next.
		Choose(m, m.m_Items_Colors, 1);
		TapNext();
		Choose(m, m.m_Items_Windows, 1);
		TapNext();
		Choose(m, m.m_Items_Doors, 2);
		TapNext();

		WaitScene("choose", 10f);
		Assert.True(Reported("audio Sound_One one-shot snd_salut"));
		// The walls take the colour held in the chosen button's params.
		Assert.Equal(m.m_Items_Colors[1].GetComponent<ButtonBase>().m_params._color, m.m_Puzzles_Walls[0].color);
		// Window choice 1 shows the m_Windows_2 set and hides m_Windows_1.
		Assert.True(m.m_Windows_2[0].activeSelf && !m.m_Windows_1[0].activeSelf);
		Assert.True(m.m_Doors[2].activeSelf && !m.m_Doors[0].activeSelf);
		Assert.False(m.m_Monkey.gameObject.activeSelf);
		NoExceptions();
	}

	// ---- the rules ----

	[Fact]
	public void Bananas_1_1_MissedOrDroppedByATurnMidCatchFallIntoTheSeaAndFreeTheirSlot()
	{
		Launch(Section1Scene.Build);
		Game_1_1_manager m = Assert.IsType<Game_1_1_manager>(SwitchTo("1_1"));
		g_11_Busket basket = m.m_Monkey.m_Busket;

		// Left alone, the first banana drops beside the monkey into the sea.
		Until(() => Falling(m) != null, 5f, "no banana came");
		g_11_Banan missed = Falling(m);
		Until(() => !missed.gameObject.activeSelf, 3f, "the missed banana never left");
		// Exactly one splash has been reported so far.
		Assert.True(Reported(Splash));
		Assert.Equal(0, m.m_JobCounter);

		// The next one is caught, and the player turns the monkey while it is drawn in.
		Until(() => Falling(m) != null, 3f, "no second banana");
		g_11_Banan dropped = Falling(m);
		float x = dropped.transform.position.x;
		Engine.TouchDown(s.ToScreen(new Vector3(x, -3.5f, 0f)));
		// The finger stays down until the basket holds this banana.
		Until(() => basket.m_Banan == dropped, 3f, "the monkey did not catch the banana");
		Engine.TouchUp();
		// Presses 2 units from the monkey on the side opposite the sign of x. For example, a
		// banana at x = 3 gives a press 2 units left of the monkey.
		Engine.TouchDown(s.ToScreen(m.m_Monkey.transform.position - 2f * Math.Sign(x) * Vector3.right));
		Engine.Run(0.1f);
		Assert.Null(basket.m_Banan);
		Until(() => !dropped.gameObject.activeSelf, 3f, "the dropped banana never reached the sea");
		// Two splashes: the missed banana and the dropped one.
		Assert.Equal(2, Engine.Events.FindAll(e => e == Splash).Count);
		Assert.Equal(0, m.m_JobCounter);
		Engine.TouchUp();
		NoExceptions();
	}

	[Fact]
	public void Monkey_1_1_RunsToTheFingerAndStopsWhenItIsLiftedEvenAboveTheGround()
	{
		Launch(Section1Scene.Build);
		Game_1_1_manager m = Assert.IsType<Game_1_1_manager>(SwitchTo("1_1"));
		Transform monkey = m.m_Monkey.transform;
		// A point on the ground far to the left, where the monkey must run.
		Engine.TouchDown(s.ToScreen(new Vector3(-6f, -3.5f, 0f)));
		Engine.Run(0.2f);
		Assert.True(monkey.position.x < -0.5f, "the monkey did not run");
		Assert.True(s.sound.m_Sound_Loop.isPlaying);
		// The finger slides up out of the monkey's zone and is lifted there.
		Engine.TouchMove(s.ToScreen(new Vector3(-6f, 3f, 0f)));
		Engine.Frame();
		Engine.TouchUp();
		Engine.Frame();
		// x is read one frame after the lift; 0.3 seconds later it must be exactly the same.
		float x = monkey.position.x;
		Engine.Run(0.3f);
		Assert.Equal(x, monkey.position.x);
		Assert.False(s.sound.m_Sound_Loop.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void Scissors_1_2_DroppedOffTheLineReturnAndTheLineHides()
	{
		Launch(Section1Scene.Build);
		Game_1_2_manager m = Assert.IsType<Game_1_2_manager>(SwitchTo("1_2"));
		G12_Scissors scissors = (G12_Scissors)m.m_Lapa.m_items[0]._item;
		G12_Line line = m.m_Lines_Leaf[0];

		Until(() => scissors.b_mayTaken, 10f, "the scissors never came");
		Vector3 rest = scissors.transform.position;
		// Drops the cut point 1.5 below the line's centre, off the line.
		DragBy(scissors.transform, () => line.transform.position + new Vector3(0f, -1.5f, 0f) - scissors.m_Cut_Point.position, () => line.gameObject.activeSelf);
		Assert.False(line.gameObject.activeSelf);
		Until(() => scissors.b_mayTaken, 3f, "the scissors did not come back");
		// The scissors must return exactly to where they rested.
		Assert.Equal(rest, scissors.transform.position);
		Assert.Equal(0, m.m_JobCounter);

		Cut(scissors, scissors.m_Cut_Point, line);
		Until(() => m.m_JobCounter == 1, 5f, "the cut on the line did not count");
		NoExceptions();
	}

	[Fact]
	public void Parts_1_3_DroppedOffASlotOrOnAFilledOneReturnToThePanel()
	{
		Launch(Section1Scene.Build);
		Game_1_3_manager m = Assert.IsType<Game_1_3_manager>(SwitchTo("1_3"));
		G_Helper[] slots = m.m_Items_Sticks[0].m_Help_Obj;

		// Cast to the house item so its icon and work objects can be checked.
		G13_HouseItem stick = (G13_HouseItem)BottomPart(m.m_Panel);
		Vector3 home = stick.transform.position;
		// (0, 3.5) is a point where there is no slot.
		Carry(stick, new Vector3(0f, 3.5f, 0f));
		Until(() => stick.transform.position == home, 3f, "the stick did not come back");
		Assert.True(stick.m_Icon.activeSelf && !stick.m_Work.activeSelf);
		Assert.DoesNotContain(slots, h => h.gameObject.activeSelf);
		Assert.Equal(0, m.m_JobCounter);

		PlaceAll(m, slots, 0, 1);
		G_Following_Item next = BottomPart(m.m_Panel);
		home = next.transform.position;
		// Drops the second stick onto slot 0, which is already filled.
		Carry(next, slots[0].transform.position);
		Until(() => next.transform.position == home, 3f, "the second stick stayed on the filled slot");
		Assert.Equal(1, m.m_JobCounter);
		Assert.False(slots[0].gameObject.activeSelf);

		PlaceAll(m, slots, 1, 1);
		Assert.Equal(2, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Replay_1_1_AfterBackStartsWithAnEmptyBarAndNoBananas()
	{
		Launch(Section1Scene.Build);
		Game_1_1_manager m = Assert.IsType<Game_1_1_manager>(SwitchTo("1_1"));
		Vector3 start = m.m_Monkey.transform.position;
		CatchBananas(m, 3);
		// Leaves a banana in the air so the replay can show that it is cleared.
		Until(() => Falling(m) != null, 3f, "no banana in the air");
		TapBack();

		SwitchTo("1_1");
		Assert.Equal(0, m.m_JobCounter);
		Assert.Equal(0f, m.m_Progress_Bar.m_Line.localScale.x);
		Assert.Equal(start, m.m_Monkey.transform.position);
		Assert.Null(Falling(m));
		CatchBananas(m, 1);
		// One catch after the replay gives one step of 0.4.
		Assert.Equal(0.4f, m.m_Progress_Bar.m_Line.localScale.x, 3);
		NoExceptions();
	}

	[Fact]
	public void Replay_1_2_AfterBackStartsWithTheLeavesBackAndTheScissorsBroughtAgain()
	{
		Launch(Section1Scene.Build);
		Game_1_2_manager m = Assert.IsType<Game_1_2_manager>(SwitchTo("1_2"));
		G12_Scissors scissors = (G12_Scissors)m.m_Lapa.m_items[0]._item;
		G12_Line first = m.m_Lines_Leaf[0];
		Transform leaf = first.m_CompliteObj.transform;
		Transform leaves = leaf.parent;
		// Records the leaf's parent and local position so the replay can check they are restored.
		Vector3 leafAt = leaf.localPosition;
		Cut(scissors, scissors.m_Cut_Point, first);
		Until(() => m.m_JobCounter == 1, 5f, "the first cut did not count");
		TapBack();

		SwitchTo("1_2");
		Assert.Equal(0, m.m_JobCounter);
		Assert.Same(leaves, leaf.parent);
		Assert.Equal(leafAt, leaf.localPosition);
		Assert.DoesNotContain(m.m_Lines_Leaf, l => l.gameObject.activeSelf);
		// Right after re-entry the scissors cannot be taken yet, because the hand brings them
		// again.
		Assert.False(scissors.b_mayTaken);
		Cut(scissors, scissors.m_Cut_Point, m.m_Lines_Leaf[0]);
		Until(() => m.m_JobCounter == 1, 5f, "the cut after the replay did not count");
		NoExceptions();
	}

	[Fact]
	public void Hand_1_2_AskedForTheNextToolWhileItSlidesIn_FinishesBringingTheScissorsFirst()
	{
		Launch(Section1Scene.Build);
		Game_1_2_manager m = Assert.IsType<Game_1_2_manager>(SwitchTo("1_2"));
		G12_Lapa hand = m.m_Lapa;
		// Waits until the hand is drawn and in state 0, while it slides in.
		Until(() => hand.m_render.enabled && hand.m_state == 0, 5f, "the hand never came");
		Engine.Run(0.1f);
		// Asking for the next tool mid-slide must leave the current item number at 0.
		hand.NextItem();
		Assert.Equal(0, hand.GetCurrentItemNumber());
		Until(() => hand.m_state == 1, 2f, "the hand never stopped");
		// The hand stops at moveXto and still holds the scissors.
		Assert.Equal(hand.moveXto, hand.transform.position.x, 3);
		Assert.Same(hand.m_items[0]._item, hand.GetCurrentItem());
		NoExceptions();
	}

	[Fact]
	public void Replay_1_3_AfterLeavingMidDecorationStartsWithoutNextAndNeedsAColourFirst()
	{
		Launch(Section1Scene.Build);
		Game_1_3_manager m = Assert.IsType<Game_1_3_manager>(SwitchTo("1_3"));
		// The whole build is done so the decoration stage starts.
		PlaceAll(m, m.m_Items_Sticks[0].m_Help_Obj, 0, 8);
		PlaceAll(m, m.m_Items_Puzzles[0].m_Help_Obj, 0, 9);
		PlaceAll(m, m.m_Items_Leafs[0].m_Help_Obj, 0, 5);
		PlaceAll(m, m.m_Rope.m_Help_Obj, 0, 1);
		Choose(m, m.m_Items_Colors, 0);
		// Next appears once a colour has been chosen.
		Until(() => s.ui.but_Next.transform.position.x < 8.5f, 2f, "no Next after the colour");
		TapBack();

		SwitchTo("1_3");
		// After the replay, Next stays off screen until a colour is chosen.
		Assert.True(s.ui.but_Next.transform.position.x > 9f, "Next is shown before any colour");
		Assert.Equal(0, m.m_JobCounter);
		Assert.DoesNotContain(m.m_Puzzles_Walls, w => w.gameObject.activeSelf);
		Assert.Equal(Color.white, m.m_Puzzles_Walls[0].color);
		// The panel offers the first stick again.
		Assert.Equal(m.m_Items_Sticks[0], BottomPart(m.m_Panel));
		NoExceptions();
	}
}
