using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.libfunc;
using ObneZa.Storyengine;
using ObneZa.Visual;
using ObneZa.main;



// Adventure system

namespace ObneZa.AdvSys
{
    /// <summary>
    /// THE main class of the Adventure system ("Control" in GOF Design Patterns)
    /// </summary>
    public class AdvSystem
    {
        // Some notices
        public const string fulltitle_notice = "The Adventure System. Founded 1984, remember the great years !";
        public const string copyright_notice = "(c) 2010 by Sample Works Jon Sample";
        public const string author_notice = "Written by Jon 'Nova' Sample";
        public const string thanks_notice = "Thanks to: Alex Example, Chris Example.";

        // Name of logfile to record parsing to
        public const string mParseLogfileName = "advsyslog.txt";

        /// <summary>
        /// The instance of the adventure system
        /// </summary>
        public static AdvSystem AdvSysMgr = null;

        // Data of adventure system
        private AdvSysSettingData mSystemData;

        private AdvSysTargetPlatform mAdvSystemTargetPlatform;

        /// <summary>
        /// Returns the adv. system's data.
        /// </summary>
        public AdvSysSettingData SysData
        {
            get
            {
                return mSystemData;
            }
        }

        public AdvSysTargetPlatform AdvSystemTargetPlatform
        {
            get
            {
                return mAdvSystemTargetPlatform;
            }
        }

        /// <summary>
        /// And internal object id counter
        /// </summary>
        internal UInt64 mUniqueIDCounter = 0;

        /// <summary>
        /// The type object manager
        /// </summary>
        private TypeObjectManager mTypeObjectMgr = null;

        /// <summary>
        /// The Sammelsurium
        /// </summary>
        private Sammelsurium mSammelsurium = null;

        /// <summary>
        /// The type object manager
        /// </summary>
        public TypeObjectManager TypeMgr
        {
            get { return mTypeObjectMgr; }
            set { mTypeObjectMgr = value; }
        }

        /// <summary>
        /// The Sammelsurium (tool class)
        /// </summary>
        public Sammelsurium Sammelsurium
        {
            get { return mSammelsurium; }
            set { mSammelsurium = value; }
        }

        // Versioning
        private BLVersionInformation mProgramVersion;
        // Parsing log
        private BLLog mParseLogFile;
        // Uses own logfile ?
        private bool mUsesOwnLogfile = false;

        /// <summary>
        /// Game version.
        /// </summary>
        public BLVersionInformation ProgramVersion
        {
            get { return mProgramVersion; }
        }

        /// <summary>
        /// Parselog file
        /// </summary>
        public BLLog ParseLog
        {
            get { return mParseLogFile; }
        }

        /// <summary>
        /// The basic fcc subsystem
        /// </summary>
        private ObneZa.main.BasicSystem mBasicSystem = null;
        /// <summary>
        /// default visualcontext
        /// </summary>
        private VisualManagerContext mVisDefaultContextRef = null;

        /// <summary>
        /// The basic fcc subsystem
        /// </summary>
        public ObneZa.main.BasicSystem BasicSystem
        {
            get
            {
                return mBasicSystem;
            }
        }

        /// <summary>
        /// default visual context
        /// </summary>
        public VisualManagerContext VisDefaultContextRef
        {
            get
            {
                return mVisDefaultContextRef;
            }
            set
            {
                mVisDefaultContextRef = value;
            }
        }

        private class KeyNumberToGrafikCrossReference
        {
            public int mKeyNumber = 0;
            public string mGfxResourceName = "";

            public KeyNumberToGrafikCrossReference(int _key, string _txt)
            {
                mKeyNumber = _key;
                mGfxResourceName = _txt;
            }
        }

        private KeyNumberToGrafikCrossReference[] mKeyNumberToLockGfx;
        private KeyNumberToGrafikCrossReference[] mKeyNumberToUnLockGfx;

        private Storyplayer mStoryPlayer = null;

        /// <summary>
        /// Storyplayer
        /// </summary>
        public Storyplayer StoryPlayer
        {
            get
            {
                return mStoryPlayer;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvSystem()
        {
            // Created here so SysData is non-null even before Startup runs.
            mSystemData = new AdvSysSettingData();
            mTypeObjectMgr = null;
            mSammelsurium = null;

            mVisDefaultContextRef = null;

            mUniqueIDCounter = 0;
        }

        /// <summary>
        /// Adventure system startup.
        /// </summary>
        /// <param name="_target">Target platform</param>
        /// <param name="_basicSystem>">Reference to basic system</param>
        /// <param name="_useown_parselogfile">Flag do use own logfile</param>
        /// <param name="_metaset">Meta settings</param>
        /// <param name="_gui">Direct parsing: Reference to the FCC gui</param>
        public void Startup(AdvSysTargetPlatform _target, ObneZa.main.BasicSystem _basicSystem, bool _useown_parselogfile, AdvSysSettingData.MetaSetting _metaset, GUIManager _gui)
        {
            mAdvSystemTargetPlatform = _target;
            mBasicSystem = _basicSystem;
            // Without a basic system there is no default visual context. The story player is then
            // not created, and StoryPlayer stays null.
            if (_basicSystem != null)
            {
                mVisDefaultContextRef = _basicSystem.VisualContextDefault;
            }

            // Restarts dynamic ids at 0. Load later replaces the counter from the system data
            // file, so tokens continue from the saved value.
            mUniqueIDCounter = 0;

            // Must be assigned before SystemDependentSettings, which writes through
            // AdvSysMgr.SysData rather than this instance.
            AdvSysMgr = this;

            SystemDependentSettings();

            // Init key related reference table
            InitKeyReferenceTable();

            mProgramVersion = new BLVersionInformation(1, 42, 9, "Adventure System", BLVersionInformation.DevelopmentState.Beta, BLVersionInformation.Territory.Universal, "H");
            BLLog.Info(mProgramVersion.GetProgramVersion());
            BLLog.Info("Adventure System starting up.");

            if (_useown_parselogfile)
            {
                mUsesOwnLogfile = true;
                // Only this log is closed in Shutdown. The shared default log is written to but
                // left open.
                mParseLogFile = new BLLog(BLLogOptions.WriteToFile, mParseLogfileName, false);
            }
            else
            {
                mParseLogFile = BLLog.DefaultLogsys;
            }
            mParseLogFile.LogInfo("------------------------------");
            mParseLogFile.LogInfo("Adventure System PARSING logfile");
            mParseLogFile.LogInfo(mProgramVersion.GetProgramVersion());
            mParseLogFile.LogInfo("------------------------------");

            // Create sammelsurium
            mSammelsurium = new ObneZa.libfunc.Sammelsurium();

            // The new all powerfull type manager
            mTypeObjectMgr = new TypeObjectManager();
            // Must run after the parse log is chosen, because the type manager receives it.
            mTypeObjectMgr.StartUp(null, mParseLogFile, mVisDefaultContextRef);

            BLLog.Info("Types ready.");

            mSystemData.mMetaSetting = _metaset;

            // The story player needs a visual context. Without one, StoryPlayer stays null.
            if (mVisDefaultContextRef != null)
            {
                // Create story component
                mStoryPlayer = new Storyplayer(mVisDefaultContextRef, _gui);
            }

            BLLog.Info("Adventure System ready.");
        }

        /// <summary>
        /// Adventure system shutdown.
        /// </summary>
        public void Shutdown()
        {
            // Shutdown order: hide the story player, shut down the types, write the end lines, and
            // only then close an own log file. AdvSysMgr is cleared last, so static access after
            // shutdown sees null.
            if (mStoryPlayer != null)
            {
                mStoryPlayer.Hide();
            }
            mStoryPlayer = null;

            // Destroy advsys objects
            if (mTypeObjectMgr != null)
            {
                mTypeObjectMgr.ShutDown();
                mTypeObjectMgr = null;
            }

            if (mSammelsurium != null)
            {
                mSammelsurium = null;
            }

            if (mParseLogFile != null)
            {
                mParseLogFile.LogInfo("Adventure System: Log output end.");
                mParseLogFile.LogInfo("------------------------------");
            }
            if (mUsesOwnLogfile)
            {
                mParseLogFile.Close();
                mParseLogFile = null;
            }

            AdvSysMgr = null;

            mVisDefaultContextRef = null;
        }

        /// <summary>
        /// Sets system settings dependent on target platform.
        /// </summary>
        public void SystemDependentSettings()
        {
            // Windows and MobileLayered2D share the same settings. The default case leaves every
            // setting at its current value.
            switch(mAdvSystemTargetPlatform)
            {
                case AdvSysTargetPlatform.MovementAction3D :
                    {
                        AdvSysMgr.SysData.mActivateDoorsWhenEnteringRoom = true;
                        AdvSysMgr.SysData.mCombatUseMidenor = true;
                        AdvSysMgr.SysData.mCombatDirectHitOnly = true;
                        AdvSysMgr.SysData.mEntitiesCanMove = false;
                        AdvSysMgr.SysData.GravestonesPlaceRandom = false;
                        AdvSysMgr.SysData.mMonsterLootDropUseMonstersPosition = true;
                    }
                    break;
                case AdvSysTargetPlatform.MobileLayered2D :
                case AdvSysTargetPlatform.Windows :
                    {
                        AdvSysMgr.SysData.mActivateDoorsWhenEnteringRoom = false;
                        AdvSysMgr.SysData.mCombatUseMidenor = true;
                        AdvSysMgr.SysData.mCombatDirectHitOnly = true;
                        AdvSysMgr.SysData.mEntitiesCanMove = false;
                        AdvSysMgr.SysData.GravestonesPlaceRandom = true;
                        AdvSysMgr.SysData.mMonsterLootDropUseMonstersPosition = false;
                    }
                    break;
                default :
                    break;
            }
            BLLog.Info("Adventure System Dependent settings: <" + mAdvSystemTargetPlatform + ">.");
        }

        // LPR AdvSysRefria Load
        /// <summary>
        /// Loads the complete story.
        /// </summary>
        /// <param name="_typesregisterfile">Filename of register file for types</param>
        /// <param name="_systemfilename">Filename of the system settings data file.</param>
        public void Load(string _typesregisterfile, string _systemfilename)
        {
            // Create context
            AdvSystemContext adv_syscontext = new
                AdvSystemContext(this, mTypeObjectMgr, null, null);

            // Create type objects
            mTypeObjectMgr.LoadFromXML(adv_syscontext, _typesregisterfile);

            // Types are loaded before the system data file. The system file only restores the
            // unique id counter.
            LoadFromXML(_systemfilename);
        }
        // LPR END

        // LPR AdvSysRefria Copy
        /// <summary>
        /// Copies an advobject.
        /// </summary>
        /// <param name="_objmgr">Target advobject manager</param>
        /// <param name="_advobject">Source advobject</param>
        /// <param name="_newtoken">If unequal null uses as new token instead of autogeneration</param>
        /// <returns>Copied object or null</returns>
        public AdvObject CopyObject(AdvObjectManager _objmgr, AdvObject _advobject, string _newtoken)
        {
            // A flagged object is not copied at all. The caller gets null, and this is the only
            // path that returns null.
            if (_advobject.mCopyBlockActive)
            {
                return null;
            }

            // Check for copy block state if room. If so, copy and clear block of default_warppoint too
            if (_advobject is AdvObjectRoom)
            {
                AdvObjectRoom room_obj = (AdvObjectRoom)_advobject;

                // Exists warppoint at all ?
                if (!string.IsNullOrEmpty(room_obj.DefaultWarpPointToken))
                {
                    AdvObjectWarpPoint warppoint_obj;
                    // Exists warppoint object ?
                    if ((warppoint_obj = (AdvObjectWarpPoint)_objmgr.GetAdvObject(room_obj.DefaultWarpPointToken)) != null)
                    {
                        // OK, set block
                        warppoint_obj.mCopyBlockActive = true;
                    }
                }
            }

            // While the room is copied, its default warp point is flagged, so any CopyObject on
            // that warp point returns null. The warp point is copied separately below with its own
            // token.
            AdvObject dst_obj = (AdvObject)_advobject.CopyMe();

            // Set new / unique token
            if (_newtoken == null || _newtoken == "")
            {
                // A null or empty token yields "<source>_COPY_DYN<n>". For example, source
                // "ROOM_A" with counter 5 gives "ROOM_A_COPY_DYN5". A given token is used as is,
                // without an existence check.
                dst_obj.Token = CreateDynamicToken(_advobject.Token + "_COPY");
            }
            else
            {
                dst_obj.Token = _newtoken;
            }

            // Duplicate mCopyBlockActive flags have been copied too. We want to reset it on this token so it can be !!!

            // Register new advobject
            _objmgr.RegisterSingleObject(dst_obj);

            // Check for room again for default_warppoint copy
            if (_advobject is AdvObjectRoom)
            {
                AdvObjectRoom src_room_obj = (AdvObjectRoom)_advobject;
                AdvObjectRoom dst_room_obj = (AdvObjectRoom)dst_obj;
                
                // Exists warppoint at all ?
                if (!string.IsNullOrEmpty(src_room_obj.DefaultWarpPointToken))
                {
                    AdvObjectWarpPoint warppoint_src_obj;
                    // Exists warppoint object ?
                    if ((warppoint_src_obj = (AdvObjectWarpPoint)_objmgr.GetAdvObject(src_room_obj.DefaultWarpPointToken)) != null)
                    {
                        // OK, clear block
                        warppoint_src_obj.mCopyBlockActive = false;

                        // Copy warppoint
                        AdvObjectWarpPoint warppoint_dst_obj =
                            (AdvObjectWarpPoint)warppoint_src_obj.CopyMe();

                        //Create new token for it
                        warppoint_dst_obj.Token = CreateDynamicToken(warppoint_dst_obj.GetDynTokenBase() + "_COPY");
                        // Register it
                        _objmgr.RegisterSingleObject(warppoint_dst_obj);
                        // Add in new room
                        dst_room_obj.ContainerAdd(warppoint_dst_obj);

                        // Copy main position & orientation. Also parent will be changed with this.
                        warppoint_src_obj.CopyOwnPositionToObject(warppoint_dst_obj);
                        // Set new position token and def position
                        // => Actually PositionToken is automatically set by previous line !!!
                        warppoint_dst_obj.PositionToken = dst_room_obj.Token;
                        // Change the warppoint in the new room
                        dst_room_obj.DefaultWarpPointToken = warppoint_dst_obj.Token;
                    }
                }
            }
            return dst_obj;
        }
        // LPR END

        // LPR AdvSysRefria Create
        /// <summary>
        /// Creates a new blank advobject filled with base values.
        /// </summary>
        /// <param name="_world">Target advworld</param>
        /// <param name="_dstobjmgr">Destination objectmanager</param>
        /// <param name="_advtype">Type</param>
        /// <param name="_objtoken">Token</param>
        /// <param name="_sectionid">Section id</param>
        /// <returns>Created object</returns>
        public AdvObject CreateAdvObject(AdvWorld _world, AdvObjectManager _dstobjmgr, AdvObjectManager.AdvObjectType _advtype, string _objtoken, int _sectionid)
        {
            // The existence check runs before an empty token is replaced, so it sees the token as
            // passed.
            AdvObject dst_obj = null;

            // Check if token exists
            if (_world.CheckAdvObjectTokenExists(_objtoken))
            {
                BLLog.Error("AdvSystem.CreateAdvObject: Token exists !");
                throw new Exception("AdvSystem.CreateAdvObject: Token exists ! (" + _objtoken + ")");
            }

            // Check if token string is empty => if so: create dynamic token, else use given on
            if (string.IsNullOrEmpty(_objtoken))
            {
                _objtoken = CreateDynamicToken("OBJ");
            }

            // Only WarpPoint and SpawnGenerator are handled here.
            switch (_advtype)
            {
                case AdvObjectManager.AdvObjectType.WarpPoint:
                    {
                        AdvObjectWarpPoint wp_obj = new AdvObjectWarpPoint(_dstobjmgr);
                        dst_obj = wp_obj;
                    }
                    break;
                case AdvObjectManager.AdvObjectType.SpawnGenerator:
                    {
                        AdvObjectSpawnGenerator spgen_obj = new AdvObjectSpawnGenerator(_dstobjmgr);
                        dst_obj = spgen_obj;
                    }
                    break;
            }

            // Set token
            dst_obj.Token = _objtoken;
            // Initialize
            dst_obj.Init(null, null, true);
            // Set section id
            dst_obj.UpdateSectionID(_sectionid);

            // Register advobject
            _dstobjmgr.RegisterSingleObject(dst_obj);

            return dst_obj;
        }
        // LPR END

        // LPR AdvSysRefria CreateT
        /// <summary>
        /// Creates an adv object from template.
        /// </summary>
        /// <param name="_world">Adv world</param>
        /// <param name="_templatetoken">Token of template</param>
        /// <param name="_objtoken">Token of new object</param>
        /// <param name="_sectionid">Sectionid for new object</param>
        /// <returns>Created object</returns>
        public AdvObject CreateAdvObjectFromTemplate(AdvWorld _world, string _templatetoken, string _objtoken, int _sectionid)
        {
            AdvObject dst_obj = null;
            AdvObject src_template_obj = null;

            // Check if token exists
            if (_world.CheckAdvObjectTokenExists(_objtoken))
            {
                BLLog.Error("AdvSystem.CreateAdvObject: Token exists !");
                throw new Exception("AdvSystem.CreateAdvObject: Token exists ! (" + _objtoken + ")");
            }

            // Check if token string is empty => if so: create dynamic token, else use given on
            if (string.IsNullOrEmpty(_objtoken))
            {
                _objtoken = CreateDynamicToken("OBJ");
            }

            // Check for template existance
            if ((src_template_obj = _world.AdvObjectTemplateMgr.GetAdvObject(_templatetoken)) == null)
            {
                BLLog.Error("AdvSystem.CreateAdvObject: template not found ! (" + _templatetoken + ")");
                throw new Exception("AdvSystem.CreateAdvObject: template not found ! (" + _templatetoken + ")");
            }

            // Copy object
            dst_obj = CopyObject(_world.AdvObjectTemplateMgr, src_template_obj, _objtoken);

            // Move from template manager to advobject manager
            MoveObjectBetweenManagers(dst_obj, _world.AdvObjectMgr);

            // Initialize
            dst_obj.Init(null, null, true);
            // Set section id
            dst_obj.UpdateSectionID(_sectionid);
            // Set to nirvana
            dst_obj.SetToNirvana();
            // If it's a room set the position token not-set to avoid any unintended bindings
            if (dst_obj is AdvObjectRoom)
                dst_obj.PositionToken = "not-set";

            return dst_obj;
        }
        // LPR END

        // LPR AdvSysRefria Move

        /// <summary>
        /// Moves object from one to another manager
        /// </summary>
        /// <param name="_object">Object to be moved</param>
        /// <param name="_dstobjmgr">Destination object manager</param>
        public void MoveObjectBetweenManagers(ObjectBase _object, AdvObjectManager _dstobjmgr)
        {
            // A snapshot is taken because the loop below calls ContainerAdd on the same object.
            // Iterating the live ContainerList while adding to it would throw
            // InvalidOperationException. Only direct children are re-registered; nested contents
            // are not walked.
            List<ObjectBase> obj_containerlist = new List<ObjectBase>(_object.Container.ContainerList);

            // de-register object (only)
            _object.ObjectMgrReference.RemoveObject(_object);

            // re register the object in new manager
            _dstobjmgr.RegisterSingleObject(_object);

            // Register all contained objects too
            foreach (ObjectBase objbase in obj_containerlist)
            {
                _dstobjmgr.RegisterSingleObject(objbase);
                // Re-Add contained objects to container
                _object.ContainerAdd(objbase);
            }
            // The object's manager reference changes only after it and its children are registered
            // in the destination.
            _object.ChangeObjectManagerReference(_dstobjmgr);
        }
        // LPR END

        // LPR AdvSysRefria Rename

        /// <summary>
        /// Renames an object and its token (aka a complete rename).
        /// </summary>
        /// <param name="_object">Object to rename</param>
        /// <param name="_newtoken">New token to give</param>
        /// <param name="_autorenamecontainer">Should all containers be renamed too ?</param>
        public void RenameObject(ObjectBase _object, string _newtoken, bool _autorenamecontainer)
        {
            // The manager does the renaming.
            _object.ObjectMgrReference.RenameSingleObject(_object, _newtoken);
        }
        // LPR END

        // LPR AdvSysRefria Add

        /// <summary>
        /// Adds objects to container.
        /// </summary>
        /// <param name="_containerobj">The container</param>
        /// <param name="_obj">The object to be added into the container</param>
        /// <param name="_changesection_id">If set also changes the sectionid</param>
        /// <returns>False if already in container, true if added anew</returns>
        public bool AddToContainer(AdvObject _containerobj, AdvObject _obj, bool _changesection_id)
        {
            // check if already in container
            if (_containerobj.Container.ContainerList.Contains(_obj))
                return false;

            // Add it to container
            _containerobj.ContainerAdd(_obj);

            // Take over section id ?
            if (_changesection_id)
            {
                // The section id is taken only when the container has meta info. A duplicate add
                // returns false earlier and leaves the section id untouched.
                if (_containerobj.Metainfo != null)
                {
                    _obj.ChangeSectionID(_containerobj.Metainfo.SectionID);
                }
            }
            return true;
        }
        // LPR END

        /// <summary>
        /// Checks an adress against the gfx system's screen.
        /// </summary>
        /// <param name="_gfxsys">The gfx system</param>
        /// <param name="_pos">The position to check</param>
        /// <param name="_width">the width to assume</param>
        /// <param name="_height">the height to assume</param>
        /// <param name="_adjustment">adjustment mode</param>
        /// <returns>Adjusted coordinates</returns>
        public RoomPosition AdjustScreenCoordinates(IGfxSys _gfxsys, RoomPosition _pos, int _width, int _height, ScreenCoordAdjustment _adjustment)
        {
            RoomPosition ret_pos = new RoomPosition();

            float screen_width = _gfxsys.Screen.Width;
            float screen_height = _gfxsys.Screen.Height;

            // ClippingOnly pulls back only right and bottom overflow; negative positions are kept.
            // For example, screen width 800, width 200, X 700 gives X 600. If _width exceeds the
            // screen, X becomes negative. Other modes return ret_pos as constructed.
            switch (_adjustment)
            {
                case ScreenCoordAdjustment.ClippingOnly:
                    if (_pos.XPos + _width > screen_width)
                    {
                        ret_pos.XPos = screen_width - _width;
                    }
                    else
                    {
                        ret_pos.XPos = _pos.XPos;
                    }

                    if (_pos.YPos + _height > screen_height)
                    {
                        ret_pos.YPos = screen_height - _height;
                    }
                    else
                    {
                        ret_pos.YPos = _pos.YPos;
                    }

                    ret_pos.ZPos = _pos.ZPos;
                    break;
                case ScreenCoordAdjustment.Center:
                    // _width / 2 is integer division. For example, screen width 800 and width 201
                    // give 400 - 100 = 300.
                    ret_pos.XPos = (screen_width / 2) - (int)(_width / 2);
                    ret_pos.YPos = (screen_height / 2) - (int)(_height / 2);
                    ret_pos.ZPos = _pos.ZPos;
                    break;
            }
            return ret_pos;
        }

        /// <summary>
        /// Returns unique id (ulong) (object ids)
        /// </summary>
        /// <returns>Unique id (ulong)</returns>
        public ulong GetUniqueID()
        {
            // Post-increment, so the first id handed out is the current counter value, 0 after
            // Startup. The counter is saved and restored through AdvSysData.
            return mUniqueIDCounter++;
        }

        /// <summary>
        /// Create a dynamic token to a given token_base.
        /// </summary>
        /// <param name="_tokenbase">The token base</param>
        /// <returns>The created token string</returns>
        public string CreateDynamicToken(string _tokenbase)
        {
            // For example, base "OBJ" with counter 12 gives "OBJ_DYN12". The counter makes the
            // suffix distinct within one run and across saves.
            return string.Concat(_tokenbase, "_DYN", GetUniqueID());
        }

        /// <summary>
        /// Create a dynamic token to a given advobject.
        /// </summary>
        /// <param name="_obj">The advobject from which to create a dynamic token</param>
        /// <returns>The created token string</returns>
        public string CreateAutoDynamicToken(AdvObject _obj)
        {
            return CreateDynamicToken(_obj.GetDynTokenBase());
        }

        // LPR AdvSysRefria Get
        /// <summary>
        /// Delivers room starting the game.
        /// </summary>
        public string GetStartRoomToken()
        {
            return "100_ROOM_1_GAMESTART";
        }

        /// <summary>
        /// Delivers nirvana room token.
        /// </summary>
        public string GetNirvanaRoomToken()
        {
            return "ROOM_NIRVANA";
        }

        /// <summary>
        /// Init key to resource conversion table.
        /// </summary>
        public void InitKeyReferenceTable()
        {
            // Lookups scan linearly and return the first entry with a matching key. Keys not
            // listed fall back to the placeholder tokens. Both tables list the same key numbers.
            mKeyNumberToLockGfx = new KeyNumberToGrafikCrossReference [] {
                    // LPR E D A
                    new KeyNumberToGrafikCrossReference(100, "RES_LOCK_0"),
                    new KeyNumberToGrafikCrossReference(101, "RES_LOCK_1"),
                    new KeyNumberToGrafikCrossReference(102, "RES_LOCK_2"),
                    new KeyNumberToGrafikCrossReference(103, "RES_LOCK_3"),
                    new KeyNumberToGrafikCrossReference(104, "RES_LOCK_4"),
                    new KeyNumberToGrafikCrossReference(105, "RES_LOCK_5"),
                    new KeyNumberToGrafikCrossReference(106, "RES_LOCK_6"),
                    new KeyNumberToGrafikCrossReference(107, "RES_LOCK_7"),
                    new KeyNumberToGrafikCrossReference(108, "RES_LOCK_8"),
                    new KeyNumberToGrafikCrossReference(109, "RES_LOCK_9"),
                    new KeyNumberToGrafikCrossReference(110, "RES_LOCK_10"),
                    new KeyNumberToGrafikCrossReference(111, "RES_LOCK_11"),
                    new KeyNumberToGrafikCrossReference(112, "RES_LOCK_12"),
                    new KeyNumberToGrafikCrossReference(113, "RES_LOCK_13"),
                    new KeyNumberToGrafikCrossReference(114, "RES_LOCK_14"),
                    new KeyNumberToGrafikCrossReference(115, "RES_LOCK_15"),
                    new KeyNumberToGrafikCrossReference(200, "RES_LOCK_200")
                    // LPR E D E
            };

            mKeyNumberToUnLockGfx = new KeyNumberToGrafikCrossReference [] {
                    new KeyNumberToGrafikCrossReference(100, "RES_LOCK_16"),
                    new KeyNumberToGrafikCrossReference(101, "RES_LOCK_17"),
                    new KeyNumberToGrafikCrossReference(102, "RES_LOCK_18"),
                    new KeyNumberToGrafikCrossReference(103, "RES_LOCK_19"),
                    new KeyNumberToGrafikCrossReference(104, "RES_LOCK_20"),
                    new KeyNumberToGrafikCrossReference(105, "RES_LOCK_21"),
                    new KeyNumberToGrafikCrossReference(106, "RES_LOCK_22"),
                    new KeyNumberToGrafikCrossReference(107, "RES_LOCK_23"),
                    new KeyNumberToGrafikCrossReference(108, "RES_LOCK_24"),
                    new KeyNumberToGrafikCrossReference(109, "RES_LOCK_25"),
                    new KeyNumberToGrafikCrossReference(110, "RES_LOCK_26"),
                    new KeyNumberToGrafikCrossReference(111, "RES_LOCK_27"),
                    new KeyNumberToGrafikCrossReference(112, "RES_LOCK_28"),
                    new KeyNumberToGrafikCrossReference(113, "RES_LOCK_29"),
                    new KeyNumberToGrafikCrossReference(114, "RES_LOCK_30"),
                    new KeyNumberToGrafikCrossReference(115, "RES_LOCK_31"),
                    new KeyNumberToGrafikCrossReference(200, "RES_LOCK_250")
            
            };
        }
        // LPR END

        /// <summary>
        /// Saves system settings to XML.
        /// </summary>
        /// <param name="_filename">The requested filename</param>
        public void SaveToXML(string _filename)
        {
            // Create data object
            AdvSysData datalib = CreateDataObject();

            // Setup parameters for writer
            XmlWriterSettings xml_writer_settings = new XmlWriterSettings();

            // Entitized newlines keep line breaks inside values intact through a save and load.
            xml_writer_settings.NewLineHandling = NewLineHandling.Entitize;
            xml_writer_settings.OmitXmlDeclaration = true;
            xml_writer_settings.Indent = true;

            // Create xml writer
            XmlWriter xml_writer =
                XmlWriter.Create(_filename, xml_writer_settings);

            // Create the xmlserializer
            XmlSerializer serializer =
                new XmlSerializer(datalib.GetType(), GetXMLSerializationTypes());

            // Serialize type object manager completely 
            try
            {
                // The same extra types from GetXMLSerializationTypes are used here and in
                // LoadFromXML, so the two must stay in step.
                serializer.Serialize(xml_writer, datalib);
            }
            catch (Exception e)
            {
                throw new Exception("TypeObjectManager.Serialization failed ! (" + _filename + ")", e);
            }

            // Close file
            xml_writer.Close();
        }

        /// <summary>
        /// Loads system settings from XML.
        /// </summary>
        /// <param name="_filename">Filename to use</param>
        public void LoadFromXML(string _filename)
        {
            // An empty name only logs a warning and keeps the current unique id counter.
            if (_filename == null || _filename == "")
            {
                BLLog.Warning("AdvSystem.LoadXMLFile: Empty filename !");
                return;
            }

            AdvSysData datalib;

            // Setups xml settings
            XmlReaderSettings settings = new XmlReaderSettings();

            // Create xmlreader
            XmlReader reader = XmlReader.Create(_filename, settings);

            // Create the xmlserializer
            XmlSerializer serializer =
                new XmlSerializer(typeof(AdvSysData), GetXMLSerializationTypes());

            // De-Serialize type objectmanager from xml
            datalib = (AdvSysData)serializer.Deserialize(reader);

            // Close file
            reader.Close();

            // Only the unique id counter is taken over from the file.
            RelocateFromDataObject(datalib);
        }

        /// <summary>
        /// Create XML compatible data structure.
        /// </summary>
        /// <returns>The created data object</returns>
        public AdvSysData CreateDataObject()
        {
            // Create new data object
            AdvSysData new_dataobj = new AdvSysData();

            // Save locals to data object
            WriteDataObject(new_dataobj);

            return new_dataobj;
        }

        /// <summary>
        /// Write to XML compatible data structure.
        /// </summary>
        /// <param name="_dataobj">The data object to write the data to</param>
        public void WriteDataObject(AdvSysData _dataobj)
        {
            // An exact type comparison, so subclasses of AdvSysData are rejected too.
            if (_dataobj.GetType() != typeof(AdvSysData))
            {
                throw new Exception("Wrong parameter type");
            }

            // Copy all locals to the data object
            _dataobj.mUniqueIDCounter = mUniqueIDCounter;
        }

        /// <summary>
        /// Load from XML compatible data structure.
        /// </summary>
        /// <param name="_dataobj">The data object to take over the data</param>
        public void RelocateFromDataObject(AdvSysData _dataobj)
        {
            if (_dataobj.GetType() != typeof(AdvSysData))
            {
                throw new Exception("Wrong parameter type");
            }

            // Copy back all locals from data object
            mUniqueIDCounter = _dataobj.mUniqueIDCounter;
        }

        /// <summary>
        /// Returns all types used for xml serialization
        /// </summary>
        public Type[] GetXMLSerializationTypes()
        {
            Type[] types = new Type[] { 
				typeof(AdvSysData)
			};

            return types;
        }
        /// <summary>
        /// Returns the resource name for specified key number (locked).
        /// </summary>
        /// <param name="_keyvalue">The key</param>
        /// <returns>Resource name</returns>
        public string GetKeyLockedGfxResource(int _keyvalue)
        {
            foreach (KeyNumberToGrafikCrossReference xref in mKeyNumberToLockGfx)
            {
                if (_keyvalue == xref.mKeyNumber)
                {
                    return xref.mGfxResourceName;
                }
            }
            return "RES_LOCK_LOCKED_PLACEHOLDER";
        }

        /// <summary>
        /// Returns the resource name for specified key number (unlocked).
        /// </summary>
        /// <param name="_keyvalue">The key</param>
        public string GetKeyUnLockedGfxResource(int _keyvalue)
        {
            foreach (KeyNumberToGrafikCrossReference xref in mKeyNumberToUnLockGfx)
            {
                if (_keyvalue == xref.mKeyNumber)
                {
                    return xref.mGfxResourceName;
                }
            }
            return "RES_LOCK_UNLOCKED_PLACEHOLDER";
        }

        /// <summary>
        /// Target platform enum.
        /// </summary>
        public enum AdvSysTargetPlatform
        {
            /// <summary>
            /// SystemDependentSettings switches on these values. A new platform needs its own case
            /// there, otherwise it keeps the current settings.
            /// </summary>
            MovementAction3D,
            MobileLayered2D,
            Windows
        }
    }

    /// <summary>
    /// Stores runtime data which is serializable into savefile.
    /// </summary>
    [Serializable]
    public class AdvSysData
    {
        /// <summary>
        /// Unique id counter
        /// </summary>
        public ulong mUniqueIDCounter;

        /// <summary>
        /// Default constructor for xml serialization only
        /// </summary>
        public AdvSysData()
        {
            // XmlSerializer needs this public parameterless constructor. The public field is what
            // gets serialized.
            mUniqueIDCounter = 0;
        }
    }

    /// <summary>
    /// Storage class for adventure system reference slot managment.
    /// </summary>
    public class AdvReferenceList
    {
        /// <summary>
        /// List of references
        /// </summary>
        public List<AdvReferenceBase> mReferenceList;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvReferenceList()
        {
            mReferenceList = new List<AdvReferenceBase>();
        }

        /// <summary>
        /// Enum of reference types.
        /// </summary>
        public enum AdvReferenceType
        {
            Name,
            Simple,
            AdvObject,
            TokenID
        }

        /// <summary>
        /// Adds a reference to list.
        /// </summary>
        /// <param name="_ref">The reference to add</param>
        public void AddReference(AdvReferenceBase _ref)
        {
            mReferenceList.Add(_ref);
        }
    }
}
