using System;

using Phase.NET.GfxBase;

namespace ObneZa.Visual2D
{
    /// <summary>
    /// Maps the depth factor of a parallax layer of a room to the game layer it is drawn in.
    /// </summary>
    public static class ParallaxHelper
    {
        /// <summary>
        /// Layers per depth unit above 1 (depth 1 scrolls with the room, greater depths scroll faster and lie nearer).
        /// </summary>
        private const float mLayersPerDepth = 10f;

        /// <summary>
        /// Gets the layer for a layer object with the depth factor _depth (1 or more): the nearer, the higher,
        /// within RoomParallax and RoomParallaxEnd.
        /// </summary>
        public static GameLayer DepthToLayer(float _depth)
        {
            // Example: depth 1 gives RoomParallax and depth 2.5 gives RoomParallax + 15. The int
            // cast truncates toward zero, so depth 1.05 adds 0.
            int layer = (int)GameLayer.RoomParallax + (int)((_depth - 1f) * mLayersPerDepth);
            // Clamps into RoomParallax..RoomParallaxEnd, so depths below 1 or very large depths
            // still land in range.
            return (GameLayer)Math.Max((int)GameLayer.RoomParallax, Math.Min((int)GameLayer.RoomParallaxEnd, layer));
        }
    }
}
