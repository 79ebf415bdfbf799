using System;
using Phase.NET.Base;
using ObneZa;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// represents an object derived from ObjectBase that contains data to create/re-create a full ObjectBase copy
    /// out of this DataObject - stripped from all refences to other things inside the game.
    /// 
    /// set to: serializable
    /// </summary>
    [Serializable]
    public abstract class ObjectBaseData
    {
        /// <summary>
        /// Creates the original object.
        /// </summary>
        /// <param name="_mObjectMgrReference">The _m object mgr reference.</param>
        /// <returns></returns>
        public abstract ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference);

        /// <summary>
        /// The token identifier of the object
        /// </summary>
        private string mToken;
        /// <summary>
        /// The active/on/off flag of this object - used when deciding to create (activate) or destroy (deactivate) the object
        /// on container reallocation (and runtime). and for serialization/deserialization 
        /// 
        /// NOTE: The active flag set when an object is created will NOT disable objects contained within
        /// </summary>
        private bool mActive;

        /// <summary>
        /// Both constructors create a fresh container and meta info, so these fields are never null
        /// right after construction.
        /// </summary>
        public AdvObjectContainerData mContainer;
        public MetaInformation mMetainfo;

        #region -- properties --
        public string Token
        {
            get { return mToken; }
            set { mToken = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ObjectBaseData"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool Active
        {
            get { return mActive; }
            set { mActive = value; }
        }
        #endregion
        #region --- constructors ---
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBaseData"/> class.
        /// </summary>
        public ObjectBaseData()
        {
            // "not-set" marks an object without a real token. ObjectBaseManager.GetRelocatedObject
            // treats this value as no link and returns null instead of throwing.
            mToken = "not-set";
            mActive = false;
            mContainer = new AdvObjectContainerData();
            mMetainfo = new MetaInformation();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBaseData"/> class.
        /// </summary>
        /// <param name="_token">The _token.</param>
        /// <param name="_active">if set to <c>true</c> [_active].</param>
        public ObjectBaseData(string _token, bool _active)
        {
            // The token is taken as given. The value "atruntime" is replaced by a generated token
            // only when the created object is registered in
            // ObjectBaseManager.RegisterSingleObject.
            mToken = _token;
            mActive = _active;
            mContainer = new AdvObjectContainerData();
            mMetainfo = new MetaInformation();
        }
        #endregion
    }
}
