// Stand-in for FSLOgreCS.FSLSoundObject (a FreeSL sound): plays nothing; it counts as playing from Play until Stop, also when not looping.
namespace FSLOgreCS {
	public class FSLSoundObject {
		private readonly string mName;
		private bool mIsPlaying;
		private float mGain = 1f;

		public string Name { get { return mName; } }

		internal FSLSoundObject(string _name) {
			mName = _name;
		}

		public void Play() {
			mIsPlaying = true;
		}

		public void Stop() {
			mIsPlaying = false;
		}

		public bool IsPlaying() {
			return mIsPlaying;
		}

		/// <summary>Only kept: nothing is heard.</summary>
		public void SetGain(float _gain) {
			mGain = _gain;
		}
	}
}
