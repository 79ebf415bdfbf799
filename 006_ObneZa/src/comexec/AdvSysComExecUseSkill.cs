/*
 * Deferred command for a player using an equipped skill: it stores the player and a SkillAccess
 * value and passes both to Player_UseEquippedSkill when executed.
 */
using ObneZa.AdvSys;
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecUseSkill : AdvSysComExecObj
	{
		public AdvPlayer mPlayer;
		public AdvEquipment.SkillAccess mSkillAccess;
		
		public AdvSysComExecUseSkill(AdvPlayer _plr, AdvEquipment.SkillAccess _access)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUseSkill;
			mPlayer = _plr;
			mSkillAccess = _access;
		}
		
		public override void Execute()
		{
			mComExecReference.Player_UseEquippedSkill(mPlayer, mSkillAccess);
		}
	}
}
