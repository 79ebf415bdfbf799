/*
 * Shows an item that lies on the ground as a sprite. Initialize accepts only AdvObjectItem
 * references whose place is Onground. It asks the world's item ScreenPlacer for a screen position
 * fitting the sprite size, registers the sprite area with the placer, and copies the resulting
 * position back into the item. Remove undoes each of these steps in turn. Save and restore add no
 * fields beyond the base visual data.
 */
using System.Collections.Generic;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.libfunc;
using ObneZa.VisualData.Visual2D;


namespace ObneZa.Visual2D
{
    // ***********************************************************
    public class VisualTypeObjectItem : VisualTypeObjectSprite
    // ***********************************************************
    {
        // ---------------------------------------------------------
        protected AdvObjectItem mItemRef;
        // ---------------------------------------------------------

        public VisualTypeObjectItem(VisualManagerContext _visualcontext, ObneZa.AdvSys.AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            // No item or sprite exists until Initialize runs; the copy constructor below resets
            // the same way, so copies never share a sprite.
            mObjectType = TypeObjectType.VisualItem;
            mItemRef = null;
            mSprite = null;
        }

        public VisualTypeObjectItem(VisualTypeObjectItem _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualItem;
            mItemRef = null;
            mSprite = null;
        }


        // ------------------------------------------------------------------------
        public override ObneZa.AdvSys.ObjectBase CopyMe()
        // ------------------------------------------------------------------------
        {
            return new VisualTypeObjectItem(this);
        }
        // ---------------------------------------------------------



        // ------------------------------------------------------------------------
        public override void Initialize(AdvSys.ObjectBase _referenceobject, string _referencetoken)
        // ------------------------------------------------------------------------
        {            
            // Calling Initialize twice would add a second sprite and register the item with the
            // placer twice, so repeat calls only log a warning.
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectItem.Initialize(): already initialized. ");
                return;
            }


            mItemRef = _referenceobject as AdvObjectItem;
            if (mItemRef == null)
            {
                BLLog.Error("VisualTypeObjectItem.Initialize(): _referenceobject is NOT AdvObjectItem. (" + _referenceobject + ")");
                return;
            }

            // Items that are not on the ground get no sprite. mItemRef is cleared and mInitialized
            // stays false, so a later Remove only warns.
            if (mItemRef.mOngroundStatus.mActualPlaceValue != OnGroundBehavior.ActualPlace.Onground)
            {
                mItemRef = null;
                return;
            }

            // The base is initialized only after both checks pass, so rejected references leave
            // the base untouched.
            base.Initialize(_referenceobject, _referencetoken);


            mSprite = GfxFactory.Instance.CreateSpriteObject();
            mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));

            Position2D<float> _itempos = new Position2D<float>();
            {
                // The order matters: the position is computed from the sprite size, the sprite is
                // moved there, its area is registered so later items avoid it, and the item's own
                // position follows the sprite with z = 0.
                ScreenPlacer _placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
                _itempos = _placer.CalculatePosition(mItemRef, mSprite.Area.Size);
                mSprite.Position = _itempos;
                _placer.AddGameObject(mItemRef, mSprite.Area);
                mItemRef.SetPosition(mSprite.X, mSprite.Y, 0);
            }

            // The layer comes from the referenced object's tracker layer, with Tt_3 passed as the
            // base layer.
            mSprite.Layer = (ReferenceObject as AdvObject).GetTackerLayer(GameLayer.Tt_3);
            mSprite.Reference = _referencetoken;

            VisualContext.ObjMgr.Add(mSprite);
            Update(0);
            // Set last, so any failure above leaves the visual counting as uninitialized.
            mInitialized = true;
        }


        // ------------------------------------------------------------------------
        public override void Update(double _frameTime)
        // ------------------------------------------------------------------------
        {
            base.Update(_frameTime);
        }




        // ------------------------------------------------------------------------
        public override void Remove()
        // ------------------------------------------------------------------------
        {
            if(!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectItem.Remove(): was not initialized.");
                return;
            }


            // The item leaves the placer before its sprite is dropped, so its screen area is freed
            // for other items.
            ScreenPlacer _placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
            _placer.RemoveGameObject(mItemRef);
            VisualContext.ObjMgr.Remove(mSprite);
            mSprite = null;
            base.Remove();
            mInitialized = false;
        }

        // ************************************************************ 
        public override void ToggleHighlight(bool _onoff)
        // ************************************************************ 
        {
            // Highlighting tints the sprite white at alpha 128 (about half opacity); switching it
            // off restores plain white. Both branches need mSprite, which exists only after a
            // successful Initialize.
            if (_onoff)
            {
                mSprite.Color = ColorHDR.FromBytes(255, 255, 255, 128);
            }
            else
            {
                mSprite.Color = ColorHDR.White;
            }
        }

        // ************************************************************ 
        public override bool CheckIfThisIsTheMainVisual(AdvObjects.AdvObject _obj)
        // ************************************************************ 
        {
            // Any item object counts as one whose main visual is this type; all other objects do
            // not.
            if (_obj.IsItem())
            {
                return true;
            }
            return false;
        }

        // ************************************************************
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        // ************************************************************
        {
            VisualTypeObjectItemData _data = new VisualTypeObjectItemData();
            WriteDataObject(_advsyscontext, _data);
            return _data;
        }

        // ************************************************************
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        // ************************************************************
        {
            // Adds nothing to the base data; an item visual saves and restores only the base
            // fields.
            base.WriteDataObject(_advsyscontext, _objdata);
        }

        // ************************************************************
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        // ************************************************************
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);
        }
    }
}
