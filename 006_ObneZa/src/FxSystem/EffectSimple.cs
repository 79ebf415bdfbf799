/*
 * Holds an effect reference as a token plus optional overridable parameters, and moves it to and
 * from XML. A single XmlSerializer, built lazily, is given all effect types from EffectStore as
 * extra types, so it can handle the concrete parameter classes.
 */
namespace ObneZa.FxSystem
{
    using Phase.NET.GfxBase;
    using Phase.NET.Modules;
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;

    [Serializable]
    public class EffectData
    {
        public Effect.OverridableParameters EffectParameters;
        public string EffectToken = string.Empty;
        public EffectData()
        {
        }

        /// <summary>
        /// A null original leaves the defaults, an empty token and null parameters. Otherwise the
        /// parameters go through Clone rather than being assigned directly.
        /// </summary>
        public EffectData(EffectData _org)
        {
            if (_org == null)
            {
                return;
            }
            this.EffectToken = _org.EffectToken;
            if (_org.EffectParameters != null)
            {
                this.EffectParameters = _org.EffectParameters.Clone();
            }
            else
            {
                this.EffectParameters = null;
            }
        }

        private static XmlSerializer sSerializer;
        private static readonly object sSerializerLock = new object();

        private static XmlSerializer GetSerializer()
        {
            // The lock stops two threads from both building a serializer: the first caller creates
            // it and later callers reuse it.
            lock (sSerializerLock)
            {
                if (sSerializer == null)
                {
                    sSerializer = new XmlSerializer(typeof(EffectData), EffectStore.GetAllEffectTypes());
                }
                return sSerializer;
            }
        }

        public static EffectData Deserialize(XmlReader _reader)
        {
            XmlSerializer serializer = GetSerializer();
            EffectData data = (EffectData) serializer.Deserialize(_reader);
            // A null result becomes data with the token "not-set", which Exists counts as present
            // because the token is not empty.
            if (data == null)
            {
                data = new EffectData();
                data.EffectToken = "not-set";
            }
            return data;
        }

        public static void Serialize(XmlWriter _writer, EffectData _data)
        {
            XmlSerializer serializer = GetSerializer();
            serializer.Serialize(_writer, _data);
        }

        public static bool Exists(EffectData _d)
        {
            return ((_d != null) && !string.IsNullOrEmpty(_d.EffectToken));
        }
    }
}
