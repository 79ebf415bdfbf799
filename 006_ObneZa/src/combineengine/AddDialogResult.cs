/*
 * Combine result that activates a dialog story on an NPC looked up by token, and reads and writes
 * its two tokens as XML elements after the base's Type element.
 */
using System.Xml;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;

namespace ObneZa.combineengine
{
    public sealed class AddDialogResult : CombineResult
    {
        #region Fields

        public string NpcToken;
        public string StoryToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal AddDialogResult()
        {

        }

        public AddDialogResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.AddDialog;
            NpcToken = string.Empty;
            StoryToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // The cast yields null when the token names no object or an object that is not an NPC,
            // and then nothing is activated.
            AdvObjectNPC lObjNPC = mWorldRef.AdvObjectMgr.GetAdvObject(NpcToken) as AdvObjectNPC;
            if (lObjNPC != null)
            {
                lObjNPC.Dialog_Activate(StoryToken);
            }
            // Returns true even when no NPC was found.
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            NpcToken = reader.ReadElementString("NpcToken");
            StoryToken = reader.ReadElementString("StoryToken");
            // Closes the element that base.ReadXml opened, so the element order must match
            // WriteXml: Type, NpcToken, StoryToken.
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("NpcToken", NpcToken);
            writer.WriteElementString("StoryToken", StoryToken);
        }

        #endregion
    }
}
