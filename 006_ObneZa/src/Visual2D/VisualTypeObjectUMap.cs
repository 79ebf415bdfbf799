using System;
using System.Collections.Generic;


using Phase.NET.Modules;

using Phase.NET.GfxBase;
using Phase.NET.GUI;

using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.libfunc;
using ObneZa.FxSystem;
using Phase.NET.Base;

namespace ObneZa.Visual2D
{
	/// <summary>
	/// Map overlay for a figure. It is built once in Initialize, then shown and hidden through the
	/// figure's ToggleUMapEvent and the two close buttons.
	/// </summary>
	public class VisualTypeObjectUMap : VisualTypeObject
	{
		#region Variables etc.
		//
		// General remarks.
		// mObjectBaseRefToken gotten in Initialize, so defunct since we have a direct object reference
		// mParmRefToken - reference token of object, to notify visual, that has initiated us
		// 
		protected string						mBackgroundBaseGfxToken;			// Gfx token of the sprite for the room background of the map.
		protected string						mPlayerMarkerSpriteToken;		// Animated sprite for showing player's position on the room background 

		protected AdvObjectFigur				mFigurActualRef;	
		protected ISpriteObject					mRoomActualSprite;
		protected ISpriteObject					mPlayerMarkerSprite;

		private Window							mWindow;
		private Button							mCloseButton;
		private StaticImage						mMap;
		private StaticImage						mMapIcon;

		#endregion
										  

		#region constructors

		public VisualTypeObjectUMap(VisualManagerContext _visualcontext, 
									AdvObjectManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType				= TypeObjectType.VisualUMap;
			
			mFigurActualRef			= null;
			mRoomActualSprite		= null;
			mPlayerMarkerSprite		= null;

			// "not-set" stays as the token until RelocateFromDataObject loads real values.
			mBackgroundBaseGfxToken = "not-set";
			mPlayerMarkerSpriteToken = "not-set";
		}

		// copy constructor
		public VisualTypeObjectUMap(VisualTypeObjectUMap _fromobj)
			: base(_fromobj)		// copy common part
		{
			mObjectType				= TypeObjectType.VisualUMap;

			// Only the tokens are copied. The figure, sprites and window are built by the copy's
			// own Initialize.
			mFigurActualRef			= null;
			mRoomActualSprite		= null;
			mPlayerMarkerSprite		= null;

			mBackgroundBaseGfxToken = _fromobj.mBackgroundBaseGfxToken;
			mPlayerMarkerSpriteToken = _fromobj.mPlayerMarkerSpriteToken;
		}

		#endregion

		#region Clone

		//---------------------------------------------------------------------------
		/// <summary>Clones the existing one.</summary>
		/// <remarks>
		///  Created 22.12.2011 16:01:33
		/// </remarks>
		//---------------------------------------------------------------------------
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectUMap(this);
		}
	
		#endregion

		#region Initialize/Render/act/Remove

		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized) 
			{
				BLLog.Warning("VisualTypeObjectUMap.Initialize(): already initialized. ");
				return;
			}

			// Only an AdvObjectFigur is accepted, since the map listens to its toggle event and
			// drives its GUI.
			mFigurActualRef = _referenceobject as AdvObjectFigur;
			if (mFigurActualRef == null)
			{
				BLLog.Error("VisualTypeObjectUMap.Initialize(): _referenceobject is NOT AdvObjectFigur. ("
					+ _referenceobject + ")");
				return;
			}

			//
			// Set object referring to us in the parent object (normally a VisualizableItem descendant)
			//

			mFigurActualRef.ToggleUMapEvent += mFigurReference_ToggleUMapEvent;

			// The handler is attached before any checks that can return early, so the figure can
			// call in even if no map gets built.
			base.Initialize(_referenceobject, _referencetoken);


			//
			// Get the data from game state
			//

			UMapSegment umapseg = mObjectMgrReference.AdvWorldRef.UMapGetPlayerSegment(mFigurActualRef);
			// On this return or the next, mInitialized stays false and mRoomActualSprite stays
			// null, so Toggle, Show and Hide return at once.
			if (umapseg == null) 
				return;
			
			AdvObjectRoom roomobj		= mObjectMgrReference.AdvWorldRef.AdvObjectMgr.GetRoomForToken(mFigurActualRef.PositionToken);
			if (roomobj == null) 
				return;

			mRoomActualSprite			= GfxFactory.Instance.CreateSpriteObject();
			mRoomActualSprite.SetSprite( this.VisualContext.ResMan.GetBitmap2D(umapseg.BackgroundResourceToken) );
			// Centred on screen. For example, on 1024x768 an 800x400 map lands at (112, 184).
			mRoomActualSprite.X			= VisualContext.GfxSys.Screen.Width/2f - mRoomActualSprite.Width/2f;
			mRoomActualSprite.Y			= VisualContext.GfxSys.Screen.Height/2f - mRoomActualSprite.Height/2f;
			// The marker is one layer above the map background so it draws on top.
			mRoomActualSprite.Layer		= (GameLayer)(GameLayer.GUI + 10);
			mRoomActualSprite.Reference = _referencetoken;

			VisualContext.ObjMgr.Add(mRoomActualSprite);
			
			mPlayerMarkerSprite			= GfxFactory.Instance.CreateSpriteObject();
			mPlayerMarkerSprite.SetSprite( this.VisualContext.ResMan.GetBitmap2D(this.mPlayerMarkerSpriteToken ));
			mPlayerMarkerSprite.Layer	= (GameLayer)(GameLayer.GUI + 11);
			mPlayerMarkerSprite.Reference = _referencetoken;

			// ok. this deserves an explanation. Attaching the sprite to the room sprite means, that the position of the player sprite
			//  (0, 0) is wrt to the parent and facilitates positioning. The player marker sprite is then relocated wrt to the AdvRoom position.
			mRoomActualSprite.AddChild(mPlayerMarkerSprite);
			// As a child of the room sprite, the marker is placed relative to it. Its centre lands
			// on the room's map offset: offset (300, 150) with a 32x32 marker gives (284, 134).
			mPlayerMarkerSprite.X = roomobj.UMapObject.UMApOffsetPosition.X - mPlayerMarkerSprite.Width/2f;		// center
			mPlayerMarkerSprite.Y = roomobj.UMapObject.UMApOffsetPosition.Y - mPlayerMarkerSprite.Height/2f;		// center

			// Both sprites stay hidden. Their bitmaps are displayed through the window's
			// StaticImages instead.
			mRoomActualSprite.Visible	= false;
			mPlayerMarkerSprite.Visible	= false;

			//
			// Create UI window
			// - intentionally we do not toggle mRoomActualSprite.Visible! The GUI widget accesses the bitmap and displays it.
			//

			mWindow		= new Window(64, 144, 896, 512);
			mWindow.Image = this.VisualContext.ResMan.GetBitmap2D("RES_GUI_WIN_UMAP");

			mCloseButton	= new Button(384, 448, 128, 32);
			mCloseButton.Text = this.VisualContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
			mCloseButton.Activated += this.OnCloseButton;
			mWindow.AddChild(mCloseButton);

			// Second close button in the top right corner. At width 896 it sits at x = 828 and is
			// 68 wide.
			Button win = new Button( (int)(mWindow.Width - 68), 0, 68, 32);
			win.Text				= " X";
			win.Activated			+= this.OnCloseButton;
			mWindow.AddChild(win);

			mMap					= new StaticImage(48, 40, 800, 400);		//magic numbers.
			mWindow.AddChild(mMap);

			// Added as a child of mMap, so the marker area is measured from the map image,
			// matching the sprite-child layout above.
			mMapIcon				= new StaticImage(mPlayerMarkerSprite.Area);
			mMap.AddChild(mMapIcon);			// so its moved wrt the map

			mMap.Image				= mRoomActualSprite.Bitmap;

			mMapIcon.Image			= mPlayerMarkerSprite.Bitmap;
	
			// This runs before mInitialized is set, so it must not depend on the flag.
			this.Update(0);

			mInitialized = true;

		}

		public override void Update(double _frameTime)
		{
			base.Update(_frameTime);
		}
		
		public override void Remove()	
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectUMap.Remove(): was not initialized.");
				return;
			}

			// GUI images are released before the window leaves the GUI manager.
			if (mMapIcon != null)
				mMapIcon.Image		= null;
			mMapIcon				= null;

			if (mMap != null)
				mMap.Image			= null;
			mMap					= null;

			if (mCloseButton != null)
				mCloseButton.Activated-= this.OnCloseButton;
			mCloseButton			= null;

			if (mWindow != null)
				VisualContext.GuiManager.Remove(mWindow);
			mWindow					= null;

			// The child marker is removed before its parent room sprite.
			this.VisualContext.ObjMgr.Remove(mPlayerMarkerSprite);
			mPlayerMarkerSprite		= null;
			this.VisualContext.ObjMgr.Remove(mRoomActualSprite);
			mRoomActualSprite		= null;

			// Unsubscribing keeps the figure from calling Show or Hide on a removed visual.
			mFigurActualRef.ToggleUMapEvent -= this.mFigurReference_ToggleUMapEvent;

			base.Remove();
			mInitialized = false;
		}		
		
		#endregion

		#region Highlighting for Interactions

		//---------------------------------------------------------------------------
		/// <summary> Called from parent visualizable item to set a highlight
		/// </summary>
		//---------------------------------------------------------------------------
		public override void ToggleHighlight(bool _onoff)
		{
			
			if (_onoff)
			{
				// The map is drawn at about half opacity (128 of 255) while highlighted. This
				// needs a built map, since mRoomActualSprite is used without a null check.
				mRoomActualSprite.Color = ColorHDR.FromBytes(255, 255, 255, 128);
			}
			else
			{
				mRoomActualSprite.Color = ColorHDR.White;
			}
		}
		
		#endregion
		
		#region UI Handling: Play/Hide/Toggle

		//---------------------------------------------------------------------------
		/// <summary>Can be called by actual item to get our current extends
		/// </summary>
		/// <remarks>
		///  Created 21.12.2011 15:31:33
		/// </remarks>
		//---------------------------------------------------------------------------
		public override Position3D<float> GetExtends()
		{
			// Returns zero extents until the map sprite exists.
			if (mRoomActualSprite == null)
				return new Position3D<float> ();
			return new Position3D<float> (
				mRoomActualSprite.Width,
				mRoomActualSprite.Height,
				0);
			
		}

		//---------------------------------------------------------------------------
		/// <summary>Tests if this is the main visual for our item.
		/// </summary>
		/// <remarks>
		///  Created 27.7.2013 09:42:00<newpara/>
		///  Modified 27.7.2013 13:54:19<br/>
		/// </remarks>
		//---------------------------------------------------------------------------
		public override bool CheckIfThisIsTheMainVisual (ObneZa.AdvObjects.AdvObject _obj)
		{
			// The map counts as main visual for any item object.
			if (_obj.IsItem())
				return true;
			return false;
		}

		/// <summary>Handler for figur's ToggleUMapEvent; Show/Hide background</summary>
		/// <remarks>
		/// Hides all the other figur windows and shows the background
		/// </remarks>
		bool mFigurReference_ToggleUMapEvent(bool? _show)
		{
			// return true if we view it on exit of the method, false otherwise.
			bool retval = (mWindow != null) ? mWindow.Visible : false;
			
			// retval is read before Toggle, Show or Hide runs, so it holds the window state from
			// before this call.
			if (_show == null)
			{
				// default:
				this.Toggle();
				return retval;
			}
			
			if ((bool)_show) this.Show(); else this.Hide();
			return retval;
		
		}
		
		public void Toggle()
		{
			if (mRoomActualSprite == null)
				return;

			// Window visibility decides the direction, not the sprites' Visible flags.
			if (mWindow != null && mWindow.Visible)
				this.Hide();
			else 
				this.Show();
		}

		public void Show()
		{
			//
			// Checks...
			//
			if (mRoomActualSprite == null)
				return;

			//
			// Hide all other GUIs, prevent interactions & set the game to pause
			//
			mFigurActualRef.ToggleJournal(false);
			// The journal, quest log and inventory are closed so the map is the only open GUI.
			mFigurActualRef.ToggleQuestLog(false);
			mFigurActualRef.ToggleInventory(false);

			if (mWindow != null)
			{
				// The window is added on each Show and removed on each Hide, keeping GUI manager
				// membership in step with visibility.
				VisualContext.GuiManager.Add(mWindow);
				mWindow.Visible		= true;
			}

			// Showing blocks interactions and pauses the world. Hide reverses both.
			mFigurActualRef.InteractionsAllowed	= false;
			this.mFigurActualRef.ObjectMgrReference.AdvWorldRef.GUIScreenPause = true;
		}

		public void Hide()
		{
			if (mRoomActualSprite == null)
				return;
			
			// Sprites are hidden here as well, although Show never makes them visible.
			mRoomActualSprite.Visible	= false;
			mPlayerMarkerSprite.Visible	= false;

			if (mWindow != null)
			{
				VisualContext.GuiManager.Remove(mWindow);
				mWindow.Visible		= false;
			}

			mFigurActualRef.InteractionsAllowed	= true;
			this.mFigurActualRef.ObjectMgrReference.AdvWorldRef.GUIScreenPause = false;
		}
		
		/// <summary>
		/// Both the text close button and the " X" button route here.
		/// </summary>
		void OnCloseButton(ActivatedEventData _args)	{	this.Hide();	}


		#endregion

		#region Object Data handling

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectUMapData objdatabase = new VisualTypeObjectUMapData();
			this.WriteDataObject(_advsyscontext, objdatabase);
			return objdatabase;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, 
										ObjectBaseData _objdata)
		{
			base.WriteDataObject(_advsyscontext, _objdata);
			// Base fields are written before the type check, so a wrong type throws after the base
			// part has been filled.
			if (!(_objdata is VisualTypeObjectUMapData))
				throw new Exception("Wrong parameter type");

			VisualTypeObjectUMapData vtodata	= (VisualTypeObjectUMapData)_objdata;

			vtodata.mBackgroundBaseGfxToken			= mBackgroundBaseGfxToken;
			vtodata.mPlayerMarkerSpriteToken		= mPlayerMarkerSpriteToken;
		}

		public override void RelocateFromDataObject (AdvSystemContext _advsyscontext, 
										ObjectBaseData _objdata)
		{
			base.RelocateFromDataObject(_advsyscontext, _objdata);
			
			if (!(_objdata is VisualTypeObjectUMapData))
				throw new Exception("Wrong parameter type");
			
			VisualTypeObjectUMapData vtodata	= (VisualTypeObjectUMapData)_objdata;

			mBackgroundBaseGfxToken				= vtodata.mBackgroundBaseGfxToken;
			mPlayerMarkerSpriteToken			= vtodata.mPlayerMarkerSpriteToken;
		}


		#endregion
	}

	#region ObjectData

	//* --------------------------------------------------------------------------
	/// <summary> serialization data structure
	/// </summary>
	/// <remarks> Created 21.12.2012 15:29:28</remarks>
	//* --------------------------------------------------------------------------
	[Serializable()]
	public class VisualTypeObjectUMapData : VisualTypeObjectData
	{
		#region variables

		public			string		mBackgroundBaseGfxToken;
		public			string		mPlayerMarkerSpriteToken;

		#endregion
		

		#region constructors
		//* --------------------------------------------------------------------------
		/// <summary>Constructor default</summary>
		/// <remarks>
		/// Created 21.12.2012 15:29:43<br/>
		/// Modified 19.03.2013 13:53:13<br/>
		/// </remarks>
		//* --------------------------------------------------------------------------
		public VisualTypeObjectUMapData()
		{
			// Defaults match the visual's own constructor, so a fresh data object and a fresh
			// visual agree.
			mObjectType				= TypeObjectType.VisualUMap;

			mBackgroundBaseGfxToken = "not-set";
			mPlayerMarkerSpriteToken = "not-set";
		}

		//* --------------------------------------------------------------------------
		/// <summary>Constructor with initializer</summary>
		/// <remarks>
		/// Created 21.12.2012 15:30:28<br/>
		/// Modified 19.03.2013 13:53:13<br/>
		/// </remarks>
		//* --------------------------------------------------------------------------.
		public VisualTypeObjectUMapData (string _token, 
									bool _active, 
									int _timeinterval,
									string _gfxtoken,
									string _backgfxtoken,
									string _markertoken) :
			base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType				= TypeObjectType.VisualUMap;

			mBackgroundBaseGfxToken = _backgfxtoken;
			mPlayerMarkerSpriteToken = _markertoken;
		}

		#endregion

		#region CreateOriginalObject
		//* --------------------------------------------------------------------------
		/// <summary>Create the original, ie types version of such an object
		/// </summary>
		/// <remarks>
		/// Created 24.8.2010 11:10:52
		/// Modified 21.12.2012 14:27:00 - adjusted for 2d 
		/// </remarks>
		//* --------------------------------------------------------------------------
		public override ObjectBase CreateOriginalObject (ObjectBaseManager _mObjectMgrReference)
		{
			// This requires a TypeObjectManager. With any other manager, objmgr is null and the
			// call throws.
			TypeObjectManager objmgr		= _mObjectMgrReference as TypeObjectManager;
			
			return objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualUMap);
		}		
		

		#endregion


	}

	#endregion
	
}
