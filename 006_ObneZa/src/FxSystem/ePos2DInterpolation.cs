namespace ObneZa.FxSystem
{
	/// <summary>
	/// How Pos2DInterpolation moves from the start position to the end position.
	/// </summary>
	public enum ePos2DInterpolation
	{
		Linear,
		Cubic
	}
}
