/*
 * Checks the shell's work around section 3's scene, which Section3Scene.Build adds before launch.
 * A house tap animates the house and then enters game 3_1. Back stops looping sounds, blocks input
 * and fades only after the game's time_back. Switching between games of one section leaves the
 * music running. Each test waits through Engine frames and ends by asserting that nothing was
 * logged as an exception.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>The shell's jobs around a real game (section 3's scene): house tap, Back, music within a section.</summary>
public class GameShellTests : GameTest
{
	[Fact]
	public void HouseTapPlaysItsEffectsThenOpensTheSectionsFirstGame()
	{
		Launch(Section3Scene.Build);
		MiniGame_House house = s.houses[2];
		Transform body = house.m_Shakers[0].transform;
		s.Tap(house.transform.position);
		Engine.Run(0.7f);
		// Jump and wiggle are sampled over 40 frames after 0.7 s; either flag needs to be set in
		// only one frame.
		bool jumped = false, wiggled = false;
		for (int i = 0; i < 40; i++)
		{
			Engine.Frame();
			jumped |= house.transform.localPosition.y > 0.05f;
			// DeltaAngle turns a Euler z of 359 into -1, so a turn either way counts once it
			// passes 1 degree.
			wiggled |= Mathf.Abs(Mathf.DeltaAngle(0f, body.localRotation.eulerAngles.z)) > 1f;
		}
		Assert.True(jumped && wiggled);
		// The chooser is still the active root while the house effects play.
		Assert.Same(s.roots["choose"], s.ActiveRoot);
		WaitScene(s.sm.m_Game_3_1_manager);
		Assert.Equal("music_game3", s.sound.m_Music.clip.name);
		NoExceptions();
	}

	[Fact]
	public void BackStopsTheGamesLoopsAndReturnsAfterItsDelay()
	{
		Launch(Section3Scene.Build);
		SwitchTo("3_1");
		Until(() => s.sound.m_Sound_Loop.isPlaying, 3f, "the rabbit's walk loop plays");
		ButtonBase back = s.sm.m_Back_Button;
		Assert.Same(s.Current, back.m_receiver);

		s.Tap(back.transform.position);
		Assert.True(Engine.RunUntil(() => Reported("message BackButton to Game_3_1"), 2f));
		float pressed = Time.time;
		Assert.False(s.sound.m_Sound_Loop.isPlaying);
		Assert.True(s.sm.m_itemController.b_Block);
		Assert.True(s.sm.m_fader.m_collider.enabled);
		// The game stays on screen for time_back before the fade starts.
		Assert.True(Engine.RunUntil(() => s.sm.m_fader.m_render.enabled, 2f));
		// Measured from the frame the Back message was reported to the first frame in which the
		// fader renders.
		Assert.InRange(Time.time - pressed, s.Current.time_back - 0.05f, s.Current.time_back + 0.05f);
		WaitScene(s.chooser);
		Assert.Equal("music_choose", s.sound.m_Music.clip.name);
		NoExceptions();
	}

	[Fact]
	public void MusicPlaysOnAcrossGamesOfOneSection()
	{
		Launch(Section3Scene.Build);
		SwitchTo("3_1");
		Engine.Run(1f);
		int plays = Engine.Events.Count(e => e.StartsWith("audio Music plays"));
		s.sm.SwitchScene(s.roots["3_1"], s.roots["3_2"]);
		bool silent = false;
		// silent collects every frame, until game 3_2 has control, in which the music stopped or
		// was below full volume.
		Assert.True(Engine.RunUntil(() => { silent |= !s.sound.m_Music.isPlaying || s.sound.m_Music.volume < 1f; return s.Current == s.sm.m_Game_3_2_manager && s.WaitControl(0f); }, 5f));
		Assert.False(silent);
		// An unchanged count of "audio Music plays" reports shows the track was not started again.
		Assert.Equal(plays, Engine.Events.Count(e => e.StartsWith("audio Music plays")));
		NoExceptions();
	}
}
