namespace ObneZa.FxSystem
{
    /// <summary>
    /// Called when an effect is done; _forced tells whether it was stopped from outside.
    /// </summary>
    public delegate void IsDone(Effect _sender, bool _forced);
}
