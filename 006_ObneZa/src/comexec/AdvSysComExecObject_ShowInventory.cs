/*
 * Wraps opening the inventory of one figure as a command. The constructor stores the
 * AdvObjectFigur and tags the command ShowInventory. Execute passes the figure to ShowInventory.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
    public class AdvSysComExecObjectShowInventory : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObjectFigur mFigur;
        
        public AdvSysComExecObjectShowInventory(AdvObjectFigur _figur)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowInventory;
            this.mFigur = _figur;
        }

        public override void Execute()
        {
            this.mComExecReference.ShowInventory(this.mFigur);
        }
    }
}
