/*
 * Focusable, self-drawing button. HandleFocusedEvent activates it when Return, Space or pad A is
 * released while it has focus and is enabled and visible. It also activates when the left mouse
 * button is released over it while it is enabled. Activation calls OnActivated and then notifies
 * the manager. A hidden button handles no events through HandleEvent and skips Process.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// Button: raises Activated when clicked with the left mouse button or pressed with Return, Space or pad A.
    /// </summary>
    public class Button : Widget
    {
        public override bool IsSelfDrawing
        {
            get { return true; }
        }

        public Button()
            : base()
        {
            // Focus is required, because the keyboard and pad paths check HasFocus.
            CanGetFocus = true;
        }

        public Button(Rectangle2D<float> _area)
            : base(_area)
        {
            CanGetFocus = true;
        }

        public Button(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
            CanGetFocus = true;
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            if (!Visible) return false;
            return base.HandleEvent(_evt);
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool result = false;

            switch (_evt.EventType)
            {
                case EventTypes.KeyUp:
                    {
                        KeyCodes keyCode = ((KeyUpEvent)_evt).KeyCode;
                        // Only these two keys count. The pressed key goes through EventKeyFromKey,
                        // so the activation tells Return and Space apart.
                        if ((keyCode == KeyCodes.Return || keyCode == KeyCodes.Space) && HasFocus && IsEnabledAndVisible)
                        {
                            Click(EventKeyFromKey(keyCode));
                            result = true;
                        }
                        break;
                    }
                case EventTypes.PadButtonUp:
                    {
                        if (((PadButtonUpEvent)_evt).Button == PadButton.A && HasFocus && IsEnabledAndVisible)
                        {
                            Click(EventKey.PadA);
                            result = true;
                        }
                        break;
                    }
                case EventTypes.MouseUp:
                    {
                        // A click needs the pointer over the button and the button enabled, but
                        // not focus. It is reported as EventKey.Enter.
                        if (((MouseUpEvent)_evt).MouseButton == KeyCodes.LBtn && HasMouse && Enabled)
                        {
                            Click(EventKey.Enter);
                            result = true;
                        }
                        break;
                    }
            }
            // The short circuit means base handling runs only when no click happened.
            return result || base.HandleFocusedEvent(_evt);
        }

        private void Click(EventKey _key)
        {
            OnActivated(_key);
            // OnActivated runs first; the manager is notified only when one is set.
            if (Manager != null)
                Manager.OnButtonClick();
        }

        protected override void Process(float _deltaTime)
        {
            // A hidden button skips its per-frame processing.
            if (!Visible) return;
            base.Process(_deltaTime);
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // Only an exact Button is drawn by DrawButton. A subclass skips it but still runs
            // base.Render.
            if (typeof(Button) == GetType())
                Manager.Renderer.DrawButton(this);
            base.Render();
        }
    }
}
