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
		Assert.Same(s.chooser, s.Current);
		Assert.True(s.sound.m_Music.isPlaying);
		Assert.Equal("music_choose", s.sound.m_Music.clip.name);
		Assert.False(s.sm.m_fader.m_collider.enabled);
		NoExceptions();
	}
}
