using System;
using System.Drawing;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
	/// <summary>
	/// A customizable text object.
	/// </summary>
	public class TextObject : ObjectBase, ITextObject
	{
		string mText;
		protected BitmapFont mFont;
		Position2D<float> mLastSize;
		string mOutText;
		FontAlign mAlign;
		ColorHDR mOutlineColor;

		/// <summary>
		/// Text to display in object.
		/// </summary>
		public string Text
		{
			get
			{
				return mText;
			}
			set
			{
				// A literal backslash-n in the incoming text becomes a real line break.
				mText = value.Replace("\\n","\n");
				Update();
			}
		}

		/// <summary>
		/// Font to use for object.
		/// </summary>
		public IBitmapFont Font
		{
			get
			{
				return mFont;
			}
			set
			{
				mFont = (BitmapFont)value;
				Update();
			}
		}

		/// <summary>
		/// Alignment of text.
		/// </summary>
		public FontAlign Align
		{
			get
			{
				return mAlign;
			}
			set
			{
				// This does not call Update. Alignment is applied only when the text is printed.
				mAlign = value;
			}
		}

		public ColorHDR OutlineColor
		{
			get
			{
				return mOutlineColor;
			}
			set
			{
				mOutlineColor = value;
			}
		}

		protected string OutText
		{
			get
			{
				return mOutText;
			}
		}


		public TextObject()
		{
			mText = string.Empty;
			mFont = null;
			mLastSize = new Position2D<float>();
			mAlign = FontAlign.None;
			mOutlineColor = ColorHDR.Black;
		}

		internal override void Render()
		{
			if (Manager == null) 
			{
				return;
			}

			// Only an exact TextObject draws here. Subclasses print their own text.
			if (GetType() == typeof(TextObject))
			{
				CheckSizeChange();

				if (mFont != null)
				{
					if (mAlign == FontAlign.None)
					{
						mFont.Print(AbsoluteArea.Position, mOutText, Color, OutlineColor);
					}
					else
					{
						mFont.PrintEx(AbsoluteArea, mOutText, Color, mAlign, OutlineColor);
					}
				}
			}
		}

		protected void CheckSizeChange()
		{
			// The text is re-split only when the size differs from the last split, so wrapping
			// follows resizes without redoing it every frame.
			if (Size != mLastSize)
			{
				mLastSize = Size;
				Update();
			}
		}


		/// <summary>
		/// mOutText is what gets printed. With a font it is wrapped to Size; without one it is the
		/// raw text.
		/// </summary>
		private void Update()
		{
			if (mFont != null)
			{
				// Used to cap outputted text - as well as add in the ability to split over multiple lines
				mOutText = mFont.SplitLines(mText, Size);
				mLastSize = Size;
			}
			else
			{
				mOutText = mText;
			}
		}
	}
}
