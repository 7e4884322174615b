// Section 5's objects, as its scene would hold them (built on the shell's game roots).
// Drop targets sit on the Default layer (the items' ray mask), draggable items on "Item"; placed
// nails move to "Target2" for the hammer. Kinds of target: 5_1 cow t1, udder t2; 5_2_1 wall pieces
// t1..t4; 5_2_2 saw cuts t1, fence boards t2..t7, nail spots t8, nails (for the hammer) t1;
// 5_3 crate t1, fence spot t2.
using System.Collections.Generic;
using UnityEngine;

public static class Section5Scene
{
	const int Ground = 1 << 0;
	static readonly Color Paint = new Color(0.8f, 0.3f, 0.2f, 1f);

	public static void Build(ShellScene s)
	{
		Build5_1(s);
		Build5_2_0(s);
		Build5_2_1(s);
		Build5_2_2(s);
		Build5_3(s);
	}

	// ---- building blocks ----

	static GameObject Make(string name, Transform parent, float x, float y, float z = 0f)
	{
		return ShellScene.Make(name, parent, new Vector3(x, y, z));
	}

	static GameObject Art(string name, Transform parent, float x, float y, float z = 0f)
	{
		GameObject go = Make(name, parent, x, y, z);
		ShellScene.Sprite(go);
		return go;
	}

	/// <summary>A drop target: tagged "Target" with a marker of the given kind, on the Default layer.</summary>
	static void Target(GameObject go, ETarget kind)
	{
		go.tag = "Target";
		ShellScene.Add<scr_Target_Marker>(go).e_Target = kind;
	}

	/// <summary>A draggable item with its sprite and a box on the "Item" layer.</summary>
	static T Item<T>(string name, Transform parent, float x, float y, float w, float h) where T : G_Following_Item
	{
		GameObject go = Art(name, parent, x, y);
		go.layer = ShellScene.ItemLayer;
		ShellScene.Box2D(go, w, h);
		T item = ShellScene.Add<T>(go);
		item.m_RayMask = Ground;
		item.f_Activated_speed = 0.15f;
		return item;
	}

	/// <summary>A helper outline; with a size it is also a drop target of the given kind.</summary>
	static G_Helper Helper(string name, Transform parent, float x, float y, float w = 0f, float h = 0f, ETarget kind = ETarget.t1)
	{
		GameObject go = Art(name, parent, x, y, 0.5f);
		G_Helper helper = ShellScene.Add<G_Helper>(go);
		if (w > 0f)
		{
			ShellScene.Box2D(go, w, h);
			Target(go, kind);
			helper.m_Tarket_Marker = go.GetComponent<scr_Target_Marker>();
		}
		return helper;
	}

	static void IconAndWork(Transform item, out GameObject icon, out GameObject work)
	{
		icon = Art("Icon", item, 0f, 0f);
		work = Art("Work", item, 0f, 0f);
	}

	/// <summary>The cow: walks with its own MovePointToPoint from one point to the other and reports the end to itself.</summary>
	static G51_Cow Cow(Transform root, Vector3 from, Vector3 to, bool startOffScreen)
	{
		GameObject go = ShellScene.Make("Cow", root, to);
		ShellScene.Sprite(go);
		G51_Cow cow = ShellScene.Add<G51_Cow>(go);
		cow.m_Animator = ShellScene.Add<Animator>(go);
		MovePointToPoint mover = cow.m_Mover = ShellScene.Add<MovePointToPoint>(go);
		mover.m_Point1 = ShellScene.Make("CowFrom", root, from).transform;
		mover.m_Point2 = ShellScene.Make("CowTo", root, to).transform;
		mover.f_move_time = 2f;
		mover.m_script_at_end = cow;
		cow.m_Think_Bubble = ShellScene.Add<TimeScale>(Art("ThinkBubble", go.transform, 0.8f, 2f, -0.1f));
		cow.m_Mouth = Make("Mouth", go.transform, -1.6f, 0.6f, -0.1f).transform;
		cow.b_StartPossOffScreen = startOffScreen;
		cow.a_Move_sound = ShellScene.Clip("snd_cow_walk");
		cow.a_Cow_Eat_Seno_sound = ShellScene.Clip("snd_cow_eat");
		cow.a_Cow_Doika_sound = ShellScene.Clip("snd_cow_milk");
		cow.a_Muu_sound = ShellScene.Clip("snd_cow_muu");
		return cow;
	}

	/// <summary>A side panel of the game's own, stacking its items from y0 upwards, step apart.</summary>
	static G13_Panel_RightSide Panel(Transform root, float y0, float step)
	{
		GameObject go = Art("Panel", root, 10f, 0f, -0.5f);
		G13_Panel_RightSide panel = ShellScene.Add<G13_Panel_RightSide>(go);
		panel.m_Offset = new Vector3(-1.2f, 2f, 0f);
		panel.m_Move_Curve = ShellScene.Linear();
		panel.v_Items_range = new Vector3(y0, step, -0.25f);
		return panel;
	}

	// ---- 5_1: the cow walks in, eats three bundles of hay and is milked into three cans ----

	static void Build5_1(ShellScene s)
	{
		Game_5_1_manager m = s.roots["5_1"].GetComponent<Game_5_1_manager>();
		Transform root = m.transform;
		Art("Background", root, 0f, 0f, 5f);

		// The cow walks in from past the right edge to (2, -1); its body takes the hay.
		G51_Cow cow = m.m_Cow = Cow(root, new Vector3(9f, -1f, 0f), new Vector3(2f, -1f, 0f), true);
		ShellScene.Box2D(cow.gameObject, 3f, 1.6f).offset = new Vector2(0f, 0.5f);
		Target(cow.gameObject, ETarget.t1);
		// The udder, below the body and apart from it, takes the cans.
		GameObject udder = Make("Udder", cow.transform, 0.3f, -0.8f);
		ShellScene.Box2D(udder, 1f, 0.8f);
		Target(udder, ETarget.t2);
		G51_Vimya vimya = ShellScene.Add<G51_Vimya>(udder);
		vimya.m_Cow = cow;
		vimya.m_BidonPoint = Make("BidonPoint", udder.transform, 0f, -0.9f).transform;

		// Hay and cans rest 2 units right of the left anchor and come in from 2.5 units past it.
		m.m_Senos = new G51_Seno[3];
		for (int i = 0; i < 3; i++)
		{
			G51_Seno hay = m.m_Senos[i] = Item<G51_Seno>("Seno_" + i, root, -6f, 3.2f - 1.3f * i, 1f, 1f);
			hay.m_Offset = new Vector3(-2.5f, 2f, 0f);
			hay.e_NeedTarget = ETarget.t1;
		}
		m.m_Bidons = new G51_Bidon[3];
		for (int i = 0; i < 3; i++)
		{
			G51_Bidon can = m.m_Bidons[i] = Item<G51_Bidon>("Bidon_" + i, root, -6f, -0.7f - 1.3f * i, 0.9f, 1.2f);
			can.m_Offset = new Vector3(-2.5f, 2f, 0f);
			can.e_NeedTarget = ETarget.t2;
			can.m_Milk = Art("Milk", can.transform, 0f, -0.4f, -0.05f).transform;
			can.m_Milk_Y = new Vector2(-0.4f, 0.3f);
			can.m_Milk_PS = ShellScene.Add<ParticleSystem>(Make("MilkPS", can.transform, 0f, 0.8f));
		}
		m.m_Help_Fingers = new[]
		{
			ShellScene.Finger(EFinger.Touch, null, null, m.m_Senos[0].transform),
			ShellScene.Finger(EFinger.Touch, null, null, m.m_Bidons[0].transform),
		};
	}

	// ---- 5_2_0: the start screen of the building, a play button sending StartGame ----

	static void Build5_2_0(ShellScene s)
	{
		Game_5_2_manager m = s.roots["5_2_0"].GetComponent<Game_5_2_manager>();
		Transform root = m.transform;
		Art("Background", root, 0f, 0f, 5f);
		GameObject play = Art("PlayButton", root, 0f, -1f, -1f);
		ShellScene.Button(play, m, "StartGame");
		m.a_Play_sound = ShellScene.Clip("snd_play");
		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Touch, null, null, play.transform) };
	}

	// ---- 5_2_1: four wall pieces from the panel, then the trowel and the roller over the new wall ----

	static void Build5_2_1(ShellScene s)
	{
		Game_5_2_1_manager m = s.roots["5_2_1"].GetComponent<Game_5_2_1_manager>();
		Transform root = m.transform;
		Art("Background", root, 0f, 0f, 5f);

		m.m_Wall_old = Art("WallOld", root, -2f, 0f, 1f);
		m.m_Wall_new = Art("WallNew", root, -2f, 0f, 1f);
		BoxCollider2D wall = ShellScene.Box2D(Make("PaintArea", m.m_Wall_new.transform, 0f, 0f), 2.8f, 2.8f);

		m.m_Panel = Panel(root, -2.1f, 1.4f);
		m.m_Puzzle_Helpers = new G_Helper[4];
		m.m_Items_Puzzles = new List<G_Following_Item>();
		for (int i = 0; i < 4; i++)
		{
			float x = -2f + (i % 2 == 0 ? -0.7f : 0.7f), y = i < 2 ? 0.7f : -0.7f;
			m.m_Puzzle_Helpers[i] = Helper("Outline_" + i, root, x, y, 1.3f, 1.3f, ETarget.t1 + i);
			G13_HouseItem piece = Item<G13_HouseItem>("WallPiece_" + i, root, x, y, 1f, 1f);
			piece.e_NeedTarget = ETarget.t1 + i;
			piece.f_Activated_speed = 0.1f;
			piece.m_Panel = m.m_Panel;
			IconAndWork(piece.transform, out piece.m_Icon, out piece.m_Work);
			m.m_Items_Puzzles.Add(piece);
		}

		// Both tools rest at (6, -3.5) beside their bucket and ride from where they are to the bucket
		// and back to rest; the exit path ends at rest, where the bucket is taken along.
		G51_Kelma trowel = m.m_Kelma = Item<G51_Kelma>("Kelma", root, 6f, -3.5f, 0.9f, 0.9f);
		Transform trowelRest = Make("KelmaRest", root, 6f, -3.5f).transform;
		trowel.m_Offset = new Vector3(2.5f, -2.5f, 0f);
		trowel.b_Follow_to_resp = false;
		trowel.i_Need_Jobs_Counter = 5;
		trowel.m_RayMask = Ground;
		trowel.m_Target_collider = wall;
		trowel.m_BrushRender = trowel.GetComponent<SpriteRenderer>();
		trowel.m_Brush_point = Make("BrushPoint", trowel.transform, 0f, 0f).transform;
		trowel.m_Brush_PS = ShellScene.Add<ParticleSystem>(Make("PlasterPS", root, 0f, 0f, -0.2f));
		trowel.m_shtukaturka = Art("Plaster", trowel.transform, 0f, 0.1f, -0.05f).GetComponent<SpriteRenderer>();
		trowel.m_Bucket = Art("CementBucket", trowel.transform, 1.2f, 0.3f).transform;
		trowel.m_Bucket_parent = root;
		trowel.m_Cement_point = Make("CementPoint", root, 7.2f, -3.2f).transform;
		trowel.m_points1 = new[] { trowel.transform, trowel.m_Cement_point, trowelRest };
		trowel.m_points2 = new[] { trowel.transform, trowelRest };
		trowel.a_Work_Sound = ShellScene.Clip("snd_cement");
		trowel.a_Work_Sound_2 = ShellScene.Clip("snd_plaster_loop");

		G51_Brush roller = m.m_Brush = Item<G51_Brush>("Valik", root, 6f, -3.5f, 0.9f, 0.9f);
		Transform rollerRest = Make("ValikRest", root, 6f, -3.5f).transform;
		roller.m_Offset = new Vector3(2.5f, -2.5f, 0f);
		roller.b_Follow_to_resp = false;
		roller.i_Need_Jobs_Counter = 6;
		roller.m_RayMask = Ground;
		roller.m_Target_collider = wall;
		roller.m_BrushRender = roller.GetComponent<SpriteRenderer>();
		roller.m_Brush_point = Make("BrushPoint", roller.transform, 0f, 0f).transform;
		roller.m_Brush_PS = ShellScene.Add<ParticleSystem>(Make("PaintPS", root, 0f, 0f, -0.2f));
		roller.m_kraska = Art("Paint", roller.transform, 0f, 0.1f, -0.05f).GetComponent<SpriteRenderer>();
		roller.m_kraska.color = Paint;
		roller.m_Bucket = Art("PaintBucket", roller.transform, 1.2f, 0.3f).transform;
		roller.m_Bucket_parent = root;
		roller.m_Kraska_point = Make("PaintPoint", root, 7.2f, -3.2f).transform;
		roller.m_points1 = new[] { roller.transform, roller.m_Kraska_point, rollerRest };
		roller.m_points2 = new[] { roller.transform, rollerRest };
		roller.a_Work_Sound = ShellScene.Clip("snd_paint");
		roller.a_Work_Sound_2 = ShellScene.Clip("snd_roller_loop");
	}

	// ---- 5_2_2: saw, desks, fence boards, nails, hammer, roller ----

	static void Build5_2_2(ShellScene s)
	{
		Game_5_2_2_manager m = s.roots["5_2_2"].GetComponent<Game_5_2_2_manager>();
		Transform root = m.transform;
		Art("Background", root, 0f, 0f, 5f);
		m.m_Panel = Panel(root, -3.5f, 1f);

		// The saw rests at (2.5, -3.5); its cut point is the blade's tip, 0.8 left of its pivot.
		G52_Saw saw = m.m_Saw = Item<G52_Saw>("Saw", root, 3f, -3.5f, 1.6f, 0.7f);
		saw.m_Offset = new Vector3(2.5f, -6f, 0f);
		saw.e_NeedTarget = ETarget.t1;
		saw.m_Cut_Point = Make("CutPoint", saw.transform, -0.8f, 0f).transform;
		GameObject blade = Art("Blade", saw.transform, 0f, 0f, -0.05f);
		saw.m_Saw_Mover = ShellScene.Add<SinMove_Forward>(blade);
		saw.m_Saw_Mover.m_Offset = new Vector3(0.1f, 0f, 0f);
		saw.m_Dust_PS = ShellScene.Add<ParticleSystem>(Make("DustPS", saw.transform, -0.8f, 0f));
		saw.a_Work_Sound = ShellScene.Clip("snd_saw_loop");

		// Five corners along the top edge: cut from one end to the other, they fall off screen.
		m.m_Helps_Corners_For_Saw = new G_Helper[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject go = Art("Corner_" + i, root, -5f + 1.5f * i, 3.3f);
			ShellScene.Box2D(go, 0.6f, 0.6f);
			Target(go, ETarget.t1);
			G52_WoodPiece corner = ShellScene.Add<G52_WoodPiece>(go);
			corner.m_Collider = go.GetComponent<Collider2D>();
			corner.m_points = new[] { Make("Cut0", go.transform, -0.2f, 0f).transform, Make("Cut1", go.transform, 0.2f, 0f).transform };
			corner.m_Offset = new Vector3(0f, -6f, 0f);
			corner.f_FallTime = 0.5f;
			corner.m_PS = ShellScene.Add<ParticleSystem>(Make("ChipsPS", go.transform, 0f, 0f));
			corner.m_Helper = m.m_Helps_Corners_For_Saw[i] = Helper("CornerHint_" + i, root, -5f + 1.5f * i, 3.3f);
		}

		// Four desks: the first three are cut through (a wood piece sharing the desk's collider),
		// then each flies into the panel as an icon; the fourth flies in uncut.
		m.m_Items_Doski = new List<G_Following_Item>();
		G_Helper[][] deskHints = new G_Helper[3][];
		for (int i = 0; i < 4; i++)
		{
			float y = 1.8f - 1.2f * i;
			GameObject go = Make("Desk_" + i, root, -3f, y);
			ShellScene.Box2D(go, 3f, 0.8f);
			Target(go, ETarget.t1);
			G52_Doska desk = ShellScene.Add<G52_Doska>(go);
			desk.m_Offset = new Vector3(0f, 0.5f, 0f);
			IconAndWork(go.transform, out desk.m_Icon, out desk.m_Work);
			m.m_Items_Doski.Add(desk);
			if (i == 3) break;
			G52_WoodPiece cut = ShellScene.Add<G52_WoodPiece>(go);
			cut.b_Fall = false;
			cut.m_Collider = go.GetComponent<Collider2D>();
			cut.m_points = new[] { Make("Cut0", go.transform, -0.6f, 0f).transform, Make("Cut1", go.transform, 0.6f, 0f).transform };
			cut.m_Hole = Art("Hole", go.transform, 0f, 0f, -0.05f);
			cut.m_Helper = Helper("DeskHint_" + i, root, -3f, y);
			deskHints[i] = new[] { cut.m_Helper };
		}
		m.m_Helps_Desk1_For_Saw = deskHints[0];
		m.m_Helps_Desk2_For_Saw = deskHints[1];
		m.m_Helps_Desk3_For_Saw = deskHints[2];

		// Six fence boards, each to its own outline, then eight nails to any free spot on them.
		m.m_Items_Zabor = new List<G_Following_Item>();
		for (int i = 0; i < 6; i++)
		{
			G13_HouseItem board = Item<G13_HouseItem>("Board_" + i, root, -5f + i, 0f, 0.8f, 0.8f);
			board.e_NeedTarget = ETarget.t2 + i;
			board.f_Activated_speed = 0.1f;
			board.m_Panel = m.m_Panel;
			board.m_Help_Obj = new[] { Helper("BoardOutline_" + i, root, -5f + i, 0f, 0.8f, 3f, ETarget.t2 + i) };
			IconAndWork(board.transform, out board.m_Icon, out board.m_Work);
			m.m_Items_Zabor.Add(board);
		}
		G_Helper[] spots = new G_Helper[8];
		for (int i = 0; i < 8; i++)
			spots[i] = Helper("NailSpot_" + i, root, -5f + 1.6f * (i % 4), i < 4 ? 1f : -1f, 0.5f, 0.5f, ETarget.t8);
		m.m_Items_Gvozdi = new List<G_Following_Item>();
		for (int i = 0; i < 8; i++)
		{
			G52_Gvozd nail = Item<G52_Gvozd>("Nail_" + i, root, spots[i].transform.position.x, spots[i].transform.position.y, 0.5f, 0.5f);
			Target(nail.gameObject, ETarget.t1);
			nail.e_NeedTarget = ETarget.t8;
			nail.f_Activated_speed = 0.1f;
			nail.m_Panel = m.m_Panel;
			nail.m_Help_Obj = spots;
			IconAndWork(nail.transform, out nail.m_Icon, out nail.m_Work);
			m.m_Items_Gvozdi.Add(nail);
		}

		// The hammer strikes where its kick point (its pivot) is dropped, on nails of "Target2".
		G52_Hammer hammer = m.m_Hammer = Item<G52_Hammer>("Hammer", root, 3f, -3.5f, 1f, 1f);
		hammer.m_Offset = new Vector3(2.5f, -6f, 0f);
		hammer.m_RayMask = 1 << LayerMask.NameToLayer("Target2");
		hammer.e_NeedTarget = ETarget.t1;
		hammer.f_Activated_speed = 0.1f;
		hammer.f_KickHalfTime = 0.1f;
		hammer.i_Need_Jobs_Counter = 34;
		hammer.m_Kick_Point = Make("KickPoint", hammer.transform, 0f, 0f).transform;
		IconAndWork(hammer.transform, out hammer.m_Icon, out hammer.m_Work);
		hammer.m_Work_tr = hammer.m_Work.transform;
		hammer.a_WorkScaleCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.8f));
		hammer.m_Kick_PS = ShellScene.Add<ParticleSystem>(Make("KickPS", hammer.transform, 0f, 0f));
		hammer.a_Work_Sound = ShellScene.Clip("snd_hammer");

		// The roller paints the fence area, whose collider is switched on after the hammer.
		G52_Brush roller = m.m_Brush = Item<G52_Brush>("Roller", root, 3f, -3.5f, 1f, 1f);
		roller.m_Offset = new Vector3(2.5f, -6f, 0f);
		roller.i_Need_Jobs_Counter = 36;
		roller.m_Brush_point = Make("BrushPoint", roller.transform, 0f, 0f).transform;
		roller.m_Brush_PS = ShellScene.Add<ParticleSystem>(Make("PaintPS", root, 0f, 0f, -0.2f));
		roller.a_Work_Sound = ShellScene.Clip("snd_roller_loop");
		m.m_Brush_TargetCollider = Make("FencePaintArea", root, -2.6f, 0f);
		roller.m_Target_collider = ShellScene.Box2D(m.m_Brush_TargetCollider, 5f, 3f);
		m.m_Gvozdi_masks = new[] { ShellScene.Add<SpriteMask>(Make("NailMask", root, -2.6f, 0f)) };

		m.m_Help_Fingers = new[]
		{
			ShellScene.Finger(EFinger.Touch, null, null, saw.transform),
			ShellScene.Finger(EFinger.Touch, null, null, m.m_Items_Doski[0].transform),
		};
	}

	// ---- 5_3: five cans into the crate, the fence piece, the cow walks off ----

	static void Build5_3(ShellScene s)
	{
		Game_5_3_manager m = s.roots["5_3"].GetComponent<Game_5_3_manager>();
		Transform root = m.transform;
		Art("Background", root, 0f, 0f, 5f);

		// The crate is a target, not an item: it is not on the "Item" layer.
		GameObject crateGo = Art("Crate", root, 3f, -2.5f);
		ShellScene.Box2D(crateGo, 2.4f, 1.2f);
		Target(crateGo, ETarget.t1);
		G53_Box crate = m.m_Box_for_bidon = ShellScene.Add<G53_Box>(crateGo);
		crate.m_Offset = new Vector3(2f, -5.5f, 0f);
		crate.f_Activated_speed = 0.15f;
		crate.m_Point0 = Make("Entry", crateGo.transform, 0f, 1.2f).transform;
		crate.m_Point2 = new Transform[5];
		for (int i = 0; i < 5; i++) crate.m_Point2[i] = Make("Slot_" + i, crateGo.transform, -0.8f + 0.4f * i, 0.2f).transform;

		m.m_Bidons = new G53_Bidon[5];
		for (int i = 0; i < 5; i++)
		{
			G53_Bidon can = m.m_Bidons[i] = Item<G53_Bidon>("Bidon_" + i, root, -7f + 1.2f * i, -3.5f, 0.8f, 1f);
			can.e_NeedTarget = ETarget.t1;
			Art("Body", can.transform, 0f, 0f);
		}

		G53_Zabor fence = m.m_Zabor = Item<G53_Zabor>("Zabor", root, -6f, 3.5f, 1f, 1f);
		fence.m_Offset = new Vector3(-2.5f, 2.5f, 0f);
		fence.e_NeedTarget = ETarget.t2;
		fence.i_Need_Jobs_Counter = 6;
		fence.m_Help_Obj = new[] { Helper("ZaborOutline", root, 5f, 1.5f, 1.5f, 1.5f, ETarget.t2) };

		// The cow stands in the yard and walks off to the left at the end.
		m.m_Cow = Cow(root, new Vector3(0f, 1.5f, 0f), new Vector3(-11f, 1.5f, 0f), false);

		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Touch, null, null, crate.m_Point0) };
	}
}
