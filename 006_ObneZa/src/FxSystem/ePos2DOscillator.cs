namespace ObneZa.FxSystem
{
	/// <summary>
	/// Wave form of Pos2DOscillatorAnim.
	/// </summary>
	public enum ePos2DOscillator
	{
		/// <summary>
		/// Sine is the first member, so an unset value is Sine.
		/// </summary>
		Sine,
		Triangle,
		Saw
	}
}
