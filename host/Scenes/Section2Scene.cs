// Section 2's objects, as its scene would hold them (built on the shell's game roots):
// 2_1 the fishing penguin, 2_2 the ice moulds, 2_3 the igloo and the snowman. Blank art.
using System.Collections.Generic;
using UnityEngine;
using static ShellScene;

public static class Section2Scene
{
	/// <summary>Layer of the drop slots (G_Helper) the dragged items test for.</summary>
	public const int SlotLayer = 0;
	/// <summary>Layer of the ice hole the empty bucket tests for.</summary>
	public const int HoleLayer = 4;

	public static void Build(ShellScene s)
	{
		BuildFishing(s);
		BuildMoulds(s);
		BuildIgloo(s);
	}

	// ---- helpers ----


	/// <summary>A drop slot: shown while a matching item is held, tagged and marked as a target.</summary>
	static G_Helper Slot(string name, Transform parent, Vector3 pos, ETarget kind, float w, float h)
	{
		GameObject go = Art(name, parent, pos);
		go.layer = SlotLayer;
		go.tag = "Target";
		Box2D(go, w, h);
		Add<scr_Target_Marker>(go).e_Target = kind;
		return Add<G_Helper>(go);
	}

	static G13_Panel_RightSide Panel(Transform root, Vector3 itemsRange)
	{
		GameObject go = Art("Panel", root, new Vector3(10f, 0f, -0.3f));
		G13_Panel_RightSide p = Add<G13_Panel_RightSide>(go);
		p.m_Offset = new Vector3(-1.2f, 2f, 0f);
		p.m_Move_Curve = Linear();
		p.v_Items_range = itemsRange;
		return p;
	}

	/// <summary>A panel part of the igloo or the snowman (icon in the panel, work sprite when held).</summary>
	static G13_HouseItem HouseItem(string name, Transform parent, G13_Panel_RightSide panel, G_Helper[] slots, ETarget kind)
	{
		GameObject go = Make(name, parent);
		go.layer = ItemLayer;
		Box2D(go, 0.6f, 0.6f);
		G13_HouseItem it = Add<G13_HouseItem>(go);
		it.m_Icon = Art("Icon", go.transform, Vector3.zero);
		it.m_Work = Art("Work", go.transform, Vector3.zero);
		it.m_Panel = panel;
		it.m_Help_Obj = slots;
		it.m_RayMask = 1 << SlotLayer;
		it.e_NeedTarget = kind;
		it.f_follow_ToResp_speed = 0.2f;
		return it;
	}

	// ---- 2_1: the penguin fishes through the ice ----

	static void BuildFishing(ShellScene s)
	{
		GameObject root = s.roots["2_1"];
		Game_2_1_manager m = root.GetComponent<Game_2_1_manager>();
		m.v_Ortho_timer = new Vector2(0.5f, 1f);

		// The map pans down from the ice to the water; everything of the game rides on it.
		Transform map = Make("Map", root.transform, new Vector3(0f, 4f, 0f)).transform;
		m.m_Map_tr = map;
		m.v_Map_start_pos = new Vector3(0f, 4f, 0f);
		m.v_Map_fish_pos = Vector3.zero;
		Art("Ice", map, new Vector3(0f, 3f, 5f));
		Art("Water", map, new Vector3(0f, -2.5f, 5f));

		// The fish swim under Swim (world x 0, unit scale) and land on the ice left of the penguin.
		Transform water = Make("Swim", map, Vector3.zero).transform;
		GameObject fishesGo = Make("Fishes", map);
		Game_2_1_Fish_manager fm = m.m_Fish_manager = Add<Game_2_1_Fish_manager>(fishesGo);
		fm.v_Y_range = new Vector2(-2.2f, -3f);
		// Caught fish stay on the ice, so the pool holds the ten to catch and the swimmers.
		fm.m_Fishes = new G21_Fish[16];
		for (int i = 0; i < fm.m_Fishes.Length; i++)
		{
			GameObject f = Make("Fish_" + i, fishesGo.transform);
			f.tag = "Target";
			Box2D(f, 1.2f, 0.5f);
			G21_Fish fish = fm.m_Fishes[i] = Add<G21_Fish>(f);
			fish.m_render = Sprite(f);
			fish.m_Spawn_tr = water;
			fish.v_SpeedRange = new Vector2(1f, 1f);
		}

		// Misses end on the bottom: every swing angle of the rod reaches it below the fish.
		GameObject bottom = Make("Bottom", map, new Vector3(0f, -4.6f, 0f));
		bottom.tag = "Finish";
		Box2D(bottom, 24f, 2f);

		GameObject pg = Art("Penguin", map, new Vector3(-5f, 1.2f, 0f));
		G21_Pinguin p = m.m_Pinguin = Add<G21_Pinguin>(pg);
		p.m_Animator = Add<Animator>(pg);
		GameObject bubble = Art("Bubble", pg.transform, new Vector3(0.8f, 1.5f, -0.1f));
		p.m_Think_Bubble = Add<TimeScale>(bubble);
		p.m_Bubble = bubble.transform;
		p.a_Rod_On = Clip("snd_rod_on");
		p.a_Rod_Off = Clip("snd_rod_off");
		p.a_Fish_On_ice = Clip("snd_fish_on_ice");
		// Rod: local x scale is its length (rest 20, raised 10), the hook at a tenth of it.
		GameObject rod = Art("Rod", map, new Vector3(-4.2f, 1.8f, -0.1f));
		rod.transform.localRotation = Quaternion.Euler(0f, 0f, -55f);
		p.m_Fishing_Rod = rod.transform;
		SinRotate swing = p.m_Fishing_Rod_rotator = Add<SinRotate>(rod);
		swing.f_Angle = 15f;
		p.v_Fishing_Rod_Scale = new Vector3(0.05f, 10f, 20f);
		p.f_X_koef = 0.1f;
		p.f_Catch_speed = 80f;
		p.f_Back_speed = 80f;
		p.Catched_Fish_Zone = new Rect(-8f, 1.5f, -6f, 2.5f);

		GameObject hookGo = Art("Hook", map, new Vector3(-3f, 0f, -0.2f));
		Add<CircleCollider2D>(hookGo).radius = 0.15f;
		hookGo.GetComponent<CircleCollider2D>().isTrigger = true;
		Add<Rigidbody2D>(hookGo).bodyType = RigidbodyType2D.Kinematic;
		G21_FishHookDetector hook = p.m_Fishing_Hook = Add<G21_FishHookDetector>(hookGo);
		hook.m_collider = hookGo.GetComponent<CircleCollider2D>();
		hook.m_pinguin = p;
		hook.m_Offset = new Vector3(0f, -0.3f, 0f);

		// The bar's fill on the shell's sliding progress bar (shared with other games if one is there).
		GameObject barGo = s.ui.m_ProgressBar.gameObject;
		g_11_ProgressBar bar = barGo.GetComponent<g_11_ProgressBar>();
		if (bar == null)
		{
			bar = Add<g_11_ProgressBar>(barGo);
			bar.m_Line = Art("Line", barGo.transform, new Vector3(-2f, 0f, -0.05f)).transform;
			bar.v_Scale_Range = new Vector2(0f, 4f);
		}
		m.m_Progress_Bar = bar;

		m.m_Help_Fingers = new[] { Finger(EFinger.Touch, null, null, Make("HelpTap", map, new Vector3(0f, -1f, 0f)).transform) };
	}

	// ---- 2_2: moulds, a bucket of water from the ice hole, ice bricks ----

	static void BuildMoulds(ShellScene s)
	{
		GameObject root = s.roots["2_2"];
		Transform r = root.transform;
		Game_2_2_manager m = root.GetComponent<Game_2_2_manager>();
		m.f_time_ice = 1.5f;
		Art("Background", r, new Vector3(0f, 0f, 5f));

		G13_Panel_RightSide panel = m.m_Panel = Panel(r, new Vector3(-3f, 2f, -0.25f));

		Transform slotsTr = Make("Slots", r).transform;
		G_Helper[] slots = new G_Helper[4];
		for (int i = 0; i < 4; i++)
			slots[i] = Slot("Slot_" + i, slotsTr, new Vector3(-6.5f + 2.5f * i, 1.5f, 0.5f), ETarget.t1, 1.2f, 1.2f);

		// The moulds: panel items first, then targets of the full bucket (tag, marker t3, Target2 once placed).
		// Their own parent is not the panel: a placed item goes back under it and must stay when the panel leaves.
		Transform mouldsTr = Make("Moulds", r).transform;
		m.m_Items_Form_brix = new List<G_Following_Item>();
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Make("Mould_" + i, mouldsTr);
			go.layer = ItemLayer;
			go.tag = "Target";
			Box2D(go, 1f, 1f);
			Add<scr_Target_Marker>(go).e_Target = ETarget.t3;
			G22_Form_For_Brix f = Add<G22_Form_For_Brix>(go);
			f.m_Icon = Art("Icon", go.transform, Vector3.zero);
			f.m_Work = Art("Work", go.transform, Vector3.zero);
			f.m_IceBrix = Art("IceBrick", go.transform, new Vector3(0f, 0f, -0.1f));
			f.m_Sprite_Water = Sprite(Make("Water", go.transform, new Vector3(0f, -0.4f, -0.05f)));
			f.m_Sprite_Ice = Sprite(Make("Ice", go.transform, new Vector3(0f, 0f, -0.06f)));
			f.v_Water_Y_range = new Vector2(-0.4f, 0.2f);
			f.m_Point_Water = Make("PourPoint", go.transform, new Vector3(0.6f, 1.1f, 0f)).transform;
			f.m_Panel = panel;
			f.m_Help_Obj = slots;
			f.m_RayMask = 1 << SlotLayer;
			f.e_NeedTarget = ETarget.t1;
			f.f_follow_ToResp_speed = 0.2f;
			f.a_Work_Sound = Clip("snd_ice_break");
			m.m_Items_Form_brix.Add(f);
		}

		GameObject hole = Art("IceHole", r, new Vector3(-1f, -2.8f, 0.4f));
		hole.layer = HoleLayer;
		hole.tag = "Target";
		Box2D(hole, 2.4f, 1.2f);
		Add<scr_Target_Marker>(hole).e_Target = ETarget.t2;
		Add<SpriteMask>(hole);
		G22_Prorub prorub = Add<G22_Prorub>(hole);
		prorub.m_Point_0 = Make("Edge", hole.transform, new Vector3(0f, 1.2f, 0f)).transform;
		prorub.m_Point_2 = Make("Bottom", hole.transform, new Vector3(0f, -0.4f, 0f)).transform;

		// The bucket (before the hand, so it is put back in the root before the hand re-reads its parent).
		GameObject b = Make("Bucket", r, new Vector3(12f, -2.8f, -0.5f));
		b.layer = ItemLayer;
		Box2D(b, 1.2f, 1.2f);
		Add<Rigidbody2D>(b).bodyType = RigidbodyType2D.Kinematic;
		G22_Vedro v = Add<G22_Vedro>(b);
		Transform pivot = v.m_Pivot_tr = Make("Pivot", b.transform).transform;
		v.m_renderers = new[] { Sprite(Make("Body", pivot)), Sprite(Make("Handle", pivot, new Vector3(0f, 0.5f, 0f))) };
		v.m_Water_tr = Art("Water", pivot, new Vector3(0f, -0.3f, 0.05f)).transform;
		v.v_Water_Y_range = new Vector2(-0.3f, 0.3f);
		v.PS_Water = Make("Pour", pivot, new Vector3(0.5f, 0.3f, 0f));
		Add<ParticleSystem>(v.PS_Water);
		v.e_NeedTarget = ETarget.t2;
		v.e_NeedTarget_2 = ETarget.t3;
		// The hole's layer and "Target2", where a placed mould goes; never "Item", the bucket's own.
		v.m_RayMask = (1 << HoleLayer) | (1 << LayerMask.NameToLayer("Target2"));
		v.i_Need_Jobs_Counter = 12;
		v.f_FlowWaterTime = new Vector3(0.25f, 2.5f, 0.25f);
		v.f_follow_ToResp_speed = 0.2f;
		v.a_Work_Sound = Clip("snd_bucket_take");
		v.a_Work_Sound_2 = Clip("snd_bucket_dip");
		v.a_Flow_Water = Clip("snd_water_flow");

		// The hand brings the bucket from the right and, after the last pour, takes it on contact.
		GameObject hand = Make("Hand", r, new Vector3(12f, -2.8f, -0.6f));
		G12_Lapa lapa = m.m_Lapa = Add<G12_Lapa>(hand);
		lapa.m_render = Sprite(hand);
		GameObject grip = Make("Grip", hand.transform);
		grip.tag = "GameController";
		lapa.m_Hand_Collider = Box2D(grip, 1f, 1f, true);
		lapa.m_items = new[] { new G01Item { _item = v, _moveTimes = new Vector3(0.8f, 888f, 0.8f) } };
		lapa.b_CustomXto = true;
		lapa.moveXto = 4f;
		lapa.moveXoffset = 3.5f;

		GameObject th = Art("Thermometer", r, new Vector3(6f, 1f, -0.5f));
		G22_Termometr t = m.m_Termometr = Add<G22_Termometr>(th);
		t.m_UI_Move = Add<UI_Button_Move>(th);
		t.m_UI_Move.m_Offset = new Vector3(5f, 0f, 0f);
		GameObject text = Make("Text", th.transform, new Vector3(0.6f, 1f, -0.1f));
		t.m_Text = Add<TextMesh>(text);
		t.m_TextScale = Add<TimeScale>(text);
		t.v_Text_Range = new Vector2(0f, 40f);
		t.v_Text_Y_pos = new Vector2(1f, -1f);
		GameObject line = Art("Line", th.transform, new Vector3(0f, -1.5f, -0.05f));
		t.m_Line = line.transform;
		t.m_Render = line.GetComponent<SpriteRenderer>();
		t.v_Scale_Range = new Vector2(3f, 0.5f);
		t.m_Color_start = Color.red;
		t.m_Color_end = new Color(0.3f, 0.5f, 1f, 1f);
		t.m_Color_40 = new Color(0.2f, 0.9f, 1f, 1f);
		t.m_minus40 = Art("Minus40", th.transform, new Vector3(0f, 2f, -0.1f));
		t.m_game_manager = m;
		t.f_time_scale = 1.5f;
		t.a_Temperature_down = Clip("snd_temperature_down");

		m.m_PS_Snow = Add<ParticleSystem>(Make("Snow", r, new Vector3(0f, 5f, -1f)));
		GameObject breakGo = Make("BreakFX", r);
		G22_PS_mass brk = m.m_PS_BrockenForm = Add<G22_PS_mass>(breakGo);
		brk.m_PS = new[] { Add<ParticleSystem>(Make("Chips", breakGo.transform)), Add<ParticleSystem>(Make("Dust", breakGo.transform)) };
		brk.m_Offset = new Vector3(0f, 0f, -0.5f);

		Transform mouldSpot = panel.transform, slot0 = slots[0].transform;
		m.m_Help_Fingers = new[]
		{
			Finger(EFinger.Slide, null, null, mouldSpot, slot0),
			Finger(EFinger.Slide, null, null, Make("HelpBucket", r, new Vector3(4f, -2.8f, 0f)).transform, hole.transform),
			Finger(EFinger.Slide, null, null, hole.transform, slot0),
			Finger(EFinger.Touch, null, null, slot0),
		};
	}

	// ---- 2_3: the igloo, its window and door, three snowballs, the snowman ----

	static void BuildIgloo(ShellScene s)
	{
		GameObject root = s.roots["2_3"];
		Transform r = root.transform;
		Game_2_3_manager m = root.GetComponent<Game_2_3_manager>();
		Art("Background", r, new Vector3(0f, 0f, 5f));
		Art("Igloo", r, new Vector3(-2f, -1f, 1f));

		G13_Panel_RightSide panel = m.m_Panel = Panel(r, new Vector3(-4.2f, 0.7f, -0.25f));
		Transform slotsTr = Make("Slots", r).transform;
		Transform itemsTr = Make("Items", r).transform;

		// Ten bricks in three rows, then three ropes over the top; any brick fits any free brick slot.
		G_Helper[] brickSlots = new G_Helper[10];
		for (int i = 0; i < 10; i++)
		{
			int row = i < 5 ? 0 : i < 9 ? 1 : 2;
			int col = i < 5 ? i : i - 5;
			float x = row == 0 ? -4.4f + 1.2f * col : row == 1 ? -3.8f + 1.2f * col : -2f;
			brickSlots[i] = Slot("BrickSlot_" + i, slotsTr, new Vector3(x, -2f + 1.2f * row, 0.5f), ETarget.t1, 1f, 0.6f);
		}
		G_Helper[] ropeSlots = new G_Helper[3];
		m.m_RopesScale = new TimeScale[3];
		for (int i = 0; i < 3; i++)
		{
			Vector3 pos = new Vector3(-3.5f + 1.5f * i, i == 1 ? 1.7f : 1.2f, 0.5f);
			ropeSlots[i] = Slot("RopeSlot_" + i, slotsTr, pos, ETarget.t2, 1f, 0.6f);
			m.m_RopesScale[i] = Add<TimeScale>(Art("RopeMark_" + i, r, pos + new Vector3(0f, 0f, 0.2f)));
		}
		m.m_Items_IceBrix = new List<G_Following_Item>();
		for (int i = 0; i < 10; i++) m.m_Items_IceBrix.Add(HouseItem("Brick_" + i, itemsTr, panel, brickSlots, ETarget.t1));
		m.m_Ropes = new G_Following_Item[3];
		for (int i = 0; i < 3; i++) m.m_Items_IceBrix.Add(m.m_Ropes[i] = HouseItem("Rope_" + i, itemsTr, panel, ropeSlots, ETarget.t2));

		// Window and door choices: panel entries that are tapped buttons sending SetWindow/SetDoor(n).
		m.m_Windows = new GameObject[3];
		m.m_Doors = new GameObject[3];
		m.m_Items_Windows = new List<G_Following_Item>();
		m.m_Items_Doors = new List<G_Following_Item>();
		for (int i = 0; i < 3; i++)
		{
			m.m_Windows[i] = Art("Window_" + i, r, new Vector3(-2f, -0.2f, 0.4f));
			m.m_Doors[i] = Art("Door_" + i, r, new Vector3(-2f, -2f, 0.4f));
			m.m_Items_Windows.Add(Choice("WindowChoice_" + i, itemsTr, m, "SetWindow", i + 1));
			m.m_Items_Doors.Add(Choice("DoorChoice_" + i, itemsTr, m, "SetDoor", i + 1));
		}

		GameObject pg = Art("Penguin", r, new Vector3(-9f, -2.5f, -0.4f));
		G23_Pinguin p = m.m_Pinguin = Add<G23_Pinguin>(pg);
		p.m_Animator = Add<Animator>(pg);
		MovePointToPoint walk = p.m_Mover = Add<MovePointToPoint>(pg);
		walk.f_move_time = 2f;
		walk.m_script_at_end = p;
		Transform path = Make("PenguinPath", r).transform;
		p.m_points = new[]
		{
			Make("Start", path, new Vector3(-9f, -2.5f, -0.4f)).transform,
			Make("Wait", path, new Vector3(-5.5f, -2.5f, -0.4f)).transform,
			Make("Home", path, new Vector3(-2f, -2f, -0.4f)).transform,
		};
		GameObject bubble = Art("Bubble", pg.transform, new Vector3(0.8f, 1.5f, -0.1f));
		p.m_Think_Bubble = Add<TimeScale>(bubble);
		p.m_Think_Bubble.m_AutoDisable = true;
		p.m_Bubble = bubble.transform;
		p.a_Move_Pinguin = Clip("snd_penguin_walk");
		p.a_GoHome_Pinguin = Clip("snd_penguin_home");

		// Three snowballs roll in from the right, are rolled to full size, then fly to the panel.
		Transform ballStart = Make("BallStart", r, new Vector3(12f, -2f, -0.3f)).transform;
		Transform ballStop = Make("BallStop", r, new Vector3(3.5f, -2f, -0.3f)).transform;
		Transform ballsTr = Make("Balls", r).transform;
		m.m_Items_SnowBalls = new List<G_Following_Item>();
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Make("SnowBall_" + i, ballsTr, new Vector3(3.5f, -2f, -0.3f));
			go.layer = ItemLayer;
			Box2D(go, 1f, 1f);
			G23_SnowBall ball = Add<G23_SnowBall>(go);
			MovePointToPoint roll = ball.m_Mover = Add<MovePointToPoint>(go);
			roll.f_move_time = 1.5f;
			roll.m_Point1 = ballStart;
			roll.m_Point2 = ballStop;
			roll.m_script_at_end = ball;
			ball.m_Icon = Art("Icon", go.transform, Vector3.zero);
			ball.m_Work = Make("Work", go.transform);
			GameObject body = Art("Ball", ball.m_Work.transform, Vector3.zero);
			ball.m_Ball_tr = body.transform;
			ball.m_Rotator = Add<scr_Local_Rotation>(body);
			ball.v_ScaleStart = new Vector3(0.4f, 0.4f, 1f);
			ball.v_ScaleEnd = new Vector3(1.2f, 1.2f, 1f);
			ball.f_Y_Down_Point = -2.6f;
			ball.m_Offset = new Vector3(0f, 0.4f, 0f);
			ball.f_follow_ToResp_speed = 0.2f;
			ball.a_Work_Sound = Clip("snd_roll_left");
			ball.a_Work_Sound_2 = Clip("snd_roll_right");
			m.m_Items_SnowBalls.Add(ball);
		}

		// Eleven snowman parts, each with its own slot.
		m.m_Items_SnowManParts = new List<G_Following_Item>();
		for (int i = 0; i < 11; i++)
		{
			Vector3 pos = new Vector3(2.2f + 1.1f * (i % 4), 0.2f + 1.1f * (i / 4), 0.5f);
			G_Helper slot = Slot("PartSlot_" + i, slotsTr, pos, ETarget.t4, 0.9f, 0.9f);
			m.m_Items_SnowManParts.Add(HouseItem("Part_" + i, itemsTr, panel, new[] { slot }, ETarget.t4));
		}

		m.m_Help_Fingers = new[]
		{
			Finger(EFinger.Slide, null, null, Make("HelpRollL", r, new Vector3(3f, -2.5f, 0f)).transform, Make("HelpRollR", r, new Vector3(4f, -2.5f, 0f)).transform),
		};
	}

	/// <summary>A window or door choice: a panel entry tapped as a button (no 2D collider, so it is never dragged).</summary>
	static G_Following_Item Choice(string name, Transform parent, Game_2_3_manager m, string function, int number)
	{
		GameObject go = Art(name, parent, Vector3.zero);
		ButtonBase b = Button(go, m, function);
		go.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.2f);
		b.m_send_params = true;
		b.m_params._int = number;
		return Add<G_Following_Item>(go);
	}
}
