/*
 * Stores one integer speed per combat use mode, with 9999 marking a mode that has no speed set.
 */
namespace ObneZa.libfunc
{
	public class CombatUseSpeed
	{
		public enum CombatUseSpeedMode
		{
			Fast = 0,
			Normal = 1,
			Aimed = 2,
			Max = 3
		}

		public const int			CombatUseSpeedInvalidValue = 9999;
		public int[]				mCombatUseSpeedValues;

		public CombatUseSpeed()
		{
			// Max is the slot count (3), not a mode; every slot starts at 9999.
			mCombatUseSpeedValues = new int[(int)CombatUseSpeedMode.Max];

			for (int i = 0; i < (int)CombatUseSpeedMode.Max; ++i)
			{
				mCombatUseSpeedValues[i] = CombatUseSpeedInvalidValue;
			}
		}

		public CombatUseSpeed(CombatUseSpeed _obj)
		{
			// Values are copied into a new array, so the copy and the source do not share slots.
			mCombatUseSpeedValues = new int[(int)CombatUseSpeedMode.Max];

			for (int i = 0; i < (int)CombatUseSpeedMode.Max; ++i)
			{
				mCombatUseSpeedValues[i] = _obj.mCombatUseSpeedValues[i];
			}
		}

		public virtual CombatUseSpeed CopyMe()
		{
			return new CombatUseSpeed(this);
		}

		public bool CheckSpeed(CombatUseSpeedMode _mode)
		{
			// Max has no slot: CheckSpeed returns false for it, GetSpeed returns 0 and SetSpeed
			// ignores it.
			if (_mode == CombatUseSpeedMode.Max)
			{
				return false;
			}

			if (mCombatUseSpeedValues[(int)_mode] != CombatUseSpeedInvalidValue)
			{
				return true;
			}

			return false;
		}

		public int GetSpeed(CombatUseSpeedMode _mode)
		{
			if (_mode == CombatUseSpeedMode.Max)
			{
				return 0;
			}

			// An unset mode returns 9999, so callers check with CheckSpeed first.
			return mCombatUseSpeedValues[(int)_mode];
		}

		public void SetSpeed(CombatUseSpeedMode _mode, int _value)
		{
			if (_mode == CombatUseSpeedMode.Max)
			{
				return;
			}
			
			// Setting 9999 marks the mode as unset again.
			mCombatUseSpeedValues[(int)_mode] = _value;
		}
	}
}
