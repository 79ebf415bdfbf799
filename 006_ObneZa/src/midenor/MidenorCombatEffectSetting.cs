namespace ObneZa.midenor
{
  /// <summary>
  /// This object holds all the effects that a CombatItem will carry to its target.
  /// </summary>
  public class MidenorCombatEffectSetting
  {
    /// <summary>
    /// The array is indexed by CombatEffect cast to int. Both constructors allocate nine entries,
    /// so CombatEffect values must lie in 0..8.
    /// </summary>
    public MidenorCombatEffectSetting.CombatEffectData[] mEffectData;

    public MidenorCombatEffectSetting()
    {
      this.mEffectData = new MidenorCombatEffectSetting.CombatEffectData[9];
      this.ResetAllEffects();
    }

    /// <summary>
    /// Each entry is cloned, so later changes to the copy do not reach _obj. _obj needs nine
    /// non-null entries.
    /// </summary>
    public MidenorCombatEffectSetting(MidenorCombatEffectSetting _obj)
    {
      this.mEffectData = new MidenorCombatEffectSetting.CombatEffectData[9];
      for (int _effect = 0; _effect < 9; ++_effect)
        this.mEffectData[_effect] = new MidenorCombatEffectSetting.CombatEffectData(_obj.mEffectData[_effect]);
    }

    /// <summary>
    /// Clone self, works like the copy constructor but returns a new object.
    /// </summary>
    /// <returns></returns>
    public virtual MidenorCombatEffectSetting CopyMe()
    {
      return new MidenorCombatEffectSetting(this);
    }

    public void ResetAllEffects()
    {
      // Each entry is replaced with a new zeroed object, so entries fetched earlier through
      // GetEffect keep their old values.
      for (int _effect = 0; _effect < 9; ++_effect)
        this.ClearEffect((CombatEffect) _effect);
    }

    /// <summary>
    /// place all effects from _obj into self.
    /// </summary>
    /// <param name="_obj"></param>
    public void AddCompleteTable(MidenorCombatEffectSetting _obj)
    {
      for (int _effect = 0; _effect < 9; ++_effect)
        this.AddEffect((CombatEffect) _effect, _obj.GetEffect((CombatEffect) _effect));
    }

    /// <summary>
    /// This function will add the percentage given in the  argument onto the probability member.
    /// </summary>
    /// <param name="_percentage">Integer value. Full percentage = 100, Negative values possible.</param>
    public void AddProbabilityPercentageToAllEffects(int _percentage)
    {
      // Each probability is scaled relative to itself. For example, 0.4 with 50 becomes 0.6, and
      // with -100 it becomes 0. A zero probability stays zero.
      for (int index = 0; index < 9; ++index)
        this.mEffectData[index].mProbability += this.mEffectData[index].mProbability / 100f * (float) _percentage;
    }

    public void ClearEffect(CombatEffect _effect)
    {
      this.mEffectData[(int) _effect] = new MidenorCombatEffectSetting.CombatEffectData();
    }

    /// <summary>
    /// This returns the stored entry itself, not a copy, so changing it changes this setting.
    /// </summary>
    public MidenorCombatEffectSetting.CombatEffectData GetEffect(CombatEffect _effect)
    {
      return this.mEffectData[(int) _effect];
    }

    /// <summary>
    /// The fields are copied into the existing entry, so _data stays independent of this setting.
    /// </summary>
    public void SetEffect(CombatEffect _effect, MidenorCombatEffectSetting.CombatEffectData _data)
    {
      this.mEffectData[(int) _effect].mEffectValue = _data.mEffectValue;
      this.mEffectData[(int) _effect].mProbability = _data.mProbability;
    }

    public void SetEffect(CombatEffect _effect, float _probability, double _value)
    {
      this.mEffectData[(int) _effect].mEffectValue = _value;
      this.mEffectData[(int) _effect].mProbability = _probability;
    }

    /// <summary>
    /// The sums are not clamped, so repeated adds can raise the probability without limit.
    /// </summary>
    public void AddEffect(CombatEffect _effect, MidenorCombatEffectSetting.CombatEffectData _data)
    {
      this.mEffectData[(int) _effect].mEffectValue += _data.mEffectValue;
      this.mEffectData[(int) _effect].mProbability += _data.mProbability;
    }

    /// <summary>
    /// This is the per-effect information that will be carried.
    /// </summary>
    public class CombatEffectData
    {
      public float mProbability;
      public double mEffectValue;

      public CombatEffectData()
      {
        this.mProbability = 0.0f;
        this.mEffectValue = 0.0;
      }

      public CombatEffectData(MidenorCombatEffectSetting.CombatEffectData _obj)
      {
        this.mProbability = _obj.mProbability;
        this.mEffectValue = _obj.mEffectValue;
      }
    }
  }
}
