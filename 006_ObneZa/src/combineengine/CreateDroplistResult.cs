/*
 * Drops the items of a droplist at the player's feet as the outcome of a combination. Execute
 * takes the current player's figure from the world at call time and builds an
 * AdvSysComExecObjectDropListItem from DroplistToken, that figure and its GetFeetPosition. It
 * passes the command to ComExec through QueueAddObject and does not consult the triggering action.
 * The XML methods persist DroplistToken as one element.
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
    public sealed class CreateDroplistResult : CombineResult
    {
        #region Fields

        public string DroplistToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal CreateDroplistResult()
        {

        }

        public CreateDroplistResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.CreateDroplist;
            DroplistToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // The figure is looked up on each call, so after a player switch the drop goes to
            // whichever figure is current at that moment.
            AdvObjectFigur lFigur = mWorldRef.ActualPlayer.Figur;
            AdvSysComExecObjectDropListItem lDropList = new AdvSysComExecObjectDropListItem(DroplistToken, lFigur, lFigur.GetFeetPosition());
            mWorldRef.ComExec.QueueAddObject(lDropList);
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            DroplistToken = reader.ReadElementString("DroplistToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("DroplistToken", DroplistToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " with " + DroplistToken;
        }
        #endregion
    }
}
