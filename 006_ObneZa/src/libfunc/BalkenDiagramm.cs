/*
 * Draws a horizontal bar gauge into a bitmap supplied at construction. It paints a background fill
 * across the whole frame, then a foreground fill whose width is the current value's share of the
 * maximum, then an optional border of nested outlines. InitBalkenDiagramm sets the frame and
 * values and always turns the border off, so SetBorderSize and SetActValue take effect only when
 * called after it. Draw uses whatever state is set at that moment.
 */
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;



namespace ObneZa.libfunc
{
    public class BalkenDiagramm
    {
        //System
        private IDrawableBitmap2D mGfxPane;

        //AttA
        private int mXPos;
        private int mYPos;
        private int mWidth;
        private int mHeight;
        private int mWert_max;
        private int mWert_act;

        //Attributes
        private ColorHDR mCol_back;
        private ColorHDR mCol_front;
        private ColorHDR mCol_border;
        /// <summary>
        /// The border is drawn only when this flag is true. SetBorderSize sets it when the
        /// thickness is above zero, and InitBalkenDiagramm clears it.
        /// </summary>
        private bool mRahmen_onoff;
        private int mRahmen_thickness;
        public ColorHDR Col_back
        {
            get { return mCol_back; }
            set { mCol_back = value; }
        }
        public ColorHDR Col_front
        {
            get { return mCol_front; }
            set { mCol_front = value; }
        }
        public ColorHDR Col_border
        {
            get { return mCol_border; }
            set { mCol_border = value; }
        }
        

        public BalkenDiagramm(IDrawableBitmap2D _bitmap)
        {
            mGfxPane = _bitmap;
            mCol_back = ColorHDR.FromBytes(0, 0, 0);
            mCol_front = ColorHDR.FromBytes(255, 255, 255);
            mCol_border = ColorHDR.FromBytes(128, 128, 128);
        }

        public bool InitBalkenDiagramm(int _x, int _y, int _w, int _h, int _valueact, int _valuemax)
        {
            mXPos = _x; mYPos = _y; mWidth = _w; mHeight = _h;
            mWert_act = _valueact; mWert_max = _valuemax;
            mRahmen_onoff = false;
            mRahmen_thickness = 0;
            return true;
        }

        public void SetColors(ColorHDR _foreground_col, ColorHDR _background_col, ColorHDR _border_col)
        {
            mCol_back = _background_col;
            mCol_front = _foreground_col;
            mCol_border = _border_col;
        }

        public void SetBorderSize(int _thickness)
        {
            if (_thickness > 0)
            {
                mRahmen_onoff = true;
            }
            else
            {
                mRahmen_onoff = false;
            }
            mRahmen_thickness = _thickness;
        }

        public void SetActValue(int _valact)
        {
            // Values above the maximum are capped to it so the foreground fill stays within the
            // frame width. Values at or below the maximum are stored as given.
            if (_valact > mWert_max) { mWert_act = mWert_max; return; }
            mWert_act = _valact;
        }

        public int GetCenterX()
        {
            // Center offsets use integer division, so a width of 101 gives 50. The Absolute
            // variants add the bar's own position to the offset.
            return mWidth / 2;
        }
        public int GetAbsoluteCenterX()
        {
            return mXPos + (mWidth / 2);
        }
        public int GetCenterY()
        {
            return mHeight / 2;
        }
        public int GetAbsoluteCenterY()
        {
            return mYPos + (mHeight / 2);
        }

        //Funktionen
        protected void DrawBorder(int _thickness, ColorHDR _border_color)
        {
            if (mRahmen_onoff == false) return;
            // Each pass draws an outline one pixel further in on every side. Thickness 3 at
            // (10,10) with size 100x20 draws rectangles at (10,10,100,20), (11,11,98,18) and
            // (12,12,96,16).
            for (int i = 0; i < _thickness; i++)
            {
                mGfxPane.DrawRectangle(mXPos + i, mYPos + i, mWidth - (i * 2), mHeight - (i * 2), _border_color);
            }
        }

        public void Draw()
        {
            // Hintergrund malen
            // -----------------
            double mWerteFaktor = (double)mWert_act / (double)mWert_max * mWidth;
            // Adding 0.5 before the cast rounds to the nearest pixel: a value of 2 out of 3 on a
            // 100-pixel bar gives 66.67, then 67.
            int mWert = (int)(mWerteFaktor + 0.5);
            // The background covers the full frame first. The foreground is then drawn from the
            // left edge on top of it, and the border comes last so it stays visible over both
            // fills.
            mGfxPane.DrawFilledRectangle(mXPos, mYPos, mWidth, mHeight, mCol_back);
            mGfxPane.DrawFilledRectangle(mXPos, mYPos, mWert, mHeight, mCol_front);

            // Rahmen einmalen
            // ---------------
            DrawBorder(mRahmen_thickness, mCol_border);
            return;
        }
    }
}
