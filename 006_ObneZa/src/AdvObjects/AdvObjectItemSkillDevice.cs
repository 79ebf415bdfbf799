using System;
using System.Windows.Forms;

using Phase.NET.Base;

using ObneZa.libfunc;
using ObneZa.comexec;
using ObneZa.AdvSys;


namespace ObneZa.AdvObjects
{
  /// <summary>
  /// This is the object which is being "worn" by a figure and in 
  /// turn effects the figures stunts.
  /// </summary>
  public class AdvObjectItemSkillDevice : AdvObjectItem
  {
    /// <summary>
    /// Token base used when such devices are created dynamically.
    /// </summary>
    private const string mTokenBaseString = "SKILLDEVICE";

    // ========================================================
    // === Skill Datas

    private AdvSkillManager.SkillType mSkillType;
    /// <summary>
    /// Skill type of this device
    /// </summary>
    public AdvSkillManager.SkillType SkillTypeValue
    {
      get { return mSkillType; }
      set { mSkillType = value; } // internal may change at skill level up!
    }

    private AdvSkillObjectData mSkillData;
    /// <summary>
    /// Skill data based on the current skill level (is changed at level up, if allowed)
    /// </summary>
    public AdvSkillObjectData SkillData
    {
      get { return mSkillData; }
      set { mSkillData = value; }
    }

    private Experience mSkillExperienceLevel;
    /// <summary>
    /// The level (since start) determines the skill data taken
    /// </summary>
    public Experience SkillExperienceLevel
    {
      get { return mSkillExperienceLevel; }
      set { mSkillExperienceLevel = value; }
    }

    // ========================================================
    // === Skill Usage Stuff

    private bool mCoolDownRunning;
    /// <summary>
    /// Indicate when the cooldown is running
    /// </summary>
    public bool CoolDownRunning
    {
      get { return mCoolDownRunning; }
      set { mCoolDownRunning = value; }
    }

    private int mCoolDownTimeStarted;
    /// <summary>
    /// The Realitytime (AdvWorld.CurrentTimerLong) in ms when the cooldown was started
    /// </summary>
    public int CoolDownTimeStarted 
    {
      get { return mCoolDownTimeStarted; }
      set { mCoolDownTimeStarted = value; }
    }

    // ========================================================
    // === Construction and Initialisation
    //

    public AdvObjectItemSkillDevice(ObjectBaseManager _objmgrref) : base(_objmgrref)
    {
      mObjectType = AdvObjectManager.AdvObjectType.ItemSKillDevice;
      mCoolDownRunning = false;
      mCoolDownTimeStarted = 0;
      mSkillType = AdvSkillManager.SkillType.None;
      // Same start as ResetToTemplateData, except the cost is 0 until template skill data is
      // known.
      mSkillExperienceLevel = new Experience(0,5,0);
      mSkillData = new AdvSkillObjectData();
    }

    public AdvObjectItemSkillDevice( AdvObjectItemSkillDevice _obj) : base(_obj)
    {
      mObjectType = AdvObjectManager.AdvObjectType.ItemSKillDevice;
      // Cooldown state is never copied. A copy always starts with no cooldown running.
      mCoolDownRunning = false;
      mCoolDownTimeStarted = 0;
      mSkillType = _obj.mSkillType;
      // Experience and skill data are new instances built from the source, so levelling one device
      // doesn't change its copy.
      mSkillExperienceLevel = new Experience(_obj.SkillExperienceLevel);
      mSkillData = new AdvSkillObjectData(_obj.mSkillData);
    }

    public AdvObjectItemSkillDevice( ObjectBaseManager _objmgrref, AdvObjectItemSkillDevice _obj) : this( _obj)
    {
      mObjectMgrReference = _objmgrref;
    }

    public override ObjectBase CopyMe()
    {
      return new AdvObjectItemSkillDevice(this);
    }
    
    /// <summary>
    /// Used during serialization to recreate the 3-letter-token-base (AdvObjectManager.ObjBase2MgrTypeID)
    /// </summary>
    /// <returns></returns>
    public override string GetDynTokenBase()
    {
      return mTokenBaseString;
    }

    /// <summary>
    /// Use this function after constructing this object to init
    /// your object with the necessary informations.
    /// </summary>
    public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
    {
      base.Init( _creator, _originator, _activateflag );

      ResetToTemplateData();
    }

    /// <summary>
    /// Reset this node to values of the base template.
    /// </summary>
    public override void ResetToTemplateData()
    {
      base.ResetToTemplateData();

      // from template data, take current skill base data for the current level
      AdvSkillObjectData lSkillDataTmp;
      // The lookup uses the level held before this reset, because mSkillExperienceLevel is rebuilt
      // only afterwards. A null result keeps the previous mSkillData, and the level cost below
      // then comes from it.
      if ((lSkillDataTmp = GetSkillDataFromManager()) != null)
      {
        mSkillData = new AdvSkillObjectData(lSkillDataTmp);
      }

      // skill level initialized to "no exp, lvl5, base cost value"
      mSkillExperienceLevel = new Experience(0,5,mSkillData.LevelupCost);
    }

    /// <summary>
    /// Init the skill data from the first (0.level) data of it's skill manager
    /// </summary>
    public void InitSkillDataFromManager()
    {
      // Looks up data for the current experience level and leaves the level itself untouched. A
      // null result keeps mSkillData unchanged.
      AdvSkillObjectData lSkillDataTmp;
      if ((lSkillDataTmp = GetSkillDataFromManager()) != null)
      {
        mSkillData = new AdvSkillObjectData(lSkillDataTmp);
      }
    }

    /// <summary>
    /// Process this object once.
    /// </summary>
    public override void Process(int _actualtimer,double _frameTime)
    {
      // check for end of cooldown
      if (mCoolDownRunning && 
        (mCoolDownTimeStarted + this.SkillData.CoolDownTime) < _actualtimer)
      {
        // go on cute little critter, you are done!
        mCoolDownRunning = false;
      }
    }
    // ==========================================================
    // === SOLLETIX item object class identification and Itemhandling ===
    // ==========================================================

    /// <summary>
    /// Is this item usable by a figure (in a direct way)?
    /// </summary>
    /// <returns></returns>
    public override bool IsUsable()
    {
      // this is not (not important one) of the old "DirectuseItem/USEARMOR" items

      // they are only equipable (usable too)
      return false;
    }
    /// <summary>
    /// Is this item equipable by a figure?
    /// </summary>
    /// <returns></returns>
    public override bool IsEquipable()
    {
      return true;
    }
    /// <summary>
    /// Is this an armor item?
    /// </summary>
    /// <returns></returns>
    public override bool IsArmor()
    {
      return false;
    }
    /// <summary>
    /// Is this a standard item?
    /// </summary>
    /// <returns></returns>
    public override bool IsItem()
    {
      return true; // abstract
    }
    /// <summary>
    /// Is this an active skill device?
    /// </summary>
    /// <returns></returns>
    public bool IsActiveSkill()
    {
      // Only SkillUsage.Active counts as active. Every other usage value returns false.
      if(this.SkillData.SkillUsageValue != AdvSkillManager.SkillUsage.Active) 
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Is this a defense item [boost defense]?
    /// </summary>
    /// <returns></returns>
    public virtual bool IsDefense()
    {
      if (mSkillType == AdvSkillManager.SkillType.Defense ) 
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Is this a weapon item [decrease use-time for weapon usage]?
    /// </summary>
    /// <returns></returns>
    public virtual bool IsWeaponEfficiency()
    {
      if (mSkillType == AdvSkillManager.SkillType.WeaponIncreaseEfficiency ) 
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Is this a weapon item [increase success rate for weapon usage]?
    /// </summary>
    /// <returns></returns>
    public virtual bool IsWeaponAccuracy()
    {
      if (mSkillType == AdvSkillManager.SkillType.WeaponIncreaseAccuracy ) 
      {
        return true;
      }
      else
      {
        return false;
      }
    }


    // ==========================================================
    // === Skill data management =====
    // ==========================================================

    /// <summary>
    /// Get the current (experience level specific) data from the manager
    /// </summary>
    /// <returns></returns>
    public AdvSkillObjectData GetSkillDataFromManager()
    {
      // Requires the manager reference, its world and its skill manager to be set. The key is
      // skill type plus current level, and callers here treat a null result as no data.
      return this.mObjectMgrReference.AdvWorldRef.SkillManager.GetSkillData(this.mSkillType, this.mSkillExperienceLevel.Level.Value);
    }

    /// <summary>
    /// Get the current skill level (0: novice..5: master)
    /// </summary>
    /// <returns></returns>
    public int GetSkillLevel()
    {
      return mSkillExperienceLevel.Level.Value;
    }

    /// <summary>
    /// Get the cost value to be paid before a usage taking place.
    /// </summary>
    /// <returns></returns>
    public int GetUsageCost()
    {
      // Only PerUsageOnce costs are charged up front. Every other cost type yields 0 here.
      if (mSkillData.SkillUsageCostTypeValue == AdvSkillManager.SkillUsageCostType.PerUsageOnce)
      {
        return this.mSkillData.SkillUsageCostValue;
      }
      return 0;
    }
    /// <summary>
    /// Get the value which allows the figure to level up
    /// </summary>
    /// <returns></returns>
    public int GetLevelUpCost()
    {
      return mSkillData.LevelupCost;
    }

    /// <summary>
    /// Is the max skill level (5: Master) reached?
    /// </summary>
    /// <returns></returns>
    public bool CheckSkillLevelMax()
    {
      // Any level value of 4 or more counts as max, so LevelUp adds no levels once 4 is reached.
      if (mSkillExperienceLevel.Level.Value < 4)
      {
        // not max level (5)
        return false;
      }
      else
      {
        return true;
      }
    }

    /// <summary>
    /// Let this Devive start the usage-cool down for the next use.
    /// </summary>
    /// <param name="_acutaltimems"></param>
    public void StartCoolDown(int _acutaltimems)
    {
      // start cool down
      this.mCoolDownRunning = true;
      // Worked example: started at 10000 with a CoolDownTime of 2500, Process clears the flag on
      // the first timer above 12500. At exactly 12500 the cooldown is still running.
      this.mCoolDownTimeStarted = _acutaltimems;
      // end of processing will stop cool down in method Process
    }

    /// <summary>
    /// Let this device level up
    /// </summary>
    public void LevelUp()
    {

      // check level max
      if (CheckSkillLevelMax())
      {
        return;
      }

      // Raises the level by one only. mSkillData is not re-fetched here, so it keeps the previous
      // level's values until InitSkillDataFromManager or ResetToTemplateData runs.
      mSkillExperienceLevel.GainLevel(1);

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

    // ==========================================================
    // === SOLLETIX data management =====
    // ==========================================================

    /// <summary>
    /// Create a serializable data object from this
    /// </summary>
    /// <returns></returns>
    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
    {
      AdvObjectItemSkillDeviceData lData = new AdvObjectItemSkillDeviceData();
      WriteDataObject( _advsyscontext, lData);

      return lData;
    }

    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
      if (!(_dataobj is AdvObjectItemSkillDeviceData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectItemSkillDeviceData lData = (AdvObjectItemSkillDeviceData)_dataobj; 

      lData.mSkillTypeValue = mSkillType;
      // New instances, so the saved data shares no Experience or skill data object with the live
      // device.
      lData.mSkillExperienceLevel = new Experience( mSkillExperienceLevel );
      lData.mSkillData = new AdvSkillObjectData( mSkillData );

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
      if (!(_dataobj is AdvObjectItemSkillDeviceData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectItemSkillDeviceData lData = (AdvObjectItemSkillDeviceData)_dataobj;

      // Cooldown is not saved. Loading always leaves the device with no cooldown running.
      mCoolDownRunning = false;
      mCoolDownTimeStarted = 0;
      mSkillType = lData.mSkillTypeValue;
      mSkillExperienceLevel = new Experience( lData.mSkillExperienceLevel );
      mSkillData = new AdvSkillObjectData( lData.mSkillData );
    }



  }

  /// <summary>
  /// Serializable device state: skill type, experience and the skill data for the current level.
  /// Cooldown state is not part of it.
  /// </summary>
  [Serializable]
  public class AdvObjectItemSkillDeviceData : AdvObjectItemData
  {
    /// <summary>
    /// The Experience value will determine the skill level the player has reached. The data therefore is not stored locally
    /// but in the skill manager. This experience can also level up.
    /// </summary>
    //---public---Experience------------
    public Experience mSkillExperienceLevel;
    /// <summary>
    /// The type if this device
    /// </summary>
    //---public---AdvSkillManager.SkillType------------
    public AdvSkillManager.SkillType mSkillTypeValue;
    /// <summary>
    /// Current (experience level determined) data of this device.
    /// </summary>
    //---public---AdvSkillObjectData------------
    public AdvSkillObjectData mSkillData;

    public AdvObjectItemSkillDeviceData() : base()
    {
      mSkillExperienceLevel = new Experience();
      mSkillTypeValue = AdvSkillManager.SkillType.None;
      mSkillData = new AdvSkillObjectData();
    }

    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
    {
      return new AdvObjectItemSkillDevice(_mObjectMgrReference);
    }
  }

}
