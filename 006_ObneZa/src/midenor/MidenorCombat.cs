/*
 * An empty combat record: it has no fields, both constructors do nothing, and CopyMe builds a new
 * instance through the copy constructor. A copy therefore carries no state from the original.
 */
#region Using


using Phase.NET.Base;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.Skillsystem;

#endregion

namespace ObneZa.midenor
{
	//*****************************************************************************
	//*****************************************************************************
	/// <summary>
	/// This class holds all combat infos that are relevant to Midenor
	/// </summary>
	public class MidenorCombat
	{
		//*************************************************************************
		#region Variables

		#endregion

		//*************************************************************************
		#region INIT
		//-------------------------------------------------------------------------
		public MidenorCombat()
		{
		}

		//-------------------------------------------------------------------------
		public MidenorCombat(MidenorCombat _obj)
		{
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Copies the object data.
		/// </summary>
		public virtual MidenorCombat CopyMe()
		{
			// Being virtual, the method can be overridden so that a derived class returns a copy
			// of its own type together with its own fields.
			return (new MidenorCombat(this));
		}


		#endregion
	}
}
