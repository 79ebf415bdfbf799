using System;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.Visual;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// Lets the 2D position of a target follow an adventure object: the target is put on the
	/// point of the object's main visual given by Position, moved by Offset.
	/// </summary>
	[Serializable]
	public class Pos2DFollowObject : AnimatorBase
	{
		#region private variables
		private AnimatablePosition2D mTarget;
		private string mFolloweeToken;
		private Origin mPosition = Origin.Center;
		private Position2D<float> mOffset;
		private bool mKeepOnScreen;
		private int mSizeHintWidth;
		private int mSizeHintHeight;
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

		/// <summary>
		/// Token of the adventure object to follow.
		/// </summary>
		public string FolloweeToken
		{
			get { return mFolloweeToken; }
			set { mFolloweeToken = value; }
		}

		/// <summary>
		/// The point of the followed object the target is put on.
		/// </summary>
		public Origin Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}

		/// <summary>
		/// Added to the followed point.
		/// </summary>
		public Position2D<float> Offset
		{
			get { return mOffset; }
			set { mOffset = value; }
		}

		/// <summary>
		/// Keeps a graphic of the size given by SetSizeHint, centered on the target, on the screen.
		/// </summary>
		public bool KeepOnScreen
		{
			get { return mKeepOnScreen; }
			set { mKeepOnScreen = value; }
		}
		#endregion

		#region CTOR
		/// <summary>
		/// construct a follower without followee, as the XmlSerializer of EffectStore needs it.
		/// </summary>
		public Pos2DFollowObject()
			: this(0f, 0f, null)
		{
		}

		/// <summary>
		/// construct a follower of the object _followeeToken.
		/// </summary>
		/// <param name="_predelay">Time before following</param>
		/// <param name="_time">Time to follow, 0 until the effect is stopped</param>
		/// <param name="_followeeToken">Token of the adventure object to follow</param>
		public Pos2DFollowObject(float _predelay, float _time, string _followeeToken)
		{
			PreDelay = _predelay;
			TimeOut = _time;
			mFolloweeToken = _followeeToken;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Sets the size of the graphic placed on the target, used by KeepOnScreen.
		/// </summary>
		public void SetSizeHint(int _width, int _height)
		{
			mSizeHintWidth = _width;
			mSizeHintHeight = _height;
		}

		public override void _Process(float _timedelta)
		{
			base._Process(_timedelta);
			UpdateTarget();
		}
		#endregion

		#region overrides
		protected override void _OnStart()
		{
			base._OnStart();
			UpdateTarget();
		}
		#endregion

		/// <summary>
		/// Puts the target on the followed point of the followee's main visual.
		/// </summary>
		private void UpdateTarget()
		{
			if (mTarget == null)
			{
				return;
			}
			AdvObject tFollowee = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(mFolloweeToken);
			if (tFollowee == null)
			{
				return;
			}
			VisualTypeObject tVisual = tFollowee.GetMainVisual();
			if (tVisual == null)
			{
				return;
			}

			Position3D<float> tPos = tVisual.GetPosition();
			Position3D<float> tExt = tVisual.GetExtends();
			Position2D<float> tResult = new Position2D<float>(tPos.X, tPos.Y);
			switch (mPosition)
			{
				case Origin.Center:
					tResult.X += tExt.X / 2;
					tResult.Y += tExt.Y / 2;
					break;
				case Origin.Top:
					tResult.X += tExt.X / 2;
					break;
				case Origin.Bottom:
					tResult.X += tExt.X / 2;
					tResult.Y += tExt.Y;
					break;
			}
			tResult.X += mOffset.X;
			tResult.Y += mOffset.Y;

			if (mKeepOnScreen)
			{
				float tScreenWidth = Director.Context.GfxSys.Screen.Width;
				float tScreenHeight = Director.Context.GfxSys.Screen.Height;
				tResult.X = Math.Max(mSizeHintWidth / 2f, Math.Min(tScreenWidth - mSizeHintWidth / 2f, tResult.X));
				tResult.Y = Math.Max(mSizeHintHeight / 2f, Math.Min(tScreenHeight - mSizeHintHeight / 2f, tResult.Y));
			}

			mTarget.Value = tResult;
		}
	}
}
