using System;

namespace ObneZa.AdvObjects {
	/// <summary>
	/// The dialog an AdvObjectLiving plays when spoken to, and the result script run after the dialog
	/// </summary>
	[Serializable()]
	public class PlayDialogInfo {
		public bool mPlayDialogActive;
		public string mDialogScriptResourceName;
		public string mAfterDialogResultScriptToken;

		/// <summary>
		/// Defaults to no dialog: inactive, with both names null.
		/// </summary>
		public PlayDialogInfo() {
			mPlayDialogActive = false;
			mDialogScriptResourceName = null;
			mAfterDialogResultScriptToken = null;
		}

		/// <summary>
		/// Flat copy. The strings are immutable, so sharing them needs no deeper copy.
		/// </summary>
		public PlayDialogInfo(PlayDialogInfo _obj) {
			mPlayDialogActive = _obj.mPlayDialogActive;
			mDialogScriptResourceName = _obj.mDialogScriptResourceName;
			mAfterDialogResultScriptToken = _obj.mAfterDialogResultScriptToken;
		}
	}
}
