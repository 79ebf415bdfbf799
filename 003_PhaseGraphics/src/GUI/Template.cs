/*
 * A container widget laid out from a template. It drops events while invisible and has the
 * renderer draw it when a redraw is flagged.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// A widget laid out from a template; it holds other widgets.
    /// </summary>
    public class Template : Widget
    {
        public Template()
            : base()
        {
        }

        public Template(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        public Template(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            // While hidden, the event goes back unhandled and the base handler is skipped.
            if (!Visible) return false;
            return base.HandleEvent(_evt);
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // Only an exact Template is drawn here; subclasses draw themselves, and base.Render
            // still follows.
            if (typeof(Template) == GetType())
                Manager.Renderer.DrawTemplate(this);
            base.Render();
        }
    }
}
