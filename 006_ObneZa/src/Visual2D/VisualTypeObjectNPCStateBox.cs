/*
 * Draws a life bar above an NPC or other living object. Initialize creates a drawable bitmap the
 * size of the frame graphic and shows it through a sprite on the Hud_1 layer. Update keeps the
 * sprite centred 32 units above the object's main visual. RenderGfx redraws the frame and a bar
 * for the current life percentage into the bitmap on every call. Remove disposes the bitmap and
 * drops the sprite. Save data carries the bar rectangle and a third bar colour.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;


namespace ObneZa.Visual2D
{
    public class VisualTypeObjectNPCStateBox : VisualTypeObject
    {
        public Rectangle2D<float> mRectangleBalken;
        /// <summary>
        /// The third colour handed to the bar diagram; it starts black and is saved and restored
        /// with the data object.
        /// </summary>
        protected ColorHDR mRarecolor;
        protected IBitmap2D mFrameBitmap;
        protected IDrawableBitmap2D mFinalBitmap;
        protected ISpriteObject mFinalSprite;
        protected AdvObjectLiving mObjectRef;

        public VisualTypeObjectNPCStateBox(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualNPCStateBox;            

            mRarecolor = ColorHDR.Black;
            mFinalSprite = null;
            mFrameBitmap = null;
            mFinalBitmap = null;
            mObjectRef = null;
            mRectangleBalken = new Rectangle2D<float>();
        }

        public VisualTypeObjectNPCStateBox(VisualTypeObjectNPCStateBox _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualNPCStateBox;
            // Only configuration is copied; the sprite, bitmaps and referenced object stay null
            // until this copy is initialized.
            mRarecolor = _obj.mRarecolor;
            mRectangleBalken = new Rectangle2D<float>(_obj.mRectangleBalken);

            mFinalSprite = null;
            mFinalBitmap = null;
            mFrameBitmap = null;
            mObjectRef = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectNPCStateBox(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {                      
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectNPCStateBox.Initialize(): already initialized. ");
                return;
            }

            // Only living objects have the LifeValue that RenderGfx draws, so other references are
            // rejected and the visual stays uninitialized.
            mObjectRef = _refobj as AdvObjectLiving;
            if (mObjectRef == null)
            {
                BLLog.Error("VisualTypeObjectNPCStateBox.Initialize(): _referenceobject is NOT AdvObjectLiving. (" + _refobj + ")");
                return;
            }

            // Set before base.Initialize, so alpha support is already on while the base sets
            // itself up; RenderGfx later applies Alpha to the sprite colour.
            mSupportsAlpha = true;

            base.Initialize(_refobj, _referencetoken);


            mFrameBitmap = VisualContext.ResMan.GetBitmap2D(mGfxToken);
            mFinalSprite = GfxFactory.Instance.CreateSpriteObject();
            // The target bitmap has the frame's size, so the frame can be drawn over it one to one
            // on each render.
            mFinalBitmap = VisualContext.GfxSys.CreateDrawableBitmap(
                (int)mFrameBitmap.Width,
                (int)mFrameBitmap.Height);

            mFinalSprite.SetSprite(mFinalBitmap);

            // The starting position is the object's room position raised by 32; Update replaces it
            // with a position centred over the main visual.
            mFinalSprite.Position = new Position2D<float>(mObjectRef.RoomPos.Pos.X, mObjectRef.RoomPos.Pos.Y - 32f);
            mFinalSprite.Reference = _referencetoken;
            mFinalSprite.Layer = GameLayer.Hud_1;
            VisualContext.ObjMgr.Add(mFinalSprite);

            Update(0);
            mInitialized = true;
        }

        public override void Update(double _frameTime)
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectNPCStateBox.Update(): was not initialized.");
                return;
            }

            // The position is only updated while the object has a main visual; otherwise the
            // sprite keeps its last position.
            VisualTypeObject _visual = mObjectRef.GetMainVisual();
            if (_visual != null)
            {
                Position2D<float> _pos = new Position2D<float>(_visual.GetPosition());
                Position3D<float> _visualpos = _visual.GetPosition();
                // Centres the box over the visual. Example: visual at x = 100 with extent width 64
                // and a bitmap width of 40 gives 100 + 32 - 20 = 112.
                _pos.X = _visualpos.X + (_visual.GetExtends().X / 2) - mFinalBitmap.Width / 2;
                // _pos already holds the visual's Y from the copy above; the box sits 32 units
                // higher.
                _pos.Y -= 32f;
                mFinalSprite.Position = _pos;
            }
        }

        public override void RenderGfx()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectNPCStateBox.RenderGfx(): was not initialized.");
                return;
            }

            base.RenderGfx();
            // The bitmap is cleared and fully redrawn each frame, so nothing from the previous
            // life value remains.
            mFinalBitmap.Clear();
            mFinalBitmap.DrawSprite(mFrameBitmap, mFrameBitmap.Area,
                mFrameBitmap.Area, ColorHDR.White);
                       

            BalkenDiagramm _diag = new BalkenDiagramm(mFinalBitmap);
            // The bar is inset by 1 pixel on each side of the frame. A 50 x 8 frame, for example,
            // gives a 48 x 6 bar at (1, 1). The life percentage is truncated to an int against a
            // maximum of 100, so 67.9 % draws as 67.
            _diag.InitBalkenDiagramm(
                1, 1, 
                (int)mFinalBitmap.Width - 2,
                (int)mFinalBitmap.Height - 2,
                (int)mObjectRef.LifeValue.PercentageFull(), 100);
            _diag.SetColors(ColorHDR.Green, ColorHDR.DarkRed, mRarecolor);
            _diag.SetBorderSize(0);
            _diag.Draw();
                      

            // Keeps the sprite's current colour but replaces its alpha with the visual's Alpha
            // value.
            mFinalSprite.Color = new ColorHDR(mFinalSprite.Color, Alpha);
        }


        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectNPCStateBox.Remove(): was not initialized.");
                return;
            }

            // The drawable bitmap belongs to this visual and is disposed here; the frame bitmap
            // comes from the resource manager and is only referenced.
            mFinalBitmap.Dispose();
            mFinalBitmap = null;
            VisualContext.ObjMgr.Remove(mFinalSprite);
            mFinalSprite = null;
            mInitialized = false;
        }


        /* -------------------------------------------------------- Visual Object Data Functionality */
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualData.Visual2D.VisualTypeObjectDataNPCStateBox _data = new ObneZa.VisualData.Visual2D.VisualTypeObjectDataNPCStateBox();
            WriteDataObject(_advsyscontext, _data);
            return _data;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.WriteDataObject(_advsyscontext, _objdata);

            // Save and restore accept only the NPC state box data type; any other type throws,
            // after the base has already handled its part.
            if (!(_objdata is VisualData.Visual2D.VisualTypeObjectDataNPCStateBox))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualData.Visual2D.VisualTypeObjectDataNPCStateBox _data = (VisualData.Visual2D.VisualTypeObjectDataNPCStateBox)_objdata;

            // A new rectangle is built from the current one, so the data object and the visual do
            // not share one instance.
            _data.mRectangleBalken = new Rectangle2D<float>(mRectangleBalken);
            _data.mRarecolor = mRarecolor;
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);

            if (!(_objdata is VisualData.Visual2D.VisualTypeObjectDataNPCStateBox))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualData.Visual2D.VisualTypeObjectDataNPCStateBox _data = (VisualData.Visual2D.VisualTypeObjectDataNPCStateBox)_objdata;

            this.mRectangleBalken = new Rectangle2D<float>(_data.mRectangleBalken);
            mRarecolor = _data.mRarecolor;
        }
    }
}
