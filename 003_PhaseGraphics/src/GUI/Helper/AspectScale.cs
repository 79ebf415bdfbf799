using Phase.NET.Modules;

namespace Phase.NET.GUI.Helper
{
    /// <summary>
    /// Fits an area into another one, keeping its aspect ratio.
    /// </summary>
    public static class AspectScale
    {
        /// <summary>
        /// Returns the largest area with the aspect ratio of _src that fits into _dst, centred in _dst.
        /// </summary>
        public static Rectangle2D<float> Scale(Rectangle2D<float> _src, Rectangle2D<float> _dst)
        {
            // An empty or negative source returns the whole destination instead of dividing by
            // zero.
            if (_src.Width <= 0 || _src.Height <= 0)
                return _dst;
            // The smaller ratio wins; 100x50 into 200x200 gives scale 2, a 200x100 result placed
            // 50 units down.
            float scale = System.Math.Min(_dst.Width / _src.Width, _dst.Height / _src.Height);
            float w = _src.Width * scale;
            float h = _src.Height * scale;
            return new Rectangle2D<float>(_dst.X + (_dst.Width - w) / 2, _dst.Y + (_dst.Height - h) / 2, w, h);
        }
    }
}
