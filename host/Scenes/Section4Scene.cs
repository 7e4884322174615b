// Section 4's objects, as its scene would hold them (built on the shell's game roots).
//   4_1 shaking the wheat: five stalks of two seeds, a basket the paw brings, the wind, the jerboa.
//   4_2 straw balls, cutting, the house: three balls with their cut contours, the scissors the paw
//       brings and takes back, an own side panel, three house parts with their places, window and
//       door choices as buttons on the panel, the jerboa.
//   4_3 collecting the seeds: ten seeds on the ground (G33_Carrot items, each with its TimeScale
//       hint), a G33_Basket the paw brings as the drop target, the jerboa.
// Layers: the draggable and tappable items are on "Item" (the controller's mask); drop targets
// (contours, house-part places, the 4_3 basket) on "Target2", the items' m_RayMask.
using System.Collections.Generic;
using UnityEngine;

public static class Section4Scene
{
	public static void Build(ShellScene s)
	{
		Build41(s, s.roots["4_1"].transform);
		Build42(s, s.roots["4_2"].transform);
		Build43(s, s.roots["4_3"].transform);
	}

	// ---- shared pieces ----


	/// <summary>The jerboa (the rabbit's script): walks in from the left edge, its mover calling it back at the end.</summary>
	static G31_Rabbit Jerboa(Transform root, Vector3 to)
	{
		GameObject go = ShellScene.Art("Jerboa", root, new Vector3(-9f, to.y, to.z));
		G31_Rabbit j = ShellScene.Add<G31_Rabbit>(go);
		j.m_Animator = ShellScene.Add<Animator>(go);
		j.m_Mover = ShellScene.Add<MovePointToPoint>(go);
		j.m_Mover.m_Point1 = ShellScene.Make("JerboaFrom", root, new Vector3(-9f, to.y, to.z)).transform;
		j.m_Mover.m_Point2 = ShellScene.Make("JerboaTo", root, to).transform;
		j.m_Mover.f_move_time = 1.5f;
		j.m_Mover.m_script_at_end = j;
		j.m_Think_Bubble = ShellScene.Add<TimeScale>(ShellScene.Art("ThinkCloud", go.transform, new Vector3(0.9f, 1.6f, -0.1f)));
		j.a_Move_sound = ShellScene.Clip("snd_jerboa_walk");
		return j;
	}

	/// <summary>
	/// The paw: parked off the right edge, it stops at stopX; its hand (the item's attach point) is a
	/// trigger tagged GameController with a kinematic body, for the hand-off of an item left on screen.
	/// </summary>
	static G12_Lapa Lapa(Transform root, float y, float stopX, G_Following_Item item, Vector3 moveTimes)
	{
		GameObject go = ShellScene.Make("Lapa", root, new Vector3(12.5f, y, -1f));
		G12_Lapa lapa = ShellScene.Add<G12_Lapa>(go);
		lapa.m_render = ShellScene.Sprite(go);
		lapa.b_CustomXto = true;
		lapa.moveXto = stopX;
		lapa.moveXoffset = 4f;
		GameObject hand = ShellScene.Make("Hand", go.transform);
		hand.tag = "GameController";
		lapa.m_Hand_Collider = ShellScene.Box2D(hand, 2f, 2f, true);
		ShellScene.Add<Rigidbody2D>(hand).bodyType = RigidbodyType2D.Kinematic;
		lapa.m_items = new[] { new G01Item { _name = item.name, _item = item, _moveTimes = moveTimes } };
		return lapa;
	}

	/// <summary>A basket with its mouth and as many slots as seeds go in; it rides the paw at m_Offset.</summary>
	static G33_Basket Basket(Transform root, int slots)
	{
		GameObject go = ShellScene.Art("Basket", root, new Vector3(12f, 0f, -0.5f));
		G33_Basket b = ShellScene.Add<G33_Basket>(go);
		b.m_Point0 = ShellScene.Make("Mouth", go.transform, new Vector3(0f, 0.7f, -0.1f)).transform;
		b.m_Point2 = new Transform[slots];
		for (int i = 0; i < slots; i++)
			b.m_Point2[i] = ShellScene.Make("Slot_" + i, go.transform, new Vector3(-0.6f + 0.3f * (i % 5), 0.1f + 0.25f * (i / 5), -0.1f - 0.01f * i)).transform;
		b.m_Offset = new Vector3(-1f, 0.3f, 0f);
		return b;
	}

	/// <summary>A drop target: a "Target" collider on the target layer with its marker.</summary>
	static GameObject Target(GameObject go, float w, float h, ETarget kind)
	{
		go.tag = "Target";
		go.layer = ShellScene.TargetLayer;
		ShellScene.Box2D(go, w, h);
		ShellScene.Add<scr_Target_Marker>(go).e_Target = kind;
		return go;
	}

	static Transform Marker(string name, Transform root, Vector3 pos) { return ShellScene.Make(name, root, pos).transform; }

	// ---- 4_1: shaking the wheat ----

	static void Build41(ShellScene s, Transform root)
	{
		Game_4_1_manager m = root.GetComponent<Game_4_1_manager>();
		ShellScene.Art("Background", root, new Vector3(0f, 0f, 5f));

		// The paw leaves the basket in front of the stalks, close enough that a shaken seed lands
		// in it before the wind comes.
		G33_Basket basket = m.m_Basket = Basket(root, 10);
		m.m_Lapa = Lapa(root, -0.7f, 1f, basket, new Vector3(1f, 0.5f, 1f));
		m.m_Jerboa = Jerboa(root, new Vector3(-6.5f, -2.8f, 0f));

		GameObject wind = ShellScene.Make("Wind", root, new Vector3(0f, 2f, -0.5f));
		m.m_Wind = ShellScene.Add<SpriteObjAnimation>(wind);
		m.m_Wind.m_autostartAnim = EAnim.idle;
		m.m_Wind.m_autodisable = true;
		C_Animation gust = new C_Animation { m_animName = EAnim.idle, m_FPS = 8f, m_Frames = new GameObject[4] };
		for (int i = 0; i < 4; i++) gust.m_Frames[i] = ShellScene.Art("Gust_" + i, wind.transform, Vector3.zero);
		m.m_Wind.m_animations = new[] { gust };

		m.m_Spicas = new G41_Spica[5];
		for (int i = 0; i < 5; i++)
		{
			// A stalk sways about its foot; its ear (the part to tap) holds the seeds.
			GameObject go = ShellScene.Art("Spica_" + i, root, new Vector3(-2f + 1f * i, -1f, 0.2f));
			go.layer = ShellScene.ItemLayer;
			BoxCollider2D box = ShellScene.Box2D(go, 0.7f, 1.2f);
			box.offset = new Vector2(0f, 2.4f);
			G41_Spica spica = m.m_Spicas[i] = ShellScene.Add<G41_Spica>(go);
			spica.m_Busket = basket;
			spica.m_SinRot = ShellScene.Add<SinRotate>(go);
			spica.m_SinRot.f_Speed = 1.5f + 0.2f * i;
			spica.m_SinAccel = ShellScene.Add<SinRotateAccelerator>(ShellScene.Art("Ear", go.transform, new Vector3(0f, 2.4f, -0.05f)));
			spica.m_Seeds = new Transform[2];
			for (int k = 0; k < 2; k++) spica.m_Seeds[k] = ShellScene.Art("Seed_" + k, go.transform, new Vector3(-0.12f + 0.24f * k, 2.5f, -0.1f)).transform;
			spica.a_Work_Sound = ShellScene.Clip("snd_spica_shake");
		}
		m.a_Wing_sound = ShellScene.Clip("snd_wind");
		m.a_Seeds_sound = ShellScene.Clip("snd_seeds_spill");
		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Touch, null, null, Marker("HelpSpica", root, new Vector3(-2f, 1.4f, 0f))) };
	}

	// ---- 4_2: straw balls, cutting, the house ----

	static void Build42(ShellScene s, Transform root)
	{
		Game_4_2_manager m = root.GetComponent<Game_4_2_manager>();
		ShellScene.Art("Background", root, new Vector3(0f, 0f, 5f));
		m.m_Jerboa = Jerboa(root, new Vector3(-6.5f, -2.8f, 0f));

		// The side panel: in at the right anchor - 1.5, out at + 3.5; three rows 1.5 apart.
		GameObject panelGo = ShellScene.Art("Panel", root, new Vector3(12f, 0f, -0.5f));
		G13_Panel_RightSide panel = m.m_Panel = ShellScene.Add<G13_Panel_RightSide>(panelGo);
		panel.m_Offset = new Vector3(-1.5f, 3.5f, 0f);
		panel.m_Move_Curve = ShellScene.Linear();
		panel.v_Items_range = new Vector3(-1.5f, 1.5f, -0.25f);

		// The scissors the paw brings: their rest spot (hand + m_Offset) lies inside the hand.
		GameObject scGo = ShellScene.Art("Scissors", root, new Vector3(12f, -2.5f, -1f));
		scGo.layer = ShellScene.ItemLayer;
		ShellScene.Box2D(scGo, 1f, 0.8f);
		G42_Scissors scissors = ShellScene.Add<G42_Scissors>(scGo);
		scissors.m_Cut_Point = Marker("CutPoint", scGo.transform, new Vector3(-0.6f, 0f, 0f));
		scissors.m_Blade = ShellScene.Art("Blade", scGo.transform, new Vector3(0f, 0f, -0.05f)).transform;
		scissors.m_Dust_PS = ShellScene.Add<ParticleSystem>(ShellScene.Make("Dust", scGo.transform, new Vector3(-0.6f, 0f, -0.1f)));
		scissors.e_NeedTarget = ETarget.t1;
		scissors.m_RayMask = 1 << ShellScene.TargetLayer;
		scissors.a_Work_Sound = ShellScene.Clip("snd_scissors_cut");
		scissors.m_Offset = new Vector3(0f, 0.5f, -0.2f);
		m.m_Lapa = Lapa(root, -3f, 5f, scissors, new Vector3(0.75f, 0.5f, 0.75f));

		// Three straw balls rolling in from the right to x = 1; each one's contour (its helper,
		// shown while the scissors are held) rides with it.
		Transform from = Marker("BallFrom", root, new Vector3(9f, 0.5f, 0f));
		Transform to = Marker("BallTo", root, new Vector3(1f, 0.5f, 0f));
		m.m_Items_SolomaBalls = new List<G_Following_Item>();
		for (int i = 0; i < 3; i++)
		{
			GameObject go = ShellScene.Make("SolomaVal_" + i, root, new Vector3(9f, 0.5f, 0f));
			go.layer = ShellScene.ItemLayer;
			ShellScene.Add<CircleCollider2D>(go).radius = 0.7f;
			G42_SolomaVal ball = ShellScene.Add<G42_SolomaVal>(go);
			ball.m_Ball_tr = ShellScene.Art("Ball", go.transform, Vector3.zero).transform;
			ball.m_Rotator = ShellScene.Add<scr_Rotation_by_Distance>(ball.m_Ball_tr.gameObject);
			ball.m_Rotator.f_Zero_X_pos = to.position.x;
			ball.m_Icon = ShellScene.Art("Icon", go.transform, new Vector3(0f, 0f, -0.2f));
			ball.m_Work = ShellScene.Art("Work", go.transform, new Vector3(0f, 0f, -0.05f));
			ball.m_Hided_Item = ShellScene.Art("Hided", go.transform, new Vector3(-0.3f, 0f, -0.1f));
			ball.m_Hided_item_render = ball.m_Hided_Item.GetComponent<SpriteRenderer>();
			ball.m_Cutted_Item = ShellScene.Art("Cutted", go.transform, new Vector3(0.4f, 0.3f, -0.1f));
			GameObject contour = Target(ShellScene.Art("Contour", go.transform, new Vector3(0f, 0f, -0.15f)), 1.8f, 1.8f, ETarget.t1);
			G_Helper helper = ShellScene.Add<G_Helper>(contour);
			G42_Kontur kontur = ShellScene.Add<G42_Kontur>(contour);
			kontur.m_points = new[]
			{
				Marker("Cut_0", contour.transform, new Vector3(-0.8f, 0.6f, 0f)),
				Marker("Cut_1", contour.transform, new Vector3(0f, 0.9f, 0f)),
				Marker("Cut_2", contour.transform, new Vector3(0.8f, 0.6f, 0f)),
			};
			ball.m_Kontur = contour;
			ball.m_Help_Obj = new[] { helper };
			ball.m_Mover = ShellScene.Add<MovePointToPoint>(go);
			ball.m_Mover.m_Point1 = from;
			ball.m_Mover.m_Point2 = to;
			ball.m_Mover.f_move_time = 1.5f;
			ball.m_Mover.m_script_at_end = ball;
			ball.v_ScaleStart = new Vector3(0.4f, 0.4f, 1f);
			ball.v_ScaleEnd = new Vector3(1.2f, 1.2f, 1f);
			ball.a_Work_Sound = ShellScene.Clip("snd_soloma_roll_left");
			ball.a_Work_Sound_2 = ShellScene.Clip("snd_soloma_roll_right");
			ball.a_SolomaVal_Spawn = ShellScene.Clip("snd_soloma_spawn");
			m.m_Items_SolomaBalls.Add(ball);
		}

		// The house: three parts brought on the panel, each with its place; then the windows and
		// doors the player picks from the panel (buttons sending SetWindow/SetDoor with 1..3).
		Transform house = ShellScene.Make("House", root, new Vector3(-2.25f, 0f, 0.5f)).transform;
		Vector3[] places = { new Vector3(-0.9f, 0.5f, 0f), new Vector3(0.9f, 0.5f, 0f), new Vector3(0f, 2f, 0f) };
		m.m_Items_HouseParts = new List<G_Following_Item>();
		for (int i = 0; i < 3; i++)
		{
			GameObject go = ShellScene.Make("Part_" + i, root, new Vector3(12f, 0f, -0.5f));
			go.layer = ShellScene.ItemLayer;
			ShellScene.Box2D(go, 1f, 1f);
			G13_HouseItem part = ShellScene.Add<G13_HouseItem>(go);
			part.m_Icon = ShellScene.Art("Icon", go.transform, Vector3.zero);
			part.m_Work = ShellScene.Art("Work", go.transform, Vector3.zero);
			part.m_Panel = panel;
			part.e_NeedTarget = ETarget.t2;
			part.m_RayMask = 1 << ShellScene.TargetLayer;
			GameObject place = Target(ShellScene.Art("Place_" + i, house, places[i]), 1.2f, 1.2f, ETarget.t2);
			part.m_Help_Obj = new[] { ShellScene.Add<G_Helper>(place) };
			m.m_Items_HouseParts.Add(part);
		}
		m.m_Windows = new GameObject[3];
		m.m_Doors = new GameObject[3];
		m.m_Items_Windows = new List<G_Following_Item>();
		m.m_Items_Doors = new List<G_Following_Item>();
		for (int i = 0; i < 3; i++)
		{
			m.m_Windows[i] = ShellScene.Art("Window_" + (i + 1), house, new Vector3(0.9f, 0.5f, -0.1f));
			m.m_Doors[i] = ShellScene.Art("Door_" + (i + 1), house, new Vector3(-0.9f, 0.3f, -0.1f));
			m.m_Items_Windows.Add(Choice("WindowChoice_" + (i + 1), root, m, "SetWindow", i + 1));
			m.m_Items_Doors.Add(Choice("DoorChoice_" + (i + 1), root, m, "SetDoor", i + 1));
		}

		m.m_Help_Fingers = new[]
		{
			ShellScene.Finger(EFinger.Slide, null, null, Marker("HelpRollFrom", root, new Vector3(0.5f, 0f, 0f)), Marker("HelpRollTo", root, new Vector3(1.5f, 0f, 0f))),
			ShellScene.Finger(EFinger.Touch, null, null, Marker("HelpScissors", root, new Vector3(5f, -2.5f, 0f))),
		};
	}

	/// <summary>A window or door option shown on the panel: a panel item that is a button for the manager.</summary>
	static G_Following_Item Choice(string name, Transform root, Game_4_2_manager m, string function, int option)
	{
		GameObject go = ShellScene.Art(name, root, new Vector3(12f, 0f, -0.5f));
		ButtonBase b = ShellScene.Button(go, m, function);
		b.m_send_params = true;
		b.m_params._int = option;
		return ShellScene.Add<G_Following_Item>(go);
	}

	// ---- 4_3: collecting the seeds ----

	static void Build43(ShellScene s, Transform root)
	{
		Game_4_3_manager m = root.GetComponent<Game_4_3_manager>();
		ShellScene.Art("Background", root, new Vector3(0f, 0f, 5f));
		m.m_Jerboa = Jerboa(root, new Vector3(-6.5f, -1f, 0f));

		G33_Basket basket = Basket(root, 10);
		Target(basket.gameObject, 2f, 1.5f, ETarget.t3);
		m.m_Lapa = Lapa(root, -1.2f, 4.5f, basket, new Vector3(1f, 0.5f, 1f));

		// The ten seeds the wind spilled, lying on the ground; each pulses through its own TimeScale.
		m.m_Seeds_parent = ShellScene.Make("Seeds", root).transform;
		m.m_Seeds_Scale = new TimeScale[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject go = ShellScene.Make("Seed_" + i, m.m_Seeds_parent, new Vector3(-5f + 1.2f * (i % 5), -2.6f - 0.9f * (i / 5), -0.2f));
			go.layer = ShellScene.ItemLayer;
			ShellScene.Box2D(go, 0.6f, 0.6f);
			G33_Carrot seed = ShellScene.Add<G33_Carrot>(go);
			seed.m_Half = ShellScene.Art("OnGround", go.transform, Vector3.zero);
			seed.m_Full = ShellScene.Art("Held", go.transform, Vector3.zero);
			seed.e_NeedTarget = ETarget.t3;
			seed.m_RayMask = 1 << ShellScene.TargetLayer;
			seed.m_Offset = new Vector3(0f, -0.2f, 0f);
			m.m_Seeds_Scale[i] = ShellScene.Add<TimeScale>(go);
		}
		m.m_Help_Fingers = new[] { ShellScene.Finger(EFinger.Slide, null, null, Marker("HelpFrom", root, new Vector3(-5f, -2.6f, 0f)), Marker("HelpTo", root, new Vector3(3.5f, -0.9f, 0f))) };
	}
}
