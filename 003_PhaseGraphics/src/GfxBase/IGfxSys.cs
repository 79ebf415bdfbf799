using Phase.NET.Modules;

namespace Phase.NET.GfxBase
{
    /// <summary>
    /// Base for a graphics system: the screen and the bitmaps drawn on it.
    /// </summary>
    public abstract class IGfxSys
    {
        /// <summary>
        /// IScreen derives from IDrawableBitmap2D, so the screen is drawn on through the same calls
        /// as any drawable bitmap.
        /// </summary>
        public abstract IScreen Screen { get; }

        public abstract Rectangle2D<float> ScreenOffsets { get; }

        public abstract void SwitchFullScreen( bool _fullScreen, bool _scaling );

        public abstract IBitmap2D CreateBitmap( string _filename );

        public abstract IDrawableBitmap2D CreateDrawableBitmap( int _width, int _height );

        public abstract void ScreenShot( string _targetFile );
    }
}
