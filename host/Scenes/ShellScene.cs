// The host's part: builds the objects a saved Unity scene would hold for the shell (Scene_Manager
// and everything it references, the main menu, the section chooser, the 21 game roots with their
// managers), with blank art, then launches it as Unity would. Tests and the host share it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

public class ShellScene
{
	/// <summary>
	/// UILayer is the layer of every button and of the fader; Build turns it into InputRaycast's
	/// mask as 1 &lt;&lt; 5 = 32, so only colliders on this layer are raycast as buttons.
	/// </summary>
	public const int UILayer = 5;
	/// <summary>
	/// The static constructor registers this number under the name "Item", and Build gives
	/// TouchItemControl the mask 1 &lt;&lt; 8 = 256.
	/// </summary>
	public static readonly int ItemLayer = 8;
	/// <summary>The drop targets' layer ("Target2").</summary>
	public const int TargetLayer = 9;

	/// <summary>
	/// Build fills these fields, so tests can reach the built objects without searching the scene.
	/// </summary>
	public Scene_Manager sm;
	public Camera cam;
	public SoundManager sound;
	public UI_Manager ui;
	public Main_Menu_manager menu;
	public Choose_House_manager chooser;
	public Slider_objects slider;
	/// <summary>
	/// Slot i holds the house numbered i + 1; BuildChooser fills all six.
	/// </summary>
	public MiniGame_House[] houses = new MiniGame_House[6];
	public Button butAds;
	public Cow_start_screen cow;
	/// <summary>
	/// Keys are "menu", "choose" and each entry of GameIds; ActiveRoot scans these values.
	/// </summary>
	public readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

	/// <summary>
	/// Runs once, before ShellScene is first used, so both layer names are defined before any Build
	/// asks for them.
	/// </summary>
	static ShellScene()
	{
		LayerMask.DefineLayer("Item", ItemLayer);
		LayerMask.DefineLayer("Target2", TargetLayer);
	}

	// ---- building blocks ----

	public static GameObject Make(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		// worldPositionStays is false, so the position set next is local to the parent; a null
		// parent leaves the object at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = localPos;
		return go;
	}
	public static GameObject Make(string name, Transform parent) { return Make(name, parent, Vector3.zero); }

	/// <summary>
	/// A short form of AddComponent, so setup lines can chain field assignments onto the new
	/// component.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// 44100 samples, one channel, 44100 Hz: one second of audio, not streamed.
	/// </summary>
	public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

	/// <summary>A blank sprite: the art is not part of this repository.</summary>
	public static SpriteRenderer Sprite(GameObject go)
	{
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		// A 1x1 texture cut as a whole, with its pivot at the centre.
		r.sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		return r;
	}

	/// <summary>An object with blank art.</summary>
	public static GameObject Art(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = Make(name, parent, localPos);
		Sprite(go);
		return go;
	}

	/// <summary>
	/// The size is in the object's local units; trigger defaults to false, a solid collider.
	/// </summary>
	public static BoxCollider2D Box2D(GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = new Vector2(w, h);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Starts at 1, dips to 0.8 at the midpoint and ends at 1 again, so anything scaled by it ends
	/// where it began.
	/// </summary>
	public static AnimationCurve Pulse() { return new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0.8f), new Keyframe(1f, 1f)); }
	/// <summary>
	/// Rises evenly from 0 to 1 over time 0 to 1.
	/// </summary>
	public static AnimationCurve Linear() { return AnimationCurve.Linear(0f, 0f, 1f, 1f); }

	/// <summary>A ButtonBase with a box collider on the UI layer, sending m_function to the receiver.</summary>
	public static ButtonBase Button(GameObject go, MonoBehaviour receiver, string function)
	{
		// The layer is set first so the button falls under the UILayer mask that Build gives
		// InputRaycast; the collider is a 3D box, not a 2D one.
		go.layer = UILayer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(1.2f, 1.2f, 0.2f);
		ButtonBase b = go.AddComponent<ButtonBase>();
		b.m_receiver = receiver;
		b.m_function = function;
		b.m_curvePress = Pulse();
		b.m_curveActivate = Pulse();
		return b;
	}

	/// <summary>
	/// Each effect carries an Obj_Disabler_by_Time with offTime as f_Time_Off; the ParticleSystem
	/// is returned so callers can reach its GameObject.
	/// </summary>
	static ParticleSystem Effect(string name, Transform parent, float offTime)
	{
		GameObject go = Make(name, parent);
		Add<Obj_Disabler_by_Time>(go).f_Time_Off = offTime;
		return Add<ParticleSystem>(go);
	}

	public static CFingerPrms Finger(EFinger kind, MonoBehaviour sender, string function, params Transform[] points)
	{
		// The points come straight from the params array, so Finger(kind, s, "f", a, b) gives
		// _points { a, b }.
		return new CFingerPrms { _finger = kind, _points = points, _senderScript = sender, _function = function };
	}

	// ---- the shell ----

	public static readonly string[] GameIds =
	{ "1_1", "1_2", "1_3", "2_1", "2_2", "2_3", "3_1", "3_2", "3_3", "4_1", "4_2", "4_3", "5_1", "5_2_0", "5_2_1", "5_2_2", "5_3", "6_1", "6_2", "6_3", "6_4" };

	/// <summary>
	/// Runs parallel to GameIds: entry i is the manager added to root GameIds[i], 21 entries in
	/// each, and "5_2_0" pairs with Game_5_2_manager. Reordering one array without the other gives
	/// roots the wrong managers.
	/// </summary>
	static readonly Type[] ManagerTypes =
	{
		typeof(Game_1_1_manager), typeof(Game_1_2_manager), typeof(Game_1_3_manager),
		typeof(Game_2_1_manager), typeof(Game_2_2_manager), typeof(Game_2_3_manager),
		typeof(Game_3_1_manager), typeof(Game_3_2_manager), typeof(Game_3_3_manager),
		typeof(Game_4_1_manager), typeof(Game_4_2_manager), typeof(Game_4_3_manager),
		typeof(Game_5_1_manager), typeof(Game_5_2_manager), typeof(Game_5_2_1_manager), typeof(Game_5_2_2_manager), typeof(Game_5_3_manager),
		typeof(Game_6_1_manager), typeof(Game_6_2_manager), typeof(Game_6_3_manager), typeof(Game_6_4_manager),
	};

	/// <summary>
	/// Builds the camera, then Scene_Manager and its children, then the roots, and only then the
	/// four helpers: BuildUI and BuildChooser read s.menu and s.chooser, which the root step sets.
	/// </summary>
	public static ShellScene Build()
	{
		Engine.Reset();
		// Statics of a fresh launch.
		Global.b_ChooseMenu_HelpFinger = false;
		// Statics outlive a Build, so without this reset the values left by one run would carry
		// into the next.
		Global.f_Choose_X_last = 2.0f;

		ShellScene s = new ShellScene();

		GameObject camGo = Make("Main Camera", null, new Vector3(0f, 0f, -10f));
		// The tag lets Camera.main find this camera.
		camGo.tag = "MainCamera";
		s.cam = Add<Camera>(camGo);

		GameObject smGo = Make("Scene_Manager", null);
		Scene_Manager sm = s.sm = Add<Scene_Manager>(smGo);
		sm.m_Camera = s.cam;

		Transform anchors = Make("Anchors", smGo.transform).transform;
		// Game_LevelEndSalut picks firework x between these two anchors' world positions, from
		// -8.5 to 8.5 before xCorrection adjusts them.
		sm.m_AnchorLeft = Make("AnchorLeft", anchors, new Vector3(-8.5f, 0f, 0f)).transform;
		sm.m_AnchorRight = Make("AnchorRight", anchors, new Vector3(8.5f, 0f, 0f)).transform;
		sm.m_AnchorCenterUp = Make("AnchorCenterUp", anchors, new Vector3(0f, 4.5f, 0f)).transform;
		Add<xCorrection>(sm.m_AnchorLeft.gameObject);
		Add<xCorrection>(sm.m_AnchorRight.gameObject);

		// Sound: one source for music, one for one-shots, three for loops; a blank clip per track and sound.
		GameObject sndGo = Make("SoundManager", smGo.transform);
		// Chained assignment: s.sound and sm.m_sound_manager hold the same component.
		SoundManager snd = s.sound = sm.m_sound_manager = Add<SoundManager>(sndGo);
		snd.m_Music = Add<AudioSource>(Make("Music", sndGo.transform));
		snd.m_Music.playOnAwake = false;
		snd.m_Music.loop = true;
		snd.m_Sound_One = Add<AudioSource>(Make("Sound_One", sndGo.transform));
		snd.m_Sound_One.playOnAwake = false;
		snd.m_Sound_Loop = Add<AudioSource>(Make("Sound_Loop", sndGo.transform));
		snd.m_Sound_Loop_2 = Add<AudioSource>(Make("Sound_Loop_2", sndGo.transform));
		snd.m_Sound_Loop_3 = Add<AudioSource>(Make("Sound_Loop_3", sndGo.transform));
		// Only the three loop sources loop; Sound_One plays each clip once.
		foreach (AudioSource loop in new[] { snd.m_Sound_Loop, snd.m_Sound_Loop_2, snd.m_Sound_Loop_3 }) loop.loop = true;
		List<CMusic> music = new List<CMusic>();
		// One entry per EMusic value except none; with EMusic's nine values that is eight tracks,
		// each named like "music_game1".
		foreach (EMusic m in Enum.GetValues(typeof(EMusic)))
			if (m != EMusic.none) music.Add(new CMusic { _music = m, _musicClip = Clip("music_" + m) });
		snd.m_music = music.ToArray();
		List<CSound> sounds = new List<CSound>();
		// none and s_None get no entry, so of ESound's 13 values 11 get a clip, named like
		// "snd_s_Magic_1".
		foreach (ESound e in Enum.GetValues(typeof(ESound)))
			if (e != ESound.none && e != ESound.s_None) sounds.Add(new CSound { _sound = e, _audioClip = Clip("snd_" + e) });
		snd.m_sounds = sounds.ToArray();

		// Fader: a sprite over everything and a 3D box that swallows button raycasts while shown.
		GameObject fadeGo = Make("Fader", smGo.transform, new Vector3(0f, 0f, -8f));
		// The fader shares UILayer with the buttons and sits at z -8, nearer the camera (z -10)
		// than any button, so its 40x20 box takes button raycasts while enabled. WaitControl waits
		// on that collider.
		fadeGo.layer = UILayer;
		Sprite(fadeGo).color = Color.black;
		FadeScript fader = sm.m_fader = Add<FadeScript>(fadeGo);
		fader.m_collider = Add<BoxCollider>(fadeGo);
		fader.m_collider.size = new Vector3(40f, 20f, 0.1f);
		fader.m_curve = Linear();

		sm.m_Find = Add<Find>(Make("Find", smGo.transform));
		sm.m_InputClass = Add<InputClass>(Make("InputClass", smGo.transform));
		InputRaycast ray = sm.m_InputRaycast = Add<InputRaycast>(Make("InputRaycast", smGo.transform));
		// The rect spans 0 to 1 on both axes.
		ray.activeZone = new Rect(0f, 0f, 1f, 1f);
		ray.m_ButtonLayer = 1 << UILayer;
		TouchItemControl items = sm.m_itemController = Add<TouchItemControl>(Make("ItemController", smGo.transform, new Vector3(0f, 0f, -1f)));
		items.activeZone = new Rect(0f, 0f, 1f, 1f);
		items.m_ItemMask = 1 << ItemLayer;

		// Effects: fullscreen and local stars, pooled sparkles for placed items, the end salut.
		sm.m_Stars_PS_Fullscreen = Effect("Stars_Fullscreen", smGo.transform, 3f).gameObject;
		sm.m_Stars_PS_Local = Effect("Stars_Local", smGo.transform, 3f).gameObject;
		Transform sparkles = Make("Sparkles", smGo.transform).transform;
		// Six pooled sparkles, each switching itself off after 1.5 s; m_parent points each
		// disabler back at the Sparkles holder.
		sm.m_Stars_PS_Item_Place = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			ParticleSystem ps = Effect("Sparkle_" + i, sparkles, 1.5f);
			ps.GetComponent<Obj_Disabler_by_Time>().m_parent = sparkles;
			sm.m_Stars_PS_Item_Place[i] = ps.gameObject;
		}
		GameObject salutGo = Make("Salut", smGo.transform);
		sm.m_FinalSalut = Add<Game_LevelEndSalut>(salutGo);
		sm.m_FinalSalut.a_Salut_sound = Clip("snd_salut");
		// Eight fireworks, each off after 1.2 s; ShowEffect takes the first inactive one, so at
		// most eight show at once.
		sm.m_FinalSalut.m_Effects = new GameObject[8];
		for (int i = 0; i < 8; i++) sm.m_FinalSalut.m_Effects[i] = Effect("Firework_" + i, salutGo.transform, 1.2f).gameObject;

		// Side panel for items that games hand over.
		GameObject panelGo = Make("SidePanel", smGo.transform, new Vector3(10f, 0f, -0.5f));
		// Placed at x 10, beyond the right anchor at 8.5.
		sm.m_SidePanel = Add<G13_Panel_RightSide>(panelGo);
		sm.m_SidePanel.m_Offset = new Vector3(-1.2f, 2f, 0f);
		sm.m_SidePanel.m_Move_Curve = Linear();

		// The roots: main menu, chooser and the 21 games, each with its manager.
		GameObject menuRoot = s.roots["menu"] = Make("MainMenu", null);
		s.menu = Add<Main_Menu_manager>(menuRoot);
		s.menu.b_BackButtonAtStart = false;
		s.menu.a_Birds_sound = Clip("snd_birds");
		sm.m_MainMenu = menuRoot;
		sm.m_MainMenu_manager = s.menu;

		GameObject chooseRoot = s.roots["choose"] = Make("ChooseSection", null);
		s.chooser = Add<Choose_House_manager>(chooseRoot);
		s.chooser.m_BackButton_Scene = menuRoot;
		sm.m_Choose_Section = chooseRoot;
		sm.m_ChooseSelect_manager = s.chooser;

		for (int i = 0; i < GameIds.Length; i++)
		{
			string id = GameIds[i];
			GameObject root = s.roots[id] = Make("Game_" + id, null);
			Game_Manager m = (Game_Manager)root.AddComponent(ManagerTypes[i]);
			// Every game's back button leads to the chooser, and each game gets a Next button.
			m.m_BackButton_Scene = chooseRoot;
			m.b_NextButton = true;
			// Fields are found by name: id "5_2_0" needs m_Game_5_2_0 and m_Game_5_2_0_manager.
			// GetField returns null for a missing name, and SetValue on null throws, so Build
			// stops at that id.
			typeof(Scene_Manager).GetField("m_Game_" + id).SetValue(sm, root);
			typeof(Scene_Manager).GetField("m_Game_" + id + "_manager").SetValue(sm, m);
		}

		BuildUI(s);
		BuildFingers(s);
		BuildMenu(s);
		BuildChooser(s);
		return s;
	}

	static void BuildUI(ShellScene s)
	{
		Scene_Manager sm = s.sm;
		// The HUD hangs under Scene_Manager at z -2, nearer the camera than the game roots.
		GameObject uiGo = Make("UI", sm.transform, new Vector3(0f, 0f, -2f));
		UI_Manager ui = s.ui = sm.m_UI_manager = Add<UI_Manager>(uiGo);

		// With a null function no ButtonBase or collider is added, as for ProgressBar; m_Offset is
		// where the button goes when sent off screen.
		UI_Button_Move Slide(string name, Vector3 pos, Vector3 away, MonoBehaviour receiver, string function)
		{
			GameObject go = Make(name, uiGo.transform, pos);
			Sprite(go);
			if (function != null) Button(go, receiver, function);
			UI_Button_Move move = Add<UI_Button_Move>(go);
			move.m_Offset = away;
			return move;
		}
		// The menu buttons need s.menu, which Build sets before calling BuildUI.
		ui.but_Exit = Slide("Exit", new Vector3(-7.5f, 4f, 0f), new Vector3(0f, 3f, 0f), s.menu, "ExitGame");
		ui.but_Site = Slide("Site", new Vector3(-6f, 4f, 0f), new Vector3(0f, 3f, 0f), s.menu, "SiteLink");
		ui.but_Score = Slide("Score", new Vector3(-4.5f, 4f, 0f), new Vector3(0f, 3f, 0f), s.menu, "ScoreLink");
		ui.but_Play = Slide("Play", new Vector3(0f, -2.5f, 0f), new Vector3(0f, -5f, 0f), s.menu, "PlayGame");
		// Back and Next get a null receiver here; only their function names are set.
		ui.but_BackToMenu = Slide("Back", new Vector3(-7.8f, 4f, 0f), new Vector3(-3f, 0f, 0f), null, "BackButton");
		ui.but_Next = Slide("Next", new Vector3(7.6f, 4f, 0f), new Vector3(3f, 0f, 0f), null, "NextButton");
		ui.m_ProgressBar = Slide("ProgressBar", new Vector3(0f, 4.3f, 0f), new Vector3(0f, 2f, 0f), null, null);
		// Scene_Manager keeps the ButtonBase of these two slides as well as the UI_Button_Move
		// that UI_Manager holds.
		sm.m_Back_Button = ui.but_BackToMenu.GetComponent<ButtonBase>();
		sm.m_Next_Button = ui.but_Next.GetComponent<ButtonBase>();
		// This is uGUI's Button; the unqualified Button in BuildMenu is the project's own type.
		ui.but_NoAds = Add<UnityEngine.UI.Button>(Make("NoAds_uGUI", uiGo.transform));
	}

	static void BuildFingers(ShellScene s)
	{
		// Fingers sit at z -3, nearer the camera than the HUD.
		GameObject fm = Make("Fingers", s.sm.transform, new Vector3(0f, 0f, -3f));
		Fingers_Manager fingers = s.sm.m_Fingers_manager = Add<Fingers_Manager>(fm);
		Rect all = new Rect(0f, 0f, 1f, 1f);

		GameObject touchGo = Make("Finger_Touch", fm.transform);
		Sprite(touchGo);
		fingers.m_Finger_Touch = Add<C_Finger>(touchGo);
		fingers.m_Finger_Touch.activeZone = all;
		fingers.m_Finger_Touch.scaleCurve = Pulse();
		fingers.m_Finger_Touch.m_AutoDisable = true;

		GameObject slideGo = Make("Finger_Slide", fm.transform);
		fingers.m_Finger_Slide = Add<C_FingerSlide>(slideGo);
		fingers.m_Finger_Slide.activeZone = all;
		fingers.m_Finger_Slide.m_AutoDisable = true;
		// The assignment inside the call stores the new "Off" object in _fingerOff and then gives
		// it a sprite; "On" works the same way.
		Sprite(fingers.m_Finger_Slide._fingerOff = Make("Off", slideGo.transform));
		Sprite(fingers.m_Finger_Slide._fingerOn = Make("On", slideGo.transform));

		GameObject figGo = Make("Finger_Figure", fm.transform);
		fingers.m_Finger_Figure = Add<C_FingerFigure>(figGo);
		fingers.m_Finger_Figure.activeZone = all;
		fingers.m_Finger_Figure.m_BreakType = CGesture.EType.tap;
		Sprite(fingers.m_Finger_Figure._fingerOff = Make("Off", figGo.transform));
		Sprite(fingers.m_Finger_Figure._fingerOn = Make("On", figGo.transform));
	}

	static void BuildMenu(ShellScene s)
	{
		Transform root = s.roots["menu"].transform;
		// z 5 puts the background farther from the camera than the rest of the menu.
		Sprite(Make("Background", root, new Vector3(0f, 0f, 5f)));

		GameObject cowGo = Make("Cow", root, new Vector3(3f, -1f, 0f));
		s.cow = Add<Cow_start_screen>(cowGo);
		s.cow.m_Animator = Add<Animator>(cowGo);
		s.cow.m_Muu_sound = Clip("snd_muu");

		GameObject cloudsGo = Make("Clouds", root, new Vector3(0f, 3f, 1f));
		Cloud_Mass_Mover clouds = Add<Cloud_Mass_Mover>(cloudsGo);
		// The clouds start moving on their own at 0.5 units along x; the loop below makes their
		// three sprites.
		clouds.b_Autostart = true;
		clouds.f_move_speed = new Vector3(0.5f, 0f, 0f);
		clouds.m_Clouds = new Transform[3];
		for (int i = 0; i < 3; i++) { GameObject c = Make("Cloud_" + i, cloudsGo.transform); Sprite(c); clouds.m_Clouds[i] = c.transform; }

		// The no-ads button: the project's own Button, found by its tag.
		GameObject adsGo = Make("NoAds", root, new Vector3(6.5f, -3.5f, -1f));
		adsGo.tag = "butAds";
		Sprite(adsGo);
		BoxCollider box = Add<BoxCollider>(adsGo);
		box.size = new Vector3(1.5f, 1.5f, 0.2f);
		s.butAds = Add<Button>(adsGo);
		// mh_trans and mac_butScale are private, so they are set by reflection; a renamed field
		// makes GetField return null and SetValue throw.
		typeof(Button).GetField("mh_trans", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(s.butAds, adsGo.transform);
		typeof(Button).GetField("mac_butScale", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(s.butAds, Pulse());
		s.sm.m_NoAds_Button = adsGo;
	}

	static void BuildChooser(ShellScene s)
	{
		Transform root = s.roots["choose"].transform;
		Sprite(Make("Background", root, new Vector3(0f, 0f, 5f)));

		GameObject sliderGo = Make("Slider", root);
		Slider_objects slider = s.slider = s.chooser.m_Slider = Add<Slider_objects>(sliderGo);
		slider.activeZone = new Rect(0f, 0f, 1f, 1f);
		slider.m_X_Curve = Linear();
		// The slider's x runs from -14 to 6.
		slider.v_X_range = new Vector2(-14f, 6f);
		slider.m_Offset = new Vector3(0f, 0.5f, -0.5f);
		slider.a_Swipe_Sound = Clip("snd_swipe");
		slider.m_Objects = new Transform[6];
		s.chooser.m_Minigames = new MiniGame_House[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Make("Slot_" + (i + 1), sliderGo.transform);
			slider.m_Objects[i] = slot.transform;
			GameObject houseGo = Make("House_" + (i + 1), slot.transform);
			Sprite(houseGo);
			// Each house sends StartGame to the chooser with its number as the int parameter, so
			// house index 0 starts game 1.
			ButtonBase b = Button(houseGo, s.chooser, "StartGame");
			b.m_send_params = true;
			b.m_params._int = i + 1;
			b.m_blockControl = true;
			// Scale 2 doubles the 1.2 collider to 2.4 units a side, since the slider and slot keep
			// unit scale.
			b.transform.localScale = new Vector3(2f, 2f, 1f);
			// One component is stored in s.houses, the chooser's m_Minigames and the local house.
			MiniGame_House house = s.houses[i] = s.chooser.m_Minigames[i] = Add<MiniGame_House>(houseGo);
			house.i_number_game = i + 1;
			GameObject body = Make("Body", houseGo.transform);
			Sprite(body);
			Obj_Shaker shaker = Add<Obj_Shaker>(body);
			shaker.b_Local = true;
			shaker.m_Offset = new Vector3(0.05f, 0.05f, 0f);
			shaker.i_TargetShakeCounter = 3;
			LocalMoveOneTime jump = Add<LocalMoveOneTime>(houseGo);
			// Rises to 1 at the midpoint and falls back to 0.
			jump.m_move_curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
			jump.m_Offset = new Vector3(0f, 0.3f, 0f);
			SinRotateAccelerator wiggle = Add<SinRotateAccelerator>(body);
			house.m_Shakers = new[] { shaker };
			house.m_MoveOne = new[] { jump };
			house.m_SinRot_Accels = new[] { wiggle };
		}

		Transform from = Make("HelpFrom", root, new Vector3(3f, -1f, 0f)).transform;
		Transform to = Make("HelpTo", root, new Vector3(-3f, -1f, 0f)).transform;
		// The help finger slides from x 3 to x -3 at y -1.
		s.chooser.m_Help_Fingers = new[] { Finger(EFinger.Slide, s.chooser, "HelpFinger", from, to) };
	}

	// ---- launch and play ----

	/// <summary>
	/// What the scene's author did before saving (the collector's editor trigger, one edit-mode
	/// frame), then play mode until the first fade has ended.
	/// </summary>
	public void Launch()
	{
		sm.b_CollectObjects = true;
		Engine.Frame();
		Engine.EnterPlayMode();
		// Runs 0.05 s of play mode before waiting for the first fade; Launch ignores whether
		// WaitControl timed out.
		Engine.Run(0.05f);
		WaitControl();
	}

	/// <summary>Runs until the fader no longer blocks input (a scene switch has ended).</summary>
	public bool WaitControl(float maxSeconds = 10f)
	{
		// Returns what RunUntil reports once the fader's collider is off or maxSeconds has passed.
		return Engine.RunUntil(() => !sm.m_fader.m_collider.enabled, maxSeconds);
	}

	public Game_Manager Current { get { return sm.m_current_manager; } }

	public GameObject ActiveRoot
	{
		get
		{
			// Returns the first root that is activeSelf in the dictionary's enumeration order, or
			// null when none is.
			foreach (var kv in roots) if (kv.Value.activeSelf) return kv.Value;
			return null;
		}
	}

	/// <summary>
	/// WorldToScreenPoint gives a Vector3, and the conversion to Vector2 drops its depth.
	/// </summary>
	public Vector2 ToScreen(Vector3 world) { return cam.WorldToScreenPoint(world); }

	/// <summary>A tap on the screen point: down one frame, up the next.</summary>
	public static void TapScreen(Vector2 p)
	{
		// Down and up land on separate frames, so a script sees the touch begin on one frame and
		// end on the next.
		Engine.TouchDown(p);
		Engine.Frame();
		Engine.TouchUp();
		Engine.Frame();
	}
	public void Tap(Vector3 world) { TapScreen(ToScreen(world)); }

	/// <summary>A drag between screen points over the given time, then a release.</summary>
	public static void DragScreen(Vector2 from, Vector2 to, float seconds = 0.3f)
	{
		Engine.TouchDown(from);
		Engine.Frame();
		// Sixty moves per second with at least two: 0.3 s gives 18 moves, 0.01 s gives 2. Step i
		// sits at i/steps of the way, so the last move lands on `to`.
		int steps = Math.Max(2, (int)(seconds * 60f));
		for (int i = 1; i <= steps; i++)
		{
			Engine.TouchMove(Vector2.Lerp(from, to, (float)i / steps));
			Engine.Frame();
		}
		Engine.TouchUp();
		Engine.Frame();
	}
	public void Drag(Vector3 from, Vector3 to, float seconds = 0.3f) { DragScreen(ToScreen(from), ToScreen(to), seconds); }
}
