using System;




using Phase.NET.Base;


using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa;

namespace ObneZa.AdvObjects
{

  /// <summary>
  /// Summary description for AdvObjectItemKey.
  /// </summary>
  public class AdvObjectItemKey : AdvObjectItem
  {

    private const string mTokenBaseString     = "KEY";

    /// <summary>
    /// The lockable object, which this key can be used to (un)lock, e.g. Chest.
    /// </summary>
    public GameLockKey mKeyObject;

    public AdvObjectItemKey(ObjectBaseManager _objmgrref) : base(_objmgrref)
    {
      mObjectType   = AdvObjectManager.AdvObjectType.ItemKey;

      // Every new key gets a key object built from -1, -1 and the GeneralKey format. mKeyObject is
      // non-null until relocation from data that holds no key.
      mKeyObject    = new GameLockKey(-1, -1, GameLockKey.KeyFormat.GeneralKey);

    }

    public AdvObjectItemKey(AdvObjectItemKey _obj) : base(_obj)
    {
      mObjectType   = AdvObjectManager.AdvObjectType.ItemKey;

      // Builds a new GameLockKey from the source's key instead of sharing the reference, so
      // changing one key object leaves the copy's untouched.
      mKeyObject    = new GameLockKey(_obj.mKeyObject);

    }

    public AdvObjectItemKey(ObjectBaseManager _objmgrref,AdvObjectItemKey _obj) : this(_obj)
    {
      mObjectMgrReference   = _objmgrref;
    }
    
    public override ObjectBase CopyMe() { return new AdvObjectItemKey(this); }

    /// <summary>
    /// Get the Token idenfifier.
    /// </summary>
    /// <returns></returns>
    public override string GetDynTokenBase()
    {
      return mTokenBaseString;
    }

    public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
    {
      base.Init( _creator, _originator, _activateflag );

      ResetToTemplateData();

    }

    public override void ResetToTemplateData()
    {
      base.ResetToTemplateData();
    }

    // ==========================================================
    // === SOLLETIX item object class identification and Itemhandling ===
    // ==========================================================

    /// <summary>
    /// Is this item usable by a figure?
    /// </summary>
    /// <returns></returns>
    public override bool IsUsable()
    {
      // Keys are never directly usable by a figure.
      return false;
    }
    /// <summary>
    /// Is this a standard item?
    /// </summary>
    /// <returns></returns>
    public override bool IsItem()
    {
      return true;
    }

    // === Visuals ===

    public override void CreateVisuals()
    {
      base.CreateVisuals();

    }

    protected override void DestroyVisuals( bool _onlyUpdate )
    {
      base.DestroyVisuals( _onlyUpdate );
    }

    public override void DEBUG_DumpObject(BLLog _parselog)
    {
      base.DEBUG_DumpObject( _parselog );
    }

    /// <summary>
    /// Add references of this object to the reference list
    /// </summary>
    /// <param name="_reflist"></param>
    public override void DEBUG_AddReferences(AdvReferenceList _reflist)
    {
      base.DEBUG_AddReferences( _reflist );
    }

    // ==========================================================
    // === SOLLETIX data management =====
    // ==========================================================

    /// <summary>
    /// create a new data object for serialization purposes
    /// </summary>
    /// <returns></returns>
    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
    {
      AdvObjectItemKeyData lData = new AdvObjectItemKeyData();
      WriteDataObject( _advsyscontext, lData);
      return lData;
    }

    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
      if (!(_dataobj is AdvObjectItemKeyData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectItemKeyData lData = (AdvObjectItemKeyData)_dataobj; 

      // A null key is saved as null. Otherwise the data gets its own GameLockKey instance rather
      // than a shared reference.
      if (mKeyObject != null)
      {
        lData.mKeyObject = new GameLockKey( mKeyObject );
      }
      else
      {
        lData.mKeyObject = null;
      }

      base.WriteDataObject(_advsyscontext, _dataobj);
    }

    /// <summary>
    /// Let this object adopt the data from the data object
    /// </summary>
    /// <param name="_dataobj"></param>
    public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
      // Base data is adopted before the type check, so a wrong data type throws after inherited
      // fields are already set.
      base.RelocateFromDataObject(_advsyscontext, _dataobj);
      if (!(_dataobj is AdvObjectItemKeyData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectItemKeyData lData = (AdvObjectItemKeyData)_dataobj;

      // Mirrors WriteDataObject: a null key in the data leaves mKeyObject null after loading, so
      // readers of mKeyObject must handle null.
      if (lData.mKeyObject != null)
      {
        mKeyObject = new GameLockKey( lData.mKeyObject );
      }
      else
      {
        mKeyObject = null;
      }
    }


  }

  /// <summary>
  /// Serializable form of a key item. AdvObjectItemKey's write and relocate never touch
  /// mLockObjectType, so it keeps the IsKey default set here.
  /// </summary>
  [Serializable]
  public class AdvObjectItemKeyData : AdvObjectItemData
  {
    /// <summary>
    /// What lock-type this key object can be used for
    /// </summary>
    //---public---GameLockKey.LockType------------
    public GameLockKey.LockType mLockObjectType;
    /// <summary>
    /// The GameLockKey info is stored here
    /// </summary>
    //---public---GameLockKey---
    public GameLockKey mKeyObject;

    public AdvObjectItemKeyData() : base()
    {
      //defaults
      mLockObjectType = GameLockKey.LockType.IsKey;
      // Null by default. WriteDataObject replaces it only when the item holds a key.
      mKeyObject    = null;
    }

    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
    {
      return new AdvObjectItemKey(_mObjectMgrReference);
    }
  }

}
