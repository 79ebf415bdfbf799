/*
 * Holds a graphics system, a target bitmap and a current foreground colour. The rectangle methods
 * that take a colour store it as the new foreground. The overloads without a colour reuse the
 * current foreground, so a colour set once carries over to later calls. DrawPoint has an empty
 * body.
 */
using Phase.NET.GfxBase;

namespace ObneZa.libfunc
{
    public class GfxPane
    {
        private IGfxSys mGfx;
        /// <summary>
        /// Left at the default value of GfxColor until a colour is set.
        /// </summary>
        private GfxColor mDrawingForegroundColor;

        private IBitmap2D mBitmap;

        public GfxPane(IGfxSys _gfxsys, IBitmap2D _bitmap)
        {
            mGfx = _gfxsys;
            mBitmap = _bitmap;
        }

        public void SetColorForeground(GfxColor _fgcol)
        {
            mDrawingForegroundColor = _fgcol;
        }

        public GfxColor GetColorForeground()
        {
            return mDrawingForegroundColor;
        }

        public void DrawRectangle(GfxColor _col, int _x, int _y, int _width, int _height)
        {
            // The given colour stays the foreground for later colour-less calls.
            SetColorForeground(_col);
        }

        public void DrawRectangle(int _x, int _y, int _width, int _height)
        {
            DrawRectangle(GetColorForeground(), _x, _y, _width, _height);
        }

        public void DrawFilledRectangle(GfxColor _col, int _x, int _y, int _width, int _height)
        {
            SetColorForeground(_col);
        }

        public void DrawFilledRectangle(int _x, int _y, int _width, int _height)
        {
            DrawFilledRectangle(GetColorForeground(), _x, _y, _width, _height);
        }

        public void DrawPoint(GfxColor _col, int _x, int _y)
        {
        }
    }   // class
}
