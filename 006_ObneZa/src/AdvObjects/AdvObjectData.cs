/*
 * Holds an adventure object's state as public fields so it can be serialized, with every field
 * given a default in the constructor. CreateOriginalObject returns a plain AdvObject for the given
 * manager, and derived data classes such as the company data override it to rebuild their own
 * type.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.FxSystem;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// Data object of an AdvObject: position, template reference, links, visuals and combine values
    /// stripped from all references, so it can be (de)serialized.
    /// </summary>
    [Serializable]
    public class AdvObjectData : ObjectBaseData
    {
        public AdvObjectManager.AdvObjectType mObjectType;
        public string mPositionToken;
        public RoomPosition mRoomPos;
        public Position3D<float> mTrajectory;
        public float mMoveSpeed;
        public string mTemplateObjectReferenceToken;
        public AdvObjectLinkData mCreatorObjectLink;
        public AdvObjectLinkData mObjectLink;
        public List<string> mVisualTokens;
        public LifeTime mLifeTime;
        public TimeCheck mProcessTimerInterval;
        public Tacked_Manager mTackerManager;
        public int mCombineID;
        public bool mCombineResultScriptActive;
        public string mCombineResultScriptToken;
        public bool mIsCreatedByResultScript;
        public EffectData mUsageFX;

        /// <summary>
        /// Every field is assigned here, so a fresh data object has no null members, and a data
        /// object that is never written keeps these defaults.
        /// </summary>
        public AdvObjectData()
            : base()
        {
            mObjectType = AdvObjectManager.AdvObjectType.Base;
            // String tokens start as the literal "not-set" rather than null or empty, and the same
            // marker is used for the template and combine script tokens.
            mPositionToken = "not-set";
            mRoomPos = new RoomPosition();
            mTrajectory = new Position3D<float>();
            mMoveSpeed = 0.0f;
            mTemplateObjectReferenceToken = "not-set";
            mCreatorObjectLink = new AdvObjectLinkData();
            mObjectLink = new AdvObjectLinkData();
            mVisualTokens = new List<string>();
            mLifeTime = new LifeTime();
            mProcessTimerInterval = new TimeCheck();
            mTackerManager = new Tacked_Manager();
            // Combine ID 0, the result script off and not created by a script are the defaults.
            mCombineID = 0;
            mCombineResultScriptActive = false;
            mCombineResultScriptToken = "not-set";
            mIsCreatedByResultScript = false;
            mUsageFX = new EffectData();
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // Returns the base AdvObject, so data from a subclass that does not override this
            // would come back as a plain AdvObject.
            return new AdvObject(_mObjectMgrReference);
        }
    }
}
