using System;

namespace ObneZa.Storyengine
{
	/// <summary>
	/// Tells the savegame slot to load or save
	/// </summary>
	public class LoadSaveEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only after construction; carries the slot picked in the list.
		/// </summary>
		private int mSlot;

		public int Slot
		{
			get { return mSlot; }
		}

		public LoadSaveEventArgs(int _slot)
		{
			mSlot = _slot;
		}
	}
}
