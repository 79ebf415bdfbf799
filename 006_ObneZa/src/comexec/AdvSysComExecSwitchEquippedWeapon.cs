/*
 * Deferred command holding a figure; Execute asks the command executive to switch that figure's
 * equipped weapon via SwitchEquippedWeapon.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecSwitchEquippedWeapon : AdvSysComExecObj
	{
		public AdvObjectFigur mFigur;
		
		public AdvSysComExecSwitchEquippedWeapon(AdvObjectFigur _figur)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.SwitchEquippedWeapon;
			mFigur = _figur;
		}
		
		public override void Execute()
		{
			mComExecReference.SwitchEquippedWeapon(mFigur);
		}
	}
}
