/*
 * A text widget that cannot take focus and hands itself to the GUI renderer's DrawLabel. It keeps
 * an alignment and a word-wrap flag for that drawing. Its event and process overrides only put a
 * visibility check in front of the base Widget behaviour. Drawing is skipped unless a redraw is
 * pending.
 */
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

namespace Phase.NET.GUI
{
    public class Label : Widget
    {
        /// <summary>
        /// Defaults to LeftCenter, assigned in InitLabel.
        /// </summary>
        private GfxBase.FontAlign mAlign;
        private bool mWordWrap;

        /// <summary>
        /// If set to true and the label is too long,
        /// part of the text is placed on following lines.
        /// Otherwise, the text is ended by the label borders.
        /// The default is false.
        /// </summary>
        public bool WordWrap
        {
            get
            {
                return this.mWordWrap;
            }
            set
            {
                this.mWordWrap = value;
            }
        }

        public GfxBase.FontAlign Align
        {
            get
            {
                return this.mAlign;
            }
            set
            {
                this.mAlign = value;
            }
        }

        public override bool IsSelfDrawing
        {
            get
            {
                return true;
            }
        }

        public Label()
        {
            this.InitLabel();
        }

        public Label(Rectangle2D<float> _area)
            : base(_area)
        {
            this.InitLabel();
        }

        public Label(int _x, int _y, int _w, int _h)
            : base(_x, _y, _w, _h)
        {
            this.InitLabel();
        }

        /// <summary>
        /// Shared by every constructor, so each path ends with focus disabled and the same default
        /// alignment.
        /// </summary>
        private void InitLabel()
        {
            CanGetFocus = false;
            this.mAlign = GfxBase.FontAlign.LeftCenter;
        }

        protected override bool HandleEvent(EventBase _evt)
        {
            bool result = false;
            if (!this.Visible)
            {
                return result;
            }
            // A hidden label consumes nothing and never forwards the event to the base handler.
            return base.HandleEvent(_evt) || result;
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool result = false;
            if (!this.Visible)
            {
                return result;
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
            // Only an exact Label is drawn here, so a subclass supplies its own drawing but still
            // reaches base.Render.
            if (typeof(Label) == this.GetType())
            {
                this.Manager.Renderer.DrawLabel(this);
            }
            base.Render();
        }
    }
}
