namespace Phase.NET.GUI.Helper
{
	/// <summary>
	/// Direction in which widget gets focused.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// The widget will have focus when all other widget with set focus are deactivated.
		/// </summary>
		Any,
		
		/// <summary>
		/// The widget will have focus if the widget left to it is activated.
		/// </summary>
		Left,
		
		/// <summary>
		/// The widget will have focus if the widget right to it is activated.
		/// </summary>
		Right,
		
		/// <summary>
		/// The widget will have focus if the widget above it is activated.
		/// </summary>
		Above,
		
		/// <summary>
		/// The widget will have focus if the widget below it is activated.
		/// </summary>
		Below,
	}
}
