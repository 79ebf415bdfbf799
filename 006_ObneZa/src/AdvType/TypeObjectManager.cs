using System;
using System.Xml;
using System.Xml.Serialization;
using ObneZa.AdvSys;
using ObneZa.Defines;	// RenderLayer
using ObneZa.Visual;		// VisualContext
using ObneZa.Interfaces;	// VisualFactory
using ObneZa.AdvObjects;
using ObneZa.Visual2D;
using ObneZa;
using Phase.NET.Base;

namespace ObneZa.AdvType
{
	/// <summary>
	/// Summary description for TypeObjectManager.
	/// </summary>
	public class TypeObjectManager : AdvObjectManager
	{
		/// <summary>
		/// Holds the default visual context used when creating visual types
		/// </summary>
		private VisualManagerContext mVisualContextDefaultRef = null;
		/// <summary>
		/// RESERVED
		/// </summary>
		private ObjectBaseManager mObjMgrRef = null;
		
		// accessors
		public VisualManagerContext VisualContextDefaultRef { get { return mVisualContextDefaultRef; } set { mVisualContextDefaultRef = value; } }
		public ObjectBaseManager ObjMgrRef { get { return mObjMgrRef; } set {  mObjMgrRef = value; } } 

		// constructor / destructor
		public TypeObjectManager() { }
		// Initializes the manager
		public void StartUp(AdvWorld _worldref, BLLog _parselog, VisualManagerContext _viscontext) 
		{ 
			// Base init:
			// ---------
			base.StartUp(_worldref, _parselog);
			// Specific
			mVisualContextDefaultRef = _viscontext;
		}
		// Sets this manager up with the necessary references
		public void SetReferences(AdvWorld _worldref, ObjectBaseManager _objmgr) 
		{ 
			mObjMgrRef = _objmgr;
			this.AdvWorldRef = _worldref;
		}

		// closes down the stuff
		public override void ShutDown() 
		{
			base.ShutDown();
		}

		// for registering a new TypeObject
		public void RegisterTypeObject(TypeObject _obj) 
		{ 
			this.RegisterSingleObject(_obj);
		}
		/// <summary>
		/// For getting a registered object
		/// </summary>
		/// <param name="_token"></param>
		/// <returns>The registered TypeObject or null if not found</returns>
		public TypeObject GetTypeForToken(string _token) 
		{
			// An unknown token returns null before GetObject is reached.
			if (!CheckTokenRegistered(_token))
				return null;

			// The cast throws InvalidCastException when the token belongs to an object that is not
			// a TypeObject.
			TypeObject _obj = (TypeObject)GetObject(_token);
			
			return _obj;
		}


		// Creating new TypeObjects
		/// <summary>
		/// Creates and returns a new TypeObject of the requested TypeObjectType setup for use as TypeObject template
		/// </summary>
		/// <param name="_type">The type of TypeObject (note that _type is NOT checked)</param>
		/// <returns>The new TypeObject or null  if unsuccessful, for example if TypeObjectType wrong or unknown</returns>
		public TypeObject CreateNewTypeObject(TypeObjectType _type) 
		{
			TypeObject _typeobj = null;	// default return is null

			switch (_type)
			{
				default:
					break;
			}
			return _typeobj;
		}

		/// <summary>
		/// Creates and returns a new VisualTypeObject of the requested TypeObjectType setup for use as VisualTypeObject template
		/// </summary>
		/// <param name="_type">The type of VisualTypeObject (note that _type is NOT checked)</param>
		/// <returns>The new VisualTypeObject or null  if unsuccessful, for example if TypeObjectType wrong or unknown</returns>
		public VisualTypeObject CreateNewVisualTypeObject(TypeObjectType _type) 
		{
			VisualTypeObject _visobj = null;	// default return is null

			// Three groups. Factory-only types return null when there is no VisualFactory instance
			// or it produces nothing. Direct types always get their built-in class. The older
			// types ask the factory first and fall back to a built-in class.
			switch (_type) 
			{
				// visuals
				case TypeObjectType.VisualFigurInventorySackIcon:
				case TypeObjectType.VisualFigurQuestLogIcon:
				case TypeObjectType.VisualFigurUMapIcon:
				case TypeObjectType.VisualFigurJournalIcon:	
				case TypeObjectType.VisualNPCInfo:
				// 3D Ogre Visual Types
				case TypeObjectType.Visual3DOgre:
				case TypeObjectType.Visual3DOgreStaticStandard:
				case TypeObjectType.Visual3DOgreAnimateStandard:
				case TypeObjectType.Visual3DOgreRoom:
				case TypeObjectType.Visual3DOgreFigur:
				case TypeObjectType.Visual3DOgreDoor:
				case TypeObjectType.Visual3DOgreCollisionFrame:
				case TypeObjectType.Visual3DOgreLiving:
				case TypeObjectType.Visual3DOgreProjectile:
				case TypeObjectType.Visual3DOgreKey:
				case TypeObjectType.Visual3DOgreLock:
					// Visual Factory:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type);
					break;
				// Same factory-only handling as the group above: with no factory the result is
				// null.
				case TypeObjectType.VisualFigurInventoryScreen:
				case TypeObjectType.VisualFigurQuestLogScreen:
				case TypeObjectType.VisualFigurJournalScreen: 
					// Visual Factory:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type);
					break;
				// These types never consult VisualFactory. The cast to AdvObjectManager or
				// ObjectBaseManager picks the constructor overload at compile time, so keep it
				// matching the class.
				case TypeObjectType.VisualSearchBoxState:
					_visobj = new VisualTypeObjectSearchBoxState(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualLock:
					_visobj = new VisualTypeObjectLock(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualLiving:
					_visobj = new VisualTypeObjectLiving(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualFigur:
					_visobj = new VisualTypeObjectFigur(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualFigurStateBox:
					_visobj = new VisualTypeObjectFigurStateBox(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualRoom:
					_visobj = new VisualTypeObjectRoom(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualRoomStatus:
					_visobj = new VisualTypeObjectRoomStatus(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualStatusIconLine:
					_visobj = new VisualTypeObjectStatusIconLine(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualSignBig:
					_visobj = new VisualTypeObjectSignBig(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualNPCStateBox:
					_visobj = new VisualTypeObjectNPCStateBox(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualSoundStandard:
					_visobj = new VisualTypeObjectSoundStandard(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualDynamic:
					_visobj = new VisualTypeDynamic(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualDynamicEffectGeneric:
					_visobj = new VisualTypeEffectGeneric(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualFigurStateBoxExtended:
					_visobj = new VisualTypeObjectFigurStateBoxExtended(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualGroundIcon:
					_visobj = new VisualTypeObjectItemGroundIcon(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualProjectileBullet:
					_visobj = new VisualTypeObjectProjectileBullet(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualSimpleGfxSwitch:
					_visobj = new VisualTypeObjectSimpleGfx(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualUMap:
					_visobj = new VisualTypeObjectUMap(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualArmorInfo:
					_visobj = new VisualTypeObjectArmorInfo(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualCompanionStateBox:
					_visobj= new VisualTypeObjectCompanionStateBox(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualExplosion:
					_visobj = new VisualTypeObjectExplosion(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualWeaponInfo:
					_visobj = new VisualTypeObjectWeaponInfo(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualMoveFxController:
					_visobj = new VisualTypeObjectMoveFxController(mVisualContextDefaultRef, 
						(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualInfoWindow:
					_visobj = new VisualTypeObjectInfoWindow2D(mVisualContextDefaultRef, 
						(ObjectBaseManager)this);
					break;

				// obsolete - only here for compatibility
				case TypeObjectType.VisualDoor:
					// Check if Visual Factory is register; if no use default
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectDoor(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualItem:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectItem(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualSimpleGfx2D:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectSimpleGfx(mVisualContextDefaultRef, 
							(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualSearchBox:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectSearchBox(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualMonster:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectMonster(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualSign:
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectSign(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualNPC:
					// Check if Visual Factory is register; if no use default
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectNPC(mVisualContextDefaultRef, 
							(AdvObjectManager)this);
					break;
				case TypeObjectType.VisualObjectInformation:
					// Check if Visual Factory is register; if no use default
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectObjectInformation(mVisualContextDefaultRef, 
							(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualFigurActionBubble:
					// Check if Visual Factory is register; if no use default
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectFigurActionBubble(mVisualContextDefaultRef, 
							(ObjectBaseManager)this);
					break;
				case TypeObjectType.VisualSkillInformation:
					// Check if Visual Factory is register; if no use default
					if (VisualFactory.Instance != null) 
						_visobj = VisualFactory.Instance.CreateVisualType(mVisualContextDefaultRef, this, _type); 
					if (_visobj == null) // If no valid factory ? or no valid factory produce, then use default
						_visobj = new VisualTypeObjectSkillInformation(mVisualContextDefaultRef, 
							(ObjectBaseManager)this);
					break;


				// not covered
				default:
					// Types without a case, including Invalid and VisualBase, return null.
					break;
			}
			return _visobj;
		}

		/// <summary>
		/// For getting a copy a registered TypeObject
		/// </summary>
		/// <param name="_token"></param>
		/// <returns>The new TypeObject or null if an error occured (for example no such token)</returns>
		public TypeObject CreateTypeObject(string _token) 
		{
			// Hands out the result of CopyMe on the registered template. The template itself is
			// never returned.
			TypeObject _typeobj = null;	// default retrun is null

			// Fetch template
			if ((_typeobj = this.GetTypeForToken(_token)) == null)
				return null;

			// Create new object...
			TypeObject _newtypeobj = (TypeObject)_typeobj.CopyMe();
			
			// ...return it
			return _newtypeobj;
		}

		/// <summary>
		/// For getting a copy a registered VisualTypeObject
		/// </summary>
		/// <param name="_token"></param>
		/// <returns>The new VisualTypeObject or null if an error occured (for example no such token)</returns>
		public VisualTypeObject CreateVisualTypeObject(string _token) 
		{
			// An unknown token returns null. A token whose template is not a VisualTypeObject
			// throws InvalidCastException at the cast.
			VisualTypeObject _typeobj = null, _newtypeobj = null;	// default retrun is null

			// Fetch template
			if ((_typeobj = (VisualTypeObject)this.GetTypeForToken(_token)) == null)
				return null;

			// Create new object...
			_newtypeobj = (VisualTypeObject)_typeobj.CopyMe();
			// ...byte copy swapped resources over, so set here:
			_newtypeobj.CreatedFrom = _token;
			
			// ...return it
			return (VisualTypeObject)_newtypeobj;

		}


		
		// Back-up / Recovery
		public void SaveToXML(AdvSystemContext _advsyscontext, string _filename) 
		{
			// CreateDataObject below creates a TypeObjectManagerData, so the cast holds unless a
			// derived class overrides it.
			TypeObjectManagerData _objmgrdata = (TypeObjectManagerData)CreateDataObject(_advsyscontext);	// creates the data object and writes all info into it

			XmlWriterSettings _settings = new XmlWriterSettings();
			// Entitize writes line breaks inside text as character references so they read back
			// unchanged.
			_settings.NewLineHandling = NewLineHandling.Entitize;
			_settings.OmitXmlDeclaration = true;
			_settings.Indent = true;

			// Always create a new file
			XmlWriter _writer = XmlWriter.Create(_filename, _settings);

			// Serialization
			XmlSerializer _serializer = new XmlSerializer(_objmgrdata.GetType(), GetXMLSerializationTypes());
			// The extra types let XmlSerializer handle members whose runtime type derives from the
			// declared type. LoadFromXML must pass the same set.
			try 
			{
				_serializer.Serialize(_writer, _objmgrdata);
			} 
			catch (Exception _e) 
			{ 
				// The caught exception is kept as InnerException, and the file name is added to
				// the message.
				throw new Exception("TypeObjectManager.Serialization failed ! (" + _filename + ")", _e);
			} 

			// close
			_writer.Close();
		}

		/// <summary>
		/// Loads AdvMgr info from XML file and reloads all AdvObjects
		/// </summary>
		/// <param name="_advsyscontext">AdvSystemContext with references to dependend AdvSystem Managers</param>
		/// <param name="_filename">XML file name only. Check that relative path is second part of path the AdvSys uses.</param>
		public void LoadFromXML(AdvSystemContext _advsyscontext, string _filename) 
		{
			// A null or empty name only logs a warning; the registered objects are left as they
			// are.
			if (_filename == null || _filename == "") 
			{
				BLLog.Warning("TypeObjectManager.LoadXMLFile: Empty filename !");
				return;
			}

			TypeObjectManagerData _objmgrdata_from_file;

			XmlReaderSettings _readersetting = new XmlReaderSettings();
			// There is no catch around opening or reading, so a missing or malformed file throws
			// to the caller.
			XmlReader _reader = XmlReader.Create(_filename, _readersetting);

			// Deserialization
			XmlSerializer _serializer = new XmlSerializer(typeof(TypeObjectManagerData), GetXMLSerializationTypes());
			// Uses the same extra types as SaveToXML; without them, derived data objects in the
			// file do not deserialize.
			_objmgrdata_from_file = (TypeObjectManagerData)_serializer.Deserialize(_reader);
			
			// close file
			_reader.Close();
			
			// Runs after the reader is closed and reloads the objects from the file data.
			RelocateFromDataObject(_advsyscontext, _objmgrdata_from_file);

			// Logging:
			ParseLog.LogInfo("TypeObjectManager Object list: ");
			DEBUG_DumpObjectListToLog(ParseLog);
		}
	
		/// <summary>
		/// Creates and returns an object containing all the reloccation data of this object and all it's objects
		/// </summary>
		/// <param name="_advsyscontext">AdvSystemContext to be used in resource resolving</param>
		/// <returns>The data object</returns>
		public override ObjectBaseManagerData CreateDataObject(AdvSystemContext _advsyscontext) 
		{
			TypeObjectManagerData _ddata = new TypeObjectManagerData();
			WriteDataObject(_advsyscontext, _ddata);
			
			return _ddata;
		}

		/// <summary>
		/// Data write back function
		/// </summary>
		/// <param name="_advsyscontext">Provides the needed adv system manager references</param>
		/// <param name="_dataobj">The object to write to</param>
		public override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj) 
		{
			// Exact type match, so a class derived from TypeObjectManagerData is rejected too.
			if (_dataobj.GetType() != typeof(TypeObjectManagerData))
				throw new Exception("Wrong parameter type");
			TypeObjectManagerData _tomgrdata = (TypeObjectManagerData)_dataobj;

			// The check comes before the base call, so nothing is written into a data object of
			// the wrong type.
			base.WriteDataObject(_advsyscontext, _dataobj);
		}
	
		/// <summary>
		/// Post data reloccation function, reloads all AdvObjets further up
		/// </summary>
		/// <param name="_advsyscontext">AdvSystemContext to be used in resource resolving</param>
		/// <param name="_dataobj">The data object to read the info from</param>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj) 
		{
			// This will reload all Objects:
			base.RelocateFromDataObject(_advsyscontext, _dataobj);

			// Unlike in WriteDataObject, the check follows the base reload, so a wrong data type
			// throws only after the objects were reloaded.
			if (_dataobj.GetType() != typeof(TypeObjectManagerData))
				throw new Exception("Wrong parameter type");
			TypeObjectManagerData _typemgrdata = (TypeObjectManagerData)_dataobj;
		}


		
		
	}
}
