/*
 * Holds a sign's text and the token of a related big-sign object, and shows that text in the
 * current player figure's info window. It has no visuals of its own. Saving and loading go through
 * AdvObjectSignData: the base class handles the shared fields first, then this class copies its
 * two strings. When a figure's collision with the sign ends, the sign's in-use flag is cleared.
 * Deleting the sign releases the in-use flag of its linked object and clears the link.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;



namespace ObneZa.AdvObjects
{

public class AdvObjectSign : AdvObjectGame
{
	//
	// private
	//
	private string mSignText;
	/// <summary>
	/// Token of the related big-sign object; it stays "not-set" until it is assigned through the
	/// property or restored from save data.
	/// </summary>
	private string mVisBigSignObjToken;

	//
	// const
	//
	const string mTokenBaseString = "SIGN";

	//
	// public
	//
	public string SignText
	{
		get { return mSignText; }
		set { mSignText = value; }
	}

	public string VisualBigSignObjectToken
	{
		get {return mVisBigSignObjToken;}
		set {mVisBigSignObjToken = value;}
	}


	/// <summary>
	/// Both strings start as the placeholder "not-set", so an unconfigured sign shows that text
	/// when ShowSign is called.
	/// </summary>
	public AdvObjectSign(ObjectBaseManager _objmgrref) : base(_objmgrref)
	{
		mObjectType = AdvObjectManager.AdvObjectType.Sign;
		mVisBigSignObjToken = "not-set";
		mSignText = "not-set";
	}

	/// <summary>
	/// The object type is set again after the base copy, then the text and the big-sign token are
	/// copied over.
	/// </summary>
	public AdvObjectSign(AdvObjectSign _obj) : base((AdvObjectGame)_obj)
	{
		mObjectType = AdvObjectManager.AdvObjectType.Sign;
		this.mVisBigSignObjToken = _obj.mVisBigSignObjToken;
		this.mSignText = _obj.mSignText;
	}

	
	/// <summary>
	/// Copying goes through the copy constructor, so the text and the big-sign token carry over to
	/// the duplicate.
	/// </summary>
	public override ObjectBase CopyMe()
	{
		return new AdvObjectSign(this);
	}

	/// <summary>
	/// Builds the same copy as the constructor above, then binds it to the given manager instead of
	/// the source's manager.
	/// </summary>
	public AdvObjectSign(ObjectBaseManager _objmgrref, AdvObjectSign _obj) : this(_obj)
	{
		mObjectMgrReference = _objmgrref;
	}

	/// <summary>
	/// Generates a token base to avoid references confusion.  When loading the game, AdvReference s may
	/// ambiguously refer to game objects.
	/// </summary>
	/// <returns></returns>
	 public override string GetDynTokenBase()
	 {
		 // Constant prefix for dynamic tokens, so every sign's generated tokens start with "SIGN".
		 return mTokenBaseString;
	 }


	public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
	{
		base.Init(_creator, _originator, _activateflag);
	}

	public override void ResetToTemplateData()
	{
		base.ResetToTemplateData();
	}	
	
	
	/// <summary>
	/// Base cleanup runs first. The linked object, if any, then has its in-use flag cleared; a
	/// missing link only logs a warning. The link is cleared in both cases.
	/// </summary>
	public override void CleanUpBeforeDelete()
	{
		base.CleanUpBeforeDelete();		
		if( mObjectLink.LinkedObject != null )
		{
			mObjectLink.LinkedObject.mObjectIsInUse = false;
		} else
		{
			BLLog.Warning("AdvObjectSignBig:CleanUpBeforeDelete: Link not initialized. (>>"+Token+"<<)");
		}
		
		mObjectLink.ClearLink();
	}

	
	public override void CreateVisuals()
	{
		// special case: sign does NOT display its own representation ! It uses the big_sign's rep.
		base.CreateVisuals();
		// The flag is set after the base call and reset by DestroyVisuals, so it follows the
		// create/destroy pair even though the sign draws nothing of its own.
		mVisualsCreated = true;
	}

	protected override void DestroyVisuals(bool _onlyUpdate)
	{		
		base.DestroyVisuals(_onlyUpdate);
		mVisualsCreated = false;
	}	

	public override void RenderVisuals()
	{
		base.RenderVisuals();
	}
	
	
	public void ShowSign()
	{
		// Reaches the player through the manager reference, so the manager, its world reference
		// and the world's current player must all be set before this is called.
		mObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ShowInfoWindow(mSignText);
	}

	
	public void HideSign()
	{
	}		
	
	
	public override void CollisionEnd(AdvObject _obj)
	{
		base.CollisionEnd(_obj);
		// The base handler has already run by this point, so a null object only skips the
		// sign-specific handling.
		if( _obj == null )
		{
			return;
		}
		
		// Only a figure ending its contact frees the sign for reuse; every other object type
		// leaves mObjectIsInUse unchanged.
		if( _obj.ObjectType == AdvObjectManager.AdvObjectType.Figur)
		{
			HideSign();
			mObjectIsInUse = false;
			return;
		}
	}
	
	public override void CollisionReset()
	{
		
	}	
	
	public override void CollidesWith(AdvObject _obj)
	{
		if( _obj == null)
		{
			return;
		}
		
		switch( _obj.ObjectType )
		{
		case AdvObjectManager.AdvObjectType.Figur:
		{

			break;
		}
		case AdvObjectManager.AdvObjectType.ItemRustung:
		case AdvObjectManager.AdvObjectType.ItemWaffe:
		{

			break;
		}		
		default:
		{

			break;
		}
		}
	}
	
	public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
	{
		AdvObjectSignData dataobj = new AdvObjectSignData();
		
		WriteDataObject(_advsyscontext, dataobj);
		
		return dataobj;
	}
	
	protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
	{
		base.WriteDataObject(_advsyscontext, _dataobj);		
		// Base fields are written first. A data object of any other type then throws, even though
		// the base part has already been filled in.
		if(!(_dataobj is AdvObjectSignData))
		{
			throw new Exception("Wrong parameter type");
		}
		AdvObjectSignData dataobj = (AdvObjectSignData)_dataobj;
		
		dataobj.mSignText = mSignText;
		dataobj.mVisBigSignObjToken = mVisBigSignObjToken;

		return;
	}
	
	
	public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
	{
		// Mirrors WriteDataObject and restores the same two strings after the base fields are
		// loaded.
		base.RelocateFromDataObject(_advsyscontext, _dataobj);
		if(!(_dataobj is AdvObjectSignData))
		{
			throw new Exception("Wrong parameter type");
		}		
		AdvObjectSignData dataobj = (AdvObjectSignData)_dataobj;

		mSignText = dataobj.mSignText;
		mVisBigSignObjToken = dataobj.mVisBigSignObjToken;
	
		return;
	}		

} // class


} // ns
