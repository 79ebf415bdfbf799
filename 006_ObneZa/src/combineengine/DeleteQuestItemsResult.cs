/*
 * Removes the current player's quest items of one type when a combination fires. Execute pairs
 * mWorldRef.ActualPlayer with QuestItemTypeToken in an AdvSysComExecDeleteQuestItems, hands it to
 * ComExec through QueueAddObject, and returns true whatever the action was. ReadXml and WriteXml
 * store the type token as a single element after the base data.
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
    public sealed class DeleteQuestItemsResult : CombineResult
    {
        #region Fields

        public string QuestItemTypeToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal DeleteQuestItemsResult()
        {

        }

        public DeleteQuestItemsResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.DeleteQuestItems;
            QuestItemTypeToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // The player is captured when Execute runs, not when the result is built or loaded
            // from XML.
            AdvSysComExecDeleteQuestItems lExec = new AdvSysComExecDeleteQuestItems(mWorldRef.ActualPlayer, QuestItemTypeToken);
            mWorldRef.ComExec.QueueAddObject(lExec);
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            QuestItemTypeToken = reader.ReadElementString("QuestItemTypeToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("QuestItemTypeToken", QuestItemTypeToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " of type " + QuestItemTypeToken;
        }

        #endregion
    }
}
