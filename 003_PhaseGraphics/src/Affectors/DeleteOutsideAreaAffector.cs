using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// Deletes the object as soon as its position leaves Area.
    /// </summary>
    public class DeleteOutsideAreaAffector : AffectorBase
    {
        private Rectangle2D<int> mArea;

        /// <summary>
        /// Raised after the object was deleted.
        /// </summary>
        public event AffectorEvent ObjectDeleted;

        /// <summary>
        /// The area the object may move in.
        /// </summary>
        public Rectangle2D<int> Area
        {
            get
            {
                return this.mArea;
            }
            set
            {
                this.mArea = value;
            }
        }

        /// <summary>
        /// Constructor. Initializes the affector for the given object.
        /// </summary>
        /// <param name="_obj">The GFX object to which the affector is attached.</param>
        public DeleteOutsideAreaAffector(IObjectBase _obj)
            : base(_obj)
        {
        }

        /// <summary>
        /// Deletes the object if its position is outside Area and raises ObjectDeleted.
        /// </summary>
        /// <param name="_deltaTime">The amount of time that passed since the last call.</param>
        public override void Process(float _deltaTime)
        {
            if (!mActive)
            {
                return;
            }
            float x = mObject.X;
            float y = mObject.Y;
            // Half-open test: the left and top edges count as inside, the right and bottom as
            // outside. With X 0 and Width 100, x 99.5 stays and x 100 is deleted.
            if ((x >= mArea.X) && (x < (mArea.X + mArea.Width)) && (y >= mArea.Y) && (y < (mArea.Y + mArea.Height)))
            {
                return;
            }
            // Cleared before deleting so the delete and the event happen once.
            mActive = false;
            DeleteObject();
            if (ObjectDeleted != null)
            {
                // Raised after DeleteObject, so handlers receive an object that is already
                // deleted.
                ObjectDeleted(mObject);
            }
        }
    }
}
