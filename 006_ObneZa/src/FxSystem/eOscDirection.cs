namespace ObneZa.FxSystem
{
    /// <summary>
    /// Whether an oscillation swings around its start value or only above it.
    /// </summary>
    public enum eOscDirection
    {
        /// <summary>
        /// UpDown is the first member, so an unset value is UpDown.
        /// </summary>
        UpDown,
        Up
    }
}
