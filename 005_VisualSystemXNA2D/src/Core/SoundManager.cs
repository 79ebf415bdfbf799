/*
 * Wraps the FSL sound library behind ISoundManager and tracks every created sound in a dictionary
 * keyed by its token. Init must succeed before Process or any CreateSound call, because those use
 * mFsl without a null check. If the FMOD backend fails, Init falls back to a silent backend so the
 * program can keep running. Shutdown destroys every tracked sound first, then shuts down and
 * destroys the FSL manager.
 */
using System;
using System.Collections.Generic;
using FSLOgreCS;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace VisualSystemXNA2D.Core
{
	public class SoundManager : ISoundManager
	{
		FSLSoundManager mFsl;
		Dictionary<string, Sound> mSounds;


		public SoundManager()
		{
			mFsl = null;

			mSounds = new Dictionary<string, Sound>();
		}


		public bool Init()
		{
			// Init FSL sound
			try
			{
				mFsl = FSLSoundManager.Instance;
			}
			catch (Exception ex)
			{
				BLLog.DefaultLogsys.LogError("Couldn't init sound: " + ex.Message);
				System.Windows.Forms.MessageBox.Show("Couldn't init sound system, see logfile for details. Exiting", "Error",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				return false;
			}

			// Instance can come back null without throwing, and this case returns false without
			// showing a message box.
			if (mFsl == null) return false;

			// Init sound
			if (!mFsl.InitializeSound(FSLOgreCS.FreeSL.FSL_SOUND_SYSTEM.FSL_SOUND_SYSTEM_FMOD))
			{
				BLLog.DefaultLogsys.LogError("Couldn't init sound.");
				System.Windows.Forms.MessageBox.Show("Couldn't init sound system, will run without.", "Error",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
				// Retrying with the no-sound backend lets the program run silently; Init returns
				// false only when this second attempt also fails.
				if (!mFsl.InitializeSound(FSLOgreCS.FreeSL.FSL_SOUND_SYSTEM.FSL_SOUND_SYSTEM_NOSOUND))
				{
					BLLog.DefaultLogsys.LogError("Couldn't init no sound.");
					System.Windows.Forms.MessageBox.Show("Couldn't even init sound system with sound disabled, exiting.", "Error",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}


		public void Shutdown()
		{
			// Destroy all sounds
			DestroyAllSounds();

			if (mFsl != null)
			{
				// Kill sound
				mFsl.ShutDown();
				mFsl.Destroy();
			}
			mFsl = null;
			mSounds.Clear();
		}

		public bool Process()
		{
			mFsl.UpdateSoundObjects();
			return true;
		}


		public ISound CreateSound(string _token, string _resource, string _object, bool _looping)
		{
			FSLSoundObject snd = mFsl.CreateSoundEntity(_resource, _token, _looping, false);
			Sound mysnd = new Sound(_token, snd, false);
			// Dictionary.Add throws on a duplicate key, so a token must stay unique while its
			// sound exists.
			mSounds.Add(_token, mysnd);
			return mysnd;
		}

		public ISound CreateSound(string _token, string _resource, Position3D<float> _pos, bool _looping)
		{
			FSLSoundObject snd = mFsl.CreateSoundEntity(_resource, _token, _looping, false);
			Sound mysnd = new Sound(_token, snd, true);
			mSounds.Add(_token, mysnd);
			return mysnd;
		}

		public ISound CreateAmbientSound(string _token, string _resource, bool _looping)
		{
			FSLSoundObject snd = mFsl.CreateAmbientSound(_resource, _token, _looping, false);
			Sound mysnd = new Sound(_token, snd, false);
			mSounds.Add(_token, mysnd);
			return mysnd;
		}


		public void DestroySound(ISound _snd)
		{
			Sound snd = _snd as Sound;
			DestroySound(snd.Token);
		}
		public void DestroySound(string _token)
		{
			Sound real;
			// Unknown tokens are ignored, so destroying the same token twice does nothing the
			// second time.
			if (!mSounds.TryGetValue(_token, out real)) return;

			real.Stop();
			// The sound is removed from FSL by its sound object's name, then the reference is
			// cleared and the dictionary entry dropped.
			mFsl.RemoveSound(real.SoundObj.Name);
			real.SoundObj = null;
			mSounds.Remove(_token);
		}


		public void DestroyAllSounds()
		{
			// The keys are copied to an array first because DestroySound removes entries, and
			// changing a Dictionary while enumerating its Keys throws InvalidOperationException.
			string[] keys = new string[mSounds.Keys.Count];
			mSounds.Keys.CopyTo(keys, 0);

			foreach (string s in keys)
			{
				DestroySound(s);
			}
		}

		public void SetVolume(float _volume)
		{
			// Before Init or after Shutdown this call does nothing.
			if (mFsl != null)
			{
				mFsl.Volume = _volume;
			}
		}

	}
}
