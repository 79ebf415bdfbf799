/*
 * Holds the graphics layout values of a tacked object: layer, orientation, zoom, flip and extents,
 * each with a plain get/set property. Every constructor marks the object with the GfxLayout tacker
 * type. CopyMe builds a new instance through the copy constructor, so callers holding only the
 * base type can duplicate it.
 */
using Phase.NET.Modules;

namespace ObneZa.AdvSys
{
    public class Tacked_ObjectGfxLayout : Tacked_ObjectBase
    {
        /// <summary>
        /// Layer layout
        /// </summary>
        protected float mLayer;
        /// <summary>
        /// Orientation layout
        /// </summary>
        protected SimpleOrientation mOrientation;
        /// <summary>
        /// Zoom layout
        /// </summary>
        protected float mZoom;
        /// <summary>
        /// Flip layout
        /// </summary>
        protected float mFlip;
        /// <summary>
        /// Extends layout
        /// </summary>
        protected Position3D<float> mExtends;

        /// <summary>
        /// Layer
        /// </summary>
        public float Layer
        {
            get
            {
                return mLayer;
            }
            set
            {
                mLayer = value;
            }
        }

        /// <summary>
        /// Orientation layout
        /// </summary>
        public SimpleOrientation Orientation
        {
            get
            {
                return mOrientation;
            }
            set
            {
                mOrientation = value;
            }
        }

        /// <summary>
        /// Zoom layout
        /// </summary>
        public float Zoom
        {
            get
            {
                return mZoom;
            }
            set
            {
                mZoom = value;
            }
        }

        /// <summary>
        /// Flip layout
        /// </summary>
        public float Flip
        {
            get
            {
                return mFlip;
            }
            set
            {
                mFlip = value;
            }
        }

        /// <summary>
        /// Extends layout
        /// </summary>
        public Position3D<float> Extends
        {
            get
            {
                return mExtends;
            }
            set
            {
                mExtends = value;
            }
        }

        /// <summary>
        /// Sets only the tacker type, so the layout fields keep their language defaults.
        /// </summary>
        public Tacked_ObjectGfxLayout()
        {
            mTackerType = Tacked_Manager.TackerType.GfxLayout;
        }

        /// <summary>
        /// Starts the numeric values at 0 and gives orientation and extents new default-constructed
        /// instances, unlike the parameterless constructor.
        /// </summary>
        public Tacked_ObjectGfxLayout(ulong _unique_id)
            : base(_unique_id)
        {
            mTackerType = Tacked_Manager.TackerType.GfxLayout;

            mLayer = 0;
            mZoom = 0;
            mFlip = 0;
            mOrientation = new SimpleOrientation();
            mExtends = new Position3D<float>();
        }

        /// <summary>
        /// Builds new SimpleOrientation and Position3D instances from the source's values instead
        /// of assigning the source's fields, so the copy does not share those references with the
        /// original.
        /// </summary>
        public Tacked_ObjectGfxLayout(Tacked_ObjectGfxLayout _obj)
            : base(_obj)
        {
            mTackerType = Tacked_Manager.TackerType.GfxLayout;

            mLayer = _obj.mLayer;
            mZoom = _obj.mZoom;
            mFlip = _obj.mFlip;
            mOrientation = new SimpleOrientation(_obj.mOrientation);
            mExtends = new Position3D<float>(_obj.mExtends);
        }

        /// <summary>
        /// Overriding CopyMe lets code that knows only Tacked_ObjectBase get a full GfxLayout copy,
        /// including the layout fields.
        /// </summary>
        public override Tacked_ObjectBase CopyMe()
        {
            return new Tacked_ObjectGfxLayout(this);
        }
    }
}
