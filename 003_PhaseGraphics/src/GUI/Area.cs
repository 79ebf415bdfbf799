/*
 * Invisible container widget. When hidden it handles no events, and it renders only when a redraw
 * is pending.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// An invisible area that holds other widgets.
    /// </summary>
    public class Area : Widget
    {
        public Area()
            : base()
        {
        }

        public Area(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        public Area(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            // A hidden area returns false before base handling, so it handles no event.
            if (!Visible) return false;
            return base.HandleEvent(_evt);
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // The exact type check draws the area only for Area itself. A subclass skips DrawArea
            // but still reaches base.Render.
            if (typeof(Area) == GetType())
                Manager.Renderer.DrawArea(this);
            base.Render();
        }
    }
}
