/*
 * Checks the fade-driven scene switch. The screen fades to an opaque cover, the roots swap while
 * it is covered, it fades back in, and the section's music changes with the new track rising.
 * Reloading the same scene must keep its music playing without a restart. Both tests step the
 * engine frame by frame and sample the state on each step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SceneSwitchTests : GameTest
{
	[Fact]
	public void SwitchFadesOutSwapsWhileCoveredFadesInAndChangesTheSectionsMusic()
	{
		Launch();
		Assert.DoesNotContain("ad: interstitial shown", Engine.Events);
		SpriteRenderer fader = s.sm.m_fader.m_render;
		AudioSource music = s.sound.m_Music;

		s.sm.SwitchScene(s.roots["choose"], s.roots["menu"]);
		float alphaAtSwap = -1f, quietestNewTrack = 1f;
		bool blockedThroughout = true;
		// The loop ends once the menu is current and the fader's collider is off. The Time.time
		// assert fails it after 10 s of game time.
		while (s.Current != s.menu || s.sm.m_fader.m_collider.enabled)
		{
			GameObject before = s.ActiveRoot;
			Engine.Frame();
			Assert.True(Time.time < 10f);
			// Records the fader alpha on the frame the active root changes; it must be 1, fully
			// covered.
			if (s.ActiveRoot != before) alphaAtSwap = fader.color.a;
			// On every frame where the old scene is still current or the fader is over half
			// opaque, the collider must be on.
			if (s.Current != s.menu || fader.color.a > 0.5f) blockedThroughout &= s.sm.m_fader.m_collider.enabled;
			// Keeps the lowest volume heard from the new track, to show that it started quiet.
			if (music.isPlaying && music.clip.name == "music_mainMenu") quietestNewTrack = Mathf.Min(quietestNewTrack, music.volume);
		}
		Assert.Equal(1f, alphaAtSwap);
		Assert.True(blockedThroughout);
		// The screen ends fully clear, and the new track was heard rising, not started at full volume.
		Assert.Equal(0f, fader.color.a);
		Assert.False(fader.enabled);
		Assert.True(quietestNewTrack < 0.2f);
		Engine.Run(0.5f);
		Assert.Equal(1f, music.volume);
		Assert.Single(Engine.Events, e => e == "ad: interstitial shown");
		NoExceptions();
	}

	[Fact]
	public void ReloadingTheSameSceneKeepsItsMusicPlaying()
	{
		Launch();
		int plays = Engine.Events.Count(e => e.StartsWith("audio Music plays"));
		s.sm.SwitchScene(s.roots["choose"], s.roots["choose"]);
		bool silent = false;
		// silent records whether the music stopped on any frame. RunUntil gives up after 5 s and
		// returns false, which fails the assert.
		Assert.True(Engine.RunUntil(() => { silent |= !s.sound.m_Music.isPlaying; return s.WaitControl(0f) && Time.time > 3f; }, 5f));
		Assert.False(silent);
		Assert.Equal(plays, Engine.Events.Count(e => e.StartsWith("audio Music plays")));
		Assert.Equal("music_choose", s.sound.m_Music.clip.name);
		NoExceptions();
	}
}
