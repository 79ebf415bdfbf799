/*
 * Command tagged with the Invalid type that keeps an object reference; its Execute performs no
 * action.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecXXX : AdvSysComExecObj
	{
		public AdvObject mItem;
		
		public AdvSysComExecXXX(AdvObject _obj)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.Invalid;
			mItem = _obj;
		}
		
		public override void Execute()
		{
		}
	}
}
