/*
 * Defers equipping a skill device into one of a player's skill slots. The constructor stores the
 * player, the device and the AdvEquipment.SkillAccess slot. Execute forwards all three to
 * PlayerEquipSkill.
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
    public class AdvSysComExecObjectEquipSkill : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
		private AdvObjectItemSkillDevice mSkill;
        /// <summary>
        /// This selects which skill slot receives the device.
        /// </summary>
        private AdvEquipment.SkillAccess mSlot;

        public AdvSysComExecObjectEquipSkill(AdvPlayer _plr, AdvObjectItemSkillDevice _Skill, AdvEquipment.SkillAccess _slot)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerEquipSkill;
			this.mSkill = _Skill;
            this.mPlayer = _plr;
            this.mSlot = _slot;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayerEquipSkill(this.mPlayer, this.mSkill, this.mSlot);
        }
    }
}
