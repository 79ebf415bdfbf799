/*
 * Plain record of a resource type with a numeric id, a title and a keyword, plus a copy
 * constructor and CopyMe for duplicates. It does not derive from ObjectBase, so it has no
 * container, manager or data-object support.
 */
using ObneZa.AdvSys;
using Phase.NET.Base;
using Phase.NET.GfxBase;

namespace ObneZa.res
{
    /// <summary>
    /// base for: ResourceObject
    /// </summary>
    public class ResourceTypeObject
    {
        #region internal.members
        private int mTypeID;
        private string mResourceTitle;
        private string mResourceKeyword;
        #endregion

        #region properties
        public int TypeID
        {
            get { return mTypeID; }
            set { mTypeID = value; }
        }
        
        public string ResourceTitle
        {
            get { return mResourceTitle; }
            set { mResourceTitle = value; }
        }

        public string ResourceKeyword
        {
            get { return mResourceKeyword; }
            set { mResourceKeyword = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// can be used for creating a dummy object without any use.
        /// </summary>
        public ResourceTypeObject()
            : base()
        {
            // Placeholder values mark an object whose fields were never filled in.
            mTypeID = 0;
            mResourceTitle = "not-set";
            mResourceKeyword = "not-set";
        }
        public ResourceTypeObject(int _id, string _titletxt, string _keywordtxt)
        {
            mTypeID = _id;
            mResourceTitle = _titletxt;
            mResourceKeyword = _keywordtxt;
        }

        public ResourceTypeObject(ResourceTypeObject _obj)
        {
            this.mTypeID = _obj.mTypeID;
            this.mResourceTitle = _obj.mResourceTitle;
            this.mResourceKeyword = _obj.mResourceKeyword;
        }

        /// <summary>
        /// Copies all three fields into a new instance; strings are immutable, so later changes to
        /// one object do not affect the other. A subclass that does not override this gets back a
        /// plain ResourceTypeObject.
        /// </summary>
        public virtual ResourceTypeObject CopyMe()
        {
            return new ResourceTypeObject(this);
        }
        #endregion

    }
}
