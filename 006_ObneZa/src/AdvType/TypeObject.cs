using System;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.FxSystem;

namespace ObneZa.AdvType
{
    /// <summary>
    /// Base for type templates. It carries the template kind and a processing interval; derived
    /// classes set the concrete kind.
    /// </summary>
    public abstract class TypeObject : ObjectBase
    {
        #region internal members
        protected TypeObjectType mObjectType;
        #endregion

        #region properties
        public TypeObjectType ObjectType
        {
            get { return mObjectType; }
        }
        #endregion

        /// <summary>
        /// the number of milliseconds when this TypeObject should be processed. set 0 to process continously.
        /// Reserved for later use of multiple threads for each typeobject.
        /// </summary>
        public int mProcessTimeInterval;

        /// <summary>
        /// Returns null here; derived types that are saved must provide their own data object.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        { return null; }

        #region --- data obj operations ---
        /// <summary>
        /// Writes the object into a data object.
        /// </summary>
        /// <param name="_dataobj">The _dataobj.</param>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base fields are written before the type check, so a wrong data type throws only
            // after they were written.
            base.WriteDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is TypeObjectData))
            {
                throw new Exception("Wrong parameter type");
            }

            TypeObjectData our_obj = (TypeObjectData)_dataobj;
            // mObjectType is saved here, but RelocateFromDataObject reads back only the interval.
            our_obj.mObjectType = this.mObjectType;
            our_obj.mProcessTimeInterval = this.mProcessTimeInterval;
        }

        /// <summary>
        /// Reads the object from a data object.
        /// </summary>
        /// <param name="_dataobj">The _dataobj.</param>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is TypeObjectData))
            {
                throw new Exception("Wrong parameter type");
            }

            TypeObjectData our_obj = (TypeObjectData)_dataobj;
            // Only the interval is restored; mObjectType keeps what the constructor set.
            this.mProcessTimeInterval = our_obj.mProcessTimeInterval;
        }
        #endregion
        public TypeObject( ObjectBaseManager _objmgrref )
            : base( _objmgrref )
        {
            // set up local properties
            mObjectType = TypeObjectType.Invalid;
        }

        /// <summary>
        /// mObjectType is set to Invalid rather than taken from _obj; only the interval is carried
        /// over.
        /// </summary>
        public TypeObject(TypeObject _obj)
            : base(_obj)
        {
            // set up local properties
            mObjectType = TypeObjectType.Invalid;
            this.mProcessTimeInterval = _obj.mProcessTimeInterval;
        }

    }
}
