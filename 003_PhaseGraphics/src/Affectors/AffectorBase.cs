using Phase.NET.GfxBase;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// Base for object animations. Process does nothing here, so an affector has no effect until a
    /// subclass overrides it.
    /// </summary>
    public class AffectorBase
    {
        protected IObjectBase mObject;
        protected bool mActive;

        protected IObjectMgr Manager
        {
            get
            {
                // Null when no object is attached, so callers of Manager must check for null.
                if (mObject == null)
                {
                    return null;
                }
                return mObject.Manager;
            }
        }

        /// <summary>
        /// Tells wheter the affector is currently executing.
        /// Default is false.
        /// </summary>
        public bool Active
        {
            get
            {
                return this.mActive;
            }
            set
            {
                this.mActive = value;
            }
        }
        
        /// <summary>
        /// Constructor. Initializes an affector for the given object.
        /// </summary>
        /// <param name="_obj">The GFX object to which the affector is attached.</param>
        public AffectorBase(IObjectBase _obj)
        {
            this.mObject = _obj;
            // Affectors start inactive and must be switched on through Active.
            this.mActive = false;
        }

        /// <summary>
        /// Advances the animation by the given amount of time.
        /// </summary>
        /// <param name="_deltaTime">The amount of time that passed since the last call.</param>
        public virtual void Process(float _deltaTime)
        {
            
        }

        /// <summary>
        /// Deletes the affectored object.
        /// </summary>
        protected void DeleteObject()
        {
            // Needs a non-null object. Removal goes only through the parent, so an object without
            // a parent stays where it is.
            if (mObject.Parent != null)
            {
                mObject.Parent.RemoveChild(mObject);
            }
        }
                
    }
}
