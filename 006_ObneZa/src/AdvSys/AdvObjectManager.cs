/*
 * Holds the game's object register, keyed by token, and drives each object through a tick.
 * ProcessAllObjects processes a snapshot of the active objects and marks expired ones through
 * MarkObjectForDelete, which only queues them; RemoveDeletedMarkedObjects later detaches, cleans
 * up and unregisters the queued objects once no iteration over the register is running.
 * ProcessCollisions fetches the collision pairs from the graphics object manager, stores them and
 * dispatches them to the logical objects, and ResetCollisionListObjects later resets the objects
 * from that same stored list. Around this sit filtered lookups, AI message broadcasts, lock and
 * key checks, room lists for the map, and XML save and load through a data object that also
 * carries the movement time step.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using ObneZa.res;
using ObneZa.AdvObjects;
using ObneZa.AI;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.libfunc;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// Enthält alle Objekte (Räume, Spieler, Items, NPCs, Warps, ...) im Spiel
    /// </summary>
    public class AdvObjectManager : ObjectBaseManager
    {
        // Obergrenze für die vergangene Zeit zwischen zwei Move-Aufrufen
        private const float mMoveTimeElapsedCap = 100;

        // Kollisions Liste aus dem ObjektManager der Graphikengine
        private ICollision[] mCollisionList;

        // Löschen von objekten wenn gerade iteriert wird
        // -> Quasi ein Löschen am Ende vom Tick
        private Queue<AdvObject> mObjectDeletionQueue;

        // Datum des Letzten aufrufes von Movement calculations (Letzter erfolgreicher GameTick)
        private int mMoveLastCall;
        // Vergangene zeit seit diesem Aufruf
        private float mMoveTimeElapsed;

        /// <summary>
        /// Starts with an empty deletion queue and no collision list; mMoveLastCall at 0 means the
        /// first MovementCalculateTimeElapsed call measures from timer value 0, so for any real
        /// timer that first step is clamped to the cap.
        /// </summary>
        public AdvObjectManager()
        {
            mObjectDeletionQueue = new Queue<AdvObject>();
            // Stays null until the first ProcessCollisions; ResetCollisionListObjects relies on
            // that null to do nothing before any collision pass has run.
            mCollisionList = null;

            mMoveLastCall = 0;
            mMoveTimeElapsed = 0;
        }

        /// <summary>
        /// Only delegates; the world reference and parse log are handled by the base manager.
        /// </summary>
        public override void StartUp(AdvWorld _worldref, BLLog _parselog)
        {
            base.StartUp(_worldref, _parselog);
        }

        /// <summary>
        /// Queued deletions are dropped here, not flushed, so objects still waiting in the queue do
        /// not go through RemoveAdvObject before the base shutdown runs.
        /// </summary>
        public override void ShutDown()
        {
            if (mObjectDeletionQueue != null)
            {
                mObjectDeletionQueue.Clear();
            }

            base.ShutDown();
        }

        /// <summary>
        /// Walks the whole register and lets every NPC rebuild its quest dialogs against the given
        /// world; the as-cast returns null for any other object type, so those are skipped.
        /// </summary>
        public void UpdateQuestNPCReferences(AdvWorld _worldref)
        {
            AdvObjectNPC counterpart;
            foreach (KeyValuePair<string, ObjectBase> kvp in mObjectRegister)
            {
                counterpart = kvp.Value as AdvObjectNPC;
                if (counterpart != null)
                {
                    counterpart.UpdateQuestDialogs(_worldref);
                }
            }
        }
        
        /// <summary>
        /// After base registration the object is pointed back at this manager, so every object
        /// registered through here refers to this instance and not to another manager.
        /// </summary>
        public override void RegisterSingleObject(ObjectBase _obj)
        {
            base.RegisterSingleObject(_obj);

            _obj.ChangeObjectManagerReference(this);
        }

        // Vorsicht: Objekt von aussen nachwievor Nulllen und das Regitrieren löschen!

        public void RemoveAdvObject(AdvObject _obj)
        {
            // The order matters: an unknown token throws before anything is changed, then the
            // object leaves its parent container, runs its own cleanup and loses its visuals, and
            // only last is it taken out of the register, so it is still registered while its
            // cleanup runs.
            if (!CheckTokenRegistered(_obj.Token))
            {
                throw new Exception("Object Token NOT exists: (>>" + _obj.Token + "<<)");
            }

            // Objects with no container parent skip the detach step and go straight to cleanup.
            if (_obj.ContainerParent != null)
            {
                _obj.ContainerParent.ContainerRemove(_obj);
            }

            _obj.CleanUpBeforeDelete();
            _obj.DestroyVisuals();

            base.RemoveObject(_obj);
        }

        // Hat doppelten Code wg Call von aussen mit ObjectBase
        // ich weiss sicher ich hab ein AdvObject ;)

        public override void MarkObjectForDelete(ObjectBase _obj)
        {
            // The hard cast throws InvalidCastException if a plain ObjectBase that is not an
            // AdvObject is passed in.
            AdvObject obj = (AdvObject)_obj;

            // Guards against duplicates, for example an object that is used up and whose lifetime
            // also expires in the same tick; without it the object would be queued twice and reach
            // RemoveAdvObject twice in one flush. Contains is a linear scan of the queue.
            if (mObjectDeletionQueue.Contains(obj))
            {
                return;
            }

            // The object is flagged at once but stays registered and reachable until the queue is
            // flushed, so code later in the same tick can still look it up.
            obj.MarkForDelete(); // Nachricht an alle Referenzer: Obj geloescht
            mObjectDeletionQueue.Enqueue(obj);
        }

        /// <summary>
        /// Meant for the end of a tick, after every loop over the register has finished, because
        /// RemoveAdvObject changes the register. If one removal throws, the rest of the queue stays
        /// in place because Clear is never reached.
        /// </summary>
        public void RemoveDeletedMarkedObjects()
        {
            foreach (AdvObject piccolo in mObjectDeletionQueue)
            {
                RemoveAdvObject(piccolo);
            }
            mObjectDeletionQueue.Clear();
        }
	    
        // Gibt das angeforderte Objekt als AdvObject zurück. Prüft nicht auf NULL
        public AdvObject GetAdvObject(string _token)
        {
            ObjectBase tmpobj;
            // Unknown tokens give null; a registered object that is not an AdvObject makes the
            // cast throw.
            if ((tmpobj = GetObject(_token)) == null) { return null; }

            return (AdvObject)tmpobj;
        }

        // Von unbehandelten links wird AdvObjectVirtual zurückgegeben
        public AdvObject GetAdvObjectFollowLinks(string _token)
        {
            // Only the three reserved link tokens are resolved to their link target; any other
            // token, or a link object whose mObjectLink is null, comes back as the registered
            // object itself.
            AdvObject returnobj = GetAdvObject(_token);
            if (returnobj == null) { return null; }

            // Einige Spezialobjekte, die verlinken
            if (_token == "INTERNAL_FIGUR_LINK" ||
                _token == "INTERNAL_LASTCREATEDOBJECT_LINK" ||
                _token == "INTERNAL_CONTEXTOBJ_LINK")
            {
                AdvObjectVirtual refobj = returnobj as AdvObjectVirtual;

                if (refobj.mObjectLink != null)
                {
                    returnobj = refobj.mObjectLink.LinkedObject;
                }
            }

            return returnobj;
        }

        // Falls das TokenObject am Objekt "not-set" ist bzw NULL -> hol NULL zurück
        public AdvObject GetRelocatedAdvObject(string _token)
        {
            // Both null and the sentinel "not-set" give null without a register lookup; any other
            // token behaves like GetAdvObject.
            if (_token == null || _token == "not-set")
            {
                return null;
            }

            return GetAdvObject(_token);
        }

        // Gibt eine Liste mit Tokens aller Objekte heraus die gewünscht wurden
        public List<string> GetFilteredTokenList(FilterObjectTypes _filter)
        {
            // Scans the whole register, inactive objects included, unlike the container variants.
            // Example: the Living filter returns the tokens of objects typed Living, Figur,
            // Monster, NPC or Companion.
            List<string> returnlist = new List<string>();

            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                if (CheckObjectMatchesFilter((AdvObject)objpair.Value, _filter))
                {
                    returnlist.Add(objpair.Value.Token);
                }
            }

            return returnlist;
        }

        // Gibt eine Liste mit Tokens aller Objekte heraus die gewünscht wurden (in einer bestimmten Sektion)
        public List<string> GetFilteredTokenList(FilterObjectTypes _filter, int _sectionID)
        {
            List<string> returnlist = new List<string>();

            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                // Objects without Metainfo never match a section, whatever their type.
                if (CheckObjectMatchesFilter((AdvObject)objpair.Value, _filter) &&
                    objpair.Value.Metainfo != null && objpair.Value.Metainfo.SectionID == _sectionID)
                {
                    returnlist.Add(objpair.Value.Token);
                }
            }

            return returnlist;
        }

        // Gibt eine Liste mit Referenzen und filter
        public List<AdvObject> GetFilteredObjectListFromContainer(AdvObjectContainer _container, FilterObjectTypes _filter)
        {
            List<AdvObject> returnlist = new List<AdvObject>();

            // Keeps the container's order and skips inactive entries before the type filter is
            // applied.
            foreach (AdvObject testhamma in _container.ContainerList)
            {
                if (testhamma.mActive)
                {
                    if (CheckObjectMatchesFilter(testhamma, _filter))
                    {
                        returnlist.Add(testhamma);
                    }
                }
            }

            return returnlist;
        }

        // Prüft die Variabeln im _obj ob der Filter zutrifft
        protected bool CheckObjectMatchesFilter(AdvObject _obj, FilterObjectTypes _filter)
        {
            // Single-type filters compare ObjectType exactly, so subtypes are not included: Sign
            // does not match SignBig. The group filters list their members explicitly: Living
            // leaves out AIControlled, and Item leaves out ItemEmotic. A filter value with no case
            // returns false.
            bool test = false;
            switch (_filter)
            {
                case FilterObjectTypes.All: test = true; break;
                case FilterObjectTypes.Door: if (_obj.ObjectType == AdvObjectType.Door) { test = true; } break;
                case FilterObjectTypes.Automat: if (_obj.ObjectType == AdvObjectType.Automat) { test = true; } break;
                case FilterObjectTypes.Fanger: if (_obj.ObjectType == AdvObjectType.Fanger) { test = true; } break;
                case FilterObjectTypes.Searchbox: if (_obj.ObjectType == AdvObjectType.SearchBox) { test = true; } break;
                case FilterObjectTypes.Figur: if (_obj.ObjectType == AdvObjectType.Figur) { test = true; } break;
                case FilterObjectTypes.Monster: if (_obj.ObjectType == AdvObjectType.Monster) { test = true; } break;
                case FilterObjectTypes.NPC: if (_obj.ObjectType == AdvObjectType.NPC) { test = true; } break;
                case FilterObjectTypes.Companion: if (_obj.ObjectType == AdvObjectType.Companion) { test = true; } break;
                case FilterObjectTypes.Room: if (_obj.ObjectType == AdvObjectType.Room) { test = true; } break;
                case FilterObjectTypes.Trigger: if (_obj.ObjectType == AdvObjectType.Trigger) { test = true; } break;
                case FilterObjectTypes.Warppoint: if (_obj.ObjectType == AdvObjectType.WarpPoint) { test = true; } break;
                case FilterObjectTypes.SpawnGenerator: if (_obj.ObjectType == AdvObjectType.SpawnGenerator) { test = true; } break;
                case FilterObjectTypes.Sign: if (_obj.ObjectType == AdvObjectType.Sign) { test = true; } break;
                case FilterObjectTypes.Virtual: if (_obj.ObjectType == AdvObjectType.Virtual) { test = true; } break;
                case FilterObjectTypes.Living:
                    switch (_obj.ObjectType)
                    {
                        case AdvObjectType.Living:
                        case AdvObjectType.Figur:
                        case AdvObjectType.Monster:
                        case AdvObjectType.NPC:
                        case AdvObjectType.Companion:
                            test = true;
                            break;
                    }
                    break;
                case FilterObjectTypes.Item:
                    switch (_obj.ObjectType)
                    {
                        case AdvObjectType.Item:
                        case AdvObjectType.ItemKey:
                        case AdvObjectType.ItemPlain:
                        case AdvObjectType.ItemAmmunition:
                        case AdvObjectType.ItemModCarrier:
                        case AdvObjectType.ItemWaffe:
                        case AdvObjectType.ItemRustung:
                        case AdvObjectType.ItemSKillDevice:
                            test = true;
                            break;
                    }
                    break;
                case FilterObjectTypes.Modifer:
                    switch (_obj.ObjectType)
                    {
                        case AdvObjectType.Modifier:
                        case AdvObjectType.ModLivingChange:
                        case AdvObjectType.ModLock:
                        case AdvObjectType.ModCombatEffect:
                            test = true;
                            break;
                    }
                    break;
                // This case tests the runtime class and CheckIsThisObjectAModifier instead of
                // ObjectType, so anything in a container that is not a modifier, virtual object or
                // companion passes, whatever its type.
                case FilterObjectTypes.InventoryItems:
                    // Anzeigen von allem außer Modifier und Virtual sowie Companions
                    if (!_obj.CheckIsThisObjectAModifier() &&
                        !(_obj is AdvObjectVirtual) &&
                        !(_obj is AdvObjectCompanion))
                    {
                        test = true;
                    }
                    break;
                case FilterObjectTypes.Skill:
                    // Matches the same set as a single-type filter on ItemSKillDevice.
                    if (_obj.ObjectType == AdvObjectType.ItemSKillDevice)
                    {
                        test = true;
                    }
                    break;
            }

            return test;
        }

        // Gibt eine Liste mit Referenzen und filter
        public List<AdvObject> GetFilteredObjectListFromContainerInvTab(AdvObjectContainer _container, AdvObjectContainer.ContainerFilterInventoryTab _filter)
        {
            // Each object must pass three checks in turn: it is active, it is an inventory item,
            // and it belongs to the requested tab.
            List<AdvObject> returnlist = new List<AdvObject>();

            foreach (AdvObject obj in _container.ContainerList)
            {
                if (obj.mActive)
                {
                    if (CheckObjectMatchesFilter(obj, FilterObjectTypes.InventoryItems))
                    {
                        // Infoscreen Taste
                        if (CheckObjectMatchesInvTabFilter(obj, _filter))
                        {
                            returnlist.Add(obj);
                        }
                    }
                }
            }

            return returnlist;
        }

        protected bool CheckObjectMatchesInvTabFilter(AdvObject _obj, AdvObjectContainer.ContainerFilterInventoryTab _filter)
        {
            // Key and ammunition are tested by runtime class, the other tabs by IsEquipable and
            // IsUsable. An item that is both equipable and usable appears in two tabs. Other is
            // exactly what none of the other tabs take, so every inventory item lands in at least
            // one tab besides All.
            switch (_filter)
            {
                case AdvObjectContainer.ContainerFilterInventoryTab.All: return true;
                case AdvObjectContainer.ContainerFilterInventoryTab.Key: return _obj is AdvObjectItemKey;
                case AdvObjectContainer.ContainerFilterInventoryTab.WeaponArmorAmmo:
                    return _obj.IsEquipable() || _obj is AdvObjectItemAmmunition;

                case AdvObjectContainer.ContainerFilterInventoryTab.Health: return _obj.IsUsable();
                case AdvObjectContainer.ContainerFilterInventoryTab.Other:
                    return !(_obj is AdvObjectItemKey) && !_obj.IsEquipable() && !_obj.IsUsable() && !(_obj is AdvObjectItemAmmunition);
            }

            // Tab values with no case show every item.
            return true;
        }

        // Sendet Message an alle lebenden Figuren im Spiel
        public void BroadCastAIMessage(Message _msg)
        {
            // Delivers the message synchronously to every registered AI-controlled object that is
            // active and has AI enabled, in register order; objects that are inactive or have AI
            // switched off never see it.
            AdvObjectAIControlled aiobj = null;
            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                aiobj = objpair.Value as AdvObjectAIControlled;
                if (aiobj != null)
                {
                    if (aiobj.mActive && aiobj.AiEnabled)
                    {
                        aiobj.Brain.HandleMessage(_msg);
                    }
                }
            }
        }

        // Sendet Message an alle lebenden Figuren im Spiel in einem Raum (inkl Itemslocation)
        public void BroadCastAIMessage(AdvObjectRoom _room, Message _msg)
        {
            // Only the room's own container is searched, so AI objects in other rooms do not
            // receive the message.
            AdvObjectAIControlled aiobj = null;
            foreach (ObjectBase objbase in _room.Container.ContainerList)
            {
                aiobj = objbase as AdvObjectAIControlled;
                if (aiobj != null)
                {
                    if (aiobj.mActive && aiobj.AiEnabled)
                    {
                        aiobj.Brain.HandleMessage(_msg);
                    }
                }
            }
        }

        /// <summary>
        /// Use comes first, then Update, then the delete-after-use check. Deletion is only queued,
        /// so the object stays valid for the rest of the tick.
        /// </summary>
        public void UseObject(AdvObject _obj, int actualtimems)
        {
            _obj.UseObject(actualtimems);
            _obj.Update();

            if (_obj.CheckDeleteAfterUse())
            {
                MarkObjectForDelete(_obj);
            }
        }

        public AdvObjectWarpPoint GetObjectAdvObjectWarpPoint(string _token)
        {
            // The dictionary indexer throws KeyNotFoundException for an unknown token, so callers
            // must already know the token exists. A type mismatch is only logged here, and the
            // cast after it then throws InvalidCastException.
            AdvObject warpobj = (AdvObject)mObjectRegister[_token]; // Schon bekannt das der Token ok
            if (warpobj.ObjectType != AdvObjectType.WarpPoint)
            {
                BLLog.Warning("Found object is not of expected type WarpPoint ! >>" + _token + "<<");
            }

            return (AdvObjectWarpPoint)warpobj;
        }

        // Wird von AdvRoom aufgerufen wenn bei ihm die Liste angefordert wird
        public AdvObjectContainer GenerateRoomObjectList(ObjectBase _parentobj, string _roomtoken)
        {
            // Builds a new container owned by _parentobj on each call from all active objects
            // whose PositionToken equals the room token; inactive objects are left out.
            AdvObject curobj;
            AdvObjectContainer returnlist = new AdvObjectContainer();
            returnlist.Initialize(_parentobj);

            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                curobj = (AdvObject)objpair.Value;
                if (curobj.mActive)
                {
                    if (curobj.PositionToken == _roomtoken)
                    {
                        returnlist.Add(curobj);
                    }
                }
            }

            return returnlist;
        }

        // Wird im Hauptgameticker aufgerufen
        public int ProcessAllObjects(int _timeractual, double _frameTime)
        {
            // Returns the number of objects processed, which equals the number that were active
            // when the snapshot was taken.
            int objcount = 0;

            // Kopie aller Aktiven Objekte erstellen! Grund: Sonst Fehler beim
            // erstellen von Objekten während der iteration ("Collection was modified")

            List<AdvObject> copylist = new List<AdvObject>();
            AdvObject objbase;

            // Snapshot first: objects created during Process are not in the copy and are processed
            // from the next tick on. Objects marked for deletion by another object's Process are
            // still processed, because removal waits for the queue flush.
            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                objbase = (AdvObject)objpair.Value;

                if (objbase.mActive)
                {
                    copylist.Add(objbase);
                }
            }

            foreach (AdvObject curobj in copylist)
            {
                curobj.Process(_timeractual, _frameTime);
                objcount++;

                // The lifetime check comes after Process, so an expiring object gets its last
                // processing step in this tick before it is queued.
                if (!curobj.LifeTimeValue.CheckAlive(_timeractual))
                {
                    MarkObjectForDelete(curobj);
                }
            }

            return objcount;
        }

        // Wird von der GameSection aufgerufen? Im Sim nicht benutzt da es dort keine Sim-Visuals gibt...

        public void RenderAllObjects()
        {
            AdvObject curobj;

            // Draws active objects in register order, so that order decides which visuals are
            // drawn first.
            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                curobj = (AdvObject)objpair.Value;
                if (curobj.mActive)
                {
                    curobj.RenderVisuals();
                }
            }
        }

        // Erzeugt eine Liste in der ich etwas frei über die Referenzlisten iterieren kann

        public List<AdvObject> GetGametickObjectList()
        {
            // Same active-object snapshot as in ProcessAllObjects, for callers that create or
            // delete objects while walking it.
            AdvObject curobj;
            List<AdvObject> copylist = new List<AdvObject>();

            foreach (KeyValuePair<string, ObjectBase> objpair in mObjectRegister)
            {
                curobj = (AdvObject)objpair.Value;

                if (curobj.mActive)
                {
                    copylist.Add(curobj);
                }
            }

            return copylist;
        }

        /// <summary>
        /// The list is kept in mCollisionList for ResetCollisionListObjects. Each pair is resolved
        /// through the sprites' Reference tokens and skipped if either side is unregistered or
        /// inactive. Only Object1 is told about Object2; whether the reverse pair also appears
        /// depends on the list the graphics manager returns. The return value counts the pairs that
        /// were dispatched.
        /// </summary>
        public int ProcessCollisions(IObjectMgr _spriteobjmgr)
        {
            // Kollisionsliste auf dem Stand des letzten Frame holen
            // _Sprite.ObjectManager.GetCollisionList prüft die "Active" flags in den SpriteObjekten

            mCollisionList = _spriteobjmgr.CalculateCollisionList();

            AdvObject logobj1;
            AdvObject logobj2;

            Phase.NET.GfxBase.IObjectBase collobj1;
            Phase.NET.GfxBase.IObjectBase collobj2;

            int colcount = 0;

            // foreach ist sehr zeit-sensitv -> wird gerade oft aufgerufen und die liste ist manchmal lang!
            for (int colcounter = 0; colcounter < mCollisionList.Length; colcounter++)
            {
                collobj1 = mCollisionList[colcounter].Object1;
                logobj1 = GetAdvObject(collobj1.Reference);

                if (logobj1 != null && logobj1.mActive)
                {
                    collobj2 = mCollisionList[colcounter].Object2; // Kollision vorhanden
                    logobj2 = GetAdvObject(collobj2.Reference);

                    if (logobj2 != null && logobj2.mActive)
                    {
                        logobj1.CollidesWith(logobj2);
                        colcount++;
                    }
                }
            }

            return colcount;
        }

        // Legt kollisionsobjekte in den aktiven Liste im Manager als nachbearbeitet im letzten tick ab
        public void ResetCollisionListObjects()
        {
            // Uses the list from the last ProcessCollisions and resets only each pair's first
            // object, without the mActive check that ProcessCollisions applies. A missing object
            // is logged and skipped. The list is not cleared, so a second call resets the same
            // objects again.
            if (mCollisionList == null) { return; }

            AdvObject logobj;
            Phase.NET.GfxBase.IObjectBase collobj;

            foreach (Phase.NET.GfxBase.ICollision curcoll in mCollisionList)
            {
                collobj = curcoll.Object1;

                if ((logobj = GetAdvObject(collobj.Reference)) == null)
                {
                    BLLog.Warning("ResetCollisionListObjects: Collision object 1 not found: >>" + collobj.Reference + "<<");
                    continue;
                }

                logobj.CollisionReset();
            }
        }

        // Prüft Timer - Für doppelte Aufrufe kommt nix raus ...
        public float MovementCalculateTimeElapsed(int _actualtimerms)
        {
            // A repeated timestamp returns the cached value, so every mover in one tick gets the
            // same step. Otherwise the step is the difference to the last call, capped at 100:
            // last call 1000 and now 1016 gives 16; now 1300 gives 284, clamped to 100. A timer
            // that runs backwards gives a negative step, since only the upper bound is clamped.
            if (_actualtimerms == mMoveLastCall) { return mMoveTimeElapsed; }

            mMoveTimeElapsed = (float)(_actualtimerms - mMoveLastCall);
            mMoveLastCall = _actualtimerms;

            if(mMoveTimeElapsed > mMoveTimeElapsedCap)
            {
                mMoveTimeElapsed = mMoveTimeElapsedCap;
            }

            return mMoveTimeElapsed;
        }

        public ObjectLockResult ObjectCheckLockStatus(AdvObject _sourceobj, AdvObject _checklockobj)
        {
            // The result starts as HasNoLock and keeps that status if the target holds no active
            // lock modifier of type IsLock.
            ObjectLockResult returnvalue = new ObjectLockResult();
            returnvalue.mStatus = ObjectLockStatus.HasNoLock;

            // Locks are checked in container order. Open and LockedHaveKey move on to the next
            // lock, and each later lock overwrites the status and mLockObject; a wrong or missing
            // key returns at once. Example: the first lock is open and the second is locked but a
            // fitting key is carried, so the result is LockedHaveKey with that key and the second
            // lock.
            foreach (AdvObject locktest in _checklockobj.Container.ContainerList)
            {
                if (locktest is AdvObjectModLock && locktest.mActive)
                {
                    AdvObjectModLock lockcurrent = locktest as AdvObjectModLock;

                    // Das Objekt will eine Lock prüfung haben ?
                    if (lockcurrent.mLockObject.LockTypeValue == GameLockKey.LockType.IsLock)
                    {
                        returnvalue.mLockObject = lockcurrent;

                        // Hat Lock Status:
                        // -> Prüfe Status des Locks auf dem Objekt
                        // Open, Locked-NeedKey, Locked-WrongKey, Locked-HaveKey

                        // Test mit dem Object das das Lock enthält
                        ObjectLockResult testresult = CheckOpenLock(_sourceobj, lockcurrent.mLockObject);
                        switch (testresult.mStatus)
                        {
                            case ObjectLockStatus.Open:
                                returnvalue.mStatus = ObjectLockStatus.Open;
                                break;
                            case ObjectLockStatus.LockedHaveKey:
                                returnvalue.mStatus = ObjectLockStatus.LockedHaveKey;
                                returnvalue.mKeyObject = testresult.mKeyObject;
                                break;
                            case ObjectLockStatus.LockedWrongKey:
                                returnvalue.mStatus = ObjectLockStatus.LockedWrongKey;
                                return returnvalue;
                            default:
                                returnvalue.mStatus = ObjectLockStatus.LockedNeedKey;
                                return returnvalue;
                        }
                    }
                }
            }

            return returnvalue;
        }

        // wird auch intern benutzt
        public ObjectLockResult CheckOpenLock(AdvObject _sourceobj, GameLock _lockobj)
        {
            // Checks in this order: an open lock gives Open; otherwise the first key in the
            // source's container that fits gives LockedHaveKey; keys present but none fitting give
            // LockedWrongKey; no keys at all give LockedNeedKey. Keys are recognised by runtime
            // class, and their mActive flag is not checked.
            ObjectLockResult returnvalue = new ObjectLockResult();
            bool hatschon = false;

            if (_lockobj.mLockState == GameLock.LockState.Open)
            {
                returnvalue.mStatus = ObjectLockStatus.Open;
                return returnvalue;
            }

            foreach (AdvObject test in _sourceobj.Container.ContainerList)
            {
                if (test is AdvObjectItemKey)
                {
                    AdvObjectItemKey keyobj = (AdvObjectItemKey)test;
                    hatschon = true;

                    if (_lockobj.CheckFit(keyobj.mKeyObject))
                    {
                        returnvalue.mStatus = ObjectLockStatus.LockedHaveKey;
                        returnvalue.mKeyObject = keyobj;
                        return returnvalue;
                    }
                }
            }

            if (hatschon)
            {
                returnvalue.mStatus = ObjectLockStatus.LockedWrongKey;
                return returnvalue;
            }

            returnvalue.mStatus = ObjectLockStatus.LockedNeedKey;
            return returnvalue;
        }

        public AdvObject SearchFittingKey(AdvObject _sourceobj, GameLock _lockobj)
        {
            // Searches like CheckOpenLock but ignores the lock state and recognises keys by
            // ObjectType; it returns the first fitting key or null.
            foreach (AdvObject test in _sourceobj.Container.ContainerList)
            {
                if (test.ObjectType == AdvObjectType.ItemKey)
                {
                    AdvObjectItemKey keyobj = (AdvObjectItemKey)test;

                    if (_lockobj.CheckFit(keyobj.mKeyObject))
                    {
                        return keyobj;
                    }
                }
            }

            return null;
        }

        // Erstellt eine Liste der gesehenen Räume des Users. Wird im Map verwendet.
        public List<RoomInfo> CreateRoomSeenList(AdvPlayer _plr)
        {
            // Every registered room is listed, hidden ones included, each with a status. Hidden
            // wins over SeenBefore, but the player's current room is always reported as Inside,
            // even when it is hidden.
            List<RoomInfo> seen = new List<RoomInfo>();

            foreach (KeyValuePair<string, ObjectBase> kvp in mObjectRegister)
            {
                if (kvp.Value is AdvObjectRoom)
                {
                    // Player in diesem Raum ?
                    AdvObjectRoom room = (AdvObjectRoom)kvp.Value;
                    RoomInfo.UMapSegmentState status;

                    if (room.mSeen.VisibleStatusValue == GameObjectSeen.VisibleStatus.Hidden)
                    {
                        status = RoomInfo.UMapSegmentState.Hidden;
                    }
                    else if (room.mSeen.SeenBefore)
                    {
                        status = RoomInfo.UMapSegmentState.Seen; // Ich bin hier rein gelaufen oder kenne einen nachbarraum
                    }
                    else
                    {
                        // Ich bin garnicht hier rein gelaufen aber da ich z.B die Karte hab muss der Raum aufgedeckt werden
                        status = RoomInfo.UMapSegmentState.NotSeen;
                    }

                    if (_plr.WorldPosition.PositionToken == room.GetToken())
                    {
                        status = RoomInfo.UMapSegmentState.Inside;
                    }

                    RoomInfo current = new RoomInfo(status, room);
                    seen.Add(current);
                }
            }

            return seen;
        }

        public AdvObjectRoom GetStartRoom()
        {
            // Resolves the start room token supplied by the adventure system through
            // GetRoomForToken, so a bad token gives null plus a logged error.
            return GetRoomForToken(AdvSystem.AdvSysMgr.GetStartRoomToken());
        }

        public AdvObjectRoom GetRoomForToken(string _token)
        {
            AdvObjectRoom room = null;

            // Two failures, an unregistered token or a registered object that is not a room, both
            // log an error and return null rather than throwing.
            if (!CheckTokenRegistered(_token))
            {
                BLLog.Error("AdvRoomManager: Room for token not registered ! (>>" + _token + "<<)");
                return null;
            }

            if ((room = GetAdvObject(_token) as AdvObjectRoom) == null)
            {
                BLLog.Error("AdvRoomManager: Room not found: I give up !");
                return null;
            }

            return room;
        }

        // Das Event macht der Manager beim Registrieren des Objekts
        // Nachteil: Objekt muss registriert bleiben -> ObjMgr bekommt das classevent!

        public AdvObjectRoom CreateRoom(string _token)
        {
            // The token is set before RegisterSingleObject, so registration sees the final token.
            AdvObjectRoom newobj = new AdvObjectRoom(this);

            newobj.Token = _token;

            RegisterSingleObject(newobj); // Inform class events
            
            return newobj;
        }

        public void RemoveRoom(AdvObjectRoom _room)
        {
            // Goes through the full RemoveAdvObject sequence, so a room with an unknown token
            // throws.
            RemoveAdvObject(_room); // Informiert die ObjectBase über das aufräumen
        }

        public void SaveToXML(AdvSystemContext _advsyscontext, string _filename)
        {
            // CreateDataObject gathers the base state plus mMoveTimeElapsed. The extra types from
            // GetXMLSerializationTypes let the serializer write derived data types.
            // XmlWriter.Create replaces an existing file.
            AdvObjectManagerData dataobj = (AdvObjectManagerData)CreateDataObject(_advsyscontext); // Objekt erstellen

            XmlWriterSettings settings = new XmlWriterSettings();
            // Entitize writes newline characters inside text as character entities, so they come
            // back unchanged on reading.
            settings.NewLineHandling = NewLineHandling.Entitize; // ␊ ␍ als entities
            settings.OmitXmlDeclaration = true; // <?xml version=... 
            settings.Indent = true; // Zeilenumbrüche im XML File

            XmlWriter writer = XmlWriter.Create(_filename, settings);
            XmlSerializer serializer = new XmlSerializer(dataobj.GetType(), GetXMLSerializationTypes());

            try
            {
                serializer.Serialize(writer, dataobj);
            }
            catch (Exception e)
            {
                throw new Exception("Serialization failed ! (" + _filename + ")", e);
            }

            writer.Close();
        }

        // Überlädt Obj mit bereits erstellter instanz
        public void LoadFromXML(AdvSystemContext _advsyscontext, string _filename)
        {
            // Prüfe und lösche evtl vorhandene Referenzen oder Verweise
            if (_filename == null || _filename == "")
            {
                BLLog.Warning("AdvObjectManager.LoadFromXML: Empty filename !");
                return;
            }

            AdvObjectManagerData tmpobj;

            // Null or empty file names only log a warning. Otherwise the whole file is read into
            // memory; a missing file makes File.ReadAllBytes throw.
            byte[] filedata = System.IO.File.ReadAllBytes(_filename);
            System.IO.Stream xmlstream = ResourceManager.GetStreamReader(filedata);

            XmlReaderSettings settings = new XmlReaderSettings();
            XmlReader reader = XmlReader.Create(xmlstream, settings);
            XmlSerializer ser = new XmlSerializer(typeof(AdvObjectManagerData), GetXMLSerializationTypes());

            try
            {
                // A parse error is rethrown with the file name attached; the reader is closed in
                // every case.
                tmpobj = (AdvObjectManagerData)ser.Deserialize(reader);
            }
            catch (Exception e)
            {
                throw new Exception("Serialization failed ! (" + _filename + ")", e);
            }
            finally
            {
                reader.Close();
            }

            // Nothing in the manager changes before this line, so a failed read or parse leaves
            // the current objects as they were. After relocation the loaded object list is dumped
            // to the parse log.
            RelocateFromDataObject(_advsyscontext, tmpobj);

            ParseLog.LogInfo("AdvObjectManager Object list: ");
            DEBUG_DumpObjectListToLog(ParseLog);
        }

        public override ObjectBaseManagerData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // Creates the manager-specific data type, which SaveToXML's cast relies on.
            AdvObjectManagerData returnobj = new AdvObjectManagerData();
            WriteDataObject(_advsyscontext, returnobj);
            return returnobj;
        }

        public override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj)
        {
            // Any other data type throws. Only mMoveTimeElapsed is added to the base data;
            // mMoveLastCall is not saved, so after a load the next step is measured from whatever
            // mMoveLastCall holds at that point.
            if (!(_dataobj is AdvObjectManagerData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectManagerData dataobj = (AdvObjectManagerData)_dataobj;

            dataobj.mMoveTimeElapsed = mMoveTimeElapsed;

            base.WriteDataObject(_advsyscontext, _dataobj);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseManagerData _dataobj)
        {
            // The base state is restored before the type check, so a wrong data type throws only
            // after the base data has already been applied.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectManagerData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectManagerData dataobj = (AdvObjectManagerData)_dataobj;

            mMoveTimeElapsed = dataobj.mMoveTimeElapsed;
        }

        /// <summary>
        /// The indentation only shows grouping and has no effect. Groups exist only through the
        /// case lists in CheckObjectMatchesFilter, so a new subtype must be added there to be found
        /// by the Living, Item or Modifer filters.
        /// </summary>
        public enum AdvObjectType
        {
            Invalid,
            Base,
            Door,
            WarpPoint,
            SoundPoint,
            Game,
            Virtual,
                Living,
                    Figur,
                    AIControlled,
                    Monster,
                    NPC,
                    Companion,
            SceneBase,
                Room,
            Modifier,
                ModLivingChange,
                ModLock,
                ModCombatEffect,
            Decoration,
            Gravestone,
            Fanger,
            Company,
                Sign,
                    SignBig,
                Automat,
                Item,
                    ItemKey,
                    ItemPlain,
                    ItemAmmunition,
                    ItemModCarrier,
                    ItemWaffe,
                    ItemRustung,
                    ItemEmotic,
                    ItemSKillDevice,
                SearchBox,
                SpawnGenerator,
            Explosion,
            Trigger,
            Projectile,
                ProjectileBullet,
                ProjectileGrenade
        }

        public enum GameType
        {
            Undefined,
            Waffe,
            Rustung
        }

        /// <summary>
        /// Each value is handled in CheckObjectMatchesFilter; a value added here without a case
        /// there matches nothing.
        /// </summary>
        public enum FilterObjectTypes
        {
            All,
            Door,
            Living,
            Figur,
            Monster,
            NPC,
            Companion,
            Item,
            Automat,
            Fanger,
            Modifer,
            Room,
            Sign,
            SpawnGenerator,
            Searchbox,
            Trigger,
            Virtual,
            Warppoint,
            InventoryItems,
            Skill
        }

        /// <summary>
        /// Unknown is only the default of a fresh ObjectLockResult. HasNoLock comes only from
        /// ObjectCheckLockStatus; the other four are what CheckOpenLock produces.
        /// </summary>
        public enum ObjectLockStatus
        {
            Unknown,
            HasNoLock,
            Open,
            LockedNeedKey,
            LockedWrongKey,
            LockedHaveKey
        }

        /// <summary>
        /// mLockObject is filled only by ObjectCheckLockStatus, and mKeyObject only when a fitting
        /// key was found.
        /// </summary>
        public class ObjectLockResult
        {
            public ObjectLockStatus mStatus;
            public AdvObjectModLock mLockObject;
            public AdvObjectItemKey mKeyObject;

            public ObjectLockResult()
            {
                mStatus = ObjectLockStatus.Unknown;
                mLockObject = null;
                mKeyObject = null;
            }
        }
    }
}
