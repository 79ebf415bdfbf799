namespace ObneZa.FxSystem
{
    /// <summary>
    /// Determines when an effect is going to be deleted. Director.StopAndRemoveAllFx(_pri)
    /// deletes all effects up to the given level, so a later member outlives the earlier ones.
    /// </summary>
    public enum DeletedOn
    {
        /// <summary>
        /// Order matters: StopAndRemoveAllFx compares members with &lt;=, so reordering them
        /// changes which effects survive.
        /// </summary>
        RoomChange,
        StateChange,
        StopFxRequest,
        EffectRemoved,
        GameExit
    }
}
