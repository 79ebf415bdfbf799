using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
	/// <summary>
	/// Virtual object - that handles nothing, only aggregates other objects, etc...
	/// </summary>
	public class VirtualObject : ObjectBase, IVirtualObject
	{
		/// <summary>
		/// Defines no behaviour of its own beyond what ObjectBase provides.
		/// </summary>
		public VirtualObject()
		{
		}

		
	}
}
