namespace ObneZa.libfunc
{
	/// <summary>
	/// The states of the GameStateMgr
	/// </summary>
	public enum GameStates
	{
		/// <summary>
		/// This is the only state, and its handler is registered as null.
		/// </summary>
		None
	}
}
