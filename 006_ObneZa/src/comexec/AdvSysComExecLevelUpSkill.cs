/*
 * Deferred command for a skill level-up: it records the player and skill device, and Execute
 * passes both to Player_LevelUpSkill on the command executive.
 */
using ObneZa.AdvSys;
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecLevelUpSkill : AdvSysComExecObj
	{
		public AdvPlayer mPlayer;
		public AdvObjectItemSkillDevice mSkill;
		
		public AdvSysComExecLevelUpSkill(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerLevelUpSkill;
			mPlayer = _plr;
			mSkill = _skill;
		}

		public override void Execute()
		{
			mComExecReference.Player_LevelUpSkill(mPlayer, mSkill);
		}
	}
}
