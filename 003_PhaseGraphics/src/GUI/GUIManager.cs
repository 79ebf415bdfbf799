/*
 * Keeps a root widget, a stack of modal widgets and the current focus, hover and pressed widgets,
 * and routes input events, per-frame updates and drawing through them. HandleEvent first drops
 * hidden modals from the top of the stack, then uses mouse moves to find the hovered widget. Mouse
 * presses and releases go straight to that widget. Every other event goes to the top modal, or to
 * the root when no modal is open. LoadMyGUILayout builds a widget tree from an XML layout file.
 * Add, Remove and ShowModal keep the tracked widgets and the modal stack in step with the tree.
 */
using System;
using System.Collections.Generic;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using System.Xml;
using System.Xml.XPath;
using Phase.NET.GfxBase;

namespace Phase.NET.GUI
{
    public class GUIManager
    {
        /// <summary>
        /// Signature for the ButtonClickEvent handlers, which OnButtonClick raises with no
        /// arguments.
        /// </summary>
        public delegate void ButtonClickDelegate();
        public event ButtonClickDelegate ButtonClickEvent;

        public const Int32 ITEM_NONE = -1;

        private Widget mRoot;
        private Widget mFocused;
        private Widget mUnderMouse;
        private Widget mPressedWidget;

        private IRenderer mRenderer;
        /// <summary>
        /// Modal widgets in newest-first order: ShowModal inserts at the front, so First is always
        /// the active modal.
        /// </summary>
        private LinkedList<Widget> mModalStack;
        private IBitmapFont mDefaultFont;
        /// <summary>
        /// The most recent mouse move, kept so RefreshMouseOver can replay it after the widget tree
        /// changes.
        /// </summary>
        private MouseMoveEvent mLastMoveEvent;

        public Widget Root
        {
            get { return mRoot; }
        }

        public Widget Focused
        {
            get
            {
                return mFocused;
            }
            internal set
            {
                mFocused = value;
            }
        }

        public Widget UnderMouse
        {
            get
            {
                return mUnderMouse;
            }
            internal set
            {
                mUnderMouse = value;
            }
        }

        public Widget PressedWidget
        {
            get
            {
                return mPressedWidget;
            }
            internal set
            {
                mPressedWidget = value;
            }
        }


        public IRenderer Renderer
        {
            get
            {
                return mRenderer;
            }
            set
            {
                mRenderer = value;
            }
        }

        public IBitmapFont DefaultFont
        {
            get
            {
                return mDefaultFont;
            }
            set
            {
                mDefaultFont = value;
            }
        }

        /// <summary>
        /// The root gets this manager and starts with focus, so events have a target before any
        /// widget is added.
        /// </summary>
        public GUIManager()
        {
            mRoot = new Widget();
            mRoot.Manager = this;
            mRenderer = new Renderer();
            mFocused = mRoot;
            mModalStack = new LinkedList<Widget>();
        }

        /// <summary>
        /// Only runs while a renderer is set and sets it to null afterwards, so calling it a second
        /// time does nothing.
        /// </summary>
        public void Shutdown()
        {
            if (mRenderer != null)
            {
                Clear();
                mRenderer.Shutdown();
                mRenderer = null;
            }
        }

        /// <summary>
        /// Returns the bool from whichever widget's _HandleEvent is finally called.
        /// </summary>
        public bool HandleEvent(EventBase _evt)
        {
            Widget modal = null;
            // A top modal that has become invisible is popped. If another modal is below it, that
            // one is focused and the event is handled again from the start. Several hidden modals
            // stacked up are therefore removed one after another through recursion.
            if (mModalStack.Count > 0)
            {
                modal = mModalStack.First.Value;
                if (!modal.Visible)
                {
                    mModalStack.RemoveFirst();
                    if (mModalStack.Count > 0)
                    {
                        modal = mModalStack.First.Value;
                        modal.Focus();
                        return HandleEvent(_evt);
                    }
                    else
                    {
                        modal = null;
                    }
                }
            }

            // Hit testing is limited to the top modal while one is open, so widgets behind it
            // never get hover.
            if (_evt.EventType == EventTypes.MouseMove)
            {
                mLastMoveEvent = _evt as MouseMoveEvent;
                if (Renderer != null)
                {
                    Renderer.SetMousePosition(((MouseMoveEvent)_evt).X, ((MouseMoveEvent)_evt).Y);
                }

                Widget underMouse = null;
                if (modal != null)
                {
                    underMouse = modal.FindWidgetUnderMouse(((MouseMoveEvent)_evt).X, ((MouseMoveEvent)_evt).Y);
                }
                else
                {
                    underMouse = Root.FindWidgetUnderMouse(((MouseMoveEvent)_evt).X, ((MouseMoveEvent)_evt).Y);
                }

                if (underMouse != null)
                {
                    underMouse.Hover();
                }
                else if (UnderMouse != null)
                {
                    Root.Hover();
                }
            }

            // A press records the hovered widget. A release is delivered to a widget only if it is
            // still hovered and is the same widget that got the press. Releasing elsewhere clears
            // PressedWidget and lets the event fall through to the modal or root below.
            if (_evt.EventType == EventTypes.MouseDown)
            {
                if (UnderMouse != null)
                {
                    PressedWidget = UnderMouse;
                    return UnderMouse._HandleEvent(_evt);
                }
            }
            else if (_evt.EventType == EventTypes.MouseUp)
            {
                if (UnderMouse != null && UnderMouse == PressedWidget)
                {
                    return UnderMouse._HandleEvent(_evt);
                }
                else
                {
                    PressedWidget = null;
                }
            }

            // Mouse moves, unmatched releases and all other event types end here. They reach the
            // top modal when one exists, otherwise the root.
            if (mModalStack.Count > 0)
            {
                modal = mModalStack.First.Value;
                return modal._HandleEvent(_evt);
            }
            else
            {
                return Root._HandleEvent(_evt);
            }
        }

        /// <summary>
        /// Does nothing until at least one mouse move has been seen.
        /// </summary>
        public void RefreshMouseOver()
        {
            if (mLastMoveEvent == null)
            {
                return;
            }

            HandleEvent(mLastMoveEvent);
        }

        public void Process(double _deltaTime)
        {
            // The double time step is narrowed to float for the widget tree.
            mRoot._Process((float)_deltaTime);
        }

        public void Render()
        {
            // The top modal is drawn after the root tree, so it appears over everything else.
            // Lower modals on the stack are not drawn by this call.
            mRoot._Render();

            if (mModalStack.Count > 0)
            {
                mModalStack.First.Value._Render();
            }
        }

        public void Add(Widget _obj)
        {
            // Widgets with no font of their own get the default font before they join the root.
            if (_obj.Font == null)
            {
                _obj.Font = mDefaultFont;
            }
            mRoot.AddChild(_obj);

            // Replays the last mouse move so hover state takes the new widget into account at
            // once.
            RefreshMouseOver();
        }

        public void Remove(Widget _obj)
        {
            if (_obj == null)
            {
                return;
            }

            // If the removed widget, or anything inside it, holds focus, hover or the press, that
            // reference is cleared. Without this, later events could be routed to a detached
            // widget.
            if (_obj == Focused || _obj.FindWidget(Focused) != null)
            {
                Focused = null;
            }

            if (_obj == UnderMouse || _obj.FindWidget(UnderMouse) != null)
            {
                UnderMouse = null;
            }

            if (_obj == PressedWidget || _obj.FindWidget(PressedWidget) != null)
            {
                PressedWidget = null;
            }
            
            _obj.Hide();
            _obj._Render();

            // A widget on the modal stack is only taken off the stack, and the new top modal gets
            // focus. Any other widget is detached from the root.
            if (mModalStack.Contains(_obj))
            {
                mModalStack.Remove(_obj);
                if (mModalStack.Count > 0)
                {
                    Widget modal = mModalStack.First.Value;
                    modal.Focus();
                }
            }
            else
            {
                Root.RemoveChild(_obj);
            }
        }

        /// <summary>
        /// Recursive builder. Nodes not named "Widget" and nodes with no type attribute give null.
        /// Each child element is built with this widget as its parent. Finally the widget is
        /// attached to _parent, if there is one, and returned.
        /// </summary>
        private Widget LoadMyGUIWidget(Widget _parent, XmlNode _node)
        {
            if (_node.Name != "Widget")
            {
                return null;
            }

            Widget widget;
            XmlNode position = _node.Attributes.GetNamedItem("position");
            Rectangle2D<float> positionRect = new Rectangle2D<float>();
            if (position != null)
            {
                // The position attribute is split on spaces, ignoring repeats, and read as X, Y,
                // width and height in that order. Without the attribute, the rectangle keeps its
                // default values.
                String[] rect = position.Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                positionRect.X = Single.Parse(rect[0]);
                positionRect.Y = Single.Parse(rect[1]);
                positionRect.Width = Single.Parse(rect[2]);
                positionRect.Height = Single.Parse(rect[3]);
            }

            XmlNode type = _node.Attributes.GetNamedItem("type");
            if (type == null)
            {
                return null;
            }

            XmlNode skin = _node.Attributes.GetNamedItem("skin");
            // The type attribute picks the widget class. A Button whose skin is "ButtonImage"
            // becomes an ImageButton. Unknown types become a Panel.
            if (type.Value == "Window")
            {
                widget = new Window(positionRect);
            }
            else if (type.Value == "StaticImage")
            {
                widget = new StaticImage(positionRect);
            }
            else if (type.Value == "StaticText")
            {
                widget = new Label(positionRect);
            }
            else if (type.Value == "Button")
            {
                if (skin != null && !string.IsNullOrEmpty(skin.Value) && skin.Value == "ButtonImage")
                {
                    widget = new ImageButton(positionRect);
                }
                else
                {
                    widget = new Button(positionRect);
                }
            }
            else if (type.Value == "ItemBox")
            {
                widget = new ListBox(positionRect);
            }
            else
            {
                widget = new Panel(positionRect);
            }

            XmlNode align = _node.Attributes.GetNamedItem("align");
            if (align != null)
            {
                // Centering uses the parent's size, or 1024 by 768 when there is no parent. For
                // example, a 200-wide widget centered horizontally with no parent gets X = 512 -
                // 100 = 412.
                float width = 1024f;
                float height = 768f;
                if (_parent != null)
                {
                    width = _parent.Width;
                    height = _parent.Height;
                }
                if (align.Value.Contains("HCenter"))
                {
                    widget.X = (width / 2.0f) - (widget.Width / 2.0f);
                }

                if (align.Value.Contains("VCenter"))
                {
                    widget.Y = (height / 2.0f) - (widget.Height / 2.0f);
                }

                // Right/Bottom or Left/Bottom only sets a text alignment, and only on Label
                // widgets. If both rules match, the later one wins.
                if (align.Value.Contains("Right") && align.Value.Contains("Bottom") && (widget as Label) != null)
                {
                    (widget as Label).Align = FontAlign.BottomRight;
                }

                if (align.Value.Contains("Left") && align.Value.Contains("Bottom") && (widget as Label) != null)
                {
                    (widget as Label).Align = FontAlign.BottomLeft;
                }
            }
            
            // The caption comes from the value attribute of a child Property element whose key is
            // Widget_Caption.
            XmlNode caption = _node.SelectSingleNode("Property[@key='Widget_Caption']/@value");
            if (caption != null)
            {
                widget.Text = caption.Value;
            }

            XmlNode name = _node.Attributes.GetNamedItem("name");
            if (name != null)
            {
                widget.Name = name.Value;
            }

            // Children are built and attached before this widget is attached to its own parent.
            foreach (XmlNode child in _node.ChildNodes)
            {
                LoadMyGUIWidget(widget, child);
            }

            if (_parent != null)
            {
                _parent.AddChild(widget);
            }

            return widget;
        }

        /// <summary>
        /// Only the first child node of the document element is loaded, and the result is not added
        /// to the manager. The caller passes it to Add or ShowModal.
        /// </summary>
        public Widget LoadMyGUILayout(String _layoutFile)
        {
            XmlTextReader reader = new XmlTextReader(_layoutFile);
            // No external resolver is set on the reader or on the document, so external references
            // in the file are not fetched.
            reader.XmlResolver = null;
            reader.Read();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            reader.Close();

            XmlNode root = doc.DocumentElement;
            Widget parent = LoadMyGUIWidget(null, root.FirstChild);

            return parent;
        }

        public void Clear()
        {
            mRoot.RemoveAllChildren();
        }

        /// <summary>
        /// A widget already on the stack is ignored. Otherwise it is made visible, brought to
        /// front, focused and pushed as the new top modal.
        /// </summary>
        public void ShowModal(Widget _widget)
        {
            if (mModalStack.Contains(_widget))
            {
                return;
            }

            _widget.Manager = this;
            _widget.Visible = true;
            _widget.MoveToFront();
            _widget.Focus();
            mModalStack.AddFirst(_widget);
        }

        /// <summary>
        /// Raises ButtonClickEvent only when at least one handler is subscribed.
        /// </summary>
        internal void OnButtonClick()
        {
            if (ButtonClickEvent != null)
            {
                ButtonClickEvent();
            }
        }

    }
}
