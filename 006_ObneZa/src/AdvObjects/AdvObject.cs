/*
 * Defines the base object of the adventure world: a room token plus coordinates, a template it can
 * be reset from, visuals built from tokens, links to a creator and to one other object, and the
 * item, stack and combine predicates. The life cycle runs Init, optionally Activate and Born, then
 * Process on each frame and ProcessGameTick on each tick, and ends in a delete mark that the
 * object manager handles. Collisions are tracked over a tick with two lists: CollidesWith fills
 * them during the tick, CollisionReset settles them afterwards. WriteDataObject and
 * RelocateFromDataObject copy the state to and from an AdvObjectData for saving and loading.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.FxSystem;
using ObneZa.Visual;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// Base of all adventure system objects: an object with a position inside a room, a template it was
    /// created from, visuals, collisions, links to other objects and the item/combine handling.
    /// </summary>
    public class AdvObject : ObjectBase
    {
        /// <summary>
        /// Fallback prefix for dynamic tokens: CreateDynamicTokenAndRegister uses GetDynTokenBase,
        /// which returns this, when it gets no base name of its own.
        /// </summary>
        private const string mTokenBaseString = "ADVOBJ";

        /// <summary>
        /// Messages an object sends to other objects (i.e. its creator) about its state.
        /// </summary>
        public enum ObjectMessageType
        {
            /// <summary>
            /// Both values get the same handling in MessageFromObject.
            /// </summary>
            Destroy,
            InsideContainer
        }

        /// <summary>
        /// Starts as Base and decides the item predicates (IsItem, IsWeapon, IsArmor, IsSkill) and
        /// GameTypeCheck; the copy constructor copies it and the data object saves it.
        /// </summary>
        protected AdvObjectManager.AdvObjectType mObjectType;

        /// <summary>
        /// Token of the room the object stands in, or of its holder after MovedInsideContainer;
        /// "not-set" marks an object that was never placed, and DEBUG_AddReferences skips it.
        /// </summary>
        protected string mPositionToken;
        protected RoomPosition mRoomPos;
        /// <summary>
        /// X and Y give the heading through GetHeadingX/Y; CollisionHitReflection adds a hit's fly
        /// delta to it.
        /// </summary>
        protected Position3D<float> mTrajectory;
        protected float mMoveSpeed;
        /// <summary>
        /// Source of the gfx layout that Orientation, the Extends fallback and GetTackerLayer read
        /// from.
        /// </summary>
        protected Tacked_Manager mTackerManager;

        /// <summary>
        /// The template object this object was created from (null if not created from a template)
        /// </summary>
        public AdvObject mTemplateObjectReference;

        /// <summary>
        /// The object which created this object
        /// </summary>
        public AdvObjectLink mCreatorObjectLink;

        /// <summary>
        /// A general link to another object (used by virtual objects, locks, signs...)
        /// </summary>
        public AdvObjectLink mObjectLink;

        /// <summary>
        /// Tokens that CreateVisuals turns into mVisuals; OnTemplateReferenceChanged and
        /// ResetToTemplateData copy them from the template.
        /// </summary>
        protected List<string> mVisualTokens;
        protected List<VisualTypeObject> mVisuals;
        /// <summary>
        /// Filled only through AddDynamicVisual and never built from tokens; only a full
        /// DestroyVisuals removes them.
        /// </summary>
        protected List<VisualTypeDynamic> mDynamicVisuals;
        /// <summary>
        /// Set by CreateVisuals and cleared by DestroyVisuals; ModifierCreateVisuals reads it so a
        /// modifier's visuals are built once.
        /// </summary>
        public bool mVisualsCreated;

        /// <summary>
        /// Checked on each game tick by ProcessGameTick; Init stamps its creation time for
        /// self-destructing objects.
        /// </summary>
        protected LifeTime mLifeTime;
        /// <summary>
        /// Holds the process interval set by SetProcessInterval and reset from the template; it is
        /// copied and saved with the object.
        /// </summary>
        protected TimeCheck mProcessTimerInterval;

        // collision handling: objects collided with in this tick and objects in an ongoing collision
        private List<AdvObject> mCollisionActual;
        /// <summary>
        /// Filled by CollisionStart and emptied by CollisionEnd; after a tick, the partners missing
        /// from mCollisionActual are the collisions that ended.
        /// </summary>
        private List<AdvObject> mCollisionPartners;

        /// <summary>
        /// Set by MarkForDelete and cleared by Init and Born; ProcessGameTick and the modifier loop
        /// in Process skip objects that carry it.
        /// </summary>
        public bool mDeleteMark;
        /// <summary>
        /// Set by UseObject, cleared by MarkForDelete and Born.
        /// </summary>
        public bool mObjectIsInUse;

        // combine engine values
        public int mCombineID;
        /// <summary>
        /// Together with mCombineID: a non-zero ID makes the object combinable, and this flag makes
        /// it usable; both are reset from the template and saved.
        /// </summary>
        public bool mCombineResultScriptActive;
        public string mCombineResultScriptToken;
        public bool mIsCreatedByResultScript;
        public EffectData mUsageFX;

        #region --- properties ---
        public AdvObjectManager.AdvObjectType ObjectType
        {
            get { return mObjectType; }
        }

        public string PositionToken
        {
            get { return mPositionToken; }
            set { mPositionToken = value; }
        }

        public RoomPosition RoomPos
        {
            get { return mRoomPos; }
            set { mRoomPos = value; }
        }

        public Position3D<float> Trajectory
        {
            get { return mTrajectory; }
            set { mTrajectory = value; }
        }

        public float MoveSpeed
        {
            get { return mMoveSpeed; }
            set { mMoveSpeed = value; }
        }

        public Tacked_Manager TackerManager
        {
            get { return mTackerManager; }
            set { mTackerManager = value; }
        }

        /// <summary>
        /// Reads and writes the orientation held in the tacker manager's gfx layout; the object
        /// keeps no copy of its own.
        /// </summary>
        public SimpleOrientation Orientation
        {
            get { return mTackerManager.GetGfxLayout().Orientation; }
            set { mTackerManager.GetGfxLayout().Orientation = value; }
        }

        public Position3D<float> Extends
        {
            // Recomputed through GetExtends on every read.
            get { return GetExtends(); }
        }

        public List<string> VisualTokens
        {
            get { return mVisualTokens; }
            set { mVisualTokens = value; }
        }

        public List<VisualTypeObject> Visuals
        {
            // Returns the live list itself, so a caller's changes affect the object.
            get { return mVisuals; }
        }

        public LifeTime LifeTimeValue
        {
            get { return mLifeTime; }
            set { mLifeTime = value; }
        }

        /// <summary>
        /// true when the object stands in the room the actual player is in
        /// </summary>
        public bool IsInActiveRoom
        {
            get
            {
                // With no world or no current player the object counts as not being in the active
                // room.
                AdvWorld world = mObjectMgrReference.AdvWorldRef;
                if (world == null || world.ActualPlayer == null)
                    return false;
                // Compares tokens only: an object held in a container carries its holder's token,
                // so it matches only when that token equals the player's room token.
                return world.ActualPlayer.WorldPosition.PositionToken == mPositionToken;
            }
        }
        #endregion

        #region --- constructors ---
        public AdvObject(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Base;
            // "not-set" and zero are the unset markers: GetTemplateObjectReferenceToken and
            // DEBUG_AddReferences test for "not-set", and IsCombinable treats ID 0 as not
            // combinable.
            mPositionToken = "not-set";
            mRoomPos = new RoomPosition();
            mTrajectory = new Position3D<float>();
            mMoveSpeed = 0.0f;
            mTackerManager = new Tacked_Manager();
            mTemplateObjectReference = null;
            mCreatorObjectLink = new AdvObjectLink();
            mObjectLink = new AdvObjectLink();
            mVisualTokens = new List<string>();
            mVisuals = new List<VisualTypeObject>();
            mDynamicVisuals = new List<VisualTypeDynamic>();
            mVisualsCreated = false;
            mLifeTime = new LifeTime();
            mProcessTimerInterval = new TimeCheck();
            mCollisionActual = new List<AdvObject>();
            mCollisionPartners = new List<AdvObject>();
            mDeleteMark = false;
            mObjectIsInUse = false;
            mCombineID = 0;
            mCombineResultScriptActive = false;
            mCombineResultScriptToken = "not-set";
            mIsCreatedByResultScript = false;
            mUsageFX = new EffectData();
        }

        /// <summary>
        /// Copies the state but not the per-instance parts: the template reference is shared, links
        /// are copied through CopyMe, the collision lists start empty, and the delete and in-use
        /// flags are reset.
        /// </summary>
        public AdvObject(AdvObject _obj)
            : base(_obj)
        {
            mObjectType = _obj.mObjectType;
            mPositionToken = _obj.mPositionToken;
            mRoomPos = new RoomPosition(_obj.mRoomPos);
            mTrajectory = new Position3D<float>(_obj.mTrajectory);
            mMoveSpeed = _obj.mMoveSpeed;
            // Tacker manager, room position and trajectory are copied into new instances, so
            // moving the copy leaves the source where it is.
            mTackerManager = new Tacked_Manager(_obj.mTackerManager);
            mTemplateObjectReference = _obj.mTemplateObjectReference;
            mCreatorObjectLink = _obj.mCreatorObjectLink.CopyMe();
            mObjectLink = _obj.mObjectLink.CopyMe();
            mVisualTokens = new List<string>(_obj.mVisualTokens);
            // visuals belong to the displayed instance only
            mVisuals = new List<VisualTypeObject>();
            mDynamicVisuals = new List<VisualTypeDynamic>();
            mVisualsCreated = false;
            mLifeTime = new LifeTime(_obj.mLifeTime);
            mProcessTimerInterval = new TimeCheck(_obj.mProcessTimerInterval);
            mCollisionActual = new List<AdvObject>();
            mCollisionPartners = new List<AdvObject>();
            mDeleteMark = false;
            mObjectIsInUse = false;
            mCombineID = _obj.mCombineID;
            mCombineResultScriptActive = _obj.mCombineResultScriptActive;
            mCombineResultScriptToken = _obj.mCombineResultScriptToken;
            mIsCreatedByResultScript = _obj.mIsCreatedByResultScript;
            mUsageFX = new EffectData(_obj.mUsageFX);
        }

        /// <summary>
        /// Builds the same copy as the copy constructor, then binds it to another manager.
        /// </summary>
        public AdvObject(ObjectBaseManager _objmgrref, AdvObject _obj)
            : this(_obj)
        {
            mObjectMgrReference = _objmgrref;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObject(this);
        }
        #endregion

        #region --- token and template handling ---
        public virtual string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        /// <summary>
        /// Gives this object a new dynamic token and registers it at the passed manager.
        /// </summary>
        public void CreateDynamicTokenAndRegister(AdvObjectManager _objmgr, string _basename)
        {
            // A null or empty base name falls back to GetDynTokenBase, which gives "ADVOBJ" unless
            // a subclass overrides it.
            string tokenbase = _basename;
            if (string.IsNullOrEmpty(tokenbase))
            {
                tokenbase = GetDynTokenBase();
            }

            // The token is replaced before registering, so the manager registers the object under
            // its new dynamic token.
            mToken = AdvSystem.AdvSysMgr.CreateDynamicToken(tokenbase);
            _objmgr.RegisterSingleObject(this);
            // the copies in its container (e.g. a template item's modifiers) belong to the same manager
            foreach (ObjectBase child in mContainer.ContainerList)
            {
                // Only direct children are checked, and only those whose token the manager doesn't
                // know yet are added, so calling this again registers no duplicates; child tokens
                // stay as they are.
                if (!_objmgr.CheckTokenRegistered(child.Token))
                    _objmgr.RegisterSingleObject(child);
            }
        }

        public AdvObjectManager GetObjectManager()
        {
            // The cast throws InvalidCastException if the manager isn't an AdvObjectManager.
            return (AdvObjectManager)mObjectMgrReference;
        }

        public void ChangeTemplateReference(AdvObject _template)
        {
            mTemplateObjectReference = _template;
            // Subclasses override the hook to react to a new template; the base version copies the
            // template's visual tokens.
            OnTemplateReferenceChanged();
        }

        protected virtual void OnTemplateReferenceChanged()
        {
            // A null template leaves the visual tokens unchanged.
            if (mTemplateObjectReference != null)
            {
                // A new list, so later edits to this object's tokens don't reach the template.
                mVisualTokens = new List<string>(mTemplateObjectReference.mVisualTokens);
            }
        }

        public string GetTemplateObjectReferenceToken()
        {
            if (mTemplateObjectReference == null)
            {
                // The same marker the constructor uses; the dump and the saved data carry it for
                // objects without a template.
                return "not-set";
            }
            return mTemplateObjectReference.Token;
        }

        /// <summary>
        /// Sets the values of this object back to the values of its template.
        /// </summary>
        public virtual void ResetToTemplateData()
        {
            if (mTemplateObjectReference == null)
            {
                // Without a template only a warning is logged and no value changes.
                BLLog.Warning("ResetToTemplateData: <" + mToken + "> : No template reference set !");
                return;
            }

            mVisualTokens = new List<string>(mTemplateObjectReference.mVisualTokens);
            mMoveSpeed = mTemplateObjectReference.mMoveSpeed;
            mLifeTime = new LifeTime(mTemplateObjectReference.mLifeTime);
            // Only the interval is taken, not the whole TimeCheck; type, position, links and
            // visuals are not touched by the reset.
            mProcessTimerInterval.TimerProcessInterval = mTemplateObjectReference.mProcessTimerInterval.TimerProcessInterval;
            mCombineID = mTemplateObjectReference.mCombineID;
            mCombineResultScriptActive = mTemplateObjectReference.mCombineResultScriptActive;
            mCombineResultScriptToken = mTemplateObjectReference.mCombineResultScriptToken;
            mUsageFX = new EffectData(mTemplateObjectReference.mUsageFX);
        }
        #endregion

        #region --- life cycle ---
        /// <summary>
        /// Initializes the object after creation.
        /// </summary>
        /// <param name="_creator">object which created this object (may be null)</param>
        /// <param name="_originator">object which caused the creation (may be null)</param>
        /// <param name="_activateflag">activate the object right away</param>
        public virtual void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            if (_creator != null)
            {
                // A null creator leaves the link as it was, e.g. as the copy constructor copied
                // it.
                mCreatorObjectLink.SetLink(_creator, AdvObjectLink.LinkType.Reference);
            }

            if (mLifeTime.LifeTimeTypeValue == LifeTime.LifeTimeType.SelfDestruct)
            {
                // The creation time comes from the world timer, so a self-destruct life time
                // counts from Init, not from construction.
                mLifeTime.CreationTimeStamp = mObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS();
            }

            mDeleteMark = false;

            // Without activation the object stays inactive until Activate runs, e.g. through
            // PlayerDetectedObject.
            if (_activateflag)
            {
                Activate();
            }
        }

        public virtual void Activate()
        {
            mActive = true;
            // Born runs after mActive is set, and it clears the delete mark, the in-use flag and
            // both collision lists.
            Born();
        }

        public virtual void DeActivate()
        {
            mActive = false;
            // The parameterless DestroyVisuals removes the dynamic visuals too.
            DestroyVisuals();
        }

        /// <summary>
        /// Called when the object comes to life in the world.
        /// </summary>
        public virtual void Born()
        {
            mDeleteMark = false;
            mObjectIsInUse = false;
            mCollisionActual.Clear();
            mCollisionPartners.Clear();
        }

        /// <summary>
        /// Called when the object is dead/destroyed in the world.
        /// </summary>
        public virtual void Died()
        {
            // Goes through the manager, unlike MarkForDelete, which only sets the flags.
            mObjectMgrReference.MarkObjectForDelete(this);
        }

        public void SetProcessInterval(int _processinterval)
        {
            mProcessTimerInterval.TimerProcessInterval = _processinterval;
        }

        /// <summary>
        /// Called every frame of the game loop.
        /// </summary>
        public virtual void Process(int _actualtimer, double _frameTime)
        {
            // ToArray snapshots let visuals add or remove entries while being processed; changing
            // a List inside its foreach would throw InvalidOperationException.
            foreach (VisualTypeObject visobj in mVisuals.ToArray())
            {
                visobj.Process(_actualtimer);
            }
            foreach (VisualTypeDynamic visobj in mDynamicVisuals.ToArray())
            {
                visobj.Process(_actualtimer);
            }
            // the modifiers in this object's container modify it (for their time)
            foreach (ObjectBase obj in mContainer.ContainerList.ToArray())
            {
                AdvObjectModifier modifier = obj as AdvObjectModifier;
                // A modifier acts only while it is active, not marked for deletion, and
                // CheckModify says it is due at this timer; its end check runs after ModifyObject
                // in the same tick.
                if (modifier != null && modifier.mActive && !modifier.mDeleteMark && modifier.CheckModify(_actualtimer))
                {
                    modifier.ModifyObject(this, _actualtimer, _frameTime);
                    modifier.CheckEndModifyObject(_actualtimer);
                }
            }
        }

        /// <summary>
        /// Called on every game tick (independent of the process interval): an object whose life time is over gets deleted.
        /// </summary>
        public virtual void ProcessGameTick(int _actualtimer)
        {
            // The mark check keeps a dead object from being handed to the manager again on later
            // ticks.
            if (!mDeleteMark && !mLifeTime.CheckAlive(_actualtimer))
            {
                mObjectMgrReference.MarkObjectForDelete(this);
            }
        }

        /// <summary>
        /// Updates the object's visuals after a change of its state.
        /// </summary>
        public virtual void Update()
        {
            // Passes a frame time of 0.0 to every visual and dynamic visual.
            UpdateVisuals(0.0);
        }

        /// <summary>
        /// Marks this object as deleted: the object manager deletes it at the end of the tick.
        /// </summary>
        public void MarkForDelete()
        {
            // Sets the flag directly without calling the manager, unlike Died and
            // Callback_DeleteMe.
            mDeleteMark = true;
            mObjectIsInUse = false;
        }

        public virtual void Callback_DeleteMe()
        {
            mObjectMgrReference.MarkObjectForDelete(this);
        }

        public virtual void Callback_PositionReached(float _xpos, float _ypos, float _zpos)
        {
            // Only the coordinates change: the token stays and the visuals are not moved, unlike
            // SetPosition.
            mRoomPos.SetPosition(_xpos, _ypos, _zpos);
        }

        /// <summary>
        /// Lets the object live for the given time; it gets deleted afterwards.
        /// </summary>
        public virtual void FadeOutAndDelete(int _fadetimems)
        {
            // Replaces the life time with one of _fadetimems from now, e.g. 500 ms;
            // ProcessGameTick marks the object once that life time no longer counts as alive.
            mLifeTime = new LifeTime(_fadetimems, mObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS());
        }

        /// <summary>
        /// Releases all references before the object gets removed from the manager.
        /// </summary>
        public virtual void CleanUpBeforeDelete()
        {
            foreach (ObjectBase obj in mContainer.ContainerList.ToArray())
            {
                AdvObject advobj = obj as AdvObject;
                // Only children created by this object lose their creator link, so none keeps a
                // link to the removed object; the loop runs over a ToArray snapshot.
                if (advobj != null && advobj.mCreatorObjectLink.LinkedObject == this)
                {
                    advobj.mCreatorObjectLink.ClearLink();
                }
            }

            mCollisionActual.Clear();
            mCollisionPartners.Clear();
        }

        /// <summary>
        /// Receives a message from an object this object created (or is linked to):
        /// the object got destroyed or was taken into a container, so it is not in the world anymore.
        /// </summary>
        public virtual void MessageFromObject(AdvObject _sender, ObjectMessageType _msg)
        {
            switch (_msg)
            {
                case ObjectMessageType.InsideContainer:
                case ObjectMessageType.Destroy:
                    // mObjectLink is cleared only when it points at the sender; removing the
                    // sender from both collision lists means CollisionReset won't call
                    // CollisionEnd for it later.
                    if (mObjectLink.LinkedObject == _sender)
                    {
                        mObjectLink.ClearLink();
                    }
                    mCollisionActual.Remove(_sender);
                    mCollisionPartners.Remove(_sender);
                    break;
            }
        }

        /// <summary>
        /// The object was taken into a container (not a room): it names its holder as its position, its creator gets informed.
        /// </summary>
        protected override void MovedInsideContainer(ObjectBase _obj)
        {
            base.MovedInsideContainer(_obj);

            // Entering a room only runs the base handling and keeps the current token.
            if (_obj is AdvObjectRoom)
                return;

            // The position token becomes the holder's token, so IsInActiveRoom and GetPosition
            // then report the holder.
            mPositionToken = _obj.Token;

            // Only an active creator link gets the message.
            if (mCreatorObjectLink.CheckLinkActive())
            {
                mCreatorObjectLink.LinkedObject.MessageFromObject(this, ObjectMessageType.InsideContainer);
            }
        }

        #endregion

        #region --- position ---
        public virtual void SetPosition(string _postoken, float _xpos, float _ypos, float _zpos)
        {
            mPositionToken = _postoken;
            mRoomPos.SetPosition(_xpos, _ypos, _zpos);

            // Visuals move to the new coordinates; dynamic visuals and contained objects are not
            // moved here (see CorrectContainerObjectPositions).
            foreach (VisualTypeObject visobj in mVisuals)
            {
                visobj.SetPos(_xpos, _ypos, _zpos);
            }
        }

        public void SetPosition(float _xpos, float _ypos, float _zpos)
        {
            // Keeps the current position token.
            SetPosition(mPositionToken, _xpos, _ypos, _zpos);
        }

        public void SetPosition(TokenPosition _pos)
        {
            SetPosition(_pos.PositionToken, _pos.PosX, _pos.PosY, _pos.PosZ);
        }

        public TokenPosition GetPosition()
        {
            // Returns a new TokenPosition, so later moves don't change it.
            return new TokenPosition(mPositionToken, mRoomPos.XPos, mRoomPos.YPos, mRoomPos.ZPos);
        }

        public virtual Position3D<float> GetPosition3D()
        {
            return new Position3D<float>(mRoomPos.Pos);
        }

        /// <summary>
        /// Size of the object: taken from the main visual, else from the gfx layout.
        /// </summary>
        public virtual Position3D<float> GetExtends()
        {
            // The main visual's size wins; the gfx layout's extends count only when there is no
            // visual.
            VisualTypeObject visobj = GetMainVisual();
            if (visobj != null)
            {
                return visobj.GetExtends();
            }
            return new Position3D<float>(mTackerManager.GetGfxLayout().Extends);
        }

        public virtual float GetHeadingX()
        {
            // Normalizes the X/Y part of the trajectory and ignores Z: (3, 4, z) has length 5, so
            // the X heading is 0.6; a zero vector gives 0 instead of dividing by zero.
            float len = (float)Math.Sqrt(mTrajectory.X * mTrajectory.X + mTrajectory.Y * mTrajectory.Y);
            if (len <= 0.0f)
                return 0.0f;
            return mTrajectory.X / len;
        }

        public virtual float GetHeadingY()
        {
            float len = (float)Math.Sqrt(mTrajectory.X * mTrajectory.X + mTrajectory.Y * mTrajectory.Y);
            if (len <= 0.0f)
                return 0.0f;
            // The same trace gives 0.8 for (3, 4, z).
            return mTrajectory.Y / len;
        }

        /// <summary>
        /// Moves the object out of the world into the nirvana room.
        /// </summary>
        public void SetToNirvana()
        {
            // The visuals are not moved and the container is not changed.
            mPositionToken = AdvSystem.AdvSysMgr.GetNirvanaRoomToken();
            mRoomPos.SetNowhere();
        }

        /// <summary>
        /// Copies position and orientation of this object to another one; the other object is put into the same container.
        /// </summary>
        public void CopyOwnPositionToObject(AdvObject _dstobj)
        {
            // The target joins this object's container only when this object has a parent and the
            // target's parent differs; without a parent the target's container is left as is.
            if (mContainerParent != null && _dstobj.ContainerParent != mContainerParent)
            {
                mContainerParent.ContainerAdd(_dstobj);
            }

            // Position first, then orientation through both gfx layouts.
            _dstobj.SetPosition(mPositionToken, mRoomPos.XPos, mRoomPos.YPos, mRoomPos.ZPos);
            _dstobj.Orientation = Orientation;
        }

        /// <summary>
        /// Puts all objects inside this object to the position of this object.
        /// </summary>
        public void CorrectContainerObjectPositions()
        {
            // Recurses depth-first, so each AdvObject reached through AdvObject children ends with
            // this object's token and coordinates.
            foreach (ObjectBase obj in mContainer.ContainerList)
            {
                AdvObject advobj = obj as AdvObject;
                if (advobj != null)
                {
                    advobj.SetPosition(mPositionToken, mRoomPos.XPos, mRoomPos.YPos, mRoomPos.ZPos);
                    advobj.CorrectContainerObjectPositions();
                }
            }
        }

        /// <summary>
        /// Gets the layer of a visual of this object shifted by the layer of the gfx layout.
        /// </summary>
        public GameLayer GetTackerLayer(GameLayer _layer)
        {
            // Adds the enum values as integers: a layer of 2 with a layout layer of 3 gives 5.
            return (GameLayer)((int)_layer + (int)mTackerManager.GetGfxLayout().Layer);
        }
        #endregion

        #region --- container ---
        public List<AdvObject> ContainerGetFilteredObjectList(AdvObjectManager.FilterObjectTypes _filter)
        {
            return GetObjectManager().GetFilteredObjectListFromContainer(mContainer, _filter);
        }

        /// <summary>
        /// Sends a trigger activation to all triggers inside this object.
        /// </summary>
        public void TriggerActivationSendToAllInObject(AdvObject _objthattriggers, AdvObjectTrigger.TriggerActivation _activation)
        {
            // Only direct children that are active triggers are reached, over a ToArray snapshot.
            foreach (ObjectBase obj in mContainer.ContainerList.ToArray())
            {
                AdvObjectTrigger trigger = obj as AdvObjectTrigger;
                if (trigger != null && trigger.mActive)
                {
                    trigger.ActivateTriggerByActivationMode(_objthattriggers, _activation);
                }
            }
        }

        /// <summary>
        /// Sets this object as the context object of the system (INTERNAL_CONTEXTOBJ_LINK).
        /// </summary>
        public void MarkAsContextObject()
        {
            // The holder is found by token; without it an error is logged and nothing changes.
            AdvObjectVirtual linkholder = mObjectMgrReference.GetObject("INTERNAL_CONTEXTOBJ_LINK") as AdvObjectVirtual;
            if (linkholder == null)
            {
                BLLog.Error("MarkAsContextObject: Reference object <INTERNAL_CONTEXTOBJ_LINK> not found !");
                return;
            }
            // The PlayEffect overloads call this before queueing on the default director when
            // there is no effect visual.
            linkholder.mObjectLink.SetLink(this, AdvObjectLink.LinkType.Reference);
        }
        #endregion

        #region --- item predicates and stacks ---
        public virtual bool IsItem()
        {
            // Nine item types count as items; Base and every other type do not.
            switch (mObjectType)
            {
                case AdvObjectManager.AdvObjectType.Item:
                case AdvObjectManager.AdvObjectType.ItemKey:
                case AdvObjectManager.AdvObjectType.ItemPlain:
                case AdvObjectManager.AdvObjectType.ItemAmmunition:
                case AdvObjectManager.AdvObjectType.ItemModCarrier:
                case AdvObjectManager.AdvObjectType.ItemWaffe:
                case AdvObjectManager.AdvObjectType.ItemRustung:
                case AdvObjectManager.AdvObjectType.ItemEmotic:
                case AdvObjectManager.AdvObjectType.ItemSKillDevice:
                    return true;
            }
            return false;
        }

        public virtual bool IsWeapon()
        {
            return mObjectType == AdvObjectManager.AdvObjectType.ItemWaffe;
        }

        public virtual bool IsArmor()
        {
            return mObjectType == AdvObjectManager.AdvObjectType.ItemRustung;
        }

        public virtual bool IsSkill()
        {
            return mObjectType == AdvObjectManager.AdvObjectType.ItemSKillDevice;
        }

        public virtual bool IsEquipable()
        {
            return IsWeapon() || IsArmor() || IsSkill();
        }

        /// <summary>
        /// An object is usable when using it starts a combine result script.
        /// </summary>
        public virtual bool IsUsable()
        {
            return mCombineResultScriptActive;
        }

        /// <summary>
        /// An object is combinable when it takes part in the combine engine.
        /// </summary>
        public virtual bool IsCombinable()
        {
            return mCombineID != 0;
        }

        public virtual bool GameTypeCheck(AdvObjectManager.GameType _gametype)
        {
            // Only the Waffe and Rustung game types are checked; any other type returns false.
            switch (_gametype)
            {
                case AdvObjectManager.GameType.Waffe:
                    return IsWeapon();
                case AdvObjectManager.GameType.Rustung:
                    return IsArmor();
            }
            return false;
        }

        /// <summary>
        /// The stack of this object; objects that cannot be stacked have none (null).
        /// </summary>
        public virtual ItemStack GetStack()
        {
            // With no stack, Merge and MergeCheckActive return false and CheckDeleteAfterUse asks
            // for no deletion.
            return null;
        }

        /// <summary>
        /// Merges another object (of the same template) into the stack of this object.
        /// </summary>
        public virtual bool Merge(AdvObject _mergeobj)
        {
            ItemStack ownstack = GetStack();
            ItemStack otherstack = _mergeobj.GetStack();
            // Merging needs both stacks, the same non-null template and a stackable own stack.
            // Trace: own 3, other 2 → Add(2) makes 5, then Sub(2) leaves 0; if Add refuses, the
            // other stack is not touched.
            if (ownstack == null || otherstack == null)
                return false;
            if (mTemplateObjectReference == null || mTemplateObjectReference != _mergeobj.mTemplateObjectReference || !ownstack.CheckIsStackable())
                return false;

            int count = otherstack.StackCount;
            if (!ownstack.Add(count))
                return false;

            otherstack.Sub(count);
            return true;
        }

        public virtual bool MergeCheckActive()
        {
            return GetStack() != null;
        }

        public virtual void ReduceStackOrDelete()
        {
            // The base version marks the object for deletion at once, as it has no stack to
            // reduce.
            mObjectMgrReference.MarkObjectForDelete(this);
        }

        /// <summary>
        /// Uses the object.
        /// </summary>
        public virtual void UseObject(int _actualtimems)
        {
            // Only sets the in-use flag; Born and MarkForDelete clear it.
            mObjectIsInUse = true;
        }

        /// <summary>
        /// true when the object has to be deleted after it was used (its stack is used up).
        /// </summary>
        public virtual bool CheckDeleteAfterUse()
        {
            ItemStack stack = GetStack();
            if (stack == null)
                return false;
            // A count of zero or less asks for deletion; without a stack the answer is false.
            return stack.StackCount <= 0;
        }

        /// <summary>
        /// Called when the player detects the object or brings it into existence: an inactive object gets activated.
        /// </summary>
        public virtual void PlayerDetectedObject()
        {
            if (!mActive)
            {
                Activate();
            }
        }

        public virtual ObjectInformation GetObjectInformation()
        {
            // Information comes from the template chain; an object without a template has none.
            if (mTemplateObjectReference != null)
            {
                return mTemplateObjectReference.GetObjectInformation();
            }
            return null;
        }

        public virtual string GetShortDescription()
        {
            ObjectInformation info = GetObjectInformation();
            if (info != null)
            {
                return info.mShortNameText;
            }
            // Falls back to the object's token when there is no short name.
            return mToken;
        }
        #endregion

        #region --- collision ---
        public virtual bool CanBeHitBy(AdvObject _other)
        {
            // Returns false for the object itself and for an object it created while that creator
            // link is active; otherwise only an active object can be hit.
            if (_other == this)
                return false;
            if (_other.mCreatorObjectLink.CheckLinkActive() && _other.mCreatorObjectLink.LinkedObject == this)
                return false;
            return mActive;
        }

        /// <summary>
        /// Called by the object manager for each collision of the actual tick.
        /// </summary>
        public virtual void CollidesWith(AdvObject _obj)
        {
            // Null and repeated reports within the same tick are ignored, so each partner counts
            // once per tick.
            if (_obj == null || mCollisionActual.Contains(_obj))
                return;

            mCollisionActual.Add(_obj);
            // A partner already in an ongoing collision is not started again.
            if (!mCollisionPartners.Contains(_obj))
            {
                CollisionStart(_obj);
            }
        }

        /// <summary>
        /// Called after all collisions of a tick have been processed: ends the collisions which are gone.
        /// </summary>
        public virtual void CollisionReset()
        {
            // Trace: tick 1 reports B, so B enters both lists and CollisionStart runs, and the
            // reset keeps B. Tick 2 doesn't report B, so the reset calls CollisionEnd(B). The
            // snapshot is needed because CollisionEnd removes from the list being walked.
            foreach (AdvObject obj in mCollisionPartners.ToArray())
            {
                if (!mCollisionActual.Contains(obj))
                {
                    CollisionEnd(obj);
                }
            }
            mCollisionActual.Clear();
        }

        /// <summary>
        /// A collision with another object begins.
        /// </summary>
        public virtual void CollisionStart(AdvObject _obj)
        {
            // Guarded so a direct call, or an override calling base, doesn't add a partner twice.
            if (!mCollisionPartners.Contains(_obj))
            {
                mCollisionPartners.Add(_obj);
            }
        }

        /// <summary>
        /// A collision with another object is over.
        /// </summary>
        public virtual void CollisionEnd(AdvObject _obj)
        {
            mCollisionPartners.Remove(_obj);
        }

        /// <summary>
        /// A hit by a moving object (i.e. a bullet): the object is pushed into the flight direction.
        /// </summary>
        public virtual void CollisionHitReflection(MotionInfo _motion, AdvObject _hitter)
        {
            // Counts the hit on the motion and adds its fly delta: trajectory (1, 0, 0) plus delta
            // (0.5, 0.5, 0) gives (1.5, 0.5, 0).
            _motion.mHitCounter++;
            mTrajectory = new Position3D<float>(mTrajectory.X + _motion.mFlyDelta.X,
                                                mTrajectory.Y + _motion.mFlyDelta.Y,
                                                mTrajectory.Z + _motion.mFlyDelta.Z);
        }
        #endregion

        #region --- visuals ---
        public virtual void CreateVisuals()
        {
            TypeObjectManager typemgr = TypeMgrRef;
            foreach (string vistoken in mVisualTokens)
            {
                VisualTypeObject visobj = typemgr.CreateVisualTypeObject(vistoken);
                // A token without a visual is skipped with a warning; mVisualsCreated is still set
                // afterwards.
                if (visobj == null)
                {
                    BLLog.Warning("CreateVisuals: visual not found: <" + vistoken + "> (>>" + mToken + "<<)");
                    continue;
                }
                // Each visual is initialized with this object and its token, then placed at the
                // current coordinates.
                visobj.Initialize(this, mToken);
                visobj.SetPos(mRoomPos.XPos, mRoomPos.YPos, mRoomPos.ZPos);
                mVisuals.Add(visobj);
            }
            mVisualsCreated = true;
        }

        public void DestroyVisuals()
        {
            DestroyVisuals(false);
        }

        /// <summary>
        /// Removes the visuals of this object.
        /// </summary>
        /// <param name="_onlyUpdate">true: only the visuals are rebuilt, the dynamic visuals stay</param>
        protected virtual void DestroyVisuals(bool _onlyUpdate)
        {
            foreach (VisualTypeObject visobj in mVisuals)
            {
                visobj.Remove();
            }
            mVisuals.Clear();

            // An update keeps the dynamic visuals; a full destroy removes them too.
            if (!_onlyUpdate)
            {
                foreach (VisualTypeDynamic visobj in mDynamicVisuals)
                {
                    visobj.Remove();
                }
                mDynamicVisuals.Clear();
            }
            mVisualsCreated = false;
        }

        public void UpdateVisuals(double _frameTime)
        {
            // Snapshots as in Process, since updates may change the lists.
            foreach (VisualTypeObject visobj in mVisuals.ToArray())
            {
                visobj.Update(_frameTime);
            }
            foreach (VisualTypeDynamic visobj in mDynamicVisuals.ToArray())
            {
                visobj.Update(_frameTime);
            }
        }

        public virtual void RenderVisuals()
        {
            // Rendering walks the live lists, so the lists must not change while visuals render.
            foreach (VisualTypeObject visobj in mVisuals)
            {
                visobj.RenderGfx();
            }
            foreach (VisualTypeDynamic visobj in mDynamicVisuals)
            {
                visobj.RenderGfx();
            }
        }

        public void AddDynamicVisual(VisualTypeDynamic _visual)
        {
            // No duplicate check; a full DestroyVisuals removes every entry.
            mDynamicVisuals.Add(_visual);
        }

        public T FindVisualOfType<T>() where T : VisualTypeObject
        {
            // The first match in list order wins.
            foreach (VisualTypeObject visobj in mVisuals)
            {
                if (visobj is T)
                    return (T)visobj;
            }
            return null;
        }

        public T FindDynamicVisualOfType<T>() where T : VisualTypeObject
        {
            foreach (VisualTypeDynamic visobj in mDynamicVisuals)
            {
                if (visobj is T)
                    return visobj as T;
            }
            return null;
        }

        /// <summary>
        /// The visual that represents this object (the one which says so, else the first one).
        /// </summary>
        public VisualTypeObject GetMainVisual()
        {
            // A visual that claims to be the main one wins, otherwise the first one; with no
            // visuals the result is null, and GetExtends then uses the gfx layout.
            foreach (VisualTypeObject visobj in mVisuals)
            {
                if (visobj.CheckIfThisIsTheMainVisual(this))
                    return visobj;
            }
            if (mVisuals.Count > 0)
                return mVisuals[0];
            return null;
        }

        public void ModifierCreateVisuals()
        {
            foreach (ObjectBase obj in mContainer.ContainerList)
            {
                AdvObject advobj = obj as AdvObject;
                // Builds visuals only for active modifiers in the container that have none yet, so
                // repeated calls don't duplicate them.
                if (advobj != null && advobj.mActive && advobj.CheckIsThisObjectAModifier() && !advobj.mVisualsCreated)
                {
                    advobj.CreateVisuals();
                }
            }
        }

        public void ModifierDestroyVisuals()
        {
            foreach (ObjectBase obj in mContainer.ContainerList)
            {
                AdvObject advobj = obj as AdvObject;
                // Destroys modifier visuals whether or not the modifier is active, including their
                // dynamic visuals.
                if (advobj != null && advobj.CheckIsThisObjectAModifier())
                {
                    advobj.DestroyVisuals();
                }
            }
        }

        /// <summary>
        /// Plays an effect on this object (via its effect visual if there is one).
        /// </summary>
        public Effect PlayEffect(string _effectToken)
        {
            // An effect visual plays the effect on the object; otherwise the object is marked as
            // context object first, so the link holder points at it when the effect is queued on
            // the world's default director.
            VisualTypeEffectGeneric fxvisual = FindVisualOfType<VisualTypeEffectGeneric>();
            if (fxvisual != null)
            {
                return fxvisual.PlayEffect(_effectToken);
            }

            MarkAsContextObject();
            return mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.Director.QueueEffect(_effectToken, null);
        }

        public Effect PlayEffect(EffectData _effect)
        {
            // Same order as the token overload.
            VisualTypeEffectGeneric fxvisual = FindVisualOfType<VisualTypeEffectGeneric>();
            if (fxvisual != null)
            {
                return fxvisual.PlayEffect(_effect);
            }

            MarkAsContextObject();
            return mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.Director.QueueEffect(_effect);
        }

        public Effect PlayEffect(Effect _effect, string _effectName)
        {
            VisualTypeEffectGeneric fxvisual = FindVisualOfType<VisualTypeEffectGeneric>();
            if (fxvisual != null)
            {
                return fxvisual.PlayEffect(_effect, _effectName);
            }

            MarkAsContextObject();
            return mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.Director.QueueEffect(_effect, _effectName);
        }
        #endregion

        #region --- debug ---
        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
            // Logs type, token and coordinates, then the template token and the visual tokens
            // joined by commas.
            _parselog.LogInfo("Type: <" + mObjectType + "> Position: <" + mPositionToken + "> (" + mRoomPos.XPos + "/" + mRoomPos.YPos + "/" + mRoomPos.ZPos + ")");
            _parselog.LogInfo("Template: <" + GetTemplateObjectReferenceToken() + "> Visuals: <" + string.Join(",", mVisualTokens.ToArray()) + ">");
        }

        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);

            // Only active links, a set template and a placed position token produce references;
            // each visual token adds one.
            if (mCreatorObjectLink.CheckLinkActive())
            {
                _reflist.AddReference(new AdvReferenceAdvObject(mToken, mCreatorObjectLink.LinkedObject, AdvReferenceAdvObject.AdvObjectReferenceSpecification.CreatorLink));
            }
            if (mObjectLink.CheckLinkActive())
            {
                _reflist.AddReference(new AdvReferenceAdvObject(mToken, mObjectLink.LinkedObject, AdvReferenceAdvObject.AdvObjectReferenceSpecification.ObjectLink));
            }
            if (mTemplateObjectReference != null)
            {
                _reflist.AddReference(new AdvReferenceAdvObject(mToken, mTemplateObjectReference, AdvReferenceAdvObject.AdvObjectReferenceSpecification.TemplateReference));
            }
            if ((mPositionToken != null) && (mPositionToken != "not-set"))
            {
                _reflist.AddReference(new AdvReferenceSimple(mToken, mPositionToken, AdvReferenceSimple.SimpleReferenceSpecification.RoomToken));
            }
            foreach (string vistoken in mVisualTokens)
            {
                _reflist.AddReference(new AdvReferenceSimple(mToken, vistoken, AdvReferenceSimple.SimpleReferenceSpecification.VisualToken));
            }
        }
        #endregion

        #region --- data object operations ---
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // Creates the data object and lets the virtual WriteDataObject fill it.
            AdvObjectData dataobj = new AdvObjectData();
            WriteDataObject(_advsyscontext, dataobj);
            return dataobj;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Throws for any data object that is not an AdvObjectData; the base part is written
            // last, after this class's fields.
            if (_dataobj is AdvObjectData == false)
            {
                throw (new Exception("Wrong parameter type"));
            }

            AdvObjectData dataobj = (AdvObjectData)_dataobj;
            dataobj.mObjectType = mObjectType;
            dataobj.mPositionToken = mPositionToken;
            dataobj.mRoomPos = new RoomPosition(mRoomPos);
            dataobj.mTrajectory = new Position3D<float>(mTrajectory);
            dataobj.mMoveSpeed = mMoveSpeed;
            dataobj.mTemplateObjectReferenceToken = GetTemplateObjectReferenceToken();
            dataobj.mCreatorObjectLink = mCreatorObjectLink.CreateDataObject();
            dataobj.mObjectLink = mObjectLink.CreateDataObject();
            dataobj.mVisualTokens = new List<string>(mVisualTokens);
            dataobj.mLifeTime = new LifeTime(mLifeTime);
            dataobj.mProcessTimerInterval = new TimeCheck(mProcessTimerInterval);
            dataobj.mTackerManager = new Tacked_Manager(mTackerManager);
            dataobj.mCombineID = mCombineID;
            dataobj.mCombineResultScriptActive = mCombineResultScriptActive;
            dataobj.mCombineResultScriptToken = mCombineResultScriptToken;
            dataobj.mIsCreatedByResultScript = mIsCreatedByResultScript;
            dataobj.mUsageFX = new EffectData(mUsageFX);

            base.WriteDataObject(_advsyscontext, _dataobj);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Here the base part is read first and the type is checked afterwards.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (_dataobj is AdvObjectData == false)
            {
                throw (new Exception("Wrong parameter type"));
            }

            AdvObjectData dataobj = (AdvObjectData)_dataobj;
            mObjectType = dataobj.mObjectType;
            mPositionToken = dataobj.mPositionToken;
            mRoomPos = new RoomPosition(dataobj.mRoomPos);
            mTrajectory = new Position3D<float>(dataobj.mTrajectory);
            mMoveSpeed = dataobj.mMoveSpeed;
            // The template is looked up by the saved token when a template manager exists;
            // otherwise it stays null.
            mTemplateObjectReference = null;
            if (_advsyscontext.AdvObjTmplMgr != null)
            {
                mTemplateObjectReference = _advsyscontext.AdvObjTmplMgr.GetRelocatedAdvObject(dataobj.mTemplateObjectReferenceToken);
            }
            mCreatorObjectLink = new AdvObjectLink();
            // Links are rebuilt from their data against the context's object manager.
            mCreatorObjectLink.RelocateFromDataObject(_advsyscontext.AdvObjMgr, dataobj.mCreatorObjectLink);
            mObjectLink = new AdvObjectLink();
            mObjectLink.RelocateFromDataObject(_advsyscontext.AdvObjMgr, dataobj.mObjectLink);
            mVisualTokens = new List<string>(dataobj.mVisualTokens);
            mLifeTime = new LifeTime(dataobj.mLifeTime);
            mProcessTimerInterval = new TimeCheck(dataobj.mProcessTimerInterval);
            mTackerManager = new Tacked_Manager(dataobj.mTackerManager);
            mCombineID = dataobj.mCombineID;
            mCombineResultScriptActive = dataobj.mCombineResultScriptActive;
            mCombineResultScriptToken = dataobj.mCombineResultScriptToken;
            mIsCreatedByResultScript = dataobj.mIsCreatedByResultScript;
            // Visuals, collision lists and flags such as mDeleteMark are not restored here.
            mUsageFX = new EffectData(dataobj.mUsageFX);
        }
        #endregion
    }
}
