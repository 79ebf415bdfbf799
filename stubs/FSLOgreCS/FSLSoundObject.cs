// Stand-in for FSLOgreCS.FSLSoundObject (a FreeSL sound): plays nothing; from Play a looping sound plays until Stop, a non-looping one
// until Stop or its length has passed (read from the WAV file's header; a file without samples or that can't be read ends at once).
using System;
using System.IO;

namespace FSLOgreCS {
	public class FSLSoundObject {
		private readonly string mName;
		private readonly bool mLoop;
		private readonly double mLength;
		private bool mIsPlaying;
		private DateTime mStart;
		private float mGain = 1f;

		public string Name { get { return mName; } }

		internal FSLSoundObject(string _soundFile, string _name, bool _loop) {
			mName = _name;
			mLoop = _loop;
			mLength = WaveLength(_soundFile);
		}

		public void Play() {
			mIsPlaying = true;
			mStart = DateTime.Now;
		}

		public void Stop() {
			mIsPlaying = false;
		}

		public bool IsPlaying() {
			if (mIsPlaying && !mLoop && (DateTime.Now - mStart).TotalSeconds >= mLength) {
				mIsPlaying = false;
			}
			return mIsPlaying;
		}

		/// <summary>Only kept: nothing is heard.</summary>
		public void SetGain(float _gain) {
			mGain = _gain;
		}

		// seconds of the RIFF WAVE file: its data chunk's size by the fmt chunk's bytes per second
		private static double WaveLength(string _file) {
			try {
				byte[] b = File.ReadAllBytes(_file);
				int bytesPerSecond = 0;
				for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4)) {
					string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
					if (id == "fmt ") {
						bytesPerSecond = BitConverter.ToInt32(b, i + 16);
					} else if (id == "data" && bytesPerSecond > 0) {
						return (double)BitConverter.ToInt32(b, i + 4) / bytesPerSecond;
					}
				}
			} catch (Exception) {
			}
			return 0;
		}
	}
}
