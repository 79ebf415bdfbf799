/*
 * Captures one attack as a command. The constructor stores the attacked object, the originating
 * object, the attack's creator and the attacker's KampfInfoData in private fields. Execute
 * forwards them to ObjectAttack.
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
    public class AdvSysComExecObjectObjectattack : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObject mAttackedObject;
        private AdvObject mAttackCreator;
        private AdvObject mOriginatorObject;
        private KampfInfoData mAttackerKampfinfo;
        
        /// <summary>
        /// The parameters come in the order attacked, originator, creator, combat info. Execute
        /// passes them in that same order, so swapping two AdvObject arguments would compile but
        /// hand over the wrong roles.
        /// </summary>
        public AdvSysComExecObjectObjectattack(AdvObject _attacked_obj, AdvObject _originator_obj,
            AdvObject _attackcreator, KampfInfoData _attacker_kampfinfo)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ObjectAttack;
            this.mAttackedObject = _attacked_obj;
            this.mAttackCreator = _attackcreator;
            this.mOriginatorObject = _originator_obj;
            this.mAttackerKampfinfo = _attacker_kampfinfo;
        }

        public override void Execute()
        {
            this.mComExecReference.ObjectAttack(this.mAttackedObject, this.mOriginatorObject, 
                this.mAttackCreator, this.mAttackerKampfinfo);
        }
    }
}
