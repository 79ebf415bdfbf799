/*
 * Defers giving an object a new combine ID. The object and the integer ID are stored at
 * construction, and Execute applies them through the executive's ChangeCombineID.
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
    public class AdvSysComExecChangeCombineID : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mObject;
        /// <summary>
        /// The ID is passed unchanged; zero and negative values are not filtered here.
        /// </summary>
        public int mCombineID;

        public AdvSysComExecChangeCombineID(AdvObject _obj, int _combineID)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ChangeCombineID;
            this.mObject = _obj;
            this.mCombineID = _combineID;
        }

        public override void Execute()
        {
            this.mComExecReference.ChangeCombineID(this.mObject, this.mCombineID);
        }
    }
}
