/*
 * Screen sprite for a search box object. Initialize binds it to an AdvObjectSearchBox, loads its
 * bitmap and lets the world's ItemPlacer choose the sprite position. It then writes that position
 * back to the game object and adds the sprite to the visual object manager. Remove undoes this:
 * sprite out of the manager, object out of the placer, then base removal, after which Initialize
 * can run again. Saving adds nothing to the base visual data, and the data class recreates the
 * visual through the TypeObjectManager.
 */
using System;
using System.Collections.Generic;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using Phase.NET.Modules;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.libfunc;
using ObneZa.FxSystem;

namespace ObneZa.Visual2D
{
	public class VisualTypeObjectSearchBox : VisualTypeObjectSprite
	{
		protected AdvObjectSearchBox mObjectRef;

		/// <summary>
		/// Sprite and object reference stay null until Initialize.
		/// </summary>
		public VisualTypeObjectSearchBox( VisualManagerContext _visualcontext, AdvObjectManager _objmgrref ) : base( _visualcontext, _objmgrref) 
		{
           mObjectType = TypeObjectType.VisualSearchBox;
           mObjectRef = null;
		   mSprite = null;
			
        }

        /// <summary>
        /// The copy shares neither sprite nor bound object, so it must be initialised on its own.
        /// </summary>
        public VisualTypeObjectSearchBox(VisualTypeObjectSearchBox _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualSearchBox;
            mObjectRef = null;
        	mSprite = null;
        }

        override public ObjectBase CopyMe()
        {
            return new VisualTypeObjectSearchBox(this);
        }

        /// <summary>
        /// A second call only warns. A reference of the wrong type logs an error and returns before
        /// the base is initialised, leaving mInitialized false.
        /// </summary>
        override public void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSearchBox.Initialize(): already initialized. ");
                return;
            }

            if ((mObjectRef = _referenceobject as AdvObjectSearchBox) == null)
            {
                BLLog.Error("VisualTypeObjectSearchBox.Initialize(): _referenceobject is NOT AdvObjectSearchBox. (" + _referenceobject + ")");
                return;
            }

            base.Initialize(_referenceobject, _referencetoken);

            // Load sprites for display

			mSprite = GfxFactory.Instance.CreateSpriteObject();

			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
			
			Position2D<float> workpos;
            workpos = new Position2D<float>();
           
			ScreenPlacer workscreenplacer = TypeMgrRef.AdvWorldRef.ItemPlacer;

			// The bitmap must be set first because the sprite's area size feeds the placer; the
			// area is registered after the sprite takes the calculated position.
			workpos = workscreenplacer.CalculatePosition( mObjectRef, mSprite.Area.Size);

			mSprite.Position = workpos;
			
			workscreenplacer.AddGameObject(mObjectRef, mSprite.Area);
			
			// The game object adopts the sprite's screen coordinates with z 0, so its stored
			// position matches what is drawn.
			mObjectRef.SetPosition(mSprite.X, mSprite.Y, 0);
			mSprite.Layer = (ReferenceObject as AdvObject).GetTackerLayer( GameLayer.TackerItemSymbols);
			// The same reference field that ActivateCollision later overwrites.
			mSprite.Reference = _referencetoken;

			VisualContext.ObjMgr.Add(mSprite);
			
			Update(0);
			mInitialized = true;
        }

        override public void Update(double _frameTime)
        {
            base.Update(_frameTime);
            
			
        }

		/// <summary>
		/// The sprite is removed from the manager before mSprite is nulled. Clearing mInitialized
		/// last lets Initialize run again.
		/// </summary>
		override public void Remove()
		{
			VisualContext.ObjMgr.Remove ( mSprite );
			mSprite = null;
			
			ScreenPlacer workscreenplacer = TypeMgrRef.AdvWorldRef.ItemPlacer;

			workscreenplacer.RemoveGameObject(mObjectRef);
			
			base.Remove();
			mInitialized = false;
		}

		/// <summary>
		/// Requires an initialised visual, since mSprite is null before Initialize and after
		/// Remove.
		/// </summary>
		public void ActivateCollision( string _referencetoken)
		{
			mSprite.Reference = _referencetoken;

		}
		/// <summary>
		/// Matches by type only: any AdvObjectSearchBox counts, not just the one this visual is
		/// bound to.
		/// </summary>
		public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
		{
			if ( _obj is AdvObjectSearchBox )
			{
				 return true;
			}
			else
			{
				return false;
			}
		}

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectSearchBoxData data = new VisualTypeObjectSearchBoxData();

            WriteDataObject(_advsyscontext, data);

            return data;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
			base.WriteDataObject ( _advsyscontext, _objdata);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);

        }


	}

	[Serializable]
	public class VisualTypeObjectSearchBoxData : VisualTypeObjectData
	{
        public VisualTypeObjectSearchBoxData()
        {
            mObjectType = TypeObjectType.VisualSearchBox;
        }

        public VisualTypeObjectSearchBoxData(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token,  _active, _timeinterval,  _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualSearchBox;
        }

        /// <summary>
        /// The cast requires _mObjectMgrReference to be a TypeObjectManager; the visual returned is
        /// new and not yet initialised.
        /// </summary>
        override public ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager tom = (_mObjectMgrReference as TypeObjectManager);
            VisualTypeObject tempvto = tom.CreateNewVisualTypeObject(TypeObjectType.VisualSearchBox);
            return tempvto;
		}
	}
}
