/*
 * Holds the text shown for a game object: a long description for a big text window, a flag saying
 * whether that window has text, and a short name for the item's inventory frame. Init stores the
 * short name and passes the description through SetDescriptionBigWindow, which keeps the text and
 * the flag in step. The copy constructor and CopyMe copy all three fields one by one.
 * DEBUG_DumpObject writes all three fields to a log.
 */
#region USING


using Phase.NET.Base;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

#endregion

namespace ObneZa.AdvSys
{
	//*****************************************************************************************************
	/// <summary>
	/// contains informations about objecs, i.e. item description (long and short), names et cetera
	/// </summary>
	public class ObjectInformation
	{
		//---------------------------------------------------------------
		#region VARIABLES

		/// <summary>
		/// big textwindow with description
		/// </summary>
		private string mDescriptionBigWindow;
		public bool mDescriptionBigWindowActive;
		/// <summary>
		/// Setting the text through this property leaves mDescriptionBigWindowActive unchanged;
		/// only SetDescriptionBigWindow updates both together.
		/// </summary>
		public string DescriptionBigWindow
		{
			get { return mDescriptionBigWindow; }
			set { mDescriptionBigWindow = value; }
		}

		/// <summary>
		/// small text shown within inventory frame of the item
		/// </summary>
		public string mShortNameText;

		#endregion

		//---------------------------------------------------------------
		#region INIT

		//==================================================================
		public ObjectInformation()
		{
			// A fresh object holds the text "not-set" but reports the window as inactive, so the
			// flag, not the text, decides whether a description exists.
			mDescriptionBigWindow = "not-set";
			mDescriptionBigWindowActive = false;
			mShortNameText = null;
		}

		//==================================================================
		public ObjectInformation(ObjectInformation _obj)
		{
			mDescriptionBigWindow = _obj.mDescriptionBigWindow;
			mDescriptionBigWindowActive = _obj.mDescriptionBigWindowActive;
			mShortNameText = _obj.mShortNameText;
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// copies the object
		/// </summary>
		public virtual ObjectInformation CopyMe()
		{
			// Because the method is virtual, a derived class may override it to return a copy of
			// its own type.
			return (new ObjectInformation(this));
		}

		//---------------------------------------------------------------
		public void Init(string _desctxt, string _shorttext)
		{
			mShortNameText = _shorttext;
			// The description goes through SetDescriptionBigWindow so that the flag follows it:
			// Init(null, "key") leaves the text null and the flag false, while any non-null text
			// sets the flag true.
			SetDescriptionBigWindow(_desctxt);
		}

		//-------------------------------------------------------------------
		public void SetDescriptionBigWindow(string _desctxt)
		{
			// Only null switches the window off; every other string switches it on.
			if (_desctxt == null)
			{
				mDescriptionBigWindow = null;
				mDescriptionBigWindowActive = false;
				return;
			}

			mDescriptionBigWindow = _desctxt;
			mDescriptionBigWindowActive = true;
		}

		#endregion

		//---------------------------------------------------------------
		#region DEBUG

		//-------------------------------------------------------------------
		/// <summary>
		/// debug printout
		/// </summary>
		public virtual void DEBUG_DumpObject(BLLog _parselog)
		{
			// A null description or short name prints as nothing between the angle brackets,
			// because string concatenation treats null as empty.
			_parselog.LogInfo("Description big window: <" + mDescriptionBigWindow + ">");
			_parselog.LogInfo("Big window active: <" + mDescriptionBigWindowActive + ">");

			_parselog.LogInfo("Short name: <" + mShortNameText + ">");
		}

		#endregion
	}
}
