/*
 * Defers a player picking an item up from the ground. Unlike the plain item-get command, it takes
 * an AdvObjectItem. Execute forwards the player and item to PlayerGetItemFromGround.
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
	public class AdvSysComExecObjectPlayerGetItemFromGround : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        public AdvObjectItem mItem;

        public AdvSysComExecObjectPlayerGetItemFromGround(AdvPlayer _plr, AdvObjectItem _item)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerGetItemFromGround;

            this.mPlayer = _plr;
            this.mItem = _item;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayerGetItemFromGround(this.mPlayer, this.mItem);
        }
    }
}
