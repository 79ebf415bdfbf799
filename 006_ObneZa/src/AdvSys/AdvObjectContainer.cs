/*
 * Holds the objects owned by one holder object, with a capacity, change notifications and save and
 * restore through tokens. Initialize must run first: until then Add, Remove and most queries do
 * nothing or return empty, and CheckFull reports false. Add and Remove keep each object's
 * ContainerParent in step with the holder and raise InventoryChangedEvent for notifying
 * non-modifier objects. InsertStackObject merges stackable items into existing stacks instead.
 * CreateDataObject and RelocateFromDataObject turn the container into an AdvObjectContainerData of
 * tokens and back.
 */
using System.Collections.Generic;
using ObneZa.AdvObjects;
using ObneZa.libfunc;

namespace ObneZa.AdvSys {
    /// <summary>
    ///     Specifies a container for an Adventuresystem object
    ///     The container can be child of any class derived from SOLLETIXObject
    ///     The container has a max object count
    ///     Objects can not be added directly to a scene, only items or entities can be added to it
    /// </summary>
    public class AdvObjectContainer {
        /// <summary>
        /// _added is true for Add, and false for Remove, OnItemChanged and a fully merged stack
        /// insert.
        /// </summary>
        public delegate void ContainerChanged(bool _added, ObjectBase _obj);

        public enum ContainerFilterInventoryTab {
            All = 0,
            WeaponArmorAmmo = 1,
            Health = 2,
            Key = 3,
            Other = 4
        }

        public enum ContainerListFilter {
            All = 0,
            InventoryItems = 1,
            WarpPoints = 2,
            Door = 3,
            Monster = 4
        }

        public event ContainerChanged InventoryChangedEvent;

        private List<ObjectBase> mContainerList;
        public bool mInitialized;
        public int mCountMax;
        public List<ObjectBase> ContainerList {
            get { return mContainerList; }
            set { mContainerList = value; }
        }

        protected ObjectBase mContainerHolder;
        public ObjectBase ContainerHolder {
            get { return mContainerHolder; }
            set { mContainerHolder = value; }
        }

        /// <summary>
        /// Default capacity used by the Initialize overload without a count.
        /// </summary>
        public const int mInfiniteObjectCount = 100000;

        public AdvObjectContainer() {
            mContainerList = new List<ObjectBase>();
            mContainerHolder = null;
            mInitialized = false;
            mCountMax = 0;
        }

        /// <summary>
        /// Re-initializing clears the previous list instance before replacing it, so a caller still
        /// holding the old list through ContainerList sees it emptied; ContainerParent of the
        /// former members is not reset.
        /// </summary>
        public void Initialize(ObjectBase _parentobj, int _maxcount) {
            if (mContainerList != null) {
                mContainerList.Clear();
            }

            mContainerList = new List<ObjectBase>();
            mContainerHolder = _parentobj;
            mInitialized = true;
            mCountMax = _maxcount;
        }

        public void Initialize(ObjectBase _parentobj) {
            Initialize(_parentobj, mInfiniteObjectCount);
        }

        /// <summary>
        ///     Adds an object to the container
        /// </summary>
        /// <param name="_obj">the object to be added</param>
        /// <returns>true if the object could be added, false if not</returns>
        public bool Add(ObjectBase _obj) {
            if (_obj == null) {
                return false;
            }

            if (!mInitialized) {
                return false;
            }

            // A capacity of 0 makes every Add fail; with capacity 3 and three members, a fourth
            // Add returns false.
            if (CheckFull()) {
                return false;
            }

            mContainerList.Add(_obj);
            // Objects keep a link to the holder object, not to this container.
            _obj.ContainerParent = mContainerHolder;

            // Modifier objects and objects without mInventoryNotifcation change the list without
            // raising the event.
            if (_obj.mInventoryNotifcation && InventoryChangedEvent != null) {
                if (!_obj.CheckIsThisObjectAModifier()) {
                    InventoryChangedEvent(true, _obj);
                }
            }

            return true;
        }

        /// <summary>
        ///     Removes an object from the container
        /// </summary>
        /// <param name="_obj">the object to be removed</param>
        public void Remove(ObjectBase _obj) {
            if (!mInitialized) {
                return;
            }

            // ContainerParent is set to null even when the object was not in the list.
            mContainerList.Remove(_obj);
            _obj.ContainerParent = null;

            if (_obj.mInventoryNotifcation && InventoryChangedEvent != null) {
                if (!_obj.CheckIsThisObjectAModifier()) {
                    InventoryChangedEvent(false, _obj);
                }
            }
        }

        /// <summary>
        ///     Checks if the container is already full
        /// </summary>
        /// <returns>true if the container is full, false if not</returns>
        public bool CheckFull() {
            if (!mInitialized) {
                return false;
            }

            // Full means Count >= mCountMax, so a maximum of 5 is full at exactly 5 members.
            if (mContainerList.Count >= mCountMax) {
                return true;
            }
            return false;
        }


        /// <summary>
        ///     Clears the container list
        /// </summary>
        public void ClearContainerList() {
            // Remove changes mContainerList, so the members are copied first; removing while
            // enumerating the list itself would throw InvalidOperationException.
            var templist = new List<ObjectBase>();
            if (!mInitialized) {
                return;
            }
            foreach (ObjectBase elmobj in mContainerList) {
                templist.Add(elmobj);
            }

            foreach (ObjectBase obj in templist) {
                Remove(obj);
            }
        }

        /// <summary>
        ///     Copy the container list of this container to the destination container
        ///     WARNING: Will not copy the container holder!
        /// </summary>
        /// <param name="_destcontainer"></param>
        public void CopyContainerList(AdvObjectContainer _destcontainer) {
            if (!mInitialized) {
                return;
            }
            ObjectBase newobj;
            foreach (ObjectBase elmobj in mContainerList) {
                // Each member is copied through AdvSysMgr.CopyObject and added to the destination;
                // a null copy or a failed Add on a full or uninitialized destination drops that
                // object without notice.
                newobj = AdvSystem.AdvSysMgr.CopyObject((AdvObjectManager)elmobj.ObjectMgrReference, (AdvObject)elmobj, null);
                if (newobj != null) {
                    _destcontainer.Add(newobj);
                }
            }
        }

        /// <summary>
        ///     Gets the list of tokens
        /// </summary>
        public List<string> GetTokenList() {
            var tokenlist = new List<string>();
            if (!mInitialized) {
                return tokenlist;
            }
            foreach (ObjectBase obj in mContainerList) {
                tokenlist.Add(obj.Token);
            }
            return tokenlist;
        }

        /// <summary>
        ///     Activates all objects in the container list
        /// </summary>
        public void ActivateContainerList() {
            if (!mInitialized) {
                return;
            }
            foreach (ObjectBase obj in mContainerList) {
                obj.mActive = true;
            }
        }

        public List<ObjectBase> GetFilteredList(ContainerListFilter _filter) {
            // All returns a new list, so callers may change it without affecting the container.
            if (_filter == ContainerListFilter.All) {
                return new List<ObjectBase>(mContainerList);
            }

            var filteredlist = new List<ObjectBase>();
            foreach (ObjectBase obj in mContainerList) {
                if (_filter == ContainerListFilter.InventoryItems) {
                    // InventoryItems skips modifiers and AdvObjectVirtual objects.
                    if (obj.CheckIsThisObjectAModifier() || (obj is AdvObjectVirtual)) {
                        continue;
                    }
                    filteredlist.Add(obj);
                }

                if (_filter == ContainerListFilter.WarpPoints && obj is AdvObjectWarpPoint) {
                    filteredlist.Add(obj);
                }
                if (_filter == ContainerListFilter.Door && obj is AdvObjectDoor) {
                    filteredlist.Add(obj);
                }
            }
            return filteredlist;
        }

        /// <summary>
        /// Tries to merge the new object's stack into existing members with the same template
        /// reference, and returns true only when the whole incoming stack was absorbed. Every
        /// member is cast to AdvObject while iterating.
        /// </summary>
        public bool InsertStackObject(AdvObject _newobject) {
            ItemStack newobjstack = _newobject.GetStack();
            if (newobjstack == null) {
                return false;
            }

            ItemStack lastobjstack;
            int newcount;
            // An empty incoming stack gets one Add() before merging, so a zero count does not end
            // the merge with nothing moved.
            if (newobjstack.StackCount == 0) {
                newobjstack.Add();
            }
            foreach (AdvObject obj in mContainerList) {
                lastobjstack = obj.GetStack();
                if (lastobjstack != null
                    && obj.mTemplateObjectReference == _newobject.mTemplateObjectReference) {
                    //stackables have the same templateobjectname
                    newcount = newobjstack.StackCount;
                    // Ranged stacks accept only their free room: an existing 8 of max 10 with 5
                    // incoming gives newcount 2, leaving 3 for later members. Other stack types
                    // take the whole count.
                    if (lastobjstack.StackTypeValue == ItemStack.StackType.RangedStack
                        && lastobjstack.StackCount + newcount > lastobjstack.StackCountMax) {
                        newcount = lastobjstack.StackCountMax - lastobjstack.StackCount;
                    }

                    // The incoming count is reduced only when the target stack accepted the add.
                    if (lastobjstack.Add(newcount)) {
                        newobjstack.Sub(newcount);
                    }
                    // Once nothing is left, the new object is reported as removed and true is
                    // returned; if the members run out first, false is returned with the rest
                    // still on the new object.
                    if (newobjstack.StackCount <= 0) {
                        if (InventoryChangedEvent != null) {
                            if (!_newobject.CheckIsThisObjectAModifier()) {
                                InventoryChangedEvent(false, _newobject);
                            }
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        public void OnItemChanged(AdvObject _obj) {
            if (InventoryChangedEvent != null) {
                if (!_obj.CheckIsThisObjectAModifier()) {
                    InventoryChangedEvent(false, _obj);
                }
            }
        }

        public virtual AdvObjectContainerData CreateDataObject() {
            var newobjectdata = new AdvObjectContainerData();

            newobjectdata.mInitialized = mInitialized;
            newobjectdata.mCountMax = mCountMax;
            if (mContainerHolder == null) {
                // "not-set" stands for no holder and is mapped back to null on restore.
                newobjectdata.mContainerHolder = "not-set";
            } else {
                newobjectdata.mContainerHolder = mContainerHolder.Token;
            }
            foreach (AdvObject obj in ContainerList) {
                newobjectdata.mListObjects.Add(obj.Token);
            }

            return newobjectdata;
        }

        public virtual void RelocateFromDataObject(AdvSystemContext _advsyscontext, AdvObjectContainerData _containerdata) {
            mInitialized = _containerdata.mInitialized;
            mCountMax = _containerdata.mCountMax;
            // The holder is resolved before members are re-added because Add copies
            // mContainerHolder into each member's ContainerParent.
            if (_containerdata.mContainerHolder == "not-set") {
                mContainerHolder = null;
            } else {
                mContainerHolder = _advsyscontext.AdvObjMgr.GetObject(_containerdata.mContainerHolder);
            }
            foreach (string token in _containerdata.mListObjects) {
                // Members go through Add, so capacity, the initialized flag and notifications
                // apply, a null lookup result is rejected, and entries are appended to whatever
                // the list already holds.
                Add(_advsyscontext.AdvObjMgr.GetObject(token));
            }
        }
    }

    /// <summary>
    /// Token-based snapshot of a container; mCountMax starts at -1 and mContainerHolder at
    /// "not-set" until CreateDataObject fills them.
    /// </summary>
    public class AdvObjectContainerData {
        public bool mInitialized;
        public int mCountMax;
        public string mContainerHolder;
        public List<string> mListObjects;

        public AdvObjectContainerData() {
            mInitialized = false;
            mCountMax = -1;
            mContainerHolder = "not-set";
            mListObjects = new List<string>();
        }
    }
}
