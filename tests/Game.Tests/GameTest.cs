using System;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The engine stand-in is one global world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the shell with the sections a test needs, as the program starts.</summary>
public abstract class GameTest
{
	protected ShellScene s;

	/// <summary>Builds the shell and the given sections' objects, then launches into the chooser.</summary>
	protected ShellScene Launch(params Action<ShellScene>[] sections)
	{
		s = ShellScene.Build();
		foreach (Action<ShellScene> build in sections) build(s);
		s.Launch();
		return s;
	}

	/// <summary>Switches from the current scene to the given root, as a house tap or Next does, and waits for control.</summary>
	protected Game_Manager SwitchTo(string id)
	{
		s.sm.SwitchScene(s.ActiveRoot, s.roots[id]);
		Assert.True(s.WaitControl(), "the switch to " + id + " never gave control back");
		Assert.Same(s.roots[id], s.ActiveRoot);
		return s.Current;
	}

	/// <summary>Runs frames until the condition holds; fails naming what never happened.</summary>
	protected static void Until(Func<bool> condition, float maxSeconds, string what)
	{
		Assert.True(Engine.RunUntil(condition, maxSeconds), "never happened: " + what + " (t=" + Time.time + ")");
	}

	/// <summary>Runs until the given manager's scene is entered and its control given back.</summary>
	protected void WaitScene(Game_Manager manager, float maxSeconds = 10f)
	{
		Until(() => s.Current == manager, maxSeconds, "entering " + manager.name);
		Assert.True(s.WaitControl(), "no control in " + manager.name);
	}

	/// <summary>Runs until the given root is the active scene and the fader is out of the way.</summary>
	protected void WaitScene(string id, float maxSeconds = 15f)
	{
		Until(() => s.ActiveRoot == s.roots[id] && !s.sm.m_fader.m_collider.enabled, maxSeconds, "scene " + id);
	}

	/// <summary>Taps Back and waits for the chooser to take control.</summary>
	protected void TapBack()
	{
		s.Tap(s.ui.but_BackToMenu.transform.position);
		Until(() => s.ActiveRoot == s.roots["choose"], 5f, "Back leads to the chooser");
		Assert.True(s.WaitControl());
	}

	protected static void NoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, "logged: " + string.Join("\n", Engine.Exceptions));
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
	}

	protected static bool Reported(string what) { return Engine.Events.Contains(what); }
}
