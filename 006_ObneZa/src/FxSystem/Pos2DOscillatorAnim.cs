using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Phase.NET.GfxBase;
using static Phase.NET.Base.Baselib;
using Phase.NET.Modules;
using ObneZa.Interfaces;
using ObneZa.Defines;


namespace ObneZa.FxSystem
{
	/// <summary>
	/// Pos2DOscillatorAnim.cs
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	
				
	[Serializable]
	public class Pos2DOscillatorAnim : AnimatorBase
	{
		/* ********************************** oo proeprties *********************************** */
		#region Properties


		[XmlIgnore]
		public
		AnimatableFloat Amplitude
		{
			get{return mAmplitude;}
			set {mAmplitude = value;}
		}


		/// <summary>
		/// gets/sets wether our start offset shall be randomized
		/// </summary>
		public
		bool RandomizeStart
		{
			get{return mRandomizeStart;}
			set{mRandomizeStart = value;}
		}


		/// <summary>
		/// gets/sets the target this animation runs on
		/// </summary>
		public
		override
		IAnimatableValue Target
		{
			// Only AnimatablePosition2D targets are accepted; any other type fails the cast.
			get
			{
				return mTarget;
			}
			set
			{
				mTarget = (AnimatablePosition2D)value;
			}
		}


		#endregion // Properties
		
		/* ********************************* oo constructors ********************************** */
		#region Constructors
		
		
		public Pos2DOscillatorAnim()
		{
			// No delay, zero time, frequency 1, amplitude 1, both axes, sine; the start value is
			// taken from the target at start.
			Init(0,
			     0,
			     1,
			     1,
			     null,
			     ePos2DAxis.BOTH,
			     ePos2DOscillator.Sine);
		}


		/// <summary>
		/// constructor.
		/// </summary>
		/// <returns>nothing</returns>
		public
		Pos2DOscillatorAnim( float _predelay, float _time, float _frequency,
		                     float _amplitude, Position2D<float> _startvalue,
		                     ePos2DAxis _axis,
		                     ePos2DOscillator _mode )
		{
			Init(_predelay,
			     _time,
			     _frequency,
			     _amplitude,
			     _startvalue,
			     _axis,
			     _mode );
		}
		
		
		/// <summary>
		/// constructor.
		/// </summary>
		/// <returns>nothing</returns>
		public
		Pos2DOscillatorAnim( float _predelay, float _time, float _frequency,
		                     float _amplitude, Position2D<float> _startvalue,
		                     ePos2DOscillator _mode )
		{
			Init(_predelay,
			     _time,
			     _frequency,
			     _amplitude,
			     _startvalue,
			     ePos2DAxis.BOTH,
			     _mode );
		}


		/// <summary>
		/// constructor.
		/// </summary>
		/// <returns>nothing</returns>
		public
		Pos2DOscillatorAnim( float _predelay, float _time, float _frequency,
		                     float _amplitude, ePos2DAxis _axis, ePos2DOscillator _mode )
		{
			Init(_predelay,
			     _time,
			     _frequency,
			     _amplitude,
			     null,
			     _axis,
			     _mode );
		}
		
		/// <summary>
		/// constructor.
		/// </summary>
		/// <returns>nothing</returns>
		public
		Pos2DOscillatorAnim( float _predelay, float _time, float _frequency,
		                     float _amplitude, ePos2DOscillator _mode )
		{
			Init(_predelay,
			     _time,
			     _frequency,
			     _amplitude,
			     null,
			     ePos2DAxis.BOTH,
			     _mode );
		}

		
		/// <summary>
		/// Init() the constructor
		/// </summary>
		/// <returns>nothing</returns>
		private
		void Init( float _predelay, float _time, float _frequency,
		           float _amplitude, Position2D<float>? _startvalue,
		           ePos2DAxis _axis,
		           ePos2DOscillator _mode )
		{
			PreDelay = _predelay;
			mStartValue = _startvalue;
			TimeOut = _time;
			mMode = _mode;
			mFrequency.Value = _frequency;
			// These overwrite the field defaults of 100 and 50.
			mAmplitude.Value = _amplitude;
			mAxis = _axis;
			
			// Only the constructors call Init, so each name is registered once per instance.
			RegisterAnimatableValues();
		}
		
		/// <summary>
		/// registers the animatable values of this class
		/// </summary>
		private
		void RegisterAnimatableValues()
		{
			mAnimatableValues.Add("Amplitude", mAmplitude);
			mAnimatableValues.Add("Frequency", mFrequency);
		}
		
		#endregion // Constructors
		

		/// <summary>
		/// This is the function-part of the callback to trigger the
		/// animator to do something after an amount of time.
		/// derived classes can call this function to do things before
		/// or after the preonalarm's stuff
		/// </summary>
		/// <returns>nothing</returns>
		public
		override
		void _Process( float _timedelta )
		{
			base._Process(_timedelta);

			switch (mMode)
			{
			case ePos2DOscillator.Sine:
				// calculate the phase of the wave function.
				float			per			= 1000.0f / mFrequency.Value;
				// arg counts wave cycles: mTimePassed times frequency plus phase. Example:
				// frequency 2, mTimePassed 0.3, phase 0 gives per 500 and arg 0.6. Frequency 0
				// makes per infinite and holds arg at the phase.
				float			arg			= mTimePassed * 1000.0f / per + mPhase;
				// Only the fractional part of arg is used, one cycle mapped to 0..2π.
				float			angle		= (float)((arg - Math.Truncate(arg)) * Math.PI * 2);
				
				// The value is copied, changed on the selected axes only and written back through
				// the target's Value setter.
				Position2D<float>	v		= mTarget.Value;
				
				if ((mAxis & ePos2DAxis.X) != 0)
				{
					// Relies on _OnStart having filled mStartValue when none was given.
					v.X = (float)(mStartValue.Value.X + Math.Sin(angle) * mAmplitude.Value);
				}
				if ((mAxis & ePos2DAxis.Y) != 0)
				{
					v.Y = (float)(mStartValue.Value.Y + Math.Sin(angle) * mAmplitude.Value);
				}
				
				mTarget.Value = v;
				break;
			case ePos2DOscillator.Triangle:
				// calculate the phase of the wave function.
				float			per2		= 1000.0f / mFrequency.Value;
				float			arg2		= mTimePassed * 1000.0f / per2 + mPhase;
				float			rest2		= (float)(arg2 - Math.Truncate(arg2));
				
				Position2D<float>	v2		= mTarget.Value;
				
				if ((mAxis & ePos2DAxis.X) != 0)
				{
					// Rises from the start value to start + amplitude at half a cycle and back
					// down, so it stays above the start value. Example: rest 0.25 or 0.75 gives
					// start + amplitude/2.
					v2.X = mStartValue.Value.X + (rest2 <= 0.5 ?
					                              2*  ( rest2      * mAmplitude.Value) :
					                              2*  ((1 - rest2) * mAmplitude.Value)
					                            );
				}
				if ((mAxis & ePos2DAxis.Y) != 0)
				{
					v2.Y = mStartValue.Value.Y + (rest2 <= 0.5 ?
					                              2*  ( rest2      * mAmplitude.Value) :
					                              2*  ((1 - rest2) * mAmplitude.Value)
					                            );
				}
				
				mTarget.Value = v2;
				break;
			case ePos2DOscillator.Saw:
				// calculate the phase of the wave function.
				float per3 = 1000.0f / mFrequency.Value;
				float arg3 = mTimePassed * 1000.0f / per3 + mPhase;
				float rest3 = (float)(arg3 - Math.Truncate(arg3));
					
				Position2D<float> v3 = mTarget.Value;
					
				if ((mAxis & ePos2DAxis.X) != 0)
				{
					// Rises from the start value to nearly start + amplitude, then drops back at
					// each new cycle.
					v3.X = mStartValue.Value.X + rest3 * mAmplitude.Value;
				}
				if ((mAxis & ePos2DAxis.Y) != 0)
				{
					v3.Y = mStartValue.Value.Y + rest3 * mAmplitude.Value;
				}
					
				mTarget.Value = v3;
				break;
			default:
				// Any other mode leaves the target untouched.
				return;
			}
		}
		

		/// <summary>
		/// the callback to be triggered when an animator is started, after switching
		/// its state to running.
		/// </summary>
		/// <returns>nothing</returns>
		protected
		override
		void _OnStart()
		{
			base._OnStart();
			if (RandomizeStart)
			{
				// A phase in [0, 1) of a cycle shifts where the wave starts.
				mPhase = (float)Zufall.NextDouble();
			}
			if (mTarget != null)
			{
				// A given start value is pushed onto the target; otherwise the target's current
				// value is captured and kept for all later starts.
				if (mStartValue != null)
				{
					mTarget.Value = (Position2D<float>)mStartValue;
				} 
				else
				{
					this.mStartValue = mTarget.Value;
				}
			}
		}


		/// <summary>
		/// the callback to be triggered when an animator switches to timeout,
		/// before finally switching to not running.
		/// derived classes can do something before that.
		/// </summary>
		/// <returns>nothing</returns>
		protected
		override
		void _OnTimeOut( bool _forced )
		{
			base._OnTimeOut(_forced);
			// At timeout the selected axes return to the start value.
			if (mTarget != null && mStartValue != null)
			{
				Position2D<float> p = mTarget.Value;

				if ((mAxis & ePos2DAxis.X) != 0)
				{
					p.X = mStartValue.Value.X;
				}
				if ((mAxis & ePos2DAxis.Y) != 0)
				{
					p.Y = mStartValue.Value.Y;
				}
					
				mTarget.Value = p;
			}
		}

		#region Instance Variables

		AnimatablePosition2D mTarget;
		
		readonly AnimatableFloat mFrequency = new AnimatableFloat(100);

		AnimatableFloat mAmplitude = new AnimatableFloat(50);

		Position2D<float>? mStartValue;

		ePos2DOscillator mMode;
		ePos2DAxis mAxis = ePos2DAxis.BOTH;

		float mPhase = 0;

		bool mRandomizeStart = false;
		
		#endregion
	}
}
