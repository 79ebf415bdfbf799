/*
 * Equips a weapon in a player's slot or, when no weapon is given, clears that slot. Execute picks
 * the branch from mWaffe at call time. A null weapon goes to PlayerRemoveEquippedWaffe with the
 * player and slot; anything else goes to PlayerEquipWaffe with all three.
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
    public class AdvSysComExecObjectEquipWaffe : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        private AdvObjectItemWaffe mWaffe;
        private AdvEquipment.WaffeAccess mSlot;

        public AdvSysComExecObjectEquipWaffe(AdvPlayer _plr, AdvObjectItemWaffe _waffe, AdvEquipment.WaffeAccess _slot)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerEquipWaffe;
            this.mWaffe = _waffe;
            this.mPlayer = _plr;
            this.mSlot = _slot;
        }

        public override void Execute()
        {
            if (this.mWaffe == null)
            {
                // "no waffe" : remove waffe
                this.mComExecReference.PlayerRemoveEquippedWaffe(this.mPlayer, this.mSlot);
                // Returning here keeps the equip call from also running with a null weapon.
                return;
            }

            this.mComExecReference.PlayerEquipWaffe(this.mPlayer, this.mWaffe, this.mSlot);
        }
    }
}
