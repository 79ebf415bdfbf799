/*
 * Plays a sound resource as a queued effect. Its settings live in an overridable parameter block,
 * and its live sound object lives in runtime data. On queue, _OnQueued builds a per-instance name,
 * resolves any follow target and, for ambient sounds, starts a fade-in and hooks room leaving. On
 * start, _OnStart resolves the file and creates and plays the sound, ending the effect on any
 * failure. Per-frame processing ends the effect once playback stops. Teardown unhooks the room
 * event and destroys the sound.
 */
using System;
using System.Xml.Serialization;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace ObneZa.FxSystem
{
	[Serializable]
	public class FxSound : Effect
	{
		#region "Subclasses"
		[Serializable]
		public class OverridableParamsSound : OverridableParameters
		{
			string mSoundResToken = null;
			PositionData3D mPosition = new PositionData3D();
			bool mLoop = false;
			float mGain = 1f;

			public string SoundResToken
			{
				get { return mSoundResToken; }
				set { mSoundResToken = value; }
			}
			public PositionData3D Position
			{
				get { return mPosition; }
				set { mPosition = value; }
			}
			public bool Loop
			{
				get { return mLoop; }
				set { mLoop = value; }
			}
			public float Gain
			{
				get { return mGain; }
				set { mGain = value; }
			}

			/// <summary>
			/// The sound token is taken only when the source has a real value (not empty and not
			/// "not-set"). Position, gain and loop are always copied, even if they are defaults.
			/// </summary>
			public override void ApplyData(Effect.OverridableParameters _ed)
			{
				base.ApplyData(_ed);

				if (!(_ed is OverridableParamsSound))
					return;

				OverridableParamsSound ed = _ed as OverridableParamsSound;
				if (!string.IsNullOrEmpty(ed.SoundResToken) && ed.SoundResToken != "not-set")
				{
					SoundResToken = ed.SoundResToken;
				}
				Position = ed.Position;
				Gain = ed.Gain;
				Loop = ed.Loop;
			}
		}
		/// <summary>
		/// Created in _OnQueued and set to null in _OnIsDone. A non-null instance therefore marks
		/// an effect between queuing and completion.
		/// </summary>
		class RuntimeData
		{
			public ISound soundObj = null;
			public string internalName = null;
		}
		#endregion
		#region "Properties etc"
		[NonSerialized]
		RuntimeData mRT;

		[XmlIgnore()]
		protected OverridableParamsSound OverridableParams
		{
			// The cast needs mOverridableParams to hold an OverridableParamsSound. Each
			// constructor here sets one before doing anything else.
			get { return (OverridableParamsSound)mOverridableParams; }
			set { mOverridableParams = value; }
		}

		public string SoundResToken
		{
			get { return OverridableParams.SoundResToken; }
			set { OverridableParams.SoundResToken = value; }
		}

		public PositionData3D Pos
		{
			get { return OverridableParams.Position; }
			set { OverridableParams.Position = value; }
		}

		public bool Loop
		{
			get { return OverridableParams.Loop; }
			set { OverridableParams.Loop = value; }
		}
		bool mAmbient = false;
		public bool Ambient
		{
			get { return mAmbient; }
			set { mAmbient = value; }
		}

		public float Gain
		{
			get
			{
				// While a sound object exists, its live gain is returned. This lets a fade read
				// back the value it is animating instead of the stored setting.
				if (mRT != null && mRT.soundObj != null)
					return mRT.soundObj.Gain;

				return OverridableParams.Gain;
			}
			set
			{
				// The stored gain is always updated, so it survives after the sound object is
				// destroyed.
				OverridableParams.Gain = value;

				if (mRT != null && mRT.soundObj != null)
					mRT.soundObj.Gain = value;
			}
		}

		#endregion

		#region "c'tor"
		public FxSound()
		{
			mOverridableParams = new OverridableParamsSound();
			RegisterAnimatableValues();
		}
		public FxSound(float _predelay, string _soundToken, float _xpos, float _ypos, float _zpos)
		{
			mOverridableParams = new OverridableParamsSound();
			PreDelay = _predelay;
			OverridableParams.SoundResToken = _soundToken;
			OverridableParams.Position.Position = new Position3D<float>(_xpos, _ypos, _zpos);
			OverridableParams.Position.Follow = false;
			RegisterAnimatableValues();
		}
		public FxSound(float _predelay, string _soundToken, AdvObject _followee)
		{
			mOverridableParams = new OverridableParamsSound();
			PreDelay = _predelay;
			OverridableParams.SoundResToken = _soundToken;
			if (_followee != null)
			{
				OverridableParams.Position.ObjectAttachToken = _followee.Token;
				OverridableParams.Position.Follow = true;
			}
			RegisterAnimatableValues();
		}
		#endregion
		private void RegisterAnimatableValues()
		{
			//none for a sound
		}
		public void FadeIn(float _time)
		{
			// The gain animates linearly from 0 up to the configured gain over _time. For example,
			// with gain 0.8 and _time 0.5, it is 0.4 halfway through.
			FloatAnimLinear anim = new FloatAnimLinear(0, _time, 0, OverridableParams.Gain);
			AnimatableFloatProperty Afc = new AnimatableFloatProperty(this, "Gain"); 
			anim.Target = Afc;

			AddValueAnimator(anim);
		}
		public void FadeOut(float _time)
		{
			// The fade starts from the stored gain in the parameters, not the sound object's
			// current gain, and ends at 0.
			FloatAnimLinear anim = new FloatAnimLinear(0, _time, OverridableParams.Gain, 0);
			AnimatableFloatProperty Afc = new AnimatableFloatProperty(this, "Gain");
			anim.Target = Afc;

			AddValueAnimator(anim);
		}

		protected override void _OnQueued()
		{
			base._OnQueued();

			// An effect without its own token takes the sound token as its identity.
			if (string.IsNullOrEmpty(Token) || Token == "not-set")
			{
				Token = OverridableParams.SoundResToken;
			}

			IsGuiEffect = true;
			mRT = new RuntimeData();
			// The hash code is appended so that two effects playing the same sound get different
			// names in the sound manager.
			mRT.internalName = "FxSoundOgre_" + OverridableParams.SoundResToken + this.GetHashCode().ToString();

			if(Pos.HasObjectAttachToken)
			{
				AdvObject followAo = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(Pos.ObjectAttachToken);
				
				if (followAo != null)
				{
					// The attach token is replaced with the token of the object returned through
					// follow links, so positioning uses that object.
					Pos.ObjectAttachToken = followAo.Token;
				}
			}
			if (Ambient)
			{
				// Ambient sounds get deleted on a state change, fade in over half a second, and
				// fade out when the room is left.
				DeletedOn = DeletedOn.StateChange;
				FadeIn(0.5f);
				Director.OnLeaveRoomEvent += new Director.OnLeaveRoomDelegate(Director_OnLeaveRoomEvent);
			}
		}

		void Director_OnLeaveRoomEvent()
		{
			// The handler unsubscribes first, so it runs once per queuing. The timeout is set to
			// 0.5 seconds from now, matching the fade length, so the effect ends as the fade
			// reaches silence.
			Director.OnLeaveRoomEvent -= new Director.OnLeaveRoomDelegate(Director_OnLeaveRoomEvent);

			FadeOut(0.5f);
			TimeOut = TimePassed + 0.5f;
		}

		protected override void _OnStart()
		{
			base._OnStart();

			// This dereferences mRT, so _OnQueued must have run before _OnStart.
			string fileResourceName = Director.ResourceManager.ModifyPath(Director.ResourceManager.GetResourceFilepath(SoundResToken));

			if (string.IsNullOrEmpty(fileResourceName))
			{
				BLLog.DefaultLogsys.LogError("FxSound: Unknown sound: " + SoundResToken);
				// An unresolved resource name, an exception while creating the sound, or a null
				// sound object each log an error and end the effect at once.
				OnIsDone();
				return;
			}
			try
			{
				mRT.soundObj = Director.Context.SoundMgr.CreateSound(mRT.internalName, fileResourceName, OverridableParams.Position.Position, OverridableParams.Loop);
			}
			catch (Exception ex)
			{
				BLLog.DefaultLogsys.LogError("FxSound: Error creating sound for " + SoundResToken + ": " + ex.Message);
				OnIsDone();
				return;
			}

			if (mRT.soundObj != null)
			{
				mRT.soundObj.Gain = OverridableParams.Gain;
				mRT.soundObj.Play();
			}
			else
			{
				BLLog.DefaultLogsys.LogError("Unknown sound: " + SoundResToken);
				OnIsDone();
			}
		}
		public override void _Process(float _timedelta)
		{
			base._Process(_timedelta);

			// The effect ends as soon as the sound object reports it is not playing.
			if (mRT != null && mRT.soundObj != null && !mRT.soundObj.IsPlaying)
				OnIsDone();
		}
		
		protected override void _OnIsDone()
		{
			base._OnIsDone();
			// Removing the handler is harmless for non-ambient sounds, since removing a delegate
			// that was never added does nothing.
			Director.OnLeaveRoomEvent -= new Director.OnLeaveRoomDelegate(Director_OnLeaveRoomEvent);

			if (mRT != null && mRT.soundObj != null)
			{
				Director.Context.SoundMgr.DestroySound(mRT.soundObj);
			}
			// Clearing mRT makes Gain fall back to the stored parameter and stops _Process from
			// checking a destroyed sound.
			mRT = null;
		}
	}
}
