namespace ObneZa.FxSystem
{
    /// <summary>
    /// Wave form of FloatOscillatorAnim.
    /// </summary>
    public enum eFloatOscillator
    {
        /// <summary>
        /// Sine is the first member, so an unset value is Sine.
        /// </summary>
        Sine,
        Triangle,
        Saw
    }
}
