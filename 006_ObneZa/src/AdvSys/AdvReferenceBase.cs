/*
 * Holds a referring object's name with a reference-type tag; the simple variant adds a reference
 * name and token kind. CopyMe clones polymorphically through copy constructors that demand
 * identical runtime types.
 */
using System;

namespace ObneZa.AdvSys
{
	#region Condition structures
	#region AdvReferenceBase
	public class AdvReferenceBase
	{
		public AdvReferenceList.AdvReferenceType ReferenceType
		{
			get;
			set;
		}


		public string ReferringObjectName
		{
			get;
			set;
		}


		public AdvReferenceBase(string _objname)
		{
			ReferenceType = AdvReferenceList.AdvReferenceType.Name;
			ReferringObjectName = _objname;
		}


		/// <summary>
		/// Copying succeeds only between identical runtime types. Copying an AdvReferenceSimple
		/// passes because this.GetType() already reports the derived type while the base
		/// constructor runs.
		/// </summary>
		public AdvReferenceBase(AdvReferenceBase _obj)
		{
			if (_obj.GetType() != this.GetType())
			{
				throw new Exception("Invalid copy target !");
			}
			ReferenceType = _obj.ReferenceType;
			ReferringObjectName = _obj.ReferringObjectName;
		}

		/// <summary>
		/// Subclasses must override this. Otherwise, calling it on a derived instance builds an
		/// AdvReferenceBase, and the type check throws.
		/// </summary>
		public virtual AdvReferenceBase CopyMe()
		{
			return new AdvReferenceBase(this);
		}
	}
	#endregion


	#region AdvReferenceSimple
	public class AdvReferenceSimple : AdvReferenceBase
	{
		public enum SimpleReferenceSpecification
		{
			RoomToken,
			ObjectToken,
			VisualToken,
			TextResource
		}

		public SimpleReferenceSpecification RefSpec { get; set; }

		public string ReferenceName
		{
			get;
			set;
		}


		public AdvReferenceSimple(string _objname, string _refname, SimpleReferenceSpecification _refspec) : base(_objname)
		{
			// Replaces the Name tag that the base constructor set.
			ReferenceType = AdvReferenceList.AdvReferenceType.Simple;
			ReferenceName = _refname;
			RefSpec = _refspec;
		}


		public AdvReferenceSimple(AdvReferenceSimple _obj) : base (_obj)
		{
			ReferenceName = _obj.ReferenceName;
			RefSpec = _obj.RefSpec;
		}

		public override AdvReferenceBase CopyMe()
		{
			return new AdvReferenceSimple(this);
		}
	}
	#endregion
	#endregion
}
