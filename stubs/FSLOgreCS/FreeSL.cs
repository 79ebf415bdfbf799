// Stand-in for FSLOgreCS.FreeSL (the FreeSL sound library): only the choice of sound system the callers pass to FSLSoundManager.InitializeSound.
namespace FSLOgreCS {
	public static class FreeSL {
		public enum FSL_SOUND_SYSTEM {
			FSL_SOUND_SYSTEM_FMOD,
			FSL_SOUND_SYSTEM_NOSOUND
		}
	}
}
