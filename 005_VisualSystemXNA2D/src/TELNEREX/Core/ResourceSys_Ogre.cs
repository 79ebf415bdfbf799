/*
 * Declares an internal value type that groups a float time code, a bitmap and a float source
 * rectangle into one animation entry.
 */
using System.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
    #region Internal Structs
    internal struct AnimationInfo
    {
        public float TimeCode;
        public Bitmap2D Bitmap;
        public Rectangle2D<float> SourceArea;
    }
    #endregion
}
