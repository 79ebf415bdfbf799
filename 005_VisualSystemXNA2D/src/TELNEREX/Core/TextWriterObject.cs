using System.Drawing;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
	/// <summary>
	/// A text writer object.
	/// </summary>
	public class TextWriterObject : TextObject, ITextWriterObject
	{
		int mWriteLength;
		float mNextCharTime;
		float mCharDelay;
		bool mActive;

		/// <summary>
		/// If text writer is currently not stopped.
		/// </summary>
		public bool Active
		{
			get
			{
				return mActive;
			}
			set
			{
				mActive = value;
			}
		}

		/// <summary>
		/// Additional time to use for writing text object.
		/// </summary>
		public float CharDelay
		{
			get
			{
				return mCharDelay;
			}
			set
			{
				mCharDelay = value;
			}
		}

		public TextWriterObject()
		{
			mWriteLength = 0;
			mNextCharTime = 0.0f;
			mCharDelay = 0.1f;
			mActive = false;
		}

		/// <summary>
		/// Text to use.
		/// </summary>
		new public string Text
		{
			get
			{
				return base.Text;
			}
			set
			{	
				base.Text = value;
				mWriteLength = 0;
			}
		}

		/// <summary>
		/// Text to use for display.
		/// </summary>
		public string ShownText
		{
			get
			{
				// Relies on mWriteLength staying within OutText.Length, which Process clamps and
				// the Text setter resets to 0.
				return OutText.Substring(0, mWriteLength);
			}
		}


		protected override void Process(float _deltaTime)
		{
			base.Process (_deltaTime);

			if (!mActive)
				return;

			// This is a countdown. Each expiry reveals at most one character, however large the
			// delta, and then restarts the timer at mCharDelay.
			mNextCharTime -= _deltaTime;
			if (mNextCharTime > 0.0f)
				return;
			mNextCharTime = mCharDelay;

			// Used to cap outputted text - as well as add in the ability to split over multiple lines
			CheckSizeChange();

			// This runs after CheckSizeChange, so the clamp uses the freshly wrapped text.
			mWriteLength++;
			if (mWriteLength > OutText.Length)
				mWriteLength = OutText.Length;

			// skip over an embedded command enclosed in '#'
			if ((mWriteLength > 0) && (OutText[mWriteLength-1] == '#'))
			{
				// When the newly shown character is '#', the writer looks for a closing '#' so a
				// command is never shown half-written. For "ab#p#" at length 3, test is 5,
				// OutText[4] is '#', and the writer jumps straight to 5.
				int 
					test = mWriteLength + 2;
				if ((OutText.Length >= test)&&(OutText[test-1] == '#'))
				{
					// a 'p' command pauses for 1.5 seconds (for lipsynch)
					if (OutText[test-2] == 'p')
						mNextCharTime = 1.5f;
					mWriteLength = test;
					return;
				}
					

				// The longer form has six characters between the '#' marks, so its closing '#'
				// sits at index mWriteLength + 6.
				test = mWriteLength + 7;
				if ((OutText.Length >= test)&&(OutText[test-1] == '#'))
				{
					mWriteLength = test;
					return;
				}
			}
		}

		internal override void Render()
		{
			if (Manager == null) 
			{
				return;
			}

			// Only an exact TextWriterObject prints the partial text.
			if (GetType() == typeof(TextWriterObject))
			{
				if(mFont != null)
				{
					if (Align == FontAlign.None)
					{
						mFont.Print(AbsoluteArea.Position, ShownText, Color, OutlineColor);
					}
					else
					{
						mFont.PrintEx(AbsoluteArea, ShownText, Color, Align, OutlineColor);
					}
				}
			}
		}

		/// <summary>
		/// Start writing text object.
		/// </summary>
		public void Start()
		{
			// Start begins again from the first character, while Resume keeps the current
			// position.
			mActive = true;
			mWriteLength = 0;
		}

		/// <summary>
		/// Resume writing text (if stopped from the state it was.)
		/// </summary>
		new public void Resume()
		{
			mActive = true;
		}

		/// <summary>
		/// Stop writing text.
		/// </summary>
		public void Reset()
		{
			mActive = false;
			mWriteLength = 0;
		}

		/// <summary>
		/// Stop writing text at current state.
		/// </summary>
		public void Stop()
		{
			mActive = false;
		}

	}
}
