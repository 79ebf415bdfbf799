/*
 * Defers starting a search box for a player. As with the interrupt command, the constructor takes
 * the player first, while Execute calls SearchBoxStart with the search box first and the player
 * second.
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
    public class AdvSysComExecObjectSearchBoxStart : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvSys.AdvPlayer mPlayer;
        private AdvObjectSearchBox mSearchBox;

        public AdvSysComExecObjectSearchBoxStart(AdvSys.AdvPlayer _plr, AdvObjectSearchBox _searchbox)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SearchboxStart;
            this.mSearchBox = _searchbox;
            this.mPlayer = _plr;
        }

        public override void Execute()
        {
            this.mComExecReference.SearchBoxStart(this.mSearchBox, this.mPlayer);
        }
    }
}
