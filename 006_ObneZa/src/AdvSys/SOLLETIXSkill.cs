#region ================== Namespaces

using System;

#endregion

namespace ObneZa.AdvSys
{
	/// <summary>
	/// The skills of SOLLETIX: the levels a skill passes through, used as index into the skill token lists
	/// </summary>
	public class SOLLETIXSkill
	{
		/// <summary>
		/// Event data of a skill, holds the level steps of the skills
		/// </summary>
		public class SOLLETIXSkillEventArgs : EventArgs
		{
			/// <summary>
			/// The levels are zero-based so they can index the skill token lists directly: One = 0
			/// .. Five = 4.
			/// </summary>
			public enum EmergencyHealLevel
			{
				One = 0,
				Two,
				Three,
				Four,
				Five
			};

			public enum ShockwaveLevel
			{
				One = 0,
				Two,
				Three,
				Four,
				Five
			};

			public enum EffectSleepLevel
			{
				One = 0,
				Two,
				Three,
				Four,
				Five
			};

			/// <summary>
			/// Cool down circle: None (full) .. Eight
			/// </summary>
			public enum CircleLevel
			{
				/// <summary>
				/// None is 0 and Eight is 8, which gives nine values, unlike the five-step level
				/// enums.
				/// </summary>
				None = 0,
				One,
				Two,
				Three,
				Four,
				Five,
				Six,
				Seven,
				Eight
			};
		}
	}
}
