/*
 * Keeps a HUD state box with two bar values, a frame bitmap and one sprite. The constructor sets
 * the token and arrays, Initialize loads the frame bitmap by that token and registers a sprite
 * with the object manager, Update stores values, and Remove takes the sprite off the manager.
 * Copies carry the values but no graphics, so each instance needs its own Initialize before Remove
 * does anything but warn.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.libfunc;



namespace ObneZa.Visual
{
    // *************************************************************
    public class VisualTypeObjectFigurStateBoxExtended : VisualTypeObject
    // *************************************************************
    {
        /// <summary>
        /// Two entries: index 0 holds the life value and index 1 the experience value passed to
        /// Update, stored as given without scaling.
        /// </summary>
        private int[] mBarValuesPercent;
        public string mGfxBoxFrameToken;
        public Rectangle2D<int>[] mRectangleBalken;

        protected IBitmap2D mFrameBitmap;
        protected IBitmap2D mFinalBitmap;
        protected ISpriteObject mFinalSprite;


        /// <summary>
        /// First and Second match indices 0 and 1 of the two-entry arrays, and Max equals their
        /// length of 2.
        /// </summary>
        public enum StateBoxValueAccess
        {
            First = 0,
            Second = 1,
            Max = 2
        }

        public VisualTypeObjectFigurStateBoxExtended(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurStateBoxExtended;
            mGfxBoxFrameToken = "not-set";
            mFinalSprite = null;
            mFrameBitmap = null;
            mFinalBitmap = null;
            mRectangleBalken = new Rectangle2D<int>[2];
            mBarValuesPercent = new int[2];
        }

        /// <summary>
        /// Cloning both arrays lets the copy's values change apart from the source, while sprite
        /// and bitmaps stay null until the copy is initialized.
        /// </summary>
        public VisualTypeObjectFigurStateBoxExtended(VisualTypeObjectFigurStateBoxExtended _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurStateBoxExtended;
            mGfxBoxFrameToken = _obj.mGfxBoxFrameToken;
            mBarValuesPercent = (int[])_obj.mBarValuesPercent.Clone();
            mRectangleBalken = (Rectangle2D<int>[])_obj.mRectangleBalken.Clone();

            mFinalSprite = null;
            mFinalBitmap = null;
            mFrameBitmap = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurStateBoxExtended(this);
        }

        public void Initialize(string _referencetoken)
        {
            mInitialized = true;

            // The frame bitmap is looked up by mGfxBoxFrameToken, so that token must be set before
            // Initialize runs.
            mFrameBitmap = VisualContext.ResMan.GetBitmap2D(this.mGfxBoxFrameToken);
            mFinalBitmap = null;
            mFinalSprite = GfxFactory.Instance.CreateSpriteObject();

            mFinalSprite.X = 10;
            mFinalSprite.Y = 10;
            mFinalSprite.Layer = GameLayer.Hud_1;
            // Registering the sprite here is what Remove later undoes through the same manager.
            VisualContext.ObjMgr.Add(mFinalSprite);
            mFinalSprite.Reference = _referencetoken;
        }


        public void Update(int _lifevalue, int _explevel, int _expvalue, int _expmaxthislevel, int _ammunition)
        {
            mBarValuesPercent[0] = _lifevalue;
            mBarValuesPercent[1] = _expvalue;                     
        }
        
        public override void Remove()
        {
            // A box that was never initialized, or was already removed, has no registered sprite,
            // so Remove only logs a warning and returns.
            if(!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurStateBoxExtended.Remove(): was not initialized.");
                return;
            }

            VisualContext.ObjMgr.Remove(mFinalSprite);
            mFinalSprite = null;
            mInitialized = false;
        }

    }
}
