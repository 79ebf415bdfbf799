using System;
using System.Collections.Generic;
//
using System.IO;
using System.Xml;
using Phase.NET.Base;

namespace ObneZa.libfunc
{
	/// <summary>
	/// Maps tokens to display text. Each token is unique, and '{token}' references are resolved on
	/// every lookup, not at insert.
	/// </summary>
	public class TextIDManager
	{
        private Dictionary<string, string> mTextTokenList = null;

		public TextIDManager()
		{
            mTextTokenList = new Dictionary<string, string>();
		}

        public void Startup()
        {
        }

        public void Shutdown()
        {
            mTextTokenList.Clear();
        }

		public void InsertText(string _token, string _text)
		{
            // A duplicate throws instead of overwriting the existing text.
            if (CheckTokenPresent(_token)) {
                throw new Exception("Token exists: (>>" + _token + "<<) Text: (>>" + _text + "<<)");
            }

			mTextTokenList.Add(_token, _text);
		}

		public bool CheckTokenPresent(string _token)
		{
			return mTextTokenList.ContainsKey(_token);
		}

		// get text for token
		public string GetTextForToken(string _token)
		{
			// A null, empty or unknown token returns the placeholder "(BROT)" rather than
			// throwing, so the bad reference shows up in the text.
			if (String.IsNullOrEmpty(_token))
			{
				BLLog.Warning("Empty token requested");
				return "(BROT)";
			}

			string tmp;

			if (!mTextTokenList.TryGetValue(_token, out tmp))
			{
				BLLog.Warning("Text for Token not found: (>>" + _token + "<<)");
				return "(BROT)";
			}

			// Replace ascii letter + backslash by 1 unicode symbol
			tmp = tmp.Replace("\\n", "\n");

			// Replace tokens inside the text
			tmp = ReplaceTokens(tmp);

			return tmp;
		}

		/// <summary>
		/// Replaces tokens inside text surrounded by '{' and '}' with other token strings.
		/// Example:
		///   "Text with {inner_token_if_any} string."
		///   with "inner_token_if_any" => "other text snippet"
		/// is converted to:
		///   "Text with other text snippet string."
		/// </summary>
		/// <param name="_text">String containing token(s).</param>
		/// <returns>String with token(s) resolved to actual text.</returns>
		private string ReplaceTokens(string _text)
		{
			System.Text.StringBuilder textReplaced = new System.Text.StringBuilder();
			int startpos = _text.IndexOf('{');

			if (startpos == -1)
			{
				return _text; // no tokens inside this string
			}

			// Starting at -1 makes the first copy begin at index 0: for "ab{x}c", startpos 2
			// copies Substring(0, 2) = "ab".
			int endpos = -1;

			while (startpos != -1)
			{
				// everything from our endpos to now is normal string. Copy this.
				try {
					textReplaced.Append(_text.Substring(endpos + 1, (startpos - endpos - 1)));
				}
				catch {
					// who cares...
				}

				// get the end, do _not_ continue searching behind this point
				endpos = _text.IndexOf('}', startpos);

				// An unclosed '{' appends the marker and stops. The text after it is dropped,
				// because the tail copy below is skipped when endpos is -1: "a{b" gives
				// "a{!!!MALFORMED!!!}".
				if (endpos == -1)
				{
					textReplaced.Append("{!!!MALFORMED!!!}");
					
					break;
				}

				// now get current replacement token, determine character count between
				string tmpToken;

				try {
					// "{}" yields an empty token, which resolves to "(BROT)".
					tmpToken = _text.Substring(startpos + 1, (endpos - startpos - 1));
				}
				catch {
					// who cares...
					tmpToken = string.Empty;
				}

				// perform substitution
				textReplaced.Append(GetTextForToken(tmpToken));

				// step to next '{'
				startpos = _text.IndexOf('{', endpos);
			}

			// process the bit behind last 'endpos'
			if (endpos != -1)
			{
				try {
					// When '}' is the last character, Substring(endpos + 1) returns "": for
					// "a{x}", Substring(4) is empty.
					textReplaced.Append(_text.Substring(endpos + 1));
				}
				catch {
					// whatever...
				}
			}

			// done. return results.
			return textReplaced.ToString();
		}

		// text serialize/deserialize
		// load text list from xml...
		public List<TextIDBaseObject> LoadTextIDBaseListFromXMLFile(string _filename)
		{
			// A null or empty name returns null. InitFromTokenFile logs that as an error and
			// inserts nothing.
			if (_filename == null || _filename == "")
			{
				BLLog.Warning("TextIDSystem.LoadXMLFile: Empty filename !");
				return null;
			}

			List<TextIDBaseObject> tmpTextIDTable;
			XmlReaderSettings settings = new XmlReaderSettings();

			XmlReader reader = XmlReader.Create(_filename, settings);

			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(
				typeof(List<TextIDBaseObject>));

			tmpTextIDTable = (List<TextIDBaseObject>) serializer.Deserialize(reader);

			reader.Close();

			return tmpTextIDTable;
		}

		public void InitFromTokenFile(string _filename)
		{
			List <TextIDBaseObject> tmpTextIDTable;

			tmpTextIDTable = LoadTextIDBaseListFromXMLFile(_filename);

			if (tmpTextIDTable == null)
			{
				BLLog.Error("TextIDManager.LoadTokenFile: Text list is empty. File: <" + _filename + ">");
				return;
			}

			InitFromTextIDBaseList(tmpTextIDTable);
		}

		public void InitFromTextIDBaseList(List<TextIDBaseObject> _textidlist)
		{
			// Entries are inserted in list order. A duplicate tag throws part-way, leaving the
			// earlier entries in the table.
			foreach (TextIDBaseObject actTextIDItem in _textidlist)
			{
				InsertText(actTextIDItem.mTag, actTextIDItem.mText);
			}
		}
	} // class
} // namespace
