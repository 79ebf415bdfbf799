/*
 * Turns game commands into changes of the adventure world: player movement between rooms, doors,
 * equipment, combat, spawning, loot, quests, shops, boss fights and skills. Commands are stamped
 * with this executive and queued through the base class. Process, called each frame, ticks the
 * library and the world objects, removes objects marked for deletion and then drains the queue.
 * Many actions hand follow-up work to later queued commands or to effect completion callbacks, so
 * a warp or a kill finishes at the end of a frame or after its animation. StartUp must supply the
 * world first, because almost every method reads mAdvWorld.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Affectors;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.midenor;
using ObneZa.AdvObjects;
using ObneZa.libfunc;
using ObneZa.FxSystem;
using ObneZa.AI;
using ObneZa.misc;
using static Phase.NET.Base.Baselib;
using GfxBase = Phase.NET.GfxBase;
using PlacementZone = ObneZa.libfunc.ScreenAutoPlacement.PlacementZone;
using ObneZa.effect;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.Storyengine;

namespace ObneZa.comexec
{
    /// <summary>
    /// Builds on CommandExecutiveBase, which holds the execution queue (mExecutionQueue) and the
    /// StartUp, ShutDown, ExecuteObject, QueueAddObject and ExecuteQueue members this class calls.
    /// </summary>
    public class AdvSysCommandExecutive : CommandExecutiveBase
    {
        /// <summary>
        /// Created in the constructor, started in StartUp with this executive and the game tick
        /// value, and shut down in ShutDown; Process forwards the game tick to it each frame while
        /// time runs.
        /// </summary>
        protected AdvSysComExecLibrary mComExecLibrary;
        /// <summary>
        /// Stays null from the constructor until StartUp; nearly every action dereferences it, so
        /// calling an action before StartUp throws a NullReferenceException.
        /// </summary>
        private AdvSys.AdvWorld mAdvWorld;

        public AdvSysComExecLibrary ComExLib { get { return mComExecLibrary; } }
        public AdvSys.AdvWorld AdvWorld { get { return mAdvWorld; } }

        /// <summary>
        /// Values are numbered in declaration order starting at Invalid = 0, so a
        /// default-initialised field reads as Invalid; inserting a member in the middle shifts the
        /// numbers of every member after it, which matters wherever these values are stored or
        /// compared as integers.
        /// </summary>
        public enum ComExecObjectType
        {
            Invalid = 0,
            
            NotPossibleMessage,
            ActivateObject,
            CreateExplosion,
            DeactivateObject,
            DropListItem, 
            FireWeapon,
            KilledMonster,
            NPCAddDialog,
            NPCShowDialog, 
            NPCShowQuest,
            ObjectAttack, 
            PlayerEquipWaffe,
            PlayerEquipSkill,
            PlayerEquipRustung,
            PlayerFigurDead,
            PlayerFigurRespawn,
            PlayerGetItem,
            PlayerGetItemFromGround,
            PlayerGainExperience,
            PlayerUseDoor,
            PlayerWarpRoom,
            PlayerUseObject, 
            PlayerStartCombineWorldObject,
            PlayerUnlockDoor,
            PlayerUnlockItem,
            PlayerUnlockObject,
            PlayerUseSkill, 
            PlayerLevelUpSkill, 
            ShowSign,
            SpawnMonster,
            SpawnNPC,
            SpawnAdvObject,
            SpawnItem,
            ShowBigMessage,
            ShowObjectInformation,
            SearchboxStart,
            SearchboxInterrupt,
            ShowInventory,
            TriggerFanger,
            TriggerSpawnGenerator,
            CombineActionUse,
            CombineActionCombine,
            PlayStory, 
            GameObjectEnableDisable,
            SwitchPlayerFigur,
            ChangeRoom,
            StartQuest, 
            ChangeQuestActive,
            SwitchAIProfile,
            DeleteQuestItems,
            ChangeCombineID,
            BuyFromAutomat,
            ShowInfoWindow,
            BossFightStart,
            BossFightEnd,
            AddModifierToObject,
            AddLivingChange,
            AddModifierFromTemplateToObject,
            SwitchEquippedWeapon,
            ShowOutroAndBackToMenu, 
            SwitchEquippedSkill,
            CreateFigur
        };

        /// <summary>
        /// Straight directions each own one bit; a diagonal is the OR of its two neighbours, so
        /// Upright = 1 | 2 = 3, RightDown = 2 | 4 = 6, DownLeft = 4 | 8 = 12 and LeftUp = 8 | 1 =
        /// 9. A flag test for Up is therefore true for Up, Upright and LeftUp.
        /// </summary>
        [FlagsAttribute]
        public enum MoveDirection
        {
            None = 0,
            Up = 1 << 0,
            Upright = 1 << 0 | 1 << 1,
            Right = 1 << 1,
            RightDown = 1 << 1 | 1 << 2,
            Down = 1 << 2,
            DownLeft = 1 << 2 | 1 << 3,
            Left = 1 << 3,
            LeftUp = 1 << 3 | 1 << 0
        }
                
        /// <summary>
        /// Only the library exists after construction; the world reference is set later by StartUp.
        /// </summary>
        public AdvSysCommandExecutive()
        {
            mComExecLibrary = new AdvSysComExecLibrary();
            mAdvWorld = null;
        }

        /// <summary>
        /// The base starts before the world is stored, and the library is started last, so when it
        /// receives this executive the AdvWorld property already returns the world.
        /// </summary>
        public void StartUp(AdvSys.AdvWorld _world, int _moveint, int _gametickprocess)
        {
            base.StartUp();
            mAdvWorld = _world;
            ComExLib.StartUp(this, _gametickprocess);
        }

        /// <summary>
        /// Pending commands are dropped before the library shuts down, so no queued command runs
        /// against a library that has already been shut down.
        /// </summary>
        public override void ShutDown()
        {
            mExecutionQueue.Clear();
            ComExLib.ShutDown();

            base.ShutDown();
        }

        /// <summary>
        /// Runs a command at once through the base class instead of waiting for the next queue
        /// drain; unlike QueueAddObject, it sets no executive reference on the command here.
        /// </summary>
        public void ExecuteObject(AdvSysComExecObj _obj)
        {
            base.ExecuteObject(_obj);
        }

        /// <summary>
        /// The reference is set before the command enters the queue, so when Process drains the
        /// queue the command can call back into this executive.
        /// </summary>
        public void QueueAddObject(AdvSysComExecObj _obj)
        {
            _obj.SetComExecReference(this);
            base.QueueAddObject(_obj);
        }

        #region CommandExecutions

        /// <summary>
        /// A loaded game restores the figure saved under _figurToken; a new game builds one from
        /// the level configuration's character type. Visuals and the adventure company are set up
        /// before the first warp, and _leaveoldroom is false because there is no previous room to
        /// leave.
        /// </summary>
        public void StartGame(bool _loaded, string _figurToken)
        {
            if (_loaded)
            {
                RestorePlayerFigur(mAdvWorld.ActualPlayer, _figurToken);
            }
            else
            {
                CreatePlayerFigur(mAdvWorld.ActualPlayer, mAdvWorld.LevelManager.LevelConfig.CharacterTypeToken, null);
            }

            mAdvWorld.ActualPlayer.CreateVisuals();
            SetAdventureCompanyToPlayer(mAdvWorld.AdvObjectMgr, mAdvWorld.ActualPlayer, null);

            if (_loaded)
            {
                // A temporary warp point at the figure's stored coordinates makes the loaded
                // player reappear where the save left them, in the room named by the figure's
                // PositionToken.
                AdvObjectWarpPoint warppoint = new AdvObjectWarpPoint(mAdvWorld.AdvObjectMgr);
                warppoint.RoomPos.Pos = new Position3D<float>(mAdvWorld.ActualPlayer.Figur.RoomPos.Pos);
                WarpToRoom(mAdvWorld.ActualPlayer, mAdvWorld.ActualPlayer.Figur.PositionToken, false, warppoint);
            }
            else
            {
                // A null warp point makes WarpToRoom use the start room's default warp point.
                WarpToRoom(mAdvWorld.ActualPlayer, AdvSys.AdvSystem.AdvSysMgr.GetStartRoomToken(), false, null);
                ComExLib.ShowMessageLineToken("TXT_MSG_WELCOME");
            }

            // Each of the two trigger objects is activated only if an object with that token
            // exists; a missing one is skipped without a message.
            AdvObject temporaryobj;
            if ((temporaryobj = (AdvObject)mAdvWorld.AdvObjectMgr.GetObject("999_TRIGGER_DEMO_1")) != null)
                temporaryobj.Activate();
            if ((temporaryobj = (AdvObject)mAdvWorld.AdvObjectMgr.GetObject("999_TRIGGER_DEMO_2")) != null)
                temporaryobj.Activate();
        }

        /// <summary>
        /// Tolerates a world without a player; GC.Collect runs after the visuals are destroyed so
        /// that their memory can be reclaimed right away.
        /// </summary>
        public void EndGame()
        {
            if (mAdvWorld.ActualPlayer != null)
                mAdvWorld.ActualPlayer.DestroyVisuals();
            GC.Collect();
        }

        /// <summary>
        /// The per-frame order is fixed: clear the figure's possible actions, then, only when
        /// _processTime is true, tick the library and process objects and collisions. Deleted
        /// objects are removed and the queue is drained even when time does not run, so queued
        /// commands still execute. Because removal comes before ExecuteQueue, anything a queued
        /// command marks for deletion stays in the world until the next frame.
        /// </summary>
        public void Process(double _frameTime, bool _processTime)
        {
            if(mAdvWorld.ActualPlayer.Figur.PossibleActions != null)
            {
                mAdvWorld.ActualPlayer.Figur.PossibleActions = null;
            }

            if (_processTime)
            {
               mComExecLibrary.ProcessGametick(AdvWorld.TimerReference.GetTimeMS(), mAdvWorld.ActualPlayer.InventoryDirty, _frameTime);
               // Collision lists are reset before ProcessAllObjects so that ProcessCollisions only
               // sees collisions gathered in this frame.
               mAdvWorld.AdvObjectMgr.ResetCollisionListObjects();
               mAdvWorld.AdvObjectMgr.ProcessAllObjects(AdvWorld.TimerReference.GetTimeMS(), _frameTime);
               mAdvWorld.AdvObjectMgr.ProcessCollisions(mAdvWorld.VisDefaultContextRef.ObjMgr);
            }
            AdvWorld.AdvObjectMgr.RemoveDeletedMarkedObjects();
                        
            ExecuteQueue();

            // a command of the queue may have ended the game (ShowOutroAndBackToMenu): the world is shut down then
            if (mAdvWorld.Quests != null)
                mAdvWorld.Quests.Process();
        }

        /// <summary>
        /// The requested token is looked up after the special-case rewrite above; a missing room or
        /// a room without a default warp point logs an error and returns before the old room is
        /// left, so a failed warp leaves the player where they were.
        /// </summary>
        public void WarpToRoom(AdvPlayer _plr, string _destroomtoken, bool _leaveoldroom, AdvObjectWarpPoint _spawnhere)
        {
            // ZUSATZ
            // destinationroomtoken wieder aufn ursprungsraum ändern, wenns der finaleboss is
            if (_destroomtoken == "500_ROOM_1") _destroomtoken = "100_ROOM_8";


            // inhaltskorrektur
            AdvObjectRoom destroom;
            AdvObjectRoom oldroom = null;
            // The player's old room is left only when _leaveoldroom is true. If the player's
            // position token is empty, LeaveRoom is called on the destination room itself, which
            // is how ChangeRoom rebuilds the current room: it clears the token, and this path then
            // tears the room down and builds it again.
            if ((destroom = mAdvWorld.AdvObjectMgr.GetRoomForToken(_destroomtoken)) == null)
            {
                BLLog.Error("WarpToRoom: Destination room not found ! <" + _destroomtoken + ">");
                return;
            }

            // Liste neu generieren
            mAdvWorld.GenerateRoomObjectList(_destroomtoken);

            // Warppunkt prüfen
            AdvObjectWarpPoint warppoint;
            if (_spawnhere == null)
            {
                if ((warppoint = destroom.GetDefaultWarpPoint()) == null)
                {
                    BLLog.Error("WarpToRoom: Default WarpPoint not found for room ! <" + _destroomtoken + ">");
                    return;
                }
            }
            else
            {
                warppoint = _spawnhere;
            }

            // raum verlassen
            if (_leaveoldroom)
            {
                if (!string.IsNullOrEmpty(_plr.WorldPosition.PositionToken))
                {
                    oldroom = mAdvWorld.AdvObjectMgr.GetRoomForToken(_plr.WorldPosition.PositionToken);
                    // Warping into the room the player already stands in skips LeaveRoom; oldroom
                    // then equals destroom and the visuals are not regenerated at the end either.
                    if (oldroom != destroom)
                        LeaveRoom(oldroom);
                }
                else
                    LeaveRoom(destroom);
            }

            // raum betreten
            EnterRoom(_plr, destroom, warppoint);

            // Liste bei bedarf nochmal generieren
            mAdvWorld.GenerateRoomObjectList(destroom.GetToken());

            // alle see event objekte im neuen raum auswerten
            AdvObject advobj;
            // After entering, each active object in the destination room gets a SeeItem trigger
            // from the figure; inactive objects receive none.
            foreach (ObjectBase obj in destroom.Container.ContainerList)
            {
                advobj = obj as AdvObject;
                if ((advobj != null)&&(advobj.mActive))
                {
                    _plr.Figur.TriggerActivationSendToAllInObject(advobj, AdvObjectTrigger.TriggerActivation.SeeItem);
                }
            }

            // aufräumen
            if (oldroom != destroom)
            {
                // oldroom is still null when _leaveoldroom was false or the position token was
                // empty, so in those cases the room visuals are always rebuilt.
                destroom.GenerateRoomVisuals();
            }
            _plr.Update();
        }

        /// <summary>
        /// Resolves the door's destination warp point and the room that warp point lies in, logging
        /// and returning if either is missing. A door with OperationEnabled false returns only
        /// after those lookups. Otherwise the door is disabled, its use effect plays (falling back
        /// to Wooddoor_Open), and a full-screen fade-out starts while interaction and the GUI
        /// screen are held.
        /// </summary>
        public void PlayerUseDoor(AdvPlayer _plr, AdvObjectDoor _door)
        {
            FxSystem.Effect eff;

            if (_door == null)
            {
                BLLog.Error("PlayerUseDoor: Empty door parameter !");
                return;
            }

            AdvObjectWarpPoint warppoint;
            AdvObjectWarpPoint destwarppoint = warppoint = mAdvWorld.AdvObjectMgr.GetObjectAdvObjectWarpPoint(_door.GetDestinationWarpPointToken());
            if (warppoint == null)
            {
                BLLog.Error("PlayerUseDoor: WarpPoint not found ! <" + _door.GetDestinationWarpPointToken() + ">");
                return;
            }
            AdvObjectRoom destroom;
            AdvObjectRoom oldroom = destroom = mAdvWorld.AdvObjectMgr.GetRoomForToken(destwarppoint.PositionToken);
            if (destroom == null)
            {
                BLLog.Error("PlayerUseDoor: Destination room not found ! <" + destwarppoint.PositionToken + ">");
                return;
            }
            
            
            // tür öffnungsfx an der tür (notification der tür, direkt)
            if (!_door.OperationEnabled)
                return;

            // The door stays disabled until the re-enable command queued in the fade callback
            // runs, so it cannot be used again during the fade.
            _door.ObjectDisable();
            eff = _door.PlayEffect(_door.EffectOnUse) ?? _door.PlayEffect("Wooddoor_Open");
            eff.DeletedOn = DeletedOn.StateChange;

            // raum wechseln (mit fx)
            FxFullscreenFade fadeOut = new FxFullscreenFade(0, 0.6f, 1, 0, true);
            fadeOut.DeletedOn = DeletedOn.StateChange;
            fadeOut.IsGuiEffect = true;
            // Figure interaction and the GUI screen pause are set here and cleared again inside
            // the fade-out completion callback.
            mAdvWorld.ActualPlayer.Figur.InteractionsAllowed = false;
            mAdvWorld.GUIScreenPause = true;
            fadeOut.FadeCompleteEvent += delegate()
            {
                // The fade-out's lifetime is cut to 0.15 past the moment its fade completed; if
                // the event fires with TimePassed at 0.5, the effect now times out at 0.65.
                fadeOut.TimeOut = fadeOut.TimePassed + 0.15f;

                // END der QUEUE muss des machen ! des wird erst am ende eines frames durchgführt
                AdvSysComExecObjectPlayerWarpToRoom wrtoroom = new AdvSysComExecObjectPlayerWarpToRoom(_plr, destroom.Token, destwarppoint);
                // The warp runs as a queued command rather than directly, and the door re-enable
                // command is queued after it.
                mAdvWorld.ComExec.QueueAddObject(wrtoroom);
                AdvSysComExecEnableDisable disdoor = new AdvSysComExecEnableDisable(_door, true);
                mAdvWorld.ComExec.QueueAddObject(disdoor);

                // raum "stabil"
                mAdvWorld.ActualPlayer.Figur.InteractionsAllowed = true;
                mAdvWorld.GUIScreenPause = false;


                // The fade-in is only created once the fade-out has completed, so the new room is
                // revealed after the warp command has been queued.
                FxFullscreenFade fadeIn = new FxFullscreenFade(0, 1f, 0, 1);
                fadeIn.DeletedOn = DeletedOn.StateChange;
                fadeIn.IsGuiEffect = true;
                mAdvWorld.VisDefaultContextRef.Director.QueueEffect(fadeIn, "UseDoorFadeIn");
                return;
            };
            mAdvWorld.VisDefaultContextRef.Director.QueueEffect(fadeOut, "UseDoorFadeOut");
        }

        /// <summary>
        /// The object is used first and its usage effect plays only if that effect name is
        /// registered. If it carries an active combine result script, the script runs as a combine
        /// use action, which executes only when the combine manager reports it as possible. The
        /// player is updated last, after every change.
        /// </summary>
        public void PlayerUseObject(AdvPlayer _plr, AdvObject _object, int _actualtimems)
        {
            mAdvWorld.AdvObjectMgr.UseObject(_object, _actualtimems);
            if(FxSystem.EffectData.Exists(_object.mUsageFX))
                _object.PlayEffect(_object.mUsageFX);

            // erfüllt der useschritt eine kombinationsregelbedingung ?
            if (_object.mCombineResultScriptActive)
            {
                CombineEngineUseAction(_object, _object.mCombineResultScriptToken);
            }

            _plr.Update();
        }

        /// <summary>
        /// Marks both items for combine in players figur combinestates.
        /// </summary>
        public void PlayerStartCombineWorldObject(AdvPlayer _plr, AdvObject _object, int _actualtimems)
        {
            _plr.Figur.StartCombineWithWorldObject(_object);
        }

        /// <summary>
        /// The player's position token is switched to the new room first, so the quest, broadcast
        /// and door code further down all see the player inside _room.
        /// </summary>
        public void EnterRoom(AdvPlayer _plr, AdvObjectRoom _room, AdvObjectWarpPoint _point)
        {
            _plr.WorldPosition.PositionToken = _room.GetToken();

            // room special sign

            if ((!_room.mSeen.SeenBefore) && (_room.MarkedSpecial))
            {
                // The room's short name is translated by the text manager, and the big message is
                // queued rather than shown at once; only a room marked special whose mSeen reports
                // it not seen before gets this, and the check runs before PlayerDetectedObject is
                // called on the room below.
                AdvSysComExecObjectShowBigMessage cmd = new AdvSysComExecObjectShowBigMessage(mAdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken(_room.GetShortName()));
                AdvSysComExecObjectShowBigMessage _cmdbox_big_message = cmd;
                QueueAddObject(_cmdbox_big_message);
            }


            // Room detection and the EnterSameRoom trigger run before the figure is placed, so the
            // figure's coordinates are set only afterwards and only when a warp point is given;
            // with a null point the figure keeps its old coordinates.
            _room.PlayerDetectedObject();
            _room.TriggerActivationSendToAllInRoom(_room, AdvObjectTrigger.TriggerActivation.EnterSameRoom);

            // weltposition
            if (_point != null)
                _plr.Figur.SetPosition(_room.GetToken(), _point.RoomPos.Pos.X, _point.RoomPos.Pos.Y, _point.RoomPos.Pos.Z);

            // generate visuals
            // generate visuals receiver (falls objekte vorher erzeugt wurden ? AI)
            _plr.Update();

            // quests
            mAdvWorld.Quests.RoomEntered(_plr, _room);

            // broadcast
            mAdvWorld.AdvObjectMgr.BroadCastAIMessage(_room, new Message_ObjectEnteredRoom(mAdvWorld.ActualPlayer.Figur));

            // Türaktivierung nach Raumbetreten berechnen (also für ab jetzt sichtbare objekte)
            _room.ComputeDoorShowActivation(AdvSystem.AdvSysMgr.SysData.mActivateDoorsWhenEnteringRoom);

			// The ambience sound is queued only when the ambience, its sound and a non-empty
			// effect token are all present; GetAmbience is called again for each check.
			if (_room.TackerManager.GetAmbience() != null
                    && _room.TackerManager.GetAmbience().AmbientSound != null
                    && !string.IsNullOrEmpty(_room.TackerManager.GetAmbience().AmbientSound.EffectToken)) {
                mAdvWorld.VisDefaultContextRef.Director.QueueEffect(_room.TackerManager.GetAmbience().AmbientSound);
            }
			
        }

        /// <summary>
        /// Destroys the room and figure visuals, stops effects tagged RoomChange, notifies the
        /// director and clears the visual object manager, then tells the room's AI that the figure
        /// left. Effects tagged StateChange, such as the door fades, are not passed in this call.
        /// </summary>
        public void LeaveRoom(AdvObjectRoom _room)
        {
            _room.DestroyRoomVisuals();
            mAdvWorld.ActualPlayer.Figur.DestroyVisuals();
            
            mAdvWorld.VisDefaultContextRef.Director.StopAndRemoveAllFx(DeletedOn.RoomChange);
            mAdvWorld.VisDefaultContextRef.Director.NotifyRoomChange();

            mAdvWorld.VisDefaultContextRef.ObjMgr.Clear();


            mAdvWorld.AdvObjectMgr.BroadCastAIMessage(_room, new Message_ObjectLeftRoom(mAdvWorld.ActualPlayer.Figur));

            GC.Collect();
        }


        /// <summary>
        /// Rebuilds the visuals of the player's current room and drops the stored position of
        /// objects that are placed automatically on screen. It returns without change if there is
        /// no player or the position token names no room.
        /// </summary>
        public void RepositionObjectsInRoom()
        {
            AdvPlayer plr = mAdvWorld.ActualPlayer;
            AdvObjectRoom room = null;

            if (plr == null)
                return;

            if (!string.IsNullOrEmpty(plr.WorldPosition.PositionToken))
            {
                room = mAdvWorld.AdvObjectMgr.GetRoomForToken(plr.WorldPosition.PositionToken);
            }

            if (room != null)
            {
                room.DestroyRoomVisuals();

                foreach (AdvObject item in room.Container.ContainerList)
                {
                    // Decorations and objects that are not game objects keep their positions; only
                    // game objects in the ScreenFree and ScreenPlacementGrid zones are moved to
                    // nowhere.
                    if (!(item is AdvObjectDecoration) && (item is AdvObjectGame))
                    {
                        AdvObjectGame o = (AdvObjectGame)item;
                        PlacementZone pz = o.AutoPlacement.Zone;
                        switch (pz)
                        {
                            case PlacementZone.NoPositioning:
                                break;
                            case PlacementZone.ScreenFree:
                            case PlacementZone.ScreenPlacementGrid:
                                o.RoomPos.SetNowhere();
                                break;
                            case PlacementZone.BorderRoomDoor:
                                break;
                            default:
                                break;
                        }
                    }
                }
                // GenerateRoomVisuals runs after the positions are cleared, so it receives those
                // objects without a room position.
                room.GenerateRoomVisuals();
            }
        }
        /// <summary>
        /// Opens the door's lock and, if the lock links to another object, that linked lock too,
        /// provided it is a lock; a linked object of another type or one that cannot be found only
        /// logs a warning. The key is used only after both locks are handled.
        /// </summary>
        public void PlayerUnlockDoor(AdvPlayer _plr, AdvObjectDoor _door, AdvObjectModLock _lock, AdvObjectItemKey _key)
        {
            UnlockLock(_lock, AdvWorld.TimerReference.GetTimeMS());


            // check if door has a linked lock
            if (_lock.mObjectLink.CheckLinkTokenSet())
            {
                AdvObjectModLock linkedlock;
                if ((linkedlock = (AdvObjectModLock)mAdvWorld.AdvObjectMgr.GetObject(_lock.mObjectLink.LinkedObjectToken)) != null)
                {
                    if (linkedlock.ObjectType != AdvObjectManager.AdvObjectType.ModLock)
                    {
                        BLLog.Warning("[PlayerUnlockDoor] Linked object has wrong type >>" +_lock.Token + "<< TO  >>" + _lock.mObjectLink.LinkedObjectToken + "<< is " + linkedlock.ObjectType);
                    }
                    else
                    {
                        UnlockLock(linkedlock, AdvWorld.TimerReference.GetTimeMS());
                    }
                }
                else
                {
                    BLLog.Warning("[PlayerUnlockDoor] Linked object from >>" +_lock.Token + "<< TO  >>" + _lock.mObjectLink.LinkedObjectToken + "<< not found !");
                }
            }
            

            mAdvWorld.AdvObjectMgr.UseObject(_key, AdvWorld.TimerReference.GetTimeMS());
            _door.PlayEffect("Key_Unlock_Door");
            ComExLib.ShowMessageLineToken("MSG_ACTION_DOORUNLOCKED");
        }


        /// <summary>
        /// Opens the item's lock and uses the key; linked locks are not followed here, unlike
        /// PlayerUnlockDoor.
        /// </summary>
        public void PlayerUnlockItem(AdvPlayer _plr, AdvObjectItem _item, AdvObjectModLock _lock, AdvObjectItemKey _key)
        {
            UnlockLock(_lock, AdvWorld.TimerReference.GetTimeMS());
            mAdvWorld.AdvObjectMgr.UseObject(_key, AdvWorld.TimerReference.GetTimeMS());
            ComExLib.ShowMessageLineToken("MSG_ACTION_ITEMUNLOCKED");
            _plr.Figur.PlayEffect("Key_Unlock_Object");
        }

        /// <summary>
        /// Same steps as PlayerUnlockItem, applied to any adventure object.
        /// </summary>
        public void PlayerUnlockAdvObject(AdvPlayer _plr, AdvObject _obj, AdvObjectModLock _lock, AdvObjectItemKey _key)
        {
            UnlockLock(_lock, AdvWorld.TimerReference.GetTimeMS());
            mAdvWorld.AdvObjectMgr.UseObject(_key, AdvWorld.TimerReference.GetTimeMS());
            ComExLib.ShowMessageLineToken("MSG_ACTION_ITEMUNLOCKED");
            _plr.Figur.PlayEffect("Key_Unlock_Object");
        }

        /// <summary>
        /// Aufschließen und Schloss benutzen
        /// </summary>
        public void UnlockLock(AdvObjectModLock _lock, int _acutaltimems)
        {
            // The state is set to Open before UseObject runs, so any use handling of the lock
            // happens with it already open.
            _lock.mLockObject.mLockState = GameLock.LockState.Open;

            
            mAdvWorld.AdvObjectMgr.UseObject(_lock, _acutaltimems);
        }

        /// <summary>
        /// Adds a new permanent locked lock modifier, marked active, to every door in the room.
        /// RemoveAllBossfightLocksFromRoom later deletes door locks whose GameKeyValue is 200, so
        /// the 200 passed here must be kept in step with that check.
        /// </summary>
        public void LockAllRoomDoors(AdvObjectRoom _room)
        {
            List<AdvObject> objlist = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(_room.Container, AdvObjectManager.FilterObjectTypes.Door);

            AdvObjectModLock temporary;
            foreach (AdvObject door in objlist)
            {
                temporary = mAdvWorld.CreateDynamicModifierLock(1000, AdvObjectModifier.DestinationType.Self, "not-set", AdvObjectModifier.LifetimeType.Permanent, 0, AdvWorld.TimerReference.GetTimeMS(), 200, 333, GameLock.LockState.Locked);
                temporary.mActive = true;
                AddModifierToObject(door, temporary);
            }
        }

        /// <summary>
        /// Deletes only door lock modifiers whose game key value is 200; locks with any other value
        /// stay. Removal is by deletion mark, so the door containers do not change during the loop
        /// and the locks disappear in a later RemoveDeletedMarkedObjects pass.
        /// </summary>
        public void RemoveAllBossfightLocksFromRoom(AdvObjectRoom _room)
        {
            List<AdvObject> objlist = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(_room.Container, AdvObjectManager.FilterObjectTypes.Door);

            AdvObjectModLock temporary;
            foreach (AdvObject door in objlist)
            {
                foreach (AdvObject moddy in door.Container.ContainerList)
                {
                    if (moddy.ObjectType == AdvObjectManager.AdvObjectType.ModLock)
                    {
                        temporary = (AdvObjectModLock)moddy;
                        if (temporary.mLockObject.GameKeyValue == 200)
                        {
                            mAdvWorld.AdvObjectMgr.MarkObjectForDelete(temporary);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every monster in the room for deletion without the KilledMonster path, so no death
        /// effect, experience, quest notice or loot is produced.
        /// </summary>
        public void RemoveAllMonsterFromRoom(AdvObjectRoom _room)
        {
            List<AdvObject> objlist = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(_room.Container, AdvObjectManager.FilterObjectTypes.Monster);

            foreach (AdvObject door in objlist)
            {
                mAdvWorld.AdvObjectMgr.MarkObjectForDelete(door);
            }
        }

        /// <summary>
        /// Each spawn generator in the room is restarted in the given mode.
        /// </summary>
        public void ResetAllSpawnGeneratorInRoom(AdvObjectRoom _room, AdvObjectSpawnGenerator.GenerationMode _mode)
        {
            List<AdvObject> objlist = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(_room.Container, AdvObjectManager.FilterObjectTypes.SpawnGenerator);

            foreach (AdvObjectSpawnGenerator door in objlist)
            {
                door.Generator_RestartGenerator(_mode);
            }
        }

        /// <summary>
        /// Builds a new figure from a template and makes it the player's active figure. If the
        /// template fails, it returns silently and the player keeps whatever figure it had. The
        /// shared INTERNAL_FIGUR_LINK object is then pointed at the figure; if that object is
        /// missing an error is logged, but the new figure stays active.
        /// </summary>
        public void CreatePlayerFigur(AdvPlayer _plr, string _figurtypetoken, AdvObject _creator)
        {
            AdvObjectFigur figur;
            if ((figur = (AdvObjectFigur)mAdvWorld.CreateAdvObjectFromTemplate(_figurtypetoken, _creator, null)) == null)
                return;
            
            _plr.SetActiveFigur(figur);
            mAdvWorld.AddPlayerFigur(figur);
            
            // create figur link object
            AdvObjectVirtual figurlink;
            if ((figurlink = (AdvObjectVirtual)mAdvWorld.AdvObjectMgr.GetObject("INTERNAL_FIGUR_LINK")) != null)
                figurlink.mObjectLink.SetLink(figur, AdvObjectLink.LinkType.Reference);
            else
                BLLog.Error("CreatePlayerFigur: Reference object <INTERNAL_FIGUR_LINK> not found !");
        }

        /// <summary>
        /// Like CreatePlayerFigur, but reuses an already existing object found by token, as a
        /// loaded save needs; an unknown token returns without change.
        /// </summary>
        public void RestorePlayerFigur(AdvPlayer _plr, string _figurtoken)
        {
            AdvObjectFigur figur;
            if ((figur = (AdvObjectFigur)mAdvWorld.AdvObjectMgr.GetAdvObject(_figurtoken)) == null)
                return;

            _plr.SetActiveFigur(figur);
            mAdvWorld.AddPlayerFigur(figur);
            
            // create figur link object
            AdvObjectVirtual figurlink;
            if ((figurlink = (AdvObjectVirtual)mAdvWorld.AdvObjectMgr.GetObject("INTERNAL_FIGUR_LINK")) != null)
                figurlink.mObjectLink.SetLink(figur, AdvObjectLink.LinkType.Reference);
            else
                BLLog.Error("CreatePlayerFigur: Reference object <INTERNAL_FIGUR_LINK> not found !");
        }

        public void PlayerGainExperience(AdvPlayer _plr, int _xpvalue)
        {
            _plr.Figur.ChangeExperience(_xpvalue);
        }

        /// <summary>
        /// The skill replaces whatever occupied the slot, and both the equip effect and the equip
        /// sound play.
        /// </summary>
        public void PlayerEquipSkill(AdvPlayer _plr, AdvObjectItemSkillDevice _waffe, AdvEquipment.SkillAccess _slot)
        {
            _plr.Figur.mEquipment.ReplaceSkill(_waffe, _slot);
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.PlayerEquippedSkill);
            _plr.Figur.PlayEffect("Skill_Equip");
        }

        /// <summary>
        /// Any weapon use running in the slot is ended before the new weapon is equipped, so an
        /// attack already in progress does not go on with the replaced weapon. Ammunition is then
        /// searched for the new weapon.
        /// </summary>
        public void PlayerEquipWaffe(AdvPlayer _plr, AdvObjectItemWaffe _waffe, AdvEquipment.WaffeAccess _slot)
        {
            PlayerEndUseWeapon(_plr, _slot);
            _plr.Figur.EquipWaffe(_waffe, _slot);
            _plr.Figur.SearchAndSetFittingAmmunitionForEquippedWeapon(_slot);
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.PlayerEquippedWeapon);
            _plr.Figur.PlayEffect("Weapon_Equip");
        }

        /// <summary>
        /// Ends any running use of the slot before it is emptied, as PlayerEquipWaffe does.
        /// </summary>
        public void PlayerRemoveEquippedWaffe(AdvPlayer _plr, AdvEquipment.WaffeAccess _slot)
        {
            PlayerEndUseWeapon(_plr, _slot);
            _plr.Figur.RemoveEquippedWaffe(_slot);
        }

        public void PlayerEquipRustung(AdvPlayer _plr, AdvObjectItemRustung _rustung)
        {
            _plr.Figur.mEquipment.ReplaceRustung(_rustung);
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.PlayerEquippedRustung);
        }

        public void PlayerStartUseWeapon(AdvPlayer _plr, AdvEquipment.WaffeAccess _weapon, int _actualtimems, CombatUseSpeed.CombatUseSpeedMode _speedmode, AdvObject _target)
        {
            _plr.Figur.StartUseWeapon(_actualtimems, _weapon, _speedmode, _target);
        }

        public void PlayerEndUseWeapon(AdvPlayer _plr, AdvEquipment.WaffeAccess _weapon)
        {
            _plr.Figur.EndUseWeapon(_weapon);
        }

        /// <summary>
        /// In Midenor mode this resolves the attack at once against _target and never creates a
        /// projectile. Otherwise it creates a bullet or a grenade from the weapon's projectile
        /// template. _motion is read only in the projectile branches, which is why
        /// FireWeaponOnMultipleTarget can pass null while Midenor mode is on.
        /// </summary>
        public void FireWeapon(AdvObject _weaponholder, AdvObjectItemWaffe _waffe, MotionInfo _motion, AdvObject _target, CombatUseSpeed.CombatUseSpeedMode _speedmode)
        {
            // Only a figure holder has skill data, so accuracy and efficiency bonuses apply to
            // figures; any other holder fires with accuracy 0 and no efficiency bonus.
            AdvObjectFigur fig = null;
            if (_weaponholder is AdvObjectFigur)
            {
                fig = (AdvObjectFigur)_weaponholder;
                fig.RecalculateSkillRuntime();
            }

            // sound abspielen
            _weaponholder.PlayEffect(_waffe.mEffectOnFire);

            bool bMidenor = AdvSystem.AdvSysMgr.SysData.mCombatUseMidenor;

            if (bMidenor)
            {
                // bei Midenor immer Messerattacken durchführen
                if (_target != null)
                {
                    float accuracy = 0f;
                    if (fig != null)
                    {
                        accuracy = fig.mSkillRuntimeData.WeaponAccuracy;
                    }

                    // On a hit the weapon's combat value is raised by the figure's efficiency
                    // taken as a percentage: a value of 40 with efficiency 25 becomes 40 + 40 /
                    // 100 * 25 = 50. The attack itself is queued, with the weapon's firing link as
                    // originator, and is resolved when the queue is next drained.
                    if (_waffe.CheckWeaponHits(_target, accuracy))
                    {
                        KampfInfoData attacker_kifo = _waffe.GetKampfInfoData(_speedmode);
                        if (fig != null)
                        {
                            attacker_kifo.mKampfValue =
                                attacker_kifo.mKampfValue + attacker_kifo.mKampfValue / 100f *
                                                            fig.mSkillRuntimeData.WeaponEfficiency;
                        }
                        AdvSysComExecObjectObjectattack cmd = new AdvSysComExecObjectObjectattack(_target, _waffe.mFiringObjectLink.LinkedObject, _waffe, attacker_kifo);
                        QueueAddObject(cmd);
                    }
                    else
                    {
                        // A miss plays the weapon's miss effect and queues no attack.
                        _weaponholder.PlayEffect(_waffe.mEffectOnMiss);
                        return;
                    }
                }
                else
                {
                    BLLog.DefaultLogsys.LogWarning("Midenor: Tried to attack without target. " + _weaponholder.Token);
                }
                // Midenor mode ends here in every case, so the projectile switch below is reached
                // only when it is off.
                return;
            }

            switch (_waffe.mWaffenTyp)
            {
                case AdvObjectItemWaffe.WaffenTyp.FireBullet:
                    AdvObjectProjectileBullet newprojectile;
                    if ((newprojectile = (AdvObjectProjectileBullet)mAdvWorld.CreateAdvObjectFromTemplate(_waffe.mProjectileTemplate, _waffe, null)) == null)
                        return;
                    
                    // A bullet is placed at the holder's room and the motion's start point, given
                    // flight values, added to the world and activated.
                    newprojectile.mOriginatorObjectRef.SetLink(_waffe, AdvObjectLink.LinkType.Reference);
                    newprojectile.SetPosition(_weaponholder.PositionToken, _motion.mPosStart.X, _motion.mPosStart.Y, _motion.mPosStart.Z);
                    newprojectile.SetFlightValues(_motion, _waffe.GetKampfInfoData(_speedmode), _waffe.mFiringObjectLink.LinkedObject);
                    
                    // Schuss effekt
                    mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.WeaponProjectileFired);
                      
                    mAdvWorld.AddAdvObject(newprojectile);
                    newprojectile.Activate();

                    break;
                case AdvObjectItemWaffe.WaffenTyp.Grenade:
                    
                    AdvObjectProjectileGrenade newgrenade;
                    if ((newgrenade = (AdvObjectProjectileGrenade)mAdvWorld.CreateAdvObjectFromTemplate(_waffe.mProjectileTemplate, _waffe, null)) == null)
                        return;
                    
                    newgrenade.mOriginatorObjectRef.SetLink(_waffe, AdvObjectLink.LinkType.Reference);
                    // A grenade takes the room token of the weapon, not of the holder, gets the
                    // weapon's flight collision setting, and is added to the world without being
                    // activated here.
                    newgrenade.SetPosition(_waffe.PositionToken, _motion.mPosStart.X, _motion.mPosStart.Y, _motion.mPosStart.Z);
                    newgrenade.SetFlightValues(_motion, _waffe.GetKampfInfoData(_speedmode), _waffe.mFiringObjectLink.LinkedObject, _waffe.mFlightCollision);

                    mAdvWorld.AddAdvObject(newgrenade);

                    break;
            }
        }

        // nur an einem ort / im aktuellen raum für skill
        public void FireWeaponOnMultipleTarget(AdvObject _weaponholder, AdvObjectItemWaffe _waffe, CombatUseSpeed.CombatUseSpeedMode _speedmode)
        {
            // Fires at every monster in the holder's room, each shot resolved separately, so some
            // may hit and others miss; a holder whose token names no room fires at nothing.
            AdvObjectRoom rm;
            if ((rm = mAdvWorld.AdvObjectMgr.GetRoomForToken(_weaponholder.PositionToken)) == null)
                return;

            List<AdvObject> mons = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(rm.Container, AdvObjectManager.FilterObjectTypes.Monster);
            foreach (AdvObject monster in mons)
            {
                FireWeapon(_weaponholder, _waffe, null, monster, CombatUseSpeed.CombatUseSpeedMode.Normal);
            }
        }

        /// <summary>
        /// The explosion is created from a template with the originator as creator, placed at the
        /// given position, and takes its values from the originator before it joins the world.
        /// </summary>
        public void CreateExplosion(TokenPosition _tokpos, string _explosiontoken, AdvObject _originator)
        {
            AdvObjectExplosion newexpl;
            if ((newexpl = (AdvObjectExplosion)mAdvWorld.CreateAdvObjectFromTemplate(_explosiontoken, _originator, null)) == null)
                return;
            
            newexpl.Init(null, _originator, true);
            newexpl.SetPosition(_tokpos);
            newexpl.SetExplosionValues(_originator);
            mAdvWorld.AddAdvObject(newexpl);
        }

        /// <summary>
        /// A failed template logs an error and returns. Starting life is a percentage of maximum
        /// life: a maximum of 200 with a spawn percent of 50 gives 200 / 100.0 * 50 = 100. The
        /// monster gets _reward.CopyMe() rather than _reward itself. A spawn generator's override
        /// is applied after life and level are set, so anything the override sets replaces those
        /// values.
        /// </summary>
        public void SpawnMonster(string _monstertypetoken, string _droplisttoken, AdvObject _creator, TokenPosition _tokenpos, int _level, AdvReward _reward)
        {
            AdvObjectMonster monster;

            if ((monster = (AdvObjectMonster)mAdvWorld.CreateAdvObjectFromTemplate(_monstertypetoken, _creator, null)) == null)
            {
                BLLog.Error("SpawnMonster: Failed for monster <" + _monstertypetoken + "> in " + (_tokenpos != null ? _tokenpos.PositionToken : null));
                return;
            }

            monster.Init(_creator, null, true);
            monster.SetPosition(_tokenpos);
            monster.CorrectContainerObjectPositions();
            monster.LifeValue.LifePoints = monster.LifeValue.LifePointsMax / 100.0f * monster.mLifeSpawnPercent;
            if (_reward != null)
            {
                monster.mReward = _reward.CopyMe();
            }
            monster.mExperienceLevel.SetLevel(_level);
            if (_creator is AdvObjectSpawnGenerator && ((AdvObjectSpawnGenerator)_creator).MonsterSpawnOverride != null) {
                ((AdvObjectSpawnGenerator)_creator).MonsterSpawnOverride.Apply(monster);
            }

            monster.mDropDroplistToken = _droplisttoken;
            // Orientation is chosen at random: NextDouble above 0.5 faces left, otherwise right.
            if (Zufall.NextDouble() > 0.5)
                monster.Orientation = SimpleOrientation.Left;
            else
                monster.Orientation = SimpleOrientation.Right;

            // The spawn message is broadcast only after the monster is in the world, so AI
            // receivers can find it.
            mAdvWorld.AddAdvObject(monster);
            mAdvWorld.AdvObjectMgr.BroadCastAIMessage(new Message_EntitySpawn(monster));

            BLLog.Debug("[SpawnMonster] <" + monster.Token + "> in " + monster.PositionToken);
        }

        /// <summary>
        /// Same creation steps as SpawnMonster without life, level, reward, drop list or
        /// orientation; returns the NPC, or null if the template failed.
        /// </summary>
        public AdvObjectNPC SpawnNPC(string _npctypetoken, AdvObject _creator, TokenPosition _tokenpos)
        {
            AdvObjectNPC npc;

            if ((npc = (AdvObjectNPC)mAdvWorld.CreateAdvObjectFromTemplate(_npctypetoken, _creator, null)) == null)
            {
                BLLog.Error("SpawnNPC: Failed for NPC <" + _npctypetoken + "> in " + (_tokenpos != null ? _tokenpos.PositionToken : null));
                return null;
            }

            npc.Init(_creator, null, true);
            npc.SetPosition(_tokenpos);
            npc.CorrectContainerObjectPositions();

            mAdvWorld.AddAdvObject(npc);

            BLLog.Debug("[SpawnNPC] <" + npc.Token + "> in " + npc.PositionToken);
            return npc;
        }

        /// <summary>
        /// Creates any template object. Objects are positioned only when _placeonground is set;
        /// items then also start their on-ground state. Monsters take a spawn generator override, a
        /// random orientation and an alpha blending of 0. The object joins the world only when
        /// _refreshroom is true, but it is returned either way, so a caller passing false must add
        /// it itself.
        /// </summary>
        public AdvObject SpawnAdvObject(string _typetoken, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground, bool _refreshroom)
        {
            AdvObject obj = null;

            if ((obj = mAdvWorld.CreateAdvObjectFromTemplate(_typetoken, _creator, null)) == null)
                return null;

            obj.Init(_creator, null, true);
            if (_placeonground)
            {
                obj.SetPosition(_tokenpos);

                if (obj is AdvObjectItem)
                {
                    ((AdvObjectItem)obj).ActivateOnground(_tokenpos.PosX, _tokenpos.PosY, _tokenpos.PosZ);
                }
            }

            if (obj is AdvObjectMonster)
            {
                if (_creator is AdvObjectSpawnGenerator &&
                    ((AdvObjectSpawnGenerator)_creator).MonsterSpawnOverride != null) {
                    ((AdvObjectSpawnGenerator) _creator).MonsterSpawnOverride.Apply((AdvObjectMonster) obj);
                }

                if (Zufall.NextDouble() > 0.5)
                    ((AdvObjectMonster)obj).Orientation = SimpleOrientation.Left;
                else
                    ((AdvObjectMonster)obj).Orientation = SimpleOrientation.Right;
                ((AdvObjectMonster)obj).AlphaBlending = 0;
            }

            if (_refreshroom)
                mAdvWorld.AddAdvObject(obj);

            if (_placeonground)
            {
                AdvObjectItem item;
                // Spawn effects are played only for items placed on the ground in the active room;
                // items from a search box get their own effect.
                if ((item = obj as AdvObjectItem) != null && item.IsInActiveRoom)
                {
                    if (_creator is AdvObjectSearchBox)
                    {
                        item.PlayEffect("Item_SearchboxSpawn");
                    }
                    else if (item is AdvObjectItem)
                    {
                        item.PlayEffect("Item_Spawn");
                    }
                }
            }

            BLLog.Debug("[SpawnAdvObject] <" + obj.Token + "> at " + obj.PositionToken);
            return obj;
        }

        /// <summary>
        /// Like SpawnAdvObject for items only, except that the Item_Spawn effect plays whenever the
        /// item is placed on the ground, whether or not its room is active.
        /// </summary>
        public AdvObjectItem SpawnItem(string _itemtypetoken, BlueprintObjectItem.ItemType _itemtype, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground, bool _refreshroom)
        {
            AdvObjectItem item = null;

            if ((item = (AdvObjectItem)mAdvWorld.CreateAdvObjectFromTemplate(_itemtypetoken, _creator, null)) == null)
                return null;

            item.Init(_creator, null, true);
            if (_placeonground)
            {
                item.SetPosition(_tokenpos);
                item.ActivateOnground(_tokenpos.PosX, _tokenpos.PosY, _tokenpos.PosZ);
                item.PlayEffect("Item_Spawn");
            }
           
            if(_refreshroom)
                mAdvWorld.AddAdvObject(item);

            BLLog.Debug("[SpawnItem] <" + item.Token + "> at " + item.PositionToken);
            return item;
        }

        /// <summary>
        /// Hands the drop list to the drop manager with the creator and position; _tokenpos is read
        /// for the log line, so it must not be null.
        /// </summary>
        public void DropListItem(string _droplisttoken, AdvObject _creator, TokenPosition _tokenpos)
        {
            mAdvWorld.DropManager.Drop_GenerateListObjects(_droplisttoken, _creator, _tokenpos, true);
            BLLog.Debug("[DropItem] droplist <" + _droplisttoken + "> in " + _tokenpos.PositionToken);
        }

        /// <summary>
        /// A monster that is inactive or already dead is ignored, so a second kill command for the
        /// same monster does nothing. After the death broadcast and Died, the second phase runs
        /// when the death effect finishes, or at once if no effect could be played.
        /// </summary>
        public void KilledMonster(AdvObject _attackcreator, AdvObjectMonster _monster)
        {
            FxSystem.Effect eff;

            if (!_monster.mActive || _monster.LivingStateValue== AdvObjectLiving.LivingState.Dead)
                return;
            // "begräbnis"
            // monster effekt zerbet sich den kopp (Kapot-Effekt)

            // MONSTER DättOFF etc
            mAdvWorld.AdvObjectMgr.BroadCastAIMessage(new Message_EntityDeath(_monster));
            _monster.Died();

            if (!FxSystem.EffectData.Exists(_monster.EffectOnDeath))
            {
                BLLog.DefaultLogsys.LogWarning((_monster.mTemplateObjectReference != null? _monster.mTemplateObjectReference.Token: _monster.Token) + ": No death effect set");
            }
            eff = _monster.PlayEffect(_monster.EffectOnDeath);
            if (eff != null)
            {
                // Only the tokens are captured, so phase two looks both objects up again when the
                // effect ends and can notice that the monster has been removed meanwhile.
                eff.DoneEvent += (sender,_forced) =>
                {
                    KilledMonsterPhase2(_attackcreator.Token, _monster.Token);
                };
            }
            else
            {
                KilledMonsterPhase2(_attackcreator.Token, _monster.Token);
            }
        }

        /// <summary>
        /// Rewards and the quest notice apply only when the killer is a figure, and experience
        /// always goes to the current player. Each of the two drop lists drops only if its token is
        /// registered. The monster is deleted by mark, at the end.
        /// </summary>
        public void KilledMonsterPhase2(string _creatorToken, string _monsterToken)
        {
            AdvObject creator = mAdvWorld.AdvObjectMgr.GetAdvObject(_creatorToken);

            // Is the monster still there or is this a duplicate event?
            AdvObjectMonster monster = mAdvWorld.AdvObjectMgr.GetAdvObject(_monsterToken) as AdvObjectMonster;
            // A monster no longer in the object manager means its death was already handled, so
            // the method stops before rewards or loot are given twice.
            if (monster == null)
            {
                BLLog.DefaultLogsys.LogError("Tried to handle monster death, but monster is no longer in AdvObjMgr: " + _monsterToken);
                return;
            }

            if (creator != null)
            {
                switch (creator.ObjectType)
                {
                    case AdvObjectManager.AdvObjectType.Figur:
                        // reward giving
                        if (monster.mReward != null)
                        {
                            if (monster.mReward.mExperienceActive)
                            {
                                PlayerGainExperience(mAdvWorld.ActualPlayer, monster.mReward.mExperience);
                            }
                        }

                        mAdvWorld.Quests.MonsterKilled(mAdvWorld.ActualPlayer, monster);
                        break;
                }
            }
            else
            {
                BLLog.Error("KilledMonster:  Attack creator not found ! <<" + monster.Token + ">>");
            }

            // check if there is a droplist token
            TokenPosition tokpos;
            if (mAdvWorld.DropManager.DropList_CheckTokenRegistered(monster.mDropDroplistToken))
            {
                // With the system flag off the loot gets only the monster's room token, not its
                // coordinates; with it on the loot gets the monster's full position.
                if (!AdvSystem.AdvSysMgr.SysData.mMonsterLootDropUseMonstersPosition)
                {
                    tokpos = new TokenPosition();
                    tokpos.PositionToken = monster.PositionToken;
                }
                else
                {
                    tokpos = monster.GetPosition();
                }
                mAdvWorld.DropManager.Drop_GenerateListObjects(monster.mDropDroplistToken, monster, tokpos, true);
            }

            // The always-drop list is handled independently of the first list, so a monster can
            // drop from both.
            if (mAdvWorld.DropManager.DropList_CheckTokenRegistered(monster.mDropAlwaysDroplistToken))
            {
                if (!AdvSystem.AdvSysMgr.SysData.mMonsterLootDropUseMonstersPosition)
                {
                    tokpos = new TokenPosition();
                    tokpos.PositionToken = monster.PositionToken;
                }
                else
                {
                    tokpos = monster.GetPosition();
                }
                mAdvWorld.DropManager.Drop_GenerateListObjects(monster.mDropAlwaysDroplistToken, monster, tokpos, true);
            }


            // destroy monster
            mAdvWorld.AdvObjectMgr.MarkObjectForDelete(monster);
        }

        /// <summary>
        /// Quests and the seen-object list are told first. A mergeable item is merged into the
        /// first inventory object whose Merge accepts it, and the incoming object is then marked
        /// for deletion. Otherwise the item goes into the figure's container and its visuals are
        /// rebuilt. Auto-equip, ammunition search and triggers run in both cases.
        /// </summary>
        public void PlayerGetItem(AdvPlayer _plr, AdvObject _item)
        {
            bool item_merged = false;
            mAdvWorld.Quests.GotItem(_plr, _item);

            if (_item.mTemplateObjectReference != null)
                mAdvWorld.SeenObject_StoreToken(_item.mTemplateObjectReference.Token);

            // Broadcast item was retrieved from container
            if (_item.mCreatorObjectLink.CheckLinkActive())
                _item.mCreatorObjectLink.LinkedObject.MessageFromObject(_item, AdvObject.ObjectMessageType.InsideContainer);

            if (_item.MergeCheckActive())
            {
                // The search stops at the first accepting object, so an item is merged into at
                // most one stack.
                foreach (AdvObject item in _plr.Figur.Container.ContainerList)
                {
                    if (item.Merge(_item))
                    {
                        item_merged = true;
                        mAdvWorld.AdvObjectMgr.MarkObjectForDelete(_item);
                        break;
                    }
                }
            }

            if (!item_merged)
            {
                // Container add comes before the visuals are destroyed and created again, so the
                // new visuals are built with the item already inside the figure.
                _plr.Figur.ContainerAdd(_item);
                // modifier destroyvisuals hat auch einen einfluss auf das generieren nach destroyvisuals, ok weil hier erst neu generiert wird
                _item.ModifierDestroyVisuals();
                _item.DestroyVisuals();
                _item.CreateVisuals();
            }

            ComExLib.PlayerAutoEquipCheck(_plr, _item);
            // Both weapon slots search for fitting ammunition, since the new item may be
            // ammunition for either.
            _plr.Figur.SearchAndSetFittingAmmunitionForEquippedWeapon(AdvEquipment.WaffeAccess.Primary);
            _plr.Figur.SearchAndSetFittingAmmunitionForEquippedWeapon(AdvEquipment.WaffeAccess.Secondary);

            AdvObjectItemWaffe primaryWeapon =  _plr.Figur.mEquipment.GetEquippedWaffePrimary();
            if (primaryWeapon!=null && _item.ObjectType == AdvObjectManager.AdvObjectType.ItemAmmunition && primaryWeapon.CheckAmmunitionType((AdvObjectItemAmmunition) _item))
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this,
                                                                              EffectManager.EffectSpecification.
                                                                                  EquippedWeaponAmmunitionAdded);
            }

            // Setting the item's position to nowhere is what makes PlayerGetItemFromGround reject
            // a second pickup of the same item. A merged item is still handled here because
            // deletion by mark only takes effect later.
            _item.RoomPos.SetNowhere();

            // trigger call für evtl seeevent objekte in der figur
            _plr.Figur.TriggerActivationSendToAllInObject(_item, AdvObjectTrigger.TriggerActivation.GetItem);
            _plr.Figur.TriggerActivationSendToAllInObject(_item, AdvObjectTrigger.TriggerActivation.GetItemType);
        }

        /// <summary>
        /// Items already marked for deletion or already nowhere are skipped, so two pickup commands
        /// for the same item in one frame give it only once.
        /// </summary>
        public void PlayerGetItemFromGround(AdvPlayer _plr, AdvObject _item)
        {
            if ((_item.mDeleteMark) || (_item.RoomPos.IsNowhere))
                return;
            _item.MarkAsContextObject();

            if (_item is AdvObjectItem)
            {
                AdvObjectItem item = _item as AdvObjectItem;
                // The pickup effect follows the item's on-ground pickup type; unknown types use
                // the generic one.
                switch (item.mOngroundStatus.mPickupEffect)
                {
                    case OnGroundBehavior.PickupEffectType.ItemExperiencePickup:
                        _item.PlayEffect("Item_Pickup_Experience");
                        break;
                    case OnGroundBehavior.PickupEffectType.ItemGoldPickup:
                        _item.PlayEffect("Item_Pickup_Money");
                        break;
                    case OnGroundBehavior.PickupEffectType.ItemGenericPickup:
                    default:
                        _item.PlayEffect("Item_Pickup");
                        break;

                }
            }

            PlayerGetItem(_plr, _item);
        }

        public void ShowSign(AdvObjectSign _sign)
        {           
            _sign.ShowSign();
        }		

        /// <summary>
        /// Resolves one hit on a monster or a figure with the combat manager; other object types
        /// are not handled. Both branches build an attacker from the incoming combat info and a
        /// defender from the target's armour, life and modified resistances, then write the
        /// defender's new life back and act on the result.
        /// </summary>
        public void ObjectAttack(AdvObject _attacked_obj, AdvObject _originator_obj, AdvObject _attackcreator, KampfInfoData _attacker_kampfinfo)
        {
            switch (_attacked_obj.ObjectType)
            {
                case AdvObjectManager.AdvObjectType.Monster:
                    AdvObjectMonster monster = (AdvObjectMonster)_attacked_obj;

                    // Für den Fall, dass noch ein Waffen-Koll-Event auftritt,
                    // wenn der Monster schon tot ist.
                    if (monster.LivingStateValue != AdvObjectLiving.LivingState.Living)
                        return;

                    KampfElementAngriff attacker = new KampfElementAngriff();
                    KampfElementVerteidigung defender = new KampfElementVerteidigung();

                    attacker.Power = _attacker_kampfinfo.mKampfValue;
                    attacker.AttackDimensionType = _attacker_kampfinfo.mAttackDimensionType;
                    // The attacker always gets this fixed life and an empty resist table; only the
                    // defender's life is written back after the fight.
                    attacker.Life = 1111;
                    attacker.ResistTable = new ResistDimension();
                    attacker.CombatEffect = new MidenorCombatEffectSetting(_attacker_kampfinfo.mCombatEffect);

                    defender.AttackDimensionType = monster.mAttackDimensionType;
                    defender.Power = 0;
                    KampfInfoData temporary;
                    if ((temporary = monster.GetRustungKampfValue()) != null)
                        defender.Power = temporary.mKampfValue;

                    // Life is truncated to an int for the fight, so 12.7 points enter as 12, and
                    // the value written back replaces the fractional original.
                    defender.Life = (int)monster.LifeValue.LifePoints;
                    // Modifiers are computed before the resistances are read, so the tables
                    // reflect the current modifiers.
                    monster.ComputeMidenorModifier();
                    defender.ResistTable = new ResistDimension(monster.ResistanceModified);
                    defender.CombatEffect = new MidenorCombatEffectSetting(monster.CombatEffectResistanceModified);

                    KampfResult result = mAdvWorld.KampfManager.Attacke(attacker, defender);

                    // The monster hears about the attack only after its new life is set, so its AI
                    // sees the damage already applied.
                    monster.LifeValue.LifePoints = defender.Life; // Die neuberechnete Hitpoints an das Objekt übergeben.

                    // Message to attacked monster
                    monster.SendAIMessage(new Message_GotAttacked(_originator_obj, result));

                    // remove all combat modifier (from last attack)
                    monster.Midenor_MarkAllMidenorModifier(false);
                    // noch eine manuelle initialisierung, da die Effekte nicht neu angehängt werden
                    monster.MidenorCombatEffect.ResetAllEffects();
                    // Combat modifiers run once after the old ones are reset and again after this
                    // hit's effects are attached; in this branch both runs come after the fight,
                    // so new effects apply only to later attacks.
                    monster.ExecuteCombatModfier();
                    // Combateffekte der auslösenden Waffe werden an das getroffene Objekt angehängt
                    CreateCombatEffects(monster, attacker.CombatEffect);
                    // execute for the new combat effects
                    monster.ExecuteCombatModfier();

                    switch (result.ErgebnisValue)
                    {
                        case KampfResult.Ergebnis.Kampf:
                            monster.Hit_LostLife(result.DamageReceived);
                            break;
                        case KampfResult.Ergebnis.NoDamage:
                            monster.Hit_NoDamage();
                            break;
                        case KampfResult.Ergebnis.DefenderDead:
                        case KampfResult.Ergebnis.BothDead:
                            // The kill is queued rather than handled here, and KilledMonster's
                            // state check drops any duplicate kill commands.
                            AdvSysComExecObjectKilledMonster _cmdKilled = new AdvSysComExecObjectKilledMonster(_originator_obj, monster);
                            QueueAddObject(_cmdKilled);
                            break;
                        case KampfResult.Ergebnis.AttackerDead:
                            // Self damage
                            break;

                    }
                    break;
                // The variables result and temporary are declared in the monster section but are
                // in scope for the whole switch, which is why this branch assigns them before use
                // instead of declaring them.
                case AdvObjectManager.AdvObjectType.Figur:
                    AdvObjectFigur figur = (AdvObjectFigur) _attacked_obj;
                    // dann werden die Rüstungswerte der Figur abgefragt
                    KampfElementAngriff attackerf = new KampfElementAngriff();
                    KampfElementVerteidigung defenderf = new KampfElementVerteidigung();

                    // midenor remove player skills effect
                    figur.RecalculateSkillRuntime();
                    attackerf.Power = _attacker_kampfinfo.mKampfValue;
                    attackerf.AttackDimensionType = _attacker_kampfinfo.mAttackDimensionType;
                    attackerf.Life = 1111;
                    attackerf.ResistTable = new ResistDimension();
                    attackerf.CombatEffect = new MidenorCombatEffectSetting(_attacker_kampfinfo.mCombatEffect);

                    defenderf.AttackDimensionType = figur.mAttackDimensionType;
                    defenderf.Power = 0;
                    
                    if ((temporary = figur.GetRustungKampfValue()) != null)
                        defenderf.Power = temporary.mKampfValue;

                    // The figure's skill defence change is added on top of armour, after
                    // RecalculateSkillRuntime above has refreshed the skill data.
                    defenderf.Power += figur.mSkillRuntimeData.DefenseChange;

                    defenderf.Life = (int)figur.LifeValue.LifePoints;
                    figur.ComputeMidenorModifier();
                    defenderf.ResistTable = new ResistDimension(figur.ResistanceModified);
                    defenderf.CombatEffect = new MidenorCombatEffectSetting(figur.CombatEffectResistanceModified);

                    // remove all combat modifier (from last attack. this call needs to be above attackerevaluation)
                    figur.Midenor_MarkAllMidenorModifier(false);
                    // noch eine manuelle initialisierung, da die Effekte nicht neu angehängt werden
                    figur.MidenorCombatEffect.ResetAllEffects();
                    // Unlike the monster branch, the combat modifiers are reset and reapplied
                    // before Attacke, but the defender tables were already captured above, so this
                    // hit is still judged on the earlier values.
                    figur.ExecuteCombatModfier();
                    // Combateffekte der auslösenden Waffe werden an das getroffene Objekt angehängt
                    CreateCombatEffects(figur, attackerf.CombatEffect);
                    // execute for the new combat effects
                    figur.ExecuteCombatModfier();

                    result = mAdvWorld.KampfManager.Attacke(attackerf, defenderf);

                    figur.LifeValue.LifePoints = defenderf.Life; // Die neuberechnete Hitpoints an das Objekt übergeben.

                    // Only AI-controlled attackers receive the result of their attack.
                    if (_originator_obj is AdvObjectAIControlled)
                    {
                        ((AdvObjectAIControlled)_originator_obj).SendAIMessage(new Message_ExecutedAttack(figur, result));
                    }

                    switch (result.ErgebnisValue)
                    {
                        case KampfResult.Ergebnis.Kampf:
                            figur.Hit_LostLife(result.DamageReceived);
                            break;
                        case KampfResult.Ergebnis.NoDamage:
                            figur.Hit_NoDamage();
                            break;
                        case KampfResult.Ergebnis.DefenderDead:
                        case KampfResult.Ergebnis.BothDead:
                            // GAMEOVER! UND UI BENARICHTIGEN
                            AdvSysComExecObjectPlayerFigurDead _cmdPlayerDead = new AdvSysComExecObjectPlayerFigurDead(mAdvWorld.ActualPlayer);
                            QueueAddObject(_cmdPlayerDead);
                            break;
                        case KampfResult.Ergebnis.AttackerDead:
                            // Wenn der Angreifer hier stirbt, dann hats wohl einen Bewuf
                            break;

                    }
                    break;
            }
        }

        /// <summary>
        /// For each combat effect except None, Aggro and Unused, rolls whether the attacker's
        /// effect overcomes the defender's resistance and, on success, attaches a timed combat
        /// effect modifier to the defender. The lifetime passed is the attacker's effect value cast
        /// to int, so 2.9 becomes 2.
        /// </summary>
        public void CreateCombatEffects(AdvObjectLiving _defender, MidenorCombatEffectSetting _attackerseffects)
        {
            MidenorCombatEffectSetting.CombatEffectData fxdata_atk;
            MidenorCombatEffectSetting.CombatEffectData fxdata_def;

            // The loop covers enum values 0 to 8 only; a combat effect with a higher value would
            // need this bound raised.
            for (int i = 0; i < 9; i++)
            {
                CombatEffect effread = (CombatEffect) i;
                switch (effread)
                {
                    case CombatEffect.None:
                        continue;
                    case CombatEffect.Aggro:
                    case CombatEffect.Unused:
                        continue;
                    default:
                        break;
                }
                fxdata_atk = _attackerseffects.GetEffect(effread);
                fxdata_def = _defender.CombatEffectResistanceModified.GetEffect(effread);

                // werte übergeben
                if (CalculateCombatEffectHits(fxdata_def, fxdata_atk))
                {
                    // A zero attack probability that still passed the roll is logged as critical,
                    // but the modifier is created anyway.
                    if (fxdata_atk.mProbability == 0)
                    {
                        BLLog.Critical("CreateCombatEffects: Impossible ATTACK VALUE !! Effect: " + effread + " Object: " + _defender.Token);
                    } 

                    // create modifier
                    AdvObjectModCombatEffect mod;
                    // The modifier is activated before it is added, and the defender is updated so
                    // the effect takes hold at once.
                    if ((mod = mAdvWorld.CreateDynamicModifierCombatEffect(330, AdvObjectModifier.DestinationType.Self, _defender.Token, AdvObjectModifier.LifetimeType.Period, (int)fxdata_atk.mEffectValue, effread, fxdata_atk)) != null)
                    {
                        mod.Activate();
                        _defender.ModifierAdd(mod);
                        _defender.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Boost attackers combat effect probabilities by speed (depends on normal, fast and faster attacks)
        /// </summary>
        private void ModifyAttackersEffectsForSpeed(MidenorCombatEffectSetting _atk_fx, int _percentage)
        {
            // The percentage is added to every combat effect of the attacker in one call.
            _atk_fx.AddProbabilityPercentageToAllEffects(_percentage);
        }

        /// <summary>
        /// Two separate rolls: the defender must first fail to resist, with its roll above the
        /// defence probability, and then the attacker's roll must fall below the attack
        /// probability. With defence 30 and attack 40, rolls of 50 and 25 give true, while a first
        /// roll of 20 stops it at once.
        /// </summary>
        private bool CalculateCombatEffectHits(MidenorCombatEffectSetting.CombatEffectData _def_fx, MidenorCombatEffectSetting.CombatEffectData _atk_fx)
        {
            // defender
            if (Zufall.Next(0, 100) > _def_fx.mProbability)
            {
                // attacker
                if (Zufall.Next(0, 100) < _atk_fx.mProbability)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs only while the figure is alive, so repeated death commands do nothing. Non-static
        /// buffs are removed, AI is told, and interaction is blocked until the respawn fade ends.
        /// </summary>
        public void PlayerFigurDead(AdvPlayer _plr)
        {
            FxSystem.Effect eff;
            if (_plr.Figur.LivingStateValue != AdvObjectLiving.LivingState.Living)
                return;
            _plr.Figur.Died();
            RemoveAllBuffFromObject(_plr.Figur);

            mAdvWorld.AdvObjectMgr.BroadCastAIMessage(new Message_EntityDeath(_plr.Figur));

            mAdvWorld.ActualPlayer.Figur.InteractionsAllowed = false;

            eff = mAdvWorld.VisDefaultContextRef.Director.QueueEffect("Player_Die", null);
            // The respawn command is created before the branch so the same instance is queued on
            // either path.
            AdvSysComExecObjectPlayerFigurRespawn respawn = new AdvSysComExecObjectPlayerFigurRespawn(_plr);
            if (eff != null)
            {
                eff.DoneEvent += (sender,_forced) =>
                                     {
                                         // With the death effect, the gravestone, the boss fight
                                         // loss and the respawn all wait until the effect is done,
                                         // and the return below keeps the boss check from running
                                         // early.
                                         mAdvWorld.AddGravestone(_plr.Figur.PositionToken, _plr.Figur.RoomPos.XPos, _plr.Figur.RoomPos.YPos, _plr.Figur.RoomPos.ZPos);
                                         AdvObjectRoom deadroom;
                                         if ((deadroom = mAdvWorld.AdvObjectMgr.GetRoomForToken(_plr.WorldPosition.PositionToken)) != null)
                                         {
                                             BossFightModePlayerLost(deadroom);
                                         }

                                         mAdvWorld.ComExec.QueueAddObject(respawn);
                                     };
                return;
            }
            else
            {
                BLLog.Error("PlayerFigurDead: Effect not found <Player_Die> !");
                // ohne effekt
                mAdvWorld.AddGravestone(_plr.Figur.PositionToken, _plr.Figur.RoomPos.XPos, _plr.Figur.RoomPos.YPos, _plr.Figur.RoomPos.ZPos);
                // Without the effect the gravestone and respawn happen at once, and the boss fight
                // loss is handled below.
                mAdvWorld.ComExec.QueueAddObject(respawn);
            }

            // raum finden und abbruch von bossfight auslösen
            AdvObjectRoom rm;
            if ((rm = mAdvWorld.AdvObjectMgr.GetRoomForToken(_plr.WorldPosition.PositionToken)) != null)
            {
                BossFightModePlayerLost(rm);
            }
        }

        /// <summary>
        /// Respawns in the start room's default warp point unless the figure has a last activated
        /// Fanger that still exists; then the Fanger's room is used with its spawn warp point, and
        /// a failed warp point lookup falls back to that room's default point.
        /// </summary>
        public void PlayerFigurRespawn(AdvPlayer _plr)
        {
            AdvObjectWarpPoint point = null;
            string roomtoken = AdvSys.AdvSystem.AdvSysMgr.GetStartRoomToken();

            AdvObjectFanger fan;
            if (_plr.Figur.FangerLastActivated != null)
            {
                if ((fan = (AdvObjectFanger)mAdvWorld.AdvObjectMgr.GetAdvObject(_plr.Figur.FangerLastActivated)) != null)
                {
                    roomtoken = fan.PositionToken;
                    point = (AdvObjectWarpPoint) mAdvWorld.AdvObjectMgr.GetAdvObject(fan.FigurSpawnWarppoint);
                }
            }

            // erneuter sichtbarkeitstest nach warppoints
            FxSystem.Effect eff;
            // The warp, Born and the interaction unlock happen only when the fade-out is done, so
            // the room change stays hidden behind the fade.
            eff = new FxFullscreenFade(0, 0.6f, 1, 0);
            eff.DeletedOn = DeletedOn.StateChange;
            mAdvWorld.ActualPlayer.Figur.InteractionsAllowed = false;

            eff.DoneEvent += (sender, _forced) =>
                                 {
                                     WarpToRoom(mAdvWorld.ActualPlayer, roomtoken, true, point);
                                     _plr.Figur.Born();
                                     mAdvWorld.ActualPlayer.Figur.InteractionsAllowed = true;
                                 };
            mAdvWorld.VisDefaultContextRef.Director.QueueEffect(eff, "FigurRespawnFadeOut");

            // End der Sequenz
            FxSystem.Effect eff2;
            // The fade-in is queued at the same time, with its first argument taken from the
            // fade-out's TimeOut minus 0.1, tying it to the fade-out's length.
            eff2 = new FxFullscreenFade(eff.TimeOut -0.1f ,1 ,0 ,1);
            eff2.DeletedOn = DeletedOn.StateChange;
            mAdvWorld.VisDefaultContextRef.Director.QueueEffect(eff2, "FigurRespawnFadeIn");
        }

        /// <summary>
        /// Marks every modifier in the object's container for deletion except static buffs; other
        /// container objects are left alone.
        /// </summary>
        public void RemoveAllBuffFromObject(AdvObject _obj)
        {
            foreach (AdvObject temporary in _obj.Container.ContainerList)
            {
                if (temporary.CheckIsThisObjectAModifier())
                {
                    AdvObjectModifier modifier1 = (AdvObjectModifier)temporary;
                    if (!modifier1.CheckIsThisObjectStaticBuff())
                    {
                        mAdvWorld.AdvObjectMgr.MarkObjectForDelete(modifier1);
                    }
                }
            }
        }

        /// <summary>
        /// The previously active Fanger, if it still exists, is switched off before the new one is
        /// switched on and stored. The quick save comes after the token is stored, so the save
        /// contains the new respawn point.
        /// </summary>
        public void TriggerFanger(AdvObjectFanger _fanger, AdvObjectFigur _figur)
        {
            if (_figur.FangerLastActivated != null)
            {
                AdvObjectFanger fan;
                if ((fan = (AdvObjectFanger)mAdvWorld.AdvObjectMgr.GetAdvObject(_figur.FangerLastActivated)) != null)
                    fan.SwitchFanger(false);
            }
            _fanger.SwitchFanger(true);
            _figur.FangerLastActivated = _fanger.Token;

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.FangerActivated);

            // speicherstand
            mAdvWorld.LoadSaveMgr.QuickSave();

            // Message aufs GUI
            mComExecLibrary.ShowMessageLineToken("MSG_GAMESAVED");



        }

        public void ShowInventory(AdvObjectFigur _figur)
        {
        }

        /// <summary>
        /// Logs and returns when the token is unknown or the object is not a spawn generator;
        /// otherwise spawns _count objects.
        /// </summary>
        public void TriggerSpawnGenerator(string _spawngentoken, int _count)
        {
            AdvObjectSpawnGenerator generator;
            if ((generator = (AdvObjectSpawnGenerator)mAdvWorld.AdvObjectMgr.GetAdvObject(_spawngentoken)) == null)
            {
                BLLog.Error("[TriggerSpawnGenerator] Token not found ! >>" + _spawngentoken + "<<");
                return;
            }

            if (generator.ObjectType != AdvObjectManager.AdvObjectType.SpawnGenerator)
            {
                BLLog.Error("[TriggerSpawnGenerator] Object is not of type AdvObjectSpawnGenerator ! >>" + _spawngentoken + "<<");
                return;
            }

            generator.Generator_SpawnObject(_count);

        }

        /// <summary>
        /// Sets an AI profile on one target, on the monsters in a room, or on all living objects
        /// created by a given object; any other target value does nothing.
        /// </summary>
        public void SwitchAIProfile(SwitchAIProfileResult.Target _targetType, string _targetToken, ProfileRole _newProfile)
        {
            AdvObjectAIControlled obj;
            switch (_targetType) {
                case SwitchAIProfileResult.Target.SingleTarget:
                    obj = (mAdvWorld.AdvObjectMgr.GetAdvObject(_targetToken) as AdvObjectAIControlled);
                    if (obj == null) {
                        BLLog.DefaultLogsys.LogWarning("SwitchAIProfile: object with token " + _targetToken + " not found or not an AI object");
                    } else {
                        obj.AIProfileSelector.ActiveAIProfile = _newProfile;
                    }
                    break;
                // Only monsters in the room's container are switched; other AI-controlled objects
                // there keep their profile.
                case SwitchAIProfileResult.Target.InRoom:
                    AdvObjectRoom room = (mAdvWorld.AdvObjectMgr.GetAdvObject(_targetToken) as AdvObjectRoom);
                    if (room == null) {
                        BLLog.DefaultLogsys.LogWarning("SwitchAIProfile: object with token " + _targetToken + " not found or not an room");
                    } else {
                        foreach (ObjectBase cobj in room.Container.ContainerList) {
                            AdvObjectMonster mon = cobj as AdvObjectMonster;
                            if (mon != null) {
                                mon.AIProfileSelector.ActiveAIProfile = _newProfile;
                            }
                        }
                    }
                    break;
                // All living objects in the manager are scanned, and an AI-controlled object is
                // switched when its creator link points to exactly this creator object.
                case SwitchAIProfileResult.Target.CreatedBy:
                    // find out creator type
                    AdvObject creator = mAdvWorld.AdvObjectMgr.GetAdvObject(_targetToken);
                    if (creator == null) {
                        BLLog.DefaultLogsys.LogWarning("SwitchAIProfile: creator object with token " + _targetToken +
                                                       " not found or not an adv object");
                    } else {
                        List<string> monsters =
                            mAdvWorld.AdvObjectMgr.GetFilteredTokenList(AdvObjectManager.FilterObjectTypes.Living);
                        foreach (string tok in monsters) {
                            AdvObjectAIControlled mon = mAdvWorld.AdvObjectMgr.GetAdvObject(tok) as AdvObjectAIControlled;
                            if (mon != null && mon.mCreatorObjectLink != null && mon.mCreatorObjectLink.LinkedObject == creator) {
                                mon.AIProfileSelector.ActiveAIProfile = _newProfile;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts only from Waiting, so a box that is already searching or finished is not
        /// restarted.
        /// </summary>
        public void SearchBoxStart(AdvObjectSearchBox _searchbox, AdvPlayer _player)
        {
            if(_searchbox.SearchBoxValue.mSearchState != SearchBox.SearchState.Waiting)
                return;

            _searchbox.StartSearch();
        }

        /// <summary>
        /// Interrupts only a box in the Searching state; the interrupt effect plays only then.
        /// </summary>
        public void SearchBoxInterrupt(AdvObjectSearchBox _searchbox, AdvPlayer _player)
        {
            if (_searchbox.SearchBoxValue.mSearchState != SearchBox.SearchState.Searching)
                return;

            _searchbox.StopSearch();
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.SearchboxInterrupted);
        }

        /// <summary>
        /// Adds a centred text to the foreground that fades to transparent and is deleted, both
        /// affectors using a time of 3.
        /// </summary>
        public void ShowBigMessage(string _text)
        {
            GfxBase.ITextObject text = GfxBase.GfxFactory.Instance.CreateTextObject();
            text.Text = _text;
            text.Font = mAdvWorld.VisDefaultContextRef.TextMgr.GetFont(TextManager.FontType.BigFont);
            text.Color = ColorHDR.White;
            text.Layer = GfxBase.GameLayer.Foreground;
            // Horizontal centring: a screen 1280 wide and text 400 wide give X = (1280 - 400) / 2
            // = 440.
            text.X = (((GfxBase.IBitmap2D) mAdvWorld.VisDefaultContextRef.GfxSys.Screen).Width - text.Font.GetStringArea(text.Text).X) / 2;
            // Vertical centre raised by 140: a screen 720 high and a 40 high font give Y = (720 -
            // 40) / 2 - 140 = 200.
            text.Y = (((GfxBase.IBitmap2D) mAdvWorld.VisDefaultContextRef.GfxSys.Screen).Height - text.Font.FontHeight) /2 - 140;

            mAdvWorld.VisDefaultContextRef.ObjMgr.Add(text);

            // auf alphafarbe blenden
            FadeColorAffector cafx = text.AddAffector<FadeColorAffector>();
            cafx.StartColor = ColorHDR.Solid;
            cafx.EndColor = ColorHDR.FromBytes(255, 255, 255, 0);
            cafx.Time = 3;
            cafx.Active = true;

            DeleteAfterTimeAffector dafx = text.AddAffector<DeleteAfterTimeAffector>();
            dafx.Active = true;
            dafx.Time = 3;
        }

        /// <summary>
        /// Automats that report themselves not enabled show no information; every other object goes
        /// to the figure.
        /// </summary>
        public void ShowObjectInformation(AdvPlayer _plr, AdvObject _obj)
        {
            if (_obj is AdvObjectAutomat)
            {
                AdvObjectAutomat atmt = (AdvObjectAutomat)_obj;
                if (!atmt.CheckEnabled())
                    return;
            }

            _plr.Figur.ShowItemInformation(_obj);
        }

        /// <summary>
        /// A positive delay shows the window and sound through an otherwise empty effect used as a
        /// timer; a delay of zero or less shows them at once.
        /// </summary>
        public void ShowInfoWindow(string _textToken, float _delay)
        {
            FxSystem.Effect instantdone;

            // zeitversetze einblendung möglich
            if (_delay > 0)
            {
                instantdone = new FxSystem.Effect();
                instantdone.TimeOut = _delay;
                instantdone.DeletedOn = DeletedOn.StateChange;
                instantdone.IsGuiEffect = true;
                instantdone.DoneEvent += (e, o) =>
                                             {
                                                 mAdvWorld.ActualPlayer.Figur.ShowInfoWindow(_textToken);
                                                 mAdvWorld.ActualPlayer.Figur.PlayEffect("ShowInfoWindow");
                                             };

                // The library's executive reference is this object, so this reaches the same world
                // as mAdvWorld.
                mComExecLibrary.ComExecRef.AdvWorld.VisDefaultContextRef.Director.QueueEffect(instantdone, "DelayedInfoWindow");
                return;
            }

            

            mAdvWorld.ActualPlayer.Figur.ShowInfoWindow(_textToken);
            mAdvWorld.ActualPlayer.Figur.PlayEffect("ShowInfoWindow");
        }

        /// <summary>
        /// NPCs without a dialog token only log a warning. A start-quest command is built only if
        /// the NPC's quest is active and is passed to the story player. The NPC's dialog is marked
        /// seen right after the story is started.
        /// </summary>
        public void NPC_ShowDialog(AdvObjectNPC _npc)
        {
            if (string.IsNullOrEmpty(_npc.Dialog_GetToken()))
            {
                BLLog.Warning("[NPC_ShowDialog] >>" + _npc.Token + "<< has no dialog token!");
                return;
            }

            AdvSysComExecObjectStartQuest questcmd = null;
            if(_npc.Quest_CheckActive())
                questcmd = new AdvSysComExecObjectStartQuest(_npc.Quest_GetToken(), _npc);
            PlayStory(_npc.Dialog_GetToken(), _npc.PlayDialogInfoValue.mAfterDialogResultScriptToken, questcmd);
            _npc.Dialog_Seen();
        }

        public void NPC_ShowQuest(AdvObjectNPC _npc)
        {
            // Wird über NPC_ShowDialog indirekt gemacht
            
        }

        public void NPC_ShowShop(AdvObjectNPC _npc)
        {
        }

        /// <summary>
        /// The object joins the world only if it was inactive before, so activating an active
        /// object does not add it twice.
        /// </summary>
        public void ActivateObject(AdvObject _obj)
        {
            bool wasactive = _obj.mActive;
            _obj.Activate();
            if (!wasactive)
                mAdvWorld.AddAdvObject(_obj);
        }

        /// <summary>
        /// Mirror of ActivateObject: the object leaves the world only if it was active before.
        /// </summary>
        public void DeactivateObject(AdvObject _obj)
        {
            bool wasactive = _obj.mActive;
            _obj.DeActivate();
            if (wasactive)
                mAdvWorld.RemoveAdvObject(_obj);
        }

        /// <summary>
        /// Only quests the manager reports as available are started; the NPC is told only when one
        /// is given.
        /// </summary>
        public void StartQuest(string _questName,AdvObjectNPC _npc)
        {
            BunkerQuest q = mAdvWorld.Quests.GetAvailableQuest(_questName);
            if (q != null) {
                q.StartQuest();
                if (_npc != null) {
                    _npc.Quest_Started(_questName);
                }
            }
        }

        /// <summary>
        /// A use action that the combine manager rejects is dropped silently, with no failure
        /// effect.
        /// </summary>
        public void CombineEngineUseAction(AdvObject _item, string _useActionToken)
        {
            
            CombineManager mgr = mAdvWorld.CombineMgr;
            CombineActionBase action = new UseAction(_useActionToken, _item);
            if (mgr.IsPossible(action))
            {
                mgr.Execute(action);
            }
        }

        /// <summary>
        /// Unlike CombineEngineUseAction, a rejected combination plays the failure effect.
        /// </summary>
        public void CombineEngineCombineAction(AdvObject _item1, AdvObject _item2)
        {
            CombineManager mgr = mAdvWorld.CombineMgr;
            CombineActionBase action = new CombineAction(_item1, _item2);
            if (mgr.IsPossible(action))
            {
                mgr.Execute(action);
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.CombineSuccesful);
            }
            else
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.CombineTryFailed);
            }
        }

        /// <summary>
        /// Rejects a missing player or figure, an empty automat, a position out of range, a trade
        /// without template, or too little money. The object is created before money is taken, so a
        /// failed template costs nothing. With 50 money and a price of 30 the figure keeps 20, and
        /// the item reaches the inventory only when the queued get-item command runs.
        /// </summary>
        public void BuyFromAutomat(AdvObjectAutomat _automat, int _listPos)
        {
            AdvPlayer ply = mAdvWorld.ActualPlayer;
            if (ply == null || ply.Figur == null) {
                return;
            }

            if (_automat.Items.Count < 1) {
                return;
            }

            if (_listPos<0 || _listPos >= _automat.Items.Count) {
                return;
            }

            TradeInfo trade = _automat.Items[_listPos];
            if (string.IsNullOrEmpty(trade.TemplateToken)) {
                return;
            }

            if (ply.Figur.mMoneyValue < trade.MoneyValue) {
                return;
            }
            AdvObject newObj = mAdvWorld.CreateAdvObjectFromTemplate(trade.TemplateToken, null, null);
            if (newObj == null) {
                return;
            }
            ply.Figur.ChangeMoney(-trade.MoneyValue);

            newObj.mIsCreatedByResultScript = true;
            newObj.PlayerDetectedObject();
            AdvSysComExecObjectPlayerGetItem adct = new AdvSysComExecObjectPlayerGetItem(ply, newObj);
            mAdvWorld.ComExec.QueueAddObject(adct);

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Item_Buy_WithMoney);
            mAdvWorld.ActualPlayer.InventoryDirty = true;
        }

        /// <summary>
        /// Plays only if the sequence loads and has sentences. A result token replaces the player's
        /// earlier one only when it is non-empty, while the quest command is always replaced, even
        /// with null. The journal records the first part's ID, or the story token when there is no
        /// first part.
        /// </summary>
        public void PlayStory(string _storyToken, string _useResultAfterStory, AdvSysComExecObjectStartQuest _startQuestAfterStory)
        {
            Storyplayer player = mAdvWorld.AdvSystem.StoryPlayer;
            if (player.LoadSequence(_storyToken) && player.Sentences != null) {
                if (!string.IsNullOrEmpty(_useResultAfterStory)) {
                    player.UseResultToken = _useResultAfterStory;
                }
                player.StartQuestCommand = _startQuestAfterStory;

                // load last played part (saved in the dialog list of player)
                string lastplayed = _storyToken;
                Sentence last = player.Sentences.GetFirstPart();
                if(last!= null)
                    lastplayed = last.ID;
                mAdvWorld.ActualPlayer.Figur.Journal.InsertDialog(_storyToken, lastplayed, player.Sentences);

                player.Show(mAdvWorld);
                player.Sentences.StartPlay();
            }
        }

        /// <summary>
        /// The after-dialog token is stored before the dialog is activated.
        /// </summary>
        public void NPCAddDialog(AdvObjectNPC _npc, string _dialogToken, string _useToken)
        {
            _npc.PlayDialogInfoValue.mAfterDialogResultScriptToken = _useToken;                
            _npc.Dialog_Activate(_dialogToken);
        }

        public void SetGameObjectEnabledFlag(AdvObjectGame _obj, bool _enabled)
        {
            _obj.OperationEnabled = _enabled;
        }

        public void SwitchQuestLogWindow(AdvObjectFigur _figur, bool _visible)
        {
        }

        /// <summary>
        /// Switching to the figure already in use only changes room. Otherwise an existing figure
        /// of that template is reused or created, and it takes over the old figure's room position
        /// and orientation before the room change is queued.
        /// </summary>
        public void SwitchPlayerFigur(string _templateName, string _roomToken)
        {
            AdvPlayer plr = mAdvWorld.ActualPlayer;
            string plrfigtoken = plr.GetPlayerFigurTemplateToken();

            if (_templateName == plrfigtoken)
            {
                ChangeRoom(_roomToken);
                return;
            }

            // GENERATE IF DOESNT EXIST
            AdvObjectFigur temporaryfigur = mAdvWorld.GetPlayerFigur(_templateName);
            if (temporaryfigur == null)
            {
                if ((temporaryfigur = (AdvObjectFigur)mAdvWorld.CreateAdvObjectFromTemplate(_templateName, null, null)) == null)
                {
                    BLLog.Error("SwitchPlayerFigur: Template <INTERNAL_FIGUR_LINK> not found !");
                    return;
                }
            }

            RoomPosition rpos = plr.Figur.RoomPos;
            SimpleOrientation so = plr.Figur.Orientation;

            plr.Figur.DestroyVisuals();
            // The active figure is changed before ChangeRoom, so the queued warp moves the new
            // figure.
            plr.SetActiveFigur(temporaryfigur);
            plr.Figur.RoomPos.SetPosition(rpos);
            plr.Figur.Orientation = so;
            ChangeRoom(_roomToken);
            mAdvWorld.AddPlayerFigur(temporaryfigur);
            
            // create figur link object
            AdvObjectVirtual flink;
            if ((flink = (AdvObjectVirtual)mAdvWorld.AdvObjectMgr.GetObject("INTERNAL_FIGUR_LINK")) != null)
                flink.mObjectLink.SetLink(temporaryfigur, AdvObjectLink.LinkType.Reference);
            else
                BLLog.Error("SwitchPlayerFigur: Reference object <INTERNAL_FIGUR_LINK> not found !");
            plr.Figur.CreateVisuals();
        }

        /// <summary>
        /// The player's current room must exist, since its token is read unconditionally. An empty
        /// _roomToken means the current room; a warp into the current room clears the position
        /// token so WarpToRoom rebuilds the room. The warp point uses the player's world position,
        /// and the warp itself is queued.
        /// </summary>
        public void ChangeRoom(string _roomToken)
        {
            AdvPlayer plr = mAdvWorld.ActualPlayer;

            AdvObjectRoom currentroom = mAdvWorld.AdvObjectMgr.GetRoomForToken(plr.WorldPosition.PositionToken);
            string rtoken = currentroom.Token;

            if (!string.IsNullOrEmpty(_roomToken))
                rtoken = _roomToken;

            // this is a reposition
            if (rtoken == currentroom.Token)
                plr.WorldPosition.PositionToken = string.Empty;

            AdvObjectWarpPoint pnt = new AdvObjectWarpPoint(mAdvWorld.AdvObjectMgr);
            pnt.RoomPos.Pos = plr.WorldPosition.Pos;

            AdvSysComExecObjectPlayerWarpToRoom cmd = new AdvSysComExecObjectPlayerWarpToRoom(plr, rtoken, pnt);
            mAdvWorld.ComExec.QueueAddObject(cmd);
        }


        /// <summary>
        /// A null quest is ignored; true makes it available, false unavailable.
        /// </summary>
        public void SetQuestActiveFlag(BunkerQuest _quest, bool _active)
        {
            if (_quest == null)
                return;

            if (_active)
                _quest.MakeAvailable();
            else
                _quest.MakeUnavailable();
        }

        /// <summary>
        /// Matches by template token. Collecting first keeps removal from changing the container
        /// during enumeration. An _amount of -1 removes all matches; otherwise the first _amount in
        /// container order go, so 5 matches and an amount of 3 remove three, and 0 or any other
        /// negative removes none. Objects are removed at once, not marked.
        /// </summary>
        public void DeleteQuestItems(AdvPlayer _plr, string _typeToken, int _amount)
        {
            List<AdvObject> objects2Delete = new List<AdvObject>();
            foreach (AdvObject item in _plr.Figur.Container.ContainerList)
            {
                if (item.GetTemplateObjectReferenceToken() == _typeToken)
                    objects2Delete.Add(item);
            }

            if (_amount == -1) {
                // delete all
                foreach (AdvObject item in objects2Delete)
                {
                    mAdvWorld.AdvObjectMgr.RemoveAdvObject(item);
                }
            } else {
                // delete n
                int deleted = 0;
                foreach (AdvObject item in objects2Delete)
                {
                    if (deleted >= _amount)
                        break;
                    mAdvWorld.AdvObjectMgr.RemoveAdvObject(item);
                    deleted++;
                }
            }
        }

        public void ChangeCombineID(AdvObject _obj, int _combineID)
        {
            _obj.mCombineID = _combineID;
        }

        /// <summary>
        /// The player's company is always the object with this fixed token; if it is missing, an
        /// error is logged and the company stays unchanged.
        /// </summary>
        public void SetAdventureCompanyToPlayer(ObjectBaseManager _objmgr, AdvSys.AdvPlayer _plr, AdvObject _creator)
        {
            AdvObjectCompany comp;

            if ((comp = (AdvObjectCompany)mAdvWorld.AdvObjectMgr.GetObject("199_COMPANY_DEFAULT")) == null)
            {
                BLLog.Error("CreateAdventureCompany: Reference object <199_COMPANY_DEFAULT> not found !");
                return;
            }
            _plr.AdventureCompany = comp;
        }

        public void PlayerGetItemFromAdventureCompany(AdvPlayer _plr, AdvObject _item)
        {
            PlayerGetItem(_plr, _item);
        }

        /// <summary>
        /// Generators are restarted in CountObjects mode before the room enters boss fight mode,
        /// and the doors are locked after it.
        /// </summary>
        public void BossFightModeStart(AdvObjectRoom _room, string _resulttokenscript)
        {
            ResetAllSpawnGeneratorInRoom(_room, AdvObjectSpawnGenerator.GenerationMode.CountObjects);
            _room.StartBossFight(_resulttokenscript);
            LockAllRoomDoors(_room);

            _room.PlayEffect("BossFight_Start");
        }
        /// <summary>
        /// Monsters and boss locks are removed whatever the outcome; the room's boss fight script
        /// and end effect run only on a win, and EndBossFight runs after the script.
        /// </summary>
        public void BossFightModeEnd(AdvObjectRoom _room, bool _playerwonfight)
        {
            RemoveAllMonsterFromRoom(_room);
            RemoveAllBossfightLocksFromRoom(_room);

            if (_playerwonfight)
            {
                // execute here the bossfight script 
                ExecuteResultList(_room, _room.BossFightScript);

                _room.PlayEffect("BossFight_End");
            }
            _room.EndBossFight();
        }
        /// <summary>
        /// Does nothing outside boss fight mode, so the two calls from PlayerFigurDead cannot
        /// repeat the cleanup; the fight is ended before the cleanup.
        /// </summary>
        public void BossFightModePlayerLost(AdvObjectRoom _room)
        {
            if (!_room.BossFightMode)
                return;

            _room.EndBossFight();
            RemoveAllMonsterFromRoom(_room);
            RemoveAllBossfightLocksFromRoom(_room);

            _room.PlayEffect("BossFight_Fail");
        }

        /// <summary>
        /// Update runs right after adding, so the modifier takes effect at once.
        /// </summary>
        public void AddModifierToObject(AdvObject _obj, AdvObjectModifier _modifier)
        {
            _obj.ModifierAdd(_modifier);
            _obj.Update();
        }

        /// <summary>
        /// The template modifier is activated before it is added, so the Update inside
        /// AddModifierToObject sees it active.
        /// </summary>
        public void AddModifierFromTemplateToObject(AdvObject _obj, AdvObject _creator, string _template, string _basename)
        {
            if (_obj == null)
            {
                BLLog.Error("AddModifierFromTemplateToObject: Object not exists !");
                return;
            }
            AdvObjectModifier modtemplate;
            if ((modtemplate = (AdvObjectModifier)mAdvWorld.CreateAdvObjectFromTemplate(_template, _creator, _basename)) == null)
            {
                BLLog.Error("AddModifierFromTemplateToObject: CreateAdvObjectFromTemplate failed ! <" + _template + ">");
                return;
            }

            modtemplate.Activate();
            AddModifierToObject(_obj, modtemplate);
        }

        public void AddLivingChangeToObject(AdvObjectLiving _living, AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimems, float _changevalue, bool _playeffect)
        {
            if (_living == null)
            {
                BLLog.Error("AddLivingChangeToObject: Living not exists !");
                return;
            }
            AdvObjectModLivingChange mod;
            // A life change modifier with a delta value aimed at the object itself; unlike
            // AddModifierFromTemplateToObject, it is activated only after it is added.
            mod = mAdvWorld.CreateDynamicModifierLifeChange(100, AdvObjectModifier.DestinationType.Self, _living.Token, _lifetimetype, _lifetimems, _changevalue, AdvObjectModLivingChange.ChangeValueMethod.DeltaValue, AdvObjectModLivingChange.LivingDestinationField.LifeValue);
            if (mod == null)
            {
                BLLog.Error("AddLivingChangeToObject: Could not create modifier ! Dest: <" + _living.Token + ">");
                return;
            }

            AddModifierToObject(_living, mod);
            mod.Activate();
        }

       
        /// <summary>
        /// The item is placed in the company's container and loses its visuals; its room position
        /// is not changed here.
        /// </summary>
        public void PlayerMoveItemToAdventureCompan(AdvPlayer _plr, AdvObject _item)
        {
            _plr.AdventureCompany.ContainerAdd(_item);
            _item.ModifierDestroyVisuals();
            _item.DestroyVisuals();
        }

        /// <summary>
        /// A failed swap plays only the not-possible sound; a success plays the switch effect and
        /// the equip sound.
        /// </summary>
        public void SwitchEquippedWeapon(AdvObjectFigur _figur)
        {
            if (!_figur.mEquipment.SwapEquippedWaffen())
            {
                _figur.PlayEffect("SoundFX_ActionNotPossible");
                return;
            }
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.WeaponSwitched);
            _figur.PlayEffect("Weapon_Equip");
        }

        /// <summary>
        /// Same pattern as SwitchEquippedWeapon for skills.
        /// </summary>
        public void SwitchEquippedSkill(AdvObjectFigur _figur)
        {
            if (!_figur.mEquipment.SwapEquippedSkills())
            {
                _figur.PlayEffect("SoundFX_ActionNotPossible");
                return;
            }
 
            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.SkillSwitched);
            _figur.PlayEffect("Skill_Equip");
        }

        /// <summary>
        /// Ending the game this way can shut the world down during a queue drain, which is why
        /// Process checks Quests for null afterwards.
        /// </summary>
        public void ShowOutroBackToMenu()
        {
            mAdvWorld.OnShowGameEndSequence();
        }

        #endregion

        #region Debug

        public void Debug_AllSpawnGeneratorInFigurRoomSpawnNow()
        {
            TokenPosition tp = mAdvWorld.ActualPlayer.Figur.GetPosition();
            AdvObjectRoom rm = (AdvObjectRoom)mAdvWorld.AdvObjectMgr.GetAdvObject(tp.PositionToken);
            // ToArray snapshots the container, so the loop is unaffected if spawning changes it.
            foreach (AdvObject item in rm.Container.ContainerList.ToArray())
            {
                if (item is AdvObjectSpawnGenerator)
                {
                    AdvObjectSpawnGenerator gen = (AdvObjectSpawnGenerator)item;
                    gen.Spawn();
                }
            }
        }

        /// <summary>
        /// Executes the result list directly without asking IsPossible, unlike
        /// CombineEngineUseAction.
        /// </summary>
        public void ExecuteResultList(AdvObject _executingObject, string _token)
        {
            UseAction a = new UseAction(_token, _executingObject);
            mAdvWorld.CombineMgr.Execute(a);
        }

        /// <summary>
        /// Trigger is for key and joystick switching the skills based on the equipped state
        /// </summary>
        public void Player_TriggerEquippedSkillSlot(AdvPlayer _plr, AdvEquipment.SkillAccess _slot)
        {
            // An empty slot returns silently, whereas Player_UseEquippedSkill plays the
            // not-equipped effect.
            AdvObjectItemSkillDevice skill;
            if ((skill = _plr.Figur.mEquipment.GetEquippedSKill(_slot)) == null)
                return;

            Player_UseSkill(_plr, skill);
        }

        /// <summary>
        /// Level up needs no running cooldown, a level below maximum and enough experience: a cost
        /// of 120 with 100 experience gives false.
        /// </summary>
        public bool CheckSkillLevelUp(AdvObjectFigur _figur, AdvObjectItemSkillDevice _skill)
        {
            // cooldown of the skill
            if (_skill.CoolDownRunning)
                return false;

            if (_skill.CheckSkillLevelMax())
                return false;

            // enough experience
            if (_skill.GetLevelUpCost() > _figur.mExperienceValue)
                return false;

            return true;
        }
        /// <summary>
        /// Level up skill of figure
        /// </summary>
        public void Player_LevelUpSkill(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
        {
            // Skill data is refreshed before the check so the cost matches current data, and again
            // after LevelUp. With 150 experience and a cost of 100 the figure keeps 50.
            if (_skill == null)
                return;

            // check skillmodification of adding fieldset for skills
            _skill.InitSkillDataFromManager();

            if (!CheckSkillLevelUp(_plr.Figur, _skill))
                return;

            // consume experience
            _plr.Figur.mExperienceValue -= _skill.GetLevelUpCost();

            // level up           
            _skill.LevelUp();

            // new skillsindata
            _skill.InitSkillDataFromManager();

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.SKill_LevelUP);
        }

        /// <summary>
        /// Reports a missing skill with an effect before delegating to Player_UseSkill.
        /// </summary>
        public void Player_UseEquippedSkill(AdvPlayer _plr, AdvEquipment.SkillAccess _access)
        {
            AdvObjectItemSkillDevice skill;
            if ((skill = _plr.Figur.mEquipment.GetEquippedSKill(_access)) == null)
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_NotEquipped);
                return;
            }
            Player_UseSkill(_plr, skill);
        }

        /// <summary>
        /// Refuses passive skills, running cooldowns and too little stamina, each with its own
        /// effect: 30 stamina allows a cost of 10, leaving 20, but refuses a cost of 40.
        /// </summary>
        public void Player_UseSkill(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
        {
            if (_skill == null)
                return;

            // check skillmodification of adding fieldset for skills
            _skill.InitSkillDataFromManager();

            if (!_skill.IsActiveSkill())
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_CannotUsePassive);
                return;
            }

            // is there a cool down of the skill
            if (_skill.CoolDownRunning)
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_CoolDownRunning);
                return;
            }

            // checks usage cost against stamina level
            if (_skill.GetUsageCost() > _plr.Figur.ActionValue.LifePoints)
            {
                mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_NoPointsLeft);
                return;
            }

            // Only three skill types execute; the others return before any cost or cooldown. A
            // skill method that returns early still lets the cost and cooldown below apply.
            switch (_skill.SkillTypeValue)
            {
                case AdvSkillManager.SkillType.None:
                    return;
                case AdvSkillManager.SkillType.EmergencyHeal:
                    Skill_EmergencyHeal(_plr, _skill);
                    break;
                case AdvSkillManager.SkillType.Shockwave:
                    Skill_Shockwave(_plr, _skill);
                    break;
                case AdvSkillManager.SkillType.Defense:
                    return;
                case AdvSkillManager.SkillType.WeaponIncreaseEfficiency:
                    return;
                case AdvSkillManager.SkillType.WeaponIncreaseAccuracy:
                    return;
                case AdvSkillManager.SkillType.InflictCombatEffectSleep:
                    Skill_EffectSleep(_plr, _skill);
                    break;
                default:
                    return;
            }

            // stamina benachrichtigung wenn verbraucht
            if (_skill.GetUsageCost() > 0)
                _plr.Figur.ActionValue.LifePoints -= _skill.GetUsageCost();

            // set cooldown
            _skill.StartCoolDown(AdvWorld.TimerReference.GetTimeMS());
        }

        /// <summary>
        /// The guards are repeated so a direct call cannot run the wrong skill type. The item
        /// template is picked by skill level from the system list, which needs an entry for every
        /// level used.
        /// </summary>
        public void Skill_EmergencyHeal(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
        {
            if (_skill == null)
                return;

            if (!_skill.IsActiveSkill())
                return;

            if (_skill.SkillTypeValue != AdvSkillManager.SkillType.EmergencyHeal)
                return;

            AdvObject newcookie;
            if ((newcookie = mAdvWorld.CreateAdvObjectFromTemplate(AdvSystem.AdvSysMgr.SysData.mSkill_EmergencyHealItemListToken[_skill.GetSkillLevel()], _plr.Figur, AdvSystem.AdvSysMgr.CreateDynamicToken("SKILL_EMHEAL"))) == null)
                return;

            // The item is added without inventory notice, used at once through PlayerUseObject,
            // and marked for deletion.
            newcookie.mInventoryNotifcation = false;
            _plr.Figur.ContainerAdd(newcookie);
            PlayerUseObject(_plr, newcookie, mAdvWorld.TimerReference.GetTimeMS());
            mAdvWorld.AdvObjectMgr.MarkObjectForDelete(newcookie);

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.SKill_Use_EmergencyHeal);
        }

        /// <summary>
        /// A temporary weapon for the skill level is created, fired at each monster in the player's
        /// room and then marked for deletion.
        /// </summary>
        public void Skill_Shockwave(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
        {
            if (_skill == null)
                return;

            if (!_skill.IsActiveSkill())
                return;

            if (_skill.SkillTypeValue != AdvSkillManager.SkillType.Shockwave)
                return;

            AdvObjectItemWaffe newwave;
            if ((newwave = (AdvObjectItemWaffe)mAdvWorld.CreateAdvObjectFromTemplate(AdvSystem.AdvSysMgr.SysData.mSkill_ShockwaveItemListToken[_skill.GetSkillLevel()], _plr.Figur, AdvSystem.AdvSysMgr.CreateDynamicToken("SKILL_SHOCKWAVE"))) == null)
                return;

            // feuer auf alle sichtbaren mosnter im raum
            FireWeaponOnMultipleTarget(_plr.Figur, newwave, CombatUseSpeed.CombatUseSpeedMode.Normal);

            mAdvWorld.AdvObjectMgr.MarkObjectForDelete(newwave);

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_Use_Shockwave);
        }

        /// <summary>
        /// Same flow as Skill_Shockwave with the sleep skill's weapon list.
        /// </summary>
        public void Skill_EffectSleep(AdvPlayer _plr, AdvObjectItemSkillDevice _skill)
        {
            if (_skill == null)
                return;

            if (!_skill.IsActiveSkill())
                return;

            if (_skill.SkillTypeValue != AdvSkillManager.SkillType.InflictCombatEffectSleep)
                return;

            AdvObjectItemWaffe newws;
            if ((newws = (AdvObjectItemWaffe)mAdvWorld.CreateAdvObjectFromTemplate(AdvSystem.AdvSysMgr.SysData.mSkill_EffectSleepItemListToken[_skill.GetSkillLevel()], _plr.Figur, AdvSystem.AdvSysMgr.CreateDynamicToken("SKILL_EFFECTSLEEP"))) == null)
                return;

            // feuer auf alle sichtbaren mosnter im raum
            FireWeaponOnMultipleTarget(_plr.Figur, newws, CombatUseSpeed.CombatUseSpeedMode.Normal);

            mAdvWorld.AdvObjectMgr.MarkObjectForDelete(newws);

            mAdvWorld.VisDefaultContextRef.EffectManager.PlaySimpleEffect(this, EffectManager.EffectSpecification.Skill_Use_EffectSleep);
        }

        // skillequip debug,paar gibts von vorneherein beim start
        public void Debug_EquipSkills(AdvPlayer _plr)
        {
            // Only the first skill found goes into the primary slot.
            AdvObjectFigur fig = _plr.Figur;
            List<AdvObject> skillsfiltered;
            if ((skillsfiltered = mAdvWorld.AdvObjectMgr.GetFilteredObjectListFromContainer(fig.Container, AdvObjectManager.FilterObjectTypes.Skill)) == null)
                return;

            foreach (AdvObjectItemSkillDevice skilli in skillsfiltered)
            {
                fig.mEquipment.ReplaceSkill(skilli, AdvEquipment.SkillAccess.Primary);
                break;
            }
        }

        /// <summary>
        /// Uses the normal level-up path on the primary skill, so cost and checks still apply.
        /// </summary>
        public void Debug_LevelUp(AdvPlayer _plr)
        {
            AdvObjectItemSkillDevice skilll;
            if ((skilll = _plr.Figur.mEquipment.GetEquippedSKill(AdvEquipment.SkillAccess.Primary)) == null)
                return;

            Player_LevelUpSkill(_plr, skilll);
        }

        #endregion //Debug
    }
}
