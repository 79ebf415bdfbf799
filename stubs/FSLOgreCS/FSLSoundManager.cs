// Stand-in for FSLOgreCS.FSLSoundManager (the FreeSL sound device): keeps the sounds made on it by name until they are removed; plays nothing.
using System;
using System.Collections.Generic;

namespace FSLOgreCS {
	public class FSLSoundManager {
		private static FSLSoundManager mInstance;

		private readonly Dictionary<string, FSLSoundObject> mSounds = new Dictionary<string, FSLSoundObject>();
		private bool mIsInitialized;
		private float mVolume = 1f;

		/// <summary>The one manager; made on first use and again after Destroy.</summary>
		public static FSLSoundManager Instance {
			get {
				if (mInstance == null) {
					mInstance = new FSLSoundManager();
				}
				return mInstance;
			}
		}

		/// <summary>Only kept: nothing is heard.</summary>
		public float Volume { get { return mVolume; } set { mVolume = value; } }

		private FSLSoundManager() {
		}

		/// <summary>Every sound system works, as nothing is played.</summary>
		public bool InitializeSound(FreeSL.FSL_SOUND_SYSTEM _soundSystem) {
			mIsInitialized = true;
			return true;
		}

		/// <summary>Stops and removes all sounds; InitializeSound must be called again before new sounds.</summary>
		public void ShutDown() {
			foreach (FSLSoundObject sound in mSounds.Values) {
				sound.Stop();
			}
			mSounds.Clear();
			mIsInitialized = false;
		}

		/// <summary>Shuts down and lets Instance make a new manager next time.</summary>
		public void Destroy() {
			ShutDown();
			if (mInstance == this) {
				mInstance = null;
			}
		}

		/// <summary>Nothing plays, so nothing changes.</summary>
		public void UpdateSoundObjects() {
		}

		/// <summary>The sound is known by _name; only its length is read from the file.</summary>
		public FSLSoundObject CreateSoundEntity(string _soundFile, string _name, bool _loop, bool _streaming) {
			FSLSoundObject sound = new FSLSoundObject(_soundFile, _name, _loop);
			AddSound(sound);
			return sound;
		}

		/// <summary>The sound is known by _name; only its length is read from the file.</summary>
		public FSLAmbientSound CreateAmbientSound(string _soundFile, string _name, bool _loop, bool _streaming) {
			FSLAmbientSound sound = new FSLAmbientSound(_soundFile, _name, _loop);
			AddSound(sound);
			return sound;
		}

		/// <summary>Stops the sound named _name and forgets it; an unknown name does nothing.</summary>
		public void RemoveSound(string _name) {
			FSLSoundObject sound;
			if (_name == null || !mSounds.TryGetValue(_name, out sound)) {
				return;
			}
			sound.Stop();
			mSounds.Remove(_name);
		}

		private void AddSound(FSLSoundObject _sound) {
			if (!mIsInitialized) {
				throw new InvalidOperationException("InitializeSound was not called.");
			}
			if (_sound.Name == null) {
				throw new ArgumentNullException("_name");
			}
			if (mSounds.ContainsKey(_sound.Name)) {
				throw new ArgumentException("There is already a sound named " + _sound.Name + ".", "_name");
			}
			mSounds.Add(_sound.Name, _sound);
		}
	}
}
