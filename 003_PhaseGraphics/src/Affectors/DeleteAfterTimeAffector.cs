using Phase.NET.GfxBase;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// Deletes the object when Time has passed.
    /// </summary>
    public class DeleteAfterTimeAffector : AffectorBase
    {
        private float mTime;
        private float mTimePassed;

        /// <summary>
        /// Seconds until the object is deleted.
        /// </summary>
        public float Time
        {
            get
            {
                return this.mTime;
            }
            set
            {
                this.mTime = value;
            }
        }

        /// <summary>
        /// Constructor. Initializes the affector for the given object.
        /// </summary>
        /// <param name="_obj">The GFX object to which the affector is attached.</param>
        public DeleteAfterTimeAffector(IObjectBase _obj)
            : base(_obj)
        {
        }

        /// <summary>
        /// Counts the time and deletes the object when Time is reached.
        /// </summary>
        /// <param name="_deltaTime">The amount of time that passed since the last call.</param>
        public override void Process(float _deltaTime)
        {
            if (!mActive)
            {
                return;
            }
            // Time accumulates across calls; with Time zero or negative the object is deleted on
            // the first active call.
            mTimePassed += _deltaTime;
            if (mTimePassed >= mTime)
            {
                // Deactivated first, so later calls return early and this object is not deleted a
                // second time.
                mActive = false;
                DeleteObject();
            }
        }
    }
}
