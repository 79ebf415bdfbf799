using Phase.NET.Modules;

namespace Phase.NET.GUI.Helper
{
    /// <summary>
    /// A widget that is not clipped but may not consume events.
    /// </summary>
    public class ClientArea : Widget
    {
        /// <summary>
        /// Internal Constructor. Creates a widget not listening to events.
        /// </summary>
        internal ClientArea()
        {
        }

        /// <summary>
        /// Internal Constructor. Creates a widget not listening to events.
        /// </summary>
        /// <param name="_area">The area covered by the widget.</param>
        internal ClientArea(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        /// <summary>
        /// Internal Constructor. Creates a widget not listening to events.
        /// </summary>
        /// <param name="_x">The x coordinate of the left border of the widget.</param>
        /// <param name="_y">The y coordinate of the top border of the widget.</param>
        /// <param name="_w">The width of the widget.</param>
        /// <param name="_h">The height of the widget.</param>
        internal ClientArea(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
        }

        /// <summary>
        /// Unfocused events get the normal Widget handling, with no visibility check added.
        /// </summary>
        protected override bool HandleEvent(EventBase _evt)
        {
            return base.HandleEvent(_evt);
        }

        /// <summary>
        /// Always returns false, so focused events are never consumed here and stay available to
        /// other widgets.
        /// </summary>
        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            return false;
        }

        /// <summary>
        /// Unlike Label and ScrollBarButton, this still processes and renders while invisible.
        /// </summary>
        protected override void Process(float _deltaTime)
        {
            base.Process(_deltaTime);
        }

        override internal void Render()
        {
            base.Render();
        }
    }
}
