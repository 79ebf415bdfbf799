/*
 * Defers spawning a monster. The constructor stores the monster type token, the drop-list token,
 * the creator, the position and the level. It also packs the reward experience and its on/off flag
 * into a new AdvReward. Execute hands all of these, with the reward object in place of the two raw
 * values, to SpawnMonster.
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
    public class AdvSysComExecObjectSpawnMonster : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mMonstertypetoken;
        public string mDroplistToken;
        public AdvObject mCreator;
        public TokenPosition mTokenPosition;
        public AdvReward mReward;
        public int mLevel;


        public AdvSysComExecObjectSpawnMonster(string _monstertypetoken, string _droplisttoken, AdvObject _creator, TokenPosition _tokenpos, int _level, int _rewardexp, bool _rewardexpactive)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SpawnMonster;
            this.mMonstertypetoken = _monstertypetoken;
			this.mDroplistToken = _droplisttoken;
            this.mCreator = _creator;
            this.mTokenPosition = _tokenpos;
            this.mLevel = _level;

            // reward values are stored in the reward object and handed over to the monster
            this.mReward = new AdvReward();
            // Init runs once here, so the reward exists before Execute and every Execute call
            // passes the same AdvReward instance.
            this.mReward.Init(_rewardexp, _rewardexpactive);
        }

        // execute 
        public override void Execute()
        {
			this.mComExecReference.SpawnMonster(this.mMonstertypetoken, this.mDroplistToken, this.mCreator, this.mTokenPosition, this.mLevel, this.mReward);
        }

    }
}
