/*
 * Implements a node in a tree of on-screen widgets that a GUIManager owns: each node keeps a
 * rectangle relative to its parent, enabled/visible/focus flags, and an ordered child list whose
 * last entry is drawn last and hit-tested first. Input enters through _HandleEvent, which offers
 * the event to the widget under the mouse, then the focused widget, then down the child tree, and
 * arrow keys or pad directions move focus to the nearest sibling via FindNearWidget. Focus is
 * shared state: the manager holds the single focused and hovered widget, while every ancestor's
 * FocusedChild records the path down to it. Redraw requests bubble up from a widget to every
 * ancestor, and the manager reference is pushed down to children when it is set or when a child is
 * added.
 */
using System;
using System.Collections.Generic;

using Phase.NET.Modules;
using Phase.NET.GfxBase;

namespace Phase.NET.GUI.Helper
{
    public class Widget
    {
        /// <summary>
        /// Stored as a ushort bit mask; StickyFocus and CanGetFocus sit in the top two bits, and
        /// Default (Enabled | Visible = 3) leaves CanGetFocus clear, so a new widget cannot take
        /// focus until CanGetFocus is set.
        /// </summary>
        [Flags]
        protected enum WidgetFlags : ushort
        {
            None        = 0,
            Enabled     = 1 << 0,
            Visible     = 1 << 1,
            Checked     = 1 << 2,
            StickyFocus = 1 << 14,
            CanGetFocus = 1 << 15,
            Default     = Enabled | Visible,
        };
        #region Member Variables
        /// <summary>
        /// Position is relative to the parent's top-left corner; AbsoluteArea and
        /// AbsoluteClippedArea turn it into screen coordinates.
        /// </summary>
        private Rectangle2D<float>             mArea;

        private string                         mText;
        private bool                           mNeedRedraw = true;
        private float                          mAlpha      = 1.0f;
        private string                         mName       = string.Empty;

        protected GUIManager                   mGUIMgr;
        /// <summary>
        /// Order matters: the last node is rendered last and is tried first by HandleEvent and
        /// FindWidgetUnderMouse, which is why MoveToFront appends and MoveToBack prepends.
        /// </summary>
        protected LinkedList<Widget>           mChildren;
        private Widget                         mParent;
        private WidgetFlags                    mFlags;
        /// <summary>
        /// The child on the path toward the focused widget, kept per level so focus can be restored
        /// by walking down from any ancestor.
        /// </summary>
        private Widget                         mFocusedChild;
        private object                         mTag;
        // internal data for renderer next to widget
        private IBitmapFont                    mFont;
        protected RenderDataBase               mRenderData;

        // Events
        LosingFocusHandler mLosingFocus;
        // Got*
        GotEnabledHandler mGotEnabled;
        GotDisabledHandler mGotDisabled;
        GotVisibleHandler mGotVisible;
        GotInvisibleHandler mGotInvisible;
        GotFocusHandler mGotFocus;
        EventHandler mGotMouse;
        EventHandler mLostMouse;
        ActivatedHandler mActivated;
        EventHandler mMouseDown;
        EventHandler mMouseUp;

        DrawHandler mDrawWidget;
        #endregion
        #region Constructor/Destructor
        /// <summary>
        /// Starts enabled, visible and needing a redraw, with no parent or manager; a manager
        /// arrives later through the Manager setter or AddChild.
        /// </summary>
        internal Widget()
        {
            mText       = string.Empty;
            mFlags      = WidgetFlags.Default;
            mFocusedChild = null;
            mChildren   = new LinkedList<Widget>();
            NeedRedraw  = true;
        }
        internal Widget(Rectangle2D<float> _area) : this()
        {
            Area    = _area;
        }
        internal Widget(float _x, float _y, float _w, float _h) : this(new Rectangle2D<float>(_x, _y, _w, _h))
        {
        }
        #endregion
        #region Properties
        public virtual float X
        {
            get { return mArea.X; }
            set { mArea.X = value; }
        }
        public virtual float Y
        {
            get { return mArea.Y; }
            set { mArea.Y = value; }
        }
        public virtual float Width
        {
            get { return mArea.Width; }
            set { mArea.Width = value; }
        }
        public virtual float Height
        {
            get { return mArea.Height; }
            set { mArea.Height = value; }
        }
        public float Alpha
        {
            get { return mAlpha; }
            set { mAlpha = value; }
        }
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public IBitmapFont Font
        {
            get { return mFont; }
            set { mFont = value; }
        }

        /// <summary>
        /// Unlike X and Y, setting Position also asks the manager to recompute which widget is
        /// under the mouse, since moving the widget can change that.
        /// </summary>
        public virtual Position2D<float> Position
        {
            get { return mArea.Position; }
            set
            {
                mArea.Position = value;
                if(mGUIMgr != null)
                    mGUIMgr.RefreshMouseOver();
            }
        }
        public virtual Position2D<float> Size
        {
            get { return mArea.Size; }
            set { mArea.Size = value; }
        }
        public virtual Rectangle2D<float> Area
        {
            get { return mArea; }
            set { mArea = value; }
        }
        /// <summary>
        /// Adds the parent's absolute X and Y to this widget's own offset, recursively up to the
        /// root, which returns its own area; e.g. parent absolute (10,20) and child area
        /// (5,5,30,10) give (15,25,30,10).
        /// </summary>
        public Rectangle2D<float> AbsoluteArea
        {
            get
            {
                if(mParent == null)
                    return mArea;

                Rectangle2D<float> parentArea = mParent.AbsoluteArea;
                Rectangle2D<float> screenArea = new Rectangle2D<float>(parentArea.X +     mArea.X,
                                                                       parentArea.Y +     mArea.Y,
                                                                       mArea.Width,
                                                                       mArea.Height);
                return screenArea;
            }
        }
        /// <summary>
        /// Same walk as AbsoluteArea, but offset and size are first bounded to the parent's clipped
        /// rectangle; e.g. parent clipped (10,20,100,50) and child (90,40,30,30) give X 90, Y 40,
        /// then width and height capped at 100-90 and 50-40, so the result is (100,60,10,10).
        /// </summary>
        public Rectangle2D<float> AbsoluteClippedArea
        {
            get
            {
                if(mParent == null)
                    return mArea;

                Rectangle2D<float> parentArea = mParent.AbsoluteClippedArea;
                Rectangle2D<float> screenArea = new Rectangle2D<float>();
                screenArea.X      = ClampedValue<float>.Clamp(mArea.X, 0f, parentArea.Width);
                screenArea.Y      = ClampedValue<float>.Clamp(mArea.Y, 0f, parentArea.Height);
                screenArea.Width  = ClampedValue<float>.Clamp(mArea.Width,  0f, parentArea.Width - screenArea.X);
                screenArea.Height = ClampedValue<float>.Clamp(mArea.Height, 0f, parentArea.Height - screenArea.Y);
                screenArea.X     += parentArea.X;
                screenArea.Y     += parentArea.Y;
                return screenArea;
            }
        }
        public GUIManager Manager
        {
            get { return mGUIMgr; }
            internal set { SetManager(value); }
        }
        public Widget Parent
        {
            get { return mParent; }
        }
        /// <summary>
        /// False when there is no manager; otherwise true only if the manager's single focused
        /// widget is this one.
        /// </summary>
        public bool HasFocus
        {
            get
            {
                if(Manager == null)
                    return false;
                return Manager.Focused == this;
            }
        }
        public bool HasMouse
        {
            get
            {
                if(Manager == null)
                    return false;
                return Manager.UnderMouse == this;
            }
        }
        public string Text
        {
            get { return mText; }
            set 
            { 
                mText = value;
                NeedRedraw = true;
            }
        }

        protected WidgetFlags Flags
        {
            get { return mFlags; }
            set { mFlags = value; }
        }
        public RenderDataBase RenderData
        {
            get { return mRenderData; }
            set { mRenderData = value; }
        }
        /// <summary>
        /// The getter reports effective state: the own flag and every ancestor's Enabled flag must
        /// be set, so re-enabling a child of a disabled parent changes nothing visible and raises
        /// no event.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool enabled = (mFlags & WidgetFlags.Enabled) > 0;
                if(enabled && Parent != null)
                    enabled = Parent.Enabled;
                return enabled;
            }
            set
            {
                // Effective state is compared before and after changing the flag, so events fire
                // only on a real transition.
                bool old = Enabled;
                if(value)
                    mFlags |= WidgetFlags.Enabled;
                else
                    mFlags &= ~WidgetFlags.Enabled;
                
                if(old != Enabled)
                {
                    if(!old)
                    {
                        // When becoming enabled and the parent has no remembered focus path, this
                        // widget claims it without taking focus from the manager.
                        if(Parent != null && Parent.FocusedChild == null && CanGetFocus)
                        {
                            // for when user has focus on actual manager and not a gui widget
                            SetParentFocusChild();
                        }
                        OnGotEnabled();
                    }
                    else
                    {
                        // When becoming disabled, focus moves to the nearest enabled, visible
                        // sibling in any direction; if none exists the manager's focus stays on
                        // this widget.
                        if(HasFocus)
                        {
                            Widget w = FindNearWidget(Direction.Any);
                            if(w != null)
                                w.Focus();
                        }
                        else if(Parent != null && Parent.FocusedChild == this)
                        {
                            // Not focused but on the parent's focus path: the path is moved to a
                            // neighbour so later Focus calls on an ancestor do not land on a
                            // disabled widget.
                            Widget w = FindNearWidget(Direction.Any);
                            if(w != null)
                                w.SetParentFocusChild();
                        }
                        OnGotDisabled();
                    }
                }
            }
        }
        public bool Visible
        {
            get
            {
                // Like Enabled, visibility is effective only when every ancestor's Visible flag is
                // also set.
                bool visible = (mFlags & WidgetFlags.Visible) > 0;
                if(visible && Parent != null)
                    visible = Parent.Visible;
                return visible;
            }
            set
            {
                bool old = Visible;
                if(value)
                    mFlags |= WidgetFlags.Visible;
                else
                    mFlags &= ~WidgetFlags.Visible;

                if(old != Visible)
                {
                    // gui change requiring new render
                    foreach(Widget w in mChildren)
                    {
                        w.NeedRedraw = true;
                    }
                    if(!old)
                        OnGotVisible();
                    else
                        OnGotInvisible();
                }
            }
        }
        public bool CanGetFocus
        {
            get { return (mFlags & WidgetFlags.CanGetFocus) > 0; }
            set 
            {
                if(value)
                    mFlags |= WidgetFlags.CanGetFocus;
                else
                    mFlags &= ~WidgetFlags.CanGetFocus;
            }
        }
        public bool StickyFocus
        {
            get { return (mFlags & WidgetFlags.StickyFocus) > 0; }
            set 
            {
                if(value)
                    mFlags |= WidgetFlags.StickyFocus;
                else
                    mFlags &= ~WidgetFlags.StickyFocus;
            }
        }
        /// <summary>
        /// Setting true propagates to every ancestor so the root learns that something below
        /// changed; setting false affects only this widget.
        /// </summary>
        public virtual bool NeedRedraw
        {
            get { return mNeedRedraw; }
            set 
            { 
                mNeedRedraw = value;
                if(mNeedRedraw && Parent != null)
                    Parent.NeedRedraw = true;
            }
        }
        public bool HasChildren
        {
            get { return mChildren.Count > 0; }
        }
        public bool IsEnabledAndVisible
        {
            get { return Enabled && Visible; }
        }
        public Widget FocusedChild
        {
            get { return mFocusedChild; }
            protected set { mFocusedChild = value; }
        }
        public virtual bool IsSelfDrawing
        {
            get { return false; }
        }
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        #endregion
        #region Events
        /// <summary>
        /// Each accessor builds a new combined delegate and publishes it with a compare-and-swap,
        /// retrying if another thread replaced the field between the read and the write, so
        /// concurrent adds and removes are not lost without taking a lock.
        /// </summary>
        public event LosingFocusHandler LosingFocus
        {
            add
            {
                LosingFocusHandler handler;
                LosingFocusHandler newHandler;

                do {
                    handler = mLosingFocus;
                    newHandler = (handler + value);
                } while(System.Threading.Interlocked.CompareExchange<LosingFocusHandler>(ref mLosingFocus, newHandler, handler) != handler);
            }
            remove
            {
                LosingFocusHandler handler;
                LosingFocusHandler newHandler;

                do {
                    handler = mLosingFocus;
                    newHandler = (handler - value);
                } while(System.Threading.Interlocked.CompareExchange<LosingFocusHandler>(ref mLosingFocus, newHandler, handler) != handler);
            }
        }

        public event GotEnabledHandler GotEnabled
        {
            add
            {
                GotEnabledHandler handler;
                GotEnabledHandler newHandler;

                do {
                    handler = mGotEnabled;
                    newHandler = (handler + value);
                } while(System.Threading.Interlocked.CompareExchange<GotEnabledHandler>(ref mGotEnabled, newHandler, handler) != handler);
            }
            remove
            {
                GotEnabledHandler handler;
                GotEnabledHandler newHandler;

                do {
                    handler = mGotEnabled;
                    newHandler = (handler - value);
                } while(System.Threading.Interlocked.CompareExchange<GotEnabledHandler>(ref mGotEnabled, newHandler, handler) != handler);
            }
        }
        public event GotDisabledHandler GotDisabled
        {
            add
            {
                GotDisabledHandler handler;
                GotDisabledHandler newHandler;

                do {
                    handler = mGotDisabled;
                    newHandler = (handler + value);
                } while(System.Threading.Interlocked.CompareExchange<GotDisabledHandler>(ref mGotDisabled, newHandler, handler) != handler);
            }
            remove
            {
                GotDisabledHandler handler;
                GotDisabledHandler newHandler;

                do {
                    handler = mGotDisabled;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<GotDisabledHandler>(ref mGotDisabled, newHandler, handler) != handler);
            }
        }
        public event GotVisibleHandler GotVisible
        {
            add
            {
                GotVisibleHandler handler;
                GotVisibleHandler newHandler;

                do {
                    handler = mGotVisible;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<GotVisibleHandler>(ref mGotVisible, newHandler, handler) != handler);
            }
            remove
            {
                GotVisibleHandler handler;
                GotVisibleHandler newHandler;

                do {
                    handler = mGotVisible;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<GotVisibleHandler>(ref mGotVisible, newHandler, handler) != handler);
            }
        }
        public event GotInvisibleHandler GotInvisible
        {
            add
            {
                GotInvisibleHandler handler;
                GotInvisibleHandler newHandler;

                do {
                    handler = mGotInvisible;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<GotInvisibleHandler>(ref mGotInvisible, newHandler, handler) != handler);
            }
            remove
            {
                GotInvisibleHandler handler;
                GotInvisibleHandler newHandler;

                do {
                    handler = mGotInvisible;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<GotInvisibleHandler>(ref mGotInvisible, newHandler, handler) != handler);
            }
        }
        public event GotFocusHandler GotFocus
        {
            add
            {
                GotFocusHandler handler;
                GotFocusHandler newHandler;

                do {
                    handler = mGotFocus;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<GotFocusHandler>(ref mGotFocus, newHandler, handler) != handler);
            }
            remove
            {
                GotFocusHandler handler;
                GotFocusHandler newHandler;

                do {
                    handler = mGotFocus;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<GotFocusHandler>(ref mGotFocus, newHandler, handler) != handler);
            }
        }
        /// <summary>
        /// GotMouse and LostMouse handlers are invoked with null event arguments by OnGotMouse and
        /// OnLostMouse.
        /// </summary>
        public event EventHandler GotMouse
        {
            add
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mGotMouse;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mGotMouse, newHandler, handler) != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mGotMouse;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mGotMouse, newHandler, handler) != handler);
            }
        }
        public event EventHandler LostMouse
        {
            add
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mLostMouse;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mLostMouse, newHandler, handler) != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mLostMouse;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mLostMouse, newHandler, handler) != handler);
            }
        }
        public event ActivatedHandler Activated
        {
            add
            {
                ActivatedHandler handler;
                ActivatedHandler newHandler;

                do {
                    handler = mActivated;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<ActivatedHandler>(ref mActivated, newHandler, handler) != handler);
            }
            remove
            {
                ActivatedHandler handler;
                ActivatedHandler newHandler;

                do {
                    handler = mActivated;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<ActivatedHandler>(ref mActivated, newHandler, handler) != handler);
            }
        }
        public event EventHandler MouseDown
        {
            add
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mMouseDown;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mMouseDown, newHandler, handler) != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mMouseDown;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mMouseDown, newHandler, handler) != handler);
            }
        }
        public event EventHandler MouseUp
        {
            add
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mMouseUp;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mMouseUp, newHandler, handler) != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler newHandler;

                do {
                    handler = mMouseUp;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<EventHandler>(ref mMouseUp, newHandler, handler) != handler);
            }
        }
        public event DrawHandler DrawWidget
        {
            add
            {
                DrawHandler handler;
                DrawHandler newHandler;

                do {
                    handler = mDrawWidget;
                    newHandler = (handler + value);
                } while (System.Threading.Interlocked.CompareExchange<DrawHandler>(ref mDrawWidget, newHandler, handler) != handler);
            }
            remove
            {
                DrawHandler handler;
                DrawHandler newHandler;

                do {
                    handler = mDrawWidget;
                    newHandler = (handler - value);
                } while (System.Threading.Interlocked.CompareExchange<DrawHandler>(ref mDrawWidget, newHandler, handler) != handler);
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Requires a manager, since Manager is dereferenced without a check. Mouse button handlers
        /// fire first for every such event; the widget under the mouse, then the focused widget,
        /// get a chance to act on navigation input before the child tree sees it.
        /// </summary>
        internal bool _HandleEvent(EventBase _evt)
        {
            if(_evt.EventType == EventTypes.MouseDown)
            {
                if(mMouseDown != null)
                {
                    mMouseDown(this, new EventArgs());
                }
            }
            if(_evt.EventType == EventTypes.MouseUp)
            {
                if(mMouseUp != null)
                {
                    mMouseUp(this, new EventArgs());
                }
            }
            if(Manager.UnderMouse != null && Manager.UnderMouse.HandleFocusedEvent(_evt))
                return true;
            if(Manager.Focused != null && Manager.Focused.HandleFocusedEvent(_evt))
                return true;
            // Only when the children do not consume it and nothing holds focus does this widget
            // try its own directional navigation.
            bool v = HandleEvent(_evt);
            if(!v && Manager.Focused == null)
                return HandleFocusedEvent(_evt);
            return v;
        }
        internal void _Process(float _deltaTime)
        {
            Process(_deltaTime);
        }
        internal void _Render()
        {
            if(Manager != null)
                Render();
        }
        #endregion

        #region Virtual Methods
        /// <summary>
        /// Gives this widget the manager's default font if it has none yet, then pushes the manager
        /// down so the whole subtree shares it; assigning through the Manager property recurses
        /// into each child's SetManager.
        /// </summary>
        protected virtual void SetManager(GUIManager _mgr)
        {
            mGUIMgr = _mgr;
            if(mFont == null && _mgr != null)
                mFont = _mgr.DefaultFont;
            foreach(Widget w in mChildren)
            {
                if(w.Manager != Manager)
                    w.Manager = Manager;
            }
        }

        /// <summary>
        /// Walks children from front-most (last) to back-most and stops at the first that reports
        /// it handled the event.
        /// </summary>
        protected virtual bool HandleEvent(EventBase _evt)
        {
            bool retVal = false;
            for(LinkedListNode<Widget> w = mChildren.Last; w != null; w = w.Previous)
            {
                if(w.Value.HandleEvent(_evt))
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Arrow keys and pad directions are mapped to a neighbour; any other event leaves handled
        /// false.
        /// </summary>
        protected virtual bool HandleFocusedEvent(EventBase _evt)
        {
            bool handled = false;
            Widget newFocus = null;

            switch(_evt.EventType)
            {
                case EventTypes.Key:
                {
                    // Every event of type Key is treated as a KeyUpEvent here.
                    KeyUpEvent kue = (KeyUpEvent)_evt;
                    switch(kue.KeyCode)
                    {
                        case KeyCodes.Up:
                            newFocus = FindNearWidget(Direction.Above);
                            handled = true;
                            break;
                        case KeyCodes.Down:
                            newFocus = FindNearWidget(Direction.Below);
                            handled = true;
                            break;
                        case KeyCodes.Left:
                            newFocus = FindNearWidget(Direction.Left);
                            handled = true;
                            break;
                        case KeyCodes.Right:
                            newFocus = FindNearWidget(Direction.Right);
                            handled = true;
                            break;
                    }
                } break;
                case EventTypes.PadDirectionChanged:
                {
                    PadDirectionChangedEvent pdce = (PadDirectionChangedEvent)_evt;
                    switch(pdce.Direction)
                    {
                        case PadDirection.Up:
                            newFocus = FindNearWidget(Direction.Above);
                            handled = true;
                            break;
                        case PadDirection.Down:
                            newFocus = FindNearWidget(Direction.Below);
                            handled = true;
                            break;
                        case PadDirection.Left:
                            newFocus = FindNearWidget(Direction.Left);
                            handled = true;
                            break;
                        case PadDirection.Right:
                            newFocus = FindNearWidget(Direction.Right);
                            handled = true;
                            break;
                    }
                } break;
            }

            // A recognised direction with no neighbour falls back to the first focusable widget in
            // this subtree, preferring descendants over this widget.
            if(newFocus == null && handled)
                newFocus = FindWidgetForFocus();

            // If no target was found at all, the event is reported as unhandled so other code may
            // use it.
            if(newFocus != null)
                newFocus.Focus();
            else
                handled = false;

            return handled;
        }

        /// <summary>
        /// The next node is read before calling the child, so a child may remove itself from the
        /// list during Process without breaking the walk.
        /// </summary>
        protected virtual void Process(float _deltaTime)
        {
            LinkedListNode<Widget> next;
            for(LinkedListNode<Widget> child = mChildren.First; child != null; child = next)
            {
                next = child.Next;
                child.Value.Process(_deltaTime);
            }
        }
        /// <summary>
        /// Draws children in list order, so later children appear over earlier ones.
        /// </summary>
        internal virtual void Render()
        {
            foreach(Widget w in mChildren)
            {
                w.Render();
            }
        }
        #endregion

        #region Methods
        public void Show()
        {
            Visible = true;
        }
        public void Hide()
        {
            Visible = false;
        }
        /// <summary>
        /// Detaching from the old parent goes through RemoveChild, which can also clear the
        /// manager's focus and hover if the child held them.
        /// </summary>
        public void AddChild(Widget _obj)
        {
            if(_obj.Manager != Manager)
                _obj.Manager = Manager;
            if(_obj.mParent != null)
                _obj.mParent.RemoveChild(_obj);
            if(_obj.mGUIMgr != mGUIMgr)
                _obj.mGUIMgr = mGUIMgr;
            _obj.mParent = this;
            // New children go to the end, so they become front-most in drawing and hit-testing.
            mChildren.AddLast(_obj);
            // The first child added becomes the focus path; a later focusable child replaces a
            // non-focusable one, but never a focusable one.
            if(FocusedChild == null ||
               (!FocusedChild.CanGetFocus && _obj.CanGetFocus))
                FocusedChild = _obj;
            if(mGUIMgr != null)
                mGUIMgr.RefreshMouseOver();
        }
        /// <summary>
        /// Focus and hover are cleared even when the widget was not a child, because those checks
        /// do not depend on the removal result; HasFocus and HasMouse are false without a manager,
        /// so the dereferences only run with one.
        /// </summary>
        public void RemoveChild(Widget _obj)
        {
            if(mChildren.Remove(_obj))
            {
                _obj.mParent = null;
            }
            if(FocusedChild == _obj)
            {
                FocusedChild = null;
            }
            if(_obj.HasFocus)
                _obj.Manager.Focused = null;
            if(_obj.HasMouse)
                _obj.Manager.UnderMouse = null;
        }

        public void RemoveAllChildren()
        {
            // RemoveChild removes from mChildren, so enumerating it directly while removing would
            // throw; iterating a copy avoids that.
            List<Widget> l = new List<Widget>(mChildren); // copy list and clear it to prevent re-iterating
            foreach(Widget i in l)
            {
                RemoveChild(i);
            }
            mChildren.Clear();
        }

        /// <summary>
        /// Last is non-null here because this widget is in the parent's list.
        /// </summary>
        public void MoveToFront()
        {
            if(mParent == null)
                return;
            if(mParent.mChildren.Last.Value == this)
                return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.AddLast(this);
        }

        public void MoveToBack()
        {
            if(mParent == null)
                return;
            if(mParent.mChildren.First.Value == this)
                return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.AddFirst(this);
        }

        /// <summary>
        /// Releases renderer resources for the whole subtree, children before the parent.
        /// </summary>
        private void Destroy()
        {
            foreach(Widget w in mChildren)
            {
                w.Destroy();
            }
            if(Manager != null)
                Manager.Renderer.Destroy(this);
        }

        /// <summary>
        /// For a widget that cannot take focus, the request is forwarded down the remembered focus
        /// path until a focusable widget is reached.
        /// </summary>
        public void Focus()
        {
            // Check if we already have the focus.
            if(HasFocus)
                return;

            if(CanGetFocus)
            {
                // Under an invisible parent only the focus path is recorded, so focus lands here
                // once something refocuses the ancestors.
                if(Parent != null && !Parent.Visible)
                {
                    SetParentFocusChild();
                    return;
                }

                //if parent is not visible set our parent's focused child as us, but don't allow us to get focus

                // Check if we are enabled ( and all our parents ).
                if(!Enabled)
                    return;

                // Requires a manager. The old holder is notified first and the switch proceeds
                // only if OnLosingFocus returns true.
                Widget oldFocus = Manager.Focused;
                if(oldFocus != null && !oldFocus.OnLosingFocus(this))
                    return;

                // Set new focus.
                Manager.Focused = this;

                // Set focus chain.
                SetParentFocusChild();

                // Call events
                OnGotFocus(oldFocus);

                // Our appearance has changed.
                NeedRedraw = true;
            }
            else
            {
                if(FocusedChild != null)
                {
                    FocusedChild.Focus();
                }
            }
        }
        /// <summary>
        /// Requires a manager. The previous hover target is told first, and the mouse takes focus
        /// away from the focused widget unless it has StickyFocus.
        /// </summary>
        public void Hover()
        {
            if(HasMouse)
                return;

            Widget oldMouse = Manager.UnderMouse;

            // tell widget that no longer is hover that it has lost mouse
            if(oldMouse != null)
                oldMouse.OnLostMouse(this);
            Manager.UnderMouse = null;

            // By default the mouse steals focus.
            if(Manager.Focused != null)
            {
                if(!Manager.Focused.StickyFocus)
                {
                    Manager.Focused.OnLosingFocus(this);
                    Manager.Focused = null;
                }
            }
            else
            {
                Manager.Focused = null;
            }

            // Check if we are allowed to do anything...
            if(!CanGetFocus)
                return;

            // A non-focusable or disabled widget leaves the manager with no widget under the
            // mouse, since UnderMouse was already cleared above.
            if(!Enabled)
                return;

            // Set new under mouse.
            Manager.UnderMouse = this;

            // Call events.
            OnGotMouse(oldMouse);
        }

        /// <summary>
        /// Writes this widget into its parent's FocusedChild, then the parent into the
        /// grandparent's, up to the root; e.g. root &gt; panel &gt; button makes panel.FocusedChild
        /// = button and root.FocusedChild = panel.
        /// </summary>
        private void SetParentFocusChild()
        {
            if(Parent != null)
            {
                Parent.FocusedChild = this;
                Parent.SetParentFocusChild();
            }
        }

        // returns null if no widget is found.
        protected Widget FindNearWidget(Direction _dir)
        {
            // The root has no siblings to search, which also ends the upward recursion below.
            if(Parent == null)
                return null;

            // widget to return
            Widget nearest = null;
            // placeholder for iterated widgets
            Widget it;
            // temp var for distance calculation
            long nearDist   = long.MaxValue;
            long itDist     = 0;

            Rectangle2D<float> ar = AbsoluteArea;
            // centre of this widget
            Position2D<float> loc = new Position2D<float>(ar.X + ar.Width  / 2f, 
                                                          ar.Y + ar.Height / 2f);

            // Candidates are siblings only, compared by centre points in absolute coordinates.
            foreach(Widget w in Parent.mChildren)
            {
                if(w == this)
                    continue;
                it = w;

                // a widget is only a candidate if it can get focus itself or has children
                if(!it.CanGetFocus && !it.HasChildren)
                    continue;

                // check if the widget is in direction of traveral
                Rectangle2D<float> itr = w.AbsoluteArea;
                Position2D<float> ipt = new Position2D<float>(itr.X + itr.Width  / 2f, 
                                                              itr.Y + itr.Height / 2f);
                // A candidate's centre must lie fully past this widget's edge; e.g. for Above, its
                // centre Y must be less than this widget's top. Direction.Any matches no case, so
                // every sibling passes.
                switch(_dir)
                {
                    case Direction.Above:
                        if(ipt.Y >= ar.Y)
                            continue;
                        break;
                    case Direction.Below:
                        if(ipt.Y <= ar.Y + ar.Height)
                            continue;
                        break;
                    case Direction.Left:
                        if(ipt.X >= ar.X)
                            continue;
                        break;
                    case Direction.Right:
                        if(ipt.X <= ar.X + ar.Width)
                            continue;
                        break;
                }

                if(!it.IsEnabledAndVisible)
                    continue;

                // Squared distance between centres after truncating each difference to long; e.g.
                // differences (3.7, 4.2) become (3, 4), giving 9 + 16 = 25. Ties keep the earlier
                // sibling because only strictly smaller distances replace it.
                Position2D<long> diff = new Position2D<long>();
                diff.X = (long)(ipt.X - loc.X);
                diff.Y = (long)(ipt.Y - loc.Y);
                itDist = diff.X * diff.X + diff.Y * diff.Y;

                if(itDist < nearDist)
                {
                    nearest = it;
                    nearDist = itDist;
                }
            }

            // no widget found, check parents in the hierarchy
            if(nearest == null && Parent != null)
            {
                // With no match among siblings, the search repeats one level up from the parent,
                // so focus can leave the current group.
                nearest = Parent.FindNearWidget(_dir);
            }

            return nearest;
        }

        /// <summary>
        /// Matches the exact runtime type only, not subclasses, and looks only at direct children.
        /// </summary>
        internal T[] GetChildrenOfType<T>() where T : Widget
        {
            List<T> ts = new List<T>();

            foreach(Widget w in mChildren)
            {
                if(w.GetType() == typeof(T))
                    ts.Add((T)w);
            }

            return ts.ToArray();
        }
        #endregion

        #region Widget Finding Methods
        /// <summary>
        /// Depth-first, this widget before its children and children in list order, returning the
        /// first name match or null.
        /// </summary>
        public Widget FindWidget(string _name)
        {
            if(Name == _name)
                return this;
            Widget match;
            foreach(Widget w in mChildren)
            {
                match = w.FindWidget(_name);
                if(match != null)
                {
                    return match;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null both when no widget has the name and when the first match is not a T.
        /// </summary>
        public T FindWidget<T>(string _name) where T : Widget
        {
            return FindWidget(_name) as T;
        }
        /// <summary>
        /// Checks whether the given widget is this one or anywhere in this subtree; a null argument
        /// returns null unless this reference equals it.
        /// </summary>
        public Widget FindWidget(Widget _w)
        {
            if(this == _w)
                return this;
            if(_w == null)
                return null;
            Widget match;
            foreach(Widget w in mChildren)
            {
                match = w.FindWidget(_w);
                if(match != null)
                {
                    return match;
                }
            }
            return null;
        }
        #endregion

        #region Event Calls
        /// <summary>
        /// Raises LosingFocus and marks the widget dirty; it returns true in every case, so Focus
        /// and Hover proceed with the switch.
        /// </summary>
        protected bool OnLosingFocus(Widget _newFocus)
        {
            EventData ed = new EventData(this);

            if(mLosingFocus != null)
            {
                mLosingFocus(ed);
            }
            NeedRedraw = true;
            return true;
        }
        protected void OnGotEnabled()
        {
            EventData ed = new EventData(this);
            if(mGotEnabled != null)
            {
                mGotEnabled(ed);
            }
            NeedRedraw = true;
        }
        protected void OnGotDisabled()
        {
            EventData ed = new EventData(this);
            if(mGotDisabled != null)
            {
                mGotDisabled(ed);
            }
            NeedRedraw = true;
        }
        protected void OnGotVisible()
        {
            EventData ed = new EventData(this);
            if(mGotVisible != null)
            {
                mGotVisible(ed);
            }
            NeedRedraw = true;
        }
        protected void OnGotInvisible()
        {
            EventData ed = new EventData(this);
            if(mGotInvisible != null)
            {
                mGotInvisible(ed);
            }
            NeedRedraw = true;
        }
        protected void OnGotFocus(Widget _oldFocus)
        {
            EventData ed = new EventData(this);
            if(mGotFocus != null)
            {
                mGotFocus(ed);
            }
            NeedRedraw = true;
        }
        /// <summary>
        /// Marks the widget dirty before notifying, unlike the other On* methods which notify
        /// first.
        /// </summary>
        protected void OnGotMouse(Widget _oldMouse)
        {
            NeedRedraw = true;
            if(mGotMouse != null)
            {
                mGotMouse(this, null);
            }
        }
        internal void OnLostMouse(Widget _newMouse)
        {
            NeedRedraw = true;
            if(mLostMouse != null)
            {
                mLostMouse(this, null);
            }
        }
        /// <summary>
        /// Reports whether any DrawWidget handler was attached and called, so a false result means
        /// no custom drawing took place.
        /// </summary>
        internal bool OnDrawWidget(Rectangle2D<float> _area)
        {
            if(mDrawWidget != null)
                mDrawWidget(new DrawEventData(this, _area));
            else
                return false;
            return true;
        }

        protected void OnActivated(EventKey _key)
        {
            ActivatedEventData ed = new ActivatedEventData(this, _key);
            if(mActivated != null)
            {
                mActivated(ed);
            }
            NeedRedraw = true;
        }
        #endregion

        // returns null if no widget found
        internal Widget FindWidgetUnderMouse(int _x, int _y)
        {
            // The root is never a hit itself, and a widget that cannot take focus is not
            // hit-tested, though its children still are.
            Widget result = null;
            // if I am not the root (meaning i am a real widget not a container for other widgets)
            if(this != Manager.Root && CanGetFocus)
            {

                // Bounds are inclusive, using the absolute position plus own size; e.g. absolute X
                // 10 and Width 20 accept X from 10 to 30. A focusable widget missed by the point
                // returns null without searching its children.
                if(_x < AbsoluteArea.X)
                    return null;
                if(_y < AbsoluteArea.Y)
                    return null;
                if(_x > AbsoluteArea.X + Width)
                    return null;
                if(_y > AbsoluteArea.Y + Height)
                    return null;
                result = this;
            }
            // Front-most children are tested first, and any hit among them replaces this widget as
            // the result.
            for(LinkedListNode<Widget> child = mChildren.Last; child != null; child = child.Previous)
            {
                Widget w = child.Value.FindWidgetUnderMouse(_x, _y);
                if(w != null)
                {
                    result = w;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers a focusable descendant over this widget, searching children in list order, and
        /// ignores whether candidates are enabled or visible.
        /// </summary>
        private Widget FindWidgetForFocus()
        {
            Widget retVal = null;
            if(CanGetFocus)
                retVal = this;
            foreach(Widget w in mChildren)
            {
                Widget match = w.FindWidgetForFocus();
                if(match != null)
                {
                    return match;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Unlisted buttons map to PadA.
        /// </summary>
        protected EventKey EventKeyFromPadButton(PadButton _padButton)
        {
            switch(_padButton)
            {
                case PadButton.A:
                    return EventKey.PadA;
                case PadButton.B:
                    return EventKey.PadB;
                case PadButton.X:
                    return EventKey.PadX;
                case PadButton.Y:
                    return EventKey.PadY;
                case PadButton.LeftShoulder:
                    return EventKey.LShoulder;
                case PadButton.RightShoulder:
                    return EventKey.RShoulder;
                default:
                    return EventKey.PadA;
            }
        }
        /// <summary>
        /// Both left and right Control map to Ctrl and both Alt keys to Alt; unlisted keys map to
        /// Enter.
        /// </summary>
        protected EventKey EventKeyFromKey(KeyCodes _keyCode)
        {
            switch(_keyCode)
            {
                case KeyCodes.Return:
                    return EventKey.Enter;
                case KeyCodes.Space:
                    return EventKey.Space;
                case KeyCodes.ControlL:
                case KeyCodes.ControlR:
                    return EventKey.Ctrl;
                case KeyCodes.AltL:
                case KeyCodes.AltR:
                    return EventKey.Alt;
                default:
                    return EventKey.Enter;
            }
        }
    }
}
