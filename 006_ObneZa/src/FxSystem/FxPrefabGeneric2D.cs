using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using Phase.NET;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.Base;

using ObneZa;
using ObneZa.FxSystem;

using ObneZa.Defines;

using ObneZa.AdvObjects;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// A Generic FX that has a single bitmap and the ability to fade in/out and 
	/// play sounds along the way.
	/// </summary>
	[Serializable]
	public class FxPrefabGeneric2D : EffectParallelizer
	{
		#region Overridable Params

		// Do not wipe this out: changed for Ogre effects
		[Serializable]
		public class OverridableParamsGen2D : Effect.OverridableParameters
		{
			private string mBitmapToken;
			[Editor("SharedControls.PropGridSupport.ResourceTokenEditor, SharedControls", typeof(UITypeEditor))]
			public string BitmapToken
			{
				get { return mBitmapToken; }
				set { mBitmapToken = value; }
			}
			public PositionData2D Position
			{
				get { return mPosition; }
				set { mPosition = value; }
			}

			/// <summary>
			/// BitmapToken is copied only when it is set and not the "not-set" placeholder.
			/// Position is always overwritten.
			/// </summary>
			public override void ApplyData(Effect.OverridableParameters _ed)
			{
				base.ApplyData (_ed);

				if ((_ed as OverridableParamsGen2D)==null)
					return;

				OverridableParamsGen2D _pd = _ed as OverridableParamsGen2D;
				if (!string.IsNullOrEmpty(_pd.BitmapToken) && _pd.BitmapToken != "not-set")
					BitmapToken = _pd.BitmapToken;

				Position = _pd.Position;
			}

			private PositionData2D mPosition = new PositionData2D();
		}

		[XmlIgnore]// Non serializable object: allows to serialize FxPrefabGeneric2D Object/attribute !!
		private OverridableParamsGen2D OverridableParams
		{ 
			get { return (OverridableParamsGen2D)mOverridableParams; }
			set { mOverridableParams = value; }
		}
		#endregion

		[Description("How long it takes to fade the bitmap in at the beginning (seconds).")]
		public float FadeInLength
		{
			get { return mFadeInLength; }
			set { mFadeInLength = value; }
		}
		[Description("How long it takes to fade the bitmap out at the end (seconds).")]
		public float FadeOutLength
		{
			get { return mFadeOutLength; }
			set { mFadeOutLength = value; }
		}
		[Description("Bitmap scale at start of effect")]
		public float ScaleFactorBegin
		{
			get { return mScaleFactorBegin; }
			set { mScaleFactorBegin = value; }
		}
		[Description("Bitmap scale at end of effect")]
		public float ScaleFactorEnd
		{
			get { return mScaleFactorEnd; }
			set { mScaleFactorEnd = value; }
		}
		[Description("Transparency of bitmap. [0.0 - 1.0] 0 = Invisible")]
		public float Alpha
		{
			get { return mAlpha; }
			set { mAlpha = value; }
		}
		#region Overridable Params
		public PositionData2D Position
		{
			get { return OverridableParams.Position; }
			set { OverridableParams.Position = value;}
		}
		[Editor("SharedControls.PropGridSupport.ResourceTokenEditor, SharedControls", typeof(UITypeEditor))]
		public string BitmapToken
		{
			get { return OverridableParams.BitmapToken; }
			set { OverridableParams.BitmapToken = value; }
		}
		#endregion

		#region Non-Serialized Data
		[NonSerialized]
		protected FxBitmap2D mBmp;
		[NonSerialized]
		protected Pos2DFollowObject mFollower;
		#endregion	

		// don't show these since we overwrote them.
		[Browsable(false)]
		new public EffectList<AnimatorBase> Modifiers
		{
			get{return base.Modifiers;}
			set{base.Modifiers = value;}
		}

		[Browsable(false)]
		new public EffectList<Effect> SubEffects
		{
			get{return base.SubEffects;}
			set{base.SubEffects = value;}
		}

		public FxPrefabGeneric2D()
		{
			mBmp = null;
			mOverridableParams = new OverridableParamsGen2D();
		}
		public FxPrefabGeneric2D(FxBitmap2D _bitmap)
		{
			mBmp = _bitmap;
			mOverridableParams = new OverridableParamsGen2D();
		}

		
		protected override void _OnQueued()
		{
			base._OnQueued();

			// If set to follow a specific Adventure Object, then change the object name 
			// to an unique watchable token:
			if (Position.HasObjectAttachToken)
			{
				// Resolves the attach token through follow links, then rewrites it to the found
				// object's token. The follower takes its origin and offset from Position.
				AdvObject _trackigobj = null;
				_trackigobj = this.Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(Position.ObjectAttachToken);
				
				if (_trackigobj != null) 
				{
					// found a object to follow, so refresh the token on this follower Effect :)
					Position.ObjectAttachToken = _trackigobj.Token;
				}

				// Follower:
				mFollower = new Pos2DFollowObject(0.0f, 0.0f, Position.ObjectAttachToken);
				mFollower.Position = Position.Origin;
				mFollower.Offset = Position.Position;
			}
		}
		
		protected override void _OnStart()
		{
			base._OnStart();

			// make the bitmap:
			if (mBmp == null)
			{
				// The bitmap may still be null here. _Render tries again on each frame until it
				// loads.
				IBitmap2D _bmp = GetBitmap();
				mBmp = new FxBitmap2D(0.0f, TimeOut, _bmp, 0.0f, 0.0f);
			}
			else
				mBmp.TimeOut = TimeOut;			// fixes the issue with these bitmaps getting stuck around or timing out early
			
			// Position Origin conversion 
			// (it prolly would need to be done in Posiotn Data class proper ?)
			switch (Position.Origin) 
			{
				case Origin.Bottom:
					mBmp.Origin = Origin.Top;
					break;
				case Origin.Center:
					mBmp.Origin = Origin.Center;
					break;
				case Origin.Top:
				case Origin.TopLeft:
					mBmp.Origin = Origin.Bottom;
					break;
			}

			// A follower drives the position each frame. Otherwise the position is fixed once.
			if (mFollower != null)
				mBmp.AddValueAnimator("Position", mFollower);
			else
				mBmp.Position = Position.Position;
		
			// A fade-in goes from 0 to Alpha. Without one, Alpha is applied directly.
			mBmp.IsGuiEffect = this.IsGuiEffect;

			// Fade In
			if (mFadeInLength > 0.0f)
				mBmp.AddAlphaAnimator(0.0f, mFadeInLength, 0.0f, mAlpha);
			else
				mBmp.Color.Value = new ColorHDR(mBmp.Color.Value.R, mBmp.Color.Value.G, mBmp.Color.Value.B, mAlpha);

			// fade-out is optional (may be animated via other effect call)			 
			ResetFadeOut();

			// scaling
			if (mScaleFactorBegin != 1.0f || mScaleFactorEnd != 1.0f)
			{
				// Scaling runs only if a factor differs from 1. The setters also make the begin
				// factor the DefaultValue. Example: begin 0.5, end 2, TimeOut 4 scales linearly
				// from 0.5 to 2 over 4 s.
				mBmp.ScaleX = mScaleFactorBegin; 
				mBmp.ScaleY = mScaleFactorBegin;

				// there are two because we can't add the same animator to two things.
				FloatAnimLinear _scaler1 = new FloatAnimLinear(0, TimeOut, mScaleFactorEnd);
				FloatAnimLinear _scaler2 = (_scaler1.Clone()) as FloatAnimLinear;
				mBmp.AddValueAnimator("ScaleX", _scaler1);
				mBmp.AddValueAnimator("ScaleY", _scaler2);	
			}

			this.AddEffect(mBmp);
		}
		protected override void _Render(IGfxSys _gfx, RenderLayer _layer)
		{
			// load it (could load on demand to save memory)
			if (mBmp.Bitmap == null) 
			{
				// Relies on _OnStart having created mBmp. The follower gets a size hint once the
				// bitmap has loaded.
				mBmp.Bitmap = GetBitmap();
				if ((mFollower != null) && (mBmp.Bitmap != null))
					mFollower.SetSizeHint((int)mBmp.Bitmap.Width,(int)mBmp.Bitmap.Height);
			}
			base._Render (_gfx, _layer);
		}

		/// <summary>
		/// Can be called again after TimeOut changes. It replaces any earlier fade-out, whose
		/// removal resets alpha to 1. The fade runs from Alpha to 0 over the last FadeOutLength
		/// seconds: TimeOut 5 and FadeOutLength 1 fade from 4 s to 5 s.
		/// </summary>
		public void ResetFadeOut()
		{
			if (mFadeOutAnimator != null)
			{
				mFadeOutAnimator.StopAndRemove();	// this also removes the animation
				mBmp.Color.Value = new ColorHDR(mBmp.Color.Value.R, mBmp.Color.Value.G, mBmp.Color.Value.B, 1);
				mFadeOutAnimator = null;
			}

			if (mFadeOutLength > 0.0f)
				mFadeOutAnimator = mBmp.AddAlphaAnimator(TimeOut - mFadeOutLength, mFadeOutLength, mAlpha, 0.0f);

			// This allows resetfadeout to expand the time of the effect when necessary
			if (mBmp != null)
				mBmp.TimeOut = TimeOut;			// fixes the issue with these bitmaps getting stuck around or timing out early
		}
		
		protected virtual IBitmap2D GetBitmap()
		{
			return Director.ResourceManager.GetBitmap2D(BitmapToken);
		}
		protected virtual void ReleaseBitmap()
		{
		}

		

		protected override void _OnTimeOut(bool _forced)
		{
			base._OnTimeOut(_forced);

			// Release happens only when a token is set. The base ReleaseBitmap does nothing, and
			// subclasses may override it.
			if (!string.IsNullOrEmpty(BitmapToken))
				ReleaseBitmap();	// gets the bitmap back to the system as best it can.
		}

		public override float GetTotalTime()
		{
			// Counts only this effect's own delay and timeout.
			return PreDelay + TimeOut; 
		}

		#region Non-Serializables
		[NonSerialized]
		private ColorAnim mFadeOutAnimator;
		#endregion
		private float mFadeInLength;
		private float mFadeOutLength;
		/// <summary>
		/// Defaults are opaque and unscaled. A fade length of 0 means no fade.
		/// </summary>
		private float mAlpha = 1.0f;
		private float mScaleFactorBegin = 1.0f;
		private float mScaleFactorEnd = 1.0f;
	}
}
