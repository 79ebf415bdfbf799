/*
 * Bitmap font resource that is loaded on first use. GetBitmapFont calls Load, which creates the
 * font through the graphics factory only while the field is null. Load then reads the font file
 * from the path the resource manager makes from the file name, loads the font's bitmaps from the
 * font path and marks the resource as loaded. Later calls return the same font. UnLoad disposes
 * the font and clears the field, so the next Load builds it again.
 */
namespace ObneZa.res
{
    using Phase.NET.GfxBase;
    using System;
    using System.Runtime.CompilerServices;

    public class ResourceRuntimeObjectBitmapFont : ResourceRuntimeObject
    {
        private IBitmapFont mGfxBitMapFont;

        public ResourceRuntimeObjectBitmapFont(string _token, string _filename) : base(_token, _filename)
        {
            this.mResourceType = ObneZa.res.ResourceType.BitmapFont;
            this.mGfxBitMapFont = null;
        }

        public IBitmapFont GetBitmapFont(ResourceManager _resmgr)
        {
            this.Load(_resmgr);
            return this.mGfxBitMapFont;
        }

        public override void Load(ResourceManager _resmgr)
        {
            if (this.mGfxBitMapFont == null)
            {
                this.mGfxBitMapFont = GfxFactory.Instance.CreateBitmapFont(_resmgr.GfxSys);
                this.mGfxBitMapFont.LoadFont(_resmgr.ModifyPath(this.mFilename));
                this.mGfxBitMapFont.LoadBitmaps(_resmgr.GetFontPath());
                this.Loaded = true;
            }
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
            if (this.mGfxBitMapFont != null)
            {
                ((IDisposable) this.mGfxBitMapFont).Dispose();
                this.mGfxBitMapFont = null;
            }
        }
    }
}
