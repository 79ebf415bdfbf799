/*
 * Shows a door of the adventure world as a sprite. Initialize keeps the AdvObjectDoor and creates
 * the sprite from the bitmap for the graphics token. It lets the world's item placer work out
 * where a sprite of that size goes, writes that position to the sprite and back into the door
 * object, and puts the sprite on the reference object's game props layer. It then registers the
 * sprite with the visual object manager. Remove unregisters the sprite before it calls the base
 * Remove. ToggleHighlight changes the sprite's tint, and saving and loading use only the base
 * data.
 */
namespace ObneZa.Visual2D
{
    using Phase.NET.Base;
    using Phase.NET.GfxBase;
    using Phase.NET.Modules;
    using System.Runtime.CompilerServices;
    using ObneZa;
    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;
    using ObneZa.Visual;
    using ObneZa.libfunc;

    public class VisualTypeObjectDoor : VisualTypeObjectSprite
    {
        protected AdvObjectDoor mDoorRef;

        public VisualTypeObjectDoor(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualDoor;
            // Set in both constructors, so an object made by CopyMe keeps this flag as well.
            base.mNeedRefreshAlways = true;
        }

        public VisualTypeObjectDoor(VisualTypeObjectDoor _fromobj)
            : base(_fromobj)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualDoor;
            base.mNeedRefreshAlways = true;
        }

        public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
        {
            // Only door objects get this visual as their main visual.
            return (_obj is AdvObjectDoor);
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectDoor(this);
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectDataDoor dataObject = new VisualTypeObjectDataDoor();
            this.WriteDataObject(_advsyscontext, dataObject);
            return dataObject;
        }

        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectDoor.Initialize(): already initialized. ", new object[0]);
            }
            else
            {
                // The reference must be an AdvObjectDoor, because mDoorRef is used below for
                // placement and for SetPosition.
                this.mDoorRef = _referenceobject as AdvObjectDoor;
                base.Initialize(_referenceobject, _referencetoken);
                Position2D<float> pos = new Position2D<float>();
                ScreenPlacer objectPlacer = base.TypeMgrRef.AdvWorldRef.ItemPlacer;
                this.mSprite = GfxFactory.Instance.CreateSpriteObject();
                this.mSprite.SetSprite(base.VisualContext.ResMan.GetBitmap2D(this.mGfxToken));
                // The position depends on the sprite's area size, so the bitmap has to be set
                // before this call.
                pos = objectPlacer.CalculatePosition(this.mDoorRef, this.mSprite.Area.Size);
                this.mSprite.Position = pos;
                // The door object gets the same X and Y with a Z of zero, so its position matches
                // the drawn sprite.
                this.mDoorRef.SetPosition(pos.X, pos.Y, 0f);
                this.mSprite.Layer = (base.ReferenceObject as AdvObject).GetTackerLayer(GameLayer.GameProps);
                this.mSprite.Reference = _referencetoken;
                base.VisualContext.ObjMgr.Add(this.mSprite);
                // One update with zero frame time runs before the object counts as initialized.
                this.Update(0.0);
                this.mInitialized = true;
            }
        }

        public override void Remove()
        {
            if (!this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectDoor.Remove(): was not initialized.", new object[0]);
            }
            else
            {
                // The sprite is unregistered and dropped before the base Remove runs.
                base.VisualContext.ObjMgr.Remove(this.mSprite);
                this.mSprite = null;
                base.Remove();
                this.mInitialized = false;
            }
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);
        }

        public override void ToggleHighlight(bool _onoff)
        {
            if (_onoff)
            {
                // The highlight keeps three bytes at 0xff and sets the last byte to 0x80;
                // switching off goes back to plain white.
                this.mSprite.Color = ColorHDR.FromBytes(0xff, 0xff, 0xff, 0x80);
            }
            else
            {
                this.mSprite.Color = ColorHDR.White;
            }
        }

        public override void Update(double _frameTime)
        {
            base.Update(_frameTime);
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.WriteDataObject(_advsyscontext, _objdata);
        }
    }
}
