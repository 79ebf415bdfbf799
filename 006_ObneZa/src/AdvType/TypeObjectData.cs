using System;
using ObneZa.AdvSys;

namespace ObneZa.AdvType
{
    /// <summary>
    /// Abstract: XmlSerializer only creates concrete data classes derived from it.
    /// </summary>
    [Serializable]
    public abstract class TypeObjectData : ObjectBaseData
    {
        /// <summary>
        /// the object type
        /// </summary>
        public TypeObjectType mObjectType;

        /// <summary>
        /// the number of milliseconds when this TypeObject should be processed. set 0 to process continously.
        /// Reserved for later use of multiple threads for each typeobject.
        /// </summary>
        public int mProcessTimeInterval;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. The defaults are Invalid and 0, which
        /// means process continuously.
        /// </summary>
        public TypeObjectData()
        {
            mObjectType = TypeObjectType.Invalid;
            mProcessTimeInterval = 0;
        }
        /// <summary>
        /// _timeinterval is in milliseconds; 0 processes continuously.
        /// </summary>
        public TypeObjectData( string _token, bool _active, int _timeinterval )
            : base( _token, _active )
        {
            mObjectType = TypeObjectType.Invalid;
            mProcessTimeInterval = _timeinterval;
        }
    }
}
