/*
 * Hands a quest to an NPC when a combination fires. Execute looks up the NPC by NPCToken and the
 * quest by QuestToken. Only when both exist does it call Quest_Activate on the NPC and record
 * NPCToken on the quest, acting at once rather than queueing a command. The XML methods store both
 * tokens in a fixed order.
 */
using System.Xml;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.AdvObjects;
using ObneZa.AI;
using ObneZa.questengine;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.combineengine
{
    public sealed class SetNPCQuestResult : CombineResult
    {
        #region Fields

        public string NPCToken;
        public string QuestToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal SetNPCQuestResult()
        {

        }

        public SetNPCQuestResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.SetNPCQuest;
            NPCToken = string.Empty;
            QuestToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // The as cast yields null for an object that is not an AdvObjectNPC, which takes the
            // same path as an unknown token.
            AdvObjectNPC lObjNPC = mWorldRef.AdvObjectMgr.GetAdvObject(NPCToken) as AdvObjectNPC;
            BunkerQuest lQuest = mWorldRef.Quests.GetQuest(QuestToken);
            if (lObjNPC != null && lQuest != null)
            {
                lObjNPC.Quest_Activate(QuestToken);
                lQuest.NPCToken = NPCToken;
            }
            // Execute returns true whether or not the assignment happened.
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            NPCToken = reader.ReadElementString("NPCToken");
            QuestToken = reader.ReadElementString("QuestToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("NPCToken", NPCToken);
            writer.WriteElementString("QuestToken", QuestToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " for " + NPCToken + " to " + QuestToken;
        }
        #endregion
    }
}
