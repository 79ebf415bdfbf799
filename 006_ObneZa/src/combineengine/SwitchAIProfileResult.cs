/*
 * Switches the AI profile of objects selected by a Target mode and a token when a combination
 * fires. Execute puts the mode, the token and the new ProfileRole into an
 * AdvSysComExecSwitchAIProfile queued on ComExec, so the actual selection of objects happens in
 * that command. The XML methods store the three values as TargetToken, TargetType and Profile,
 * with both enums written by name.
 */
using System;
using System.Xml;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.AdvObjects;
using ObneZa.AI;

namespace ObneZa.combineengine
{
    public sealed class SwitchAIProfileResult : CombineResult
    {
        #region Enums

        /// <summary>
        /// Target is written and read by member name, so renaming a member breaks existing data.
        /// </summary>
        public enum Target
        {
            SingleTarget,
            CreatedBy,
            InRoom
        }

        #endregion

        #region Fields

        /// <summary>
        /// The public fields and the properties share the same storage, and ReadXml and WriteXml
        /// use the fields directly.
        /// </summary>
        public string mTargetToken;
        public Target mTargetType;
        public ProfileRole mNewAiProfile;

        #endregion

        #region Properties

        public string TargetToken
        {
            get { return mTargetToken; }
            set { mTargetToken = value; }
        }

        public Target TargetType
        {
            get { return mTargetType; }
            set { mTargetType = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal SwitchAIProfileResult()
        {

        }

        public SwitchAIProfileResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            // mNewAiProfile is not assigned here and keeps the default ProfileRole value until it
            // is set or loaded.
            mType = CombineResultType.SwitchAIProfile;
        }

        #endregion

        #region Methods

        public override bool Execute(CombineActionBase _action)
        {
            AdvSysComExecSwitchAIProfile lSwitchAIProfile = new AdvSysComExecSwitchAIProfile(mTargetType, mTargetToken, mNewAiProfile);
            mWorldRef.ComExec.QueueAddObject(lSwitchAIProfile);
            return true;
        }

        #endregion

        #region Overrides

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            mTargetToken = reader.ReadElementString("TargetToken");
            // Enum.Parse throws on a name that is not a member, so an unknown TargetType or
            // Profile aborts the load.
            mTargetType = (Target)Enum.Parse(typeof(Target), reader.ReadElementString("TargetType"));
            mNewAiProfile = (ProfileRole)Enum.Parse(typeof(ProfileRole), reader.ReadElementString("Profile"));
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("TargetToken", mTargetToken);
            writer.WriteElementString("TargetType", mTargetType.ToString());
            writer.WriteElementString("Profile", mNewAiProfile.ToString());
        }

        public override string ToString()
        {
            return mType.ToString() + " " + mTargetType.ToString() + " (" + mTargetToken + ") => " + mNewAiProfile.ToString();
        }
        #endregion
    }
}
