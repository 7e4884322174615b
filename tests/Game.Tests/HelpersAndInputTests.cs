/*
 * Tests the shell's helpers: help fingers, InputClass gesture delivery from mouse and touch,
 * sprite frame animation, and the finish stars with the final salute. GestureRecorder is a
 * TouchReceiver that stores each gesture as phase:type, plus the hold time of the release, so a
 * test can compare the whole sequence it received. Objects a test needs are made in the callback
 * given to Launch. That callback runs after the shell is built and before it launches, so the
 * objects exist when the scene starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>A receiver that records every gesture InputClass hands it.</summary>
public class GestureRecorder : TouchReceiver
{
	/// <summary>
	/// One entry per gesture, such as "Ended:tap", kept in the order delivered.
	/// </summary>
	public readonly List<string> seen = new List<string>();
	public float endTime;
	public override void OnGesture(CGesture gesture)
	{
		seen.Add(gesture.phase + ":" + gesture.type);
		// Keeps only the timeTap of the latest release; earlier ones are overwritten.
		if (gesture.phase == TouchPhase.Ended) endTime = gesture.timeTap;
	}
}

public class HelpersAndInputTests : GameTest
{
	[Fact]
	public void HelpFingersShowUntilTheirGestureThenTellTheirSender()
	{
		// Assigned inside the Launch callback so that the assertions below can reach the marker
		// objects.
		Transform a = null, b = null, c = null;
		Launch(sc =>
		{
			Transform root = sc.roots["choose"].transform;
			a = ShellScene.Make("A", root, new Vector3(2f, 3f, 0f)).transform;
			b = ShellScene.Make("B", root, new Vector3(4f, 3f, 0f)).transform;
			c = ShellScene.Make("C", root, new Vector3(4f, 1f, 0f)).transform;
			sc.sm.m_Fingers_manager.m_Finger_Touch.m_AutoDisable = false;
		});
		C_Finger touch = s.sm.m_Fingers_manager.m_Finger_Touch;
		// The touch finger points at A: its place (2, 3, 0) becomes (2, 3, -3), and the help sound
		// is the last reported event.
		Fingers_Manager.insta.StartFinger(ShellScene.Finger(EFinger.Touch, s.chooser, "HelpFinger", a));
		Assert.True(touch.gameObject.activeSelf);
		Assert.Equal(new Vector3(2f, 3f, -3f), touch.transform.position);
		Assert.Equal("audio Sound_One one-shot snd_s_FingerHelp", Engine.Events.Last());
		Engine.Run(0.4f);
		// After 0.4 s the finger pulses, so its scale is no longer one.
		Assert.NotEqual(Vector3.one, touch.transform.localScale);

		// A tap elsewhere on screen counts as the finger's gesture and sets the chooser's
		// help-finger flag.
		s.Tap(new Vector3(0f, -4f, 0f));
		Assert.True(Global.b_ChooseMenu_HelpFinger);
		// The pulse stops with the tap: the finger keeps the scale it had.
		Vector3 scale = touch.transform.localScale;
		Engine.Run(0.3f);
		Assert.Equal(scale, touch.transform.localScale);

		// Cleared so the figure finger's gesture can be seen setting it again.
		Global.b_ChooseMenu_HelpFinger = false;
		C_FingerFigure figure = s.sm.m_Fingers_manager.m_Finger_Figure;
		// The figure finger runs along A, B, C; A to B lies on y 3, so after 0.5 s it is between x
		// 2.5 and 4 at y 3.
		Fingers_Manager.insta.StartFinger(ShellScene.Finger(EFinger.Figure, s.chooser, "HelpFinger", a, b, c));
		Engine.Run(0.5f);
		Assert.InRange(figure.transform.position.x, 2.5f, 4f);
		Assert.Equal(3f, figure.transform.position.y, 3);
		s.Tap(new Vector3(0f, -4f, 0f));
		Assert.True(Global.b_ChooseMenu_HelpFinger);
		Assert.False(figure.gameObject.activeSelf);
		Assert.True(figure._used);
		NoExceptions();
	}

	[Fact]
	public void MouseAndTouchBothReachReceiversOnceAFrame()
	{
		GestureRecorder rec = null;
		Launch(sc =>
		{
			// The chooser's help finger is already used, so only the slider and the recorder listen.
			Global.b_ChooseMenu_HelpFinger = true;
			rec = ShellScene.Add<GestureRecorder>(ShellScene.Make("Recorder", sc.roots["choose"].transform));
		});
		rec.Initilization();

		// One screen tap reaches the recorder as a Began with type none, then an Ended classed as
		// a tap.
		ShellScene.TapScreen(new Vector2(960f, 100f));
		Assert.Equal(new[] { "Began:none", "Ended:tap" }, rec.seen);

		rec.seen.Clear();
		Engine.Run(0.5f);
		Engine.MouseDown(new Vector2(1500f, 100f));
		Engine.Frame();
		Engine.MouseMove(new Vector2(900f, 100f));
		Engine.Frame();
		Engine.MouseMove(new Vector2(400f, 100f));
		Engine.Frame();
		Engine.MouseUp();
		Engine.Frame();
		// The two moves give two Moved:point entries; the release after 1100 pixels of leftward
		// travel, from 1500 to 400, is classed as a swipe.
		Assert.Equal(new[] { "Began:none", "Moved:point", "Moved:point", "Ended:swipe" }, rec.seen);
		// The release tells how long the button was held: three frames.
		Assert.Equal(3f / 60f, rec.endTime, 3);
		// The swipe made with the mouse slid the houses.
		Engine.Run(0.5f);
		// The same value that a left finger swipe gives in the chooser tests.
		Assert.Equal(0f, Global.f_Choose_X_last, 3);
		NoExceptions();
	}

	[Fact]
	public void SpriteAnimationStepsAtItsOwnRateAndColoursTheDefaultOne()
	{
		GameObject[] idle = null, tap = null;
		SpriteObjAnimation anim = null;
		// Builds a looping animation of three sprite objects under parent at the given frame rate.
		C_Animation Frames(EAnim name, float fps, Transform parent, out GameObject[] frames)
		{
			frames = Enumerable.Range(0, 3).Select(i => ShellScene.Make(name + "_" + i, parent)).ToArray();
			foreach (GameObject f in frames) ShellScene.Sprite(f);
			return new C_Animation { m_animName = name, m_FPS = fps, m_Loop = true, m_Frames = frames };
		}
		Launch(sc =>
		{
			GameObject go = ShellScene.Make("Anim", sc.roots["choose"].transform);
			anim = ShellScene.Add<SpriteObjAnimation>(go);
			anim.m_animations = new[] { Frames(EAnim.idle, 10f, go.transform, out idle), Frames(EAnim.tap, 2f, go.transform, out tap) };
			anim.m_autostartAnim = EAnim.tap;
		});
		// Just after launch the first idle frame is shown, even though tap is the autostart
		// animation.
		Assert.True(idle[0].activeSelf);

		// The autostart animation is the one coloured: only the tap frames turn red, and the idle
		// frames stay white.
		anim.SetColorForDefaultAnim(Color.red);
		Assert.All(tap, f => Assert.Equal(Color.red, f.GetComponent<SpriteRenderer>().color));
		Assert.All(idle, f => Assert.Equal(Color.white, f.GetComponent<SpriteRenderer>().color));

		anim.PlayAnimation(EAnim.tap);
		// At 2 fps a frame lasts 0.5 s, so frame 0 still shows after 0.3 s and frame 1 after 0.6
		// s.
		Engine.Run(0.3f);
		Assert.True(tap[0].activeSelf);
		Engine.Run(0.3f);
		Assert.False(tap[0].activeSelf);
		Assert.True(tap[1].activeSelf);
		NoExceptions();
	}

	[Fact]
	public void FinishGameLightsTheStarsAndTheSalutFadesOnTheNextSwitch()
	{
		Launch();
		// FinishGame shows the fullscreen stars, plays snd_s_Magic_1 and enables the fader's
		// collider at once, before any frame runs.
		s.Current.FinishGame();
		Assert.True(s.sm.m_Stars_PS_Fullscreen.activeSelf);
		Assert.Equal("audio Sound_One one-shot snd_s_Magic_1", Engine.Events.Last());
		Assert.True(s.sm.m_fader.m_collider.enabled);

		s.sm.FinalSalut();
		GameObject[] fireworks = s.sm.m_FinalSalut.m_Effects;
		// Five fireworks are lit at once and seven after 0.55 s, all of them within x -8.5 to 8.5.
		Assert.Equal(5, fireworks.Count(f => f.activeSelf));
		Engine.Run(0.55f);
		Assert.Equal(7, fireworks.Count(f => f.activeSelf));
		Assert.All(fireworks.Where(f => f.activeSelf), f => Assert.InRange(f.transform.position.x, -8.5f, 8.5f));

		// Switching to the menu turns every firework off by the time the menu is current.
		s.sm.SwitchScene(s.ActiveRoot, s.roots["menu"]);
		Assert.True(Engine.RunUntil(() => s.Current == s.menu, 3f));
		Assert.All(fireworks, f => Assert.False(f.activeSelf));
		Assert.False(s.sm.m_FinalSalut.gameObject.activeSelf && fireworks.Any(f => f.activeSelf));
		NoExceptions();
	}
}
