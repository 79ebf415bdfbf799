/*
 * Turns enabling or disabling a game object into a command tagged GameObjectEnableDisable. Execute
 * applies the stored flag to the stored AdvObjectGame through SetGameObjectEnabledFlag; true and
 * false share the same call.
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
    public class AdvSysComExecEnableDisable : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObjectGame mObject;
        public bool mEnabledFlag;

        public AdvSysComExecEnableDisable(AdvObjectGame _obj, bool _enabled)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.GameObjectEnableDisable;
            this.mObject = _obj;
            this.mEnabledFlag = _enabled;
        }

        public override void Execute()
        {
            this.mComExecReference.SetGameObjectEnabledFlag(this.mObject, this.mEnabledFlag);
        }
    }
}
