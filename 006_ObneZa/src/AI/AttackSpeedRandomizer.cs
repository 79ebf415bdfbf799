namespace ObneZa.AI
{
    /// <summary>
    /// Random delay added between the attacks of an AI controlled creature.
    /// </summary>
    public enum AttackSpeedRandomizer
    {
        /// <summary>
        /// This is the only value. As the first member it is also the zero default.
        /// </summary>
        None
    }
}
