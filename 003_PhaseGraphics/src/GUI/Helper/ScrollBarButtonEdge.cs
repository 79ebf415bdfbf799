using Phase.NET.Modules;

namespace Phase.NET.GUI.Helper
{
	/// <summary>
	/// scroll bar button direction.
	/// </summary>
    public enum ScrollBarButtonEdge
    {
        /// <summary>
        /// Edge of the scroll bar that a scroll bar button sits on.
        /// </summary>
        Left,
        Right,
        Top,
        Bottom,
    }
}
