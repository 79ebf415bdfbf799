namespace ObneZa.AI
{
    /// <summary>
    /// The role an AIProfile stands for. An AIProfileSelector holds one profile per role.
    /// </summary>
    public enum ProfileRole
    {
        /// <summary>
        /// Passive is declared first, so it is this enum's default value 0.
        /// </summary>
        Passive,
        Aggressive
    }
}
