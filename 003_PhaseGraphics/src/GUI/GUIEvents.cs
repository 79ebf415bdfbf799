using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    #region Event Data

    /// <summary>
    /// Data for an event raised by a widget.
    /// </summary>
    public class EventData
    {
        /// <summary>
        /// The widget that raised the event, as passed at construction. It cannot be changed
        /// afterwards.
        /// </summary>
        protected Widget mSelf;

        /// <summary>
        /// The widget.
        /// </summary>
        public Widget Self
        {
            get
            {
                return this.mSelf;
            }
        }

        public EventData(Widget _self)
        {
            this.mSelf = _self;
        }
    }

    /// <summary>
    /// Event raised when the current selection in a widget is changed.
    /// </summary>
    public class SelectionChangedEventData : EventData
    {
        /// <summary>
        /// Only the previous index is stored. The new selection has to be read from Self.
        /// </summary>
        private int mOldSelection;

        /// <summary>
        /// The old selected index.
        /// </summary>
        public int OldSelection
        {
            get
            {
                return this.mOldSelection;
            }
        }

        public SelectionChangedEventData(Widget _self, int _oldselection)
            : base(_self)
        {
            this.mOldSelection = _oldselection;
        }
    }

    /// <summary>
    /// Event raised after a button is "clicked" or a list item is activated.
    /// </summary>
    public class ActivatedEventData : EventData
    {
        /// <summary>
        /// Which input activated the widget, for example Enter, PadA or a mouse button mapped
        /// through EventKeyFromKey.
        /// </summary>
        protected EventKey mKey;

        /// <summary>
        /// The button pressed to activate.
        /// </summary>
        public EventKey Key
        {
            get
            {
                return this.mKey;
            }
        }

        public ActivatedEventData(Widget _self, EventKey _key)
            : base(_self)
        {
            this.mKey = _key;
        }
    }

    /// <summary>
    /// Event raised after an item is activated in a list box.
    /// </summary>
    public class ItemActivatedEventData : ActivatedEventData
    {
        /// <summary>
        /// The activating key is kept in the base class, so handlers get both the item and the
        /// input that chose it.
        /// </summary>
        protected ListBoxItem mItem;

        /// <summary>
        /// The item that was activated.
        /// </summary>
        public ListBoxItem Item
        {
            get
            {
                return this.mItem;
            }
        }

        public ItemActivatedEventData(Widget _self, EventKey _key, ListBoxItem _item)
            : base(_self, _key)
        {
            this.mItem = _item;
        }
    }

    /// <summary>
    /// Event raised when a widget with user-defined drawing should redraw itself.
    /// </summary>
    public class DrawEventData : EventData
    {
        /// <summary>
        /// The rectangle is stored exactly as passed when the event is raised. The widget draws
        /// inside it.
        /// </summary>
        protected Rectangle2D<float> mArea;

        /// <summary>
        /// The area where the widget is located.
        /// </summary>
        public Rectangle2D<float> Area
        {
            get
            {
                return this.mArea;
            }
        }

        public DrawEventData(Widget _self, Rectangle2D<float> _area)
            : base(_self)
        {
            this.mArea = _area;
        }
    }

    #endregion
}
