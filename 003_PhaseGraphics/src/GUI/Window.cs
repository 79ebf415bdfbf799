using System.ComponentModel;
using System.Diagnostics;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI.Helper;

namespace Phase.NET.GUI
{
	/// <summary>
	/// Summary description for Window.
	/// <para>
	/// Container for widgets. It acts as a window for other widget and manages them.
	/// This is the base object to create a GUI. With it a start a new GUI can be created.
	/// </para>
	/// </summary>
	public class Window : Widget
    {
		#region Data

        IBitmap2D mImage;
        public IBitmap2D Image
        {
            get { return mImage; }
            set { mImage = value; }
        }

        public override bool IsSelfDrawing { get { return true; } }

		#endregion

		#region Constructor / Destructor
        /// <summary>
        /// Empty window.
        /// </summary>
        public Window()
            : base()
        {
            // All constructors go through InitializeWindow, so handler and focus setup never
            // differ between them.
            InitializeWindow();
        }

        /// <summary>
        /// New window with a rectangular area.
        /// </summary>
        /// <param name="_area">The area of the window.</param>
        public Window(Rectangle2D<float> _area)
            : base(_area)
        {
            InitializeWindow();
        }

        /// <summary>
        /// New window with a rectangular area.
        /// </summary>
        /// <param name="_x">The left coordinate.</param>
        /// <param name="_y">The top coordinate.</param>
        /// <param name="_w">The width.</param>
        /// <param name="_h">The height.</param>
        public Window(int _x, int _y, int _w, int _h)
            : base(_x, _y, _w, _h)
        {
            InitializeWindow();
        }

        private void InitializeWindow()
        {
            mImage = null;
            // Makes a window focus itself whenever it becomes visible.
            this.GotVisible += new GotVisibleHandler(OnWindowGotVisible);
            // Lets the window take focus, which the Focus call in OnWindowGotVisible depends on.
            this.CanGetFocus = true;
        }
        #endregion

		#region Event handling
        /// <summary>
        /// on visible event handler
        /// </summary>
        /// <param name="_args">The _args.</param>
        void OnWindowGotVisible(EventData _args)
        {
            // focus this widget
            this.Focus();
        }
        /// <summary>
        /// Handles the event.
        /// </summary>
        /// <param name="_evt">The _evt.</param>
        /// <returns></returns>
        protected override bool HandleEvent(EventBase _evt)
        {
            bool ok = false;

            // A hidden window reports the event as unhandled and never passes it to the base
            // handler.
            if (!Visible)return ok;
            if (base.HandleEvent(_evt)) return true;

            return ok;
        }

        protected override bool HandleFocusedEvent(EventBase _evt)
        {
            bool ok = false;

            // Focused events are likewise dropped while hidden; otherwise the base handler
            // decides.
            if (!Visible) return ok;

            if (!ok)
            {
                return base.HandleFocusedEvent(_evt);
            }
            return ok;
        }
		
		/// <summary>
		/// Handles the tasks.
		/// </summary>
		/// <param name="_deltaTime">The _delta time.</param>
		protected override void Process(float _deltaTime)
		{
            // A hidden window skips per-frame processing completely, including the base Process.
            if (!Visible) return;
			base.Process(_deltaTime);
		}
        #endregion

		#region Render Helpers
		/// <summary>
		/// Renders this instance.
		/// </summary>
		internal override void Render()
        {
            // Nothing is drawn, not even the base part, unless a redraw is pending.
            if (!NeedRedraw) { return; }

            // Unlike StaticImage, IsInstanceOfType also matches subclasses, so every window type
            // gets DrawWindow before base rendering.
            if (typeof(Window).IsInstanceOfType(this))
            {
                Manager.Renderer.DrawWindow(this);
            }

            base.Render();
        }
		#endregion
    }
}
