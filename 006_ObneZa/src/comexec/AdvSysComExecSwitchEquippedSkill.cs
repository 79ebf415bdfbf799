/*
 * Deferred command holding a figure; Execute asks the command executive to switch that figure's
 * equipped skill via SwitchEquippedSkill.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecSwitchEquippedSkill : AdvSysComExecObj
	{
		public AdvObjectFigur mFigur;
		
		public AdvSysComExecSwitchEquippedSkill(AdvObjectFigur _figur)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.SwitchEquippedSkill;
			mFigur = _figur;
		}
		
		public override void Execute()
		{
			mComExecReference.SwitchEquippedSkill(mFigur);
		}
	}
}
