using System;
using Phase.NET.Modules;

///\file Tacked_ObjectPosition.cs

namespace ObneZa.AdvSys
{
	///\brief a tacked position
	///\ingroup editor_engine
	[Serializable]
	public class Tacked_ObjectPosition : Tacked_ObjectBase
	{
		///\brief default constructor
		public Tacked_ObjectPosition()
			: base()
		{
			// Every constructor sets the tacker type after the base constructor has run, so an
			// object built from any Tacked_ObjectBase ends up as a Position tacker.
			mTackerType = Tacked_Manager.TackerType.Position;
		}

		///\brief constructor
		public Tacked_ObjectPosition(UInt64 _unique_id) : base(_unique_id)
		{
			mTackerType = Tacked_Manager.TackerType.Position;
		}

		///\brief copy constr.
		public Tacked_ObjectPosition(Tacked_ObjectBase _obj): base(_obj)
		{
			mTackerType = Tacked_Manager.TackerType.Position;
		}
		#region Methods

		///\brief creates a copy from this object
		public override Tacked_ObjectBase CopyMe()
		{
			// The copy is a Tacked_ObjectPosition even when it is reached through a
			// Tacked_ObjectBase reference.
			return new Tacked_ObjectPosition(this);
		}
		#endregion
	}
}
