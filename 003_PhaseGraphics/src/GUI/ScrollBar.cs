using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using System;

namespace Phase.NET.GUI
{
    /// <summary>
    /// The type of a ScrollBar (horizontal or vertical).
    /// </summary>
    public enum ScrollBarType
    {
        Horizontal,
        Vertical,
        Slider
    }

    /// <summary>
    /// ScrollBar with two buttons at the ends.
    /// </summary>
    public class ScrollBar : Widget
    {
        private ScrollBarType mScrollBarType;
        private ClampedValue<int> mRange;
        private ScrollBarButton mButton1;
        private ScrollBarButton mButton2;
        private int mStep;
        /// <summary>
        /// Set while UpdateGeometry runs, so the Width and Height setters, which UpdateGeometry
        /// calls itself, do not re-enter it.
        /// </summary>
        private bool mUpdatingGeometry;

        public event ValueChangedHandler ValueChanged;

        public override bool IsSelfDrawing
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The type of this ScrollBar.
        /// </summary>
        public ScrollBarType ScrollBarType
        {
            get
            {
                return this.mScrollBarType;
            }
        }

        /// <summary>
        /// The minimum value.
        /// </summary>
        public int Min
        {
            get
            {
                return this.mRange.Min;
            }
            set
            {
                // The value is read before and after the bound changes, so ValueChanged fires only
                // when the clamp actually moved it. A new bound that still contains the current
                // value raises nothing.
                int oldVal = this.Value;
                this.mRange.Min = value;
                this.mRange.ClampIntoRange();
                if (oldVal != this.Value)
                {
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// The maximum value.
        /// </summary>
        public int Max
        {
            get
            {
                return this.mRange.Max;
            }
            set
            {
                // Same rule as Min: no event unless clamping changed Value.
                int oldVal = this.Value;
                this.mRange.Max = value;
                this.mRange.ClampIntoRange();
                if (oldVal != this.Value)
                {
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// The current value.
        /// If this value is changed, ValueChanged is raised.
        /// </summary>
        public int Value
        {
            get
            {
                return this.mRange.Value;
            }
            set
            {
                // Comparing against the stored value after assignment means ValueChanged reports
                // only real changes. Assigning the current value, or a value the range clamps back
                // to it, raises nothing.
                int oldVal = this.Value;
                this.mRange.Value = value;
                if (oldVal != this.Value)
                {
                    this.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// The amount by which the value is changed when one of the scrollbar buttons is pressed.
        /// Must be at least 1.
        /// </summary>
        public int Step
        {
            get
            {
                return this.mStep;
            }
            set
            {
                // Zero and negative steps become 1, so each button press always asks for a move.
                this.mStep = value < 1 ? 1 : value;
            }
        }

        /// <summary>
        /// The width on the ScrollBar.
        /// If ScrollBarType is Vertical, the width is fixed by skin settings
        /// and cannot be changed by this method (it is changed back to the skin setting every time).
        /// </summary>
        public override float Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
                // Without this guard, UpdateGeometry assigning Height or Width would call back
                // into UpdateGeometry. On a Vertical bar the width stored here is then replaced by
                // the skin width.
                if (!this.mUpdatingGeometry)
                {
                    this.mUpdatingGeometry = true;
                    this.UpdateGeometry();
                    this.mUpdatingGeometry = false;
                }
            }
        }

        /// <summary>
        /// The height on the ScrollBar.
        /// If ScrollBarType is Horizontal, the height is fixed by skin settings
        /// and cannot be changed by this method (it is changed back to the skin setting every time).
        /// </summary>
        public override float Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
                if (!this.mUpdatingGeometry)
                {
                    this.mUpdatingGeometry = true;
                    this.UpdateGeometry();
                    this.mUpdatingGeometry = false;
                }
            }
        }

        /// <summary>
        /// Constructor. Creates a ScrollBar with no position and size.
        /// </summary>
        /// <param name="_type">The ScrollBarType, which may not be changed later.
        /// If ScrollBarType is Vertical, the width of the ScrollBar is fixed by the skin.</param>
        public ScrollBar(ScrollBarType _type)
        {
            InitType(_type);
            this.mRange = new ClampedValue<int>(0, 0, 100);
            this.mStep = 1;
        }

        /// <summary>
        /// Constructor. Creates a ScrollBar.
        /// </summary>
        /// <param name="_area">The area covered by the ScrollBar.</param>
        /// <param name="_type">The ScrollBarType.
        /// If ScrollBarType is Vertical, the width of the ScrollBar is fixed by the skin
        /// and the variable part of _area is the lower left edge.
        /// If ScrollBarType is Horizontal, the height of the ScrollBar is fixed by the skin
        /// and the variable part of _area is the upper right corner.</param>
        public ScrollBar(Rectangle2D<float> _area, ScrollBarType _type)
            : base(_area)
        {
            InitType(_type);
            this.mRange = new ClampedValue<int>(0, 0, 100);
            this.mStep = 1;
        }

        /// <summary>
        /// Constructor. Creates a ScrollBar.
        /// </summary>
        /// <param name="_x">The x coordinate of the left border.</param>
        /// <param name="_y">The y coordinate of the top border.</param>
        /// <param name="_w">The width (if ScrollBarType is Horizontal).</param>
        /// <param name="_h">The height (if ScrollBarType is Vertical).</param>
        /// <param name="_type">The ScrollBarType.
        /// If ScrollBarType is Vertical, the width of the ScrollBar is fixed by the skin.
        /// If ScrollBarType is Horizontal, the height of the ScrollBar is fixed by the skin.</param>
        public ScrollBar(float _x, float _y, float _w, float _h, ScrollBarType _type)
            : base(_x, _y, _w, _h)
        {
            InitType(_type);
            this.mRange = new ClampedValue<int>(0, 0, 100);
            this.mStep = 1;
        }

        protected override void SetManager(GUIManager _mgr)
        {
            // Only a real change of manager re-runs InitType; passing the same manager again
            // leaves the buttons alone.
            if (this.Manager != _mgr)
            {
                base.SetManager(_mgr);
                    //Re-initialize width or height.
                this.InitType(this.mScrollBarType);
            }
        }

        private void InitType(ScrollBarType _type)
        {
            // With no manager, only the type is recorded and no buttons are created.
            if (this.Manager != null)
            { //The manager may be null in the ScrollBarType constructor
                int width = Manager.Renderer.ScrollBarWidth;
                switch (_type)
                {
                    case ScrollBarType.Horizontal:
                    case ScrollBarType.Slider:
                        {
                            this.Height = width;
                            // Buttons are only made when the bar is longer than two buttons. With
                            // a skin width of 16, the length must exceed 32; otherwise the bar has
                            // no buttons.
                            if (this.Width > 2 * width)
                            {
                                this.mButton1 = new ScrollBarButton(0, 0, width, width, ScrollBarButtonEdge.Left);
                                // The second button sits flush with the far end: with a length of
                                // 100 and a width of 16, X = 84.
                                this.mButton2 = new ScrollBarButton(this.Width - width, 0, width, width, ScrollBarButtonEdge.Right);
                            }
                        }
                        break;
                    case ScrollBarType.Vertical:
                        {
                            this.Width = width;
                            if (this.Height > 2 * width)
                            {
                                this.mButton1 = new ScrollBarButton(0, 0, width, width, ScrollBarButtonEdge.Top);
                                this.mButton2 = new ScrollBarButton(0, this.Height - width, width, width, ScrollBarButtonEdge.Bottom);
                            }
                        }
                        break;
                    default:
                        // Any value outside the three named types throws, both here and in
                        // UpdateGeometry.
                        throw new Exception("Invalid scroll bar type");
                }
                // Buttons are added as children and their Activated handlers are hooked up only
                // when both exist.
                if (this.mButton1 != null && this.mButton2 != null)
                {
                    this.AddChild(this.mButton1);
                    this.AddChild(this.mButton2);
                    mButton1.Activated += OnButton1Activated;
                    mButton2.Activated += OnButton2Activated;
                }
            }
            // The type is stored even when no manager is set, so a later SetManager can lay the
            // bar out with it.
            this.mScrollBarType = _type;
        }

        /// <summary>
        /// Updates the size and positions of the child buttons.
        /// </summary>
        private void UpdateGeometry()
        {
            // If the bar was too short, or had no manager, when it was first laid out, the buttons
            // are missing. In that case this falls back to InitType, which may create them now.
            if (this.mButton2 == null || this.mButton1 == null)
            {
                this.InitType(this.mScrollBarType);
                return;
            }
            int width = Manager.Renderer.ScrollBarWidth;
            switch (this.ScrollBarType)
            {
                case ScrollBarType.Horizontal:
                case ScrollBarType.Slider:
                    {
                        this.Height = width;
                        // When the bar shrinks to two button widths or less, the buttons keep
                        // their last positions and sizes.
                        if (this.Width > 2 * width)
                        {
                            this.mButton1.X = 0;
                            this.mButton1.Y = 0;
                            this.mButton1.Width = width;
                            this.mButton1.Height = width;
                            this.mButton2.X = this.Width - width;
                            this.mButton2.Y = 0;
                            this.mButton2.Width = width;
                            this.mButton2.Height = width;
                        }
                    }
                    break;
                case ScrollBarType.Vertical:
                    {
                        this.Width = width;
                        if (this.Height > 2 * width)
                        {
                            this.mButton1.X = 0;
                            this.mButton1.Y = 0;
                            this.mButton1.Width = width;
                            this.mButton1.Height = width;
                            this.mButton2.X = 0;
                            this.mButton2.Y = this.Height - width;
                            this.mButton2.Width = width;
                            this.mButton2.Height = width;
                        }
                    }
                    break;
                default:
                    throw new Exception("Invalid scroll bar type");
            }
        }

        /// <summary>
        /// Sets the value of the ScrollBar when the lower/left button is activated.
        /// </summary>
        /// <param name="_args">The event.</param>
        private void OnButton1Activated(EventData _args)
        {
            // The first button subtracts Step and the second adds it. The result passes through
            // the Value setter, so the range clamps it and ValueChanged fires only on a change.
            this.Value -= this.mStep;
        }

        /// <summary>
        /// Sets the value of the ScrollBar when the upper/right button is activated.
        /// </summary>
        /// <param name="_args">The event.</param>
        private void OnButton2Activated(EventData _args)
        {
            this.Value += this.mStep;
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            bool eventConsumed = false;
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
            // Exact type match: subclasses skip the scroll bar drawing and still reach
            // base.Render.
            if (typeof(ScrollBar) == this.GetType())
            {
                this.Manager.Renderer.DrawScrollBar(this);
            }
            base.Render();
        }

        protected void OnValueChanged()
        {
            // With no subscribers the event is null. NeedRedraw is set either way, so the bar
            // repaints even without listeners.
            if (this.ValueChanged != null)
            {
                this.ValueChanged(new EventData(this));
            }
            NeedRedraw = true;
        }
    }
}
