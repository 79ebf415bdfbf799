/*
 * Holds one skill: its type, a base value kept in a ClampedValue<int> together with its Min and
 * Max bounds, and a separate BonusValue added only when FinalValue is read. Every constructor and
 * ReadXml assign Min and Max before Value, so the base is stored against its final bounds.
 * WriteXml and ReadXml share one fixed order of five child elements, and reading depends on that
 * order.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

using CodeUtils;

using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.Skillsystem
{
	public class Skill : IXmlSerializable
	{
		#region " Skillwert "

		/// <summary>
		/// Upper bound given to the base value by the parameterless and type-only constructors; the
		/// lower bound there is 0.
		/// </summary>
		protected const int			SkillMaximumDefault = 10000;

		private SkillType			mSkillType;
		public SkillType			SkillType
		{
			get
			{
				return mSkillType;
			}
		}

		private ClampedValue<int>	mBaseValue;
		public int					BaseValue
		{
			get
			{
				return mBaseValue.Value;
			}

			set
			{
				mBaseValue.Value = value;
			}
		}

		public int					MinValue
		{
			get
			{
				return mBaseValue.Min;
			}

			set
			{
				mBaseValue.Min = value;
			}
		}

		public int					MaxValue
		{
			get
			{
				return mBaseValue.Max;
			}

			set
			{
				mBaseValue.Max = value;
			}
		}

		public int					BonusValue;
		public int					FinalValue
		{
			get
			{
				// The bonus is added to the Value of the local v taken from mBaseValue, and the
				// result is read back from v, so what is returned is whatever ClampedValue yields
				// for base plus bonus under the stored Min and Max.
				var v = mBaseValue;
				v.Value += BonusValue;
				return v.Value;
			}
		}

		#endregion


		public Skill()
		{
			mSkillType = SkillType.Undefined;
			mBaseValue.Min = 0;
			mBaseValue.Max = SkillMaximumDefault;
			mBaseValue.Value = 0;
			BonusValue = 0;
		}

		public Skill(SkillType _type)
		{
			mSkillType = _type;
			mBaseValue.Min = 0;
			mBaseValue.Max = SkillMaximumDefault;
			mBaseValue.Value = 0;
			BonusValue = 0;
		}

		public Skill(SkillType _type, int _base, int _min, int _max)
		{
			mSkillType = _type;
			mBaseValue.Min = _min;
			mBaseValue.Max = _max;
			mBaseValue.Value = _base;
			BonusValue = 0;
		}

		/// <summary>
		/// Carries over all five stored values, including the bonus.
		/// </summary>
		public Skill(Skill _obj)
		{
			mSkillType = _obj.mSkillType;
			mBaseValue.Min = _obj.mBaseValue.Min;
			mBaseValue.Max = _obj.mBaseValue.Max;
			mBaseValue.Value = _obj.mBaseValue.Value;
			BonusValue = _obj.BonusValue;
		}

		public XmlSchema GetSchema()
		{
			// This method is reserved and should not be used.
			// When implementing the IXmlSerializable interface, 
			// you should return null from this method, and instead
			// if specifying a custom schema is required, apply the 
			// XmlSchemaProviderAttribute to the class.         
			return null;
		}

		public void ReadXml(XmlReader reader        )
		{
			// Consumes the wrapping element that the serializer positions the reader on, and
			// ReadEndElement closes it; WriteXml writes only the children because the serializer
			// writes the wrapper itself.
			reader.ReadStartElement();		// Skill
			
			// ReadElementString needs the elements in exactly the order WriteXml emits them, and
			// int.Parse throws on text that is not an integer.
			mSkillType = Parse.Enum<SkillType>(reader.ReadElementString("SkillType"));
			mBaseValue.Min = int.Parse(reader.ReadElementString("MinValue"));
			mBaseValue.Max = int.Parse(reader.ReadElementString("MaxValue"));
			mBaseValue.Value = int.Parse(reader.ReadElementString("BaseValue"));
			BonusValue = int.Parse(reader.ReadElementString("BonusValue"));

            reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteElementString("SkillType", mSkillType.ToString());
			writer.WriteElementString("MinValue", mBaseValue.Min.ToString());
			writer.WriteElementString("MaxValue", mBaseValue.Max.ToString());
			writer.WriteElementString("BaseValue", mBaseValue.Value.ToString());
			writer.WriteElementString("BonusValue", BonusValue.ToString());
		}
	}
}
