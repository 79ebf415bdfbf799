/*
 * Wraps a request to activate one AdvObject as a command. The constructor stores the object and
 * tags the command ActivateObject. Execute then passes the object to the command executive's
 * ActivateObject.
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
    public class AdvSysComExecObjectActivateObject : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mItem;

        public AdvSysComExecObjectActivateObject(AdvObject _obj)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ActivateObject;
            this.mItem = _obj;
        }

        public override void Execute()
        {
            this.mComExecReference.ActivateObject(this.mItem);
        }
    }
}
