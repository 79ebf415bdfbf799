namespace ObneZa.FxSystem
{
    /// <summary>
    /// How ColorAnim moves from the start color to the end color.
    /// </summary>
    public enum eColorInterpolation
    {
        /// <summary>
        /// Linear is the first member, so an unset value is Linear.
        /// </summary>
        Linear,
        Cubic
    }
}
