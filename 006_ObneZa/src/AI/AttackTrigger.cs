namespace ObneZa.AI
{
    /// <summary>
    /// What makes an AI controlled creature start to attack.
    /// </summary>
    public enum AttackTrigger
    {
        /// <summary>
        /// GoalThink's sensors skip the first three values. Only the other triggers are polled.
        /// </summary>
        NoAttack,
        OnDamageReceived,
        OnEnemyTouch,
        OnEnemyInSameRoom,
        OnEnemyInFront,
        OnEnemyNear
    }
}
