/*
 * Parameterless deferred command whose Execute asks the command executive to show the outro and
 * return to the menu.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecObjectShowOutroAndBackToMenu : AdvSysComExecObj
	{
		public AdvSysComExecObjectShowOutroAndBackToMenu()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowOutroAndBackToMenu;
        }
        
        public override void Execute()
        {
			mComExecReference.ShowOutroBackToMenu();
		}
	}
}
