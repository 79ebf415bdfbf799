/*
 * Wraps equipping an AdvObjectItemRustung on a player as a command. The player and the item are
 * stored privately, and Execute forwards them to PlayerEquipRustung.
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
    public class AdvSysComExecObjectEquipRustung : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        private AdvObjectItemRustung mRustung;

        public AdvSysComExecObjectEquipRustung(AdvPlayer _plr, AdvObjectItemRustung _rustung)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowInventory;
            this.mRustung = _rustung;
            this.mPlayer = _plr;
        }

        public override void Execute()
        {
            // There is no null check here, so a null item goes straight to PlayerEquipRustung.
            this.mComExecReference.PlayerEquipRustung(this.mPlayer, this.mRustung);
        }
    }
}
