/*
 * Defers reporting that a monster was killed. The constructor stores the object credited with the
 * attack and the monster. Execute passes them, in that order, to KilledMonster.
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
    public class AdvSysComExecObjectKilledMonster : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObject mAttackCreator;
        private AdvObjectMonster mMonster;

        public AdvSysComExecObjectKilledMonster(AdvObject _attackcreator, AdvObjectMonster _monster)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.KilledMonster;
            this.mAttackCreator = _attackcreator;
            this.mMonster = _monster;
        }

        public override void Execute()
        {
            this.mComExecReference.KilledMonster(this.mAttackCreator, this.mMonster);
        }
    }
}
