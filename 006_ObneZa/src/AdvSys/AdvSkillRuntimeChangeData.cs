using System;
using ObneZa.AdvObjects;

namespace ObneZa.AdvSys
  {
  /// <summary>
  /// Runtime changes the equipped (passive) skill devices of a figure give: the sum of their skill values,
  /// by the kind of skill. Values are percentages (weapon accuracy/efficiency) or a power bonus (defense).
  /// </summary>
  [Serializable]
  public class AdvSkillRuntimeChangeData
    {
    private float mDefenseChange;
    private float mWeaponAccuracy;
    private float mWeaponEfficiency;

    public float DefenseChange { get { return mDefenseChange; } set { mDefenseChange = value; } }
    public float WeaponAccuracy { get { return mWeaponAccuracy; } set { mWeaponAccuracy = value; } }
    public float WeaponEfficiency { get { return mWeaponEfficiency; } set { mWeaponEfficiency = value; } }

    public AdvSkillRuntimeChangeData()
      {
      Clear();
      }

    /// <summary>
    /// Resets all three sums to zero, the state before any device is added.
    /// </summary>
    public void Clear()
      {
      mDefenseChange = 0;
      mWeaponAccuracy = 0;
      mWeaponEfficiency = 0;
      }

    /// <summary>
    /// Adds the skill value of a skill device to the change its kind of skill gives.
    /// </summary>
    public void AddSkillRuntime(AdvObjectItemSkillDevice _skill)
      {
      // The three checks are separate ifs rather than else-if. A device that reports more than one
      // kind adds its full skill value to each matching change. The sums are never clamped here.
      if (_skill.IsDefense())
        mDefenseChange += _skill.SkillData.SKillValue;
      if (_skill.IsWeaponEfficiency())
        mWeaponEfficiency += _skill.SkillData.SKillValue;
      if (_skill.IsWeaponAccuracy())
        mWeaponAccuracy += _skill.SkillData.SKillValue;
      }
    }
  }
