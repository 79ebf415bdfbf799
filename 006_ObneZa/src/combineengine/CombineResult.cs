/*
 * Abstract base of the combine results, holding the result kind and the world the result acts on.
 * Results written as XML start with a Type element. ReadXml consumes the opening element and Type,
 * and a subclass must read its own elements and the end element. An object made by the serializer
 * has no world until UpdateWorldRef sets one before Execute.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ObneZa.AdvSys;

namespace ObneZa.combineengine
{
    public abstract class CombineResult : IXmlSerializable
    {
        #region Fields

        protected CombineResultType mType;
        protected AdvWorld mWorldRef;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        protected CombineResult()
        {

        }

        public CombineResult(AdvWorld _worldreference)
        {
            mWorldRef = _worldreference;
        }

        #endregion

        #region Methods

        public void UpdateWorldRef(AdvWorld _worldreference)
        {
            mWorldRef = _worldreference;
        }

        public abstract bool Execute(CombineActionBase _action);

        #endregion

        #region Serialization implementation for IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            // The kind is parsed back from the name written by WriteXml, so renaming enum values
            // affects stored XML.
            mType = CodeUtils.Parse.Enum<CombineResultType>(reader.ReadElementString("Type"));
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("Type", mType.ToString());
        }

        #endregion
    }
}
