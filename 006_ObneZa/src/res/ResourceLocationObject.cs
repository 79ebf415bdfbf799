/*
 * Pairs a numeric type ID with a location title, both readable and writable through properties.
 * The parameterless constructor gives ID 0 and the title not-set. The copy constructor and the
 * virtual CopyMe make a new object with the same two values, and subclasses can override CopyMe.
 */
namespace ObneZa.res
{
    public class ResourceLocationObject
    {
        private string mLocationTitle;
        private int mTypeID;

        public ResourceLocationObject()
        {
            this.mTypeID = 0;
            this.mLocationTitle = "not-set";
        }

        public ResourceLocationObject(int _id, string _locationtitle)
        {
            this.mTypeID = _id;
            this.mLocationTitle = _locationtitle;
        }

        public ResourceLocationObject(ResourceLocationObject _obj)
        {
            this.mTypeID = _obj.mTypeID;
            this.mLocationTitle = _obj.mLocationTitle;
        }

        public virtual ResourceLocationObject CopyMe()
        {
            return new ResourceLocationObject(this);
        }

        public string LocationTitle
        {
            get
            {
                return this.mLocationTitle;
            }
            set
            {
                this.mLocationTitle = value;
            }
        }

        public int TypeID
        {
            get
            {
                return this.mTypeID;
            }
            set
            {
                this.mTypeID = value;
            }
        }
    }
}
