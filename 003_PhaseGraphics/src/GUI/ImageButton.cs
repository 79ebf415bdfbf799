/*
 * A button that asks the renderer to draw its picture, and flags a redraw whenever the picture
 * changes.
 */
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// Button drawn with a picture instead of a text.
    /// </summary>
    public class ImageButton : Button
    {
        IBitmap2D mNormalGfx;
        public IBitmap2D NormalGfx
        {
            get { return mNormalGfx; }
            set
            {
                mNormalGfx = value;
                // Needed because Render returns early while NeedRedraw is false.
                NeedRedraw = true;
            }
        }

        public ImageButton()
            : base()
        {
        }

        public ImageButton(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        public ImageButton(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // The exact type check leaves a subclass to draw itself in its own Render. With no
            // picture set the image draw is skipped, but base.Render still runs.
            if (typeof(ImageButton) == GetType() && mNormalGfx != null)
                Manager.Renderer.DrawImageButton(this);
            base.Render();
        }
    }
}
