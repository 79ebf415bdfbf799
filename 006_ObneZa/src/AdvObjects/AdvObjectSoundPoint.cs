using System;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
  {
  /// <summary>
  /// Sound point object that adds only a visual object token to AdvObject. It builds no visuals of
  /// its own; CreateVisuals only sets the created flag.
  /// </summary>
  public class AdvObjectSoundPoint : AdvObject
    {

    //
    // data members ...
    //
    private const string mTokenBaseString = "SNDPOINT";

    /// <summary>
    /// "not-set" is the placeholder, here and in AdvObjectSoundPointData, until a token is
    /// assigned.
    /// </summary>
    protected string mVisObjToken;

    public string VisualObjectToken
      {
      get { return mVisObjToken; }
      set { mVisObjToken = value; }
      }

    //
    // constructors and destructors ...
    //
    /// <summary>
    /// object constructor: create a new instance of #AdvObjectSoundPoint#
    /// </summary>
    /// <param name="_objmgrref">the object manager referenc that has to deliver this instance</param>
    public AdvObjectSoundPoint(ObjectBaseManager _objmgrref)
      : base(_objmgrref)
      {
      this.mObjectType = AdvObjectManager.AdvObjectType.SoundPoint;
      this.mVisObjToken = "not-set";
      }

    /// <summary>
    /// object copy constructor: create a new instance of #AdvObjectSoundPoint# as a copy from a given AdvObjectSoundPoint instance
    /// </summary>
    /// <param name="_obj">the object to copy</param>
    public AdvObjectSoundPoint(AdvObjectSoundPoint _obj)
      : base(_obj)
      {
      // Set again after the base copy so the clone is always typed as SoundPoint, whatever the
      // base constructor copied.
      this.mObjectType = AdvObjectManager.AdvObjectType.SoundPoint;
      this.mVisObjToken = _obj.mVisObjToken;
      }

    /// <summary>
    /// object copy constructor: create a clone instance of an existing #AdvObjectSoundPoint#
    /// </summary>
    /// <param name="_objmgrref">the object manager referenc that has to deliver this instance</param>
    /// <param name="_obj">the object template to be cloned</param>
    public AdvObjectSoundPoint(ObjectBaseManager _objmgrref, AdvObjectSoundPoint _obj)
      : this(_obj)
      {
      // CopyMe uses the one-argument constructor, so the manager reference is assigned only on
      // this path.
      this.mObjectMgrReference = _objmgrref;
      }

    //
    // public methods ...
    //
    /// <summary>
    /// cloning method
    /// </summary>
    /// <returns>an initialized cloned instance</returns>
    public override ObjectBase CopyMe()
      {
      return new AdvObjectSoundPoint(this);
      }

    /// <summary>
    /// called after creation of this instance -- do usefull instance initializations here that cannot be done in the constructors.
    /// 
    /// Since an instance can only be interfeaced by code after creation passed back into sysops upon AddObject or CreateObjectFromToken,
    /// Init() is after this too and can therefore still be regulated by any code that works with instances of be variant classes.
    /// </summary>
    /// <param name="_creator">the object referring to this instance - may be null if there is no such object / object manager</param>
    /// <param name="_originator">the object referring to this instance - may be null if there was no originating object in the action that created the new instance</param>
    /// <param name="_activateflag">flag indicating indicating if the creation should be "active" i.e. started running immediately</param>
    public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
      {
      base.Init(_creator, _originator, _activateflag);
      }

    /// <summary>
    /// /// initializes data members from a factory source. usefull for initializing cloned instances to user specific data.
    /// </summary>
    public override void ResetToTemplateData()
      {
      base.ResetToTemplateData();
      }

    /// <summary>
    /// get the name of the dynamic object token base
    /// </summary>
    /// <returns>the dynamic token base string</returns>
    public override string GetDynTokenBase()
      {
      return mTokenBaseString;
      }


    /// <summary>
    /// collect all references of this object into a tracing list for debugging
    /// </summary>
    /// <param name="_reflist">the list to add the references to</param>
    public override void DEBUG_AddReferences(AdvReferenceList _reflist)
      {
      base.DEBUG_AddReferences(_reflist);
      }


    /// <summary>
    /// create all visuals associated with this instance
    /// </summary>
    public override void CreateVisuals()
      {
      // A second call only logs a warning and returns, leaving the flag as it was.
      if (mVisualsCreated == true)
        {
        BLLog.Warning("CreateVisuals: already initialized. (>>" + this.Token + "<<)");
        return;
        }

      mVisualsCreated = true;
      }


    /// <summary>
    /// destroy all visuals associated with this instance
    /// </summary>
    protected override void DestroyVisuals(bool _onlyUpdate)
      {
      // delect root visual
      base.DestroyVisuals(_onlyUpdate);
      // Cleared after the base destroy so a later CreateVisuals call runs again instead of
      // warning.
      mVisualsCreated = false;
      }


    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
      {
      AdvObjectSoundPointData resdata = new AdvObjectSoundPointData();
      WriteDataObject(_advsyscontext, resdata);
      return resdata;
      }

    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
      base.WriteDataObject(_advsyscontext, _dataobj);

      // The base fields are already written when this check throws.
      if (!(_dataobj is AdvObjectSoundPointData))
        throw new Exception("Wrong parameter type");
      AdvObjectSoundPointData dataobj = (AdvObjectSoundPointData)_dataobj;

      dataobj.mVisObjToken = this.mVisObjToken;
      }

    public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
      base.RelocateFromDataObject(_advsyscontext, _dataobj);

      if (!(_dataobj is AdvObjectSoundPointData))
        throw new Exception("Wrong parameter type");
      AdvObjectSoundPointData dataobj = (AdvObjectSoundPointData)_dataobj;

      this.mVisObjToken = dataobj.mVisObjToken;
      }

    }



  /// <summary>
  /// Serializable snapshot of a sound point for save and reload; WriteDataObject fills the public
  /// token field.
  /// </summary>
  [Serializable]
  public class AdvObjectSoundPointData : AdvObjectData
    {
    public string mVisObjToken;

    public AdvObjectSoundPointData()
      : base()
      {
      this.mVisObjToken = "not-set";
      }

    /// <summary>
    /// factory method used by manager code for dynamic load / reload operations.
    /// </summary>
    /// <returns>an initialized instance suitable for further access like modifications, registration and whatnot</returns>
    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
      {
      // Returns a default instance whose token is "not-set"; this method does not copy
      // mVisObjToken into it.
      return new AdvObjectSoundPoint(_mObjectMgrReference);
      }
    }

  }
