/*
 * Checks what launching leaves behind. It covers the chooser as the only active root with its
 * music and input, one-time service setup, the object collector's reach, a finder for blank
 * sprites and a popup panel's grow and shrink. Every test except the finder test builds and
 * launches its own scene. The finder test resets the engine and adds loose objects itself. Each
 * test ends with NoExceptions.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void LaunchOpensTheChooserWithItsMusicAndControl()
	{
		Launch();
		Assert.Same(s.roots["choose"], s.ActiveRoot);
		// Exactly one root may be active after launch.
		Assert.Single(s.roots.Values, r => r.activeSelf);
		Assert.Same(s.chooser, s.Current);
		Assert.True(s.sound.m_Music.isPlaying);
		Assert.Equal("music_choose", s.sound.m_Music.clip.name);
		// Control comes back through the fader's by-name callback once the screen is clear.
		Assert.True(Reported("message NewEnableControl to Scene_Manager"));
		// With the fader's collider off, touches are no longer blocked, and the slider takes
		// input.
		Assert.False(s.sm.m_fader.m_collider.enabled);
		Assert.True(s.slider.m_enabled);
		NoExceptions();
	}

	[Fact]
	public void ServicesAreSetUpOnceEvenIfStartRunsAgain()
	{
		Launch();
		// Calls the private Start a second time through reflection. The single events asserted
		// below show that setup is guarded against the repeat.
		typeof(Scene_Manager).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(s.sm, null);
		Engine.Run(2f);
		Assert.Single(Engine.Events, e => e == "services created");
		Assert.Single(Engine.Events, e => e == "analytics started");
		NoExceptions();
	}

	[Fact]
	public void CollectorFindsInactiveObjectsAndEachManagersChildren()
	{
		GameObject hidden = null;
		Launch(sc =>
		{
			// The object is switched off inside the build step, so the checks show the collector
			// still finds inactive objects.
			hidden = ShellScene.Make("Hidden", sc.roots["choose"].transform);
			ShellScene.Add<Obj_Shaker>(hidden);
			hidden.SetActive(false);
		});
		Obj_Shaker shaker = hidden.GetComponent<Obj_Shaker>();
		Assert.Contains(shaker, s.sm._GOs);
		// The collector also fills in the shaker's own object and its parent root.
		Assert.Same(hidden, shaker.Obj);
		Assert.Same(s.roots["choose"].transform, shaker.m_parent);
		Assert.Contains(shaker, s.chooser.m_all_GameObj);
		Assert.Contains(s.slider, s.chooser.m_all_GameObj);
		// The slider is in the chooser's list but not the menu's, so each manager collects only
		// its own root's children.
		Assert.DoesNotContain(s.slider, s.menu.m_all_GameObj);
		Assert.Equal(23, s.sm._scenes.Length);
		// The chooser's Init_AtStart ran through its collected children: the slider sits where
		// the last visit left it (Global.f_Choose_X_last = 2 houses of 4 units).
		Assert.Equal(8f, s.slider.transform.localPosition.x, 3);
		NoExceptions();
	}

	[Fact]
	public void EmptySpriteFinderListsRenderersWithoutArtAndNearlyOneScales_KillRemovesOnlyThose()
	{
		Engine.Reset();
		find_empty_sprites finder = ShellScene.Add<find_empty_sprites>(ShellScene.Make("Finder", null));
		GameObject blank1 = ShellScene.Make("Blank1", null), blank2 = ShellScene.Make("Blank2", null);
		ShellScene.Add<SpriteRenderer>(blank1);
		ShellScene.Add<SpriteRenderer>(blank2);
		GameObject art = ShellScene.Art("Art", null, Vector3.zero);
		GameObject nearly = ShellScene.Make("Nearly", null), half = ShellScene.Make("Half", null);
		nearly.transform.localScale = new Vector3(0.95f, 1f, 1f);
		half.transform.localScale = new Vector3(0.5f, 1f, 1f);

		// Setting b_Find and running one frame runs the search. It reports the two renderers with
		// no sprite and the 0.95 x scale. Art, which carries a sprite, and Half, at 0.5, are left
		// out.
		finder.b_Find = true;
		Engine.Frame();
		Assert.Equal(new[] { blank1, blank2 }, finder.m_empty_renders.Select(r => r.gameObject));
		Assert.Equal(new[] { nearly.transform }, finder.m_transf_noOne);

		// b_Kill destroys only the listed blank objects. Unity's overloaded == makes a destroyed
		// object compare equal to null, which is what the next two asserts rely on.
		finder.b_Kill = true;
		Engine.Frame();
		Assert.True(blank1 == null && blank2 == null);
		Assert.True(art != null && nearly != null && half != null && finder != null);
		NoExceptions();
	}

	[Fact]
	public void PopupPanelGrowsThroughItsTimeScaleAndHidesWhenShrunk()
	{
		Popup_Panel_game panel = null;
		ButtonBase button = null;
		Launch(sc =>
		{
			GameObject go = ShellScene.Make("Popup", sc.roots["choose"].transform, new Vector3(0f, 0f, -1f));
			TimeScale scale = ShellScene.Add<TimeScale>(go);
			scale.m_TimeScale = 0.4f;
			panel = ShellScene.Add<Popup_Panel_game>(go);
			panel.m_TimeScale = scale;
			button = ShellScene.Button(ShellScene.Make("Ok", go.transform), sc.chooser, "HelpFinger");
			panel.m_childsButtons = new[] { button };
		});
		Assert.Equal(Vector3.zero, panel.transform.localScale);

		// After 0.2 s the scale is partway, checked as 0.3 to 0.7, and the button is still
		// inactive. By 0.5 s the panel is full size, and only then is the button activated.
		panel.EnablePanel();
		Engine.Run(0.2f);
		float half = panel.transform.localScale.x;
		Assert.InRange(half, 0.3f, 0.7f);
		Assert.False(button.b_activated);
		Engine.Run(0.3f);
		Assert.Equal(Vector3.one, panel.transform.localScale);
		Assert.True(button.b_activated);

		panel.DisablePanel();
		// DisablePanel keeps the object active until the shrink reaches zero, about 0.5 s later.
		Assert.True(panel.gameObject.activeSelf);
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, panel.transform.localScale);
		Assert.False(panel.gameObject.activeSelf);
		NoExceptions();
	}
}
