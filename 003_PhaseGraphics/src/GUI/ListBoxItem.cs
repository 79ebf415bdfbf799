/*
 * A list box line. While it has the focus and the mouse, a left button click selects it in its
 * owning ListBox, and a left double click selects it and then activates it. Until Container is
 * set, every event is passed on. Drawing goes through the manager's renderer, as for the other
 * widgets.
 */
using Phase.NET.GfxBase;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    /// <summary>
    /// One line of a ListBox: a click selects it, a double click activates it.
    /// </summary>
    public class ListBoxItem : Widget
    {
        ListBox mContainer;
        public ListBox Container
        {
            get { return mContainer; }
            // Can be assigned only inside this assembly.
            internal set { mContainer = value; }
        }

        IBitmap2D mGfxIcon;
        public IBitmap2D GfxIcon
        {
            get { return mGfxIcon; }
            set
            {
                mGfxIcon = value;
                NeedRedraw = true;
            }
        }

        public ListBoxItem()
            : base()
        {
            CanGetFocus = true;
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            // Returning false passes the event on. This happens when there is no owner to select
            // in, or when the item is disabled, hidden or not under the mouse.
            if (mContainer == null || !IsEnabledAndVisible || !HasMouse)
                return false;

            switch (_evt.EventType)
            {
                case EventTypes.MouseUp:
                    if (((MouseUpEvent)_evt).MouseButton != KeyCodes.LBtn) return false;
                    // The index is looked up at click time rather than stored, so it matches the
                    // item's current place in the list.
                    mContainer.SelectedIndex = mContainer.GetItemIndex(this);
                    return true;
                case EventTypes.MouseDoubleClick:
                    if (((MouseDoubleClickEvent)_evt).MouseButton != KeyCodes.LBtn) return false;
                    // Selection is set before OnItemActivated, so activation handlers find this
                    // item already selected; EventKey.Enter is passed as the activating key.
                    mContainer.SelectedIndex = mContainer.GetItemIndex(this);
                    mContainer.OnItemActivated(EventKey.Enter, this);
                    return true;
            }
            return false;
        }

        internal override void Render()
        {
            if (!NeedRedraw) return;
            if (typeof(ListBoxItem) == GetType())
                Manager.Renderer.DrawListBoxItem(this);
            base.Render();
        }
    }
}
