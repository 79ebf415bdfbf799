/*
 * Serializes a token-to-effect dictionary as an FxStore XML element that holds one Fx element per
 * effect. WriteXml emits only the effect inside each wrapper, and ReadXml rebuilds each key from
 * the deserialized effect's Token, so the two methods must agree on that layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;


namespace ObneZa.FxSystem
{
    /// <summary>
    /// Generic Serializable Dictionary
    /// </summary>
#pragma warning disable 1591    // get rid of the warning concerning missing documentation...
    [XmlRoot("FxStore")]
    public class SerializableFxDictionary : Dictionary<string, Effect>, IXmlSerializable
    {
        private const string DEFAULT_ITEM_TAG = "Fx";
        private const string DEFAULT_KEY_TAG = "Token";

        #region IXmlSerializable Members

        protected virtual string ItemTagName { get { return DEFAULT_ITEM_TAG; } }
        protected virtual string KeyTagName { get { return DEFAULT_KEY_TAG; } }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(string));
            XmlSerializer valueSerializer = EffectStore.GetEffectSerializer(typeof(Effect));

            // An empty container element has no end tag, so after stepping past it there is
            // nothing left to read.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
            {
                return;
            }

            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                // The wrapper element's name is not checked; any start element is consumed, and
                // its content must be an effect.
                reader.ReadStartElement();
                // the key is not stored separately since it is in the fx

                Effect fx = (Effect)valueSerializer.Deserialize(reader);
                
                reader.ReadEndElement();

                // Effects without a token are keyed by their ToString() result; Dictionary.Add
                // throws on a duplicate key, which aborts the load.
                if (String.IsNullOrEmpty(fx.Token))
                {
                    fx.Token = fx.ToString();
                }

                this.Add(fx.Token, fx);

                // Skips whitespace and comments so that the loop condition sees either the next
                // wrapper or the container's end tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(string));
            XmlSerializer valueSerializer = EffectStore.GetEffectSerializer(typeof(Effect));

            // The dictionary key itself is not written, so an entry whose key differs from its
            // effect's Token comes back under the Token after a reload.
            foreach (string key in this.Keys)
            {
                writer.WriteStartElement(ItemTagName);

                Effect fx = this[key];
                valueSerializer.Serialize(writer, fx);

                writer.WriteEndElement();
            }
        }
        #endregion
    }
#pragma warning restore 1591    // reenable the warning...
}
