/*
 * Keeps a token-keyed register of game objects and moves it to and from serializable data. Objects
 * enter through RegisterSingleObject, which can replace a runtime placeholder token with a
 * generated one and rejects duplicates. RemoveObject also recursively unregisters container
 * children, and RenameSingleObject re-keys an object. For saving, WriteDataObject emits data
 * objects sorted by token. Loading runs in two passes: RelocateFromDataObject first creates and
 * registers every object, then lets each restore its links, so a link can target any object no
 * matter where it appears in the saved list. GetXMLSerializationTypes supplies the type list the
 * serializer needs for that data.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using ObneZa.AdvObjects;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// Lifecycle is construct, then StartUp with a world and parse log, then ShutDown, which
    /// empties the register but keeps the parse log.
    /// </summary>
    public class ObjectBaseManager
    {

        /// <summary>
        /// Orders objects by Token with the culture-aware string.Compare, where a null token sorts
        /// before any non-null one, so saved output does not depend on dictionary order.
        /// </summary>
        private class ObjectComparer : IComparer<ObjectBase>
        {
            public int Compare(ObjectBase x, ObjectBase y)
            {
                return string.Compare(x.Token, y.Token);
            }

        }

        /// <summary>
        /// An object whose token equals this value gets a generated token when it is registered,
        /// instead of being registered under this literal.
        /// </summary>
        private const string mRuntimeTokenCreationKeyword = @"atruntime";
        /// <summary>
        /// Prefix handed to the token generator for objects registered with the runtime keyword.
        /// </summary>
        private const string mRuntimeToken = @"OBJ_RUNTIME_";


        /// <summary>
        /// Until StartUp runs, the parse log is the default log system and no world is attached.
        /// </summary>
        public ObjectBaseManager()
        {
            mAdvWorldReference = null;
            mParseLogFile = BLLog.DefaultLogsys;
            mObjectRegister = new Dictionary<string, ObjectBase>();
        }

        public virtual void StartUp(AdvWorld _worldref, BLLog _parselog)
        {
            if (mParseLogFile == null)
                throw new Exception("No log file given !");
            // Replaces the default log taken in the constructor; later load warnings go to this
            // log.
            mParseLogFile = _parselog;
            mAdvWorldReference = _worldref;

        }

        public virtual void ShutDown()
        {
            // The register is cleared but not replaced, so the same manager can be started again
            // and refilled.
            mAdvWorldReference = null;
            if (mObjectRegister != null)
            {
                mObjectRegister.Clear();
            }
        }

        public BLLog ParseLog
        {
            get { return mParseLogFile; }
        }

        public AdvWorld AdvWorldRef
        {
            get { return mAdvWorldReference; }
            set { mAdvWorldReference = value; }
        }

        /// <summary>
        /// The main object list. WARNING: not sorted.
        /// </summary>
        protected Dictionary<string, ObjectBase> mObjectRegister;
        private BLLog mParseLogFile;
        private AdvWorld mAdvWorldReference;

        /// <summary>
        /// The returned array lists the fixed data types first and the effect types after them. For
        /// example, with N fixed types and M effect types, the result has N+M entries, and effect
        /// types begin at index N.
        /// </summary>
        public Type[] GetXMLSerializationTypes()
        {
            Type[] mStandardTypes = new Type[]{
                /*
                 * NOTE: if any of data classes take any BaseType elements, add the types which are used to this liste!
                 * */
                typeof(ObjectBaseData),
                typeof(AdvObjectData),
                typeof(AdvObjectContainerData),
                typeof(AdvObjectGameData),
                typeof(AdvObjectSceneBaseData),
                typeof(AdvObjectRoomData),
                typeof(AdvObjectWarpPointData),
                typeof(AdvObjectLivingData),
                typeof(AdvObjectAIControlledData),
                typeof(AdvObjectCompanionData),
                typeof(AdvObjectFigurData),
                typeof(AdvObjectDoorData),
                typeof(AdvObjectSignData),
                typeof(AdvObjectTriggerData),
                typeof(AdvObjectItemData),
                    typeof(AdvObjectItemAmmunitionData),
                    typeof(AdvObjectItemKeyData),
                    typeof(AdvObjectItemLifeChangeData),
                    typeof(AdvObjectItemPlainData),
                    typeof(AdvObjectItemRustungData),
                    typeof(AdvObjectItemWaffeData),
                    typeof(AdvObjectItemEmoticData),
                typeof(AdvObjectModifierData),
                    typeof(AdvObjectModLivingChangeData),
                    typeof(AdvObjectModLockData),
                    typeof(AdvObjectModCombatEffectData),
                typeof(AdvObjectVirtualData),
                typeof(AdvObjectMonsterData),
                typeof(AdvObjectNPCData),
                typeof(AdvObjectAutomatData),
                typeof(AdvObjectDecorationData),
                typeof(AdvObjectGravestoneData),
                typeof(AdvObjectFangerData),
                typeof(AdvObjectSearchBoxData),
                typeof(AdvObjectExplosionData),
                typeof(AdvObjectProjectileData),
                    typeof(AdvObjectProjectileBulletData),
                    typeof(AdvObjectProjectileGrenadeData),
                typeof(AdvObjectSpawnGeneratorData),
                    typeof(AdvObjectSearchBoxData),
                typeof(AdvObjectSoundPointData),
                typeof(AdvObjectCompanyData),
                typeof(AdvObjectItemSkillDeviceData),
                typeof(AdvEquipmentData),
                typeof(ObneZa.libfunc.GameLockKey),
                typeof(ObneZa.libfunc.GameLock),
                typeof(ObneZa.libfunc.ItemStack),
                typeof(ObneZa.misc.ItemIdentify),
                typeof(ObneZa.libfunc.OnGroundBehavior),
                typeof(ObneZa.midenor.KampfInfoData),
                typeof(AdvObjectLinkData),
                    typeof(ObneZa.libfunc.MetaInformation),
                    typeof(PlayDialogInfo),
                    typeof(ObneZa.libfunc.Experience),
                    typeof(AdvSkillObjectData),
                    typeof(AdvSkillRuntimeChangeData),
                    typeof(Tacked_Manager),
                        typeof(Tacked_ObjectBase),
                        typeof(Tacked_ObjectGfxLayout),
                        typeof(Tacked_ObjectMovement),
                        typeof(Tacked_ObjectPosition),
                typeof(ObneZa.Enty.EntyBase),
                typeof(ObneZa.AdvType.TypeObjectData),
                typeof(ObneZa.Visual.VisualTypeObjectData),
                typeof(ObneZa.Visual.VisualTypeObjectSoundStandardData),

                typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreStaticStandardData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreAnimateStandardData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreKeyData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreLockData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreRoomData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreDoorData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreFigurData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreCollisionFrameData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreLivingData),
                        typeof(ObneZa.Visual3DOgre.VisualTypeObject3DOgreProjectileData),

                typeof(ObneZa.Visual2D.VisualTypeObjectDataRoom),
                typeof(ObneZa.Visual2D.VisualTypeObjectDataDoor),
                typeof(ObneZa.Visual2D.VisualTypeObjectItemData),                
                typeof(ObneZa.Visual2D.VisualTypeObjectLockData),
                typeof(ObneZa.Visual2D.VisualTypeObjectLivingData),
                typeof(ObneZa.Visual2D.VisualTypeObjectSearchBoxData),
                typeof(ObneZa.Visual2D.VisualTypeObjectMonsterData),
                typeof(ObneZa.Visual2D.VisualTypeObjectNPCData),
                typeof(ObneZa.Visual2D.VisualTypeObjectStatusIconLineData),
                typeof(ObneZa.Visual2D.VisualTypeObjectCompanionStateBoxData),
                typeof(ObneZa.Visual2D.VisualTypeObjectDataFigur),
                typeof(ObneZa.Visual2D.VisualTypeObjectUMapData),
                typeof(ObneZa.Visual2D.VisualTypeObjectRoomStatusData),
                typeof(ObneZa.Visual2D.VisualTypeObjectFigurStateBoxData),
                typeof(ObneZa.Visual2D.VisualTypeObjectSimpleGfxData),
                typeof(ObneZa.Visual2D.VisualTypeObjectSignBigData),
                typeof(ObneZa.Visual2D.VisualTypeObjectObjectInformationData),
                typeof(ObneZa.Visual2D.VisualTypeObjectDataNPCInfo),

                typeof(ObneZa.VisualData.Visual2D.VisualTypeObjectDataNPCStateBox),

                typeof(ObneZa.Visual2D.VisualTypeObjectDataSearchBoxState),
                typeof(ObneZa.Visual2D.VisualTypeObjectDataSign),
                typeof(ObneZa.Visual.VisualTypeObjectDataMoveFxController),
                typeof(ObneZa.Visual2D.VisualTypeObjectSkillInformationData)
            };

            // Effect types come from the effect store at call time, so effects it reports are
            // included without touching the fixed list.
            Type[] fxList = ObneZa.FxSystem.EffectStore.GetAllEffectTypes();

            Type[] allTypes = new Type[mStandardTypes.Length + fxList.Length];            

            mStandardTypes.CopyTo(allTypes, 0);
            fxList.CopyTo(allTypes, mStandardTypes.Length);

            return allTypes;
        }

        public virtual void RegisterSingleObject(ObjectBase _obj)
        {
            // The token is swapped before the duplicate check, so the check and the dictionary key
            // both use the generated token, never the placeholder.
            if (_obj.Token == mRuntimeTokenCreationKeyword)
                _obj.Token = AdvSystem.AdvSysMgr.CreateDynamicToken(mRuntimeToken);
            // Checked up front so a clash fails with a message naming the token, rather than the
            // bare error the dictionary's Add would give.
            if (CheckTokenRegistered(_obj.Token))
                //Object exists. Just replace?
                throw new Exception("Object Token exists: (>>" + _obj.Token + "<<)");
            mObjectRegister.Add(_obj.Token, _obj);
        
        }

        public virtual void RemoveObject(ObjectBase _obj)
        {
            // A null object is ignored, but a non-null object that is not registered throws.
            if (_obj == null)
                return;

            if (!CheckTokenRegistered(_obj.Token))
                throw new Exception("Object Token NOT exists: (>>" + _obj.Token + "<<)");
            // The object is detached from its parent before its children are handled, so the
            // parent no longer refers to it.
            if (_obj.ContainerParent != null)
                _obj.ContainerParent.ContainerRemove(_obj);
            //REMOVE CHILDREN!
            List<ObjectBase> childlist = new List<ObjectBase>(_obj.Container.ContainerList);
            foreach (ObjectBase childelement in childlist)
            {
                RemoveObject(childelement);
            }
            // The object is unregistered only after its whole subtree has been removed. Removing A
            // with child B, for example, removes B's key first and then A's.
            mObjectRegister.Remove(_obj.Token);
            BLLog.DefaultLogsys.LogDebug("ADVOBJ <" + _obj.Token + "> removed.");
        }

        public virtual void RenameSingleObject(ObjectBase _obj, string _newtoken)
        {
            // Null objects and null or empty new tokens are ignored without any error.
            if (_obj == null)
                return;
            if (string.IsNullOrEmpty(_newtoken))
                return;

            if (!CheckTokenRegistered(_obj.Token))
                throw new Exception("Object Token NOT exists: (>>" + _obj.Token + "<<)");
            // Both tokens are checked before anything changes, so a failed rename leaves the
            // register as it was.
            if (CheckTokenRegistered(_newtoken))
                //Object exists. Just replace?
                throw new Exception("Object new Token exists: (>>" + _newtoken + "<<)");

            // The old key has to be removed while Token still holds the old value. After
            // RenameObject, that key could no longer be found through the object.
            mObjectRegister.Remove(_obj.Token);
            _obj.RenameObject(_newtoken);
            // Re-registering puts the object back under the new token and applies the same rules
            // as a fresh registration.
            RegisterSingleObject(_obj);
        }

        /// <summary>
        /// Empties the register through RemoveObject, so each object is also detached from its
        /// parent container.
        /// </summary>
        public virtual void RemoveList()
        {
            //Cache
            List<ObjectBase> saveObjectList = new List<ObjectBase>();
            // Values are copied first because RemoveObject changes the dictionary, which cannot be
            // changed while it is being enumerated.
            foreach (KeyValuePair<string, ObjectBase> currentObject in mObjectRegister)
            {
                saveObjectList.Add(currentObject.Value);
            }
            foreach (ObjectBase currentObject in saveObjectList)
            {
                // An object may already be gone, because removing an earlier parent removed it as
                // a child. Without this check, RemoveObject would throw for it.
                if (CheckTokenRegistered(currentObject.Token))
                    RemoveObject(currentObject);
            }
        }        
 
        public virtual void MarkObjectForDelete(ObjectBase _obj)
        {
        }

        /// <summary>
        /// Check if a token is used.
        /// </summary>
        /// <param name="_token">The token to check.</param>
        /// <returns>True, if the token exists, false otherwise.</returns>
        public bool CheckTokenRegistered(string _token)
        {
            // Returns false for null instead of passing it on, because a Dictionary lookup with a
            // null key throws ArgumentNullException.
            if (_token == null)
                //Stupid, but should be ok.
                return false;

            if (mObjectRegister.ContainsKey(_token))
                return true;
            return false;
        }

        /// <summary>
        /// Returns null for an unknown token. A null token is not filtered here, so the dictionary
        /// lookup would throw for it.
        /// </summary>
        public ObjectBase GetObject(string _token)
        {
            ObjectBase retVal;
            if (!mObjectRegister.TryGetValue(_token, out retVal))
                return null;
            return retVal;
        }

        /// <summary>
        /// Null and "not-set" are treated as an intentionally empty link and give null. Any other
        /// token must resolve to an object, or this throws, so a broken reference in loaded data
        /// shows up at once.
        /// </summary>
        public ObjectBase GetRelocatedObject(string _token)
        {
            ObjectBase retObj = null;
            if ((_token == null) || (_token == "not-set"))
                return null;
            retObj = GetObject(_token);
            if (retObj == null)
            {
                throw new Exception("Object Token NOT exists: (>>" + _token + "<<)");

            }
            return retObj;
        }

        /// <summary>
        /// Reads each object's own Token rather than the dictionary key. The list follows
        /// dictionary order and is not sorted.
        /// </summary>
        public virtual List<string> GetTokenList()
        {
            List<string> tokenlist = new List<string>();
            foreach (KeyValuePair<string, ObjectBase> curElement in mObjectRegister)
            {
                tokenlist.Add(curElement.Value.Token);
            }
            return tokenlist;
        }

        public void DEBUG_DumpObjectListToLog(BLLog _parselog)
        {
            ObjectBase currentObject;
            int count = 0;
            _parselog.LogInfo("----------------------------------------");
            _parselog.LogInfo("Object list dump:"); ;
            foreach (KeyValuePair<string, ObjectBase> curElement in mObjectRegister)
            {
                currentObject = curElement.Value;
                _parselog.LogInfo("----------------------------------------");
                // The counter is post-incremented, so the first object is logged as number 0.
                _parselog.LogInfo("Object number: " + count++.ToString());
                currentObject.DEBUG_DumpObject(_parselog);
                _parselog.LogInfo("----------------------------------------");
            }
            _parselog.LogInfo("----------------------------------------");

        }

        /// <summary>
        /// Builds an empty data container and fills it through the virtual WriteDataObject, so
        /// subclasses can extend what gets saved.
        /// </summary>
        public virtual ObjectBaseManagerData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            ObjectBaseManagerData dataObject = new ObjectBaseManagerData();
            this.WriteDataObject(_advsyscontext, dataObject);
            return dataObject;
        }

        public virtual void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj)
        {
            List<ObjectBase> saveObjList = new List<ObjectBase>();
            foreach (ObjectBase currentObject in mObjectRegister.Values)
            {
                saveObjList.Add(currentObject);
            }
            // Sorting by token makes repeated saves of the same objects produce the same order.
            // For example, tokens "OBJ_B" and "OBJ_A" are written A first, then B.
            saveObjList.Sort(new ObjectComparer()); //to compare complete ID.
    
            foreach (ObjectBase currentObject in saveObjList)
            {
                _dataobj.mObjectRegister.Add(
                   currentObject.CreateDataObject(_advsyscontext)
                   );
            }
        }

        public virtual void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj)
        {            

            // Modifying a separate context object leaves the caller's AdvObjMgr untouched. The
            // cast throws InvalidCastException unless this manager is in fact an AdvObjectManager.
            AdvSystemContext advsyscontext = new AdvSystemContext(_advsyscontext);
            advsyscontext.AdvObjMgr = (AdvObjectManager)(object)this;



            //Step 1: restore complete object structure (no adv-objects links and so on)
            foreach (ObjectBaseData currentDataObj in _dataobj.mObjectRegister)
            {
                // A data object that cannot rebuild itself is logged and skipped, and loading
                // continues with the rest.
                ObjectBase newObject = currentDataObj.CreateOriginalObject(this);
                if (newObject == null)
                {
                    mParseLogFile.LogWarning(string.Format("Could not create object {0} for register.", currentDataObj.Token));
                }
                else
                {
                    // The saved token is applied before registering, so the object is keyed
                    // exactly as it was saved and step 2 can find it by that token.
                    newObject.Token = currentDataObj.Token;
                    RegisterSingleObject(newObject);
                    //construction of relations is done in ObjectBaseData.CreateOriginalObject to have some dependency to restore the same order as before persistency			
                }
            }

            //Step 2: relocate AdvRuntimeObjects
            foreach (ObjectBaseData currentDataObj in _dataobj.mObjectRegister)
            {
                // Every object from step 1 is now registered, so links restored below can refer to
                // objects that come later in the saved list. Objects skipped in step 1 are not
                // found here and log a second warning.
                ObjectBase currentObject = GetObject(currentDataObj.Token);

                if (currentObject == null)
                {
                    mParseLogFile.LogWarning(string.Format("Could not relocate object {0}.", currentDataObj.Token));
                }
                else
                {
                    // Receives the context that points at this manager, so the object's relocation
                    // can look up other objects in this register.
                    currentObject.RelocateFromDataObject(advsyscontext, currentDataObj);

                }
            }
        }
    }
}
