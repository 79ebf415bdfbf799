using System;

namespace ObneZa.Storyengine
{
	using System.IO;
	using System.Collections.Generic;
	using System.Text;
	using ObneZa.libfunc;
	using ObneZa.res;

	/// <summary>
	/// A list of sentences. A story consists of multiple sentences, some of them with graphics.
	/// </summary>
	public class SentenceList
	{
		TextIDManager mTextMgr;
		protected Dictionary<string, Sentence> mParts;
		private Sentence mFirstPart;
		private Sentence mLastPart;
		private uint mAutonumber;
		protected float mLastSpeed = 1f;
		protected Sentence mCurSeq;
		protected Sentence mCurPart;
		protected bool mPlaying;
		private char[] mDelim = new char[] {' ', '\t'};
		protected bool mJustStartedPart = true;
		protected float mPlaySpeed = 10f;

		public Sentence CurrentSequence
		{
			get
			{
				// This is the part being played. mCurSeq is only the cursor used while loading.
				return mCurPart;
			}
		}

		public Sentence[] Sentences
		{
			get
			{
				// A copy. Dictionary enumeration order is unspecified, so this need not match
				// story order.
				Sentence[] l = new Sentence[mParts.Count];
				mParts.Values.CopyTo(l, 0);
				return l;
			}
		}

		/// <summary>
		/// spawns an empty SentenceList
		/// </summary>
		/// <param name="_textMgr">the TextIDManager which will handle requests to resolve token names into text</param>
		public SentenceList(TextIDManager _textMgr)
		{
			mTextMgr = _textMgr;
			mParts = new Dictionary<string, Sentence>();
			mLastPart = null;
			mFirstPart = null;
			mCurPart = null;
		}

		/// <summary>
		/// Clears the sentence list of contents.
		/// </summary>
		public void Clear()
		{
			mParts.Clear();
			mLastPart = null;
			mFirstPart = null;
			// mAutonumber, mCurSeq and mLastSpeed survive Clear, so auto ids keep counting across
			// loads.
			mCurPart = null;
		}

		/// <summary>
		/// Adds a new sentence to the list.
		/// </summary>
		/// <param name="_id">the id with which to identify the sentence.</param>
		public Sentence AddPart(string _id)
		{
			// Empty ids become AUTO_GENERATED_0, _1, and so on. A duplicate id makes
			// Dictionary.Add throw before anything is linked, so the list is unchanged.
			if (_id == string.Empty)
			{
				_id = "AUTO_GENERATED_" + mAutonumber;
				mAutonumber++;
			}
			Sentence p = new Sentence(_id);
			mParts.Add(_id, p);
			if (mLastPart != null)
				mLastPart.SetNextPart(_id);
			mLastPart = p;
			if (mFirstPart == null)
				mFirstPart = p;
			return p;
		}

		/// <summary>
		/// Gets the first Sentence of the list (to start with).
		/// </summary>
		public Sentence GetFirstPart()
		{
			return mFirstPart;
		}

		/// <summary>
		/// Gets a certain sentence by it's id.
		/// </summary>
		/// <param name="_id">id of the sentence to be retrieved</param>
		public Sentence GetPart(string _id)
		{
			Sentence result = null;
			mParts.TryGetValue(_id, out result);
			return result;
		}

		/// <summary>
		/// Loads a file GUI Storyboard.
		/// </summary>
		/// <param name="_filename">filename of the GUI Storyboard</param>
		/// <returns>returns true if this was a valid GUI Storyboard and the file could be found, false otherwise</returns>
		public bool Load(string _filename)
		{
			// False only for a missing file. Any file that exists gives true, even with no valid
			// commands.
			if (!File.Exists(_filename))
				return false;

			StreamReader str;

			byte[] l_data = File.ReadAllBytes(_filename);

			Stream l_reader = ResourceManager.GetStreamReader(l_data);

			// Cleared only after the file has been read into memory.
			Clear();
			str = new StreamReader(l_reader, Encoding.UTF8);

			string line;
			while ((line = str.ReadLine()) != null)
			{
				// First word is the command and the rest of the line the parameter, e.g. "text
				// Hello world" gives ["text", "Hello world"].
				string[] sp = ParamSplit(line, 1, true);
				string cmd = sp.Length > 0 ? sp[0] : string.Empty;
				string param = sp.Length > 1 ? sp[1] : string.Empty;

				// Blank lines and lines starting with # are skipped.
				if (cmd != string.Empty && !cmd.StartsWith("#"))
					ParseCommand(cmd, param);
			}

			return true;
		}

		/// <summary>
		/// parses the commands of a given command for the gui storyboard loader
		/// </summary>
		/// <param name="_cmd">have a guess</param>
		/// <param name="_parm">the parameters to the command</param>
		protected void ParseCommand(string _cmd, string _parm)
		{
			string[] args;
			float sec;

			// Commands are case-insensitive and unknown ones are ignored. All but "sequence" are
			// dropped until a sequence exists.
			switch (_cmd.ToLower())
			{
				case "sequence":
					args = ParamSplit(_parm, 1, false);
					if (args.Length > 0)
						mCurSeq = AddPart(args[0]);
					else
						mCurSeq = AddPart(string.Empty);

					// A new sequence inherits the last speed read, or 1 if none.
					mCurSeq.Speed = mLastSpeed;
					break;
				case "gfx":
					if (mCurSeq == null)
						break;
					args = ParamSplit(_parm, 1, false);
					if (args.Length > 0)
						mCurSeq.GfxName = args[0];
					break;
				case "charname":
					if (mCurSeq == null)
						break;
					if (_parm != string.Empty)
						mCurSeq.CharName = mTextMgr.GetTextForToken(_parm);
					break;
				case "speed":
					if (mCurSeq == null)
						break;
					args = ParamSplit(_parm, 1, false);
					if (args.Length > 0)
					{
						try
						{
							// Invariant culture so "0.5" reads alike on every locale. Unparsable
							// values fall back to 1.
							sec = float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							sec = 1f;
						}
						mCurSeq.Speed = sec;
						mLastSpeed = sec;
					}
					break;
				case "gfxalign":
					if (mCurSeq == null)
						break;
					args = ParamSplit(_parm, 1, false);
					if (args.Length > 0)
					{
						// Anything but left or right becomes Center. None is never set here.
						if (args[0].ToLower() == "left")
							mCurSeq.GfxAlign = eStoryAlign.Left;
						else if (args[0].ToLower() == "right")
							mCurSeq.GfxAlign = eStoryAlign.Right;
						else 
							mCurSeq.GfxAlign = eStoryAlign.Center;
					}
					break;
				case "text":
					if (mCurSeq == null)
						break;
					// The first text line is resolved as a token; later lines are appended
					// verbatim after a space.
					if (mCurSeq.Text == string.Empty)
						mCurSeq.Text = mTextMgr.GetTextForToken(_parm);
					else
						mCurSeq.Text += " " + _parm;
					break;
			}
		}

		/// <summary>
		/// splits up the commandline of the GUI storyboard according to the given requirements 
		/// </summary>
		/// <param name="_param">line of text, commandline</param>
		/// <param name="_maxcount">maximum number of distinct argument splits to be performed</param>
		/// <param name="_addremains">should the rest of the string 'behind' the last argument be treated as another argument?</param>
		/// <returns>the array of split arguments</returns>
		protected string[] ParamSplit(string _param, int _maxcount, bool _addremains)
		{
			// E.g. ("a  b c", 1, true) gives ["a", "b c"] and with false gives ["a"]. Empty or
			// blank input gives an empty array.
			string t = _param.Trim(mDelim);
			string[] args;

			Queue<string> l_args = new Queue<string>();
			while (_maxcount > 0)
			{
				args = t.Split(mDelim, 2);
				if (args[0] != string.Empty)
					l_args.Enqueue(args[0]);

				if (args.Length < 2)
				{
					t = string.Empty;
					break;
				}
				t = args[1].TrimStart(mDelim);
				_maxcount--;
			}
			if (t != string.Empty && _addremains)
				l_args.Enqueue(t);

			args = new string[l_args.Count];
			int pos = 0;
			foreach (string s in l_args)
				args[pos++] = s;

			return args;
		}

		public void ProcessTick(float _timeDelta)
		{
			if (mCurPart != null && mPlaying)
				mCurPart.Step(_timeDelta * mPlaySpeed);
		}

		public void StartPlay()
		{
			mPlaying = true;
			mJustStartedPart = true;
			// Restarts from the first sentence; StopPlay does the same without playing. Pause and
			// Resume keep the position.
			mCurPart = GetFirstPart();
			if (mCurPart != null)
				mCurPart.Rewind();
		}

		public void StopPlay()
		{
			mPlaying = false;
			mJustStartedPart = true;
			mCurPart = GetFirstPart();
			if (mCurPart != null)
				mCurPart.Rewind();
		}

		public void PausePlay()
		{
			mPlaying = false;
			mJustStartedPart = true;
		}

		public void ResumePlay()
		{
			mPlaying = true;
			mJustStartedPart = true;
		}

		/// <summary>
		/// skips through the current part of the sentence list, and immediately switches to the next one if it's through.
		/// </summary>
		public void SkipPlay()
		{
			if (mCurPart == null)
				return;
			// Two-stage skip: a running sentence is stepped by 1e8 at once, and only one already
			// at its end moves on to its NextID.
			if (!mCurPart.IsAtEnd())
			{
				mCurPart.Step(1e8f);
			}
			else
			{
				mCurPart = GetPart(mCurPart.NextID);
				if (mCurPart != null)
					mCurPart.Rewind();
				mJustStartedPart = true;

			}
		}
	}
}
