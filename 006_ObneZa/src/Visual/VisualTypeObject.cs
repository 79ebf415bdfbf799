using System;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.FxSystem;
using ObneZa.libfunc;

namespace ObneZa.Visual
{
    /// <summary>
    /// Base for visuals attached to an ObjectBase. Most virtuals are no-ops returning zero or empty
    /// values, so subclasses override only what they support.
    /// </summary>
    public abstract class VisualTypeObject : TypeObject
    { 
        #region properties
        public string CreatedFrom { get; set; }
        #endregion
        #region internals

        protected bool mSupportsAlpha;
        /// <summary>
        /// Alpha and Rotate are stored whatever SupportsAlpha and SupportsRotate say; only
        /// subclasses set those flags.
        /// </summary>
        private float mAlpha;

        protected bool mSupportsMovement;

        protected bool mSupportsRotate;
        private float mRotate;

        /// <summary>
        /// The resource token of which gfx-token to use for visualization
        /// </summary>
        public string mGfxToken;

        private VisualManagerContext mVisualContext;
        private ObjectBase mReferenceObject;
        protected bool mNeedRefreshAlways; // object must be re-rendered even if not flagged 

        public bool mInitialized;
        /// <summary>
        /// Set by RenderMarkDirty and cleared by the base RenderGfx, so overrides must call base or
        /// the flag stays set.
        /// </summary>
        public bool mRenderDirty;
        #endregion

        #region properties
        public bool SupportsAlpha
        {
            get { return mSupportsAlpha; }
        }

        public float Alpha
        {
            get { return mAlpha; }
            set { mAlpha = value; }
        }

        public bool SupportsMovement
        {
            get { return mSupportsMovement; }
            set { mSupportsMovement = value; }
        }
        public virtual Position2D<float> MovementOffset
        {
            get; set;
        }

        public bool SupportsRotate
        {
            get { return mSupportsRotate; }
        }

        public float Rotate
        {
            get { return mRotate; }
            set { mRotate = value; }
        }

        public VisualManagerContext VisualContext
        {
            get { return mVisualContext; }
        }

        /// <summary>
        /// Returns the reference object that this visual is placed on.
        /// </summary>
        public ObjectBase ReferenceObject
        {
            get { return mReferenceObject; }
        }

        /// <summary>
        /// Gets a value indicating whether this object must be re-rendered always.
        /// </summary>
        /// <value><c>true</c> if [need refresh always]; otherwise, <c>false</c>.</value>
        public bool NeedRefreshAlways
        {
            get { return mNeedRefreshAlways; }
        }
        #endregion

        #region --- constructors ---
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObject"/> class.
        /// </summary>
        /// <param name="_visualcontext">The _visualcontext.</param>
        /// <param name="_objmgrref">The _objmgrref.</param>
        public VisualTypeObject(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = TypeObjectType.VisualBase;
            mVisualContext = _visualcontext;
            mInitialized = false;
            // Placeholder until a subclass sets the token or it is restored from a data object.
            mGfxToken = "not-set";
            mRenderDirty = false;
            mNeedRefreshAlways = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObject"/> class.
        /// </summary>
        /// <param name="_obj">The _obj.</param>
        public VisualTypeObject(VisualTypeObject _obj)
            : base(_obj)
        {
            // Not copied: reference object, alpha, rotate, support flags, CreatedFrom and
            // MovementOffset. mNeedRefreshAlways is reset to false, and ReferenceObject stays null
            // until Initialize.
            mObjectType = TypeObjectType.VisualBase;
            this.mVisualContext = _obj.mVisualContext;
            this.mInitialized = _obj.mInitialized;
            this.mGfxToken = _obj.mGfxToken;
            mRenderDirty = _obj.mRenderDirty;
            mNeedRefreshAlways = false;
        }
        #endregion

        /// <summary>
        /// Creates this object for the given reference object.
        /// </summary>
        /// <param name="_referenceobject">The _referenceobject.</param>
        /// <param name="_referencetoken">The _referencetoken.</param>
        public virtual void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            BLLog.Info("# Creating visual: {0}", mToken);
            // The base keeps only the reference; _referencetoken is not used here.
            mReferenceObject = _referenceobject;
        }

        public virtual void Remove()
        {
            BLLog.Info("# Removing visual: {0}", mToken);
            // ReferenceObject is null after removal.
            mReferenceObject = null;
        }

        /// <summary>
        /// Updates the object.
        /// </summary>
        /// <param name="_frameTime">The _frame time.</param>
        public virtual void Update(double _frameTime)
        {
        }

        /// <summary>
        /// Processes the specified _actualtimems.
        /// </summary>
        /// <param name="_actualtimems">The _actualtimems.</param>
        public virtual void Process(int _actualtimems)
        {
        }

        /// <summary>
        /// Renders the GFX.
        /// </summary>
        public virtual void RenderGfx()
        {
            // Overrides must call this to clear the dirty flag.
            mRenderDirty = false;
        }

        /// <summary>
        /// Cancels the rendering cycle by marking the renderer as dirty.
        /// </summary>
        public void RenderMarkDirty()
        {
            mRenderDirty = true;
        }

        /// <summary>
        /// Gfxes the get total width.
        /// </summary>
        /// <returns></returns>
        public virtual int GetTotalWidth()
        {
            return 0;
        }

        /// <summary>
        /// Gfxes the get total height.
        /// </summary>
        /// <returns></returns>
        public virtual int GetTotalHeight()
        {
            return 0;
        }

        public virtual Position3D<float> GetExtends()
        {
            return new Position3D<float>();
        }

        public virtual bool CheckIfThisIsTheMainVisual(AdvObject _obj)
        {
            return false;
        }
        /// <summary>
        /// Sets the pos.
        /// </summary>
        /// <param name="_xpos">The _xpos.</param>
        /// <param name="_ypos">The _ypos.</param>
        /// <param name="_zpos">The _zpos.</param>
        public virtual void SetPos(float _xpos, float _ypos, float _zpos)
        {
        }

        public virtual void ApplyForce(float _vx, float _vy, float _vz)
        {

        }

        public virtual void MoveDelta(float _xpos, float _ypos, float _zpos)
        {
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public virtual Phase.NET.Modules.Position3D<float> GetPosition()
        {
            return new Position3D<float>();
        }

        public virtual void ToggleHighlight(bool _onoff)
        {
        }

        public virtual void SetHighlight(byte _red, byte green, byte _blue, byte _alpha)
        {
        }

        #region --- data obj operations ---
        /// <summary>
        /// Null in the base. Subclasses that persist must return a VisualTypeObjectData, since the
        /// write and relocate steps throw on any other type.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        { return null; }
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base fields are written before the type check, so a wrong type throws after they
            // have been written.
            base.WriteDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is VisualTypeObjectData))
            {
                throw new Exception("Wrong parameter type");
            }

            VisualTypeObjectData our_obj = (VisualTypeObjectData)_dataobj;
            our_obj.mGfxToken = this.mGfxToken;
        }
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base state is restored before the type check, so a wrong type throws after it has
            // already changed.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is VisualTypeObjectData))
            {
                throw new Exception("Wrong parameter type");
            }

            VisualTypeObjectData our_obj = (VisualTypeObjectData)_dataobj;
            // Only the gfx token is persisted; alpha, rotate and the dirty flags are not.
            this.mGfxToken = our_obj.mGfxToken;
        }
        #endregion
    }
}
