namespace ObneZa.AI
{
    /// <summary>
    /// How an AI controlled creature attacks. Default is the value of a fresh AIProfile
    /// (a named zero value keeps the profile XML serializable).
    /// </summary>
    public enum AttackBehaviour
    {
        /// <summary>
        /// This is the only value, so every profile has the same attack behaviour.
        /// </summary>
        Default
    }
}
