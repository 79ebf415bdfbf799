/*
 * Shows an info window for a text token, with a delay, when a combination fires. Execute passes
 * TextToken and Delay to an AdvSysComExecShowInfoWindow and hands it to ComExec through
 * QueueAddObject. ReadXml tolerates a bad Delay by logging a warning and using 0.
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
    public sealed class ShowInfoWindowResult : CombineResult
    {
        #region Fields

        public string TextToken;
        /// <summary>
        /// Delay is passed unchanged to the window command, and the public constructor starts it at
        /// 0.
        /// </summary>
        public float Delay;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal ShowInfoWindowResult()
        {

        }

        public ShowInfoWindowResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.ShowInfoWindow;
            TextToken = string.Empty;
            Delay = 0;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            AdvSysComExecShowInfoWindow lExec = new AdvSysComExecShowInfoWindow(TextToken, Delay);
            mWorldRef.ComExec.QueueAddObject(lExec);
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            TextToken = reader.ReadElementString("TextToken");
            // The catch covers both Delay text that does not parse and a failure to read the
            // element. In either case Delay is left at 0 and the method goes on to ReadEndElement.
            try
            {
                Delay = float.Parse(reader.ReadElementString("Delay"));
            }
            catch
            {
                BLLog.DefaultLogsys.LogWarning("Problem loading delay time for ShowInfoWindowResult");
                Delay = 0;
            }
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("TextToken", TextToken);
            writer.WriteElementString("Delay", Delay.ToString());
        }

        public override string ToString()
        {
            return mType.ToString() + " with " + TextToken + " (delay " + Delay.ToString() + ")";
        }
        #endregion
    }
}
