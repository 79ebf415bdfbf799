/*
 * Swaps the controlled player figure when a combination fires. Execute builds an
 * AdvSysComExecSwitchPlayer from FigurTemplate and RoomToken, hands it to ComExec through
 * QueueAddObject, and returns true without using the triggering action. ReadXml and WriteXml both
 * keep FigurTemplate before RoomToken, and that order must match in both methods.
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
    public sealed class SwitchPlayerResult : CombineResult
    {
        #region Fields

        public string FigurTemplate;
        public string RoomToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal SwitchPlayerResult()
        {

        }

        public SwitchPlayerResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.SwitchPlayer;
            FigurTemplate = string.Empty;
            RoomToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // Both strings pass through unchecked, so the empty values set by the public
            // constructor reach the command as they are.
            AdvSysComExecSwitchPlayer lComOld = new AdvSysComExecSwitchPlayer(FigurTemplate, RoomToken);
            mWorldRef.ComExec.QueueAddObject(lComOld);
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            FigurTemplate = reader.ReadElementString("FigurTemplate");
            RoomToken = reader.ReadElementString("RoomToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("FigurTemplate", FigurTemplate);
            writer.WriteElementString("RoomToken", RoomToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " to " + FigurTemplate + " in " + RoomToken;
        }
        #endregion
    }
}
