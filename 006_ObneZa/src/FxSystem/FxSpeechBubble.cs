/*
 * Draws a speech bubble for a text token as a 2D prefab effect. On start, the text is looked up
 * and keeping the bubble on screen is enabled for any follower. GetBitmap then renders the text
 * into a dark, translucent box with a light outline and a tail pointing down from the bottom edge.
 * The bubble bitmap goes back to the base class. ReleaseBitmap disposes the bitmap kept in mBmp.
 */
using System;
using System.Xml.Serialization;
using Phase.NET.GfxBase;
using ObneZa.libfunc;
using System.ComponentModel;
using System.Drawing.Design;
using ObneZa.AdvObjects;
using Phase.NET.Modules;
using Phase.NET.Base;

namespace ObneZa.FxSystem
{
	[Serializable]
	public class FxSpeechBubble : FxPrefabGeneric2D
	{
		#region "Subclasses"
		[Serializable]
		public class OverridableParamsSpeechBubble : OverridableParamsGen2D
		{
			string mTextToken = null;

			[Editor("SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof(UITypeEditor))]
			public string TextToken
			{
				get { return mTextToken; }
				set { mTextToken = value; }
			}

			[Browsable(false)]
			public string BitmapToken { get; set; }

			public override void ApplyData(Effect.OverridableParameters _ed)
			{
				base.ApplyData(_ed);

				if (!(_ed is OverridableParamsSpeechBubble))
					return;

				OverridableParamsSpeechBubble ed = _ed as OverridableParamsSpeechBubble;

				// Only TextToken is copied, and only when the source has a real value, not an
				// empty one or "not-set". Other data comes from the base ApplyData.
				if (!string.IsNullOrEmpty(ed.TextToken) && ed.TextToken != "not-set")
				{
					TextToken = ed.TextToken;
				}
			}
		}
		/// <summary>
		/// Holds the text resolved at start. TextDirty is set in _OnStart.
		/// </summary>
		class RuntimeData
		{
			public string Text;
			public bool TextDirty;
		}
		#endregion
		#region "Properties etc"

		/// <summary>
		/// This is a fraction of the screen width that limits text wrapping. For example, a
		/// 1280-pixel screen with 0.33 wraps at (int)422.4 = 422 pixels.
		/// </summary>
		float mMaxWidth = 0.33f;		

		[NonSerialized]
		[XmlIgnoreAttribute]
		RuntimeData mRT;

		[Browsable(false)]
		[XmlIgnore()]
		public OverridableParamsSpeechBubble OverridableParams
		{
			get { return (OverridableParamsSpeechBubble)mOverridableParams; }
			set { mOverridableParams = value; }
		}


		[Editor("SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof(UITypeEditor))]
		public string TextToken
		{
			get { return OverridableParams.TextToken; }
			set { OverridableParams.TextToken = value; }
		}

		[Browsable(false)]
		public string BitmapToken { get; set; }

		[Description("Maxmimum width of bubble in screen percent (0-1)")]
		public float MaxWidth
		{
			get { return mMaxWidth; }
			set { mMaxWidth = value; }
		}
		#endregion

		#region "c'tor"
		public FxSpeechBubble()
		{
			OverridableParams = new OverridableParamsSpeechBubble();
		}
		#endregion
		protected override void _OnStart()
		{
			// The origin is set to Top and mRT is created before the base start logic runs.
			Position.Origin = Origin.Top;

			mRT = new RuntimeData();
			base._OnStart();

			if (mFollower != null)
			{
				mFollower.KeepOnScreen = true;
			}

			mRT.Text = Director.TexId.GetTextForToken(OverridableParams.TextToken);
			mRT.TextDirty = true;
		}
		protected override IBitmap2D GetBitmap()
		{
			// No text means no bitmap, so GetBitmap returns null.
			if (string.IsNullOrEmpty(mRT.Text))
				return null;

			IBitmapFont fnt = Director.Context.TextMgr.GetFont(TextManager.FontType.Display20O);
			IDrawableBitmap2D bmpText = fnt.CreateMultiLineTextBitmap(mRT.Text, (int)((float)Director.Context.GfxSys.Screen.Width * mMaxWidth), 200, ColorHDR.White, FontAlign.Left);

			// The bubble is at least 25 pixels wide plus 8 pixels of padding, and 34 pixels taller
			// than the text. A 100 by 40 text bitmap gives a 108 by 74 bubble.
			float minWidth = Math.Max(bmpText.Width, 25);
			IDrawableBitmap2D bmp = Director.Context.GfxSys.CreateDrawableBitmap((int)minWidth + 8, (int)bmpText.Height + 34);

			Rectangle2D<float> area = bmp.Area;
			// The bottom 30 pixels are kept for the tail, so the filled body covers only the rest.
			// In the 108 by 74 example, the body is 44 pixels high.
			area.Height -= 30;
						
			bmp.Clear();
			ColorHDR backCol = new ColorHDR(0f, 0f, 0f, 0.7f);
			bmp.DrawFilledRectangle(area, backCol);

			ColorHDR lineCol = new ColorHDR(0.9f, 0.9f, 0.9f, 0.7f);

			// The tail's base is a 20-pixel gap centred at three-fifths of the width. The bottom
			// outline is drawn on both sides of this gap, and the triangle narrows to the bottom
			// centre.
			float lineStart = (bmp.Width/5)*3 - 10;
			float lineEnd = (bmp.Width/5)*3 + 10;
			bmp.DrawLine(0, 0, bmp.Width, 0, lineCol);
			bmp.DrawLine(0, 0, 0, bmp.Height - 30, lineCol);
			bmp.DrawLine(bmp.Width - 1, 0, bmp.Width - 1, bmp.Height - 30, lineCol);

			bmp.DrawLine(0, bmp.Height-30, lineStart, bmp.Height - 30, lineCol);
			bmp.DrawLine(lineEnd, bmp.Height-30, bmp.Width, bmp.Height - 30, lineCol);			
			bmp.DrawFilledTriangle(lineStart, bmp.Height - 30, lineEnd, bmp.Height - 30, bmp.Width / 2, bmp.Height, backCol);
			bmp.DrawLine(new Position2D<float>(lineStart, bmp.Height - 30), new Position2D<float>(bmp.Width / 2, bmp.Height), lineCol);
			bmp.DrawLine(new Position2D<float>(lineEnd, bmp.Height - 30), new Position2D<float>(bmp.Width / 2, bmp.Height), lineCol);

			// The text is centred horizontally 2 pixels below the top. The text bitmap is disposed
			// after drawing, since only the composed bubble is returned.
			bmp.DrawSprite(bmpText, new Position2D<float>((bmp.Width / 2) - (bmpText.Width / 2), 2), new ColorHDR(1f,1f,1f,1f));
			
			bmpText.Dispose ();
			
			return bmp;
		}
		
		 // Release object we created
        protected override void ReleaseBitmap()
		{
            // Only the bitmap inside mBmp is disposed, and only when both it and mBmp exist.
            if (mBmp != null && mBmp.Bitmap != null)
            	mBmp.Bitmap.Dispose();			
		}
		
		protected override void _OnIsDone()
		{
			base._OnIsDone();
		}	
	}
}
