#region Using

using System;
using System.Collections.Generic;

using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.midenor;

#endregion

namespace ObneZa.Visual2D
{
	//*****************************************************************************************************
	public class VisualTypeObjectStatusIconLine : VisualTypeObject
	{
		//***************************************************************
		#region Statuse

		public enum ObjectStatus
		{
			//0
			DialogNew = 0,
			//1
			DialogOld,
			//2
			Quest,
			//3
			Shop,
			//4
			SearchboxDone,
			//5
			Aggro,
			//6
			Sleep,
			//7
			Flee,
			//8
			Entrance,
			//9
			DoorBlocked,
			//10
			Heal,
			//11
			Physical,
			//12
			Ray,
			//13
			Spectral,
			//14
			BlockedBossfight,
			//X SIZE
			Max
		};

		/// <summary>
		/// At most 8 icon slots (positions 0 to 7). The current branches fill at most 3 (monster:
		/// Sleep, Heal and one dimension).
		/// </summary>
		private const int mStatusSpriteCount = 8;
		/// <summary>
		/// Pixel gap between neighbouring icons in a line.
		/// </summary>
		private const int mStatusSpriteXOffset = 2;

		#endregion

		//***************************************************************

		protected AdvObject mAdvObjectRef;
		protected ISpriteObject mDekoSprite;
		protected ISpriteObject[] mStatusSprite;

		//**********************************************************************
		#region INIT
		//===========================================================
		/// <summary>
		/// inits the game object, stores the layer into mLayer, sets the object to be active
		/// default values are set, initialize sets all variables to an inital value.
		/// all type sprite objects refer to a sprite or animated sprite, which is shown in the film
		/// the i2dtypeobject is the base class for static sprites (no animation), 
		/// which can be activated and deactivated in the level play.
		/// </summary>
		public VisualTypeObjectStatusIconLine(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = AdvType.TypeObjectType.VisualStatusIconLine;

			// A null slot means no sprite is registered with the object manager for that position.
			mStatusSprite = new ISpriteObject[mStatusSpriteCount];
			for (int i = 0; i < mStatusSpriteCount; i++) mStatusSprite[i] = null;
			mAdvObjectRef = null;
			mDekoSprite = null;
		}

		//---------------------------------------------------------------
		/// <summary>
		/// copy constructor, takes all member variables of the refered object
		/// and sets them in this object. it does NOT create a new object, this has
		/// to be done by the caller. 
		/// </summary>
		public VisualTypeObjectStatusIconLine(VisualTypeObjectStatusIconLine _fromobj)
			: base(_fromobj)
		{
			mObjectType = AdvType.TypeObjectType.VisualStatusIconLine;

			// Sprites and the reference are not copied. A copy builds its own icons when it is
			// initialized.
			mStatusSprite = new ISpriteObject[mStatusSpriteCount];
			for (int i = 0; i < mStatusSpriteCount; i++) mStatusSprite[i] = null;
			mAdvObjectRef = null;
			mDekoSprite = null;
		}

		//---------------------------------------------------------------
		/// <summary>
		/// creates a copy object with all attributes set.
		/// alike a copy constructor. but it must be overridden within all
		/// the derived classes to return the correct type of object.
		/// </summary>
		public override ObjectBase CopyMe()
		{
			return (new VisualTypeObjectStatusIconLine(this));
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Initializes and sets variables.
		/// </summary>
		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized == true)
			{
				BLLog.Warning("VisualTypeObjectStatusIconLine.Initialize(): already initialized. ");
				return;
			}

			// Only AdvObject references are accepted. Otherwise this logs an error and stays
			// uninitialized, so Update and Remove do nothing.
			if ((mAdvObjectRef = _referenceobject as AdvObject) == null)
			{
				BLLog.Error("VisualTypeObjectStatusIconLine.Initialize(): _referenceobject is NOT AdvObject. (" + _referenceobject + ")");
				return;
			}

			base.Initialize(_referenceobject, _referencetoken);

			mSupportsAlpha = true;

			// Alpha must be set before the first icons are built, because CreateStatusSprite
			// copies it into each icon colour.
			Alpha = 1f;

			// The flag is set before Update(0) because Update returns early when uninitialized.
			// This call shows the icons at once.
			mInitialized = true;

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
				BLLog.Warning("VisualTypeObjectStatusIconLine.Update(): was not initialized.");
				return;
			}

			base.Update(_frameTime);

			// Each update clears every slot and builds the line again, so icons follow the
			// object's state with a delay of at most one update.
			CreateSpriteLine();
		}

		//---------------------------------------------------------------
		public void CreateSpriteLine()
		{
			// Slots are handed out left to right in the order the checks below run, so reordering
			// the checks reorders the icons.
			int positioncounter = 0;
			for (int i = 0; i < mStatusSpriteCount; i++) ClearStatusSprite(i);


			//----------------------------------
			// npc statuse
			if (mAdvObjectRef is AdvObjectNPC == true)
			{
				AdvObjectNPC npcobj = (AdvObjectNPC)mAdvObjectRef;

				// dialog
				if (npcobj.Dialog_CheckActive() == true)
				{
					// Only one of DialogOld or DialogNew is shown, depending on whether the dialog
					// was seen.
					if (npcobj.Dialog_CheckSeen() == true)
						CreateStatusSprite(positioncounter++, ObjectStatus.DialogOld);
					else
						CreateStatusSprite(positioncounter++, ObjectStatus.DialogNew);
				}

				// quest wart
				if (npcobj.Quest_CheckActive() == true)
				{
					CreateStatusSprite(positioncounter++, ObjectStatus.Quest);
				}

				return;
			}
			//----------------------------------
			// monster statuse
			else if (mAdvObjectRef is AdvObjectMonster == true)
			{
				AdvObjectMonster monsterobj = (AdvObjectMonster)mAdvObjectRef;

				// Sleep
				if (monsterobj.MidenorCombatEffect.CheckEffect(CombatEffect.Sleep) == true)
				{
					CreateStatusSprite(positioncounter++, ObjectStatus.Sleep);
				}

				// The first entry of mActiveGameStates switches the Heal icon.
				if (monsterobj.mActiveGameStates[0])
				{
					CreateStatusSprite(positioncounter++, ObjectStatus.Heal);
				}

				if (monsterobj.ShowDimension == AdvObjectMonster.ShowDimensionType.Show)
				{
					// At most one dimension icon is shown. If no type matches, nothing is added.
					if (monsterobj.mAttackDimensionType == AttackDimensionType.Physical)
					{
						CreateStatusSprite(positioncounter++, ObjectStatus.Physical);
						return;
					}
					else if (monsterobj.mAttackDimensionType == AttackDimensionType.Ray)
					{
						CreateStatusSprite(positioncounter++, ObjectStatus.Ray);
						return;
					}
					else if (monsterobj.mAttackDimensionType == AttackDimensionType.Spectral)
					{
						CreateStatusSprite(positioncounter++, ObjectStatus.Spectral);
						return;
					}
				}

				return;
			}
			//----------------------------------
			// box statuse
			else if (mAdvObjectRef is AdvObjectSearchBox == true)
			{
				AdvObjectSearchBox boxobj = (AdvObjectSearchBox)mAdvObjectRef;

				// suchquest
				if (boxobj.SearchBoxValue.CheckSearchFinished() == true)
				{
					CreateStatusSprite(positioncounter++, ObjectStatus.SearchboxDone);
					return;
				}
			}
			//-----------------------------------
			// door statuse
			else if (mAdvObjectRef is AdvObjectDoor == true)
			{
				// Doors are recognised but get no icon.
				AdvObjectDoor doorobj = (AdvObjectDoor)mAdvObjectRef;
			}
			//---------------------------------------------------------------
			// ROOM
			else if (mAdvObjectRef is AdvObjectRoom == true)
			{
				AdvObjectRoom roomobj = (AdvObjectRoom)mAdvObjectRef;

				// bossfight?
				if (roomobj.BossFightMode == true)
				{
					CreateStatusSprite(positioncounter++, ObjectStatus.BlockedBossfight);
				}
			}
		}

		//---------------------------------------------------------------
		public void CreateStatusSprite(int _position, ObjectStatus _status)
		{
			if ((_position < 0) || (_position >= mStatusSpriteCount))
			{
				BLLog.Warning("VisualTypeObjectStatusIconLine.CreateStatusSprite(): position out of range: " + _position);
				return;
			}

			// The object's own 3D position is used when it has no main visual.
			Position3D<float> refpos = mAdvObjectRef.GetPosition3D();

			// alternativ
			VisualTypeObject visob = mAdvObjectRef.GetMainVisual();
			if (visob != null)
			{
				refpos = new Position3D<float>(visob.GetPosition());
			}

			mStatusSprite[_position] = GfxFactory.Instance.CreateSpriteObject();
			// statusicons are in the foreground
			if ((visob == null) || ((visob is VisualTypeObjectSprite) == false))
			{
				// Without a sprite main visual, icons go on the Statistic layer.
				mStatusSprite[_position].Layer = GameLayer.Statistic;
			}
			else
			{
				// One layer above the main sprite, so the icon draws in front of the object it
				// marks.
				mStatusSprite[_position].Layer = ((((VisualTypeObjectSprite)visob).Sprite).Layer + 1);
			}
			mStatusSprite[_position].Reference = base.ReferenceObject.Token;
			mStatusSprite[_position].SetSprite(VisualContext.ResMan.GetBitmap2D(AdvSystem.AdvSysMgr.SysData.GetStatusIconGfxToken(_status)));
			// Alpha is read when the icon is built. Because icons are rebuilt every update, alpha
			// changes show on the next update.
			mStatusSprite[_position].Color = new ColorHDR(1, 1, 1, Alpha);

			Position3D<float> extends = mAdvObjectRef.GetExtends();


			// special handling for rooms
			if (mAdvObjectRef is AdvObjectRoom == true)
			{
				// Room icons are fixed on screen in a row starting at (32, 32). With 24 px icons,
				// slots 0, 1 and 2 sit at x = 32, 58 and 84.
				mStatusSprite[_position].X = (32 + _position * (mStatusSprite[_position].Width + mStatusSpriteXOffset));
				mStatusSprite[_position].Y = 32;

				VisualContext.ObjMgr.Add(mStatusSprite[_position]);
				return;
			}


			// set position at lower right corner
			mStatusSprite[_position].X = (_position * (mStatusSprite[_position].Width + mStatusSpriteXOffset) + (refpos.X + extends.X - (extends.X / 100) * 20 - mStatusSprite[_position].Width / 2));
			// The icon is centred 20% in from the object's lower right corner. With refpos (100,
			// 200), extends (50, 80) and a 16x16 icon: X = 100+50-10-8 = 132, and slot 1 adds 18
			// for 150. Y = 200+80-16-8 = 256, truncated to int.
			mStatusSprite[_position].Y = (int)(refpos.Y + extends.Y - (extends.Y / 100) * 20 - mStatusSprite[_position].Height / 2);

			VisualContext.ObjMgr.Add(mStatusSprite[_position]);
		}

		//---------------------------------------------------------------
		public void ClearStatusSprite(int _position)
		{
			if ((_position < 0) || (_position >= mStatusSpriteCount))
			{
				BLLog.Warning("ClearStatusSprite.CreateStatusSprite(): position out of range: " + _position);
				return;
			}

			// Clearing an empty slot does nothing, so clearing all slots on every update is
			// harmless.
			if (mStatusSprite[_position] == null)
				return;

			VisualContext.ObjMgr.Remove(mStatusSprite[_position]);
			mStatusSprite[_position] = null;
		}

		// -----------------------------------------------------------------
		/// <summary>
		/// Sets the isometric position in the coordinate system 
		/// (not pixelposition on the map) of the object 
		///  on the world map. 
		/// </summary>
		public void SetPos(int _xpos, int _ypos, int _zpos)
		{
		}

		// ---------------------------------------------------------------
		/// <summary>
		/// Removes the status sprites.
		/// </summary>
		public override void Remove()
		{
			if (mInitialized == false)
			{
				BLLog.Warning("VisualTypeObjectStatusIconLine.Remove(): was not initialized.");
				return;
			}

			// Sprites are taken out of the object manager before base removal and before the flag
			// drops, so none is left registered.
			for (int i = 0; i < mStatusSpriteCount; i++) ClearStatusSprite(i);

			base.Remove();
			mInitialized = false;
		}

		#endregion

		//***********************************************************************
		#region DATAOBJECT

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectStatusIconLineData myobjectdata = new VisualTypeObjectStatusIconLineData();
			WriteDataObject(_advsyscontext, myobjectdata);
			return myobjectdata;
		}

		/// <summary>
		/// No extra fields are stored: icons are derived from live object state on every update.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.WriteDataObject(_advsyscontext, _objdata);
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.RelocateFromDataObject(_advsyscontext, _objdata);
		}

		#endregion
	}

	//***************************************************************
	#region DATAOBJECT

	//=============================================================
	[Serializable]
	public class VisualTypeObjectStatusIconLineData : VisualTypeObjectData
	{
		public VisualTypeObjectStatusIconLineData()
			: base()
		{
			mObjectType = AdvType.TypeObjectType.VisualStatusIconLine;
		}

		public VisualTypeObjectStatusIconLineData(string _token, bool _active, int _timeinterval, string _gfxtoken)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = AdvType.TypeObjectType.VisualStatusIconLine;
		}

		//---------------------------------------------------------------
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;

			return (mgr.CreateNewVisualTypeObject(AdvType.TypeObjectType.VisualStatusIconLine));
		}
	}

	#endregion
	//***************************************************************
}
