/*
 * Defers awarding experience to a player. The constructor stores the player and an integer value,
 * and Execute passes both to PlayerGainExperience.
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
    public class AdvSysComExecObjectPlayerGainExperience : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        /// <summary>
        /// The value is passed through as given; there is no sign or range check here, so zero or
        /// negative values reach PlayerGainExperience unchanged.
        /// </summary>
        private int mExperienceValue;

        public AdvSysComExecObjectPlayerGainExperience(AdvPlayer _plr, int _xpvalue)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerGainExperience;

            this.mPlayer = _plr;
            this.mExperienceValue = _xpvalue;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayerGainExperience(this.mPlayer, this.mExperienceValue);
        }
    }
}
