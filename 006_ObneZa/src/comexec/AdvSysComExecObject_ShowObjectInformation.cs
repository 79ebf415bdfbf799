/*
 * Defers showing information about an object to a player. The constructor takes the player first
 * and the object second. Execute passes them to ShowObjectInformation in that same order.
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
	public class AdvSysComExecObjectShowObjectInformation : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mObject;
        private AdvPlayer mPlayer;

		public AdvSysComExecObjectShowObjectInformation(AdvPlayer _plr, AdvObject _obj)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowObjectInformation;
            this.mObject = _obj;
            this.mPlayer = _plr;
        }

        public override void Execute()
        {
            this.mComExecReference.ShowObjectInformation(this.mPlayer, this.mObject);
        }
    }
}
