// Section 1's objects, as its scene would hold them (built on the shell's game roots).
using System.Collections.Generic;
using UnityEngine;

public static class Section1Scene
{
	public static void Build(ShellScene s)
	{
		Build_1_1(s);
		Build_1_2(s);
		Build_1_3(s);
	}


	/// <summary>A scrolling sea with waves, moving right so the waves recycle.</summary>
	static Transform[] Sea(Transform root, out Transform sea)
	{
		sea = ShellScene.Make("Sea", root, new Vector3(0f, -1f, 0f)).transform;
		Transform[] waves = new Transform[3];
		for (int i = 0; i < waves.Length; i++) waves[i] = ShellScene.Art("Wave_" + i, sea, Vector3.zero).transform;
		return waves;
	}

	/// <summary>A drop target: tagged collider on the target layer with its marker.</summary>
	static GameObject Target(string name, Transform parent, Vector3 localPos, float w, float h, ETarget kind)
	{
		GameObject go = ShellScene.Art(name, parent, localPos);
		go.tag = "Target";
		go.layer = ShellScene.TargetLayer;
		ShellScene.Box2D(go, w, h);
		ShellScene.Add<scr_Target_Marker>(go).e_Target = kind;
		return go;
	}

	// ---- 1_1: the monkey catches bananas ----

	static void Build_1_1(ShellScene s)
	{
		Transform root = s.roots["1_1"].transform;
		Game_1_1_manager m = root.GetComponent<Game_1_1_manager>();

		m.m_Sky_Render = ShellScene.Art("Sky", root, new Vector3(0f, 0f, 10f)).GetComponent<SpriteRenderer>();
		m.m_Sky_Color_grey = new Color(0.5f, 0.5f, 0.6f);
		m.m_Waves = Sea(root, out m.m_Sea);
		m.v_Sea_move_speed = new Vector3(0.2f, 0f, 0f);

		m.m_Clouds = new Transform[2];
		m.m_Clouds_start_pos = new[] { new Vector3(-12f, 3.5f, 1f), new Vector3(12f, 3f, 1f) };
		m.m_Clouds_end_pos = new[] { new Vector3(-3f, 3.5f, 1f), new Vector3(3f, 3f, 1f) };
		for (int i = 0; i < 2; i++) m.m_Clouds[i] = ShellScene.Art("Cloud_" + i, root, m.m_Clouds_start_pos[i]).transform;
		m.m_Rain_ps = ShellScene.Add<ParticleSystem>(ShellScene.Make("Rain", root, new Vector3(0f, 5f, -1f)));
		m.a_Banan_resp_sound = ShellScene.Clip("snd_banana_drop");
		m.a_Rain_and_Thunder_sound = ShellScene.Clip("snd_rain_thunder");

		// Three palms, left to right, each with the point its bananas drop from.
		m.m_Banan_resp_points = new Transform[3];
		m.m_Banan_Acels = new SinRotateAccelerator[3];
		for (int i = 0; i < 3; i++)
		{
			float x = -3f + 3f * i;
			m.m_Banan_Acels[i] = ShellScene.Add<SinRotateAccelerator>(ShellScene.Art("Palm_" + i, root, new Vector3(x, 1.5f, 2f)));
			m.m_Banan_resp_points[i] = ShellScene.Make("BananaPoint_" + i, root, new Vector3(x, 3.5f, 0f)).transform;
		}
		m.v_Time_Resp_Banan = new Vector2(1f, 1.5f);
		m.i_Need_Bananas = 10;

		// The monkey with its basket: a trigger tagged Target, the two points as its children. A
		// caught banana is drawn into the mouth, below the basket's origin, so one dropped by a turn
		// is no longer high enough to be caught again as it falls out.
		GameObject monkeyGo = ShellScene.Make("Monkey", root, new Vector3(0f, -2.6f, 0f));
		g_11_Monkey monkey = m.m_Monkey = ShellScene.Add<g_11_Monkey>(monkeyGo);
		// Touches steer the monkey in the lower half of the screen.
		monkey.activeZone = new Rect(0f, 0f, 1f, 0.5f);
		monkey.m_Camera = s.cam;
		monkey.m_Animator = ShellScene.Add<Animator>(monkeyGo);
		monkey.m_Monkey_Body = ShellScene.Art("Body", monkeyGo.transform, Vector3.zero).transform;
		monkey.m_Move_Speed = new Vector3(5f, 0f, 0f);
		monkey.a_Move_Sound = ShellScene.Clip("snd_monkey_run");

		GameObject basketGo = ShellScene.Art("Basket", monkeyGo.transform, new Vector3(0f, 0.6f, 0f));
		basketGo.tag = "Target";
		ShellScene.Box2D(basketGo, 1.2f, 0.4f, true);
		g_11_Busket basket = monkey.m_Busket = ShellScene.Add<g_11_Busket>(basketGo);
		basket.m_Monkey = monkey;
		basket.m_Point_0 = ShellScene.Make("Point_0", basketGo.transform, new Vector3(0f, -0.1f, 0f)).transform;
		basket.m_Point_In = ShellScene.Make("Point_In", basketGo.transform, new Vector3(0f, -0.25f, 0f)).transform;

		GameObject bubbleGo = ShellScene.Make("ThinkBubble", monkeyGo.transform, new Vector3(1.2f, 1.8f, 0f));
		monkey.m_Think_Bubble = ShellScene.Add<TimeScale>(bubbleGo);
		monkey.m_Bubble = ShellScene.Art("Bubble", bubbleGo.transform, Vector3.zero).transform;
		monkey.m_House = ShellScene.Art("House", bubbleGo.transform, Vector3.zero).transform;

		// The pool of bananas: dynamic bodies that fall under gravity.
		Transform pool = ShellScene.Make("Bananas", root).transform;
		m.m_Bananas = new g_11_Banan[3];
		for (int i = 0; i < m.m_Bananas.Length; i++)
		{
			GameObject go = ShellScene.Art("Banana_" + i, pool, Vector3.zero);
			g_11_Banan b = m.m_Bananas[i] = ShellScene.Add<g_11_Banan>(go);
			b.m_rig = ShellScene.Add<Rigidbody2D>(go);
			b.m_col = ShellScene.Box2D(go, 0.3f, 0.3f);
			b.a_Banan_in_Sea = ShellScene.Clip("snd_banana_sea");
		}

		// The sea's surface, below the catch height: a banana leaving it has missed.
		GameObject seaZone = ShellScene.Make("SeaZone", root, new Vector3(0f, -4.6f, 0f));
		seaZone.tag = "Finish";
		ShellScene.Box2D(seaZone, 40f, 0.8f, true);

		// The progress bar is the shell's sliding UI bar with a line scaled along x.
		g_11_ProgressBar bar = m.m_Progress_Bar = ShellScene.Add<g_11_ProgressBar>(s.ui.m_ProgressBar.gameObject);
		bar.m_Line = ShellScene.Art("Line", s.ui.m_ProgressBar.transform, Vector3.zero).transform;
		bar.v_Scale_Range = new Vector2(0f, 4f);

		Transform help = ShellScene.Make("HelpPoint", root, new Vector3(2.5f, -2.5f, 0f)).transform;
		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Touch, null, null, help) };
	}

	// ---- 1_2: scissors for the leaves, an axe for the timbers ----

	static void Build_1_2(ShellScene s)
	{
		Transform root = s.roots["1_2"].transform;
		Game_1_2_manager m = root.GetComponent<Game_1_2_manager>();

		ShellScene.Art("Sky", root, new Vector3(0f, 0f, 10f));
		m.m_Waves = Sea(root, out m.m_Sea);
		m.v_Sea_move_speed = new Vector3(0.2f, 0f, 0f);

		// The palm, its leaves, the bunch and the timbers all sit on the map that zooms in.
		Transform map = m.m_Map_tr = ShellScene.Make("Map", root).transform;
		m.v_Map_start_pos = Vector3.zero;
		m.v_Map_start_scale = Vector3.one;
		m.v_Map_leaf_pos = new Vector3(0f, -1.2f, 0f);
		m.v_Map_leaf_scale = new Vector3(1.3f, 1.3f, 1.3f);
		m.v_Ortho_timer = new Vector2(0.5f, 1f);
		ShellScene.Art("Palm", map, new Vector3(0f, 0f, 2f));

		Transform leaves = ShellScene.Make("Leaves", map, new Vector3(0f, 3f, 0f)).transform;
		m.m_Lines_Leaf = new G12_Line[5];
		for (int i = 0; i < 5; i++)
		{
			G12_Leaf leaf = Leaf("Leaf_" + i, leaves, new Vector3(-4f + 2f * i, 0f, 0f));
			m.m_Lines_Leaf[i] = Line("LeafLine_" + i, map, new Vector3(-4f + 2f * i, 3f, -0.1f), 1.2f, ETarget.t1, leaf);
		}
		m.m_Bananas = Leaf("Bunch", leaves, new Vector3(0f, -0.8f, 0f));

		Transform timbers = ShellScene.Make("Timbers", map, new Vector3(-2f, 0f, 0f)).transform;
		m.m_Lines_Timbers = new G12_Line[4];
		for (int i = 0; i < 4; i++)
		{
			G12_Leaf log = Leaf("Timber_" + i, timbers, new Vector3(0f, 1f - i, 0f));
			m.m_Lines_Timbers[i] = Line("TimberLine_" + i, map, new Vector3(-2f, 1f - i, -0.1f), 1.5f, ETarget.t2, log);
		}

		// The hand: parked right of the screen, it stops at x 5; its trigger (on the point that
		// carries the tools) fetches a tool through the hand's kinematic body.
		GameObject lapaGo = ShellScene.Art("Lapa", root, new Vector3(11.5f, -2.5f, -1f));
		G12_Lapa lapa = m.m_Lapa = ShellScene.Add<G12_Lapa>(lapaGo);
		lapa.m_render = lapaGo.GetComponent<SpriteRenderer>();
		ShellScene.Add<Rigidbody2D>(lapaGo).bodyType = RigidbodyType2D.Kinematic;
		GameObject handGo = ShellScene.Make("HandPoint", lapaGo.transform);
		handGo.tag = "GameController";
		lapa.m_Hand_Collider = ShellScene.Box2D(handGo, 2.5f, 1.5f, true);
		lapa.b_CustomXto = true;
		lapa.moveXto = 5f;
		lapa.moveXoffset = 3f;

		Transform tools = ShellScene.Make("Tools", root).transform;
		G12_Scissors scissors = Tool<G12_Scissors>("Scissors", tools, ETarget.t1, 5);
		scissors.m_Cut_Point = ShellScene.Make("CutPoint", scissors.transform, new Vector3(-0.3f, 0.3f, 0f)).transform;
		scissors.m_Blade = ShellScene.Art("Blade", scissors.transform, Vector3.zero).transform;
		scissors.m_Dust_PS = ShellScene.Add<ParticleSystem>(ShellScene.Make("Dust", scissors.transform));
		scissors.a_Cutting_Sound = ShellScene.Clip("snd_scissors");
		G12_Axe axe = Tool<G12_Axe>("Axe", tools, ETarget.t2, 9);
		axe.m_Cut_Point = ShellScene.Make("CutPoint", axe.transform, new Vector3(-0.3f, 0.3f, 0f)).transform;
		axe.m_Blade = ShellScene.Art("Blade", axe.transform, Vector3.zero).transform;
		axe.m_Dust_PS = ShellScene.Add<ParticleSystem>(ShellScene.Make("Dust", axe.transform));
		axe.a_Cutting_Sound = ShellScene.Clip("snd_axe");
		Vector3 times = new Vector3(0.6f, 888f, 0.6f);
		lapa.m_items = new[] { new G01Item { _item = scissors, _moveTimes = times }, new G01Item { _item = axe, _moveTimes = times } };

		Transform help = ShellScene.Make("HelpPoint", root, new Vector3(4f, -2.5f, 0f)).transform;
		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Touch, null, null, help) };
	}

	static G12_Leaf Leaf(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = ShellScene.Art(name, parent, localPos);
		G12_Leaf leaf = ShellScene.Add<G12_Leaf>(go);
		leaf.m_SinRotate = ShellScene.Add<SinRotate>(go);
		leaf.m_Offset = new Vector3(0f, -8f, 0f);
		leaf.v_Fall_Z_Angle = new Vector2(-90f, 90f);
		leaf.a_Fall_sound = ShellScene.Clip("snd_leaf_fall");
		return leaf;
	}

	/// <summary>A dashed cut line: a drop target that grows in, cut from point 0 to point 2.</summary>
	static G12_Line Line(string name, Transform parent, Vector3 localPos, float length, ETarget kind, GameObj_Base cut)
	{
		GameObject go = Target(name, parent, localPos, length, 0.5f, kind);
		G12_Line line = ShellScene.Add<G12_Line>(go);
		line.m_TimeScale = ShellScene.Add<TimeScale>(go);
		line.m_Point_0 = ShellScene.Make("Point_0", go.transform, new Vector3(-length / 2f + 0.1f, 0f, 0f)).transform;
		line.m_Point_2 = ShellScene.Make("Point_2", go.transform, new Vector3(length / 2f - 0.1f, 0f, 0f)).transform;
		line.m_CompliteObj = cut;
		return line;
	}

	static T Tool<T>(string name, Transform parent, ETarget kind, int jobs) where T : G_Following_Item
	{
		GameObject go = ShellScene.Art(name, parent, Vector3.zero);
		go.layer = ShellScene.ItemLayer;
		ShellScene.Box2D(go, 0.8f, 0.8f);
		T tool = ShellScene.Add<T>(go);
		tool.e_NeedTarget = kind;
		tool.m_RayMask = 1 << ShellScene.TargetLayer;
		tool.i_Need_Jobs_Counter = jobs;
		tool.m_Offset = new Vector3(-1f, 0f, 0f);
		tool.f_Activated_speed = 0.5f;
		tool.f_follow_ToResp_speed = 0.15f;
		return tool;
	}

	// ---- 1_3: the monkey's house ----

	static void Build_1_3(ShellScene s)
	{
		Transform root = s.roots["1_3"].transform;
		Game_1_3_manager m = root.GetComponent<Game_1_3_manager>();
		G13_Panel_RightSide panel = m.m_Panel = s.sm.m_SidePanel;

		ShellScene.Art("Background", root, new Vector3(0f, 0f, 10f));

		// The monkey runs in along its mover, which reports the end of each run back to it.
		GameObject monkeyGo = ShellScene.Art("Monkey", root, new Vector3(-9f, -2.5f, 0f));
		G13_Monkey monkey = m.m_Monkey = ShellScene.Add<G13_Monkey>(monkeyGo);
		monkey.m_Animator = ShellScene.Add<Animator>(monkeyGo);
		MovePointToPoint mover = monkey.m_Mover = ShellScene.Add<MovePointToPoint>(monkeyGo);
		mover.f_move_time = 1.5f;
		mover.m_script_at_end = monkey;
		monkey.m_points = new[]
		{
			ShellScene.Make("RunStart", root, new Vector3(-9f, -2.5f, 0f)).transform,
			ShellScene.Make("RunStop", root, new Vector3(-5.5f, -2.5f, 0f)).transform,
			ShellScene.Make("RunHome", root, new Vector3(-1f, -1.5f, 0f)).transform,
		};
		GameObject bubbleGo = ShellScene.Make("ThinkBubble", monkeyGo.transform, new Vector3(1f, 1.5f, 0f));
		TimeScale bubble = monkey.m_Think_Bubble = ShellScene.Add<TimeScale>(bubbleGo);
		bubble.m_AutoDisable = true;
		monkey.m_Bubble = ShellScene.Art("Bubble", bubbleGo.transform, Vector3.zero).transform;
		monkey.a_Move_Sound = ShellScene.Clip("snd_monkey_run");

		// The house: walls, window sets and doors shown by the decoration steps.
		Transform house = ShellScene.Make("House", root).transform;
		m.m_Puzzles_Walls = new SpriteRenderer[2];
		for (int i = 0; i < 2; i++) m.m_Puzzles_Walls[i] = ShellScene.Art("Wall_" + i, house, new Vector3(-2.5f + i, -1f, 1f)).GetComponent<SpriteRenderer>();
		GameObject[] Set(string name, int n, float y)
		{
			GameObject[] set = new GameObject[n];
			for (int i = 0; i < n; i++) set[i] = ShellScene.Art(name + "_" + i, house, new Vector3(-3f + 2f * i, y, 0.5f));
			return set;
		}
		m.m_Windows_1 = Set("Window1", 2, -0.5f);
		m.m_Windows_2 = Set("Window2", 2, -0.5f);
		m.m_Windows_3 = Set("Window3", 2, -0.5f);
		m.m_Windows_4 = Set("Window4", 2, -0.5f);
		m.m_Doors = Set("Door", 4, -2f);

		// Parts, carried from the side panel onto the slots of their kind; parts of a kind share
		// the slots, and a filled slot takes no other part.
		Transform parts = ShellScene.Make("Parts", root).transform;
		Transform slots = ShellScene.Make("Slots", root).transform;
		G_Helper[] Slots(string name, ETarget kind, Vector3[] at)
		{
			G_Helper[] helpers = new G_Helper[at.Length];
			for (int i = 0; i < at.Length; i++)
			{
				GameObject go = Target(name + "_" + i, slots, at[i], 0.6f, 0.6f, kind);
				helpers[i] = ShellScene.Add<G_Helper>(go);
				helpers[i].m_Tarket_Marker = go.GetComponent<scr_Target_Marker>();
			}
			return helpers;
		}
		List<G_Following_Item> Parts(string name, int n, ETarget kind, G_Helper[] help)
		{
			List<G_Following_Item> list = new List<G_Following_Item>();
			for (int i = 0; i < n; i++)
			{
				GameObject go = ShellScene.Make(name + "_" + i, parts);
				go.layer = ShellScene.ItemLayer;
				ShellScene.Box2D(go, 0.8f, 0.26f);
				G13_HouseItem item = ShellScene.Add<G13_HouseItem>(go);
				item.m_Icon = ShellScene.Art("Icon", go.transform, Vector3.zero);
				item.m_Work = ShellScene.Art("Work", go.transform, Vector3.zero);
				item.m_Panel = panel;
				item.e_NeedTarget = kind;
				item.m_RayMask = 1 << ShellScene.TargetLayer;
				item.m_Help_Obj = help;
				item.f_Activated_speed = 0.1f;
				item.f_follow_ToResp_speed = 0.1f;
				item.a_Work_Sound_2 = ShellScene.Clip("snd_hammer");
				list.Add(item);
			}
			return list;
		}
		Vector3[] Row(int n, float x0, float dx, float y)
		{
			Vector3[] at = new Vector3[n];
			for (int i = 0; i < n; i++) at[i] = new Vector3(x0 + dx * i, y, 0f);
			return at;
		}
		m.m_Items_Sticks = Parts("Stick", 8, ETarget.t1, Slots("StickSlot", ETarget.t1, Row(8, -4.5f, 0.8f, -3f)));
		Vector3[] wall = new Vector3[9];
		for (int i = 0; i < 9; i++) wall[i] = new Vector3(-3.5f + (i % 3), -2f + (i / 3), 0f);
		m.m_Items_Puzzles = Parts("WallPiece", 9, ETarget.t2, Slots("WallSlot", ETarget.t2, wall));
		m.m_Items_Leafs = Parts("RoofLeaf", 5, ETarget.t3, Slots("RoofSlot", ETarget.t3, Row(5, -4.4f, 0.8f, 1.3f)));
		List<G_Following_Item> rope = Parts("Rope", 1, ETarget.t4, Slots("RopeSlot", ETarget.t4, new[] { new Vector3(-0.5f, 0f, 0f) }));
		m.m_Rope = rope[0];
		m.m_RopeScale = ShellScene.Add<TimeScale>(m.m_Rope.gameObject);
		m.m_Items_Leafs.Add(m.m_Rope);

		// Colours, windows and doors: panel items that are buttons sending their choice.
		List<G_Following_Item> Choices(string name, string function, bool colour)
		{
			List<G_Following_Item> list = new List<G_Following_Item>();
			Color[] colours = { new Color(0.9f, 0.4f, 0.3f), new Color(0.4f, 0.8f, 0.4f), new Color(0.4f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.3f) };
			for (int i = 0; i < 4; i++)
			{
				GameObject go = ShellScene.Art(name + "_" + i, parts, Vector3.zero);
				list.Add(ShellScene.Add<G_Following_Item>(go));
				ButtonBase b = ShellScene.Button(go, m, function);
				go.GetComponent<BoxCollider>().size = new Vector3(0.8f, 0.26f, 0.2f);
				b.m_send_params = true;
				if (colour) b.m_params._color = colours[i];
				else b.m_params._int = i + 1;
			}
			return list;
		}
		m.m_Items_Colors = Choices("Colour", "SetColor", true);
		m.m_Items_Windows = Choices("WindowChoice", "SetWindow", false);
		m.m_Items_Doors = Choices("DoorChoice", "SetDoor", false);
	}
}
