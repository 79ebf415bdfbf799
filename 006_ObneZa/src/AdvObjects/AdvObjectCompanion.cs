using System;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// An AI controlled companion of the player's figur; it travels in the figur's container
    /// and is shown in the companion state box instead of the inventory.
    /// </summary>
    public class AdvObjectCompanion : AdvObjectAIControlled
    {
        /// <summary>
        /// This is the base for dynamic tokens of companions and replaces the AI-controlled base.
        /// </summary>
        private const string mTokenBaseString = "COMPANION";

        public AdvObjectCompanion(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            // The base constructor set the type to AIControlled; this overrides it.
            mObjectType = AdvObjectManager.AdvObjectType.Companion;
        }

        public AdvObjectCompanion(AdvObjectCompanion _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Companion;
        }

        public AdvObjectCompanion(ObjectBaseManager _objmgrref, AdvObjectCompanion _obj)
            : this(_obj)
        {
            // This runs after the copy constructor and rebinds the copy to the given manager.
            mObjectMgrReference = _objmgrref;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObjectCompanion(this);
        }

        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // A companion data object makes an import recreate an AdvObjectCompanion. The
            // inherited WriteDataObject accepts it because it derives from
            // AdvObjectAIControlledData.
            AdvObjectCompanionData obj = new AdvObjectCompanionData();
            WriteDataObject(_advsyscontext, obj);
            return obj;
        }
    }
}
