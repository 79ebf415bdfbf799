using System;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// The axes a 2D position animation works on.
	/// </summary>
	[Flags]
	public enum ePos2DAxis
	{
		/// <summary>
		/// Bit flags tested with &amp;; the default 0 matches no axis at all.
		/// </summary>
		X = 1,
		Y = 2,
		BOTH = X | Y
	}
}
