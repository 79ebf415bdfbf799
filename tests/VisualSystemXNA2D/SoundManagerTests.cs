/*
 * Drives the sound manager through its ISoundManager interface after Init succeeds. It checks the
 * ambient flag of each sound and that only the played sound reports playing. It also checks that
 * the volume set through the interface shows up on the FSLSoundManager singleton, and Shutdown
 * runs in finally.
 */
using FSLOgreCS;
using Phase.NET.GfxBase;
using VisualSystemXNA2D.Core;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	public class SoundManagerTests {
		[Fact]
		public void CreatesPlaysStopsSoundsAndSetsTheVolume () {
			var mgr = new SoundManager ();
			Assert.True (mgr.Init ());
			try {
				ISoundManager sounds = mgr;
				ISound wind = sounds.CreateAmbientSound ("wind", "wind.ogg", true);
				ISound step = sounds.CreateSound ("step", "step.wav", "hero", false);
				Assert.True (wind.IsAmbient);
				Assert.False (step.IsAmbient);

				wind.Play ();
				Assert.True (wind.IsPlaying);
				Assert.False (step.IsPlaying);
				wind.Stop ();
				Assert.False (wind.IsPlaying);

				sounds.SetVolume (0.25f);
				Assert.Equal (0.25f, FSLSoundManager.Instance.Volume);
			} finally {
				mgr.Shutdown ();
			}
		}
	}
}
