using System;
using System.Collections.Generic;
using Phase.NET.Base;
using ObneZa;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// Base of all engine objects; CopyMe() creates snapshots of an object.
    /// </summary>
    public abstract class ObjectBase
    {
        /// <summary>
        /// Copies an object without keeping references, for usage as snapshots.
        /// (creates a new AdvObject that represents the state of this AdvObject)
        /// </summary>
        /// <returns>a new AdvObject instance with a copy of the state of this object</returns>
        public abstract ObjectBase CopyMe();

        protected ObjectBaseManager mObjectMgrReference;
        protected string mToken;
        public bool mActive;

        /// <summary>
        /// indicates not to create a copy of this element in copy-operations (such as duplicating an AssetGroup)
        /// </summary>
        public bool mCopyBlockActive;

        protected AdvObjectContainer mContainer;

        //** store the container this object is inside - so identification is easier
        protected ObjectBase mContainerParent;

        protected MetaInformation mMetainfo;

        #region --- metainfo system ---
        public MetaInformation Metainfo
        {
            get { return mMetainfo; }
            set { mMetainfo = value; }
        }
        #endregion

        #region ---properties---
        /// <summary>
        /// returns the type object manager referenced by this object
        /// </summary>
        public TypeObjectManager TypeMgrRef
        { get { return mObjectMgrReference.AdvWorldRef.TypeMgrRef; } }

        /// <summary>
        /// TypeMgrRef goes through this manager's AdvWorldRef, so it needs a manager that belongs
        /// to a started world.
        /// </summary>
        public ObjectBaseManager ObjectMgrReference
        {
            get { return mObjectMgrReference; }
            set { mObjectMgrReference = value; }
        }

        public string Token
        {
            get { return mToken; }
            set { mToken = value; }
        }

        /// <summary>
        /// Gets the container of this object.
        /// </summary>
        /// <value>The container.</value>
        public AdvObjectContainer Container
        {
            get { return mContainer; }
            set { mContainer = value; }
        }

        /// <summary>
        /// Gets or sets the container parent of this object.
        /// </summary>
        /// <value>
        /// The container parent.
        /// </value>
        public ObjectBase ContainerParent
        {
            set { mContainerParent = value; }
            get { return mContainerParent; }
        }
        #endregion

        public bool mInventoryNotifcation = true;

        /// <summary>
        /// Requires AdvSystem.AdvSysMgr to be set, because the global meta setting decides here
        /// whether the object gets metainfo. Every object starts inactive, with the token "not-set"
        /// and an empty container of its own.
        /// </summary>
        public ObjectBase(ObjectBaseManager _objmgrref)
        {
            // set up base object properties
            mObjectMgrReference = _objmgrref;
            mToken = "not-set";
            mActive = false;
            mCopyBlockActive = false;
            mContainerParent = null;

            // create a new container on base-level
            mContainer = new AdvObjectContainer();
            mContainer.Initialize(this);

            // create a meta information if enabled by system
            if (AdvSystem.AdvSysMgr.SysData.mMetaSetting == AdvSysSettingData.MetaSetting.UseMeta)
            {
                mMetainfo = new MetaInformation();
            }
            else
            {
                mMetainfo = null;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBase"/> class.
        /// </summary>
        /// <param name="_obj">The _obj.</param>
        public ObjectBase(ObjectBase _obj)
        {
            // set up base object properties
            mObjectMgrReference = _obj.mObjectMgrReference;
            // The token is copied unchanged, so a copy shares its source's token until it is
            // renamed. CreateAdvObjectFromTemplate does that through
            // CreateDynamicTokenAndRegister.
            mToken = _obj.mToken;
            mActive = _obj.mActive;
            mCopyBlockActive = _obj.mCopyBlockActive;
            // The copy is not placed in the source's parent container. Only the children are
            // copied into its own container.
            mContainerParent = null;

            // create a new container on base-level
            mContainer = new AdvObjectContainer();
            mContainer.Initialize(this);

            _obj.mContainer.CopyContainerList(this.mContainer);

            // create a meta information if in reference object
            if (_obj.mMetainfo != null)
            {
                // Metainfo is copied only when the source has it. Otherwise it stays null whatever
                // the global meta setting is.
                this.mMetainfo = new MetaInformation(_obj.mMetainfo);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectBase"/> class.
        /// </summary>
        /// <param name="_objmgrref">The _objmgrref.</param>
        /// <param name="_obj">The _obj.</param>
        public ObjectBase(ObjectBaseManager _objmgrref, ObjectBase _obj)
            : this(_obj)
        {
            // The base copy first takes the source's manager, then it is replaced with _objmgrref.
            this.mObjectMgrReference = _objmgrref;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return mToken;
        }

        public virtual bool SkipSerialize()
        {
            return false;
        }

        /// <summary>
        /// Changes the equal object manager reference for all containers.
        /// </summary>
        /// <param name="_objmgr">The _objmgr.</param>
        public void ChangeObjectManagerReference(AdvObjectManager _objmgr)
        {
            // Applied recursively, so every object nested in this container moves to the same
            // manager.
            mObjectMgrReference = _objmgr;
            foreach (ObjectBase childObj in mContainer.ContainerList)
            {
                childObj.ChangeObjectManagerReference(_objmgr);
            }
        }

        /// <summary>
        /// Renames the object.
        /// </summary>
        /// <param name="_newtoken">The _newtoken.</param>
        public virtual void RenameObject(string _newtoken)
        {
            mToken = _newtoken;
        }

        /// <summary>
        /// Changes the section ID.
        /// </summary>
        /// <param name="_id">The _id.</param>
        public void ChangeSectionID(int _id)
        {
            // Both this method and UpdateSectionID set the ID on this object and every nested
            // object. Objects without metainfo are skipped but their children are still visited.
            if (Metainfo != null)
            {
                Metainfo.SectionID = _id;
            }

            foreach (ObjectBase childObj in mContainer.ContainerList)
            {
                childObj.ChangeSectionID(_id);
            }
        }


        public virtual void ContainerAdd(ObjectBase _obj)
        {
            // The object is detached from its previous parent first, so moving it between
            // containers never leaves it listed in both. MovedInsideContainer runs only after the
            // add.
            if (_obj.ContainerParent != null)
            {
                _obj.ContainerParent.ContainerRemove(_obj);
            }

            mContainer.Add(_obj);
            _obj.MovedInsideContainer(this);
        }

        public virtual void ContainerRemove(ObjectBase _obj)
        {
            mContainer.Remove(_obj);
            _obj.MovedOutsideContainer(this);
        }

        public void UpdateSectionID(int _sectionID)
        {
            if (Metainfo != null)
            {
                Metainfo.SectionID = _sectionID;
            }

            foreach (ObjectBase childObj in Container.ContainerList)
            {
                childObj.UpdateSectionID(_sectionID);
            }
        }

        #region --- virtualmethods ---
        protected virtual void MovedInsideContainer(ObjectBase _obj)
        {
        }

        protected virtual void MovedOutsideContainer(ObjectBase _obj)
        {
        }

        public virtual void ChangeMoney(int _money)
        {
        }

        public virtual void ChangeExperience(int _money)
        {
        }

        public virtual void ModifierAdd(AdvObjectModifier _modifier)
        {
            // Modifiers go into the same container as other children, but without detaching from a
            // previous parent and without the move callbacks.
            mContainer.Add(_modifier);
        }

        public virtual void ModifierRemove(AdvObjectModifier _modifier)
        {
            mContainer.Remove(_modifier);
        }

        public virtual void ModifierUpdatePosition()
        {
        }

        public virtual bool CheckIsThisObjectAModifier()
        {
            return false;
        }
        #endregion


        #region --- debug --
        /// <summary>
        /// Used for debugging, dumps class members to the log-file.
        /// </summary>
        /// <param name="_parselog">The _parselog.</param>
        public virtual void DEBUG_DumpObject(BLLog _parselog)
        {
            _parselog.LogInfo("Object : <" + mToken + "> active: " + mActive);

            if (mContainerParent != null)
            {
                _parselog.LogInfo("ParentContainer: SET (" + mContainerParent.Container.ContainerList.Count + " objects inside)");
            }
            else
            {
                _parselog.LogInfo("ParentContainer: not set ");
            }
        }

        /// <summary>
        /// Used for debugging, dumps and verifies references inside the object.
        /// </summary>
        /// <param name="_reflist">The _reflist.</param>
        public virtual void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            // debug verify container list
            foreach (ObjectBase anObj in this.mContainer.ContainerList)
            {
                _reflist.AddReference(new AdvReferenceAdvObject(this.Token, anObj, AdvReferenceAdvObject.AdvObjectReferenceSpecification.InContainer));
            }
            // debug verify container parent
            if (this.mContainerParent != null)
            {
                _reflist.AddReference(new AdvReferenceAdvObject(this.Token, mContainerParent, AdvReferenceAdvObject.AdvObjectReferenceSpecification.Parent));
            }
        }
        #endregion

        #region --- Data object operations ---

        public virtual ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            return null;
        }

        /// <summary>
        /// A MetaInformation is always written, copied or empty, so the data object never holds
        /// null metainfo.
        /// </summary>
        protected virtual void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            _objdata.Token = mToken;
            _objdata.Active = mActive;
            _objdata.mContainer = this.mContainer.CreateDataObject();
            if (mMetainfo != null)
            {
                _objdata.mMetainfo = new MetaInformation(mMetainfo);
            }
            else
            {
                _objdata.mMetainfo = new MetaInformation();
            }
        }

        public virtual void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // read object data into local variables
            mToken = _dataobj.Token;
            mActive = _dataobj.Active;
            this.mContainer.RelocateFromDataObject(_advsyscontext, _dataobj.mContainer);

            // With metadata enabled, null data metainfo keeps the current mMetainfo. With metadata
            // disabled, it is always cleared.
            if (AdvSystem.AdvSysMgr.SysData.mMetaSetting == AdvSysSettingData.MetaSetting.UseMeta)
            {
                if (_dataobj.mMetainfo != null)
                {
                    mMetainfo = new MetaInformation(_dataobj.mMetainfo);
                }
            }
            else
            {
                mMetainfo = null;
            }
        }
        #endregion

    }
}
