/*
 * Defers giving an item to a player. The player is held privately and the item in a public field.
 * Execute passes both to PlayerGetItem, using whatever the public item field holds at that moment.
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
    public class AdvSysComExecObjectPlayerGetItem : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        public AdvObject mItem;

        public AdvSysComExecObjectPlayerGetItem(AdvPlayer _plr, AdvObject _item)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerGetItem;

            this.mPlayer = _plr;
            this.mItem = _item;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayerGetItem(this.mPlayer, this.mItem);
        }
    }
}
