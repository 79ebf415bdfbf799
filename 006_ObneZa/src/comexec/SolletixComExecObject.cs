/*
 * Base command object whose constructor and Execute do nothing until a subclass overrides Execute.
 */
namespace ObneZa.comexec
{
	public class SolletixComExecObject
	{
		public SolletixComExecObject()
		{

		}

		public virtual void Execute()
		{

		}
	}
}
