using System;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// Named map segment: a token, a background resource token, a map rectangle and a center
    /// position. Both tokens start as "not-set" until assigned.
    /// </summary>
    [Serializable()]
    public class UMapSegment
    {
        /// <summary>
        /// Der Token unter welchem diese UMapSegment referenziert werden kann.
        /// </summary>
        private string mSegmentToken;

        /// <summary>
        /// Der token, der die Ressource bezeichnet welche die Hintergrundtexur der 
        /// Landkarte darstellt.
        /// </summary>
        private string mBackgroundResourceToken;

        /// <summary>
        /// Die Fläche der AuflösungsKarte 
        /// (wird nur bei AuflösungsKarten benutzt: ResolutionMap)
        /// </summary>
        public Rectangle2D<int> mMapRectangle;

        /// <summary>
        /// konstruktor
        /// </summary>
        public UMapSegment()
        {
            mSegmentToken = "not-set";
            mBackgroundResourceToken = "not-set";
            mMapRectangle = new Rectangle2D<int>();
            mCenterPosition = new Position2D<int>();
        }

        /// <summary>
        /// Kopierkonstruktor
        /// </summary>
        /// <param name="_obj"></param>
        public UMapSegment(UMapSegment _obj)
        {
            mSegmentToken = _obj.mSegmentToken;
            mBackgroundResourceToken = _obj.mBackgroundResourceToken;
            // New rectangle and position instances are built here, so the copy and its source do
            // not share them.
            mMapRectangle = new Rectangle2D<int>(_obj.mMapRectangle);
            mCenterPosition = new Position2D<int>(_obj.mCenterPosition);
        }

        /// <summary>
        /// Virtual so that derived segments can return a copy of their own type.
        /// </summary>
        public virtual UMapSegment CopyMe()
        {
            return new UMapSegment(this); 
        }



        /// <summary>
        /// Normalkonstruktor
        /// </summary>
        /// <param name="_token"></param>
        /// <param name="_backgndtoken"></param>
        /// <param name="_rectangle"></param>
        /// <param name="_centerpos"></param>
        public UMapSegment(string _token, string _backgndtoken,
            Rectangle2D<int> _rectangle, Position2D<int> _centerpos) 
        {
            mSegmentToken = _token;
            mBackgroundResourceToken = _backgndtoken;

            // Unlike the copy constructor, the rectangle and position are stored as passed,
            // without building new instances.
            mMapRectangle = _rectangle;
            mCenterPosition = _centerpos;
        }



        /// <summary>
        /// Der Mittelpunkt des Segmentes bezogen auf die ganze Map
        /// </summary>
        private Position2D<int> mCenterPosition;



        public string SegmentToken
        {
            get { return mSegmentToken; }
            set { mSegmentToken = value; }
        }


        public string BackgroundResourceToken
        {
            get { return mBackgroundResourceToken; }
            set { mBackgroundResourceToken = value; }
        }


        public Position2D<int> CenterPosition
        {
            get { return mCenterPosition; }
            set { mCenterPosition = value; }
        }
    }
}
