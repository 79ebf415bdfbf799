/*
 * Public fields carry the state of a game object through serialization. The constructor fills
 * every field with the default of a new object, and CreateOriginalObject builds the blank
 * AdvObjectGame that this data belongs to.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// Data object of AdvObjectGame: visual token, object information, rarity and the operation mode.
    /// </summary>
    [Serializable]
    public class AdvObjectGameData : AdvObjectData
    {
        public string mVisObjToken;
        public ObjectInformation mObjectInformation;
        public Seltenheit.SeltenType mSeltenheit;
        public AdvSysSettingData.BlinkyObjectMode mBlinkyMode;
        public bool mOperationEnabled;
        public AdvObjectGame.OperationEnableMode mOperationEnableMode;
        public ScreenAutoPlacement mAutoPlacement;
        public AdvObjectGame.ConcealedState mConcealedStateValue;

        public AdvObjectGameData()
            : base()
        {
            mObjectType = AdvObjectManager.AdvObjectType.Game;
            // "not-set" stands for a missing visual token, so the string is never null by default.
            mVisObjToken = "not-set";
            mObjectInformation = new ObjectInformation();
            mSeltenheit = Seltenheit.SeltenType.Common;
            mBlinkyMode = AdvSysSettingData.BlinkyObjectMode.None;
            // The current flag and the mode are stored apart: the flag starts true, and the mode
            // records that operation is enabled from the start.
            mOperationEnabled = true;
            mOperationEnableMode = AdvObjectGame.OperationEnableMode.EnabledFromStart;
            mAutoPlacement = new ScreenAutoPlacement();
            mConcealedStateValue = AdvObjectGame.ConcealedState.Open;
        }

        /// <summary>
        /// Each data class overrides this, so every data type recreates its own kind of object.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectGame(_mObjectMgrReference);
        }
    }
}
