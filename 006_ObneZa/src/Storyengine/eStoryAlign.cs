namespace ObneZa.Storyengine
{
	/// <summary>
	/// Where the graphic of a sentence is shown
	/// </summary>
	public enum eStoryAlign
	{
		/// <summary>
		/// Default value; the storyboard parser never sets it.
		/// </summary>
		None,
		Left,
		Right,
		Center
	}
}
