/*
 * Wraps showing or hiding a figure's quest log window as a command. Execute passes the figure and
 * the visibility flag to SwitchQuestLogWindow.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
    public class AdvSysComExeSwitchQuestLogWindow : AdvSysComExecObj, IAdvSysComExecObj
    {
        public AdvObjectFigur mItem;
        public bool mVisible;

        public AdvSysComExeSwitchQuestLogWindow(AdvObjectFigur _obj, bool _visible)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.Invalid;
            this.mItem = _obj;
            this.mVisible = _visible;
        }

        public override void Execute()
        {
            this.mComExecReference.SwitchQuestLogWindow(this.mItem, this.mVisible);
        }
    }
}
