/*
 * Shows an AdvObjectLiving as a sprite. Initialize builds the sprite from the gfx token, asks the
 * world's ScreenPlacer for a spot, copies that spot back into the living object and registers the
 * sprite with the visual object manager. Remove undoes these steps, and the Sprite base adds the
 * fade-in after panning. Both methods guard against repeated calls through mInitialized.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.libfunc;
using Phase.NET.Modules;
using ObneZa.FxSystem;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectLiving : VisualTypeObjectSprite
    {
        /// <summary>
        /// Typed view of the reference object, set by Initialize; a copy starts with it null until
        /// that copy is initialized itself.
        /// </summary>
        protected AdvObjectLiving mLivingRef;

        public VisualTypeObjectLiving(VisualManagerContext _visualcontext, AdvSys.AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualLiving;
            mLivingRef = null;
            mSprite = null;
        }

        public VisualTypeObjectLiving(VisualTypeObjectLiving _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualLiving;
            mLivingRef = null;
            mSprite = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectLiving(this);
        }
        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectLiving.Initialize(): already initialized. ");
                return;
            }

            // The as-cast assigns mLivingRef before the null test, so a wrong reference type
            // leaves mLivingRef null and the visual uninitialized.
            if ((mLivingRef = _referenceobject as AdvObjectLiving) == null)
            {
                BLLog.Error("VisualTypeObjectLiving.Initialize(): _referenceobject is NOT AdvObjectLiving. (" + _referenceobject + ")");
                return;
            }

            // Runs the sprite base setup, which stores the reference object, subscribes to the
            // panning event and sets mInitialized, so that flag is already true while the sprite
            // below is built.
            base.Initialize(_referenceobject, _referencetoken);

            mSprite = GfxFactory.Instance.CreateSpriteObject();
            mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
            Position2D<float> placePosition = new Position2D<float>();

            //** place object on view
            ScreenPlacer placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
            // The placer picks a spot from the living object and the sprite's size; AddGameObject
            // records the sprite's area for this object, and Remove releases it with
            // RemoveGameObject.
            placePosition = placer.CalculatePosition(mLivingRef, mSprite.Area.Size);
            mSprite.Position = placePosition;
            placer.AddGameObject(mLivingRef, mSprite.Area);

            // Syncs the game-side position to the placed sprite, with z fixed at 0.
            mLivingRef.SetPosition((float)mSprite.X, (float)mSprite.Y, 0);

            mSprite.Layer = (ReferenceObject as AdvObject).GetTackerLayer(GameLayer.Layer700Player);
            mSprite.Reference = _referencetoken;

            VisualContext.ObjMgr.Add(mSprite);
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
                BLLog.Warning("VisualTypeObjectLiving.Remove(): was not initialized.");
                return;
            }

            // Releases the placed area and the sprite before base.Remove runs, so the sprite base
            // finds mSprite null and skips a second ObjMgr removal but still unsubscribes from
            // panning.
            ScreenPlacer placer = TypeMgrRef.AdvWorldRef.ItemPlacer;
            placer.RemoveGameObject(mLivingRef);

            VisualContext.ObjMgr.Remove(mSprite);
            mSprite = null;
            
            base.Remove();
            mInitialized = false;
        }

        #region --- data- obj opeartions ---
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectLivingData retvalue = new VisualTypeObjectLivingData();
            this.WriteDataObject(_advsyscontext, retvalue);
            return retvalue;
        }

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
}
