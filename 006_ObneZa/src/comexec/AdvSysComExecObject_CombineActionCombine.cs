/*
 * Defers combining two objects through the combine engine. The constructor stores both items, and
 * Execute passes them to CombineEngineCombineAction.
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
    public class AdvSysComExecCombineActionCombine : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mItem1;
        public AdvObject mItem2;

        public AdvSysComExecCombineActionCombine(AdvObject _obj1, AdvObject _obj2)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.CombineActionCombine;
            this.mItem1 = _obj1;
            this.mItem2 = _obj2;
        }

        public override void Execute()
        {
            // The order is preserved: mItem1 goes first and mItem2 second, as given to the
            // constructor.
            this.mComExecReference.CombineEngineCombineAction(this.mItem1, this.mItem2);
        }
    }
}
