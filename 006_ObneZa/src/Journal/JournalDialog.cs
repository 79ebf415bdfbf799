#region Using

using System;
using System.Collections.Generic;

using Phase.NET.Base;

#endregion

namespace ObneZa.Journal
{
	//*****************************************************************************************************
	/// <summary>
	/// Class for saving NPC Dialogs in savegames. An NPC object can have more than one dialog.
	/// </summary>	
	[Serializable]
	public class JournalDialog
	{
		#region VARIABLES

		/// <summary>
		/// name of the dialog in the context of the savegame (normally NPC NAME)
		/// </summary>
		public string DialogName;

		/// <summary>
		/// the loca this dialog message belongs to
		/// </summary>
		public string LocaName;

		/// <summary>
		/// a dialog can have more than one dialog entry...
		/// </summary>
		public List<JournalDialogEntry> Entries;

		#endregion

		#region INIT

		/// <summary>
		/// Inits the object. Just invoked by serializer.
		/// </summary>
		internal JournalDialog()
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Object initer 
		/// </summary>
		/// <param name="_dialogName">name of the dialog in sav game</param>
		/// <param name="_locaName">token of the loca, which holds the text for this dial in savefile</param>
		public JournalDialog(string _dialogName, string _locaName)
		{
			// Only this constructor creates the entry list; the parameterless one used by the
			// serializer leaves Entries null until data fills it.
			DialogName = _dialogName;
			LocaName = _locaName;
			// A new dialog starts with zero entries; entries are added to this list afterwards.
			Entries = new List<JournalDialogEntry>();
		}

		#endregion

		#region DEVBUG

		#endregion
	}
}
