/*
 * Defines the scene-base kind of game object. Every constructor tags the instance with the
 * SceneBase object type, and CopyMe clones it through the copy constructor. Saving goes through
 * CreateDataObject, which makes an AdvObjectSceneBaseData and fills it with WriteDataObject, and
 * RelocateFromDataObject reads such data back. Both data methods accept only
 * AdvObjectSceneBaseData, and the other overrides pass straight to the base class.
 */
namespace ObneZa.AdvObjects
{
    using Phase.NET.Base;
    using System;
    using System.Xml.Serialization;
    using ObneZa.AdvSys;

    public class AdvObjectSceneBase : AdvObjectGame
    {
        private const string mTokenBaseString = "SCENE";

        /// <summary>
        /// The type tag is set after the base constructor has run, so the object ends up tagged
        /// SceneBase whatever the base set.
        /// </summary>
        public AdvObjectSceneBase(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            base.mObjectType = AdvObjectManager.AdvObjectType.SceneBase;
        }

        public AdvObjectSceneBase(ObjectBaseManager _objmgrref, AdvObjectSceneBase _obj) : base(_objmgrref)
        {
            base.mObjectType = AdvObjectManager.AdvObjectType.SceneBase;
            base.mObjectMgrReference = _objmgrref;
        }

        public AdvObjectSceneBase(AdvObjectSceneBase _obj) : base(_obj)
        {
            base.mObjectType = AdvObjectManager.AdvObjectType.SceneBase;
        }

        /// <summary>
        /// Returns a new instance from the copy constructor, which hands this object to the base
        /// copy constructor and then sets the SceneBase tag.
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new AdvObjectSceneBase(this);
        }

        /// <summary>
        /// The data object has to be the scene-specific type, because WriteDataObject throws for
        /// any other type.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectSceneBaseData data = new AdvObjectSceneBaseData();
            this.WriteDataObject(_advsyscontext, data);
            return data;
        }

        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
        }

        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
        }

        public override string GetDynTokenBase()
        {
            return "SCENE";
        }

        public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);
            // The type check runs only after the base has read its part of the data, so a wrong
            // type throws after the base state has already been relocated.
            if (!(_dataobj is AdvObjectSceneBaseData))
            {
                throw new Exception("Wrong parameter type");
            }
            AdvObjectSceneBaseData data = (AdvObjectSceneBaseData) _dataobj;
        }

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            if (!(_dataobj is AdvObjectSceneBaseData))
            {
                throw new Exception("Wrong parameter type");
            }
            AdvObjectSceneBaseData data = (AdvObjectSceneBaseData) _dataobj;
            base.WriteDataObject(_advsyscontext, _dataobj);
        }
    }
}
