/*
 * Carries an object token and a reference token for a position-copy result, built with both tokens
 * empty by the public constructor. Execute reports success for any action it receives. ReadXml and
 * WriteXml round-trip the ObjectToken element after the base data, and ToString shows the type and
 * ObjectToken.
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
    public sealed class CopyPositionResult : CombineResult
    {
        #region Fields

        public string ObjectToken;
        public string ReferenceToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal CopyPositionResult()
        {

        }

        public CopyPositionResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            // The tokens start empty rather than null, while the serializer-only constructor
            // leaves them null until ReadXml assigns ObjectToken.
            mType = CombineResultType.CopyPosition;
            ObjectToken = string.Empty;
            ReferenceToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            ObjectToken = reader.ReadElementString("ObjectToken");
            // ReadEndElement expects the closing tag directly after ObjectToken, matching the
            // single element WriteXml writes.
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("ObjectToken", ObjectToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " " + ObjectToken;
        }
        #endregion
    }
}
