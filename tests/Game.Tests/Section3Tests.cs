/*
 * Tests for the three section 3 mini-games: each test launches the section scene, enters a game
 * through a helper that waits until the game's first item can be taken, then plays it with
 * simulated touches. The helpers either hold one finger down across frames (Press then Release),
 * used for the shovel, or use a single drag. The tests check counters, visibility and positions
 * after each step. Plant, Drop and Dig each wait for the item to settle before returning, so the
 * next action in a test never starts while the previous item is still moving.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Section 3: 3_1 plant seeds, 3_2 build the house and dig the snow, 3_3 harvest carrots.</summary>
public class Section3Tests : GameTest
{
	// ---- a player's hands ----

	/// <summary>Finger down on one point, slides to another and stays down there.</summary>
	void Press(Vector3 from, Vector3 to)
	{
		// The finger goes down and one frame passes before any move. The 18 moves that follow end
		// exactly on the target (i = 18 gives a fraction of 1). The touch is left down so the
		// caller decides how long the item is held.
		Engine.TouchDown(s.ToScreen(from));
		Engine.Frame();
		for (int i = 1; i <= 18; i++)
		{
			Engine.TouchMove(Vector2.Lerp(s.ToScreen(from), s.ToScreen(to), i / 18f));
			Engine.Frame();
		}
	}

	static void Release()
	{
		Engine.TouchUp();
		Engine.Frame();
	}

	/// <summary>
	/// Compares the two positions by distance with a tolerance of 0.001 units, not by exact
	/// equality.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", got " + actual);
	}

	void ControlOn() { Until(() => s.sm.m_itemController.gameObject.activeSelf, 10f, "the item controller is on"); }

	/// <summary>
	/// Passing true includes inactive objects, so hidden seeds and holes are found too. SeedsShown
	/// then counts only the active seeds.
	/// </summary>
	G31_EarthHole[] Holes() { return s.roots["3_1"].GetComponentsInChildren<G31_EarthHole>(true); }
	G31_Seed[] Seeds() { return s.roots["3_1"].GetComponentsInChildren<G31_Seed>(true); }
	int SeedsShown() { return Seeds().Count(x => x.gameObject.activeSelf); }
	G33_Carrot[] Carrots() { return s.roots["3_3"].GetComponentsInChildren<G33_Carrot>(true); }

	/// <summary>
	/// The first item of the paw is cast to the item each game expects. If another type is there,
	/// the cast throws and the test fails at once.
	/// </summary>
	static G31_SeedsPackage Packet(Game_3_1_manager m) { return (G31_SeedsPackage)m.m_Lapa.m_items[0]._item; }
	static G32_Shovel Shovel(Game_3_2_manager m) { return (G32_Shovel)m.m_Lapa.m_items[0]._item; }
	static G33_Basket Basket(Game_3_3_manager m) { return (G33_Basket)m.m_Lapa.m_items[0]._item; }

	/// <summary>Drops the packet with its pivot on the point, and waits until it is back and takeable (or the game is over).</summary>
	void Plant(Game_3_1_manager m, Vector3 at)
	{
		G31_SeedsPackage pk = Packet(m);
		// Offsets the drop point so the packet's pivot, not its own position, lands on the point.
		// For example, with the packet at (0,0) and its pivot at (0,-1), a hole at (2,3) is
		// reached by dragging to (2,4).
		s.Drag(pk.transform.position, at + (pk.transform.position - pk.m_Pivot_tr.position));
		// After the ninth planting the paw takes the packet away, so b_mayTaken would not turn
		// true again. The job counter of 9 ends the wait in that case.
		Until(() => pk.b_mayTaken || m.m_JobCounter == 9, 10f, "the packet comes back");
	}

	/// <summary>Drops a house part on the point, and waits until it is placed or back in the panel.</summary>
	void Drop(Game_3_2_manager m, G13_HouseItem part, Vector3 at)
	{
		s.Drag(part.transform.position, at);
		// A part counts as settled when it is takeable again (sent back) or its first outline is
		// disabled (placed). In both cases every panel item must also be takeable.
		Until(() => (part.b_mayTaken || !part.m_Help_Obj[0].m_enabled) && m.m_Panel.m_Items.All(q => q.b_mayTaken), 6f, "the part is placed or back");
		Engine.Run(0.3f);	// the panel closes the gap
	}

	/// <summary>Places the panel's top part on its outline.</summary>
	G13_HouseItem PlaceFirst(Game_3_2_manager m)
	{
		// A placed part leaves the panel, so item 0 is always the next unplaced part. Five calls
		// place all five parts.
		G13_HouseItem part = (G13_HouseItem)m.m_Panel.m_Items[0];
		Drop(m, part, part.m_Help_Obj[0].transform.position);
		return part;
	}

	/// <summary>Holds the shovel with its blade point on the snow pile until the condition holds, then lets go.</summary>
	void Dig(Game_3_2_manager m, Func<bool> until)
	{
		G32_Shovel sh = Shovel(m);
		// The blade point is put on the pile with the same offset trick as Plant. Press keeps the
		// finger down, so digging goes on until the condition holds or 6 seconds pass, and only
		// then is the finger lifted.
		Press(sh.transform.position, m.m_SnowRooth.transform.position + (sh.transform.position - sh.m_Shovel_Point.position));
		Until(until, 6f, "digging");
		Release();
	}

	Game_3_1_manager Enter31()
	{
		// Index 2 of the houses is the third house.
		s.Tap(s.houses[2].transform.position);
		Until(() => s.ActiveRoot == s.roots["3_1"], 5f, "the third house opens 3_1");
		Assert.True(s.WaitControl());
		Game_3_1_manager m = (Game_3_1_manager)s.Current;
		Until(() => Packet(m).b_mayTaken, 5f, "the paw brings the packet");
		ControlOn();
		return m;
	}

	Game_3_2_manager Enter32()
	{
		Game_3_2_manager m = (Game_3_2_manager)SwitchTo("3_2");
		// Waits for all five parts to be in the panel and takeable before any part is dragged.
		Until(() => m.m_Panel.m_Items.Count == 5 && m.m_Panel.m_Items.All(p => p.b_mayTaken), 5f, "the panel brings the parts");
		ControlOn();
		return m;
	}

	Game_3_3_manager Enter33()
	{
		Game_3_3_manager m = (Game_3_3_manager)SwitchTo("3_3");
		Until(() => Basket(m).GetComponent<Collider2D>().enabled, 5f, "the paw brings the basket");
		ControlOn();
		// At this point the snow object must be off.
		Assert.False(m.m_Snow.gameObject.activeSelf);
		return m;
	}

	// ---- each game played through ----

	[Fact]
	public void Game31_ThreeSeedsInEachOfNineHoles_ThePawTakesThePacket_NextOpens32()
	{
		Launch(Section3Scene.Build);
		Game_3_1_manager m = Enter31();
		G31_SeedsPackage pk = Packet(m);
		Assert.True(s.sm.m_Fingers_manager.m_Finger_Slide.gameObject.activeSelf, "hint finger at job 0");
		Assert.Contains("_walk", m.m_Rabbit.m_Animator.triggers);
		Assert.False(m.m_Snow_PS.isPlaying);

		G31_EarthHole[] holes = Holes();
		// Plant returns only after the packet is back, so the holes are planted strictly one after
		// another.
		foreach (G31_EarthHole hole in holes) Plant(m, hole.transform.position);

		// Nine holes, one job each.
		Assert.Equal(9, m.m_JobCounter);
		Assert.False(s.sm.m_Fingers_manager.m_Finger_Slide.gameObject.activeSelf);
		foreach (G31_EarthHole hole in holes)
		{
			Assert.True(hole.m_enabled);
			Assert.False(hole.m_Collider.enabled);
			foreach (Transform p in hole.m_seeds_Points)
				Assert.Single(Seeds(), x => x.gameObject.activeSelf && (x.transform.position - p.position).magnitude < 0.01f);
		}
		// The paw comes back for the packet; then snow, the sad rabbit's think cloud, and Next.
		Until(() => !pk.gameObject.activeSelf && m.m_Lapa.m_state == 3, 6f, "the paw takes the packet away");
		// Once taken away, the packet is parented to the 3_1 root.
		Assert.Same(s.roots["3_1"].transform, pk.transform.parent);
		Assert.True(m.m_Snow_PS.isPlaying);
		Until(() => m.m_Rabbit.m_Think_Bubble.gameObject.activeSelf, 4f, "the think cloud");
		Assert.Contains("_idleSad", m.m_Rabbit.m_Animator.triggers);
		// Leaves time before tapping Next.
		Engine.Run(1.5f);
		s.Tap(s.ui.but_Next.transform.position);
		Until(() => s.ActiveRoot == s.roots["3_2"], 5f, "Next opens 3_2");
		NoExceptions();
	}

	[Fact]
	public void Game32_FivePartsOnTheirOutlines_TheShovelClearsThePile_ThePawTakesIt_NextOpens33()
	{
		Launch(Section3Scene.Build);
		Game_3_2_manager m = Enter32();
		Assert.True(m.m_Snow_PS.isPlaying);
		G32_Shovel sh = Shovel(m);

		// At the start, every house part is a child of the panel.
		Assert.True(m.m_Items_HouseParts.All(p => p.transform.parent == m.m_Panel.transform));
		for (int i = 0; i < 5; i++) PlaceFirst(m);
		Assert.Equal(5, m.m_JobCounter);
		foreach (G13_HouseItem part in m.m_Items_HouseParts.Cast<G13_HouseItem>())
		{
			Near(part.m_Help_Obj[0].transform.position, part.transform.position);
			Assert.False(part.b_mayTaken);
			Assert.False(part.m_Help_Obj[0].gameObject.activeSelf);
		}
		Assert.Empty(m.m_Panel.m_Items);

		// The panel leaves, the pile fades in, the snowfall stops, the paw brings the shovel.
		Until(() => sh.b_mayTaken, 8f, "the paw brings the shovel");
		// The pile is fully faded in, meaning every layer is active with alpha 1.
		Assert.True(m.m_SnowRooth.m_Renders.All(r => r.gameObject.activeSelf && r.color.a == 1f));
		Assert.False(m.m_Snow_PS.isPlaying);
		Assert.True(s.sm.m_Fingers_manager.m_Finger_Slide.gameObject.activeSelf, "hint finger for the shovel");

		// Seven jobs: the five parts plus two more that are only reached by digging.
		Dig(m, () => m.m_JobCounter == 7);
		Assert.True(m.m_SnowRooth.m_Renders.All(r => !r.gameObject.activeSelf));
		Assert.Contains("_happy", m.m_Rabbit.m_Animator.triggers);
		Until(() => !sh.gameObject.activeSelf && m.m_Lapa.m_state == 3, 6f, "the paw takes the shovel away");
		Engine.Run(1f);
		s.Tap(s.ui.but_Next.transform.position);
		Until(() => s.ActiveRoot == s.roots["3_3"], 5f, "Next opens 3_3");
		// The counter stays at 7 after leaving the game.
		Assert.Equal(7, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Game33_TenCarrotsIntoTheBasket_ThePawTakesIt_SalutThenTheChooser()
	{
		Launch(Section3Scene.Build);
		Game_3_3_manager m = Enter33();
		G33_Basket basket = Basket(m);
		Assert.True(s.sm.m_Fingers_manager.m_Finger_Slide.gameObject.activeSelf, "hint finger at job 0");

		G33_Carrot[] carrots = Carrots();
		Assert.Equal(10, carrots.Length);
		for (int i = 0; i < carrots.Length; i++)
		{
			s.Drag(carrots[i].transform.position, basket.transform.position);
			// Each carrot must raise the counter by exactly one before the next one is dragged.
			Until(() => m.m_JobCounter == i + 1, 5f, "carrot " + i + " in the basket");
		}
		// Each carrot sits in its own slot of the basket, and leaves with it.
		Assert.Equal(10, basket.m_Point2.Select(p => carrots.Count(c => c.transform.parent == basket.transform && (c.transform.position - p.position).magnitude < 0.01f)).Count(n => n == 1));
		// Every carrot in the basket shows its half sprite, not its full one, and can no longer be
		// taken.
		Assert.True(carrots.All(c => !c.b_mayTaken && c.m_Half.activeSelf && !c.m_Full.activeSelf));

		Until(() => !basket.gameObject.activeSelf, 5f, "the paw takes the basket away");
		Until(() => s.sm.m_FinalSalut.gameObject.activeSelf, 5f, "the salut");
		Assert.Contains("_happy", m.m_Rabbit.m_Animator.triggers);
		Assert.True(s.sm.m_Stars_PS_Fullscreen.activeSelf);
		Until(() => s.ActiveRoot == s.roots["choose"], 6f, "back to the chooser");
		Assert.Equal(10, m.m_JobCounter);
		NoExceptions();
	}

	// ---- the rules ----

	[Fact]
	public void ADropOffTargetOrOnTheWrongTargetSendsTheItemBack()
	{
		Launch(Section3Scene.Build);

		// 3_1: off the bed, then on a hole already planted.
		Game_3_1_manager m1 = Enter31();
		G31_SeedsPackage pk = Packet(m1);
		Vector3 rest = pk.transform.position;
		G31_EarthHole hole = Holes()[4];
		// A point off the bed. The packet returns to rest with no job and no seeds shown.
		Plant(m1, new Vector3(4.5f, 1.5f, 0f));
		Near(rest, pk.transform.position);
		Assert.Equal(0, m1.m_JobCounter);
		Assert.Equal(0, SeedsShown());
		Plant(m1, hole.transform.position);
		Assert.Equal(1, m1.m_JobCounter);
		// The same hole a second time is rejected. The counter stays at 1 and the shown seeds stay
		// at three, the three from the first planting.
		Plant(m1, hole.transform.position);
		Near(rest, pk.transform.position);
		Assert.Equal(1, m1.m_JobCounter);
		Assert.Equal(3, SeedsShown());

		// 3_2: a part on another part's spot (its outline is not shown, so it is no target).
		Game_3_2_manager m2 = Enter32();
		G13_HouseItem part = (G13_HouseItem)m2.m_Panel.m_Items[0];
		G13_HouseItem other = (G13_HouseItem)m2.m_Panel.m_Items[1];
		Vector3 slot = part.transform.position;
		// Drops the part on the second part's outline, which is not shown.
		Drop(m2, part, other.m_Help_Obj[0].transform.position);
		Near(slot, part.transform.position);
		Assert.Equal(0, m2.m_JobCounter);
		Assert.True(part.m_Icon.activeSelf && !part.m_Work.activeSelf && !part.m_Help_Obj[0].gameObject.activeSelf);
		// The rejected part is back in the panel, so it still holds all five parts.
		Assert.Equal(5, m2.m_Panel.m_Items.Count);

		// 3_3: a carrot dropped on the ground goes back to its spot, dirt flying there.
		Game_3_3_manager m3 = Enter33();
		G33_Carrot carrot = Carrots()[0];
		Vector3 spot = carrot.transform.position;
		s.Drag(spot, new Vector3(2f, 2f, 0f));
		Until(() => carrot.b_mayTaken, 5f, "the carrot comes back");
		Near(spot, carrot.transform.position);
		Assert.True(carrot.m_Half.activeSelf && !carrot.m_Full.activeSelf);
		// The dirt effect plays at the carrot's home spot plus the carrot's m_Offset.
		Near(spot + carrot.m_Offset, m3.m_Dirt_PS.transform.position);
		Assert.True(m3.m_Dirt_PS.isPlaying);
		Assert.Equal(0, m3.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void ThePacketGoesToTheNearestOfTwoTouchingHoles()
	{
		Launch(Section3Scene.Build);
		Game_3_1_manager m = Enter31();
		G31_EarthHole[] holes = Holes();
		// Holes 0 and 1 touch at x = -3: a pivot 0.05 left of that lies on hole 0 and within 0.1 of hole 1.
		Vector3 at = new Vector3(-3.05f, holes[0].transform.position.y, 0f);
		// Confirms that both holes are under the packet's ray mask within radius 0.1, so the
		// choice between them is really tested.
		Assert.Equal(2, Physics2D.OverlapCircleAll(at, 0.1f, Packet(m).m_RayMask).Length);
		Plant(m, at);
		Assert.Equal(1, m.m_JobCounter);
		Assert.True(holes[0].m_enabled);
		// Only the nearer hole is planted, and all three of its seed points get a shown seed.
		Assert.False(holes[1].m_enabled);
		Assert.True(holes[0].m_seeds_Points.All(p => Seeds().Any(x => x.gameObject.activeSelf && (x.transform.position - p.position).magnitude < 0.01f)));
		NoExceptions();
	}

	[Fact]
	public void TheShovelDigsOnlyWhileHeld_TheNineTouchesAddUpAcrossGrabs()
	{
		Launch(Section3Scene.Build);
		Game_3_2_manager m = Enter32();
		for (int i = 0; i < 5; i++) PlaceFirst(m);
		G32_Shovel sh = Shovel(m);
		Until(() => sh.b_mayTaken, 8f, "the paw brings the shovel");
		Vector3 rest = sh.transform.position;
		SpriteRenderer[] layers = m.m_SnowRooth.m_Renders;

		// Let go once the top layer is gone (the dig under way still lands): the shovel goes back, the pile stays.
		Dig(m, () => !layers[2].gameObject.activeSelf);
		Until(() => sh.b_mayTaken, 5f, "the shovel is back");
		Engine.Run(1f);
		Near(rest, sh.transform.position);
		// Still 5, meaning no digging job is counted yet, and the bottom layer is still fully
		// shown.
		Assert.Equal(5, m.m_JobCounter);
		Assert.True(layers[0].gameObject.activeSelf && layers[0].color.a == 1f);

		Dig(m, () => m.m_JobCounter == 7);
		Assert.True(layers.All(r => !r.gameObject.activeSelf));
		// Nine dig sounds are counted across both grabs, so the touches made in the first grab are
		// carried over rather than started again.
		Assert.Equal(9, Engine.Events.Count(e => e.EndsWith("one-shot snd_dig")));
		Until(() => !sh.gameObject.activeSelf, 5f, "the paw takes the shovel away");
		NoExceptions();
	}

	[Fact]
	public void AReplayAfterBackStartsClean()
	{
		Launch(Section3Scene.Build);

		// 3_1, left while the second hole is being planted.
		Game_3_1_manager m1 = Enter31();
		G31_SeedsPackage pk = Packet(m1);
		Vector3 rest = pk.transform.position;
		Plant(m1, Holes()[0].transform.position);
		// Drags to the second hole without waiting, so Back is tapped while that planting is under
		// way.
		s.Drag(pk.transform.position, Holes()[1].transform.position);
		// Four shown seeds are the three from hole 0 plus the first seed falling into hole 1.
		Until(() => SeedsShown() == 4, 3f, "a seed falls into the second hole");
		TapBack();
		m1 = Enter31();
		Assert.Equal(0, m1.m_JobCounter);
		Assert.Equal(0, SeedsShown());
		// After re-entering, every hole is unplanted and can be targeted again.
		Assert.True(Holes().All(h => !h.m_enabled && h.m_Collider.enabled));
		Near(rest, pk.transform.position);
		Plant(m1, Holes()[0].transform.position);
		Assert.Equal(1, m1.m_JobCounter);
		Assert.Equal(3, SeedsShown());

		// 3_2, left with two parts on the house.
		Game_3_2_manager m2 = Enter32();
		// The reference is kept so the same part can be placed again after the replay.
		G13_HouseItem first = PlaceFirst(m2);
		PlaceFirst(m2);
		TapBack();
		m2 = Enter32();
		Assert.Equal(0, m2.m_JobCounter);
		Assert.True(m2.m_Items_HouseParts.All(p => p.transform.parent == m2.m_Panel.transform && ((G13_HouseItem)p).m_Icon.activeSelf));
		Drop(m2, first, first.m_Help_Obj[0].transform.position);
		Assert.Equal(1, m2.m_JobCounter);

		// 3_3, left with three carrots in the basket.
		Game_3_3_manager m3 = Enter33();
		G33_Carrot[] carrots = Carrots();
		// The home spots are recorded before any carrot moves, so the reset positions can be
		// compared to them later.
		Vector3[] spots = carrots.Select(c => c.transform.position).ToArray();
		for (int i = 0; i < 3; i++)
		{
			s.Drag(carrots[i].transform.position, Basket(m3).transform.position);
			Until(() => m3.m_JobCounter == i + 1, 5f, "carrot " + i + " in the basket");
		}
		TapBack();
		m3 = Enter33();
		Assert.Equal(0, m3.m_JobCounter);
		for (int i = 0; i < carrots.Length; i++) Near(spots[i], carrots[i].transform.position);
		// After Back, each carrot is takeable again and sits under the object named Carrots, not
		// under the basket.
		Assert.True(carrots.All(c => c.b_mayTaken && c.transform.parent.name == "Carrots"));
		s.Drag(carrots[0].transform.position, Basket(m3).transform.position);
		Until(() => m3.m_JobCounter == 1, 5f, "a carrot in the basket again");
		NoExceptions();
	}
}
