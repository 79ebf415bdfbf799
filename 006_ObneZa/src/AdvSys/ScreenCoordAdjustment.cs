namespace ObneZa.AdvSys
{
    /// <summary>
    /// How AdvSystem.AdjustScreenCoordinates fits an area onto the screen
    /// </summary>
    public enum ScreenCoordAdjustment
    {
        /// <summary>
        /// keep the position, only move the area back inside the right and bottom screen border
        /// </summary>
        ClippingOnly,
        /// <summary>
        /// center the area on the screen
        /// </summary>
        Center
    }
}
