/*
 * Holds a fixed table of skill definitions, one AdvSkillObjectData per skill type and device
 * level, in a two-dimensional array whose row is the SkillType ordinal and whose column is the
 * level from 0 to 4. The constructor only allocates the 9 by 5 array, whose entries all start as
 * null. StartUp fills rows 0 to 6 with hard-coded values, so GetSkillData is only useful after
 * StartUp has run. Lookups return the stored instances themselves, and their setters are public.
 * The save and restore methods carry no table data; the table comes only from StartUp.
 */
using System;
using Phase.NET.Modules;

namespace ObneZa.AdvSys
  {
  /// <summary>
  /// Skill manager: management class for triggering skill or psionic actions.
  /// Has a predefined set of skills implemented and predefined skill values.
  /// </summary>
  public class AdvSkillManager
    {

    //
    // data types ...
    //
    public enum SkillType
      {
      /// <summary>
      /// None takes row 0, so each later type's row index equals its ordinal: EmergencyHeal is 1,
      /// Shockwave 2, and so on up to ShieldSelf at 8.
      /// </summary>
      None,
      EmergencyHeal, Shockwave, Defense, WeaponIncreaseEfficiency, WeaponIncreaseAccuracy, InflictCombatEffectSleep,
      Cure, ShieldSelf,
      /// <summary>
      /// Max is not a skill; its ordinal 9 sizes the first array dimension, so it must stay last.
      /// </summary>
      Max
      }
    public enum SkillDimension
      {
      All, Physical, Ray, Spectral
      }

    public enum SkillUsage { Active, Passive }
    public enum SkillUsageCostType { None, PerUsageOnce }
    /// <summary>
    /// Number of levels per skill and the size of the second array dimension; valid levels run from
    /// 0 to 4.
    /// </summary>
    public const int SkillDeviceLevelMax = 5;


    //
    // data members ...
    //
    public AdvSkillObjectData[,] mSkillDefArray;
    /// <summary>
    /// Set by StartUp; it is null before that call and is not read by the shown methods.
    /// </summary>
    protected AdvWorld mWorld;

    //
    // public cosntructors and destructors ...
    //
    public AdvSkillManager()
      {
      mWorld = null;
      // All entries are null until StartUp assigns them.
      mSkillDefArray = new AdvSkillObjectData[(int)SkillType.Max, SkillDeviceLevelMax];
      }

    //
    // public methods ...
    //
    public void StartUp(AdvWorld _worldref)
      {
      mWorld = _worldref;

      //
      // [con]
      // for all :: instant
      // level 0 -- no extra skills
      mSkillDefArray[0, 0] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 0, SkillUsageCostType.PerUsageOnce, 0, 0, 0);
      // Row 0 belongs to SkillType.None: every level has zero cost, cooldown, level-up cost and
      // value.
      mSkillDefArray[0, 1] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 0, SkillUsageCostType.PerUsageOnce, 0, 0, 0);
      mSkillDefArray[0, 2] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 0, SkillUsageCostType.PerUsageOnce, 0, 0, 0);
      mSkillDefArray[0, 3] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 0, SkillUsageCostType.PerUsageOnce, 0, 0, 0);
      mSkillDefArray[0, 4] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 0, SkillUsageCostType.PerUsageOnce, 0, 0, 0);
      // emergency healing
      mSkillDefArray[1, 0] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 10, SkillUsageCostType.PerUsageOnce, 2000, 100, 0);
      // Arguments read as usage, dimension, usage cost, cost type, cooldown in ms, level-up cost
      // and skill value; this level 1 entry costs 25 per use and has a 2500 ms cooldown.
      mSkillDefArray[1, 1] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 25, SkillUsageCostType.PerUsageOnce, 2500, 100, 0);
      mSkillDefArray[1, 2] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 40, SkillUsageCostType.PerUsageOnce, 3000, 100, 0);
      mSkillDefArray[1, 3] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 55, SkillUsageCostType.PerUsageOnce, 3500, 125, 0);
      mSkillDefArray[1, 4] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.All, 70, SkillUsageCostType.PerUsageOnce, 4000, 150, 0);
      // shockwave
      mSkillDefArray[2, 0] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 10, SkillUsageCostType.PerUsageOnce, 2000, 100, 0);
      mSkillDefArray[2, 1] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 20, SkillUsageCostType.PerUsageOnce, 2500, 100, 0);
      mSkillDefArray[2, 2] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 30, SkillUsageCostType.PerUsageOnce, 3000, 100, 0);
      mSkillDefArray[2, 3] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 50, SkillUsageCostType.PerUsageOnce, 3500, 125, 0);
      mSkillDefArray[2, 4] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 65, SkillUsageCostType.PerUsageOnce, 4000, 150, 0);
      // defense
      mSkillDefArray[3, 0] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 10);
      // Passive rows use cost type None with zero cost and cooldown; only the skill value grows
      // with level, here from 10 at level 0 to 50 at level 4.
      mSkillDefArray[3, 1] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 20);
      mSkillDefArray[3, 2] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 30);
      mSkillDefArray[3, 3] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 40);
      mSkillDefArray[3, 4] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 50);
      // weapon efficiency
      mSkillDefArray[4, 0] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 5);
      // The efficiency and accuracy rows hold identical values, rising by 5 per level up to 25.
      mSkillDefArray[4, 1] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 10);
      mSkillDefArray[4, 2] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 15);
      mSkillDefArray[4, 3] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 20);
      mSkillDefArray[4, 4] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 25);
      // weapon accuracy
      mSkillDefArray[5, 0] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 5);
      mSkillDefArray[5, 1] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 10);
      mSkillDefArray[5, 2] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 15);
      mSkillDefArray[5, 3] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 20);
      mSkillDefArray[5, 4] = new AdvSkillObjectData(SkillUsage.Passive, SkillDimension.Physical, 0, SkillUsageCostType.None, 0, 100, 25);
      // sleep
      mSkillDefArray[6, 0] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 10, SkillUsageCostType.PerUsageOnce, 2000, 10, 0);
      // Sleep rows keep a level-up cost of 10 at every level, while the other active skills use
      // 100 to 150.
      mSkillDefArray[6, 1] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 20, SkillUsageCostType.PerUsageOnce, 2500, 10, 0);
      mSkillDefArray[6, 2] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 30, SkillUsageCostType.PerUsageOnce, 3000, 10, 0);
      mSkillDefArray[6, 3] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 40, SkillUsageCostType.PerUsageOnce, 3500, 10, 0);
      mSkillDefArray[6, 4] = new AdvSkillObjectData(SkillUsage.Active, SkillDimension.Physical, 50, SkillUsageCostType.PerUsageOnce, 4000, 10, 0);
      }

    /// <summary>
    /// Does nothing; the table and the world reference are left as they are.
    /// </summary>
    public void ShutDown()
      {
      }

    /// <summary>
    /// Returns the shared stored entry, not a copy. For example, GetSkillData(Shockwave, 3) reads
    /// row 2, column 3 and yields cost 50, cooldown 3500 ms and level-up cost 125. Cure and
    /// ShieldSelf return null because StartUp leaves rows 7 and 8 unassigned, and before StartUp
    /// every call returns null.
    /// </summary>
    public AdvSkillObjectData GetSkillData(SkillType _skilltype, int _level)
      {
      // Only the level is range-checked: an out-of-range level yields null, while a skill type of
      // Max or beyond makes the array access below throw IndexOutOfRangeException.
      if (_level < 0 || _level >= SkillDeviceLevelMax)
        return null;
      return mSkillDefArray[(int)_skilltype, _level];
      }


    /// <summary>
    /// Builds an empty AdvSkillManagerData and passes it through WriteDataObject, which only checks
    /// it.
    /// </summary>
    public AdvSkillManagerData CreateDataObject(AdvSystemContext _advsyscontext)
      {
      AdvSkillManagerData resdata = new AdvSkillManagerData();
      WriteDataObject(_advsyscontext, resdata);
      return resdata;
      }

    public void WriteDataObject(AdvSystemContext _advsyscontext, AdvSkillManagerData _dataobj)
      {
      // Null is the only rejected input; no manager state is written to the data object.
      if (_dataobj == null)
        throw new Exception("Wrong parameter type");
      }

    public void RelocateFromDataObject(AdvSystemContext _advsyscontext, AdvSkillManagerData _dataobj)
      {
      // Restores nothing either; the manager keeps whatever table its own StartUp produced.
      if (_dataobj == null)
        throw new Exception("Wrong parameter type");
      }

    }

  /// <summary>
  /// Serializable with no fields, so saved state holds no skill data.
  /// </summary>
  [Serializable]
  public class AdvSkillManagerData
    {
    public AdvSkillManagerData()
      {
      }
    }

  /// <summary>
  /// One definition for a single skill and level; all seven values are plain fields exposed through
  /// public get and set.
  /// </summary>
  [Serializable]
  public class AdvSkillObjectData
    {
    private AdvSkillManager.SkillUsage mSkillUsage;
    private AdvSkillManager.SkillDimension mSkillDimension;
    /// <summary>
    /// Amount charged when the skill is used; in the shown table it is non-zero only together with
    /// cost type PerUsageOnce.
    /// </summary>
    private int mSkillUsageCost;
    private AdvSkillManager.SkillUsageCostType mSkillUsageCostType;
    /// <summary>
    /// cool down time in ms GAME time - somehow dependend on the level of the skill device.
    /// </summary>
    private int mCoolDownTime;
    private int mLevelupCost;
    /// <summary>
    /// Strength of a passive effect in the shown table; every active row leaves it at 0.
    /// </summary>
    private int mSKillValue;

    public AdvSkillManager.SkillUsage SkillUsageValue { get { return mSkillUsage; } set { mSkillUsage = value; } }
    public AdvSkillManager.SkillDimension SkillDimensionValue { get { return mSkillDimension; } set { mSkillDimension = value; } }
    public int SkillUsageCostValue { get { return mSkillUsageCost; } set { mSkillUsageCost = value; } }
    public AdvSkillManager.SkillUsageCostType SkillUsageCostTypeValue { get { return mSkillUsageCostType; } set { mSkillUsageCostType = value; } }
    public int CoolDownTime { get { return mCoolDownTime; } set { mCoolDownTime = value; } }
    public int LevelupCost { get { return mLevelupCost; } set { mLevelupCost = value; } }
    public int SKillValue { get { return mSKillValue; } set { mSKillValue = value; } }

    /// <summary>
    /// These defaults differ from row 0 of the table, using dimension Physical and cost type None.
    /// </summary>
    public AdvSkillObjectData()
      {
      mSkillUsage = AdvSkillManager.SkillUsage.Active;
      mSkillDimension = AdvSkillManager.SkillDimension.Physical;
      mSkillUsageCost = 0;
      mSkillUsageCostType = AdvSkillManager.SkillUsageCostType.None;
      mCoolDownTime = 0;
      mLevelupCost = 0;
      mSKillValue = 0;
      }

    /// <summary>
    /// Copies all seven fields; a null source throws NullReferenceException.
    /// </summary>
    public AdvSkillObjectData(AdvSkillObjectData _obj)
      {
      this.mSkillUsage = _obj.mSkillUsage;
      this.mSkillDimension = _obj.mSkillDimension;
      this.mSkillUsageCost = _obj.mSkillUsageCost;
      this.mSkillUsageCostType = _obj.mSkillUsageCostType;
      this.mCoolDownTime = _obj.mCoolDownTime;
      this.mLevelupCost = _obj.mLevelupCost;
      this.mSKillValue = _obj.mSKillValue;
      }

    public AdvSkillObjectData(AdvSkillManager.SkillUsage _usage, AdvSkillManager.SkillDimension _dimension,
      int _cost, AdvSkillManager.SkillUsageCostType _costtype, int _cooldown, int _levelupcost, int _skillvalue)
      {
      this.mSkillUsage = _usage;
      this.mSkillDimension = _dimension;
      this.mSkillUsageCost = _cost;
      this.mSkillUsageCostType = _costtype;
      this.mCoolDownTime = _cooldown;
      this.mLevelupCost = _levelupcost;
      this.mSKillValue = _skillvalue;
      }
    }


  }
