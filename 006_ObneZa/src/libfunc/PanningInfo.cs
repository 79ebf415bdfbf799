/*
 * Serializable settings for a visual pan: a direction or destination mode plus start position, end
 * position and speed, each a 2D float position, all exposed through read-write properties. The
 * default constructor gives mode None with new positions. The copy constructor, used by CopyMe,
 * builds new position objects from the source's, so a copy does not share position objects with
 * the original.
 */
using System;

using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;

namespace ObneZa.libfunc
{
    [Serializable]
    public class PanningInfo
    {
        public enum VisualPanning : int
        {
            None = 0,
            LeftRight = 1,
            RightLeft = 2,
            TopBottom = 3,
            BottomTop = 4,
            Destination = 5
        }

        private VisualPanning mVisualPanningValue;

        private Position2D<float> mVisualPanningStartPos;

        private Position2D<float> mVisualPanningEndPos;
        private Position2D<float> mVisualPanningSpeed;

        #region properties
        public PanningInfo.VisualPanning VisualPanningValue
        {
            get { return mVisualPanningValue; }
            set { mVisualPanningValue = value; }
        }
        public Position2D<float> VisualPanningStartPos
        {
            get { return mVisualPanningStartPos; }
            set { mVisualPanningStartPos = value; }
        }
        public Position2D<float> VisualPanningEndPos
        {
            get { return mVisualPanningEndPos; }
            set { mVisualPanningEndPos = value; }
        }
        public Position2D<float> VisualPanningSpeed
        {
            get { return mVisualPanningSpeed; }
            set { mVisualPanningSpeed = value; }
        }
        #endregion

        public PanningInfo()
        {
            mVisualPanningValue = VisualPanning.None;
            mVisualPanningStartPos = new Position2D<float>();
            mVisualPanningEndPos = new Position2D<float>();
            mVisualPanningSpeed = new Position2D<float>();
        }

        public PanningInfo(PanningInfo _obj)
        {
            mVisualPanningValue = _obj.mVisualPanningValue;
            mVisualPanningStartPos = new Position2D<float>(_obj.mVisualPanningStartPos);
            mVisualPanningEndPos = new Position2D<float>(_obj.mVisualPanningEndPos);
            mVisualPanningSpeed = new Position2D<float>(_obj.mVisualPanningSpeed);
        }

        /// <summary>
        /// Being virtual, a subclass can override this to return a copy of its own type.
        /// </summary>
        public virtual PanningInfo CopyMe()
        {
            return (new PanningInfo(this));
        }
    }
}
