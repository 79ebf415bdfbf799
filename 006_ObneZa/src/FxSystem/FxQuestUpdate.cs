/*
 * Shows a quest text as a banner strip across the lower part of the screen, with the text animated
 * in and out. When queued, it ends at once if the text is empty. Otherwise it sets a timeout of 4,
 * adds a child effect with timeout 1 and creates the progress value. The first render builds the
 * bitmap, wraps it in a fading 2D prefab and binds two linear animations to the progress, and
 * every render then redraws the strip and the text into that bitmap. _OnQueued therefore has to
 * run before the first _Render, which relies on mTextProgress.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using ObneZa.Defines;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using static ObneZa.libfunc.TextManager;

namespace ObneZa.FxSystem
{
	[ Serializable ]
	public class FxQuestUpdate :  EffectParallelizer
	{
		// /////////////////////////////////////////////////////////////////////////////

		public enum Type
		{
			Start,
			Update,
			Solve
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////

		[ Serializable ]
		public class OverridableParamsQuestUpdate : OverridableParameters
		{
			// /////////////////////////////////////////////////////////////////////////////
			#region Properties
			// /////////////////////////////////////////////////////////////////////////////

			[Editor( "SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof( UITypeEditor ) )]
			public string Text
			{
				get { return mText; }
				set { mText = value; }
			}

			// /////////////////////////////////////////////////////////////////////////////
			#endregion Properties
			// /////////////////////////////////////////////////////////////////////////////


			// /////////////////////////////////////////////////////////////////////////////
			// Apply all values a given object requests
			// /////////////////////////////////////////////////////////////////////////////
			public override void ApplyData( OverridableParameters _ed )
			{
				base.ApplyData( _ed );

				if( !( _ed is OverridableParamsQuestUpdate ) )
				{
					return;
				}

				OverridableParamsQuestUpdate data = _ed as OverridableParamsQuestUpdate;

				// Only a non-empty text other than "not-set" replaces the current one.
				if( !string.IsNullOrEmpty( data.Text ) && data.Text != "not-set" )
				{
					Text = data.Text;
				}
			}

			// /////////////////////////////////////////////////////////////////////////////
			// Datafields
			// /////////////////////////////////////////////////////////////////////////////
			private string mText;
		};

		// /////////////////////////////////////////////////////////////////////////////
		// Datafields
		// /////////////////////////////////////////////////////////////////////////////

		AnimatableFloat mTextProgress;
		/// <summary>
		/// Start by default, or the value passed to the typed constructor.
		/// </summary>
		FxQuestUpdate.Type mType;
		IDrawableBitmap2D mBitmap;

		// /////////////////////////////////////////////////////////////////////////////
		// Construction
		// /////////////////////////////////////////////////////////////////////////////
		public FxQuestUpdate( FxQuestUpdate.Type _type )
			: this()
		{
			mType = _type;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// Default Construction
		// /////////////////////////////////////////////////////////////////////////////
		public FxQuestUpdate()
			: base()
		{
			mOverridableParams = new OverridableParamsQuestUpdate();

			// 8 is only the default, because _OnQueued changes it to 4 whenever there is text.
			TimeOut = 8.0f;
			mType = Type.Start;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[ XmlIgnore ]
		[ Browsable( false ) ]
		public OverridableParamsQuestUpdate OverridableParams
		{
			get { return (OverridableParamsQuestUpdate)mOverridableParams; }
			set { mOverridableParams = value; }
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		[Editor( "SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof( UITypeEditor ) )]
		public string Text
		{
			get { return OverridableParams.Text; }
			set { OverridableParams.Text = value; }
		}


		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		protected override void _OnQueued()
		{
			base._OnQueued();

			// Dont do anything if there is no text!
			string text = OverridableParams.Text;
			// Without text no child effects, animations or bitmap are created, and OnIsDone ends
			// the effect right away.
			if( string.IsNullOrEmpty( text ) )
			{
				OnIsDone();
				return;
			}

			TimeOut = 4f;

			Effect e = new Effect();
			e.TimeOut = 1.0f;
			AddEffect( e );

			// Starts at 0 and is driven later by the animations bound in the first _Render.
			mTextProgress = new AnimatableFloat( 0.0f );
		}


		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		bool mFirstRender = true;
		protected override void _Render( IGfxSys _gfx, RenderLayer _layer )
		{
			if( mFirstRender == true )
			{
				mFirstRender = false;

				// Created on the first render at screen width by 70 pixels, then reused and
				// redrawn on every later frame.
				mBitmap = Director.Context.GfxSys.CreateDrawableBitmap( (int)Director.Context.GfxSys.Screen.Width, 70 );


				FxBitmap2D fx;
				// Spans 0 to TimeOut, which is 4 here because _OnQueued set it. It is placed at
				// half the screen width and 80 percent of the screen height.
				fx = new FxBitmap2D( 0, TimeOut, mBitmap, Director.Context.GfxSys.Screen.Width / 2.0f, Director.Context.GfxSys.Screen.Height * 0.8f );

				FxPrefabGeneric2D FxP;
				FxP = new FxPrefabGeneric2D( fx );

				FxP.TimeOut = TimeOut;
				FxP.Alpha = 0.85f;
				FxP.FadeInLength = 0.4f;
				FxP.FadeOutLength = 0.4f;
				FxP.Position.Position = fx.Position;
				// The bitmap is disposed when the prefab reports done, so its lifetime follows the
				// prefab.
				FxP.DoneEvent += new IsDone( delegate( Effect e, bool b ) { mBitmap.Dispose(); } );

				AddEffect( FxP );

				FloatAnimLinear anim_in, anim_out;

				// With TimeOut 4 the arguments are 0.3 and 3. If those become PreDelay and
				// TimeOut, anim_out starts at 0.3 + 3 + 0.1 = 3.4 and lasts 0.4, taking the
				// progress from 1 back to 0 by 3.8.
				anim_in = new FloatAnimLinear( 0.3f, TimeOut * 0.75f, 1f );
				anim_out = new FloatAnimLinear( anim_in.PreDelay + anim_in.TimeOut + 0.1f, TimeOut * 0.1f, 1f, 0f );

				// Bind them to animatables
				anim_in.Target = mTextProgress;
				anim_out.Target = mTextProgress;

				AddEffect( anim_in );
				AddEffect( anim_out );
			}

			// The strip is redrawn from scratch each frame: it is cleared, filled black, then
			// given two-pixel borders at top and bottom, with the outer line brighter than the
			// inner one.
			mBitmap.Clear( new ColorHDR( 0, 0, 0, 1 ) );

			mBitmap.DrawFilledRectangle( mBitmap.Area, ColorHDR.Black );

			mBitmap.DrawLine( 0, 0, mBitmap.Width - 1, 0, new ColorHDR( 0.42f, 0.17f, 0.07f, 1f ) );
			mBitmap.DrawLine( 0, 1, mBitmap.Width - 1, 1, new ColorHDR( 0.32f, 0.11f, 0.04f, 1f ) );

			mBitmap.DrawLine( 0, mBitmap.Height - 2, mBitmap.Width - 1, mBitmap.Height - 2, new ColorHDR( 0.32f, 0.11f, 0.04f, 1f ) );
			mBitmap.DrawLine( 0, mBitmap.Height - 1, mBitmap.Width - 1, mBitmap.Height - 1, new ColorHDR( 0.42f, 0.17f, 0.07f, 1f ) );

			// The text is printed centred across the whole bitmap with mTextProgress.Value as the
			// last argument, so what is shown follows the animation.
			mBitmap.PrintFx( Director.Context.TextMgr.GetFont( FontType.Display20 ), 0, 0, mBitmap.Width, mBitmap.Height, OverridableParams.Text, ColorHDR.White, FontAlign.Center, ColorHDR.Black, mTextProgress.Value );

			base._Render( _gfx, _layer );
		}
	}
}
