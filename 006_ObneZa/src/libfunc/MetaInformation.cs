using System;

using Phase.NET.Base;
using Phase.NET.Modules;

/// **********************************************************************************************************
///  Wanderers Amazing Ignorant Quest
/// 
/// *********** MetaInformation.cs
/// 
/// Implementation of various meta objects.
/// 
/// Version <1.0.53>
/// **********************************************************************************************************/

namespace ObneZa.libfunc
{
	/// <summary>
	/// Meta information object for use by all possible purposes.
	/// </summary>
	public class MetaInformation
	{
		#region **************** variables

		/// <summary>
		/// This will be showed to describe this entity in detail 
		/// </summary>
		public string mCommentText;

		/// <summary>
		/// Specific human understandable name of the place where this goes to (like "Black Tail Ship")
		/// </summary>
		public string LeadingToPlace { get; set; }

		/// <summary>
		/// Specific human understandable name of the connected object (like "Trap Door")
		/// </summary>
		public string ConnectedObject { get; set; }
		
		/// <summary>
		/// Used to flag a required change as already done
		/// </summary>
		public bool mChangedFlag;

		/// <summary>
		/// Control flag, does we need to notice the player
		/// </summary>
		public bool mNoticeFlag;
		
		/// <summary>
		/// Reference to a picture, like portraits
		/// </summary>
		public string mPictureReference;
		
		/// <summary>
		/// Section identificator (SectionID from scripts) for general purposes
		/// </summary>
		public int SectionID;

		/// <summary>
		/// Number that can be set arbitrarily
		/// </summary>
		public int mReferenceNumber;
		
		#endregion
		
		#region **************** manipulation methods

		/// <summary>
		/// Base constructor
		/// </summary>
		public MetaInformation()
		{
			// InitMember is virtual, so a subclass override runs from here before the subclass
			// constructor body has run.
			InitMember();
		}

		/// <summary>
		/// Initializes all values, may also be used to reset things
		/// </summary>
		public virtual void InitMember()
		{
			mCommentText = "";
			mChangedFlag = false;
			mNoticeFlag = false;
			mPictureReference = "";
			LeadingToPlace = "";
			ConnectedObject = "";
			SectionID = 0;
			mReferenceNumber = 0;
		}
		
		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="_obj"></param>
		public MetaInformation(MetaInformation _obj)
		{
			// A null source gives an object with the same defaults as the base constructor instead
			// of throwing.
			if (_obj == null)
			{
				InitMember();
				return;
			}

			// Strings are immutable, so sharing the references behaves like a copy.
			mCommentText = _obj.mCommentText;
			mChangedFlag = _obj.mChangedFlag;
			mNoticeFlag = _obj.mNoticeFlag;
			mPictureReference = _obj.mPictureReference;
			LeadingToPlace = _obj.LeadingToPlace;
			ConnectedObject = _obj.ConnectedObject;
			SectionID = _obj.SectionID;
			mReferenceNumber = _obj.mReferenceNumber;
		}

		/// <summary>
		/// Copy method.
		/// </summary>
		/// <returns></returns>
		public virtual MetaInformation CopyMe()
		{
			// This always creates a plain MetaInformation, so a subclass that does not override
			// CopyMe is copied down to the base type.
			return new MetaInformation(this);
		}

		/// <summary>
		/// Creates a data object of this.
		/// </summary>
		/// <param name="_mastertimer">Actual game timer</param>
		/// <returns>Object owned by caller</returns>
		public MetaInformationData CreateDataObject(Timer _mastertimer)
		{
			// The returned object is new, and no reference to it is kept here.
			MetaInformationData _dataobj = new MetaInformationData();
			WriteDataObject(_mastertimer, _dataobj);
			return _dataobj;
		}

		/// <summary>
		/// Stores this to data object, overwrites it
		/// </summary>
		/// <param name="_mastertimer"></param>
		/// <param name="_dataobj"></param>
		public void WriteDataObject(Timer _mastertimer, MetaInformationData _dataobj)
		{
			// Every field is overwritten, so a reused data object keeps nothing from an earlier
			// write. _mastertimer is not read, so null is accepted.
			_dataobj.mCommentText = mCommentText;
			_dataobj.mChangedFlag = mChangedFlag;
			_dataobj.mNoticeFlag = mNoticeFlag;
			_dataobj.mPictureReference = mPictureReference;
			_dataobj.LeadingToPlace = LeadingToPlace;
			_dataobj.ConnectedObject = ConnectedObject;
			_dataobj.SectionID = SectionID;
			_dataobj.mReferenceNumber = mReferenceNumber;
		}

		/// <summary>
		/// Recreates this from data object
		/// </summary>
		/// <param name="_mastertimer"></param>
		/// <param name="_dataobj"></param>
		public void RelocateFromDataObject(Timer _mastertimer, MetaInformationData _dataobj)
		{
			// This mirrors WriteDataObject field for field. A new field has to be added here, in
			// WriteDataObject, in InitMember and in both copy paths.
			mCommentText = _dataobj.mCommentText;
			mChangedFlag = _dataobj.mChangedFlag;
			mNoticeFlag = _dataobj.mNoticeFlag;
			mPictureReference = _dataobj.mPictureReference;
			LeadingToPlace = _dataobj.LeadingToPlace;
			ConnectedObject = _dataobj.ConnectedObject;
			SectionID = _dataobj.SectionID;
			mReferenceNumber = _dataobj.mReferenceNumber;
		}

		#endregion
	}
	
	/// <summary>
	/// Object handling storeable MetaInformation data only
	/// </summary>
	[Serializable()]
	public class MetaInformationData
	{
		/// <summary>
		/// See MetaInformation
		/// </summary>
		public string mCommentText;

		/// <summary>
		/// Specific human understandable name of the place where this goes to (like "Black Tail Ship")
		/// </summary>
		public string LeadingToPlace { get; set; }

		/// <summary>
		/// Specific human understandable name of the connected object (like "Trap Door")
		/// </summary>
		public string ConnectedObject { get; set; }
		
		/// <summary>
		/// See MetaInformation
		/// </summary>
		public bool mChangedFlag;

		/// <summary>
		/// See MetaInformation
		/// </summary>
		public bool mNoticeFlag;
		
		/// <summary>
		/// See MetaInformation
		/// </summary>
		public string mPictureReference;
		
		/// <summary>
		/// See MetaInformation
		/// </summary>
		public int SectionID;

		/// <summary>
		/// See MetaInformation
		/// </summary>
		public int mReferenceNumber;
		
		/// <summary>
		/// Base constructor
		/// </summary>
		public MetaInformationData()
		{
			// These defaults differ from MetaInformation.InitMember: the picture and name fields
			// start as "not-set", not as empty strings. A data object that was never written
			// carries those markers into CreateOriginalObject.
			mCommentText = "";
			mChangedFlag = false;
			mNoticeFlag = false;
			mPictureReference = "not-set";
			LeadingToPlace = "not-set";
			ConnectedObject = "not-set";
			SectionID = 0;
			mReferenceNumber = 0;
		}

		/// <summary>
		/// Creates a new original object from this
		/// </summary>
		/// <returns></returns>
		public MetaInformation CreateOriginalObject()
		{
			MetaInformation _obj = new MetaInformation();
			// A null timer is fine here, because RelocateFromDataObject does not read it.
			_obj.RelocateFromDataObject(null, this);
			return _obj;
		}
	}
}
