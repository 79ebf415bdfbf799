/*
 * Defers triggering a spawn generator. The constructor stores the generator's token and an object
 * count. Execute passes both to TriggerSpawnGenerator.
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
    public class AdvSysComExecObjectTriggerSpawnGenerator : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private string mSpawnGeneratorToken;
        /// <summary>
        /// The count is passed unchanged; zero or negative values are not filtered here.
        /// </summary>
        private int mObjectCount;

        public AdvSysComExecObjectTriggerSpawnGenerator(string _spawngentoken, int _count)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.TriggerSpawnGenerator;
            this.mSpawnGeneratorToken = _spawngentoken;
            this.mObjectCount = _count;
        }

        public override void Execute()
        {
            this.mComExecReference.TriggerSpawnGenerator(this.mSpawnGeneratorToken, this.mObjectCount);
        }
    }
}
