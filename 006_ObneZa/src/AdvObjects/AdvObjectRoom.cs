/*
 * Implements a room: a scene object whose container holds the room's objects (doors, warp points,
 * triggers, monsters), and which tracks whether the room has been visited, its map and panning
 * data, and named waypoint lists. Process forwards the frame time to UpdateVisuals on every call,
 * but runs room logic such as the boss fight check only when the process timer interval elapses.
 * Boss fights are switched on by StartBossFight, and CheckBossFight queues an end command once no
 * monsters remain. Saving and loading go through AdvObjectRoomData: WriteDataObject copies fields
 * out of the room and RelocateFromDataObject copies them back in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using Phase.NET.Base;
using System.Windows.Forms;
using ObneZa.comexec;

namespace ObneZa.AdvObjects
{
    public class AdvObjectRoom : AdvObjectSceneBase
    {
        private const string mTokenBaseString = "ROOM";

        /// <summary>
        /// Not used by the room's logic; it is only carried to and from the data object in
        /// WriteDataObject and RelocateFromDataObject.
        /// </summary>
        string mVisObjRoomStatusToken;

        /// <summary>
        /// Holds "not-set" until a value is assigned or loaded; GetDefaultWarpPoint and
        /// DEBUG_AddReferences compare object tokens against it.
        /// </summary>
        string mDefaultWarpPoint_Token;

        int mRoomSize;
        bool mMarkedSpecial;
        UMapObject mUMapObject;
        public GameObjectSeen mSeen;
        protected List<AdvObjectList> mWaypointObjectList;

        PanningInfo mPanningInfo;

        int mGavestonePresent;

        // Bossfight related
        bool mBossFightMode;
        string mBossFightScript;

        public string DefaultWarpPointToken
        {
            get { return mDefaultWarpPoint_Token; }
            set { mDefaultWarpPoint_Token = value; }
        }

        public int RoomSize
        {
            get { return mRoomSize; }
            set { mRoomSize = value; }
        }

        public bool MarkedSpecial
        {
            get { return mMarkedSpecial; }
            set { mMarkedSpecial = value; }
        }

        public UMapObject UMapObject
        {
            get { return mUMapObject; }
            set { mUMapObject = value; }
        }

        public List<AdvObjectList> WaypointObjectList
        {
            get { return mWaypointObjectList; }
            set { mWaypointObjectList = value; }
        }

        public PanningInfo PanningInfo
        {
            get { return mPanningInfo; }
            set { mPanningInfo = value; }
        }

        public int GravestonePresent
        {
            get { return mGavestonePresent; }
            set { mGavestonePresent = value; }
        }

        public bool BossFightMode
        {
            get { return mBossFightMode; }
            set { mBossFightMode = value; }
        }

        public string BossFightScript
        {
            get { return mBossFightScript; }
            set { mBossFightScript = value; }
        }


        ///////////////////////////////////
        // Room constructors


        public AdvObjectRoom(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Room;
            //// set default warppoint to not set
            mDefaultWarpPoint_Token = "not-set";

            mSeen = new GameObjectSeen();
            mGavestonePresent = 0;
            mMarkedSpecial = false;
            mWaypointObjectList = new List<AdvObjectList>();

            // init map related info
            mPanningInfo = new PanningInfo();
            mUMapObject = new UMapObject();

            mBossFightMode = false;
            mBossFightScript = "";

        }

        // Copy Constructor
        public AdvObjectRoom(AdvObjectRoom _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Room;
            // This is a new list, but it holds the same AdvObjectList instances as the source, so
            // changes made inside a list show up in both rooms.
            mWaypointObjectList = new List<AdvObjectList>(_obj.mWaypointObjectList);
            mSeen = new GameObjectSeen(_obj.mSeen);
            mGavestonePresent = _obj.mGavestonePresent;
            mMarkedSpecial = _obj.mMarkedSpecial;
            
            mPanningInfo = new PanningInfo(_obj.mPanningInfo);

            mUMapObject = new UMapObject(_obj.UMapObject);

            mBossFightMode = _obj.mBossFightMode;
            mBossFightScript = _obj.mBossFightScript;

            //// set default warppoint to not set
            mDefaultWarpPoint_Token = "not-set";
        }

        public AdvObjectRoom(ObjectBaseManager _objmgrref, AdvObjectRoom _obj)
            : this(_obj)
        {
            // Runs after the full copy made by the chained constructor, and replaces the copied
            // manager reference with the one given.
            mObjectMgrReference = _objmgrref;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObjectRoom(this);
        }

        public override void Init(
            AdvObject _creator,
            AdvObject _originator,
            bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);
        }

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }

        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        public string GetToken()
        {
            return mToken;
        }

        public string GetShortName()
        {
            return mObjectInformation.mShortNameText;
        }


        public void ObjectListAdd(AdvObject _obj)
        {
            // Don't add object, that's marked not active
            if (!_obj.mActive)
                return;

            // Inactive objects are dropped silently, so a later ObjectListRemove of such an object
            // finds nothing to remove.
            mContainer.Add(_obj);
        }

        public void ObjectListRemove(AdvObject _obj)
        {
            mContainer.Remove(_obj);
        }

        ///////////////////////////////////
        // Room base, mostly derived from AdvObject but do Room specific handling also

        public override void PlayerDetectedObject()
        {
            base.PlayerDetectedObject(); // process object stuff

            // Room specific stuff

            // Mark room as visited
            mSeen.Visited();

            // Update room graphic & map state
            UpdateVisuals(0);
        }

        public override void Process(
                    int _actualtimer,
                    double _frameTime)
        {
            // process room
            base.Process(_actualtimer, _frameTime);
            UpdateVisuals(_frameTime);  // the room's visuals go on by the frame time (panning)

            // A return value of 0 means the interval has not elapsed yet, so everything below runs
            // at most once per interval. The visual update above still runs on every frame.
            if (mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimer) == 0)
                return;

            // Process Room specific things ..

            // Event Handling (like doing bossfights)
            if (mBossFightMode == true)
                CheckBossFight();
        }

        /// <summary>
        /// Queues the end command on each interval check that finds no Monster objects in the
        /// container. This method does not clear mBossFightMode; EndBossFight does that.
        /// </summary>
        public void CheckBossFight()
        {
            // check, how many monsters are left in container
            List<AdvObject> monsterlist = mObjectMgrReference.AdvWorldRef.AdvObjectMgr.
                                            GetFilteredObjectListFromContainer(mContainer,AdvObjectManager.FilterObjectTypes.Monster);

            // if > zero -> do nothing
            if (monsterlist.Count > 0)
                return;
            // if == zero : send End punishment and end bossfight
            AdvSysComExecBossFightEND e = new AdvSysComExecBossFightEND(this, true);

            // add command and execute
            ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(e);

            BLLog.Info("Bossfight: END detected. Room<" + this.Token + ">");
        }

        public void StartBossFight(string _resulttokenscript)
        {
            mBossFightMode = true;
            mBossFightScript = _resulttokenscript;

            // start with timer in +- 3 seconds
            mProcessTimerInterval.SetLastProcessToNow(mObjectMgrReference.AdvWorldRef.TimerReference, 3000);
        }

        public void EndBossFight()
        {
            mBossFightMode = false;
            mBossFightScript = "";
        }

 		///////////////////////////////////
        // Token & Object searches


        public string GetDefaultWarpPointToken()
        {
            return mDefaultWarpPoint_Token;
        }

        public AdvObjectWarpPoint GetDefaultWarpPoint()
        {
            // Returns the first AdvObjectWarpPoint whose token matches. If none matches, including
            // when the token is still "not-set", it logs a warning and returns null.
            foreach (AdvObject obj in mContainer.ContainerList)
            {
                if ((obj is AdvObjectWarpPoint) == false)
                    continue;

                if (obj.Token == mDefaultWarpPoint_Token)
                    return (AdvObjectWarpPoint)obj;
            }

            BLLog.Warning("Default WarpPoint object not found, room: (>>" + GetToken() + "<<)");

            return null;
        }

        ///////////////////////////////////
        // Waypoint List manager, basically offered from room down to object

        public AdvObjectList WaypointListGetByToken(string _token)
        {
            // Lookup is by exact name. Because WaypointListCreateNew does not check for
            // duplicates, this returns the list that was added earliest.
            foreach (AdvObjectList list in mWaypointObjectList)
            {
                if (list.mListName == _token)
                    return list;
            }

            return null;
        }

        public AdvObjectList WaypointListCreateNew(string _token)
        {
            AdvObjectList list = new AdvObjectList();
            list.mListName = _token;
            // No duplicate check is made, so calling this twice with "A" leaves two lists named
            // "A".
            mWaypointObjectList.Add(list);

            return list;
        }

        public void WaypointListDelete(string _token)
        {
            foreach (AdvObjectList list in mWaypointObjectList)
            {
                if (list.mListName == _token)
                {
                    // Only the first list with a matching name is removed. The immediate return
                    // also ensures the foreach does not continue over a list that has just been
                    // changed.
                    mWaypointObjectList.Remove(list);
                    return;
                }
            }
        }

        ///////////////////////////////////
        // Return Lists

        public Dictionary<string, AdvObjectDoor> GenerateDoorList()
        {
            Dictionary<string, AdvObjectDoor> list = new Dictionary<string, AdvObjectDoor>();

            foreach (AdvObject obj in mContainer.ContainerList)
            {
                // Dictionary.Add throws an ArgumentException if two doors in the room share a
                // token.
                if (obj.ObjectType == AdvObjectManager.AdvObjectType.Door)
                    list.Add(obj.Token, (AdvObjectDoor)obj);
            }

            return list;
        }

        public List<ObjectBase> GenerateSimpleDoorList()
        {
            return mContainer.GetFilteredList(AdvObjectContainer.ContainerListFilter.Door);
        }

        ///////////////////////////////////
        // Other functions

        public void ComputeDoorShowActivation(bool _activateonoff)
        {
            List<ObjectBase> doorlist = mContainer.GetFilteredList(AdvObjectContainer.ContainerListFilter.Door);
            if (doorlist == null)
                return;

            // The foreach casts each entry to AdvObjectDoor, so this depends on the Door filter
            // returning only door objects.
            foreach (AdvObjectDoor door in doorlist)
            {
                door.ShowDoorActive = _activateonoff;
            }
        }

        public virtual void TriggerActivationSendToAllInRoom(
            AdvObject _objthattriggers,
            AdvObjectTrigger.TriggerActivation _activation)
        {
            // Every AdvObjectTrigger in the room receives the same triggering object and
            // activation mode; all other objects are skipped.
            foreach (AdvObject obj in mContainer.ContainerList)
            {
                if ((obj is AdvObjectTrigger) == false)
                    continue;

                AdvObjectTrigger trigger = (AdvObjectTrigger)obj;

                trigger.ActivateTriggerByActivationMode(_objthattriggers, _activation);
            }
        }


        ///////////////////////////////////////////////////////////////

        // Visual part
        public override void CreateVisuals()
        {
            base.CreateVisuals();
            UpdateVisuals(0);
        }
        protected override void DestroyVisuals(bool _onlyUpdate)
        {
            base.DestroyVisuals(_onlyUpdate);
        }

        /// <summary>
        /// Room visuals are created first. Objects that have a room position are then put at the
        /// front of the list, which reverses their order, while objects with a "nowhere" position
        /// are appended in their original order. For example, container [A pos, B nowhere, C pos]
        /// gives the creation order C, A, B.
        /// </summary>
        public void GenerateRoomVisuals()
        {
            // create room visual
            CreateVisuals();

            LinkedList<AdvObject> list = new LinkedList<AdvObject>();

            foreach (AdvObject obj in mContainer.ContainerList)
            {
                if (obj.RoomPos.IsNowhere)
                    list.AddLast(obj);
                else
                    list.AddFirst(obj);
            }

            foreach (AdvObject obj in list)
            {
                obj.CreateVisuals();
                obj.ModifierCreateVisuals();
            }
        }

        public void DestroyRoomVisuals()
        {
            // Tears down the room's own visuals first, then each contained object's visuals and
            // modifier visuals, in container order.
            DestroyVisuals();

            foreach (AdvObject obj in mContainer.ContainerList)
            {
                obj.DestroyVisuals();
                obj.ModifierDestroyVisuals();
            }
        }


        //////////////////////////////
        // Debug stuff below!

        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            _parselog.LogInfo("Default Warppoint: <" + mDefaultWarpPoint_Token + ">");
            _parselog.LogInfo("Size: <" + mRoomSize + ">");
            _parselog.LogInfo("Marked special: <" + mMarkedSpecial + ">");
            base.DEBUG_DumpObject(_parselog);
        }

        // GUI reference menu (Binary Reference Search <Ctrl+R>)
        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);

            // ref from default warppointtoken
            if (mDefaultWarpPoint_Token != null)
                if (mDefaultWarpPoint_Token != "not-set")
            _reflist.AddReference(
                new AdvReferenceSimple(
                    Token,
                    mDefaultWarpPoint_Token,
                    AdvReferenceSimple.SimpleReferenceSpecification.ObjectToken));
        }

        //////////////////////////////
        // Save/Load Functions

        ////
        // ObjectContainerData -> Instancedata update throu saving

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectRoomData dataobj = new AdvObjectRoomData();

            WriteDataObject(_advsyscontext, dataobj);

            return dataobj;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base data is written before the type check, so a wrong type throws only after
            // the base fields have been filled in.
            base.WriteDataObject(_advsyscontext, _dataobj);

            // This is an exact type comparison: a subclass of AdvObjectRoomData would also be
            // rejected.
            if (_dataobj.GetType() != typeof(AdvObjectRoomData))
                throw new Exception("Wrong parameter type");

            AdvObjectRoomData dataobj = (AdvObjectRoomData)_dataobj;

            /// move my data from object -> dataobject

            // room size
            dataobj.mDefaultWarpPoint_Token = mDefaultWarpPoint_Token;
            dataobj.mSize = mRoomSize;
            dataobj.mMarkedSpecial = mMarkedSpecial;

            dataobj.mVisObjRoomStatusToken = mVisObjRoomStatusToken;

            // mSeen, the panning info and the map object are written as new instances, so later
            // changes to the room do not reach the saved data. The waypoint list is a new list
            // that shares its elements with the room. Boss fight state is not written.
            dataobj.mSeen = new GameObjectSeen(mSeen);
            dataobj.mGavestonePresent = mGavestonePresent;

            // Waypointlist
            dataobj.mWaypointObjectList = new List<AdvObjectList>(mWaypointObjectList);
            dataobj.mPanningInfo = new PanningInfo(mPanningInfo);

            // mapinfo
            if (mUMapObject != null)
                dataobj.mUMapObject = new UMapObject(mUMapObject);
            else
                dataobj.mUMapObject = null;
        }

        ////
        // ObjectContainerData -> ProcessObject update throu loading

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Mirrors WriteDataObject field by field, with the same exact type check and the same
            // copying rules.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (_dataobj.GetType() != typeof(AdvObjectRoomData))
                throw new Exception("Wrong parameter type");

            AdvObjectRoomData dataobj = (AdvObjectRoomData)_dataobj;

            /// move my data from dataobject -> object

            // room size
            mDefaultWarpPoint_Token = dataobj.mDefaultWarpPoint_Token;
            mRoomSize = dataobj.mSize;
            mMarkedSpecial = dataobj.mMarkedSpecial;

            mVisObjRoomStatusToken = dataobj.mVisObjRoomStatusToken;

            mSeen = new GameObjectSeen(dataobj.mSeen);
            mGavestonePresent = dataobj.mGavestonePresent;

            // Waypointlist
            mWaypointObjectList = new List<AdvObjectList>(dataobj.mWaypointObjectList);
            mPanningInfo = new PanningInfo(dataobj.mPanningInfo);

            // mapinfo
            if (dataobj.mUMapObject != null)
                mUMapObject = new UMapObject(dataobj.mUMapObject);
            else
                mUMapObject = null;
        }
    }
}
