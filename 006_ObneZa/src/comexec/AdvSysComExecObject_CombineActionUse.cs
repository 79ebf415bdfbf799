/*
 * Defers a combine-engine use action. The constructor stores an object and a use-action token
 * string, and Execute forwards both to CombineEngineUseAction.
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
    public class AdvSysComExecCombineActionUse : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mItem;
        /// <summary>
        /// The token is kept as a raw string and is not looked up or checked before Execute.
        /// </summary>
        public string mUseActionToken;

        public AdvSysComExecCombineActionUse(AdvObject _obj, string _useActionToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.CombineActionUse;
            this.mItem = _obj;
            this.mUseActionToken = _useActionToken;
        }

        public override void Execute()
        {
            this.mComExecReference.CombineEngineUseAction(this.mItem, this.mUseActionToken);
        }
    }
}
