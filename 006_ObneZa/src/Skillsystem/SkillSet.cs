/*
 * Holds one Skill for each SkillType value in an array indexed by the enum's integer value, and
 * reads and writes that array as XML. The constructor fills the array so the indexer works at
 * once, and ReadXml later replaces the whole array with the deserialized one.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ObneZa.Skillsystem
{
    public class SkillSet : IXmlSerializable
    {
        private Skill[] mSkills;

        public Skill this[SkillType _skill]
        {
            get
            {
                // The enum value is cast straight to an array index, with no bounds check.
                return mSkills[(int)_skill];
            }
        }

        public SkillSet()
        {
            
            // Slot (int)type gets each skill, so this assumes the SkillType values run 0 to n-1
            // without gaps; a value at or above the count would fall outside the array.
            SkillType[] _skillTypes = Enum.GetValues(typeof(SkillType)) as SkillType[];
            mSkills = new Skill[_skillTypes.Length];
            foreach(SkillType type in _skillTypes)
            {
                mSkills[(int)type] = new Skill(type);
            }
        }


        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Skill[]));
            // The start element is consumed first so that the serializer sees the inner Skill
            // array element, and the closing element is read after it. The array is replaced
            // outright, so its length comes from the XML, not from the enum.
            reader.ReadStartElement();
            mSkills = (Skill[])serializer.Deserialize(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Skill[]));
            serializer.Serialize(writer, mSkills);
        }

        #endregion
    }
}
