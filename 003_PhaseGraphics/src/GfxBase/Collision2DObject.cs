/*
 * Lists the shape kinds a 2D collision object can have, including none.
 */
using Phase.NET.Modules;

namespace Phase.NET.GfxBase
{
	public enum CollisionObjectTypes
	{
		None,
		Rectangle,
		Point,
		Circle,
		Line,
	}
}
