/*
 * An experience reward with an on/off flag. Both start as 0 and false, and the copy constructor
 * and CopyMe duplicate them field by field.
 */
using Phase.NET.GfxBase;
using ObneZa.libfunc;


namespace ObneZa.AdvSys
{
	// /////////////////////////////////////////////////////////////////////////////
	// /////////////////////////////////////////////////////////////////////////////
	public class AdvReward
	{
		public int mExperience;
		public bool mExperienceActive;

		public AdvReward()
		{
			mExperience = 0;
			mExperienceActive = false;
		}

		public AdvReward( AdvReward _obj )
		{
			mExperience = _obj.mExperience;
			mExperienceActive = _obj.mExperienceActive;
		}

		/// <summary>
		/// CopyMe is virtual and here returns a new AdvReward built by the copy constructor.
		/// </summary>
		public virtual AdvReward CopyMe()
		{
			return new AdvReward( this );
		}

		// initialize experience settings ////////////////////////////////////////////////////
		public void Init( int _experience, bool _active )
		{
			mExperience = _experience;
			mExperienceActive = _active;
		}
	}
}
