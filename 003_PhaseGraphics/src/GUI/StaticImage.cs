using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI.Helper;

namespace Phase.NET.GUI
{
	/// <summary>
	/// image widget.
	/// </summary>
	public class StaticImage : Widget
	{
		/// <summary>
		/// How the image is fitted into the widget area when drawn.
		/// </summary>
		public enum Scale
		{
			ScaleToFit,
			DontScale,
		}
		
		private IBitmap2D mImage;
		public IBitmap2D Image
		{
			get { return mImage; }
			set { mImage = value; }
		}

        public Scale ScaleMode { get; set; }

        public override bool IsSelfDrawing { get { return true; } }

        /// <summary>
        /// Empty image widget.
        /// </summary>
	    public StaticImage()
            : base()
        {
            // Every constructor sets ScaleToFit, so all creation paths start with the same mode.
            ScaleMode = Scale.ScaleToFit;
        }

        /// <summary>
        /// New image widget with a rectangular area.
        /// </summary>
        /// <param name="_area">The area of the image widget.</param>
		public StaticImage(Rectangle2D<float> _area) : base(_area)
        {
            ScaleMode = Scale.ScaleToFit;
        }

        /// <summary>
        /// New image widget with a rectangular area.
        /// </summary>
        /// <param name="_x">The left coordinate.</param>
        /// <param name="_y">The top coordinate.</param>
        /// <param name="_w">The width.</param>
        /// <param name="_h">The height.</param>
        public StaticImage(float _x, float _y, float _w, float _h)
            : base(_x, _y, _w, _h)
        {
            ScaleMode = Scale.ScaleToFit;
        }

        /// <summary>
        /// Renders this instance.
        /// </summary>
        internal override void Render()
        {
            // Without a pending redraw, neither this image nor anything done in base.Render is
            // drawn.
            if (!NeedRedraw) { return; }
            // Exact type match: subclasses skip DrawStaticImage here, but base.Render still runs
            // for them.
            if (typeof(StaticImage) == this.GetType())
            {
                Manager.Renderer.DrawStaticImage(this);
            }
            base.Render();
        }
	}
}
