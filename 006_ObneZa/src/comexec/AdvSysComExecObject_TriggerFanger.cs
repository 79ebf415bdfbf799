/*
 * Defers triggering a fanger on a figure. The constructor takes the fanger first and the figure
 * second. Execute calls TriggerFanger in that same order.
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
    public class AdvSysComExecObjectTriggerFanger : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObjectFigur mFigur;
        private AdvObjectFanger mFanger;
        
        public AdvSysComExecObjectTriggerFanger(AdvObjectFanger _fanger, AdvObjectFigur _figur)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.TriggerFanger;
            this.mFigur = _figur;
            this.mFanger = _fanger;
        }

        public override void Execute()
        {
            this.mComExecReference.TriggerFanger(this.mFanger, this.mFigur);
        }
    }
}
