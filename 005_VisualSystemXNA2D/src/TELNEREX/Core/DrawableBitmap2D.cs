using System;
using Microsoft.Xna.Framework.Graphics;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

namespace TELNEREX.Core
{
    #region Drawable bitmap

    /// <summary>
    /// A drawable bitmap resource (Static bitmaps are rendered into this class unit)
    /// </summary>
    public class DrawableBitmap2D : Bitmap2D, IDrawableBitmap2D
    {
        #region Variables

        /// <summary>
        /// Width & height
        /// </summary>
        protected Position2D<float> mSize;
        /// <summary>
        /// The internal setter changes only the recorded size. The render target keeps its old size
        /// until Reset recreates it.
        /// </summary>
        public override float Width
        {
            get
            {
                return mSize.X;
            }
            internal set
            {
                mSize.X = value;
            }
        }

        public override float Height
        {
            get
            {
                return mSize.Y;
            }
            internal set
            {
                mSize.Y = value;
            }
        }

        /// <summary>
        /// Render target backing this bitmap. The base texture is refreshed from it in
        /// PrepareSwitch and EndDraw.
        /// </summary>
        protected RenderTarget2D mRT = null;

        protected GfxSys mGfxSys;

        /// <summary>
        /// Area in bitmap pixels that drawing is clipped to. It is reapplied to the device whenever
        /// this bitmap becomes current.
        /// </summary>
        protected Rectangle2D<float> mDrawArea;

        #endregion

        /// <summary>
        /// mGfxSys and the size must be set before Reset, which sizes the render target from mSize
        /// and clears it through mGfxSys.
        /// </summary>
        public DrawableBitmap2D(GfxSys _gfxsys, float _width, float _height)
        {
            mGfxSys = _gfxsys;
            mSize.X = _width;
            mSize.Y = _height;
            mDrawArea = new Rectangle2D<float>(0, 0, _width, _height);
            Reset(_gfxsys);
        }

        /// <summary>
        /// For subclasses that supply an existing render target. Nothing is cleared and the reset
        /// counter is not recorded here, so the first BeginDraw calls Reset if the stored counter
        /// differs from the system's.
        /// </summary>
        protected DrawableBitmap2D(GfxSys _gfxsys, float _width, float _height, RenderTarget2D _rt)
        {
            mGfxSys = _gfxsys;
            mSize.X = _width;
            mSize.Y = _height;
            mDrawArea = new Rectangle2D<float>(0, 0, _width, _height);
            mRT = _rt;
        }

        /// <summary>
        /// Recreates the render target for the current device generation. The counter is stored
        /// before Clear runs because Clear calls BeginDraw, and BeginDraw calls Reset whenever the
        /// counters differ. Storing it afterwards would recurse without end.
        /// </summary>
        internal override void Reset(GfxSys _gfxsys)
        {
            mResetCounter = _gfxsys.ResetCounter;
            // PreserveContents keeps the drawn pixels when another target is bound in between. The
            // float size is truncated, so a width of 100.7 gives a 100-pixel target.
            mRT = new RenderTarget2D(_gfxsys.Device, (int)mSize.X, (int)mSize.Y, 1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);

            // Clear new rendertarget
            DrawableBitmap2D old = mGfxSys.CurrentRT;
            // Clear makes this bitmap current and EndDraw hands the device to the real screen. The
            // bitmap that was current before, if any, is then made current again, so a reset in
            // the middle of drawing does not redirect later drawing.
            Clear();
            EndDraw();
            if (old != null)
                old.BeginDraw();
        }

        /// <summary>
        /// Start drawing onto this bitmap (Automatic for drawing functions)
        /// </summary>
        /// <returns>TRUE if successful</returns>
        public virtual bool BeginDraw()
        {
            // While the device is lost or not initialised, returns false and leaves the current
            // target unchanged.
            if (!mGfxSys.ReadyToRender)
                return false;
            // Recreate render target if the gfx system was reset
            if (ResetCounter != mGfxSys.ResetCounter)
                Reset(mGfxSys);

            // Switching only when another bitmap is current avoids unbinding and re-reading the
            // texture on every draw call.
            if (mGfxSys.CurrentRT != this)
            {
                // Render target switch preparations
                if (mGfxSys.CurrentRT != null)
                    mGfxSys.CurrentRT.PrepareSwitch();

                // Begin rendering into this texture
                mGfxSys.Device.SetRenderTarget(0, mRT);
                // Binding a render target resets the device viewport to the full target, so the
                // stored draw area is applied after it.
                mGfxSys.SetDrawArea(mDrawArea);
                mGfxSys.CurrentRT = this;
            }
            return true;
        }

        /// <summary>
        /// Called on the outgoing bitmap before another target is bound. Unbinding first and then
        /// reading the render target's texture makes the drawn content available as mTexture, so
        /// the bitmap can be drawn as a sprite.
        /// </summary>
        internal void PrepareSwitch()
        {
            if (mRT != null)
            {
                mGfxSys.Device.SetRenderTarget(0, null);
                mTexture = mRT.GetTexture();
            }
        }

        /// <summary>
        /// This method must be called after drawing onto this bitmap!
        /// </summary>
        public virtual void EndDraw()
        {
            // Does nothing while not ready or when another bitmap is current, so a second call has
            // no effect.
            if (!mGfxSys.ReadyToRender)
                return;

            // Stop drawing on this texture if it was a render target
            if (mGfxSys.CurrentRT != this)
                return;

            // Binding null returns the device to the back buffer. Afterwards the real screen
            // counts as current, whichever bitmap was current before. The cast throws if
            // RealScreen is not a DrawableBitmap2D.
            mGfxSys.Device.SetRenderTarget(0, null);
            mTexture = mRT.GetTexture();

            // Restore previous Buffer as target
            mGfxSys.CurrentRT = (DrawableBitmap2D)mGfxSys.RealScreen;
        }

        /// <summary>
        /// Clear the whole bitmap with transparent
        /// </summary>
        public virtual void Clear()
        {
            Clear(ColorHDR.Transparent);
        }

        public virtual void Clear(ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();

            // Clear the _whole_ bitmap
            mGfxSys.SetDrawArea(Area);
            // The device clear is limited to the viewport, which is why it was widened. Restoring
            // mDrawArea keeps later drawing clipped.
            mGfxSys.Clear(_color);
            mGfxSys.SetDrawArea(mDrawArea);
        }

        public void SetDrawArea(Rectangle2D<float> _area)
        {
            SetDrawArea(_area.X, _area.Y, _area.Width, _area.Height);
        }

        /// <summary>
        /// Clamps the area into the bitmap. Width and height are clamped against the space left
        /// after the clamped origin. Example for a 100x50 bitmap: (-10, 20, 200, 40) becomes (0,
        /// 20, 100, 30).
        /// </summary>
        public void SetDrawArea(float _x, float _y, float _w, float _h)
        {
            mDrawArea.X = ClampedValue<float>.Clamp(_x, 0, mSize.X);
            mDrawArea.Y = ClampedValue<float>.Clamp(_y, 0, mSize.Y);

            mDrawArea.Width = ClampedValue<float>.Clamp(_w, 0, mSize.X - mDrawArea.X);
            mDrawArea.Height = ClampedValue<float>.Clamp(_h, 0, mSize.Y - mDrawArea.Y);

            // A bitmap that is not current keeps the area and applies it on its next BeginDraw.
            if (mGfxSys.CurrentRT == this)
                mGfxSys.SetDrawArea(mDrawArea);
        }

        public void ResetDrawArea()
        {
            mDrawArea = new Rectangle2D<float>(0, 0, mSize.X, mSize.Y);
            if (mGfxSys.CurrentRT == this)
                mGfxSys.SetDrawArea(mDrawArea);
        }

        #region General 2D drawing (DrawableBitmap2D)
        /// <summary>
        /// Draw a filled circle
        /// </summary>
        public void DrawFilledCircle(Circle2D<float> _circle, ColorHDR _color)
        {
            // Every drawing call makes this bitmap current first. It stays current after the call
            // until another bitmap's BeginDraw or this bitmap's EndDraw.
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawFilledCircle(_circle, _color);
        }

        /// <summary>
        /// Draw a filled circle
        /// </summary>
        public void DrawFilledCircle(float _x, float _y, float _radius, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawFilledCircle(_x, _y, _radius, _color);
        }

        /// <summary>
        /// Draw a circle
        /// </summary>
        public void DrawCircle(Circle2D<float> _circle, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawCircle(_circle, _color);
        }

        /// <summary>
        /// Draw a circle
        /// </summary>
        public void DrawCircle(float _x, float _y, float _radius, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawCircle(_x, _y, _radius, _color);
        }

        /// <summary>
        /// Draw a filled rectangle
        /// </summary>
        public void DrawFilledRectangle(Rectangle2D<float> _rect, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawFilledRectangle(_rect, _color);
        }

        /// <summary>
        /// Draw a filled rectangle
        /// </summary>
        public void DrawFilledRectangle(float _x, float _y, float _w, float _h, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawFilledRectangle(_x, _y, _w, _h, _color);
        }

        /// <summary>
        /// Draw a rectangle
        /// </summary>
        public void DrawRectangle(Rectangle2D<float> _rect, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawRectangle(_rect, _color);
        }

        /// <summary>
        /// Draw a rectangle
        /// </summary>
        public void DrawRectangle(float _x, float _y, float _w, float _h, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawRectangle(_x, _y, _w, _h, _color);
        }

        /// <summary>
        /// Draw a line
        /// </summary>
        public void DrawLine(Position2D<float> _p1, Position2D<float> _p2, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawLine(_p1, _p2, _color);
        }

        /// <summary>
        /// Draw a line
        /// </summary>
        public void DrawLine(float _x1, float _y1, float _x2, float _y2, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawLine(_x1, _y1, _x2, _y2, _color);
        }

        /// <summary>
        /// Draw a point
        /// </summary>
        public void DrawPoint(Position2D<float> _pos, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawPoint(_pos, _color);
        }

        /// <summary>
        /// Draw a point
        /// </summary>
        public void DrawPoint(float _x, float _y, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawPoint(_x, _y, _color);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color, float _rotation)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            // The sprite must be a Bitmap2D; any other IBitmap2D throws InvalidCastException here.
            mGfxSys.DrawSprite((Bitmap2D) _spr, _srect, _drect, _color, _rotation);
        }

        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color)
        {
            // Rotation 0 takes the unrotated corner path in GfxSys.DrawSprite.
            DrawSprite((IBitmap2D)(Bitmap2D)_spr, _srect, _drect, _color, 0f);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, float _dw, float _dh, ColorHDR _color)
        {
            Rectangle2D<float> srect, drect;

            srect = new Rectangle2D<float>(_sx, _sy, _sw, _sh);
            drect = new Rectangle2D<float>(_dx, _dy, _dw, _dh);
            DrawSprite(_spr, srect, drect, _color);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _srect, Position2D<float> _dpos, ColorHDR _color)
        {
            Rectangle2D<float> drect;

            // The destination takes the source size, so the region is copied at 1:1 scale.
            drect = new Rectangle2D<float>(_dpos, _srect.Size);
            DrawSprite(_spr, _srect, drect, _color);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, ColorHDR _color)
        {
            Rectangle2D<float> srect, drect;

            srect = new Rectangle2D<float>(_sx, _sy, _sw, _sh);
            drect = new Rectangle2D<float>(_dx, _dy, _sw, _sh);
            DrawSprite(_spr, srect, drect, _color);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _drect, ColorHDR _color)
        {
            Rectangle2D<float> srect;

            // The sprite's whole Area is the source. A destination of another size stretches the
            // sprite.
            srect = _spr.Area;
            DrawSprite(_spr, srect, _drect, _color);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _dx, float _dy, float _dw, float _dh, ColorHDR _color)
        {
            Rectangle2D<float> srect, drect;

            srect = _spr.Area;
            drect = new Rectangle2D<float>(_dx, _dy, _dw, _dh);
            DrawSprite(_spr, srect, drect, _color);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Position2D<float> _dpos, ColorHDR _color)
        {
            Rectangle2D<float> srect, drect;

            srect = _spr.Area;
            drect = new Rectangle2D<float>(_dpos, srect.Size);

            DrawSprite(_spr, srect, drect, _color);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _dx, float _dy, ColorHDR _color)
        {
            Rectangle2D<float> srect, drect;

            srect = _spr.Area;
            drect = new Rectangle2D<float>(_dx, _dy, srect.Width, srect.Height);
            DrawSprite(_spr, srect, drect, _color);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect)
        {
            DrawSprite(_spr, _srect, _drect, ColorHDR.White);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy, float _dw, float _dh)
        {
            Rectangle2D<float> srect, drect;

            srect = new Rectangle2D<float>(_sx, _sy, _sw, _sh);
            drect = new Rectangle2D<float>(_dx, _dy, _dw, _dh);
            DrawSprite(_spr, srect, drect, ColorHDR.White);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _srect, Position2D<float> _dpos)
        {
            DrawSprite(_spr, _srect, _dpos, ColorHDR.White);
        }

        /// <summary>
        /// Draw a sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _sx, float _sy, float _sw, float _sh, float _dx, float _dy)
        {
            Rectangle2D<float> srect, drect;

            srect = new Rectangle2D<float>(_sx, _sy, _sw, _sh);
            drect = new Rectangle2D<float>(_dx, _dy, _sw, _sh);
            DrawSprite(_spr, srect, drect, ColorHDR.White);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Rectangle2D<float> _drect)
        {
            DrawSprite(_spr, _drect, ColorHDR.White);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _dx, float _dy, float _dw, float _dh)
        {
            Rectangle2D<float> srect, drect;

            srect = _spr.Area;
            drect = new Rectangle2D<float>(_dx, _dy, _dw, _dh);
            DrawSprite(_spr, srect, drect, ColorHDR.White);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, Position2D<float> _dpos)
        {
            DrawSprite(_spr, _dpos, ColorHDR.White);
        }

        /// <summary>
        /// Draw the whole sprite (Bitmap)
        /// </summary>
        public void DrawSprite(IBitmap2D _spr, float _dx, float _dy)
        {
            Rectangle2D<float> srect, drect;

            srect = _spr.Area;
            drect = new Rectangle2D<float>(_dx, _dy, srect.Width, srect.Height);
            DrawSprite(_spr, srect, drect, ColorHDR.White);
        }
        #endregion

        #region Text output
        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, Position2D<float> _pos, string _str, ColorHDR _color, ColorHDR _outline)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            // The font must be a BitmapFont; other IBitmapFont implementations throw
            // InvalidCastException.
            BitmapFont fnt = (BitmapFont)_fnt;
            fnt.Print(_pos, _str, _color, _outline);
        }

        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, float _x, float _y, string _str, ColorHDR _color, ColorHDR _outline)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            BitmapFont fnt = (BitmapFont)_fnt;
            fnt.Print(_x, _y, _str, _color, _color, _outline);
        }

        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, Position2D<float> _pos, string _str, ColorHDR _color)
        {
            // The outline defaults to black, and the shorter overloads default the colour to
            // white.
            Print(_fnt, _pos, _str, _color, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, float _x, float _y, string _str, ColorHDR _color)
        {
            Print(_fnt, _x, _y, _str, _color, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, Position2D<float> _pos, string _str)
        {
            Print(_fnt, _pos, _str, ColorHDR.White, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string
        /// </summary>
        public void Print(IBitmapFont _fnt, float _x, float _y, string _str)
        {
            Print(_fnt, _x, _y, _str, ColorHDR.White, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string at given position. A margin of _w by _h pixels will be left out around the string.
        /// </summary>
        public void PrintEx(IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, ColorHDR _color, FontAlign _align, ColorHDR _outline)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            BitmapFont fnt = (BitmapFont)_fnt;
            fnt.PrintEx(_x, _y, _w, _h, _str, _color, _align, _outline);
        }

        public void PrintFx(IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, ColorHDR _color, FontAlign _align, ColorHDR _outline, float _widthProgress)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            BitmapFont fnt = (BitmapFont)_fnt;
            fnt.PrintEx(_x, _y, _w, _h, _str, _color, _align, _outline, _widthProgress);
        }

        public void PrintEx(IBitmapFont _fnt, Rectangle2D<float> _pos, string _str, ColorHDR _color, FontAlign _align, ColorHDR _outline)
        {
            PrintEx(_fnt, _pos.X, _pos.Y, _pos.Width, _pos.Height, _str, _color, _align, _outline);
        }

        /// <summary>
        /// Print a string at given position. A margin of _w by _h pixels will be left out around the string.
        /// </summary>
        public void PrintEx(IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, ColorHDR _color, FontAlign _align)
        {
            PrintEx(_fnt, _x, _y, _w, _h, _str, _color, _align, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string at given position. A margin of _w by _h pixels will be left out around the string.
        /// </summary>
        public void PrintEx(IBitmapFont _fnt, Rectangle2D<float> _pos, string _str, ColorHDR _color, FontAlign _align)
        {
            PrintEx(_fnt, _pos, _str, _color, _align, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string at given position. A margin of _w by _h pixels will be left out around the string.
        /// </summary>
        public void PrintEx(IBitmapFont _fnt, float _x, float _y, float _w, float _h, string _str, FontAlign _align)
        {
            PrintEx(_fnt, _x, _y, _w, _h, _str, ColorHDR.White, _align, ColorHDR.Black);
        }

        /// <summary>
        /// Print a string at given position. A margin of _w by _h pixels will be left out around the string.
        /// </summary>
        public void PrintEx(IBitmapFont _fnt, Rectangle2D<float> _pos, string _str, FontAlign _align)
        {
            PrintEx(_fnt, _pos.X, _pos.Y, _pos.Width, _pos.Height, _str, ColorHDR.White, _align, ColorHDR.Black);
        }
        #endregion

        public void DrawFilledTriangle(float _x1, float _y1, float _x2, float _y2, float _x3, float _y3, ColorHDR _color)
        {
            if (mGfxSys.CurrentRT != this)
                BeginDraw();
            mGfxSys.DrawFilledTriangle(_x1, _y1, _x2, _y2, _x3, _y3, _color);
        }

    }
    #endregion
}
