/*
 * Record for one resource holding an ID, a token, a real file name, and optional type and location
 * objects, with a copy constructor and a virtual CopyMe for cloning.
 */
using Phase.NET.Base;

namespace ObneZa.res
{
	public class ResourceBasicObject
	{
		int mResourceID;
        string mResourceToken;
        string mRealFilename;
        ResourceTypeObject mResourceType;
        ResourceLocationObject mLocation;
	
		public int ResourceID
		{
			get { return mResourceID;}
			set { mResourceID = value;}
		}

        public string ResourceToken
        {
            get { return mResourceToken; }
            set { mResourceToken = value; }
        }

        public string RealFilename
        {
            get { return mRealFilename; }
            set { mRealFilename = value; }
        }

        public ResourceTypeObject ResourceType
        {
            get { return mResourceType; }
            set { mResourceType = value; }				
        }

        public ResourceLocationObject Location
        {
            get { return mLocation; }
			set { mLocation = value; }
        }

        /// <summary>
        /// Defaults: ID 0, "not-set" for both strings, no type and no location.
        /// </summary>
        public ResourceBasicObject()
        {
			mResourceID = 0;
            mResourceToken = "not-set";
            mRealFilename = "not-set";
            mResourceType = null;
            mLocation = null;
        }
        /// <summary>
        /// Stores the given type and location objects as they are, without copying them.
        /// </summary>
        public ResourceBasicObject(int _id, string _token, string _realfilename, 
                                    ResourceTypeObject _typeobj, ResourceLocationObject _locationobj)
		{
			mResourceID = _id;
            mResourceToken = _token;
            mRealFilename = _realfilename;
            mResourceType = _typeobj;
            mLocation = _locationobj;
		}
        /// <summary>
        /// Type and location are cloned through their own CopyMe when present, so the copy holds
        /// separate instances; a null stays null.
        /// </summary>
        public ResourceBasicObject( ResourceBasicObject _obj)
        {
			mResourceID = _obj.mResourceID;
            mResourceToken = _obj.mResourceToken;
            mRealFilename = _obj.mRealFilename;
            mResourceType = _obj.ResourceType == null ? null : _obj.ResourceType.CopyMe();
            mLocation = _obj.mLocation == null ? null : _obj.mLocation.CopyMe();
        }

        /// <summary>
        /// Virtual so a derived resource can clone as its own type.
        /// </summary>
        virtual public ResourceBasicObject CopyMe()
        {
            return new ResourceBasicObject( this );
        }

	}
}
