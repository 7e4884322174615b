// The host's part of Unity: builds the scene (ShellScene and the sections' objects), launches it,
// feeds typed taps, drags and waits as touches, and prints what the program does.
//   tap X Y                     a tap at screen pixel X,Y (origin bottom left, screen 1920x1080)
//   drag X1 Y1 X2 Y2 [SECONDS]  a drag from one point to the other (default 0.3 s)
//   wait SECONDS                let the game run
// Lines starting with # are ignored. At the end of input the program stops.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandIn;

public static class Program
{
	static ShellScene s;
	static Game_Manager lastManager;

	public static void Main()
	{
		s = ShellScene.Build();
		Section1Scene.Build(s);
		Section2Scene.Build(s);
		Section3Scene.Build(s);
		Section4Scene.Build(s);
		Section5Scene.Build(s);
		Section6Scene.Build(s);

		Engine.OnEvent += e => Console.WriteLine($"[{Time.time,7:F2}] {e}");
		Engine.AfterFrame += WatchScene;
		Console.WriteLine("launch: collecting the scene's objects, entering play mode");
		s.Launch();
		Status();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				switch (w[0])
				{
					case "tap": ShellScene.TapScreen(new Vector2(F(w[1]), F(w[2]))); Engine.Run(1f); break;
					case "drag":
						ShellScene.DragScreen(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? F(w[5]) : 0.3f);
						Engine.Run(1f);
						break;
					case "wait": Engine.Run(F(w[1])); break;
					default: Console.WriteLine("unknown command: " + w[0]); continue;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine("usage: tap X Y | drag X1 Y1 X2 Y2 [SECONDS] | wait SECONDS");
				continue;
			}
			Status();
		}
		Console.WriteLine("end of input");
	}

	static float F(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }

	static void WatchScene()
	{
		Game_Manager m = s.sm.m_current_manager;
		if (m != lastManager) { lastManager = m; Console.WriteLine($"[{Time.time,7:F2}] scene: {m.name}"); }
	}

	static void Status()
	{
		AudioSource music = s.sound.m_Music;
		string buttons = "";
		foreach (UI_Button_Move b in new[] { s.ui.but_Exit, s.ui.but_Site, s.ui.but_Score, s.ui.but_Play, s.ui.but_BackToMenu, s.ui.but_Next })
		{
			Vector3 p = s.cam.WorldToScreenPoint(b.transform.position);
			if (b.gameObject.activeInHierarchy && p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height)
				buttons += $" {b.name}@{p.x:F0},{p.y:F0}";
		}
		Console.WriteLine($"status: scene {s.ActiveRoot?.name}, music {(music.isPlaying ? music.clip.name : "off")}, "
			+ $"control {(s.sm.m_fader.m_collider.enabled ? "blocked" : "on")}, ads {(YSupport.m_isAds ? "on" : "off")}, buttons on screen:{(buttons == "" ? " none" : buttons)}");
	}
}
