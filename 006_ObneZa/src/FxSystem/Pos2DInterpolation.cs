using System;
using Phase.NET.Modules;
using FastDynamicPropertyAccessor;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// Lets the 2DPosition of a n target object slide from the current position to a new endposition in a given time.
	/// </summary>
	[Serializable]
	public class Pos2DInterpolation : AnimatorBase
	{
		private const ePos2DInterpolation DEFAULT_MODE = ePos2DInterpolation.Cubic;
		#region private variables
		private AnimatablePosition2D mEndValue;
		private AnimatablePosition2D mTarget;
		private Position2D<float>? mStartValue;
		private ePos2DInterpolation mMode = ePos2DInterpolation.Cubic;
		#endregion

		#region properties
		public override IAnimatableValue Target
		{
			get
			{
				return mTarget;
			}
			set
			{
				mTarget = (AnimatablePosition2D)value;
			}
		}

		#endregion

		#region CTOR

		/// <summary>
		/// construct an empty Pos2D-interplator with linear mode
		/// </summary>
		public Pos2DInterpolation()
		{
			Init(0, 0, null, default(Position2D<float>), ePos2DInterpolation.Linear);
		}

		/// <summary>
		/// construct a Pos2D-interpolator with a given mode, but no defined target.
		/// </summary>
		/// <param name="_predelay">Time before animating</param>
		/// <param name="_time">Time the animation should take</param>
		/// <param name="_startvalue">Start Value</param>
		/// <param name="_endvalue">Endposition, the interpolator should go to.</param>
		public Pos2DInterpolation(float _predelay, float _time, Position2D<float> _startvalue, Position2D<float> _endvalue, ePos2DInterpolation _mode)
		{
			Init(_predelay, _time, _startvalue, _endvalue, _mode);
		}
		/// <summary>
		/// construct a Pos2D-interpolator with a given mode, but no defined target.
		/// </summary>
		/// <param name="_predelay">Time before animating</param>
		/// <param name="_time">Time the animation should take</param>
		/// <param name="_startvalue">Start Value</param>
		/// <param name="_endvalue">Endposition, the interpolator should go to.</param>
		public Pos2DInterpolation(float _predelay, float _time, Position2D<float> _startvalue, Position2D<float> _endvalue)
		{
			Init(_predelay, _time, _startvalue, _endvalue, DEFAULT_MODE);
		}

		/// <summary>
		/// construct a Pos2D-interpolator with a given mode, but no defined target.
		/// </summary>
		/// <param name="_predelay">Time before animating</param>
		/// <param name="_time">Time the animation should take</param>
		/// <param name="_endvalue">Endposition, the interpolator should go to.</param>
		public Pos2DInterpolation(float _predelay, float _time, Position2D<float> _endvalue, ePos2DInterpolation _mode)
		{
			Init(_predelay, _time, null, _endvalue, _mode);
		}
		/// <summary>
		/// construct a Pos2D-interpolator with a given mode, but no defined target.
		/// </summary>
		/// <param name="_predelay">Time before animating</param>
		/// <param name="_time">Time the animation should take</param>
		/// <param name="_endvalue">Endposition, the interpolator should go to.</param>
		public Pos2DInterpolation(float _predelay, float _time, Position2D<float> _endvalue)
		{
			Init(_predelay, _time, null, _endvalue, DEFAULT_MODE);
		}

		/// <summary>
		/// Common init
		/// </summary>
		private void Init(float _predelay, float _time, Position2D<float>? _startvalue, Position2D<float> _endvalue, ePos2DInterpolation _mode)
		{
			PreDelay = _predelay;
			mStartValue = _startvalue;
			mEndValue = new AnimatablePosition2D(_endvalue);
			TimeOut = _time;

			mMode = _mode;
			RegisterAnimatableValues();
		}

		private void RegisterAnimatableValues()
		{
			mAnimatableValues.Add("EndValue", mEndValue);
		}

		#endregion

		#region public methods

		public override void _Process(float _timedelta)
		{
			base._Process(_timedelta);
			float timeleft = TimeLeft;
			Position2D<float> endpos = mEndValue.Value;

			switch (mMode)
			{
				case ePos2DInterpolation.Linear:
					Position2D<float> startpos = mTarget.Value;
					startpos.X += (_timedelta) * (endpos.X - startpos.X) / (timeleft);
					startpos.Y += (_timedelta) * (endpos.Y - startpos.Y) / (timeleft);
					mTarget.Value = startpos;
					break;
				case ePos2DInterpolation.Cubic:
					float t = 1.0f - timeleft / TimeOut;
					float t2 = t * t;
					float t3 = t2 * t;

					Position2D<float> result = new Position2D<float>();
					result.X = ((mStartValue.Value.X * (2 * t3 - 3 * t2 + 1.0f)) + (endpos.X * (3 * t2 - 2 * t3)));
					result.Y = ((mStartValue.Value.Y * (2 * t3 - 3 * t2 + 1.0f)) + (endpos.Y * (3 * t2 - 2 * t3)));
					mTarget.Value = result;
					break;

			}
		}
		#endregion

		#region overrides

		protected override void _OnStart()
		{
			base._OnStart();
			if (mTarget != null)
			{
				if (mStartValue.HasValue)
				{
					mTarget.Value = mStartValue.Value;
				}
				else
				{
					mStartValue = mTarget.Value;
				}
			}
		}

		protected override void _OnTimeOut(bool _forced)
		{
			base._OnTimeOut(_forced);
			mTarget.Value = mEndValue.Value;
		}

		#endregion
	}

	/// <summary>
	/// An animatable Position2D value.
	/// </summary>
	[Serializable]
	public class AnimatablePosition2D : IAnimatableValue
	{
		private Position2D<float> mValue;
		public virtual Position2D<float> Value
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
			}
		}

		/// <summary>
		/// Constructor - Empty
		/// </summary>
		public AnimatablePosition2D()
		{
			mValue = default(Position2D<float>);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public AnimatablePosition2D(Position2D<float> _pos)
		{
			mValue = _pos;
		}
	}
	/// <summary>
	/// An animatable position2D value accessing a member variable of type position2D through reflection
	/// </summary>
	[Serializable]
	public class AnimatablePosition2DProperty : AnimatablePosition2D
	{
		private PropertyAccessor mAccessor;
		private object mTargetObject;
		public override Position2D<float> Value
		{
			get
			{
				return (Position2D<float>)mAccessor.Get(mTargetObject);
			}
			set
			{
				mAccessor.Set(mTargetObject, value);
			}
		}

		/// <summary>
		/// Find a property by its name and create a wrapper for it.
		/// </summary>
		/// <param name="_o">target object in which the property can be found</param>
		/// <param name="_property">property name within the target object</param>
		public AnimatablePosition2DProperty(object _o, string _property)
		{
			mTargetObject = _o;
			mAccessor = new PropertyAccessor(mTargetObject.GetType(), _property);
		}
	}
}
