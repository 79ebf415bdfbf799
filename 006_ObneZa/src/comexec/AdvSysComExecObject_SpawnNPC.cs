/*
 * Defers spawning an NPC. The constructor stores the NPC type token, the creating object and the
 * position. Execute forwards all three to SpawnNPC.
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
    public class AdvSysComExecObjectSpawnNPC : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mNPCtypetoken;
        public AdvObject mCreator;
        public TokenPosition mTokenPosition;

        public AdvSysComExecObjectSpawnNPC(string _npctypetoken, AdvObject _creator, TokenPosition _tokenpos)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SpawnNPC;
            this.mNPCtypetoken = _npctypetoken;
            this.mCreator = _creator;
            this.mTokenPosition = _tokenpos;
        }

        // execute 
        public override void Execute()
        {
            this.mComExecReference.SpawnNPC(this.mNPCtypetoken, this.mCreator, this.mTokenPosition);
        }
    }
}
