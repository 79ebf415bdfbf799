using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Xml.Serialization;
using Phase.NET.Modules;
using ObneZa;
using ObneZa.Defines;
using ObneZa.FxSystem;
using ObneZa.Interfaces;
using ObneZa.libfunc;

using Phase.NET.GfxBase;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// shows a Title for a movie with up to two slightly different 32pix lines that vanishes
	/// after some time
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	
				
	[Serializable]
	public class FxChapterTitle : EffectParallelizer
	{

		/* ********************************** oo proeprties *********************************** */
		#region Properties

		/// <summary>
		/// gets/sets the overridable Paramas 
		/// </summary>
		[XmlIgnore]
		[Browsable( false )]
		public
		new OverridableParamsChapterTitle OverridableParams
		{
			// The cast relies on the constructor having stored an OverridableParamsChapterTitle.
			get {return (OverridableParamsChapterTitle)mOverridableParams;}
			set {mOverridableParams = value;}
		}


		/// <summary>
		/// gets/sets the text token to use for this effect
		/// </summary>
		[Editor( "SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof(System.Drawing.Design.UITypeEditor) )]
		public
		string TextToken
		{
			get{return OverridableParams.TextToken;}
			set{OverridableParams.TextToken = value;}
		}


		#endregion // Properties
		
		/* ********************************* oo constructors ********************************** */
		#region Constructors
		
		/// <summary>
		/// default constructor
		/// </summary>
		/// <returns>nothing</returns>
		public
		FxChapterTitle()
		{
			OverridableParams = new OverridableParamsChapterTitle();
			// Default total duration is 8 seconds. Each line's timing is derived from it.
			TimeOut = 8;
		}
		
		#endregion // Constructors
		

		/// <summary>
		///  gets called if the Fx has been given to the Film to play, before actually start playing
		/// </summary>
		protected
		override
		void _OnQueued()
		{
			base._OnQueued();
			
			// If the text is empty or the token is unknown, the effect finishes at once without
			// adding any line.
			string text = Director.TexId.GetTextForToken(OverridableParams.TextToken);
			if (string.IsNullOrEmpty(text))
			{
				OnIsDone();
				return;
			}
			string[] lines = text.Split('\n');
			if (lines.Length == 0)
			{
				return;
			}
			// Only the first line is decorated, as "- title - ".
			lines[0] = "- " + lines[0] + " - ";

			// The first line is placed at half the screen width and a third of the screen height.
			// On 1024x768 that is (512, 256).
			int x = (int)((IBitmap2D)Director.Context.GfxSys.Screen).Width / 2;
			int y = (int)((IBitmap2D)Director.Context.GfxSys.Screen).Height / 3;
			
			float preDelay = 0;
			int i = 0;
			foreach (string line in lines)
			{
				FxText2D fxText = new FxText2D();
				fxText.Text = line;
				fxText.Position = new Position2D<float>(x, y);
				fxText.CoordMode = ObneZa.Defines.CoordMode.Absolute;
				// Each line starts one second after the previous one and all lines end together.
				// Line i gets PreDelay i and TimeOut 8 - i.
				fxText.TimeOut = TimeOut - preDelay;
				fxText.PreDelay = preDelay;
				fxText.DeletedOn = DeletedOn.StateChange;

				// The first line uses the larger font, and every following line uses the smaller
				// one.
				if (i == 0)
				{
					fxText.Font = TextManager.FontType.Display32O;
				}
				else
				{
					fxText.Font = TextManager.FontType.Display26O;
				}
				fxText.AddAlphaAnimator(0, 1.2f, 0, 1);
				fxText.AddAlphaAnimator(fxText.TimeOut - 1.2f, 1.2f, 1, 0);
				this.AddEffect(fxText);

				++i;
				++preDelay;
				// The next line moves down by the line height of the font just used.
				y += Director.Context.TextMgr.GetFont(fxText.Font).LineHeight;
			}

			// The jingle is optional and is added only if the store contains it.
			Effect jingle = Director.Store.GetEffect("SoundFX_ChapterTitleJingle");
			if (jingle != null)
			{
				AddEffect(jingle);
			}
		}


		/// <summary>
		/// overridable params for this class
		/// </summary>
		[Serializable]
		public
		new
		class OverridableParamsChapterTitle : OverridableParameters
		{
			
			/* ********************************** oo proeprties *********************************** */
			#region Properties




			/// <summary>
			/// gets/sets the text token to use for this effect
			/// </summary>
			[Editor( "SharedControls.PropGridSupport.TextIdEditor, SharedControls", typeof(System.Drawing.Design.UITypeEditor) )]
			public
			string TextToken
			{
				get{return mTextToken;}
				set{mTextToken = value;}
			}

			#endregion // Properties
			

			/// <summary>
			/// <para>Copy callback</para>
			/// <para>Copy all overridable parameter which differ from default.</para>
			/// </summary>
			/// <param name="_ed">the parameters to copy from</param>
			public
			override
			void ApplyData(Effect.OverridableParameters _ed)
			{
				
				base.ApplyData(_ed);

				if (!(_ed is OverridableParamsChapterTitle))
				{
					return;
				}
				OverridableParamsChapterTitle ed = _ed as OverridableParamsChapterTitle;

				if (!string.IsNullOrEmpty(ed.TextToken) && ed.TextToken != "not-set")
				{
					TextToken= ed.TextToken;
				}
			}

			/* ********************************* oo variables ********************************** */
			#region Variables
			private string mTextToken;
			#endregion // Variables
				
		}

	}
}
