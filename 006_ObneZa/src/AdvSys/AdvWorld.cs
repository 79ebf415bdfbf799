using System;
using System.Collections.Generic;
using System.Linq;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.libfunc;
using ObneZa.misc;
using ObneZa.AdvType;
using ObneZa.midenor;
using ObneZa.questengine;
using ObneZa.comexec;
using ObneZa.LoadSave;
using ObneZa.combineengine;

namespace ObneZa.AdvSys
{
	/// <summary>
	/// Owns one game world's managers. The constructor only allocates them; StartUp wires them to
	/// the visuals, the type manager and the data files, and ShutDown releases them. Most members
	/// assume StartUp has run.
	/// </summary>
	public class AdvWorld
	{
		private AdvSystem mAdvSystem;
		private AdvObjectManager mAdvObjectMgr;
		private AdvObjectManager mAdvObjectTemplateMgr;
		protected GameLockManager mKeyManager;
		protected KampfManager mKampfManager;
		private LinkedList<string> mGravestoneList;

		private string mWorldIdentification;
		protected AdvPlayer mActualPlayer;
		protected CombineManager mCombine;
		protected DropManager mDropManager;
		protected QuestEngine mQuestEngine;
		protected AdvSysCommandExecutive mCommandExecutive;
		private AdvLevelManager mLevelManager;
		private UMapManager mUMapManager;
		private ScreenPlacer mItemPlacer;
		private AdvSkillManager mSkillManager;

		private BLLog mWorldLogFileReference;
		private TypeObjectManager mTypeObjectMgrReference;
		private VisualManagerContext mVisDefaultContextRef;
		private Timer mTimerReference;
		private bool mGUIScreenPause;

		public AdvSystem						AdvSystem
		{
			get { return mAdvSystem; }
		}

		public AdvObjectManager					AdvObjectMgr
		{
			get { return mAdvObjectMgr; }
			set { mAdvObjectMgr = value; }
		}
		public AdvObjectManager					AdvObjectTemplateMgr
		{
			get { return mAdvObjectTemplateMgr; }
			set { mAdvObjectTemplateMgr = value; }
		}
		public GameLockManager					KeyManager
		{
			get { return mKeyManager; }
		}
		public KampfManager						KampfManager
		{
			get { return mKampfManager; }
		}


		public string							WorldIdentification
		{
			get { return mWorldIdentification; }
		}
		public AdvPlayer						ActualPlayer
		{
			get { return mActualPlayer; }
		}
		public CombineManager					CombineMgr
		{
			get { return mCombine; }
		}
		public DropManager						DropManager
		{
			get { return mDropManager; }
		}
		public QuestEngine						Quests
		{
			get { return mQuestEngine; }
		}
		public AdvSysCommandExecutive			ComExec
		{
			get { return mCommandExecutive; }
		}
		public AdvLevelManager					LevelManager
		{
			get { return mLevelManager; }
		}
		public UMapManager						UMapManager
		{
			get { return mUMapManager; }
		}
		public ScreenPlacer						ItemPlacer
		{
			get { return mItemPlacer; }
		}
		public AdvSkillManager					SkillManager
		{
			get { return mSkillManager; }
		}

		public BLLog				WorldLogRef
		{
			get { return mWorldLogFileReference; }
		}
		public TypeObjectManager	TypeMgrRef
		{
			get { return mTypeObjectMgrReference; }
		}
		public VisualManagerContext					VisDefaultContextRef
		{
			get { return mVisDefaultContextRef; }
			set { mVisDefaultContextRef = value; }
		}
		public Timer								TimerReference
		{
			get { return mTimerReference; }
			set { mTimerReference = value; }
		}
		/// <summary>
		/// Indicates that an question or output panel with an text appears on the visuals.
		/// If this value is true no new gone, command, etc. is processed at the system.
		/// If this value if false the system works like every time.
		/// </summary>
		public bool									GUIScreenPause
		{
			get { return mGUIScreenPause; }
			set { mGUIScreenPause = value; }
		}

		public delegate void PanningDelegate();
		public event PanningDelegate PanningDoneEvent;

		public event PanningDelegate CancelPanningEvent;
		
		private bool mIsPanning;
		public bool IsPanning
		{
			get { return mIsPanning; }
			set
			{
				if (value == mIsPanning)
					return;

				// This handler runs only on the change from true to false. It runs before the
				// field is updated, so handlers still read IsPanning as true. Setting the same
				// value twice raises nothing.
				if (mIsPanning == true && PanningDoneEvent != null)
					PanningDoneEvent();

				mIsPanning = value;
			}
		}

		public delegate void	ShowGameEndSequenceDelegate();
		public event			ShowGameEndSequenceDelegate ShowGameEndSequenceEvent;
		public void				OnShowGameEndSequence()
		{
		  if (ShowGameEndSequenceEvent != null)
			  ShowGameEndSequenceEvent();
		}

		internal List<AdvObjectFigur> mFiguren;

		private LoadSaveManager mLoadSaveMgr;
		public LoadSaveManager LoadSaveMgr
		{
			get { return mLoadSaveMgr; }
			internal set { mLoadSaveMgr = value; }
		}

		//////////////////////////////////////////////////
		// for challenge
		//

		private List<SeenObjectBase> mSeenObjectList;
		public List<SeenObjectBase> SeenObjectList
		{
			get { return mSeenObjectList; }
			set { mSeenObjectList = value; }
		}

		public AdvWorld(AdvSystem _advSys)
		{
			mAdvSystem = _advSys;
			
			mWorldIdentification = "not-set";
			mWorldLogFileReference = null;
			mTypeObjectMgrReference = null;
			mVisDefaultContextRef = null;
			mActualPlayer = null;
			mTimerReference = null;

			mAdvObjectMgr = new AdvObjectManager();
			mAdvObjectTemplateMgr = new AdvObjectManager();
			mKeyManager = new GameLockManager();
			mKampfManager = new KampfManager();
			mGravestoneList = new LinkedList<string>();
			mCombine = new CombineManager(this);
			mDropManager = new DropManager();
			mLevelManager = new AdvLevelManager();
			mUMapManager = new UMapManager();
			mCommandExecutive = new AdvSysCommandExecutive();
			mFiguren = new List<AdvObjectFigur>();
			mItemPlacer = null;

			mSeenObjectList = new List<SeenObjectBase>();

			mSkillManager = new AdvSkillManager();
		}
		/// <summary>
		/// Order matters here. The object managers must be started before the type manager gets its
		/// references. Templates must load before objects, saves or quests that refer to them.
		/// Quest NPC references are resolved only after every load path has finished.
		/// </summary>
		public void StartUp(VisualManagerContext _viscontext, TypeObjectManager _typemgr, Timer _timerref,
			string _worldid, BLLog _worldlog, string _worldpath, string _worldfile, int _loadSlot)
		{
			mVisDefaultContextRef = _viscontext;
			mTypeObjectMgrReference = _typemgr;
			mWorldIdentification = _worldid;
			mWorldLogFileReference = _worldlog;
			// TimerReference is a new Timer built from _timerref and started here, so it is not
			// the instance the caller passed in.
			mTimerReference = new Timer(_timerref);
			mTimerReference.Start();

			mWorldLogFileReference.LogInfo("------------------------------");
			mWorldLogFileReference.LogInfo("AdvWorld: '" + _worldid + "' starting up.");

			/////////////////////////////////////////////////////
			// Objectmanager etc.
			// 

			mAdvObjectMgr.StartUp(this, mWorldLogFileReference);
			mAdvObjectTemplateMgr.StartUp(this, mWorldLogFileReference);
			
			// The type manager gets the live object manager, not the template one. ShutDown clears
			// this reference again before that manager is shut down.
			mTypeObjectMgrReference.SetReferences(this, mAdvObjectMgr);

			/////////////////////////////////////////////////////
			// GameLockManager (keys), KampfManager, etc.

			/* Special case: Blocked locks */
			mKeyManager.CreateKeyType(333, GameLockKeyType.KeyFormat.NeverOpen);
			/* Normal lock category */
			mKeyManager.CreateKeyType(1, GameLockKeyType.KeyFormat.SimpleValueFit);

			mDropManager.Startup(this);
			mDropManager.DropList_LoadAllLists(System.IO.Path.Combine("../data/episode/101", "droplist.xml"));

			mCombine.Init("../data/episode/101", "combine.xml");

			mKampfManager.Startup();

			mQuestEngine = new QuestEngine();
			mQuestEngine.StartUp(this);

			mCommandExecutive.StartUp(this, 25, 50);

			mActualPlayer = new AdvPlayer(this, 1, Player.PlayerType.Human);

			/////////////////////////////////////////////////////
			// level manager and level objects

			mLevelManager.Startup();
			mLevelManager.SetActualLevel(mLevelManager.LoadLevelObject(_worldpath + ".xml"));
			// This reads ActualLevelObject, so it only works after SetActualLevel above.
			LevelManager.LevelConfig.CharacterTypeToken = mLevelManager.ActualLevelObject.GetCharacterToken(mLevelManager.ActualLevelObject.CharacterDefault);

			/////////////////////////////////////////////////////
			// map manager

			mUMapManager.Startup();
			mUMapManager.LoadFromXML("../data/episode/101/umap.xml");

			/////////////////////////////////////////////////////
			// adv- and linking objects from xml files

			AdvSystemContext tmpasyscon = new AdvSystemContext(null, mAdvObjectMgr, mAdvObjectTemplateMgr, mTimerReference);
			// Templates always load. object.xml and quest.xml load only for a new game (_loadSlot
			// < 0). For _loadSlot > 0 the numbered save is loaded, and for 0 the quick save, and
			// those supply the objects and quests. With _loadSlot >= 0 and no BasicSystem, neither
			// source is loaded.
			mAdvObjectTemplateMgr.LoadFromXML(tmpasyscon, "../data/episode/101/object.xml.tmpl");
			if (_loadSlot < 0)
				mAdvObjectMgr.LoadFromXML(tmpasyscon, "../data/episode/101/object.xml");

			if (_loadSlot < 0)
				Quests.LoadQuests("../data/episode/101/quest.xml");

			if (mAdvSystem.BasicSystem != null)
			{
				if (_loadSlot > 0)
				{
                    mAdvSystem.BasicSystem.LoadSaveMgr.LoadGame(_loadSlot);
				}
				else if (_loadSlot == 0)
				{
					mAdvSystem.BasicSystem.LoadSaveMgr.QuickLoad();
				}
			}

			// after all object are loaded reevaluate quest objects
			mAdvObjectMgr.UpdateQuestNPCReferences(this);
			mAdvObjectTemplateMgr.UpdateQuestNPCReferences(this);

			/////////////////////////////////////////////////////
			// set screen context

			_viscontext.Director.SetWorldRef(this);

			/////////////////////////////////////////////////////
			// set helper for item placers

			mItemPlacer = new ScreenPlacer(_viscontext.GfxSys.Screen.Area.Size);

			///////////////////////////////////////////////////
			// startup the skill manager

			mSkillManager.StartUp(this);

			/////////////////////////////////////////////////////
			// Dump active object to log file

			AdvObjectMgr.DEBUG_DumpObjectListToLog(BLLog.DefaultLogsys);
			AdvObjectTemplateMgr.DEBUG_DumpObjectListToLog(BLLog.DefaultLogsys);

			/////////////////////////////////////////////////////
			// World startup complete

			mWorldLogFileReference.LogInfo("World startup finished.");
			mWorldLogFileReference.LogInfo("------------------------------");

			mWorldLogFileReference.LogInfo(DEBUG_BuildMissingReferenceReport());
		}
		/// <summary>
		/// Requires a completed StartUp, because the type manager reference is used without a null
		/// check. The room is left while the player, the object manager and the command executive
		/// still exist. The executive is shut down before the object managers, and the type manager
		/// loses its object manager reference before that manager is shut down.
		/// </summary>
		public void ShutDown()
		{
			if (mSkillManager != null)
			{
				mSkillManager.ShutDown();
				mSkillManager = null;
			}

			if (AdvObjectMgr != null && ActualPlayer != null && ActualPlayer.WorldPosition != null && ComExec != null)
			{
				AdvObjectRoom actroom = AdvObjectMgr.GetRoomForToken(ActualPlayer.WorldPosition.PositionToken);
				if (actroom != null)
				{
					ComExec.LeaveRoom(actroom);
				}
			}

			if (mItemPlacer != null)
				mItemPlacer = null;

			if (mFiguren != null)
			{
				mFiguren.Clear();
				mFiguren = null;
			}

			if (mActualPlayer != null)
				mActualPlayer = null;

			if (mCommandExecutive != null)
			{
				mCommandExecutive.ShutDown();
				mCommandExecutive = null;
			}

			if (mLevelManager != null)
				mLevelManager = null;

			if (mQuestEngine != null)
			{
				mQuestEngine.Shutdown();
				mQuestEngine = null;
			}

			mTypeObjectMgrReference.ObjMgrRef = null;

			if (mAdvObjectMgr != null)
			{
				mAdvObjectMgr.ShutDown();
				mAdvObjectMgr = null;
			}

			if (mAdvObjectTemplateMgr != null)
			{
				mAdvObjectTemplateMgr.ShutDown();
				mAdvObjectTemplateMgr = null;
			}
			if (mKeyManager != null)
				mKeyManager = null;

			if (mCombine != null)
			{
				mCombine.Remove();
				mCombine = null;
			}

			if (mKampfManager != null)
			{
				mKampfManager.ShutDown();
				mKampfManager = null;
			}

			if (mDropManager != null)
			{
				mDropManager.ShutDown();
				mDropManager = null;
			}

			// Resets to the same value the constructor sets, so a shut-down world reads as
			// unidentified.
			mWorldIdentification = "not-set";
		}
		

		public void StartGame(bool _loaded, string _figurToken)
		{
			mCommandExecutive.StartGame(_loaded, _figurToken);
		}
		public void EndGame()
		{
			mCommandExecutive.EndGame();
		}
		public void Process(double _frameTime, bool _processTime)
		{
			// prozess timestep (every time or only when the system had something to do (input and so on)
			mCommandExecutive.Process(_frameTime, _processTime);
		}

		public void SaveObjectList()
		{

		}
		public void LoadObjectList()
		{

		}
		


		/////////////////////////////////////////////////////
		// object functions

		public void AddAdvObject(AdvObject _obj)
		{
			// Only active objects that sit in the player's current room get visuals and join the
			// room's object list. Objects elsewhere are silently ignored. ActualPlayer must be
			// set.
			if (_obj.mActive == false)
				return;

			if (ActualPlayer.WorldPosition.PositionToken != _obj.PositionToken)
				return;

			_obj.CreateVisuals();
			_obj.ModifierCreateVisuals();

			AdvObjectRoom rbase = mAdvObjectMgr.GetRoomForToken(_obj.PositionToken);
			rbase.ObjectListAdd(_obj);
		}
		public void RemoveAdvObject(AdvObject _obj)
		{
			// Unlike AddAdvObject, there is no mActive check, so inactive objects in the current
			// room are removed too.
			if (ActualPlayer.WorldPosition.PositionToken != _obj.PositionToken)
				return;

			_obj.DestroyVisuals();
			_obj.ModifierDestroyVisuals();
			
			AdvObjectRoom rbase = mAdvObjectMgr.GetRoomForToken(_obj.PositionToken);
			rbase.ObjectListRemove(_obj);
		}

		/// <summary>
		/// A null token counts as not existing. Live objects are checked before templates, and a
		/// match in either manager returns true.
		/// </summary>
		public bool CheckAdvObjectTokenExists(string _token)
		{
			if (_token == null)
				return false;

			if (mAdvObjectMgr.CheckTokenRegistered(_token))
				return true;

			if (mAdvObjectTemplateMgr.CheckTokenRegistered(_token))
				return true;

			return false;
		}

		/// <summary>
		/// Build a object list from a object base manager by type
		/// </summary>
		/// <param name="_objmgr">Object manager to operate on</param>
		/// <param name="_advobjtype">Object type to filter</param>
		/// <returns>List of objects filtered</returns>
		public List<ObjectBase> GetObjectListByType(ObjectBaseManager _objmgr, AdvObjectManager.AdvObjectType _advobjtype)
		{
			// Every registered object is cast to AdvObject, so a manager holding any other
			// ObjectBase throws InvalidCastException. The result keeps the order of GetTokenList.
			List<ObjectBase> tmplist = new List<ObjectBase>();
			List<string> toklist = _objmgr.GetTokenList();
			foreach (string ktok in toklist)
			{
				AdvObject actobj = (AdvObject)_objmgr.GetObject(ktok);
				if (actobj.ObjectType == _advobjtype)
				{
					tmplist.Add(actobj);
				}
			}
			return tmplist;
		}
		/// <summary>
		/// Translate list of objects to list of tokens
		/// </summary>
		/// <param name="_list">List of objects</param>
		/// <returns>List of tokens</returns>
		public List<string> ConvertToTokenList(List<ObjectBase> _list)
		{
			List<string> xlist = new List<string>();
			foreach (ObjectBase ktok in _list)
			{
				xlist.Add(ktok.Token);
			}
			return xlist;
		}

		public void CancelRoomPanning()
		{
			if (CancelPanningEvent != null)
				CancelPanningEvent();
		}

		//////////////////////////////////////////////////////////////
		// object functions for dynamic objects (ingame created)

		/// <summary>
		/// This creates a copy of an object which is stored in the template section.
		/// </summary>
		/// <param name="_templatetoken">Token of the template to create</param>
		/// <param name="_creator">Creator of the new object (optional, may be 'null')</param>
		/// <param name="_basename">Basename for the new token (which is appended to the dynamic token number)</param>
		/// <returns>New created object</returns>
		public AdvObject CreateAdvObjectFromTemplate(string _templatetoken, AdvObject _creator, string _basename)
		{
			// find template
			AdvObject template = null;
			// An unknown template logs a warning and returns null, so callers must check the
			// result. On success the copy gets a dynamic token, is registered in the live manager,
			// becomes the target of INTERNAL_LASTCREATEDOBJECT_LINK, is parked in nirvana and is
			// initialised with _creator.
			if ((template = mAdvObjectTemplateMgr.GetAdvObject(_templatetoken)) == null)
			{
				BLLog.Warning("CreateAdvObjectFromTemplate: Object not found in template manager: <" + _templatetoken + ">");
				return null;
			}

			AdvObject newobj = (AdvObject)template.CopyMe();
			newobj.ChangeTemplateReference(template);
			newobj.CreateDynamicTokenAndRegister(mAdvObjectMgr, _basename);		// this also registers the new item !

			AdvObjectVirtual objLinkHolder = null;
			if ((objLinkHolder = (AdvObjectVirtual)AdvObjectMgr.GetObject("INTERNAL_LASTCREATEDOBJECT_LINK")) != null)
			{
				objLinkHolder.mObjectLink.SetLink(newobj, AdvObjectLink.LinkType.Reference);
			}
			else
				BLLog.Error("CreateAdvObjectFromTemplate: Reference object <INTERNAL_LASTCREATEDOBJECT_LINK> not found !");

			newobj.SetToNirvana();
			newobj.Init(_creator, null, false);

			return newobj;
		}

		/// <summary>
		/// Create a new modifier with an key parameter. This modifier changes the figures lock status.
		/// * 'mActive' (if the lock is on it can be inactive for further use)
		/// * sets 'PositionToken' to the nirvana token, so it can not be accessed by normal processing
		/// * the modifier token gets a dynamic token with the prefix: ADYNMOD-LOCK-
		/// 
		/// Included (std.) destination types:
		/// * DestinationType.DST_FIGUR
		/// * DestinationType.DST_TOKEN
		/// </summary>
		/// <param name="_desttype">Destination type of the modifier</param>
		/// <param name="_desttoken">Destination token if needed</param>
		/// <param name="_lifetimetype">Lifetime type of the modifier</param>
		/// <param name="_lifetimevalue">Value for the livetime type</param>
		/// <param name="_actualtimems">Actual time in miliseconds (needed for Lifetype == LT_UNTILMS</param>
		/// <param name="_keyvalue">Value of the key</param>
		/// <param name="_keytypeid">TypeID of the key (see: KeyManager)</param>
		/// <param name="_lockstate">Lockstate the destination lock gets</param>
		/// <returns>The newly created modifier</returns>
		public AdvObjectModLock CreateDynamicModifierLock(int _processinterval,
			AdvObjectModifier.DestinationType _desttype, string _desttoken,
			AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimevalue, int _actualtimems,
			int _keyvalue, int _keytypeid, GameLock.LockState _lockstate)
		{
			// Token and PositionToken are assigned before RegisterSingleObject, so the object is
			// registered with its final dynamic token and always sits in the nirvana room.
			AdvObjectModLock newobj = new AdvObjectModLock(mAdvObjectMgr);
			newobj.InitModLock(_processinterval, _desttype, _desttoken, _lifetimetype, _lifetimevalue, _actualtimems,
				_keyvalue, _keytypeid, _lockstate);
			
			newobj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(newobj.GetDynTokenBase());

			newobj.PositionToken = AdvSystem.AdvSysMgr.GetNirvanaRoomToken();		// it need to be always valid --> nirvana

			mAdvObjectMgr.RegisterSingleObject(newobj);	// try to register the new object

			return newobj;
		}

		/// <summary>
		/// Same as CreateDynamicModifierLock, but this creates an modifier to change lifepoints/manapoints/lifepointsmax/manapointsmax
		/// </summary>
		/// <param name="_processinterval"></param>
		/// <param name="_desttype"></param>
		/// <param name="_desttoken"></param>
		/// <param name="_lifetimetype"></param>
		/// <param name="_lifetimevalue"></param>
		/// <param name="_changedelta"></param>
		/// <param name="_changetype"></param>
		/// <returns>Created instance</returns>
		public AdvObjectModLivingChange CreateDynamicModifierLifeChange(int _processinterval,
			AdvObjectModifier.DestinationType _desttype, string _desttoken,
			AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimevalue,
			float _changedelta, AdvObjectModLivingChange.ChangeValueMethod _changetype,
			AdvObjectModLivingChange.LivingDestinationField _destfieldtype)
		{
			AdvObjectModLivingChange newobj = new AdvObjectModLivingChange(mAdvObjectMgr);
			// The start time comes from TimerReference. The lock modifier instead takes
			// _actualtimems from its caller.
			newobj.InitModLivingChange(_processinterval, _desttype, _desttoken, _lifetimetype, _lifetimevalue,
				_changedelta, _changetype, TimerReference.GetTimeMS(), _destfieldtype);

			newobj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(newobj.GetDynTokenBase());

			newobj.PositionToken = AdvSystem.AdvSysMgr.GetNirvanaRoomToken();		// it need to be always valid --> nirvana

			mAdvObjectMgr.RegisterSingleObject(newobj);	// try to register the new object

			return newobj;
		}

		/// <summary>
		/// Same as CreateDynamicModifierLock, but this creates an modifier to add an combateffect to the destination object
		/// </summary>
		/// <param name="_processinterval"></param>
		/// <param name="_desttype"></param>
		/// <param name="_desttoken"></param>
		/// <param name="_lifetimetype"></param>
		/// <param name="_lifetimevalue"></param>
		/// <param name="_effecttype">Combat-effect identificator</param>
		/// <param name="_combatsetdata">Combat-effect data</param>
		/// <returns>Created instance</returns>
		public AdvObjectModCombatEffect CreateDynamicModifierCombatEffect(int _processinterval,
			AdvObjectModifier.DestinationType _desttype, string _desttoken,
			AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimevalue,
			CombatEffect _effecttype, MidenorCombatEffectSetting.CombatEffectData _combatsetdata)
		{
			AdvObjectModCombatEffect newobj = new AdvObjectModCombatEffect(mAdvObjectMgr);
			newobj.InitModCombatEffect(_processinterval, _desttype, _desttoken, _lifetimetype, _lifetimevalue,
				TimerReference.GetTimeMS(), _effecttype, _combatsetdata);

			newobj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(newobj.GetDynTokenBase());

			newobj.PositionToken = AdvSystem.AdvSysMgr.GetNirvanaRoomToken();		// it need to be always valid --> nirvana

			mAdvObjectMgr.RegisterSingleObject(newobj);	// try to register the new object

			return newobj;
		}

		/// <summary>
		/// Create an gravestone, this is an game object with an modifier to block it for
		/// the dialog system.
		/// </summary>
		/// <param name="_roomtoken">Room where the gravestone is dropped and rendered</param>
		/// <param name="_xpos">X-position (local inside the room)</param>
		/// <param name="_ypos">Y-position (local inside the room)</param>
		/// <param name="_zpos">Z-position (local inside the room)</param>
		public void AddGravestone(string _roomtoken, float _xpos, float _ypos, float _zpos)
		{
			// The list keeps creation order, oldest first. With 8 stones, adding a ninth first
			// removes the oldest, so at most 8 remain. The room counter is decremented so it stays
			// in step with the list.
			if (mGravestoneList.Count > 7)		// remove the oldest gravestone when more than 7 exist
			{
				AdvObject actgravestone = (AdvObject)mAdvObjectMgr.GetObject(mGravestoneList.First.Value);
				if (actgravestone != null)
				{
					AdvObjectRoom gravestoneroom = mAdvObjectMgr.GetRoomForToken(actgravestone.PositionToken);
					if (gravestoneroom != null)
						gravestoneroom.GravestonePresent--;
					mGravestoneList.RemoveFirst();
					actgravestone.FadeOutAndDelete(0);
				}
			}

			AdvObjectDecoration newobj = (AdvObjectDecoration)CreateAdvObjectFromTemplate("TMPL_SYSTEM_GRAVESTONE_STANDARD", null, null);
			if (newobj != null)
			{
				// The object was already initialised with Init(null, null, false) inside
				// CreateAdvObjectFromTemplate, and is initialised again here with true.
				newobj.Init(null, null, true);

				// With random placement, only the room is set and the in-room position is left as
				// nowhere.
				if (AdvSystem.AdvSysMgr.SysData.GravestonesPlaceRandom)
				{
					newobj.PositionToken = _roomtoken;
					newobj.RoomPos.SetNowhere();
				}
				else
					newobj.SetPosition(_roomtoken, _xpos, _ypos, _zpos);
				
				// This creates visuals only when _roomtoken is the player's current room. The
				// gravestone is tracked and counted either way.
				AddAdvObject(newobj);

				mGravestoneList.AddLast(newobj.Token);

				AdvObjectRoom gravestoneroom = mAdvObjectMgr.GetRoomForToken(_roomtoken);
				if (gravestoneroom != null)
					gravestoneroom.GravestonePresent++;
			}
		}	// end of AddGravestone

		/////////////////////////////////////////
		// AdvObjectContainer

		public void GenerateRoomObjectList(string _roomtoken)
		{
			// An unknown room logs a warning and leaves everything unchanged. An existing
			// container is replaced only when a non-null list is generated.
			AdvObjectRoom room = null;
			if ((room = mAdvObjectMgr.GetRoomForToken(_roomtoken)) == null)
			{
				BLLog.Warning("GenerateRoomObjectList: Room not found ! <" + _roomtoken + ">");
				return;
			}

			AdvObjectContainer container = null;
			if ((container = AdvObjectMgr.GenerateRoomObjectList(room, _roomtoken)) != null)
			{
				room.Container = container;
			}
		}

		public AdvObjectWarpPoint CreateRoomWarpPoint(ObjectBaseManager _objmgr, AdvObjectRoom _room, string _leadtoroomtoken)
		{
			AdvObjectWarpPoint newobj = new AdvObjectWarpPoint(_objmgr);
			// The token is the warp point base plus the room token, passed to CreateDynamicToken.
			// The point is registered before it is added to the room container.
			newobj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(newobj.GetDynTokenBase() + _room.Token);
			newobj.mActive = true;

			_objmgr.RegisterSingleObject(newobj);
			_room.ContainerAdd(newobj);

			// LeadingToPlace is set only when metainfo exists, which depends on the global meta
			// setting, and only for a non-null target.
			if (newobj.Metainfo != null)
				if (_leadtoroomtoken != null)
					newobj.Metainfo.LeadingToPlace = _leadtoroomtoken;

			return newobj;
		}

		public AdvObjectDoor CreateDoor(ObjectBaseManager _objmgr, AdvObjectRoom _room, string _doortemplatetoken, AdvObjectRoom _destroom)
		{
			// The door's destination is a new warp point in _destroom that leads back to _room.
			// For a door from A to B, the warp point lives in B and has LeadingToPlace A, and the
			// door token is built from its base plus "A_TO_B".
			AdvObjectWarpPoint reverswp = CreateRoomWarpPoint(_objmgr, _destroom, _room.Token);		// reverse warp point

			AdvObjectDoor newobj = null;
			// This falls back to a plain door when the template token is empty or unknown, so
			// CreateAdvObjectFromTemplate is never asked for a missing template here.
			if (string.IsNullOrEmpty(_doortemplatetoken) || mAdvObjectTemplateMgr.GetAdvObject(_doortemplatetoken) == null)
			{
				newobj = new AdvObjectDoor(_objmgr);
				newobj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(newobj.GetDynTokenBase() + _room.Token + "_TO_" + _destroom.Token);
				_objmgr.RegisterSingleObject(newobj);
			}
			else
				newobj = (AdvObjectDoor)CreateAdvObjectFromTemplate(_doortemplatetoken, null, _room.Token + "_TO_" + _destroom.Token);

			newobj.mActive = true;
			newobj.SetDestination(reverswp.Token);

			_room.ContainerAdd(newobj);

			return newobj;
		}


		public void CreateDoorConnection(ObjectBaseManager _objmgr, AdvObjectRoom _room_1, string _doortmpl_1,
			AdvObjectRoom _room_2, string _doortmpl_2, int _sectionID)
		{
			AdvObjectDoor actdoor = null;
			AdvObjectWarpPoint actwarppoint = null;
			// This builds one door in each direction, each with its own reverse warp point. Both
			// doors and both warp points get the same section ID. The warp points are looked up in
			// the live object manager.
			actdoor = CreateDoor(_objmgr, _room_1, _doortmpl_1, _room_2);
			actwarppoint = (mAdvObjectMgr.GetAdvObject(actdoor.GetDestinationWarpPointToken())) as AdvObjectWarpPoint;
			if (actdoor != null && actdoor.Metainfo != null)
				actdoor.Metainfo.SectionID = _sectionID;
			if (actwarppoint != null && actwarppoint.Metainfo != null)
				actwarppoint.Metainfo.SectionID = _sectionID;

			actdoor = CreateDoor(_objmgr, _room_2, _doortmpl_2, _room_1);
			actwarppoint = (mAdvObjectMgr.GetAdvObject(actdoor.GetDestinationWarpPointToken())) as AdvObjectWarpPoint;
			if (actdoor != null && actdoor.Metainfo != null)
				actdoor.Metainfo.SectionID = _sectionID;
			if (actwarppoint != null && actwarppoint.Metainfo != null)
				actwarppoint.Metainfo.SectionID = _sectionID;
		}

		/////////////////////////////////////////
		// build reference lists

		/// <summary>
		/// Build the global list of references in all loaded or created objects.
		/// </summary>
		/// <returns>Global reference list</returns>
		public List<AdvReferenceList> DEBUG_BuildGlobalReferenceList()
		{
			// Builds one reference list per object, live objects first and then templates, in
			// token-list order.
			List<AdvReferenceList> globallist = new List<AdvReferenceList>();

			////////////
			// scan object manager
			List<string> objtokenlist = mAdvObjectMgr.GetTokenList();
			foreach (string ktok in objtokenlist)
			{
				AdvReferenceList rlist = new AdvReferenceList();
				AdvObject newobj = mAdvObjectMgr.GetAdvObject(ktok);
				newobj.DEBUG_AddReferences(rlist);
				globallist.Add(rlist);
			}

			////////////
			// scan object template manager
			objtokenlist = mAdvObjectTemplateMgr.GetTokenList();
			foreach (string ktok in objtokenlist)
			{
				AdvReferenceList rlist = new AdvReferenceList();
				AdvObject newobj = mAdvObjectTemplateMgr.GetAdvObject(ktok);
				newobj.DEBUG_AddReferences(rlist);
				globallist.Add(rlist);
			}

			return globallist;
		}
		public void DEBUG_BuildMissingReferenceList()
		{
			List<AdvReferenceList> globallist = DEBUG_BuildGlobalReferenceList();
			foreach (AdvReferenceList rlist in globallist)
			{
				DEBUG_CheckReferenceList(rlist);
			}
		}

		public void DEBUG_CheckReferenceList(AdvReferenceList _list)
		{
			string missingborder = "";
			string okborder = "";

			// Only ObjectLink references to AdvObjects are looked up. Every other reference type
			// or specification passes without a check.
			foreach (AdvReferenceBase refval in _list.mReferenceList)
			{
				switch (refval.ReferenceType)
				{
					case AdvReferenceList.AdvReferenceType.AdvObject:
						AdvReferenceAdvObject advrefobj = (AdvReferenceAdvObject)refval;
						switch (advrefobj.RefSpec)
						{
							case AdvReferenceAdvObject.AdvObjectReferenceSpecification.ObjectLink:
								if (mAdvObjectMgr.GetAdvObject(advrefobj.AdvObject.Token) == null)
								{
									missingborder += "MISSING: " + advrefobj.ToString();
								}
								else
								{
									okborder += "OK: " + advrefobj.ToString();
								}
								break;
							default:
								break;
						}

						break;
					default:
						break;
				}
			}
		}

		public string DEBUG_BuildMissingReferenceReport()
		{
			string rep = "Missing references Report\r\n";
			rep += "------------\r\n\r\n";

			return rep;
		}

		///////////////////////////////////////////////////////////
		// Figuren Verwaltung

		public void AddPlayerFigur(AdvObjectFigur _figur) {
			// The same figure is added only once, so repeated calls leave one entry.
			if (mFiguren.Contains(_figur))
				return;
			mFiguren.Add(_figur);
		}
		public AdvObjectFigur GetPlayerFigur(string _templateName) {
			// Returns the first figure whose template token matches, or null when none does.
			foreach (AdvObjectFigur _figur in mFiguren) {
				if (_figur.GetTemplateObjectReferenceToken() == _templateName)
				{
					return _figur;
				}
			}
			return null;
		}


		///////////////////////////////////////////////////////////
		// UMap Verwaltung
		public UMapSegment UMapGetPlayerSegment(AdvObjectFigur _figur) {
			// Returns null when the figure's position is not a known room.
			AdvObjectRoom room = mAdvObjectMgr.GetRoomForToken(_figur.PositionToken);
			if (room == null)
				return null;

			return UMapManager.GetSegment(room.UMapObject.UMapToken);
		}

		////////////////////////////////////////////////////////////
		// Challenge

		public List<SeenObjectBase> SeenObject_CopyList(List<SeenObjectBase> _list) {
			// Each entry is rebuilt through the SeenObjectBase copy constructor, so the new list
			// does not share entries with _list.
			List<SeenObjectBase> list = new List<SeenObjectBase>();
			foreach (SeenObjectBase seenObject in _list) {
				SeenObjectBase sO = new SeenObjectBase(seenObject);
				list.Add(sO);
			}
			return list;
		}

		public SeenObjectBase SeenObject_GetObjectForToken(string _token) {
			if (string.IsNullOrEmpty(_token))
				return null;
			foreach (SeenObjectBase soT in SeenObjectList) {
				if (soT.mSeenObjectToken == _token)
					return soT;

			}
			return null;
		}

		public bool SeenObject_CheckContainsToken(string _token) {
			if (string.IsNullOrEmpty(_token))
				return false;
			foreach (SeenObjectBase soT in SeenObjectList) {
				if (soT.mSeenObjectToken == _token)
					return true;
			}
			return false;
		}

		/// <summary>
		/// A null or empty token returns 0, while an unknown token returns -1, so callers can tell
		/// the two cases apart.
		/// </summary>
		public int SeenObject_GetTokenSeenCount(string _token) {
			if (string.IsNullOrEmpty(_token))
				return 0;
			foreach (SeenObjectBase soT in SeenObjectList) {
				if (soT.mSeenObjectToken == _token)
					return soT.mSeenCount;
			}
			return -1;
		}

		public void SeenObject_StoreToken(string _token) {
			if (string.IsNullOrEmpty(_token))
				return;
			// The first sighting adds an entry with count 1, and later sightings increment it.
			// Null or empty tokens are not recorded.
			SeenObjectBase sOB = SeenObject_GetObjectForToken(_token);
			if (sOB == null)
				SeenObjectList.Add(new SeenObjectBase(1, _token));
			else
				sOB.mSeenCount++;
		}
	}	// end of AdvWorld
}	// end of ObneZa.AdvSys
