using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using System;
using System.Collections.Generic;

namespace Phase.NET.GUI
{
    /// <summary>
    /// A ListBox with a static list of items and a vertical scrollbar.
    /// Follows the style defined in the skin.
    /// </summary>
    public class ListBox : Widget
    {
        // Components
        private ClientArea mClientArea;
        private ScrollBar mScrollBar;

        //Data
        private List<ListBoxItem> mItems;
        private int mItemHeight;
        private int mShowCount;
        private int mSelectedIndex;
        private bool mScrollBarInited;
        private bool mInSelectionChangedHandler;

        /// <summary>
        /// Event raised when an item is activated (i.e. selected with enter 
        /// or a game controller button).
        /// </summary>
        public event ItemActivatedHandler ItemActivated;
        /// <summary>
        /// Event raised when the currently selected item in the list changes.
        /// </summary>
        public event SelectionChangedHandler ItemSelected;

        /// <summary>
        /// The client area in which the list items are drawn.
        /// </summary>
        public ClientArea ClientArea
        {
            get
            {
                return this.mClientArea;
            }
        }
        /// <summary>
        /// The scrollbar on the right.
        /// </summary>
        public ScrollBar ScrollBar
        {
            get
            {
                return this.mScrollBar;
            }
        }
        /// <summary>
        /// The list of items displayed.
        /// </summary>
        public List<ListBoxItem> Items
        {
            get
            {
                return this.mItems;
            }
        }

        /// <summary>
        /// The height of each item, in pixels.
        /// The default is 18.
        /// Must be at least 1.
        /// </summary>
        public int ItemHeight
        {
            get
            {
                return this.mItemHeight;
            }
            set
            {
                this.mItemHeight = value;
                // Existing rows keep their old positions until the scroll value changes or an item
                // is removed.
                this.UpdateShowCount();
            }
        }
        /// <summary>
        /// The index of the first item visible in the client area.
        /// </summary>
        public int FirstShown
        {
            get
            {
                return this.mScrollBar.Value;
            }
        }
        /// <summary>
        /// The number of items, from the one at index FirstShown onwards,
        /// that the list box can show before overfilling the client area.
        /// </summary>
        public int ShowCount
        {
            get
            {
                return this.mShowCount;
            }
        }

        /// <summary>
        /// The currently selected item.
        /// </summary>
        public ListBoxItem SelectedItem
        {
            get
            {
                // The stored index stays 0 on an empty list and can lag behind removals, so it may
                // be past the end. In that case there is no item.
                if (this.mSelectedIndex >= this.mItems.Count)
                {
                    return null;
                }
                return this.mItems[this.mSelectedIndex];
            }
            set
            {
                int iOfV = this.GetItemIndex(value);
                if (iOfV >= 0 && iOfV < this.mItems.Count)
                {
                    this.SelectedIndex = iOfV;
                }
            }
        }
        /// <summary>
        /// The index of the currently selected item.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                if (this.mItems.Count < 1)
                {
                    return -1;
                }
                return this.mSelectedIndex;
            }
            set
            {
                // A negative value, or any value on an empty list, resets the index to 0 without
                // raising ItemSelected. The getter still reports -1 while the list is empty.
                if (value < 0 || this.mItems.Count < 1)
                {
                    this.mSelectedIndex = 0;
                    this.ScrollToSelected();
                    return;
                }

                //Change the index.
                if (this.mSelectedIndex < this.mItems.Count)
                {
                    this.mItems[this.mSelectedIndex].NeedRedraw = true;
                }
                int oldIndex = this.mSelectedIndex;
                // Out-of-range values are pulled back into the list. For example, with 5 items, 9
                // becomes 4 and the selection stops at the last item.
                this.mSelectedIndex = ClampedValue<int>.Clamp(value, 0, this.mItems.Count - 1);
                if (oldIndex != this.mSelectedIndex)
                {
                    this.ScrollToSelected();
                    this.mItems[this.mSelectedIndex].NeedRedraw = true;
                    // The flag stops a handler that sets SelectedIndex from raising a nested
                    // ItemSelected. The index still changes, but only the outer event is raised.
                    if (this.ItemSelected != null && !this.mInSelectionChangedHandler)
                    {
                        this.mInSelectionChangedHandler = true;
                        this.ItemSelected(new SelectionChangedEventData(this, oldIndex));
                        this.mInSelectionChangedHandler = false;
                    }
                }
            }
        }

        /// <summary>
        /// Constructor. Creates an empty list box.
        /// </summary>
        public ListBox()
        {
            this.InitListBox();
        }

        /// <summary>
        /// Constructor. Creates an empty list box.
        /// </summary>
        /// <param name="_area">The area occupied by the list box.</param>
        public ListBox(Rectangle2D<float> _area)
            : base(_area)
        {
            this.InitListBox();
        }

        /// <summary>
        /// Constructor. Creates an empty list box.
        /// </summary>
        /// <param name="_x">The x coordinate of the left border of the list box.</param>
        /// <param name="_y">The y coordinate of the top border of the list box.</param>
        /// <param name="_w">The width of the list box.</param>
        /// <param name="_h">The height of the list box.</param>
        public ListBox(int _x, int _y, int _w, int _h)
            : base(_x, _y, _w, _h)
        {
            this.InitListBox();
        }

        /// <summary>
        /// Initilaizes an empty list box.
        /// </summary>
        private void InitListBox()
        {
            this.mItems = new List<ListBoxItem>();
            // The client area is inset 4 px on the left, top and bottom, and 25 px is reserved on
            // the right for the 17 px scrollbar. For example, a 200x100 list box gets a 175x92
            // client area.
            this.mClientArea = new ClientArea(4, 4, this.Width - 25, this.Height - 8);
            this.AddChild(this.mClientArea);
            this.mScrollBar = new ScrollBar(this.Width - 17, 0, 17, this.Height, ScrollBarType.Vertical);
            this.AddChild(this.mScrollBar);
            this.mScrollBar.ValueChanged += OnScrollBarValueChanged;
            this.mScrollBar.Max = 0;
            // UpdateShowCount divides by the item height and reads mItems, so both must be set
            // before the call below.
            this.mItemHeight = 18;
            this.mSelectedIndex = 0;
            this.UpdateShowCount();
            CanGetFocus = true;
        }

        /// <summary>
        /// Updates mShowCount, based on the size of the client area and the height of each item.
        /// </summary>
        public void UpdateShowCount()
        {
            // Rounding counts a partly visible last row as shown. For example, a client height of
            // 100 with 18 px items gives 5.56, which rounds to 6.
            this.mShowCount = (int)Math.Round(this.mClientArea.Height / (double)this.mItemHeight);
            // This is the highest possible first row. For example, 20 items with 6 shown gives 14,
            // while 3 items with 6 shown gives 0, which means no scrolling.
            this.mScrollBar.Max = ClampedValue<int>.Clamp(this.mItems.Count - this.mShowCount, 0, this.mItems.Count);
            // The step is half a page; with a ShowCount of 0 or 1 it is 0.
            this.mScrollBar.Step = this.mShowCount / 2;
        }

        /// <summary>
        /// Handles an event.
        /// </summary>
        /// <param name="_evt">The event to handle.</param>
        /// <returns>True if the list window has consumed the event.</returns>
        protected override bool HandleEvent(EventBase _evt)
        {
            bool eventConsumed = false;
            // A hidden list box ignores every event, including those meant for its children.
            if (!this.Visible)
            {
                return eventConsumed;
            }

            return base.HandleEvent(_evt) || eventConsumed;
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool eventConsumed = false;
            if (!this.Visible)
            {
                return eventConsumed;
            }

            switch (_evt.EventType)
            {
                case EventTypes.KeyUp:
                    {
                        KeyUpEvent keyEvt = (KeyUpEvent)_evt;

                        switch (keyEvt.KeyCode)
                        {
                            // These keys are not consumed here, so they reach the base handler.
                            case KeyCodes.Home:
                                break;
                            case KeyCodes.End:
                                break;
                            case KeyCodes.Left:
                                break;
                            case KeyCodes.Right:
                                break;
                            // PageUp and PageDown move the view by one row and leave the selection
                            // unchanged, so the selected item can scroll out of view.
                            case KeyCodes.PageUp:
                                this.ScrollBar.Value -= 1;
                                eventConsumed = true;
                                break;
                            case KeyCodes.PageDown:
                                this.ScrollBar.Value += 1;
                                eventConsumed = true;
                                break;
                            case KeyCodes.Up:
                                this.SelectedIndex -= 1;
                                eventConsumed = true;
                                break;
                            case KeyCodes.Down:
                                this.SelectedIndex += 1;
                                eventConsumed = true;
                                break;
                            case KeyCodes.Return:
                            case KeyCodes.Space:
                                // SelectedItem is null on an empty list, and activation still
                                // reports it.
                                if (this.HasFocus && this.IsEnabledAndVisible)
                                {
                                    EventKey eventKey = EventKeyFromKey(keyEvt.KeyCode);
                                    this.OnItemActivated(eventKey, this.SelectedItem);
                                    eventConsumed = true;
                                }
                                break;
                        }
                    }
                    break;
                case EventTypes.PadDirectionChanged:
                    {
                        PadDirectionChangedEvent padEvt = (PadDirectionChangedEvent)_evt;
                        switch (padEvt.Direction)
                        {
                            // On a pad, left and right move the selection; other directions are
                            // left to the base handler.
                            case PadDirection.Left:
                                this.SelectedIndex -= 1;
                                eventConsumed = true;
                                break;
                            case PadDirection.Right:
                                this.SelectedIndex += 1;
                                eventConsumed = true;
                                break;
                        }
                    }
                    break;
                case EventTypes.PadButtonUp:
                    {
                        PadButtonUpEvent buttonEvt = (PadButtonUpEvent)_evt;
                        switch (buttonEvt.Button)
                        {
                            case PadButton.A:
                            case PadButton.B:
                            case PadButton.X:
                            case PadButton.Y:
                            case PadButton.LeftShoulder:
                            case PadButton.RightShoulder:
                                if (this.HasFocus && this.IsEnabledAndVisible)
                                {
                                    EventKey eventKey = EventKeyFromPadButton(buttonEvt.Button);
                                    this.OnItemActivated(eventKey, this.SelectedItem);
                                    eventConsumed = true;
                                }
                                break;
                        }
                    }
                    break;
            }
            // Because of the short-circuit, the base handler runs only when this list did not
            // consume the event.
            return eventConsumed || base.HandleFocusedEvent(_evt);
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
            // This runs only on the first drawn frame. It replaces the 17 px placement from
            // InitListBox with the renderer's scrollbar width. Later size changes of the list box
            // do not move the scrollbar.
            if (!this.mScrollBarInited)
            {
                this.ScrollBar.X = this.Width - this.Manager.Renderer.ScrollBarWidth;
                this.ScrollBar.Y = 0;
                this.ScrollBar.Height = this.Height;
                this.mScrollBarInited = true;
            }
            // Only an exact ListBox is drawn here, so subclasses can draw themselves their own
            // way.
            if (typeof(ListBox) == this.GetType())
            {
                this.Manager.Renderer.DrawListBox(this);
            }
            base.Render();
        }

        /// <summary>
        /// Updates the position of each child when the one
        /// at the top of the visible portion changes.
        /// </summary>
        /// <param name="_args"></param>
        private void OnScrollBarValueChanged(EventData _args)
        {
            int index;
            foreach (ListBoxItem item in this.Items)
            {
                index = this.Items.IndexOf(item);
                // Rows are placed relative to FirstShown, so rows above the view get a negative Y.
                // For example, with FirstShown 3 and 18 px rows, item 5 is at y = 36.
                item.Area = new Rectangle2D<float>(0, (index - this.FirstShown) * this.mItemHeight, this.mClientArea.Width, this.mItemHeight);
                item.NeedRedraw = true;
            }
        }

        /// <summary>
        /// Get the associated object data at a index.
        /// </summary>
        /// <param name="_index">index of item</param>
        /// <returns>Return null if index is invalid or item has no data attached to it</returns>
        public object GetItemDataAt(int _index)
        {
            // Only -1 means no index; other negative values reach the list indexer.
            if (_index == -1)
            {
                return null;
            }
            if (_index >= this.Items.Count)
            {
                return null;
            }
            ListBoxItem item = this.Items[_index];
            if (item == null)
            {
                return null;
            }
            return item.Tag;
        }

        /// <summary>
        /// Adds an item to the end of the list.
        /// </summary>
        /// <param name="_item">The item.</param>
        public void AddItem(ListBoxItem _item)
        {
            // An item belongs to only one list, so it is taken out of its previous list first.
            if (_item.Container != null && _item.Container != this)
            {
                _item.Container.RemoveItem(_item);
            }
            // The new row goes after the last item, using the same layout as
            // OnScrollBarValueChanged.
            _item.Area = new Rectangle2D<float>(0, (this.mItems.Count - this.FirstShown) * this.mItemHeight, this.mClientArea.Width, this.mItemHeight);
            _item.Container = this;
            this.mItems.Add(_item);
            this.mClientArea.AddChild(_item);
            _item.Enabled = this.Enabled;
            this.UpdateShowCount();
        }

        /// <summary>
        /// Returns the index of the given list item in this list.
        /// </summary>
        /// <param name="_item">The item.</param>
        /// <returns>The index, or -1 if the item does not belong to this list.</returns>
        internal int GetItemIndex(ListBoxItem _item)
        {
            return this.Items.IndexOf(_item);
        }

        /// <summary>
        /// Deletes all items from the list.
        /// </summary>
        public void ClearItems()
        {
            // This removes every child of the client area and keeps mSelectedIndex. RemoveAllItems
            // removes only the items and resets the selection to 0.
            foreach (ListBoxItem item in this.mItems)
            {
                item.Container = null;
            }
            this.mClientArea.RemoveAllChildren();
            this.mItems.Clear();
            this.UpdateShowCount();
        }

        /// <summary>
        /// Removes an item from the list.
        /// </summary>
        /// <param name="_item">The item.</param>
        public void RemoveItem(ListBoxItem _item)
        {
            if (_item.Container != this)
            {
                return;
            }
            int index = this.mItems.IndexOf(_item);
            this.mClientArea.RemoveChild(_item);
            this.mItems.Remove(_item);
            _item.Container = null;
            // This shifts the index back so the same item stays selected, or clamps it after
            // removing the tail. For example, if 4 is selected and item 2 is removed, the index
            // becomes 3. ItemSelected is not raised.
            if (index < this.mSelectedIndex || this.mSelectedIndex >= this.mItems.Count)
            {
                this.mSelectedIndex = Math.Max(this.mSelectedIndex - 1, 0);
            }
            this.UpdateShowCount();
            // Indices after the removed item have shifted, so every row is placed again.
            this.OnScrollBarValueChanged(null);
        }

        public void RemoveAllItems()
        {
            foreach (var item in mItems)
            {
                mClientArea.RemoveChild(item);
                item.Container = null;
            }

            this.mItems.Clear();
            this.mSelectedIndex = 0;
            this.UpdateShowCount();
        }

        /// <summary>
        /// Scrolls the scrollbar to ensure that the currently
        /// selected item is visible.
        /// </summary>
        private void ScrollToSelected()
        {
            if (this.mSelectedIndex < this.FirstShown)
            {
                this.mScrollBar.Value = this.mSelectedIndex;
            }
            // The selection becomes the last visible row. For example, with ShowCount 6 and item
            // 10 selected, the first shown row becomes 5.
            if (this.mSelectedIndex >= this.FirstShown + this.ShowCount)
            {
                this.mScrollBar.Value = this.mSelectedIndex - this.ShowCount + 1;
            }
        }

        public void OnItemActivated(EventKey _key, ListBoxItem _item)
        {
            ItemActivatedEventData args = new ItemActivatedEventData(this, _key, _item);
            // Copying the handler to a local means an unsubscribe between the check and the call
            // cannot leave a null delegate. The item passed on may be null.
            ItemActivatedHandler handler = ItemActivated;
            if (handler != null)
            {
                handler(args);
            }
        }
    }
}
