/*
 * Defers starting a quest. The constructor stores a quest token and the NPC tied to it. Execute
 * passes both to StartQuest.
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
		public class AdvSysComExecObjectStartQuest : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
	{
		public string mQuestToken;
		public AdvObjectNPC mNPC;

		public AdvSysComExecObjectStartQuest(string _questToken, AdvObjectNPC _npc)
		{
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.StartQuest;
			this.mQuestToken = _questToken;
			this.mNPC = _npc;
		}
		
		public override void Execute()
		{
			this.mComExecReference.StartQuest(this.mQuestToken, this.mNPC);
		}
	}
}
