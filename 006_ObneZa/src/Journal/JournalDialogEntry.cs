///\file JournalDialogEntry.cs

namespace ObneZa.Journal
{
	///\brief journal entry for a single dialog
	[System.Serializable]
	public class JournalDialogEntry
	{
		///<summary>
		/// Name of the source of the dialog (player or NPC).
		///</summary>
		public string Talker;

		///<summary>
		/// Actual dialog text.
		///</summary>
		public string Text;

		///<summary>
		/// Default constructor
		///</summary>
		internal JournalDialogEntry()
		{
		}

		///<summary> Constructor </summary>
		public JournalDialogEntry(string _talker, string _text)
		{
			// Values are stored exactly as given; neither a null talker nor null text is rejected.
			Talker = _talker;
			Text = _text;
		}
	}
}
