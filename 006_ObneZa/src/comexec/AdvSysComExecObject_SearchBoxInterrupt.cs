/*
 * Defers interrupting a search box for a player. The constructor takes the player first, but
 * Execute calls SearchBoxInterrupt with the search box first and the player second.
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
    public class AdvSysComExecObjectSearchBoxInterrupt : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvSys.AdvPlayer mPlayer;
        private AdvObjectSearchBox mSearchBox;

        public AdvSysComExecObjectSearchBoxInterrupt(AdvSys.AdvPlayer _plr, AdvObjectSearchBox _searchbox)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SearchboxInterrupt;
            this.mSearchBox = _searchbox;
            this.mPlayer = _plr;
        }

        public override void Execute()
        {
            this.mComExecReference.SearchBoxInterrupt(this.mSearchBox, this.mPlayer);
        }
    }
}
