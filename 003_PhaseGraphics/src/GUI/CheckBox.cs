/*
 * Focusable, self-drawing toggle whose state is a bit in Flags. Releasing Space or pad A with
 * focus, or the left mouse button over it, flips Checked when it is enabled and visible. The
 * Checked setter raises GotChecked or GotUnchecked only on a real change and marks the widget for
 * redraw.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// Check box: a click, Space or pad A toggles it.
    /// </summary>
    public class CheckBox : Widget
    {
        public event GotCheckedHandler GotChecked;
        public event GotUncheckedHandler GotUnchecked;

        public override bool IsSelfDrawing
        {
            get { return true; }
        }

        public CheckBox()
            : base()
        {
            CanGetFocus = true;
        }

        public CheckBox(Rectangle2D<float> _area)
            : base(_area)
        {
            CanGetFocus = true;
        }

        public CheckBox(int _x, int _y, int _w, int _h)
            : base(_x, _y, _w, _h)
        {
            CanGetFocus = true;
        }

        public virtual bool Checked
        {
            get { return (Flags & WidgetFlags.Checked) > 0; }
            set
            {
                // The old state is read first, so events fire only on a change. Setting true on a
                // box that is already checked raises nothing and needs no redraw.
                bool wasChecked = Checked;
                if (value)
                    Flags |= WidgetFlags.Checked;
                else
                    Flags &= ~WidgetFlags.Checked;

                // Example: unchecked to true raises GotChecked, checked to false raises
                // GotUnchecked, and either same-value assignment does nothing.
                if (value && !wasChecked)
                    OnChecked();
                else if (!value && wasChecked)
                    OnUnchecked();
            }
        }

        protected void OnChecked()
        {
            if (GotChecked != null)
                GotChecked(new EventData(this));
            NeedRedraw = true;
        }

        protected void OnUnchecked()
        {
            if (GotUnchecked != null)
                GotUnchecked(new EventData(this));
            NeedRedraw = true;
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            if (!Visible) return false;
            return base.HandleEvent(_evt);
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool result = false;
            // A hidden check box returns here before looking at the event.
            if (!Visible) return result;

            switch (_evt.EventType)
            {
                case EventTypes.KeyUp:
                    // Only Space toggles from the keyboard; Return is not accepted here, unlike in
                    // Button.
                    result = ((KeyUpEvent)_evt).KeyCode == KeyCodes.Space && HasFocus;
                    break;
                case EventTypes.PadButtonUp:
                    result = ((PadButtonUpEvent)_evt).Button == PadButton.A && HasFocus;
                    break;
                case EventTypes.MouseUp:
                    // The mouse path checks only HasMouse here. The gate below still requires the
                    // box to be enabled and visible.
                    result = ((MouseUpEvent)_evt).MouseButton == KeyCodes.LBtn && HasMouse;
                    break;
            }
            // One gate serves all three inputs. A match on a disabled box falls through to base
            // handling instead of being consumed.
            if (result && IsEnabledAndVisible)
            {
                // Going through the property makes the events and the redraw flag follow the
                // toggle.
                Checked = !Checked;
                return true;
            }
            return base.HandleFocusedEvent(_evt);
        }

        protected override void Process(float _deltaTime)
        {
            if (!Visible) return;
            base.Process(_deltaTime);
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            // Only an exact CheckBox is drawn by DrawCheckBox. A subclass skips it but still runs
            // base.Render.
            if (typeof(CheckBox) == GetType())
                Manager.Renderer.DrawCheckBox(this);
            base.Render();
        }
    }
}
