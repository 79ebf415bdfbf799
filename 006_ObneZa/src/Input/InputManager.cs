/*
 * Dispatches input events to a list of input schemes, newest first, and then to an optional
 * default scheme, passing each scheme the shared default handler. The first scheme that reports
 * the event as handled ends the search. HandleEvent rewrites some events before dispatch: two
 * quick, nearby mouse-downs of one button become a double-click event. Mouse moves, stick
 * positions and diagonal pad directions are split into one event per axis. PreviewEvent runs the
 * preview callback over the action sets the schemes map an event to, and FindEventForAction looks
 * up a binding in the same order.
 */
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.Input
{
    public class InputManager
    {
        /// <summary>
        /// AddScheme inserts at the front, so the scheme added last is asked first.
        /// </summary>
        private LinkedList<InputScheme> mSchemes;

        private InputEvent mDefaultHandler;

        private PreviewEvent mPreviewHandler;

        private InputScheme mDefaultScheme;

        //The timeout value for double clicks in milisec
        public static uint mDoubleClickTimeOut = 300;

        /// <summary>
        /// Master-timer time, in milliseconds, of the last mouse-down that opened or reopened a
        /// double-click window.
        /// </summary>
        private int mDoubleClickTimer;

        /// <summary>
        /// Reset to KeyCodes.None after a double click, so a third click starts a new pair instead
        /// of forming another double click.
        /// </summary>
        private KeyCodes mLastMouseButton;

        private Position2D<int> mLastClickPos;

        public InputManager()
        {
            mSchemes = new LinkedList<InputScheme>();

            mDefaultScheme = null;
        }

        public bool Init(InputEvent _defaultHandler, PreviewEvent _previewHandler)
        {
            mDefaultHandler = _defaultHandler;

            mPreviewHandler = _previewHandler;

            // Always returns true; with a null preview callback, PreviewEvent always returns
            // false.
            return true;
        }

        public void Shutdown()
        {
            ClearSchemes();
        }

        public void SetDefaultScheme(InputScheme _scheme)
        {
            mDefaultScheme = _scheme;
        }

        public void ClearSchemes()
        {
            // The default scheme is kept; only the stacked schemes are dropped.
            mSchemes.Clear();
        }

        public void AddScheme(InputScheme _scheme)
        {
            mSchemes.AddFirst(_scheme);
        }

        public void RemoveScheme(InputScheme _scheme)
        {
            mSchemes.Remove(_scheme);
        }

        public bool HandleEvent(EventBase _eve)
        {
            bool tRC = false;

            switch (_eve.EventType)
            {
                case EventTypes.MouseDown:
                    MouseDownEvent tMouseEvent = _eve as MouseDownEvent;
                    int tMsec = Baselib.MasterTimer.GetTimeMS();
                    if (tMouseEvent.MouseButton == mLastMouseButton)
                    {
                        float tX = tMouseEvent.X - mLastClickPos.X;
                        float tY = tMouseEvent.Y - mLastClickPos.Y;
                        float tDist = (float)System.Math.Sqrt(tX * tX + tY * tY);
                        // Example: a left click at (10,10) at 1000 ms and another at (11,12) at
                        // 1200 ms are 2.24 apart and 200 ms apart. Both are under the 3-unit and
                        // 300 ms limits, so they form a double click.
                        if ((tMsec - mDoubleClickTimer) < mDoubleClickTimeOut && tDist < 3)
                        {
                            mDoubleClickTimer = 0;
                            mLastMouseButton = KeyCodes.None;
                            MouseDoubleClickEvent tDoubleEv = new MouseDoubleClickEvent(tMouseEvent.X, tMouseEvent.Y, tMouseEvent.MouseButton);
                            // Only the double-click event is dispatched; the second mouse-down
                            // itself never reaches the schemes.
                            tRC = DoHandleEvent(tDoubleEv);
                            return tRC;
                        }
                        else
                        {
                            // Same button but too late or too far away: this click opens a new
                            // double-click window.
                            mDoubleClickTimer = tMsec;
                        }
                    }
                    else
                    {
                        mDoubleClickTimer = tMsec;
                        mLastMouseButton = tMouseEvent.MouseButton;
                    }
                    // Both branches above fall through to here and then to the final dispatch, so
                    // a mouse-down that is not a double click is dispatched unchanged.
                    mLastClickPos.X = tMouseEvent.X;
                    mLastClickPos.Y = tMouseEvent.Y;
                    break;
                case EventTypes.MouseMove:
                    MouseMoveEvent tMoveEvent = (MouseMoveEvent)_eve;
                    // The move becomes an X-only event and a Y-only event. |= dispatches both even
                    // when the first is handled, and the result is true if either was.
                    MouseMoveEvent tMoveEventX = new MouseMoveEvent(tMoveEvent.X,0);
                    MouseMoveEvent tMoveEventY = new MouseMoveEvent(0,tMoveEvent.Y);
                    tRC = DoHandleEvent(tMoveEventX);
                    tRC |= DoHandleEvent(tMoveEventY);
                    return tRC;
                case EventTypes.PadDirectionChanged:
                    PadDirectionChangedEvent tPadDirEvent = (PadDirectionChangedEvent)_eve;
                    EventBase tEventUpDw;
                    EventBase tEventLeRi;

                    switch (tPadDirEvent.Direction)
                    {
                        case PadDirection.None:
                            return DoHandleEvent(_eve);
                        case PadDirection.Up:
                        case PadDirection.Left:
                        case PadDirection.Right:
                        case PadDirection.Down:
                            // A straight direction is dispatched as a None event first and then as
                            // the original event. Diagonals become their vertical part followed by
                            // their horizontal part, so UpLeft sends Up and then Left.
                            tEventUpDw = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.None);
                            tEventLeRi = _eve;
                            break;
                        case PadDirection.UpLeft:
                            tEventUpDw = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Up);
                            tEventLeRi = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Left);
                            break;
                        case PadDirection.UpRight:
                            tEventUpDw = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Up);
                            tEventLeRi = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Right);
                            break;
                        case PadDirection.DownLeft:
                            tEventUpDw = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Down);
                            tEventLeRi = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Left);
                            break;
                        case PadDirection.DownRight:
                            tEventUpDw = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Down);
                            tEventLeRi = new PadDirectionChangedEvent(tPadDirEvent.Controller, PadDirection.Right);
                            break;
                        default:
                            // Unknown directions are dropped without dispatch.
                            return false;
                    }

                    tRC = DoHandleEvent(tEventUpDw);
                    tRC |= DoHandleEvent(tEventLeRi);
                    return tRC;
                case EventTypes.PadLeftStick:
                    PadLeftStickEvent tPadLeftEv = (PadLeftStickEvent)_eve;
                    // Stick positions are split per axis in the same way as mouse moves.
                    EventBase tEventX = new PadLeftStickEvent(tPadLeftEv.Controller, new Position2D<int>(tPadLeftEv.Position.X, 0));
                    EventBase tEventY = new PadLeftStickEvent(tPadLeftEv.Controller, new Position2D<int>(0, tPadLeftEv.Position.Y));
                    tRC = DoHandleEvent(tEventX);
                    tRC |= DoHandleEvent(tEventY);
                    return tRC;
                case EventTypes.PadRightStick:
                    PadRightStickEvent tPadRightEv = (PadRightStickEvent)_eve;
                    tEventX = new PadRightStickEvent(tPadRightEv.Controller, new Position2D<int>(tPadRightEv.Position.X, 0));
                    tEventY = new PadRightStickEvent(tPadRightEv.Controller, new Position2D<int>(0, tPadRightEv.Position.Y));
                    tRC = DoHandleEvent(tEventX);
                    tRC |= DoHandleEvent(tEventY);
                    return tRC;
            }

            // Every other event type, including mouse-downs not turned into double clicks, goes to
            // the schemes as it is.
            return DoHandleEvent(_eve);
        }


        /// <summary>
        /// Asks the stacked schemes in list order and then the default scheme, stopping at the
        /// first one that handles the event.
        /// </summary>
        private bool DoHandleEvent(EventBase _eve)
        {
            foreach (InputScheme tNextScheme in mSchemes)
            {
                if (tNextScheme.HandleEvent(_eve, mDefaultHandler)) 
                {
                    return true;
                }
            }

            if (mDefaultScheme != null && mDefaultScheme.HandleEvent(_eve, mDefaultHandler))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For each scheme in dispatch order, every action set it maps the event to is offered to
        /// the preview callback. The first true answer ends the search with true.
        /// </summary>
        public bool PreviewEvent(EventBase _eve)
        {
            PreviewEvent tPreview = mPreviewHandler;

            foreach (InputScheme tNextScheme in mSchemes)
            {
                List<ActionSet> tActionSets = tNextScheme.GetActionSet(_eve);

                if (tActionSets.Count < 1)
                {
                    continue;
                }

                foreach (ActionSet tSet in tActionSets)
                {
                    if (tPreview != null && tPreview(tSet.action, tSet.subAction, _eve))
                    {
                        return true;
                    }
                }
            }

            if (mDefaultScheme != null) 
            {
                List<ActionSet> tActionSets = mDefaultScheme.GetActionSet(_eve);

                if (tActionSets.Count < 1)
                {
                    // This gives the same result as falling through, since the default scheme is
                    // the last one checked.
                    return false;
                }

                foreach (ActionSet tSet in tActionSets)
                {
                    if (tPreview != null && tPreview(tSet.action, tSet.subAction, _eve))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public EventBase FindEventForAction(InputAction _action)
        {
            EventBase tEvent = null;

            // The first scheme with a binding wins; the default scheme is consulted only when none
            // has one.
            foreach (InputScheme tNextScheme in mSchemes)
            {
                tEvent = tNextScheme.GetEventForAction(_action);

                if (tEvent != null) 
                {
                    break;
                }
            }

            if (tEvent == null && mDefaultScheme != null)
            {
                tEvent = mDefaultScheme.GetEventForAction(_action);
            }

            return tEvent;
        }

        public string FindInputNameForAction(InputAction _action)
        {
            string tRC = null;

            EventBase tEvent = FindEventForAction(_action);
            if (tEvent != null)
            {
                // Only key events yield a name, which is the key code's enum name; other event
                // types or an unbound action give null.
                KeyEventBase tKeyEv = tEvent as KeyEventBase;
                if (tKeyEv != null)
                {
                    tRC = tKeyEv.KeyCode.ToString();
                }
            }

            return tRC;
        }
    }
}
