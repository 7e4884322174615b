using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>Section 5: the cow (5_1), the start screen (5_2_0), the wall (5_2_1), the fence (5_2_2), the milk crate (5_3).</summary>
public class Section5Tests : GameTest
{
	// ---- helpers ----

	/// <summary>Waits until the item may be taken, then drags it from where it is to the point.</summary>
	void DragItem(G_Following_Item item, Vector3 to)
	{
		Until(() => item.b_mayTaken && s.sm.m_itemController.gameObject.activeSelf, 20f, item.name + " takeable");
		s.Drag(item.transform.position, to);
	}

	/// <summary>
	/// One touch: down on the first point, quickly along the first legs of the path, then along the
	/// rest in steps of at most 0.06 units a frame (a painting stroke), then up.
	/// </summary>
	void Stroke(Vector3 from, int quickLegs, params Vector3[] path)
	{
		Engine.TouchDown(s.ToScreen(from));
		Engine.Frame();
		for (int k = 0; k < path.Length; k++)
		{
			Vector3 to = path[k];
			int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / (k < quickLegs ? 0.6f : 0.06f)));
			for (int i = 1; i <= steps; i++)
			{
				Engine.TouchMove(s.ToScreen(Vector3.Lerp(from, to, (float)i / steps)));
				Engine.Frame();
			}
			from = to;
		}
		Engine.TouchUp();
		Engine.Frame();
	}

	/// <summary>Waits for the HUD button to slide on screen, then taps it.</summary>
	void TapButton(UI_Button_Move button)
	{
		Until(() => button.gameObject.activeInHierarchy && Mathf.Abs(button.transform.position.x) < 8.5f && Mathf.Abs(button.transform.position.y) < 4.8f, 20f, button.name + " on screen");
		Engine.Run(0.4f);
		s.Tap(button.transform.position);
	}

	int Count(string evt, int from = 0) { return Engine.Events.Skip(from).Count(e => e == evt); }

	// ---- each game played through ----

	[Fact]
	public void Game5_1_TheCowEatsThreeHayAndIsMilkedIntoThreeCans_NextOpens5_2_0()
	{
		Launch(Section5Scene.Build);
		// House 5 is off screen at launch: one swipe to the left brings it to x = 2.
		s.Drag(new Vector3(4f, -3f, 0f), new Vector3(-2f, -3f, 0f));
		Assert.True(s.WaitControl());
		Assert.Equal(2f, s.houses[4].transform.position.x, 3);
		s.Tap(s.houses[4].transform.position);
		Until(() => s.ActiveRoot == s.roots["5_1"], 20f, "house 5 opens 5_1");
		Assert.True(s.WaitControl());
		Game_5_1_manager m = (Game_5_1_manager)s.Current;
		Assert.Same(s.roots["5_1"].GetComponent<Game_5_1_manager>(), m);

		Until(() => m.m_Senos.All(h => h.b_mayTaken) && s.sm.m_itemController.gameObject.activeSelf, 20f, "the hay on screen");
		Assert.Equal(new Vector3(2f, -1f, 0f), m.m_Cow.transform.position);
		Assert.True(s.sm.m_Fingers_manager.m_Finger_Touch.gameObject.activeSelf);
		Vector3 body = m.m_Cow.transform.position + new Vector3(0f, 0.3f, 0f);
		for (int i = 0; i < 3; i++)
		{
			s.Drag(m.m_Senos[i].transform.position, body);
			Until(() => m.m_JobCounter == i + 1, 20f, "hay " + i + " eaten");
			Assert.False(m.m_Senos[i].gameObject.activeSelf);
		}
		Assert.Equal(3, m.m_Cow.m_Animator.triggers.Count(t => t == "_eat"));

		Vector3 udder = m.m_Cow.GetComponentInChildren<G51_Vimya>().transform.position;
		for (int i = 0; i < 3; i++)
		{
			DragItem(m.m_Bidons[i], udder);
			Until(() => m.m_JobCounter == 4 + i, 20f, "can " + i + " milked and home");
			Assert.Equal(0.3f, m.m_Bidons[i].m_Milk.localPosition.y, 3);
		}
		Assert.Equal(3, m.m_Cow.m_Animator.triggers.Count(t => t == "_milk"));

		Until(() => m.m_Cow.m_Think_Bubble.gameObject.activeSelf, 20f, "the cow thinks");
		Assert.Equal("_idleSad", m.m_Cow.m_Animator.triggers.Last(t => t.StartsWith("_idle")));
		Assert.All(m.m_Bidons, b => Assert.False(b.gameObject.activeSelf));
		TapButton(s.ui.but_Next);
		Until(() => s.ActiveRoot == s.roots["5_2_0"], 20f, "Next opens 5_2_0");
		Assert.True(s.WaitControl());
		Assert.Equal(6, m.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void Game5_2_0_TheHintPointsAtPlayWhichOpens5_2_1()
	{
		Launch(Section5Scene.Build);
		SwitchTo("5_2_0");
		ButtonBase play = s.roots["5_2_0"].GetComponentInChildren<ButtonBase>();
		C_Finger finger = s.sm.m_Fingers_manager.m_Finger_Touch;
		Until(() => finger.gameObject.activeSelf, 20f, "the hint finger");
		Assert.Equal((Vector2)play.transform.position, (Vector2)finger.transform.position);
		s.Tap(play.transform.position);
		Until(() => s.ActiveRoot == s.roots["5_2_1"], 20f, "play opens 5_2_1");
		Assert.True(s.WaitControl());
		Assert.True(Reported("audio Sound_One one-shot snd_play"));
		NoExceptions();
	}

	/// <summary>
	/// Paints with a tool from the 5_2_1 wall: each load from the bucket is one drag from the tool's rest
	/// to the wall's left, then along one row of the 20x20 grid; the 20th new cell empties the tool.
	/// </summary>
	void PaintWall(G_Following_Item tool, BoxCollider2D wall, int loads)
	{
		Vector3 c = wall.transform.position;
		float half = wall.size.x / 2.1f, cell = 2f * half / 20f;
		for (int row = 0; row < loads; row++)
		{
			Until(() => tool.b_mayTaken && s.sm.m_itemController.gameObject.activeSelf, 20f, tool.name + " back from the bucket, load " + row);
			float y = c.y - half + cell * row, left = c.x - wall.size.x / 2f - 0.2f;
			Vector3 at = tool.transform.position;
			Stroke(at, 2, new Vector3(left, at.y, 0f), new Vector3(left, y, 0f), new Vector3(c.x + half + 0.1f, y, 0f));
		}
	}

	[Fact]
	public void Game5_2_1_FourWallPiecesThenTheTrowelAndTheRollerCover60Percent_Opens5_2_2()
	{
		Launch(Section5Scene.Build);
		Game_5_2_1_manager m = (Game_5_2_1_manager)SwitchTo("5_2_1");
		for (int k = 0; k < 4; k++)
		{
			G_Following_Item piece = m.m_Items_Puzzles[k];
			Vector3 outline = m.m_Puzzle_Helpers[piece.e_NeedTarget - ETarget.t1].transform.position;
			DragItem(piece, outline);
			Until(() => m.m_JobCounter == k + 1, 20f, "piece " + k + " placed");
			Assert.Equal((Vector2)outline, (Vector2)piece.transform.position);
			Engine.Run(0.3f);
		}
		Assert.True(m.m_Wall_new.activeSelf);
		Assert.False(m.m_Wall_old.activeSelf);
		Assert.All(m.m_Puzzle_Helpers, h => Assert.False(h.gameObject.activeSelf));

		// 8 full loads of 20 cells make the 60 %: the cell that reaches it sends the trowel off (not back
		// to the bucket), empty, and brings the roller on.
		BoxCollider2D wall = m.m_Wall_new.GetComponentInChildren<BoxCollider2D>();
		PaintWall(m.m_Kelma, wall, 8);
		Until(() => m.m_Brush.b_mayTaken, 20f, "the trowel leaves and the roller is ready");
		Assert.False(m.m_Kelma.gameObject.activeSelf);
		Assert.Equal(0f, m.m_Kelma.m_shtukaturka.color.a);
		Assert.Equal(5, m.m_JobCounter);
		Assert.Equal(400, m.m_Kelma.m_Brush_PS.particleCount);
		PaintWall(m.m_Brush, wall, 8);
		Until(() => s.ActiveRoot == s.roots["5_2_2"], 30f, "the roller leaves and 5_2_2 opens");
		Assert.True(s.WaitControl());
		Assert.Equal(6, m.m_JobCounter);
		Assert.Equal(Color.white, m.m_Brush.m_kraska.color);
		Assert.Equal(400, m.m_Brush.m_Brush_PS.particleCount);
		NoExceptions();
	}

	[Fact]
	public void Game5_2_2_SawDesksFenceNailsHammerAndRoller_NextOpens5_3()
	{
		Launch(Section5Scene.Build);
		Game_5_2_2_manager m = (Game_5_2_2_manager)SwitchTo("5_2_2");
		G52_Saw saw = m.m_Saw;
		Vector3 blade = saw.m_Saw_Mover.transform.localPosition;
		Vector3 tip = saw.m_Cut_Point.position - saw.transform.position;
		G52_WoodPiece[] corners = s.roots["5_2_2"].GetComponentsInChildren<G52_WoodPiece>(true).Where(w => w.b_Fall).ToArray();
		Assert.Equal(5, corners.Length);
		// The saw is dropped with its tip on each corner; the blade moves while it saws and stops in place.
		for (int k = 0; k < 5; k++)
		{
			DragItem(saw, corners[k].transform.position - tip);
			Until(() => saw.m_Saw_Mover.transform.localPosition != blade, 20f, "the blade saws");
			Until(() => m.m_JobCounter == k + 1, 20f, "corner " + k + " cut");
			Assert.Equal(blade, saw.m_Saw_Mover.transform.localPosition);
		}
		Until(() => corners.All(c => !c.gameObject.activeSelf), 20f, "the corners fall away");

		for (int k = 0; k < 3; k++)
		{
			G_Following_Item desk = m.m_Items_Doski[k];
			DragItem(saw, desk.transform.position - tip);
			Until(() => desk.transform.parent == m.m_Panel.transform, 20f, "desk " + k + " flies into the panel");
			Assert.True(desk.GetComponent<G52_WoodPiece>().m_Hole.activeSelf);
		}
		Until(() => m.m_JobCounter == 12, 20f, "the fourth desk follows and the panel leaves");
		Assert.False(saw.gameObject.activeSelf);

		for (int k = 0; k < 6; k++)
		{
			G_Following_Item board = m.m_Items_Zabor[k];
			DragItem(board, board.m_Help_Obj[0].transform.position);
			Until(() => m.m_JobCounter == 13 + k, 20f, "board " + k + " placed");
			Engine.Run(0.3f);
		}
		for (int k = 0; k < 8; k++)
		{
			G52_Gvozd nail = (G52_Gvozd)m.m_Items_Gvozdi[k];
			DragItem(nail, nail.m_Help_Obj[k].transform.position);
			Until(() => m.m_JobCounter == 19 + k, 20f, "nail " + k + " placed");
			Assert.Equal(LayerMask.NameToLayer("Target2"), nail.gameObject.layer);
			Engine.Run(0.3f);
		}

		G52_Hammer hammer = m.m_Hammer;
		for (int k = 0; k < 8; k++)
		{
			G52_Gvozd nail = (G52_Gvozd)m.m_Items_Gvozdi[k];
			DragItem(hammer, nail.transform.position);
			Until(() => m.m_JobCounter == 27 + k, 20f, "nail " + k + " hammered");
			Assert.Equal(Vector3.one, nail.m_Work.transform.localScale);
			if (k > 0) continue;
			// A hammered nail is no target any more: the hammer dropped on it again just goes back.
			DragItem(hammer, nail.transform.position);
			Until(() => hammer.b_mayTaken, 20f, "the hammer back");
			Assert.Equal(27, m.m_JobCounter);
			Assert.Equal(Vector3.one, nail.m_Work.transform.localScale);
		}

		// The roller paints 8 rows of the 20x20 grid in one stroke, right and left in turn.
		G52_Brush roller = m.m_Brush;
		Until(() => roller.b_mayTaken, 20f, "the roller on screen");
		Assert.All(m.m_Gvozdi_masks, mask => Assert.True(mask.enabled));
		BoxCollider2D fence = roller.m_Target_collider;
		Vector3 c = fence.transform.position;
		float halfX = fence.size.x / 2.1f, halfY = fence.size.y / 2.1f, cellY = 2f * halfY / 20f;
		Vector3[] path = new Vector3[17];
		path[0] = new Vector3(c.x - fence.size.x / 2f - 0.3f, roller.transform.position.y, 0f);
		for (int row = 0; row < 8; row++)
		{
			float y = c.y - halfY + cellY * row, from = row % 2 == 0 ? -halfX - 0.1f : halfX + 0.1f;
			path[1 + 2 * row] = new Vector3(c.x + from, y, 0f);
			path[2 + 2 * row] = new Vector3(c.x - from, y, 0f);
		}
		Stroke(roller.transform.position, 2, path);
		Until(() => m.m_JobCounter == 36, 20f, "painted");
		Assert.Equal(400, roller.m_Brush_PS.particleCount);
		TapButton(s.ui.but_Next);
		Until(() => s.ActiveRoot == s.roots["5_3"], 20f, "Next opens 5_3");
		Assert.True(s.WaitControl());
		NoExceptions();
	}

	[Fact]
	public void Game5_3_FiveCansIntoTheCrateThenTheFenceAndTheCowWalksOff_SalutAndBackToTheChooser()
	{
		Launch(Section5Scene.Build);
		Game_5_3_manager m = (Game_5_3_manager)SwitchTo("5_3");
		int start = Engine.Events.Count;
		G53_Box crate = m.m_Box_for_bidon;
		Until(() => crate.b_OnScreen, 20f, "the crate slides in");
		Engine.Run(0.5f);
		// The crate's arrival starts its hint.
		Assert.True(s.sm.m_Fingers_manager.m_Finger_Touch.gameObject.activeSelf);
		Assert.True(Count("audio Sound_One one-shot snd_s_FingerHelp", start) > 0);
		for (int k = 0; k < 5; k++)
		{
			DragItem(m.m_Bidons[k], crate.transform.position);
			Until(() => m.m_JobCounter == k + 1, 20f, "can " + k + " in the crate");
			Assert.Same(crate.transform, m.m_Bidons[k].transform.parent);
			Assert.False(m.m_Bidons[k].b_mayTaken);
		}
		// Each can took its own slot.
		Assert.Equal(5, m.m_Bidons.Select(b => b.transform.localPosition.x).Distinct().Count());
		Assert.Equal("_idleOpen", m.m_Cow.m_Animator.triggers.Last());
		Until(() => !crate.gameObject.activeSelf, 20f, "the crate leaves with the cans");

		G53_Zabor fence = m.m_Zabor;
		DragItem(fence, fence.m_Help_Obj[0].transform.position);
		Until(() => m.m_JobCounter == 6, 20f, "the fence piece placed");
		Until(() => !m.m_Cow.gameObject.activeSelf, 20f, "the cow walks off");
		Assert.Equal(m.m_Cow.m_Mover.m_Point2.position, m.m_Cow.transform.position);
		Assert.True(s.sm.m_Stars_PS_Fullscreen.activeSelf);
		Until(() => s.sm.m_FinalSalut.m_Effects.Any(e => e.activeSelf), 20f, "the salut");
		Assert.True(Reported("audio Sound_One one-shot snd_salut"));
		Until(() => s.ActiveRoot == s.roots["choose"], 20f, "back to the chooser");
		Assert.True(s.WaitControl());
		NoExceptions();
	}

	// ---- the rules ----

	[Fact]
	public void DropsOffTargetOrOnTheWrongTargetReturnTheItem()
	{
		Launch(Section5Scene.Build);
		Game_5_1_manager m = (Game_5_1_manager)SwitchTo("5_1");
		G51_Seno hay = m.m_Senos[0];
		Until(() => hay.b_OnScreen && s.sm.m_itemController.gameObject.activeSelf, 20f, "the hay on screen");
		Vector3 home = hay.transform.position;
		Vector3 udder = m.m_Cow.GetComponentInChildren<G51_Vimya>().transform.position;
		// On the grass, then on the udder (the cans' target): the hay glides home and the mouth closes.
		foreach (Vector3 drop in new[] { new Vector3(-2f, 3f, 0f), udder })
		{
			s.Drag(home, drop);
			Assert.Equal("_idleOpen", m.m_Cow.m_Animator.triggers.Last());
			Until(() => hay.transform.position == home, 20f, "the hay back home");
			Assert.Equal("_idleHappy", m.m_Cow.m_Animator.triggers.Last());
			Assert.True(hay.b_mayTaken);
		}
		Assert.Equal(0, m.m_JobCounter);
		Assert.DoesNotContain("_eat", m.m_Cow.m_Animator.triggers);

		// A wall piece on another piece's outline goes back to its slot in the panel, as an icon.
		Game_5_2_1_manager w = (Game_5_2_1_manager)SwitchTo("5_2_1");
		G13_HouseItem piece = (G13_HouseItem)w.m_Items_Puzzles[0];
		Until(() => piece.b_mayTaken && s.sm.m_itemController.gameObject.activeSelf, 20f, "the pieces in the panel");
		Vector3 slot = piece.transform.position;
		G_Helper other = w.m_Puzzle_Helpers.First(h => h.m_Tarket_Marker.e_Target != piece.e_NeedTarget);
		s.Drag(slot, other.transform.position);
		Until(() => piece.transform.position == slot && piece.b_mayTaken, 20f, "the piece back in its slot");
		Assert.True(piece.m_Icon.activeSelf);
		Assert.False(piece.m_Work.activeSelf);
		Assert.True(other.gameObject.activeSelf);
		Assert.Equal(0, w.m_JobCounter);
		NoExceptions();
	}

	[Fact]
	public void AReplayAfterBackStartsClean()
	{
		Launch(Section5Scene.Build);
		// 5_3: a can dropped beside the crate goes back to its place; two cans in the crate, then Back.
		Game_5_3_manager m = (Game_5_3_manager)SwitchTo("5_3");
		Vector3[] homes = m.m_Bidons.Select(b => b.transform.position).ToArray();
		G53_Box crate = m.m_Box_for_bidon;
		Until(() => crate.b_OnScreen, 20f, "the crate slides in");
		DragItem(m.m_Bidons[0], new Vector3(0f, 3f, 0f));
		Until(() => m.m_Bidons[0].transform.position == homes[0] && m.m_Bidons[0].b_mayTaken, 20f, "the can back home");
		for (int k = 0; k < 2; k++)
		{
			DragItem(m.m_Bidons[k], crate.transform.position);
			Until(() => m.m_JobCounter == k + 1, 20f, "can " + k + " in the crate");
		}
		TapButton(s.ui.but_BackToMenu);
		Until(() => s.ActiveRoot == s.roots["choose"], 20f, "Back opens the chooser");
		Assert.True(s.WaitControl());

		SwitchTo("5_3");
		Assert.Equal(0, m.m_JobCounter);
		for (int k = 0; k < 5; k++)
		{
			Assert.Same(m.transform, m.m_Bidons[k].transform.parent);
			Assert.Equal(homes[k], m.m_Bidons[k].transform.position);
			Assert.True(m.m_Bidons[k].b_mayTaken);
		}
		Until(() => crate.b_OnScreen, 20f, "the crate slides in again");
		for (int k = 0; k < 5; k++)
		{
			DragItem(m.m_Bidons[k], crate.transform.position);
			Until(() => m.m_JobCounter == k + 1, 20f, "can " + k + " in the crate again");
		}
		Until(() => !crate.gameObject.activeSelf, 20f, "the full crate leaves");

		// 5_2_2: a corner sawn off falls away; after Back it is in its place again, to be sawn.
		Game_5_2_2_manager f = (Game_5_2_2_manager)SwitchTo("5_2_2");
		G52_WoodPiece corner = s.roots["5_2_2"].GetComponentInChildren<G52_WoodPiece>();
		Vector3 at = corner.transform.position;
		Vector3 tip = f.m_Saw.m_Cut_Point.position - f.m_Saw.transform.position;
		DragItem(f.m_Saw, at - tip);
		Until(() => !corner.gameObject.activeSelf, 20f, "the corner falls away");
		TapButton(s.ui.but_BackToMenu);
		Until(() => s.ActiveRoot == s.roots["choose"], 20f, "Back opens the chooser");
		Assert.True(s.WaitControl());
		SwitchTo("5_2_2");
		Assert.True(corner.gameObject.activeSelf);
		Assert.Equal(at, corner.transform.position);
		Assert.True(corner.m_Collider.enabled);
		DragItem(f.m_Saw, at - tip);
		Until(() => f.m_JobCounter == 1, 20f, "the corner sawn again");
		NoExceptions();
	}
}
