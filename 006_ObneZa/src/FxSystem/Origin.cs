namespace ObneZa.FxSystem
{
	/// <summary>
	/// The point of a graphic its position refers to.
	/// </summary>
	public enum Origin
	{
		/// <summary>
		/// Center is the first member, so an unset Origin is Center.
		/// </summary>
		Center,
		TopLeft,
		Top,
		Bottom
	}
}
