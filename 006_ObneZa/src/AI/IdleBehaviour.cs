namespace ObneZa.AI
{
    /// <summary>
    /// What an AI controlled creature does while it is not attacking.
    /// </summary>
    public enum IdleBehaviour
    {
        Idle,
        Patrol,
        WatchPlayer,
        /// <summary>
        /// GoalWander switches a profile from Wander to Idle when no waypoint list is found.
        /// </summary>
        Wander
    }
}
