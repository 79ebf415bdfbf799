namespace ObneZa.Storyengine
{
	/// <summary>
	/// A sentence is the most atomic part of a story. Sentences come with their own speed, text parts and graphics to display.
	/// </summary>
	public class Sentence
	{
		/// <summary>
		/// gets the id of this sentence
		/// </summary>
		public string ID
		{
			get
			{
				return mID;
			}
		}

		/// <summary>
		/// gets the id of the next sentence
		/// </summary>
		public string NextID
		{
			get
			{
				return mNextID;
			}
		}
		protected string mID;
		protected string mNextID;
		public string GfxName = string.Empty;
		public eStoryAlign GfxAlign = eStoryAlign.Center;
		public string CharName = string.Empty;
		public string Text = string.Empty;
		public float Speed = 1.0f;
		protected float mTextPos;

		/// <summary>
		/// Create a sentence
		/// </summary>
		/// <param name="_id">id with which to identigy the new sentence</param>
		public Sentence(string _id)
		{
			this.mID = _id;
			this.mNextID = string.Empty;
		}

		public void SetNextPart(string _nextid)
		{
			this.mNextID = _nextid;
		}

		/// <summary>
		/// Set the current position of the sentence player back to the beginning
		/// </summary>
		public void Rewind()
		{
			mTextPos = 0;
		}

		/// <summary>
		/// Advance the sentence player one tick through the list (according to speed settings)
		/// </summary>
		/// <param name="_amount">the amount of time elapsed</param>
		public void Step(float _amount)
		{
			// Speed is written back floored at 0.05, so any positive elapsed time always moves the
			// text on.
			if (Speed < 0.05f) Speed = 0.05f;
			mTextPos += (_amount * Speed);

			int pos = (int)mTextPos;
			// When the position lands just after a '#', a non-'#' next moves it 7 further and a
			// second '#' moves it one further; the bounds keep both indexes inside Text.
			if (pos > 0 && pos < Text.Length - 1 && Text[pos-1] == '#')
			{
				if (Text[pos] != '#')
					mTextPos += 7;
				else
					mTextPos++;
			}
			// Clamping to 0..Text.Length keeps GetTextPart's Substring in range, even for negative
			// elapsed time.
			if (mTextPos < 0) mTextPos = 0;
			if (mTextPos > Text.Length)
				mTextPos = Text.Length;
		}

		/// <summary>
		/// Retrieve the part of the sentence text which is supposed to be shown at the moment
		/// </summary>
		public string GetTextPart()
		{
			// The fraction is dropped, so position 3.9 shows 3 characters.
			return Text.Substring(0, (int)mTextPos);
		}

		/// <summary>
		/// Test, whether the current sentence is through
		/// </summary>
		public bool IsAtEnd()
		{
			return (mTextPos >= Text.Length);
		}
	}
}
