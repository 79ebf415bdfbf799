using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// Fades the color of the object from StartColor to EndColor within Time.
    /// </summary>
    public class FadeColorAffector : AffectorBase
    {
        private ColorHDR mStartColor;
        private ColorHDR mEndColor;
        private float mTime;
        private float mTimePassed;

        /// <summary>
        /// Raised when the object has reached EndColor.
        /// </summary>
        public event AffectorEvent ColorFaded;

        /// <summary>
        /// The color at the start of the fade.
        /// </summary>
        public ColorHDR StartColor
        {
            get
            {
                return this.mStartColor;
            }
            set
            {
                this.mStartColor = value;
            }
        }

        /// <summary>
        /// The color at the end of the fade.
        /// </summary>
        public ColorHDR EndColor
        {
            get
            {
                return this.mEndColor;
            }
            set
            {
                this.mEndColor = value;
            }
        }

        /// <summary>
        /// Duration of the fade in seconds.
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
        public FadeColorAffector(IObjectBase _obj)
            : base(_obj)
        {
        }

        /// <summary>
        /// Sets the color of the object for the time passed; at the end the affector stops and raises ColorFaded.
        /// </summary>
        /// <param name="_deltaTime">The amount of time that passed since the last call.</param>
        public override void Process(float _deltaTime)
        {
            if (!mActive)
            {
                return;
            }
            mTimePassed += _deltaTime;
            // t starts at 1, so a Time of zero or less, or time past Time, gives EndColor directly
            // without dividing by zero or overshooting.
            float t = 1f;
            if ((mTime > 0f) && (mTimePassed < mTime))
            {
                // Time 2 with 0.5 seconds passed gives t 0.25, a quarter of the way from
                // StartColor to EndColor.
                t = mTimePassed / mTime;
            }
            // Linear blend per channel, alpha included; the color is written on every active call.
            mObject.Color = new ColorHDR(
                mStartColor.R + ((mEndColor.R - mStartColor.R) * t),
                mStartColor.G + ((mEndColor.G - mStartColor.G) * t),
                mStartColor.B + ((mEndColor.B - mStartColor.B) * t),
                mStartColor.A + ((mEndColor.A - mStartColor.A) * t));
            // t is exactly 1 here, so EndColor has been applied before ColorFaded is raised, and
            // the event fires once.
            if (t >= 1f)
            {
                mActive = false;
                if (ColorFaded != null)
                {
                    ColorFaded(mObject);
                }
            }
        }
    }
}
