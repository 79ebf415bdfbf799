using Phase.NET.Modules;

namespace Phase.NET.GUI
{
	/// <summary>
	/// Direction for scroll bar.
	/// </summary>
    public enum ScrollBarType
    {
        /// <summary>
        /// Orientation of a scroll bar, chosen per bar.
        /// </summary>
        Horizontal,
        Vertical,
    }
}
