using System;
using Phase.NET.Base;
using Phase.NET.GfxBase;

using ObneZa.AdvType;

using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
    public class AdvObjectVirtual : AdvObject
    {
        private const string mTokenBaseString = "VIRTUAL";

        public AdvObjectVirtual(ObneZa.AdvSys.ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Virtual;
        }

        public AdvObjectVirtual(AdvObjectVirtual _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Virtual;
        }

        /// <summary>
        /// Create a new AdvObject through an existing object.
        /// </summary>
        /// <param name="_objmgrref">Reference to the ObjectBaseManager which holds this new object</param>
        /// <param name="_obj">Object which will be cloned</param>
        public AdvObjectVirtual(ObneZa.AdvSys.ObjectBaseManager _objmgrref, AdvObjectVirtual _obj)
            : this(_obj)
        {
            this.mObjectMgrReference = _objmgrref;
        }


        public override ObneZa.AdvSys.ObjectBase CopyMe()
        {
            return new AdvObjectVirtual(this);
        }

        public override void Init(AdvObject _creator, AdvObject _originator,
            bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);
        }

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }


        public override string GetDynTokenBase()
        {
            return AdvObjectVirtual.mTokenBaseString;
        }

        public override void DEBUG_DumpObject(Phase.NET.Base.BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);                        
        }
        public override void DEBUG_AddReferences(ObneZa.AdvSys.AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
        }
        
        public override ObjectBaseData CreateDataObject(ObneZa.AdvSys.AdvSystemContext _advsyscontext) // creates and returns the data object for this object instance (should be overriden and refine the ObjectBaseData object accordingly)
        {
            AdvObjectVirtualData _newdataobject = new AdvObjectVirtualData();
            WriteDataObject(_advsyscontext, _newdataobject);
            return _newdataobject;
        }

        protected override void WriteDataObject( ObneZa.AdvSys.AdvSystemContext _advsyscontext,ObjectBaseData _dataobj)
        {
            if (!(_dataobj is AdvObjectVirtualData))
                throw new Exception("Wrong parameter type");

            AdvObjectVirtualData _conv_virt = (AdvObjectVirtualData)_dataobj;
            
            base.WriteDataObject( _advsyscontext , _dataobj);
        }

        /// <summary>
        /// Loads the attributes of the object from the data Object into this AdvObjectVirtual instance.
        /// 
        /// </summary>
        /// <param name="_advsyscontext">The context of the adventure system.</param>
        /// <param name="_dataobj">The data object with the AdvObjectVirtual attributes</param>
        public override void RelocateFromDataObject( ObneZa.AdvSys.AdvSystemContext _advsyscontext,ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext,_dataobj);

            if (!(_dataobj is AdvObjectVirtualData))
                throw new Exception("Wrong parameter type");

            AdvObjectVirtualData _conv_virt = (AdvObjectVirtualData)_dataobj;

        }
    }

    [Serializable]
    public class AdvObjectVirtualData : AdvObjectData
    {
        public AdvObjectVirtualData()
            : base()
        {
        }
               

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectVirtual(_mObjectMgrReference);
        }
    }
}
