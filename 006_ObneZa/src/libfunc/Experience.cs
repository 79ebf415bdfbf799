using System;

using Phase.NET.Modules;

/// **********************************************************************************************************
/// Wanderers Amazing Ignorant Quest
/// 
/// *********** Experience.cs
/// 
/// Version 1.0.53
/// 
/// Defines an experience object, which tells about level and xp.
/// A hero or enemy may be of higher level than another, and gains
/// particular benefits from this status.
/// 
/// **********************************************************************************************************

namespace ObneZa.libfunc
{
	/// <summary>
	/// Experience class, part two fo the hero group
	/// </summary>
	[Serializable()]
	public class Experience
	{
		#region ********************** variables

		/// <summary>
		/// Current level
		/// </summary>
		public ClampedValue<int> mLevel;
		
		/// <summary>
		/// Experience points
		/// </summary>
		public ClampedValue<int> mXP;

		/// <summary>
		/// Counts deaths, level corrosion
		/// </summary>
		public int mDeathCount;
		
		#endregion

		#region ********************** query methods

		/// <summary>
		/// Tells the actual level
		/// </summary>
		public ClampedValue<int> Level
		{
			get { return mLevel; }
		}

		/// <summary>
		/// Tells the actual xp value
		/// </summary>
		public ClampedValue<int> XP
		{
			get { return mXP; }
		}

		/// <summary>
		/// Tells the actual death count
		/// </summary>
		public int DeathCount
		{
			get { return mDeathCount; }
		}

		/// <summary>
		/// Tells the maximum xp for next level up
		/// </summary>
		public int XPMax
		{
			// Points needed for the next level up.
			get { return mXP.Max; }
		}

		#endregion

		#region ********************** manipulation methods

		/// <summary>
		/// Empty constructor
		/// </summary>
		public Experience()
		{
			this.mLevel = new ClampedValue<int>();
			this.mXP = new ClampedValue<int>();
			
			// With level 0 and max 0, GainLevel and SetLevel never change anything.
			this.mLevel.Value = 0;
			this.mLevel.Max = 0;
			this.mXP.Max = 1000;
			
			this.mDeathCount = 0;
		}

		/// <summary>
		/// Constructor, with explicitly given start and end level
		/// </summary>
		/// <param name="_actuallevel"></param>
		/// <param name="_endinglevel"></param>
		public Experience(int _actuallevel, int _endinglevel)
		{
			this.mLevel = new ClampedValue<int>();
			this.mXP = new ClampedValue<int>();
			
			this.mLevel.Value = _actuallevel;
			this.mLevel.Max = _endinglevel;
			this.mXP.Max = 1000;
			
			this.mDeathCount = 0;
		}

		/// <summary>
		/// Full explicit constructor
		/// </summary>
		/// <param name="_actuallevel"></param>
		/// <param name="_endinglevel"></param>
		/// <param name="_xpmax"></param>
		public Experience(int _actuallevel, int _endinglevel, int _xpmax)
		{
			this.mLevel = new ClampedValue<int>();
			this.mXP = new ClampedValue<int>();
			
			this.mLevel.Value = _actuallevel;
			this.mLevel.Max = _endinglevel;
			this.mXP.Max = _xpmax;
			
			this.mDeathCount = 0;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="_xp"></param>
		public Experience(Experience _xp)
		{
			this.mLevel = new ClampedValue<int>();
			this.mXP = new ClampedValue<int>();
			
			// Bounds are copied before Value so the value is set against the source's limits, not
			// the defaults.
			this.mLevel.Max = _xp.mLevel.Max;
			this.mLevel.Min = _xp.mLevel.Min;
			this.mLevel.Value = _xp.mLevel.Value;
			this.mXP.Max = _xp.mXP.Max;
			this.mXP.Min = _xp.mXP.Min;
			this.mXP.Value = _xp.mXP.Value;
			
			this.mDeathCount = _xp.mDeathCount;
		}

		/// <summary>
		/// Add an amount of experience points. May increase levels or null level up progress, if maximum is reached.
		/// </summary>
		/// <param name="_xp"></param>
		/// <returns></returns>
		public bool GainXP(int _xp)
		{
			bool result;
			// Overflow is taken from the room left before adding. E.g. Max 1000, Value 900, gain
			// 250 gives 150 left, which is added again after the first add.
			int xp_left = _xp - (this.mXP.Max - this.mXP.Value);
			
			result = AddXPCheckLevelUp(_xp);
			
			if (xp_left > 0)
			{
				AddXPCheckLevelUp(xp_left);
			}
			
			// Only the first add decides the result; a level up from the leftover is not reported.
			return result;
		}

		/// <summary>
		/// Tells how many levels to advance
		/// </summary>
		/// <param name="_levels"></param>
		public void GainLevel(int _levels)
		{
			// Only the level before the step is checked against Max, so a step of several levels
			// can go past it.
			if (mLevel.Value < mLevel.Max)
			{
				mXP.Value = 0;
				mLevel.Value += _levels;
				// A level change clears the death count, so the next death costs nothing again.
				mDeathCount = 0;
				// The next threshold scales with the level, e.g. level 3 needs 3000; level 0 gives
				// a threshold of 0.
				mXP.Max = mLevel.Value * 1000;
			}
		}

		/// <summary>
		/// Set level explicit
		/// </summary>
		/// <param name="_level"></param>
		public void SetLevel(int _level)
		{
			if (mLevel.Value < mLevel.Max)
			{
				mXP.Value = 0;
				mLevel.Value = _level;
				mDeathCount = 0;
				mXP.Max = mLevel.Value * 1000;
			}
		}

		/// <summary>
		/// Force a loss of xp points
		/// </summary>
		/// <param name="_xp"></param>
		public void LoseXP(int _xp)
		{
			// No lower bound is checked here; a negative amount adds points.
			this.mXP.Value -= _xp;
		}

		/// <summary>
		/// Force a loss of xp points. Amount is taken in percent of max xp.
		/// </summary>
		/// <param name="_xp_percent"></param>
		public void LoseXPPercent(int _xp_percent)
		{
			// Integer division truncates, e.g. 10 percent of 1005 gives 100.
			int xp = (_xp_percent * this.mXP.Max) / 100;
			
			this.mXP.Value -= xp;
		}
		
		/// <summary>
		/// Handles internal state after death
		/// </summary>
		private void HandleDeath()
		{
			// Post-increment: the switch sees the count before this death. The first call loses
			// nothing, the second 10 percent, every later one 30 percent.
			switch (this.mDeathCount++)
			{
				// no death
				case 0: { break; }

				// first death
				case 1: { this.LoseXPPercent(10); break; }

				// more than one death
				default: { this.LoseXPPercent(30); break; }
			}
		}
		
		/// <summary>
		/// Gain xp and check if ending level is reached; if so, start level up.
		/// </summary>
		/// <param name="_xp"></param>
		/// <returns></returns>
		protected bool AddXPCheckLevelUp(int _xp)
		{
			this.mXP.Value += _xp;
			// Only exact equality with Max starts a level up.
			if (this.mXP.Value == this.mXP.Max)
			{
				GainLevel(1);
				return true;
			}
			return false;
		}
		
		#endregion
	}
}
