using System;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
  {
  /// <summary>
  /// The fundamental base class for all additional objects with special function.
  /// 
  /// Such additional objects are all bundeled into one AdvObjectModifier class that
  /// can be choosen in the UIL file via token action directive to perform specific "modifying"
  /// functions on different types of targets (-> see OperationalType; currently available:
  /// attributes, elements, objects) and then a certain action to perform on the target affected
  /// (-> see ModifyingFunction).
  /// 
  /// Any numeric filter can be used on the change. The modifier type to enable switching between
  /// different entity types is also selectable in the UIL file. UIL hence allows modifying almost
  /// any aspect of the world content and logic with values as scripting directive.
  /// 
  /// The Class is derived from AdvObject because:
  ///    - modifiers can be object with location and scripted behaviour themselves
  ///    - it is most likely that modifier code will script-manipulate itself into self-desctruction
  ///      by changing OperationalType, ModifyingType and ModifyingFunction, which must be call-safe
  ///      even after the modifier object is destroyed.
  /// </summary>
  public class AdvObjectModifier : AdvObject
    {
    //
    // data types ...
    //
    public enum DestinationType
      {
      /// <summary>
      /// None is the default the constructor sets, and it leaves mDestinationToken at its "not-set"
      /// placeholder.
      /// </summary>
      None,             // no destination defined
      Self              /* destination is own object. */
      }

    /// <summary>
    /// The lifetime type only takes effect in CheckEndModifyObject: Period and Oneshot can mark the
    /// modifier for delete there, while Permanent and None never do.
    /// </summary>
    public enum LifetimeType
      {
      None,             /* modifier should be destroyed without being used at all. It is recommended to set this always, when none is given. */
      Permanent,        /* modifier will exists permanently, e.g., service modifiers that read out container objects */
      Oneshot,          /* deprecated: use - permanent - instead modifer destination will be used *once* by this modifier. modifier will vanish after being used/applied. */
      Period            /* timed modification effects for some period of time that can be set. */
      }

    /// <summary>
    /// Only FixedStatic makes CheckIsThisObjectStaticBuff return true; new instances start as
    /// NormalBuff.
    /// </summary>
    public enum BuffClassification
      {
      FixedStatic, NormalBuff
      }

    //
    // data members ...
    //
    private const string mTokenBaseString = "MODBASE";

    private AdvObjectModifier.DestinationType mDestinationType;
    private AdvObjectModifier.BuffClassification mBuffClassValue;

    public string mDestinationToken;
    public LifetimeType mLifetimeType;
    /// <summary>
    /// Lifetime in milliseconds. ModifyObject and CheckEndModifyObject divide it by 1000 to compare
    /// it with mTimeDeltaPassed, which counts seconds, so 2000 means 2.0 s.
    /// </summary>
    public int mLifetimeValue;
    public int mStartTimeValue; // time this modifier should become active after having being activated.
    /// <summary>
    /// Timer value in ms at which the lifetime began. CheckModify measures the start delay from it,
    /// and saving stores it only as an offset from the current timer.
    /// </summary>
    private int mLifetimeStarted;
    /// <summary>
    /// Accumulated frame time in seconds. Only ModifyObject adds to it, and while a positive
    /// lifetime is set it is clamped so it never passes that lifetime.
    /// </summary>
    public double mTimeDeltaPassed;


    /// <summary>
    /// externally accessable, internally restricted DestinationType
    /// </summary>
    public DestinationType Destination
      {
      get { return this.mDestinationType; }
      set { this.mDestinationType = value; }
      }

    public BuffClassification BuffClass
      {
      get { return this.mBuffClassValue; }
      set { this.mBuffClassValue = value; }
      }

    //
    // constructors and destructors ...
    //
    /// <summary>
    /// object constructor: create a new instance of #AdvObjectModifier#
    /// </summary>
    /// <param name="_objmgrref">the object manager referenc that has to deliver this instance</param>
    public AdvObjectModifier(ObjectBaseManager _objmgrref)
      : base(_objmgrref)
      {
      this.mObjectMgrReference = _objmgrref;
      this.mObjectType = AdvObjectManager.AdvObjectType.Modifier;
      // With no destination and lifetime None, a modifier that is never configured is never marked
      // for delete by CheckEndModifyObject.
      SetDestination(AdvObjectModifier.DestinationType.None, "not-set");
      SetLifeTime(LifetimeType.None, 0, 0);
      mBuffClassValue = BuffClassification.NormalBuff;
      mLifetimeStarted = 0;
      mStartTimeValue = 0;
      mTimeDeltaPassed = 0;
      }

    /// <summary>
    /// object constructor: create a new instance of #AdvObjectModifier# as a copy from a given AdvObject instance
    /// </summary>
    /// <param name="_obj">the object to copy</param>
    protected AdvObjectModifier(AdvObjectModifier _obj)
      : base(_obj)
      {
      this.mObjectType = AdvObjectManager.AdvObjectType.Modifier;
      this.mObjectType = _obj.mObjectType;
      this.mDestinationType = _obj.mDestinationType;
      this.mDestinationToken = _obj.mDestinationToken;
      this.mLifetimeType = _obj.mLifetimeType;
      this.mLifetimeValue = _obj.mLifetimeValue;
      // The clone keeps the source's start time and accumulated time. InitModifier restarts the
      // start time but leaves mTimeDeltaPassed, so a clone of a half-run Period modifier has only
      // the rest of its period left.
      this.mLifetimeStarted = _obj.mLifetimeStarted;
      this.mStartTimeValue = _obj.mStartTimeValue;
      this.mTimeDeltaPassed = _obj.mTimeDeltaPassed;
      this.mBuffClassValue = _obj.mBuffClassValue;
      }

    /// <summary>
    /// object copy constructor: create a clone instance of an existing #AdvObjectModifier#
    /// </summary>
    /// <param name="_objmgrref">the object manager referenc that has to deliver this instance</param>
    /// <param name="_obj">the object template to be cloned</param>
    public AdvObjectModifier(ObjectBaseManager _objmgrref, AdvObjectModifier _obj)
      : this(_obj)
      {
      // CopyMe goes through the protected constructor, so this reference assignment happens only
      // when a caller passes the manager explicitly.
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
      // Always builds an AdvObjectModifier, even when called on a derived instance; a derived
      // class must override CopyMe to keep its own type and fields.
      return (new AdvObjectModifier(this));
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
    /// /// converts a string indicating a destination type to the modifier desctination enum value
    /// </summary>
    /// <param name="_txt">the destination string - 'self' or ...</param>
    /// <returns>the destination type as enum</returns>
    public AdvObjectModifier.DestinationType GetDestinationTypeFromText(string _txt)
      {
      return CodeUtils.Parse.Enum<AdvObjectModifier.DestinationType>(_txt);
      }

    /// <summary>
    /// /// converts a string indicating a type of lifetime to the lifetime enum value
    /// </summary>
    /// <param name="_txt">the lifetime type string -- 'none' or ...</param>
    /// <returns>the lifetime type as enum</returns>
    public AdvObjectModifier.LifetimeType GetLifetimeTypeFromText(string _txt)
      {
      return CodeUtils.Parse.Enum<AdvObjectModifier.LifetimeType>(_txt);
      }

    public AdvObjectModifier.BuffClassification GetBuffClassTypeFromText(string _txt)
      {
      return CodeUtils.Parse.Enum<AdvObjectModifier.BuffClassification>(_txt);
      }

    /// <summary>
    /// perform modifier instance initializations, called after copy constructor and before exchange of any values in the UIL data type member variables -
    /// instance fully baked, but not yet unleashed to world code.NOTE: see also ResetToTemplateData() - this initialization is called immideiatly after ResetToTemplateData()
    /// has been called.
    /// </summary>
    /// <param name="_actualtimems">the time of modifier initialization</param>
    public virtual void InitModifier(int _actualtimems)
      {
      // Restarts the clock that CheckModify uses for the start delay and that WriteDataObject
      // saves as an offset. mTimeDeltaPassed is left unchanged.
      this.mLifetimeStarted = _actualtimems; /* set timer start time */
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
    /// initializes data members from a factory source. usefull for initializing cloned instances to user specific data.
    /// </summary>
    public override void ResetToTemplateData()
      {
      base.ResetToTemplateData();
      }


    /// <summary>
    /// get 3d position of this modifier: set to destination if it is on map
    /// </summary>
    public override Position3D<float> GetPosition3D()
      {
      // Position and extents follow the container parent only if it is an AdvObject placed in a
      // room; in every other case a default Position3D is returned.
      if (mContainerParent is AdvObject)
        {
        AdvObject target = (AdvObject)mContainerParent;
        if (!target.RoomPos.IsNowhere)
          {
          return target.GetPosition3D();

          }
        }
      return new Position3D<float>();
      }

    /// <summary>
    /// get the modifier extends: destination extend if it is on map ...
    /// </summary>
    public override Position3D<float> GetExtends()
      {
      if (mContainerParent is AdvObject)
        {
        AdvObject target = (AdvObject)mContainerParent;
        if (!target.RoomPos.IsNowhere)
          return (target.GetExtends());
        }
      return new Position3D<float>();
      }


    /// <summary>
    /// helper function: set destination data for modifications
    /// </summary>
    /// <param name="_desttype">type of destination to set</param>
    /// <param name="_desttoken">and the respective destination token</param>
    public void SetDestination(AdvObjectModifier.DestinationType _desttype, string _desttoken)
      {
      this.mDestinationType = _desttype;
      this.mDestinationToken = _desttoken;
      }

    /// <summary>
    /// helper function: set destination data for modifications
    /// </summary>
    /// <param name="_desttype">type of destination to set</param>
    public void SetDestination(AdvObjectModifier.DestinationType _desttype)
      {
      this.SetDestination(_desttype, "not-set");
      }

    /// <summary>
    /// helper function: set the modifier lifetime.
    /// </summary>
    /// <param name="_lifetimetype">the lifetime type to apply for the modifier</param>
    /// <param name="_lifetimevalue">and the (optional) value to be used by the lifetime type</param>
    public void SetLifeTime(AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimevalue, int _actualtimems)
      {
      // Unlike SetTimed, this also restarts the start time that CheckModify measures from.
      this.mLifetimeType = _lifetimetype;
      this.mLifetimeValue = _lifetimevalue;
      this.mLifetimeStarted = _actualtimems;
      }

    /// <summary>
    /// helper function: set modifier lifetime to period.
    /// </summary>
    /// <param name="_timems">the lifetime in ms</param>
    public virtual void SetTimed(int _timems)
      {
      // mLifetimeStarted and mTimeDeltaPassed are untouched, so time already accumulated counts
      // against the new period: with 1.5 s passed, SetTimed(2000) leaves 0.5 s.
      this.mLifetimeType = LifetimeType.Period;
      this.mLifetimeValue = _timems;
      }


    /// <summary>
    /// check if this modifier should be active yet. it is possible to set a start time for the modifier to specify that
    /// it should become active in a specific timespan after being initialized.
    /// </summary>
    /// <param name="_actualtimems">the current time to check against the start time.</param>
    /// <returns>flag indicating if this modifier should modify something already</returns>
    public bool CheckModify(int _actualtimems)
      {
      // Integer ms arithmetic. Example: started at 1000 with mStartTimeValue 500, a call at 1400
      // gives 400 < 500 and returns false, and a call at 1500 returns true. With mStartTimeValue 0
      // it is true as soon as the current time is not before the start.
      if ((_actualtimems - mLifetimeStarted) < mStartTimeValue)
        return false;
      // otherwise it is required to modify its target by default (overriding code may in some cases change the behaviour)
      return true;
      }

    /// <summary>
    /// method to modify a give object with this modifier.
    /// </summary>
    /// <param name="_object">the object to modify with this modifier</param>
    /// <param name="_actualtimems">the current timer counter, for possible timed/lifetime based effects</param>
    /// <param name="_frameTime">the current frame time</param>
    public virtual void ModifyObject(object _object, int _actualtimems, double _frameTime)
      {
      // check weather the frame time has to be corrected - there may be extra modifications required
      // if this modifier has formely been timestopped for game pausing or similar
      if (mLifetimeValue > 0)
        {
        // Clamps the last frame so the accumulated time lands on the lifetime instead of
        // overshooting it. Example: lifetime 2000 ms, 1.95 s passed, frame 0.1 s gives a frame of
        // 0.05 s and a total of 2.0 s. Only the local _frameTime changes, and a lifetime of 0 or
        // less disables the clamp.
        if ((mTimeDeltaPassed + _frameTime) > (float)mLifetimeValue / 1000.0f)
          _frameTime = ((double)mLifetimeValue / 1000.0f) - mTimeDeltaPassed;
        }

      // timed things: calculate how much time passed
      this.mTimeDeltaPassed += _frameTime;
      }


    /// <summary>
    /// method to end a modification with this modifier. marks the modifier for deletion if required.
    /// </summary>
    /// <param name="_actualtimems">the current timer counter, for possible timed/lifetime based effects</param>
    public void CheckEndModifyObject(int _actualtimems)
      {
      // The Period check reads mTimeDeltaPassed, which only ModifyObject advances, so a Period
      // modifier that is never passed to ModifyObject never expires here.
      switch (this.mLifetimeType)
        {
        // The 0.0001 s slack absorbs rounding from the float limit used in the ModifyObject clamp,
        // so a total clamped to just under the limit still expires. A Period with lifetime 0 is
        // marked on its first check.
        case LifetimeType.Period:
          // check on time - when the time is up, mark for delete
          if ((0.0001 + this.mTimeDeltaPassed) >= ((double)this.mLifetimeValue / 1000.0))
            {
            // *** ISSUE IF THIS ONE IS EXECUTED IMMEDIATELY DIRTY CASES OCCUR ...
            this.GetObjectManager().MarkObjectForDelete(this);
            // remember: (see remarks) from this moment forth the modifier object might hava been destructed!
            }
          break;
        case LifetimeType.Permanent:
          // permanent modifiers are never marked for delete as ususal ...
          break;
        // Marked for delete on the first call regardless of time passed; nothing after this call
        // should touch the instance.
        case LifetimeType.Oneshot:
          // deprecated: use 'permanent' instead
          this.GetObjectManager().MarkObjectForDelete(this);
          break;
        case LifetimeType.None:
          // none: no check - its probably just an attribute modifier object that may change something about itself on use
          break;
        }
      }

    /// <summary>
    /// method to modify a list of objects with this modifier.
    /// </summary>
    public virtual void ModifyObjectList()
      {
      // nothing: basic ancestor implementation ...
      }


    /// <summary>
    /// method to check if this is a modifier or some ordinary entity
    /// </summary>
    /// <returns>flag indicating of this instance is a modifier</returns>
    public override bool CheckIsThisObjectAModifier()
      {
      return true;
      }


    /// <summary>
    /// check if the buff type of this modifier is static -> following current implementation constantly  and within an opaque "global range"
    /// </summary>
    public virtual bool CheckIsThisObjectStaticBuff()
      {
      if (mBuffClassValue == BuffClassification.FixedStatic)
        return true;
      return false;
      }

    public override void DEBUG_DumpObject(BLLog _parselog)
      {
      base.DEBUG_DumpObject(_parselog);
      }


    /// <summary>
    /// collect all references of this object into a tracing list for debugging
    /// </summary>
    /// <param name="_reflist">the list to add the references to</param>
    public override void DEBUG_AddReferences(AdvReferenceList _reflist)
      {
      base.DEBUG_AddReferences(_reflist);
      }

    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
      {
      AdvObjectModifierData resdata = new AdvObjectModifierData();
      // Fills both the inherited fields and the modifier fields into the new data object.
      WriteDataObject(_advsyscontext, resdata);
      return resdata;
      }

    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
      base.WriteDataObject(_advsyscontext, _dataobj);

      // The base part is already written when this check throws, so the data object can be left
      // partly filled.
      if (!(_dataobj is AdvObjectModifierData))
        throw new Exception("Wrong parameter type");
      AdvObjectModifierData dataobj = (AdvObjectModifierData)_dataobj;

      dataobj.mDestinationType = this.mDestinationType;
      dataobj.mDestinationToken = this.mDestinationToken;
      dataobj.mLifetimeType = this.mLifetimeType;
      dataobj.mLifetimeValue = this.mLifetimeValue;
      dataobj.mStartTimeValue = this.mStartTimeValue;
      dataobj.mTimeDeltaPassed = this.mTimeDeltaPassed;
      dataobj.mBuffClassValue = this.mBuffClassValue;
      // The start time is saved as elapsed ms relative to the current timer, because the timer
      // value after loading differs. Example: timer 50000 and start 48000 give a delta of 2000.
      dataobj.mLifetimeStartedDelta = _advsyscontext.TimerReference.GetTimeMS() - this.mLifetimeStarted;
      }

    public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
      base.RelocateFromDataObject(_advsyscontext, _dataobj);

      // The base fields are already restored when this check throws.
      if (!(_dataobj is AdvObjectModifierData))
        throw new Exception("Wrong parameter type");

      AdvObjectModifierData dataobj = (AdvObjectModifierData)_dataobj;

      this.mDestinationType = dataobj.mDestinationType;
      this.mDestinationToken = dataobj.mDestinationToken;
      this.mLifetimeType = dataobj.mLifetimeType;
      this.mLifetimeValue = dataobj.mLifetimeValue;
      this.mStartTimeValue = dataobj.mStartTimeValue;
      this.mTimeDeltaPassed = dataobj.mTimeDeltaPassed;
      this.mBuffClassValue = dataobj.mBuffClassValue;
      // Inverse of the saved offset: with delta 2000 and the timer at 1000 after loading, the
      // start becomes -1000, so CheckModify sees the same 2000 ms elapsed.
      this.mLifetimeStarted = _advsyscontext.TimerReference.GetTimeMS() - dataobj.mLifetimeStartedDelta;
      }
    }
  }
