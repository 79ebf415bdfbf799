/*
 * Keeps a token-keyed store of Effect objects, returns clones on lookup, and writes or reads the
 * whole store as XML with an XmlSerializer built for SerializableFxDictionary. Separately, static
 * helpers collect the Effect and Effect.OverridableParameters types of the executing assembly
 * once. They also build one XmlSerializer per root type, using attribute overrides derived from
 * DefaultValue attributes, and keep it in a cache guarded by a lock. GetEffectSerializer relies on
 * both GetAllEffectTypes and GetDefaultValuesOverrides to assemble each serializer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using Phase.NET.Base;

using Phase.NET.Modules ;


namespace ObneZa.FxSystem
{
    public class EffectStore
    {
        /// <summary>
        /// Null until the first GetAllEffectTypes call fills it; every later call returns this same
        /// array.
        /// </summary>
        static Type[] sAllEffectTypesCache;
        /// <summary>
        /// Keyed by the root type passed to GetEffectSerializer, which reads and writes it only
        /// inside a lock on this dictionary.
        /// </summary>
        static Dictionary<Type, XmlSerializer> sEffectSerializerCache = new Dictionary<Type, XmlSerializer>();

        SerializableFxDictionary mStore = new SerializableFxDictionary();
        public SerializableFxDictionary Store { get { return mStore; } }

        public void RegisterEffect( Effect _fx )
        {
            // Stores through the indexer, so registering a second effect under an existing token
            // puts it in that token's slot.
            mStore[_fx.Token] = _fx;
        }
        public Effect GetEffect( string _token )
        {
            Effect eff = null;
            // A token that is not present leaves eff null, which takes the warning path below and
            // returns null.
            mStore.TryGetValue( _token, out eff );
            if ( eff == null )
            {
                BLLog.DefaultLogsys.LogWarning(
                    "Unknown FX token requested: " + _token );
                return null;
            }
            // Callers get the result of Clone instead of the instance held in mStore.
            return eff.Clone() as Effect; // because the Clone() return type is 'object'

        }
        public void RemoveEffect( string _token )
        {
            mStore.Remove( _token );
        }
        /// <summary>
        /// Returns false if Serialize throws. The writer is closed in the finally block on both
        /// outcomes, but an exception from XmlWriter.Create is not caught here.
        /// </summary>
        public bool Serialize( string _filename )
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // Entitizing keeps line breaks inside values as character references, so they are not
            // normalized away when the file is read back.
            settings.NewLineHandling = NewLineHandling.Entitize;
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            XmlWriter writer = XmlWriter.Create( _filename, settings );
            XmlSerializer s = new XmlSerializer(
                typeof( SerializableFxDictionary ) );
            try
            {
                s.Serialize( writer, mStore );
            }
            catch 
            {
                return false;
            }
            finally
            {
                writer.Close();
            }
            return true;
        }
        /// <summary>
        /// mStore is replaced only when deserialization succeeds; on either failure path the
        /// previous store stays in place and false is returned.
        /// </summary>
        public bool Deserialize( string _filename )
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            XmlReader reader = null;
            try
            {
                reader = XmlReader.Create( _filename, settings );
            }
            catch ( Exception )
            {
                BLLog.Error( "Error loading " + _filename );
                return false;
            }
            XmlSerializer s = new XmlSerializer(
                typeof( SerializableFxDictionary ) );
            try
            {
                // The loaded dictionary replaces the old store wholesale, so effects registered
                // before this call are dropped.
                mStore = (SerializableFxDictionary)s.Deserialize( reader );
            }
            catch ( Exception ex )
            {
                BLLog.DefaultLogsys.LogError( "Error loading FX: " + ex.Message );
                return false;
            }
            finally
            {
                reader.Close();
            }
            return true;
        }
        
        /// <summary>
        /// The resulting order is Effect subclasses, then Effect, PositionData2D, PositionData3D
        /// and Effect.OverridableParameters, then subclasses of OverridableParameters.
        /// </summary>
        public static Type[] GetAllEffectTypes()
{
    if (sAllEffectTypesCache != null)
{
        return sAllEffectTypesCache;
    }
    Assembly assembly = Assembly.GetExecutingAssembly();
    List<Type> list = new List<Type>();
    Type[] types = assembly.GetTypes();
    foreach (Type type in types)
    {
        // IsSubclassOf excludes the base type itself, which is why Effect is added explicitly
        // afterwards.
        if (type.IsClass && type.IsSubclassOf(typeof(Effect)))
        {
            list.Add(type);
        }
    }
    list.Add(typeof(Effect));
    list.Add(typeof(PositionData2D));
    list.Add(typeof(PositionData3D));
    list.Add(typeof(Effect.OverridableParameters));
    foreach (Type type in types)
    {
        if (type.IsClass && type.IsSubclassOf(typeof(Effect.OverridableParameters)))
        {
            list.Add(type);
        }
    }
    sAllEffectTypesCache = list.ToArray();
    return sAllEffectTypesCache;
}

/// <summary>
/// Constructing an XmlSerializer with attribute overrides generates serialization code each time,
/// so each root type's serializer is built once and reused from the cache.
/// </summary>
internal static XmlSerializer GetEffectSerializer(Type type)
{
    lock (sEffectSerializerCache)
    {
    XmlSerializer cached;
    if (sEffectSerializerCache.TryGetValue(type, out cached))
    {
        return cached;
    }
    Type[] allEffectTypes = GetAllEffectTypes();
    XmlAttributeOverrides xmlAttributeOverrides = new XmlAttributeOverrides();
    // Overrides from every known type accumulate in one XmlAttributeOverrides object shared by the
    // new serializer.
    foreach (Type effectType in allEffectTypes)
{
        GetDefaultValuesOverrides(xmlAttributeOverrides, effectType);
    }
    XmlSerializer result = new XmlSerializer(type, xmlAttributeOverrides, allEffectTypes, null, null);
    sEffectSerializerCache[type] = result;
    return result;
    }
}

    /// <summary>
    /// Takes each property that has a DefaultValue and no XmlIgnore and registers replacement
    /// XmlAttributes for it on the given type. Since an override replaces the reflected attributes
    /// and sets no default value, the serializer writes these properties even when they equal their
    /// default. Properties marked XmlAttribute keep attribute form under their AttributeName.
    /// </summary>
    public static XmlAttributeOverrides GetDefaultValuesOverrides(XmlAttributeOverrides overrides, Type type)
        {
            XmlAttributeOverrides result = overrides;
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(type);
            foreach (PropertyDescriptor item in properties)
            {
                AttributeCollection attributes = item.Attributes;
                DefaultValueAttribute defaultValueAttribute = (DefaultValueAttribute)attributes[typeof(DefaultValueAttribute)];
                XmlIgnoreAttribute xmlIgnoreAttribute = (XmlIgnoreAttribute)attributes[typeof(XmlIgnoreAttribute)];
                XmlAttributeAttribute xmlAttributeAttribute = (XmlAttributeAttribute)attributes[typeof(XmlAttributeAttribute)];
                if (defaultValueAttribute != null && xmlIgnoreAttribute == null)
                {
                    // The name is the XmlAttribute's AttributeName when one is present, otherwise
                    // the property name; it is used both as the serialized name and as the member
                    // key below.
                    string text = (xmlAttributeAttribute == null) ? item.Name : xmlAttributeAttribute.AttributeName;
                    XmlAttributes attributes2 = new XmlAttributes();
                    attributes2.Xmlns = false;
                    if (xmlAttributeAttribute != null)
                    {
                        XmlAttributeAttribute xmlAttributeAttribute2 = new XmlAttributeAttribute(text);
                        attributes2.XmlAttribute = xmlAttributeAttribute2;
                    }
                    result.Add(type, text, attributes2);
                }
            }
            return result;

        }
    }
}
