namespace ObneZa.AI
{
    /// <summary>
    /// Health threshold (percent of the life points) that triggers a behaviour.
    /// </summary>
    public enum HealthTrigger
    {
        /// <summary>
        /// None sets no threshold. The others name a percent bound of life points.
        /// </summary>
        None,
        Below20,
        Below30,
        Below50
    }
}
