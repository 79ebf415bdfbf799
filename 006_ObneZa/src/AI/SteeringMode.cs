using Phase.NET.Modules;
using ObneZa.AdvObjects;

namespace ObneZa.AI
{
    /// <summary>
    /// Abstract base class for steering behaviour modes.
    /// Steering modes do process over the provided objects data.
    /// </summary>
    public abstract class SteeringMode
    {
        /// <summary>
        /// Set only through Owner; this base class never assigns it, so it stays null until Owner
        /// is set.
        /// </summary>
        protected AdvObjectAIControlled mOwner;

        public abstract void Process(double _frameTime);

        public AdvObjectAIControlled Owner
        {
            get { return this.mOwner; }
            set { this.mOwner = value; }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Reset()
        {
        }

    }

}
