/*
 * Wraps one 2D bitmap resource that is loaded on demand through the resource manager's graphics
 * system. GetBitmap2D calls Load each time, and Load creates the bitmap only while none is held.
 * UnLoad disposes the bitmap and clears the reference, so the next Load builds it again.
 */
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using BraroVel;

namespace ObneZa.res
{
    public class ResourceRuntimeObjectBitmap2D : ResourceRuntimeObject
    {
        private IBitmap2D mGfxBitMap2D;

        // --------------------------------------------------------------------------------
        public ResourceRuntimeObjectBitmap2D(string _token, string _filename)
            :base(_token, _filename)
        {
            mResourceType = ResourceType.Bitmap2D;
            mGfxBitMap2D = null;
        }
        // --------------------------------------------------------------------------------
        public IBitmap2D GetBitmap2D(ResourceManager _resmgr)
        {
            Load(_resmgr);
            return mGfxBitMap2D;
        }

        // --------------------------------------------------------------------------------
        public override void Load(ResourceManager _resmgr)
        {
            // If a bitmap is already held, Load does nothing.
            if (mGfxBitMap2D != null)
            {
                return;
            }

            // laden...
            mGfxBitMap2D = _resmgr.GfxSys.CreateBitmap(_resmgr.ModifyPath(mFilename));

            // A failed creation only logs a warning and leaves Loaded as it was, so GetBitmap2D
            // then returns null and the next call tries to load again.
            if (mGfxBitMap2D == null)
            {
                Phase.NET.Base.BLLog.Warning("ResourceRuntimeObjectBitmap2D.Load: Could not create Bitmap2D. Filename: <" + mFilename + ">");
                return;
            }

            Loaded = true;
        }
        // --------------------------------------------------------------------------------
        public override void UnLoad(ResourceManager _resmgr)
        {
            if (mGfxBitMap2D == null)
            {
                return;
            }

            mGfxBitMap2D.Dispose();
            mGfxBitMap2D = null;
        }
    }
}
