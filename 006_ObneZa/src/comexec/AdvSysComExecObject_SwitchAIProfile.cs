/*
 * Defers switching an AI profile. The constructor stores the kind of target, a token naming the
 * target and the new ProfileRole. Execute passes them to SwitchAIProfile in that same order.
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
    public class AdvSysComExecSwitchAIProfile : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        /// <summary>
        /// This token is read together with mTargetType; the token alone does not say what kind of
        /// target it names.
        /// </summary>
        public string mTargetToken;
        public SwitchAIProfileResult.Target mTargetType;
        public ProfileRole mNewProfile;

        public AdvSysComExecSwitchAIProfile(SwitchAIProfileResult.Target _targetType, string _targetToken, ProfileRole _newProfile)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SwitchAIProfile;
            this.mTargetToken = _targetToken;
            this.mTargetType = _targetType;
            this.mNewProfile = _newProfile;
        }

        public override void Execute()
        {
            this.mComExecReference.SwitchAIProfile(this.mTargetType, this.mTargetToken, this.mNewProfile);
        }
    }
}
