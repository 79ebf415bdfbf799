/*
 * Turns a combine or use action into a command that replaces one object's combine ID with another.
 * Execute reads the action's Type, casts the action to CombineAction or UseAction, and looks for
 * an involved object whose mCombineID equals OldCombineID. On a match it wraps that object and
 * NewCombineID in an AdvSysComExecChangeCombineID and hands it to the world's ComExec through
 * QueueAddObject. ReadXml and WriteXml store both IDs as elements after the base data, and
 * ToString gives a short trace line.
 */
using System;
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
    public sealed class ChangeCombineIDResult : CombineResult
    {
        #region Fields

        /// <summary>
        /// -1 is the unset value from the public constructor, and Execute refuses to act while
        /// OldCombineID still holds it.
        /// </summary>
        public int OldCombineID;
        public int NewCombineID;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal ChangeCombineIDResult()
        {

        }

        public ChangeCombineIDResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.ChangeCombineID;
            OldCombineID = -1;
            NewCombineID = -1;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            AdvObject lObj = null;
            // Only the unset ID returns false; every later path returns true, even when no object
            // matched and nothing was queued.
            if (OldCombineID == -1)
            {
                return false;
            }

            if (_action.Type == CombineActionType.Combine)
            {
                CombineAction lCombine = _action as CombineAction;
                if (lCombine.Obj1 != null && lCombine.Obj1.mCombineID == OldCombineID)
                {
                    lObj = lCombine.Obj1;
                }
                // This check runs after the Obj1 check, so when both objects carry OldCombineID
                // only Obj2 is changed. For example, if both objects have ID 5 and OldCombineID is
                // 5, only Obj2 is changed.
                if (lCombine.Obj2 != null && lCombine.Obj2.mCombineID == OldCombineID)
                {
                    lObj = lCombine.Obj2;
                }
            }
            else if (_action.Type == CombineActionType.Use)
            {
                UseAction lUse = _action as UseAction;
                if (lUse.Obj != null && lUse.Obj.mCombineID == OldCombineID)
                {
                    lObj = lUse.Obj;
                }
            }

            if (lObj != null)
            {
                AdvSysComExecChangeCombineID lCCCI = new AdvSysComExecChangeCombineID(lObj, NewCombineID);
                mWorldRef.ComExec.QueueAddObject(lCCCI);                
            }

            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            // The IDs are read in the same order WriteXml writes them, and int.Parse throws on a
            // missing or non-numeric value.
            OldCombineID = int.Parse(reader.ReadElementString("OldCombineID"));
            NewCombineID = int.Parse(reader.ReadElementString("NewCombineID"));
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("OldCombineID", OldCombineID.ToString());
            writer.WriteElementString("NewCombineID", NewCombineID.ToString());
        }

        public override string ToString()
        {
            return mType.ToString() + " from " + OldCombineID.ToString() + " to " + NewCombineID.ToString();
        }
        #endregion
    }
}
