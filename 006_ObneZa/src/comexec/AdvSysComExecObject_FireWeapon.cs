/*
 * Captures one weapon firing as a command. The constructor stores, privately, who holds the
 * weapon, the weapon, its motion info, the target and a combat speed mode. Execute forwards all
 * five, in that order, to FireWeapon on the command executive.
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
    public class AdvSysComExecObjectFireWeapon : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObject mWeaponHolder;
        private AdvObjectItemWaffe mWaffe;
        private MotionInfo mMotion;
        private AdvObject mTarget;
		/// <summary>
		/// This is the CombatUseSpeed mode for this shot; it is stored as given and read only by
		/// Execute.
		/// </summary>
		private ObneZa.libfunc.CombatUseSpeed.CombatUseSpeedMode mSpeedMode;


        public AdvSysComExecObjectFireWeapon(AdvObject _weaponholder, AdvObjectItemWaffe _waffe, MotionInfo _motion, AdvObject _target, ObneZa.libfunc.CombatUseSpeed.CombatUseSpeedMode _speedmode)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.FireWeapon;
            this.mWeaponHolder = _weaponholder;
            this.mWaffe = _waffe;
            this.mMotion = _motion;
            this.mTarget = _target;
			this.mSpeedMode = _speedmode;
        }

        public override void Execute()
        {
            this.mComExecReference.FireWeapon(this.mWeaponHolder, this.mWaffe, this.mMotion, this.mTarget, this.mSpeedMode);
        }

    }
}
