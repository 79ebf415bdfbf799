/*
 * Shows an adventure object as one sprite whose bitmap depends on the object's state, and provides
 * serializable data classes for saving and restoring such visuals. Initialize must succeed once
 * before Update or Remove do anything. It binds to the AdvObject, creates and registers the
 * sprite, and asks the world's item placer for a screen position, which it then writes back to the
 * object. Update picks the bitmap again and moves the visual to the object's position on every
 * call. Remove undoes the placer and object-manager registration. The data classes carry the
 * graphics tokens across WriteDataObject and RelocateFromDataObject, and recreate a visual through
 * TypeObjectManager.
 */
#region Using

using System;

using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

using ObneZa.AdvObjects;
using ObneZa.Visual;

#endregion

namespace ObneZa.Visual2D
{
	//*****************************************************************************************************
	public class VisualTypeObjectSimpleGfx : VisualTypeObjectSprite
	{
		//*****************************************************************************************************
		#region Variables

		private AdvObject mObjectRef;
		/// <summary>
		/// Bitmap token shown instead of the base token while the referenced object is an
		/// AdvObjectFanger with FangerActive set.
		/// </summary>
		public string mGfxTokenOne;
		/// <summary>
		/// Copied, saved and restored along with mGfxTokenOne, but not read when the bitmap is
		/// chosen.
		/// </summary>
		public string mGfxTokenTwo;

		#endregion

		//*****************************************************************************************************
		#region INIT
		//===========================================================
		/// <summary>
		/// inits the game object, stores the layer into mLayer, sets the object to be active
		/// default values are set, initialize sets all variables to an inital value.
		/// </summary>
		public VisualTypeObjectSimpleGfx(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = AdvType.TypeObjectType.VisualSimpleGfx2D;
			// Reference and sprite stay null until Initialize binds them.
			mObjectRef = null;
			mSprite = null;

			mGfxTokenOne = "not-set";
			mGfxTokenTwo = "not-set";
		}

		//---------------------------------------------------------------
		/// <summary>
		/// copy constructor, takes all member variables of the refered object
		/// and sets them in this object. it does NOT create a new object, this has
		/// to be done by the caller. 
		/// </summary>
		public VisualTypeObjectSimpleGfx(VisualTypeObjectSimpleGfx _fromobj)
			: base(_fromobj)
		{
			mObjectType = AdvType.TypeObjectType.VisualSimpleGfx2D;
			mGfxTokenOne = _fromobj.mGfxTokenOne;
			mGfxTokenTwo = _fromobj.mGfxTokenTwo;

			// Only the tokens are copied; the copy gets no reference and no sprite, so it needs
			// its own Initialize and never shares the original's sprite.
			mObjectRef = null;
			mSprite = null;
		}

		//---------------------------------------------------------------
		/// <summary>
		/// creates a copy object with all attributes set.
		/// alike a copy constructor. but it must be overridden within all
		/// the derived classes to return the correct type of object.
		/// </summary>
		public override ObjectBase CopyMe()
		{
			return (new VisualTypeObjectSimpleGfx(this));
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Initializes and sets variables.
		/// </summary>
		public override void Initialize(ObjectBase _refobj, string _referencetoken)
		{
			// A second call warns and returns, so the sprite is never created or registered twice.
			if (mInitialized == true)
			{
				BLLog.Warning("VisualTypeObjectSimpleGfx2D.Initialize(): already initialized. ");
				return;
			}

			// A reference that is not an AdvObject logs an error and leaves mInitialized false, so
			// later Update and Remove calls only warn.
			if ((mObjectRef = _refobj as AdvObject) == null)
			{
				BLLog.Error("VisualTypeObjectSimpleGfx2D.Initialize(): _referenceobject set failed (" + _refobj + ")");
				return;
			}

			// The base is initialized only after the reference has passed the type check.
			base.Initialize(_refobj, _referencetoken);

			mSprite = GfxFactory.Instance.CreateSpriteObject();
			// The sprite's layer comes from the object's GetTackerLayer with GameLayer.Default,
			// and it is registered with the object manager before it gets a bitmap.
			mSprite.Layer = ((AdvObject)(ReferenceObject)).GetTackerLayer(GameLayer.Default);
			mSprite.Reference = _referencetoken;
			VisualContext.ObjMgr.Add(mSprite);

			// The bitmap is set before placement because the placer works from mSprite.Area.Size.
			CreateSprite();

			// fix inventory items at screen borders 
			Position2D<float> pos = new Position2D<float>();
			ScreenPlacer item = TypeMgrRef.AdvWorldRef.ItemPlacer;
			// The placer computes the position from the object and the sprite size, then records
			// the sprite area. The object then takes its X and Y from the placed sprite, with z
			// set to 0.
			pos = item.CalculatePosition(mObjectRef, mSprite.Area.Size);
			mSprite.Position = pos;
			item.AddGameObject(mObjectRef, mSprite.Area);
			mObjectRef.SetPosition(mSprite.X, mSprite.Y, 0);

			// The flag must be set before Update(0), because Update returns at once while it is
			// false.
			mInitialized = true;

			// Applies the bitmap and position straight away, with zero elapsed time.
			Update(0);
		}

		#endregion

		//**********************************************************************
		#region UPDATE

		// ---------------------------------------------------------------
		/// <summary>
		/// updates the object: if a movement or animation is set this is calculated and done here.
		/// StdFrameTime is the time since the last rendering.
		/// </summary>
		public override void Update(double _frameTime)
		{
			if (mInitialized == false)
			{
				BLLog.Warning("VisualTypeObjectSimpleGfx2D.Update(): was not initialized.");
				return;
			}

			base.Update(_frameTime);

			if (mSprite == null)
			{
				BLLog.Warning("VisualTypeObjectSimpleGfx2D.Update(): mSprite not initialized.");
				return;
			}

			// The bitmap is chosen again on every update, so a change of FangerActive shows on the
			// next frame.
			CreateSprite();

			// Moves the visual to the object's current 3D position.
			Position3D<float> pos = mObjectRef.GetPosition3D();
			SetPos(pos.X, pos.Y, pos.Z);
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// Sets the sprite bitmap depending on the object state.
		/// </summary>
		public void CreateSprite()
		{
			// For an AdvObjectFanger, FangerActive selects mGfxTokenOne and inactive selects
			// mGfxToken; every other object type always gets mGfxToken. mSprite must already
			// exist.
			if (mObjectRef is AdvObjectFanger)
			{
				AdvObjectFanger fanger = (AdvObjectFanger)mObjectRef;
				if (fanger.FangerActive == true)
				{
					mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxTokenOne));
				}
				else
				{
					mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
				}

				return;
			}

			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Removes the visual sprite.
		/// </summary>
		public override void Remove()
		{
			if (mInitialized == false)
			{
				BLLog.Warning("VisualTypeObjectSimpleGfx2D.Remove(): was not initialized.");
				return;
			}

			// Unregisters from the placer and the object manager before dropping the sprite.
			// Clearing mInitialized at the end lets Initialize run again.
			ScreenPlacer pcr = TypeMgrRef.AdvWorldRef.ItemPlacer;
			pcr.RemoveGameObject(mObjectRef);

			VisualContext.ObjMgr.Remove(mSprite);
			mSprite = null;

			base.Remove();
			mInitialized = false;
		}

		#endregion

		//***********************************************************************
		#region EXTRAS

		public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
		{
			// Returns true only for AdvObjectFanger and AdvObjectAutomat; any other object, and
			// null, gives false.
			if (_obj is AdvObjectFanger) return (true);
			if (_obj is AdvObjectAutomat) return (true);

			return (false);
		}

		#endregion

		//***********************************************************************
		#region DATAOBJECT

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			// Creates an empty data object and fills it through WriteDataObject.
			VisualTypeObjectSimpleGfxData myobjectdata = new VisualTypeObjectSimpleGfxData();
			WriteDataObject(_advsyscontext, myobjectdata);
			return myobjectdata;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// The base part is written before the type check, so a data object of another type
			// throws after the base has already written its part.
			base.WriteDataObject(_advsyscontext, _dataobj);
			if ((_dataobj is VisualTypeObjectSimpleGfxData) == false) throw new Exception("Wrong parameter type");
			VisualTypeObjectSimpleGfxData datacast = (VisualTypeObjectSimpleGfxData)_dataobj;

			datacast.mGfxTokenOne = mGfxTokenOne;
			datacast.mGfxTokenTwo = mGfxTokenTwo;
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// Same order as WriteDataObject: base fields first, then the check, then the two
			// tokens.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if ((_dataobj is VisualTypeObjectSimpleGfxData) == false) throw new Exception("Wrong parameter type");
			VisualTypeObjectSimpleGfxData datacast = (VisualTypeObjectSimpleGfxData)_dataobj;
			mGfxTokenOne = datacast.mGfxTokenOne;
			mGfxTokenTwo = datacast.mGfxTokenTwo;
		}

		#endregion
	}

	//***************************************************************
	#region DATAOBJECT

	//=============================================================
	[Serializable]
	public class VisualTypeObjectSimpleGfxData : VisualTypeObjectData
	{
		public string mGfxTokenOne;
		public string mGfxTokenTwo;

		public VisualTypeObjectSimpleGfxData()
			: base()
		{
			// Defaults match the visual's constructor, so unset tokens read "not-set".
			mObjectType = AdvType.TypeObjectType.VisualSimpleGfx2D;
			mGfxTokenOne = "not-set";
			mGfxTokenTwo = "not-set";
		}

		public VisualTypeObjectSimpleGfxData(string _token, bool _active, int _timeinterval, string _gfxtoken, string _gfxtokenone, string _gfxtokentwo)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = AdvType.TypeObjectType.VisualSimpleGfx2D;
			mGfxTokenOne = _gfxtokenone;
			mGfxTokenTwo = _gfxtokentwo;
		}

		//---------------------------------------------------------------
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;
			if (mgr != null)
			{
				VisualManagerContext visualcontext = mgr.VisualContextDefaultRef;
			}

			// Returns a new, uninitialized SimpleGfx visual from the manager. The saved tokens are
			// not passed here; RelocateFromDataObject copies them.
			return (mgr.CreateNewVisualTypeObject(AdvType.TypeObjectType.VisualSimpleGfx2D));
		}
	}

	#endregion
	//***************************************************************

	//*****************************************************************************************************
	[Serializable]
	public class VisualTypeObjectLivingData : VisualTypeObjectData
	{
		/// <summary>
		/// Data class for VisualLiving visuals; it adds no fields and only sets the type tag.
		/// </summary>
		public VisualTypeObjectLivingData()
			: base()
		{
			mObjectType = AdvType.TypeObjectType.VisualLiving;
		}

		public VisualTypeObjectLivingData(string _token, bool _active, int _timeinterval, string _gfxtoken)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = AdvType.TypeObjectType.VisualLiving;
		}

		//---------------------------------------------------------------
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;

			// Asks the manager for a new visual of the VisualLiving type.
			return (mgr.CreateNewVisualTypeObject(AdvType.TypeObjectType.VisualLiving));
		}
	}
}
