namespace ObneZa.Input
{
    /// <summary>
    /// Refines an InputAction: the state of the input or a variant of the action.
    /// </summary>
    public enum InputSubAction
    {
        None,
        NoSubAction = None,
        Triggered,
        Released,
        Inactive,
        UseSecondSkill
    }
}
