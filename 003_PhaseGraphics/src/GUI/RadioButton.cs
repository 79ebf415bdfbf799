/*
 * A check box that acts as one of a group, the radio buttons that share its parent. Setting
 * Checked to true first clears every sibling radio button, then sets this one's flag, so checking
 * one leaves the others unchecked. The Space key, pad A and a left mouse release only ever check a
 * button, never uncheck it, so selecting an already checked button leaves it checked. A hidden
 * radio button ignores events and skips processing.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using System;

namespace Phase.NET.GUI
{
    public class RadioButton : CheckBox
    {
        public override bool IsSelfDrawing
        {
            get
            {
                return true;
            }
        }

        public RadioButton()
        {
        }

        public RadioButton(Rectangle2D<float> _area)
            : base(_area)
        {
        }

        public RadioButton(int _x, int _y, int _w, int _h)
            : base(_x, _y, _w, _h)
        {
        }

        /// <summary>
        /// The checked state lives in the Checked bit of the Flags it shares with the base class,
        /// not in a field of its own.
        /// </summary>
        public override bool Checked
        {
            get
            {
                return (Flags & WidgetFlags.Checked) > 0;
            }
            set
            {
                // Read before any change, so events fire only on a real transition. False to true
                // raises OnChecked, true to false raises OnUnchecked, and setting the current
                // value again raises nothing.
                bool wasChecked = this.Checked;

                if (value)
                {
                    // Siblings are cleared before this flag is set. Each sibling takes the false
                    // branch of its own setter, so nothing calls back into this method. Each
                    // sibling that was checked raises its own OnUnchecked.
                    this.UncheckOtherRadios();

                    this.Flags |= WidgetFlags.Checked;
                    if (!wasChecked)
                    {
                        this.OnChecked();
                    }
                }
                else
                {
                    this.Flags &= (~WidgetFlags.Checked);
                    if (wasChecked)
                    {
                        this.OnUnchecked();
                    }
                }
            }
        }

        /// <summary>
        /// Without a parent there is no group, so a lone radio button is checked with no effect on
        /// anything else.
        /// </summary>
        private void UncheckOtherRadios()
        {
            if (this.Parent == null)
            {
                return;
            }
            RadioButton[] childrenOfType = this.Parent.GetChildrenOfType<RadioButton>();
            for (int i = 0; i < childrenOfType.Length; i++)
            {
                RadioButton child = childrenOfType[i];
                // Skipping this instance keeps it from unchecking itself partway through its own
                // check.
                if (child != this)
                {
                    child.Checked = false;
                }
            }
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            bool result = false;
            // The short-circuit && means a hidden button returns false without calling the base
            // handler.
            return this.Visible && (base.HandleEvent(_evt) || result);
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
                        // Only Space checks here; Return is left to the base handler.
                        if (keyCode == KeyCodes.Space)
                        {
                            if (this.HasFocus && this.IsEnabledAndVisible)
                            {
                                this.Checked = true;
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
                                this.Checked = true;
                                result = true;
                            }
                        }
                        break;
                    }
                // Checking happens on the left release while the pointer is over the button.
                case EventTypes.MouseUp:
                    {
                        MouseUpEvent mouseUpEvent = (MouseUpEvent)_evt;
                        KeyCodes mouseButton = mouseUpEvent.MouseButton;
                        if (mouseButton == KeyCodes.LBtn)
                        {
                            if (this.HasMouse && this.IsEnabledAndVisible)
                            {
                                this.Checked = true;
                                result = true;
                            }
                        }
                        break;
                    }
            }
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
            if (!this.NeedRedraw)
            {
                return;
            }
            // The exact-type test means only a plain RadioButton is drawn with DrawRadioButton;
            // base.Render still runs afterwards.
            if (typeof(RadioButton) == this.GetType())
            {
                this.Manager.Renderer.DrawRadioButton(this);
            }
            base.Render();
        }
    }
}
