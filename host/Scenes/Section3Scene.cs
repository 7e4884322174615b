// Section 3's objects, as its scene would hold them (built on the shell's game roots).
// 3_1 plant seeds, 3_2 build the house and dig the snow, 3_3 harvest carrots. Items the player
// drags are on the "Item" layer; their drop targets are tagged "Target" on the "Target2" layer
// (the items' m_RayMask), so an item never finds itself. The paw's hand is a trigger with a
// kinematic Rigidbody2D, tagged "GameController", and its items rest inside it.
using UnityEngine;

public static class Section3Scene
{
	public static void Build(ShellScene s)
	{
		Build31(s);
		Build32(s);
		Build33(s);
	}

	// ---- shared pieces ----

	static GameObject Make(string name, Transform parent, float x, float y, float z = 0f)
	{
		return ShellScene.Make(name, parent, new Vector3(x, y, z));
	}

	/// <summary>A drop target: sprite, box, "Target" tag on the target layer, marker of the given kind.</summary>
	static GameObject Target(string name, Transform parent, float x, float y, float w, float h, ETarget kind)
	{
		GameObject go = Make(name, parent, x, y);
		go.tag = "Target";
		go.layer = ShellScene.TargetLayer;
		ShellScene.Sprite(go);
		ShellScene.Box2D(go, w, h);
		ShellScene.Add<scr_Target_Marker>(go).e_Target = kind;
		return go;
	}

	static GameObject Item(string name, Transform parent, float x, float y, float w, float h)
	{
		GameObject go = Make(name, parent, x, y);
		go.layer = ShellScene.ItemLayer;
		ShellScene.Box2D(go, w, h);
		return go;
	}

	/// <summary>The rabbit: walks from the left edge to its stop (the mover calls back Complite), with a think cloud.</summary>
	static G31_Rabbit Rabbit(Transform root, float x, float y)
	{
		Transform from = Make("RabbitFrom", root, -9f, y).transform;
		Transform to = Make("RabbitStop", root, x, y).transform;
		GameObject go = Make("Rabbit", root, -9f, y, 0.2f);
		ShellScene.Sprite(go);
		G31_Rabbit rabbit = ShellScene.Add<G31_Rabbit>(go);
		rabbit.m_Animator = ShellScene.Add<Animator>(go);
		rabbit.a_Move_sound = ShellScene.Clip("snd_rabbit_walk");
		MovePointToPoint mover = rabbit.m_Mover = ShellScene.Add<MovePointToPoint>(go);
		mover.m_Point1 = from;
		mover.m_Point2 = to;
		mover.f_move_time = 1.5f;
		mover.m_script_at_end = rabbit;
		GameObject cloud = Make("ThinkCloud", go.transform, 1f, 1.6f, -0.1f);
		ShellScene.Sprite(cloud);
		rabbit.m_Think_Bubble = ShellScene.Add<TimeScale>(cloud);
		return rabbit;
	}

	/// <summary>
	/// The paw: parked off screen right, it stops with its transform on the right anchor and its hand
	/// 2.5 left of it, where the item it brings rests. moveTimes = (in, hold, out); hold 888 = stay.
	/// </summary>
	static G12_Lapa Paw(Transform root, float y, G_Following_Item item, Vector3 moveTimes)
	{
		GameObject go = Make("Paw", root, 14.5f, y, -0.6f);
		G12_Lapa paw = ShellScene.Add<G12_Lapa>(go);
		paw.m_render = ShellScene.Sprite(go);
		paw.moveXoffset = 6f;
		GameObject hand = Make("Hand", go.transform, -2.5f, 0f);
		hand.tag = "GameController";
		paw.m_Hand_Collider = ShellScene.Box2D(hand, 1.2f, 1.2f, true);
		ShellScene.Add<Rigidbody2D>(hand).bodyType = RigidbodyType2D.Kinematic;
		paw.m_items = new[] { new G01Item { _item = item, _moveTimes = moveTimes } };
		return paw;
	}

	static CFingerPrms Slide(Transform root, Vector3 from, Vector3 to)
	{
		return ShellScene.Finger(EFinger.Slide, null, null,
			ShellScene.Make("HelpFrom", root, from).transform, ShellScene.Make("HelpTo", root, to).transform);
	}

	// ---- 3_1: plant seeds ----

	static void Build31(ShellScene s)
	{
		Transform root = s.roots["3_1"].transform;
		Game_3_1_manager m = root.GetComponent<Game_3_1_manager>();
		ShellScene.Sprite(Make("Background", root, 0f, 0f, 5f));
		m.m_Snow_PS = ShellScene.Add<ParticleSystem>(Make("Snow", root, 0f, 5.5f, -0.5f));

		// 9 holes x 3 seeds: the pool holds 27, since a landed seed stays shown.
		GameObject poolGo = Make("Seeds", root, 0f, 0f, -0.1f);
		Game_3_1_seeds_manager pool = ShellScene.Add<Game_3_1_seeds_manager>(poolGo);
		pool.f_SeedFallTime = 0.3f;
		pool.m_Seeds = new G31_Seed[27];
		for (int i = 0; i < pool.m_Seeds.Length; i++)
		{
			GameObject go = Make("Seed_" + i, poolGo.transform, 0f, 0f);
			G31_Seed seed = pool.m_Seeds[i] = ShellScene.Add<G31_Seed>(go);
			seed.m_Render = ShellScene.Sprite(go);
			seed.curve_Alfa = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.7f, 1f), new Keyframe(1f, 0f));
		}

		// A 3 x 3 bed; neighbouring holes' colliders touch, so a drop anywhere on the bed finds one.
		for (int i = 0; i < 9; i++)
		{
			GameObject go = Target("Hole_" + i, root, -4f + 2f * (i % 3), -3.4f + 1.4f * (i / 3), 2f, 1.4f, ETarget.t1);
			G31_EarthHole hole = ShellScene.Add<G31_EarthHole>(go);
			hole.m_Collider = go.GetComponent<Collider2D>();
			hole.m_SeedPackage_Point = Make("PackagePoint", go.transform, 0.4f, 1f, -0.3f).transform;
			hole.m_seeds_Points = new Transform[3];
			for (int k = 0; k < 3; k++) hole.m_seeds_Points[k] = Make("SeedPoint_" + k, go.transform, -0.3f + 0.3f * k, 0f, -0.1f).transform;
		}

		GameObject pkGo = Item("SeedPackage", root, 0f, 0f, 0.9f, 1.2f);
		G31_SeedsPackage pk = ShellScene.Add<G31_SeedsPackage>(pkGo);
		pk.m_Pivot_tr = Make("Pivot", pkGo.transform, 0f, 0f).transform;
		ShellScene.Sprite(Make("Art", pk.m_Pivot_tr, 0f, 0f));
		pk.m_Seeds_Point = Make("SeedsPoint", pk.m_Pivot_tr, -0.35f, 0.55f).transform;
		pk.m_Seed_manager = pool;
		pk.i_Seed_Count = 3;
		pk.i_Need_Jobs_Counter = 9;
		pk.e_NeedTarget = ETarget.t1;
		pk.m_RayMask = 1 << ShellScene.TargetLayer;
		pk.a_Work_Sound = ShellScene.Clip("snd_package");
		pk.a_Work_Sound_2 = ShellScene.Clip("snd_seed");

		m.m_Rabbit = Rabbit(root, -6.8f, 0.8f);
		m.m_Lapa = Paw(root, -2.5f, pk, new Vector3(1f, 888f, 1f));
		m.m_Help_Fingers = new[] { Slide(root, new Vector3(6f, -2.5f, 0f), new Vector3(-2f, -2f, 0f)) };
	}

	// ---- 3_2: build the house, dig the snow ----

	static readonly string[] PartNames = { "Wall", "Door", "Window", "Roof", "Chimney" };

	static void Build32(ShellScene s)
	{
		Transform root = s.roots["3_2"].transform;
		Game_3_2_manager m = root.GetComponent<Game_3_2_manager>();
		ShellScene.Sprite(Make("Background", root, 0f, 0f, 5f));
		m.m_Snow_PS = ShellScene.Add<ParticleSystem>(Make("Snow", root, 0f, 5.5f, -0.5f));
		// The shell's side panel brings the parts.
		m.m_Panel = s.sm.m_SidePanel;

		// Each part has its own outline (a G_Helper on its spot), shown while the part is held.
		Vector2[] spots = { new Vector2(-3f, -2f), new Vector2(-1.2f, -2f), new Vector2(-3f, -0.2f), new Vector2(-1.2f, -0.2f), new Vector2(-2.1f, 1.6f) };
		G_Helper[] outlines = new G_Helper[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject go = Target("Outline_" + PartNames[i], root, spots[i].x, spots[i].y, 1.4f, 1.4f, (ETarget)i);
			outlines[i] = ShellScene.Add<G_Helper>(go);
			outlines[i].m_Tarket_Marker = go.GetComponent<scr_Target_Marker>();
		}
		Transform parts = Make("HouseParts", root, 0f, 0f).transform;
		for (int i = 0; i < 5; i++)
		{
			// Small in the panel's column (0.3 apart); the work sprite shows while dragged.
			GameObject go = Item("Part_" + PartNames[i], parts, 0f, 0f, 0.6f, 0.28f);
			G13_HouseItem part = ShellScene.Add<G13_HouseItem>(go);
			ShellScene.Sprite(part.m_Icon = Make("Icon", go.transform, 0f, 0f));
			ShellScene.Sprite(part.m_Work = Make("Work", go.transform, 0f, 0f));
			part.m_Panel = m.m_Panel;
			part.e_NeedTarget = (ETarget)i;
			part.m_RayMask = 1 << ShellScene.TargetLayer;
			part.m_Help_Obj = new[] { outlines[i] };
			part.a_Work_Sound_2 = ShellScene.Clip("snd_part_placed");
			m.m_Items_HouseParts.Add(part);
		}

		GameObject pile = Target("SnowPile", root, 3.5f, -2.2f, 2.4f, 1.4f, ETarget.t6);
		m.m_SnowRooth = ShellScene.Add<G32_SnowRooth>(pile);
		m.m_SnowRooth.f_SpawnTime = 0.4f;
		m.m_SnowRooth.m_Renders = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) m.m_SnowRooth.m_Renders[i] = ShellScene.Sprite(Make("Layer_" + i, pile.transform, 0f, -0.3f + 0.3f * i, -0.1f * i));

		// The shovel is held by its handle; its blade point (0.9 below the centre) digs.
		GameObject shGo = Item("Shovel", root, 0f, 0f, 0.7f, 1.8f);
		G32_Shovel shovel = m.m_Shovel = ShellScene.Add<G32_Shovel>(shGo);
		shovel.m_Pivot_tr = Make("Pivot", shGo.transform, 0f, 0.8f).transform;
		ShellScene.Sprite(Make("Art", shovel.m_Pivot_tr, 0f, -0.8f));
		shovel.m_Shovel_Point = Make("BladePoint", shovel.m_Pivot_tr, 0f, -1.7f).transform;
		shovel.m_Snow_PS = ShellScene.Add<ParticleSystem>(Make("SnowSpray", shovel.m_Shovel_Point, 0f, 0f));
		shovel.e_NeedTarget = ETarget.t6;
		shovel.m_RayMask = 1 << ShellScene.TargetLayer;
		shovel.i_Need_Jobs_Counter = 6;
		shovel.a_Work_Sound = ShellScene.Clip("snd_dig");

		m.m_Rabbit = Rabbit(root, -6.5f, -1f);
		m.m_Lapa = Paw(root, -1.5f, shovel, new Vector3(1f, 888f, 1f));
		m.m_Help_Fingers = new[] { Slide(root, new Vector3(6f, -1.5f, 0f), new Vector3(3.5f, -1.3f, 0f)) };
	}

	// ---- 3_3: harvest carrots ----

	static void Build33(ShellScene s)
	{
		Transform root = s.roots["3_3"].transform;
		Game_3_3_manager m = root.GetComponent<Game_3_3_manager>();
		ShellScene.Sprite(Make("Background", root, 0f, 0f, 5f));
		m.m_Snow = ShellScene.Sprite(Make("SnowCover", root, 0f, -2f, -0.2f));
		m.curve_Snow = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		m.f_snow_time = 1.5f;
		m.m_Dirt_PS = ShellScene.Add<ParticleSystem>(Make("Dirt", root, 0f, 0f, -0.3f));

		Transform bed = Make("Carrots", root, 0f, 0f).transform;
		for (int i = 0; i < 10; i++)
		{
			GameObject go = Item("Carrot_" + i, bed, -5f + 1.1f * (i % 5), -3.2f + 1.3f * (i / 5), 0.6f, 0.9f);
			G33_Carrot carrot = ShellScene.Add<G33_Carrot>(go);
			ShellScene.Sprite(carrot.m_Half = Make("Half", go.transform, 0f, 0f));
			ShellScene.Sprite(carrot.m_Full = Make("Full", go.transform, 0f, 0f));
			carrot.e_NeedTarget = ETarget.t7;
			carrot.m_RayMask = 1 << ShellScene.TargetLayer;
			carrot.m_Offset = new Vector3(0f, -0.45f, 0f);
			carrot.a_Work_Sound = ShellScene.Clip("snd_carrot_pull");
			carrot.a_Work_Sound_2 = ShellScene.Clip("snd_carrot_in");
		}

		GameObject bkGo = Target("Basket", root, 0f, 0f, 2.2f, 1.6f, ETarget.t7);
		G33_Basket basket = ShellScene.Add<G33_Basket>(bkGo);
		basket.m_Point0 = Make("Mouth", bkGo.transform, 0f, 0.9f).transform;
		basket.m_Point2 = new Transform[10];
		for (int i = 0; i < 10; i++) basket.m_Point2[i] = Make("Slot_" + i, bkGo.transform, -0.6f + 0.3f * (i % 5), -0.35f + 0.4f * (i / 5), -0.1f).transform;

		m.m_Rabbit = Rabbit(root, -6.3f, 0.5f);
		m.m_Lapa = Paw(root, -1.8f, basket, new Vector3(1f, 1.5f, 1f));
		m.m_Help_Fingers = new[] { Slide(root, new Vector3(-5f, -3.2f, 0f), new Vector3(6f, -1.8f, 0f)) };
	}
}
