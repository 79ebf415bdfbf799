#region Using


using Phase.NET.Base;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.Visual;

#endregion

namespace ObneZa.effect
{
	//*************************************************************************
	/// <summary>
	/// Base class for all different types of effects. 
	/// </summary>
	public class EffectObject
	{
		//***********************************************************************
		#region Variables

		protected EffectManager.EffectType mObjectType;
		/// <summary>
		/// Read-only outside the class; derived effects set mObjectType in their own constructors.
		/// </summary>
		public EffectManager.EffectType ObjectType { get { return mObjectType; } }

		#endregion

		//***********************************************************************
		#region INTI

		//==================================================================
		/// <summary>
		/// Initializes the effect object
		/// </summary>
		public EffectObject()
		{
			// An effect keeps the Invalid type until a derived class sets a real one.
			mObjectType = EffectManager.EffectType.Invalid;
		}

		#endregion

		//***********************************************************************
		#region EXEC

		//------------------------------------------------------------------
		/// <summary>
		/// Executes this object only.
		/// </summary>
		public virtual void Execute()
		{
		}

		#endregion
	}
}
