namespace ObneZa.comexec
{
	/// <summary>
	/// A command object of the AdvSysCommandExecutive: runs its command when executed
	/// </summary>
	public interface IAdvSysComExecObj
	{
		/// <summary>
		/// Carries out the command this object holds; takes and returns nothing.
		/// </summary>
		void Execute();
	}
}
