using System;
using System.Xml.Serialization;
using ObneZa.AdvObjects;
using Phase.NET.Base;

namespace ObneZa.AdvSys
{
	// /////////////////////////////////////////////////////////////////////////////
	// A single Linkage between AdvObjects
	// /////////////////////////////////////////////////////////////////////////////
	public class AdvObjectLink
	{
		public enum LinkType
		{
			None,			// no link
			Reference,	// a link reference without consquences when this entity is removed
			DeletePair //a deleteable link that destroys the pair of this link when this instance is removed
		}


		public AdvObjectLink()
		{
			// reset everything
			ClearLink();
		}

		// copy constructor
		public AdvObjectLink( AdvObjectLink _obj )
		{
			mLinkedObjectToken = _obj.mLinkedObjectToken;
			mLinkedObject = _obj.mLinkedObject;
			mLinkTypeValue = _obj.mLinkTypeValue;

			// a link is requested but the token wasn't set
			if( mLinkTypeValue != LinkType.None )
			{
				this.CheckLinkTokenSet();
			}
		}

		public virtual AdvObjectLink CopyMe()
		{
			return new AdvObjectLink( this );
		}

		// link to another object
		public void SetLink( AdvObject _toobj, LinkType _linktype )
		{
			// A null target leaves the current link untouched rather than clearing it.
			if( _toobj == null )
			{
				return;
			}

			mLinkedObject = _toobj;
			mLinkTypeValue = _linktype;
			mLinkedObjectToken = _toobj.Token;

			if( mLinkTypeValue != LinkType.None )
			{
				CheckLinkTokenSet();
			}
		}


		// break a link
		public void ClearLink()
		{
			mLinkedObject = null;
			mLinkTypeValue = LinkType.None;

			mLinkedObjectToken = "not-set";
		}


		// ask if link is active
		public bool CheckLinkActive()
		{
			// Only the object reference is checked, not the link type or the token.
			if( mLinkedObject != null )
			{
				return true;
			}

			return false;
		}

		// check if object link token is properly set
		public bool CheckLinkTokenSet()
		{
			// "not-set" is the marker ClearLink writes. An empty token also counts as unset.
			if( mLinkedObjectToken != "not-set" && mLinkedObjectToken != "" )
			{
				return true;
			}

			return false;
		}

		// ask how the link is in detail
		public LinkType LinkTypeValue { get { return mLinkTypeValue; } private set { mLinkTypeValue = value; } }

		// the linked object, this is the required link (but its not reallykept up to date). The token link is always up to date and this the preferred way to access the object
		public string LinkedObjectToken { get { return mLinkedObjectToken; } private set { mLinkedObjectToken = value; } }
		public AdvObject LinkedObject { get { return mLinkedObject; } }

		// create a datastructure wrapper
		public AdvObjectLinkData CreateDataObject()
		{
			AdvObjectLinkData _newdataobj = new AdvObjectLinkData();
			WriteDataObject( _newdataobj );
			return _newdataobj;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// completely write all data into a object used for saving and loading
		// /////////////////////////////////////////////////////////////////////////////
		public void WriteDataObject( AdvObjectLinkData _dataobj )
		{
			// A non-None link without a usable token cannot be saved. The type is reset to None
			// before the throw, so a second write of the same link passes this check.
			if( ( mLinkTypeValue != LinkType.None ) && ( !CheckLinkTokenSet() ) )
			{
				BLLog.Warning( "AdvObjectLink: BROKEN LINK detected ! " );
				mLinkTypeValue = LinkType.None;
				throw new System.Exception( "AdvObjectLink: BROKEN LINK detected ! " );
			}

			_dataobj.mLinkTypeValue = mLinkTypeValue;

			// The saved token comes from the linked object, not from mLinkedObjectToken. With no
			// object set, the data's token keeps its earlier value, null for a fresh data object.
			if( mLinkedObject != null )
			{
				_dataobj.mLinkedObjectToken = mLinkedObject.Token;
			}
		}


		// /////////////////////////////////////////////////////////////////////////////
		// relocate objects from a datastructure wrapper
		// /////////////////////////////////////////////////////////////////////////////
		public void RelocateFromDataObject( AdvObjectManager _objmgrref, AdvObjectLinkData _dataobj )
		{
			this.mLinkTypeValue = _dataobj.mLinkTypeValue;

			// A None link is restored with its type only, and the token is not read.
			if( mLinkTypeValue != LinkType.None )
			{
				if( _dataobj.mLinkedObjectToken != null && _dataobj.mLinkedObjectToken != "" )
				{
					// relocate missing reference (could be null)
					AdvObject new_obj_ref = _objmgrref.GetAdvObject( _dataobj.mLinkedObjectToken );
					if( new_obj_ref != null )
					{
						// SetLink keeps the loaded type and refreshes the token and reference from
						// the object actually found.
						SetLink( new_obj_ref, mLinkTypeValue );
					}
					else // target link was not found
					{
						//destroy the link, there is no reference anymore,
						//the target doesn't exist
						BLLog.Warning( "AdvObjectLink: link fixed on load ! " );
						// The type is dropped to None so that the missing target is not written
						// back as a link on the next save.
						mLinkTypeValue = LinkType.None;
					}
				}
				else
				{
					throw new System.Exception( "AdvObjectLink: BROKEN LINK detected ! " );
				}
			}
		}

		// the type of the link
		private LinkType mLinkTypeValue;

		// the link to the object moved
		private string mLinkedObjectToken;
		private AdvObject mLinkedObject;
	}


	// /////////////////////////////////////////////////////////////////////////////
	// Small wrapper for serializing link objects
	// /////////////////////////////////////////////////////////////////////////////
	public class AdvObjectLinkData
	{
		public AdvObjectLinkData()
		{
			// set a non initialized link, for checks at other places
			mLinkedObjectToken = null;
			// Starts as None with a null token, so a link that was never written reads back as no
			// link.
			mLinkTypeValue = AdvObjectLink.LinkType.None;
		}

		public string mLinkedObjectToken;					// the object we were linked to
		public AdvObjectLink.LinkType mLinkTypeValue;
	}
}
