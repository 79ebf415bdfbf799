/*
 * Wraps deactivating one AdvObject as a command. The constructor stores the object and tags the
 * command DeactivateObject, and Execute hands the object to DeactivateObject.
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
    public class AdvSysComExecObjectDeactivateObject : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mItem;

        public AdvSysComExecObjectDeactivateObject(AdvObject _obj)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.DeactivateObject;
            this.mItem = _obj;
        }

        public override void Execute()
        {
            this.mComExecReference.DeactivateObject(this.mItem);
        }
    }
}
