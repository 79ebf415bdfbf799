/*
 * A Button that carries which edge of a scroll bar it sits on and hands itself to the GUI renderer
 * for drawing. ScrollBar creates two of these and steps its value from their Activated event.
 * Activation fires on a left mouse press over the button, or on the release of Return, Space or
 * pad A while it has focus. Left mouse releases are swallowed with no action. While hidden, it
 * handles no events and skips processing.
 */
using Phase.NET.Modules;

namespace Phase.NET.GUI.Helper
{
    public class ScrollBarButton : Button
    {
        /// <summary>
        /// Set only by a constructor and exposed without a setter, so a button keeps its edge for
        /// life.
        /// </summary>
        private ScrollBarButtonEdge mEdge;

        public override bool IsSelfDrawing
        {
            get
            {
                return true;
            }
        }

        public ScrollBarButtonEdge Edge
        {
            get
            {
                return this.mEdge;
            }
        }

        public ScrollBarButton(ScrollBarButtonEdge _edge)
        {
            this.mEdge = _edge;
        }

        public ScrollBarButton(Rectangle2D<float> _area, ScrollBarButtonEdge _edge)
            : base(_area)
        {
            this.mEdge = _edge;
        }

        public ScrollBarButton(float _x, float _y, float _w, float _h, ScrollBarButtonEdge _edge)
            : base(_x, _y, _w, _h)
        {
            this.mEdge = _edge;
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            bool result = false;
            if (!this.Visible)
            {
                return result;
            }
            // Any MouseUp, whichever mouse button it comes from, is reported consumed here without
            // being passed to the base handler.
            if (_evt.EventType == EventTypes.MouseUp)
            {
                return true;
            }
            return base.HandleEvent(_evt) || result;
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool result = false;
            if (!this.Visible)
            {
                return result;
            }
            EventTypes eventType = _evt.EventType;
            switch (eventType)
            {
                case EventTypes.KeyUp:
                    {
                        KeyUpEvent keyUpEvent = (KeyUpEvent)_evt;
                        KeyCodes keyCode = keyUpEvent.KeyCode;
                        // Both keys report EventKey.Enter, so an Activated handler cannot tell
                        // Space from Return.
                        if (keyCode == KeyCodes.Return || keyCode == KeyCodes.Space)
                        {
                            if (this.HasFocus && this.IsEnabledAndVisible)
                            {
                                this.OnActivated(EventKey.Enter);
                                result = true;
                            }
                        }
                        break;
                    }
                case EventTypes.PadButtonUp:
                    {
                        PadButtonUpEvent padButtonUpEvent = (PadButtonUpEvent)_evt;
                        PadButton button = padButtonUpEvent.Button;
                        if (button == PadButton.A)
                        {
                            if (this.HasFocus && this.IsEnabledAndVisible)
                            {
                                this.OnActivated(EventKey.PadA);
                                result = true;
                            }
                        }
                        break;
                    }
                // Activation happens on the press, not the release, and only while the pointer is
                // over the button.
                case EventTypes.MouseDown:
                    {
                        MouseDownEvent mouseDownEvent = (MouseDownEvent)_evt;
                        KeyCodes mouseButton = mouseDownEvent.MouseButton;
                        if (mouseButton == KeyCodes.LBtn)
                        {
                            if (this.HasMouse && this.IsEnabledAndVisible)
                            {
                                this.OnActivated(EventKeyFromKey(mouseDownEvent.MouseButton));
                                result = true;
                            }
                        }
                        break;
                    }
                // The matching left release is consumed with no action, so the base handler is not
                // asked to handle it.
                case EventTypes.MouseUp:
                    {
                        MouseUpEvent mouseUpEvent = (MouseUpEvent)_evt;
                        KeyCodes mouseButton = mouseUpEvent.MouseButton;
                        if (mouseButton == KeyCodes.LBtn)
                        {
                            if (this.HasMouse && this.IsEnabledAndVisible)
                            {
                                result = true;
                            }
                        }
                        break;
                    }
            }
            // Short-circuit: the base handler runs only for events this switch left unconsumed.
            return result || base.HandleFocusedEvent(_evt);
        }

        protected override void Process(float _deltaTime)
        {
            if (!this.Visible)
            {
                return;
            }
            base.Process(_deltaTime);
        }

        override internal void Render()
        {
            // With no redraw pending, neither this button nor anything reached through base.Render
            // is drawn.
            if (!this.NeedRedraw)
            {
                return;
            }
            // The exact-type test keeps a subclass from being drawn as a plain scroll bar button,
            // though it still reaches base.Render.
            if (typeof(ScrollBarButton) == this.GetType())
            {
                this.Manager.Renderer.DrawScrollBarButton(this);
            }
            base.Render();
        }
    }
}
