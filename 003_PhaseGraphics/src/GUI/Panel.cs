/*
 * A container widget that ignores events while it is invisible, and asks the renderer to draw a
 * panel when a redraw is flagged.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// A plain frame that holds other widgets.
    /// </summary>
    public class Panel : Widget
    {
        public Panel()
            : base()
        {
        }

        public Panel(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        public Panel(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            // An invisible panel returns false at once, so the base handler never runs for it.
            if (!Visible) return false;
            return base.HandleEvent(_evt);
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // A subclass is not drawn as a Panel here, but base.Render runs either way.
            if (typeof(Panel) == GetType())
                Manager.Renderer.DrawPanel(this);
            base.Render();
        }
    }
}
