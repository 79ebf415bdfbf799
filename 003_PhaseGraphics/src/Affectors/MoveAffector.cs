using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// Moves the object by a constant speed.
    /// </summary>
    public class MoveAffector : AffectorBase
    {
        private Position2D<float> mSpeeds;

        /// <summary>
        /// The speed along X and Y in units per second.
        /// </summary>
        public Position2D<float> Speeds
        {
            get
            {
                return this.mSpeeds;
            }
            set
            {
                this.mSpeeds = value;
            }
        }

        /// <summary>
        /// Constructor. Initializes the affector for the given object.
        /// </summary>
        /// <param name="_obj">The GFX object to which the affector is attached.</param>
        public MoveAffector(IObjectBase _obj)
            : base(_obj)
        {
        }

        /// <summary>
        /// Moves the object by the distance covered in the given time.
        /// </summary>
        /// <param name="_deltaTime">The amount of time that passed since the last call.</param>
        public override void Process(float _deltaTime)
        {
            // Moves until deactivated; nothing here limits the position.
            if (!mActive)
            {
                return;
            }
            // Scaled by the frame time so motion does not depend on frame rate; speed 60 with a
            // delta of 0.5 moves 30 units.
            mObject.X += mSpeeds.X * _deltaTime;
            mObject.Y += mSpeeds.Y * _deltaTime;
        }
    }
}
