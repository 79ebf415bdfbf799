/*
 * Top-level brain goal for an AI-controlled owner: it picks an idle subgoal, turns sensor readings
 * and incoming messages into attack, flee and sleep reactions, and runs the subgoal stack. Process
 * polls sensors on a timer, delivers delayed messages once their due time is reached, then runs
 * subgoals when combat timing allows; a finished subgoal stack drops the brain to Inactive. Sensor
 * sweeps and outside callers feed QueueDelayedMessage, whose time-sorted list Process drains.
 * _HandleMessage pushes new goals to the front of the stack. Subclasses can override
 * DetermineNewGoal, OnStartedFlee and _HandleMessage.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Math;
using ObneZa.libfunc;
using ObneZa.misc;
using ObneZa.midenor;
using ObneZa.Visual2D;

namespace ObneZa.AI.Goals {
    public class GoalThink : Goal {
        private List<GoalEvaluator> mEvaluators;

        private readonly TimeCheck mSensorTimer;

        //Used to aid navigation
        private Vector mInitialPosition;

        /// <summary>
        /// Pending messages paired with their due time, kept in ascending time order by
        /// QueueDelayedMessage so Process only has to inspect the head.
        /// </summary>
        private readonly List<KeyValuePair<double, Message>> mQueuedMessages;

        /// <summary>
        ///     is the goal currently active ?
        /// </summary>
        /// <param name="_goalType">type of goal to match</param>
        /// <returns></returns>
        private bool IsGoalActive(Type _goalType) {
            // Only the front subgoal is checked, so a matching goal further down the stack is not
            // reported as active.
            if (mSubgoals.Count > 0) {
                if (mSubgoals[0].GetType() == _goalType || mSubgoals[0].GetType().IsSubclassOf(_goalType)) {
                    return true;
                }
            }

            return false;
        }
        public GoalThink(AdvObjectAIControlled _owner)
            : base(_owner) {
            mEvaluators = new List<GoalEvaluator>();
            mSensorTimer = new TimeCheck();
            // Process feeds this timer GetTimeMS, so sensors are polled roughly every 5000 ms
            // rather than on every call.
            mSensorTimer.TimerProcessInterval = 5000;
            mQueuedMessages = new List<KeyValuePair<double, Message>>();
        }

        public override void Activate() {
            base.Activate();

            // The start position is captured once, on the first activation with a finite X
            // coordinate; while X is infinite nothing is stored, so a later activation can still
            // record it.
            if (mInitialPosition == null) {
                if (!float.IsInfinity(mOwner.RoomPos.Pos.X)) {
                    mInitialPosition = (Vector)mOwner.RoomPos.Pos;
                }
            }

            // Only when no armour is equipped, every AdvObjectItemRustung in the owner's item list
            // is passed to ReplaceRustung, in list order.
            if (mOwner.mEquipment.GetEquippedRustung() == null) {
                foreach (AdvObjectItem obj in mOwner.ContainerGetFilteredObjectList(AdvObjectManager.FilterObjectTypes.Item)) {
                    var rust = obj as AdvObjectItemRustung;
                    if (rust != null) {
                        mOwner.mEquipment.ReplaceRustung(rust);
                    }
                }
            }

            DetermineNewGoal();
        }

        public override State Process() {
            // Once completed, for example after the owner's own death message, the brain stops
            // processing entirely.
            if (IsComplete) {
                return mState;
            }

            ActivateIfInactive();

            // A positive result from the timer check triggers one sensor sweep.
            if (mSensorTimer.CheckProcessTimerIntervalAndReset(mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS()) > 0) {
                ProcessSensors();
            }

            // Every message whose due time has been reached is handled within this call, in due
            // order; later entries stay queued.
            while (mQueuedMessages.Count > 0 && mQueuedMessages[0].Key <= mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime()) {
                HandleMessage(mQueuedMessages[0].Value);
                mQueuedMessages.RemoveAt(0);
            }

            // Subgoals only run when Midenor combat is off, when the owner can start a Midenor
            // combat, or when the current goal does not use Midenor; otherwise the stack is left
            // untouched this call while sensors and messages still run.
            if (!mOwner.ObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mCombatUseMidenor ||
                mOwner.Midenor_CheckCombatStartPossible() ||
                CurrentActiveGoal != null && !CurrentActiveGoal.UsesMidenor) {
                State subgoalState = ProcessSubgoals();

                if (subgoalState == State.Completed ||
                    subgoalState == State.Failed) {
                    // With AI enabled the brain is marked Inactive, so the ActivateIfInactive call
                    // at the top of the next Process sees it inactive; with AI disabled the state
                    // is left as it was.
                    if (mOwner.AiEnabled) {
                        mState = State.Inactive;
                    }
                }
            }

            return mState;
        }

        private void ProcessSensors() {
            // Owners outside the active room never sense anything.
            if (!mOwner.IsInActiveRoom) {
                return;
            }

            switch (mOwner.ActiveAIProfile.AttackTrigger) {
                // NoAttack never reacts. OnDamageReceived and OnEnemyTouch are matched in
                // _HandleMessage against Message_GotAttacked and Message_ObjTouch, so no sweep is
                // done for them.
                case AttackTrigger.NoAttack:
                case AttackTrigger.OnDamageReceived:
                case AttackTrigger.OnEnemyTouch:
                    return;

                case AttackTrigger.OnEnemyInSameRoom:
                default:
                    List<string> objectListClone =
                        (mOwner.ObjectMgrReference as AdvObjectManager).GetFilteredTokenList(AdvObjectManager.FilterObjectTypes.Living);

                    foreach (string objtoken in objectListClone) {
                        var liveObj = mOwner.ObjectMgrReference.GetObject(objtoken) as AdvObjectLiving;

                        if (liveObj != null) {
                            // Candidates are other living objects in the active room that are not
                            // AdvObjectNPC, so NPCs never provoke an attack from this sweep.
                            if (liveObj != mOwner && liveObj.IsInActiveRoom && !(liveObj is AdvObjectNPC)) {
                                // Same-room sightings are delayed by 1 on the GetTime clock and
                                // are deduplicated per object, so a sweep that fires again before
                                // delivery does not add a second message for the same target.
                                if (mOwner.ActiveAIProfile.AttackTrigger == AttackTrigger.OnEnemyInSameRoom) {
                                    bool alreadyQueued = false;
                                    foreach (
                                        KeyValuePair<double, Message> 
                                            kvp in mQueuedMessages) {
                                        if (kvp.Value is Message_EnemyInSameRoom && ((kvp.Value as Message_EnemyInSameRoom).Obj == liveObj)) {
                                            alreadyQueued = true;
                                            break;
                                        }
                                    }

                                    if (!alreadyQueued) {
                                        QueueDelayedMessage(new Message_EnemyInSameRoom(liveObj), 1f);
                                    }
                                } else if (mOwner.ActiveAIProfile.AttackTrigger == AttackTrigger.OnEnemyInFront) {
                                    if (mOwner.TargetSystem.IsObjectInFront(liveObj)) {
                                        QueueDelayedMessage(new Message_EnemyInSight(liveObj), 0.4f);
                                    }
                                } else if (mOwner.ActiveAIProfile.AttackTrigger == AttackTrigger.OnEnemyNear) {
                                    // Proximity is handled at once, without queueing; when
                                    // entities cannot move the radius test is skipped and every
                                    // candidate counts as near.
                                    if (!mOwner.ObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mEntitiesCanMove ||
                                        mOwner.TargetSystem.DistanceToObject(liveObj) <= mOwner.ActiveAIProfile.AttackTriggerRadius) {
                                        HandleMessage(new Message_EnemyInProximity(liveObj));
                                    }
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// The message is inserted before the first entry with a strictly later due time, so equal
        /// due times stay in arrival order. Example: due times 2.0 and 3.0, now 1.5 and delay 1
        /// give 2.5, inserted at index 1.
        /// </summary>
        public void QueueDelayedMessage(Message _msg, float _delay) {
            double newTime = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime() + _delay;

            for (int i = 0; i < mQueuedMessages.Count; ++i) {
                if (newTime < mQueuedMessages[i].Key) {
                    mQueuedMessages.Insert(i, new KeyValuePair<double, Message>(newTime, _msg));
                    return;
                }
            }

            mQueuedMessages.Add(new KeyValuePair<double, Message>(newTime, _msg));
        }

        /// <summary>
        /// Returns true when a rule consumed the message and false when none matched. The checks
        /// are ordered, so the first matching rule wins.
        /// </summary>
        protected override bool _HandleMessage(Message _msg) {
            if (_msg is Message_ProfileChanged) {
                return true;
            }

            // Group aggro from a peer starts an attack without any trigger or existing-subgoal
            // check.
            if (_msg is Message_ActivateGroupAggro) {
                SwitchToAttack((_msg as Message_WithObject).Obj);
                return true;
            }

            var msglife = _msg as Message_OnOff;
            if (msglife != null) {
                // Flee On pushes a GoalMidenorFlee with 550 unless one is already current; Flee
                // Off is consumed without action.
                if (_msg is Message_MidenorEffect_Flee) {
                    if (msglife.On) {
                        if (CurrentActiveGoal is GoalMidenorFlee) {
                            return true;
                        }

                        AddSubgoalToFront(new GoalMidenorFlee(mOwner, 550f));
                    }

                    return true;
                }

                // Root ends a current flee goal, whether the flag is On or Off.
                if (_msg is Message_MidenorEffect_Root) {
                    if (CurrentActiveGoal is GoalMidenorFlee) {
                        CurrentActiveGoal.Terminate();
                    }

                    return true;
                }

                // Calm switches the profile role to Passive for both On and Off.
                if (_msg is Message_MidenorEffect_Calm) {
                    mOwner.AIProfileSelector.ActiveAIProfile = ProfileRole.Passive;
                    return true;
                }

                if (_msg is Message_MidenorEffect_Sleep) {
                    // Sleep Off ends a current sleep goal; Sleep On pushes one unless one is
                    // already current.
                    if (msglife.Off) {
                        if (CurrentActiveGoal is GoalMidenorSleep) {
                            CurrentActiveGoal.Terminate();
                        }

                        return true;
                    }

                    if (!(CurrentActiveGoal is GoalMidenorSleep)) {
                        AddSubgoalToFront(new GoalMidenorSleep(mOwner));
                    }

                    return true;
                }
            }

            if (_msg is Message_GotAttacked) {
                // An attack that killed the defender is consumed here and never reaches the flee,
                // aggression or attack-trigger rules.
                if ((_msg as Message_GotAttacked).Result.ErgebnisValue == KampfResult.Ergebnis.DefenderDead) {
                    return true;
                }

                float healthPercent = mOwner.LifeValue.PercentageFull();

                // Flee is checked before the aggressive switch. When the flee threshold is met the
                // message is consumed even if the random roll fails, so the attack-trigger rule
                // below does not fire for this hit.
                if (checkHealthTrigger(mOwner.ActiveAIProfile.FleeTrigger, healthPercent)) {
                    if (Phase.NET.Base.Baselib.Zufall.NextDouble() < mOwner.ActiveAIProfile.FleeChance) {
                        Goal flee = AddSubgoalToFront(new GoalMidenorFlee(mOwner, 550f));
                        // The new flee goal is processed once right away, so it takes effect in
                        // this call rather than on the next one.
                        flee.Process();
                        OnStartedFlee();
                    }

                    return true;
                } else if (checkHealthTrigger(mOwner.ActiveAIProfile.SwitchToAggressive, healthPercent)) {
                    // Switching to Aggressive also consumes the message, so this hit itself does
                    // not start an attack through the trigger rule.
                    mOwner.AIProfileSelector.ActiveAIProfile = ProfileRole.Aggressive;
                    return true;
                }

            }

            AttackTrigger trigger = mOwner.ActiveAIProfile.AttackTrigger;
            // Each trigger reacts only to its own message type, and a matching message is consumed
            // even when no attack is started.
            if (_msg is Message_GotAttacked && trigger == AttackTrigger.OnDamageReceived
                || _msg is Message_EnemyInSight && trigger == AttackTrigger.OnEnemyInFront
                || _msg is Message_EnemyInProximity && trigger == AttackTrigger.OnEnemyNear
                || _msg is Message_EnemyInSameRoom && trigger == AttackTrigger.OnEnemyInSameRoom
                || _msg is Message_ObjTouch && trigger == AttackTrigger.OnEnemyTouch) {
                // No second attack goal is pushed while HasSubgoal reports a GoalAttackTarget.
                if (mSubgoals.Count == 0 || !HasSubgoal(typeof (GoalAttackTarget))) {
                    var msgobj = (Message_WithObject)_msg;
                    // Only AdvObjectFigur targets are attacked, and only while the owner is in the
                    // active room.
                    if (msgobj.Obj is AdvObjectFigur &&
                        mOwner.IsInActiveRoom) {
                        SwitchToAttack(msgobj.Obj);

                        // Group aggro: every other AI-controlled object in the same parent
                        // container whose template token matches a blueprint in the profile's
                        // group-aggro drop list is sent Message_ActivateGroupAggro for the same
                        // target, which those receivers turn straight into an attack.
                        if (mOwner.ActiveAIProfile.GroupAggroList != DropListRef.NotAssigned) {
                            DropList droplist =
                                mOwner.ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(
                                    AIProfile.DropListNames[(int)mOwner.ActiveAIProfile.GroupAggroList]);
                            foreach (BlueprintObject blueobj in droplist.mDropList) {
                                foreach (ObjectBase groupobj in mOwner.ContainerParent.Container.ContainerList) {
                                    if (groupobj != mOwner) {
                                        var liveObj = groupobj as AdvObjectAIControlled;
                                        if (liveObj != null) {
                                            if (liveObj.GetTemplateObjectReferenceToken() == blueobj.mObjectTemplateToken) {
                                                liveObj.SendAIMessage(new Message_ActivateGroupAggro(msgobj.Obj));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return true;
            }

            if (_msg is Message_ObjectLeftRoom) {
                var msgobjlr = _msg as Message_ObjectLeftRoom;

                // Only when the player's figure leaves while the current local subgoal is an
                // attack does the brain drop all subgoals and pick an idle goal again; other
                // departures end in false.
                if (msgobjlr.Obj == mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur && CurrentLocalSubGoal is GoalAttackTarget) {
                    RemoveAllSubgoals();
                    DetermineNewGoal();
                    return true;
                }
            }

            if (_msg is Message_EntityDeath) {
                var msgdie = (Message_EntityDeath)_msg;

                // The owner's own death clears the stack and completes the brain, which makes
                // later Process calls return at once; deaths of others are not consumed.
                if (msgdie.Obj == mOwner) {
                    RemoveAllSubgoals();
                    mState = State.Completed;

                    mOwner.SteeringController.EnableDeathSpin();

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hook for subclasses, called after a successful flee roll; empty here.
        /// </summary>
        protected virtual void OnStartedFlee() {}

        /// <summary>
        /// Pushes the attack goal ahead of whatever was running, then calls SyncGroupMidenorTimer
        /// on the owner.
        /// </summary>
        private void SwitchToAttack(AdvObject _target) {
            AddSubgoalToFront(new GoalAttackTarget(mOwner, _target));
            mOwner.SyncGroupMidenorTimer();
        }

        /// <summary>
        /// Thresholds are strict comparisons against 20, 30 and 50: a health value of 25 meets
        /// Below30 and Below50 but not Below20, and exactly 20 does not meet Below20. An unknown
        /// enum value throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool checkHealthTrigger(HealthTrigger _trigger, float _healthPercent) {
            switch (_trigger) {
                case HealthTrigger.Below20:
                    return _healthPercent < 20;
                case HealthTrigger.Below30:
                    return _healthPercent < 30;
                case HealthTrigger.Below50:
                    return _healthPercent < 50;
                case HealthTrigger.None:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void Terminate() {
            base.Terminate();

            // Steering modes that any subgoal may have switched on are reset here, and the
            // trajectory is replaced with a default Position3D.
            mOwner.SteeringController.EnableGravity();
            mOwner.SteeringController.DisableLeapAt();
            mOwner.SteeringController.DisableSeek();
            mOwner.SteeringController.DisableSeparation();
            mOwner.Trajectory = new Position3D<float>();
        }

        /// <summary>
        /// Only fills an empty stack, and adds nothing while mCombatUseMidenor is set on the global
        /// AdvSysMgr.
        /// </summary>
        protected virtual void DetermineNewGoal() {
            if (mSubgoals.Count > 0) {
                return;
            }

            //Disable Wander Goal
            if (AdvSys.AdvSystem.AdvSysMgr.SysData.mCombatUseMidenor) {
                return;
            }

            // Any IdleBehaviour value not listed here leaves the stack empty.
            switch (mOwner.ActiveAIProfile.IdleBehaviour) {
                case IdleBehaviour.Patrol:
                    AddSubgoalToFront(new GoalPatrolWaypoint(mOwner));
                    break;
                case IdleBehaviour.Idle:
                    AddSubgoalToFront(new GoalIdle(mOwner, Phase.NET.Base.Baselib.Zufall.Next(10)));
                    // Goto is pushed after Idle, so when both are added the owner first walks back
                    // to mInitialPosition and then idles; the walk is only added when it has
                    // drifted more than 0.5 from that spot.
                    if (mInitialPosition != null) {
                        if ((new Vector(mOwner.RoomPos.Pos) - mInitialPosition).Length() > 0.5f) {
                            AddSubgoalToFront(new GoalGotoWaypoint(mOwner, mInitialPosition, false));
                        }
                    }
                    break;

                case IdleBehaviour.WatchPlayer:
                    AddSubgoalToFront(new GoalWatchPlayer(mOwner));
                    break;

                case IdleBehaviour.Wander:
                    AddSubgoalToFront(new GoalWander(mOwner));
                    break;
            }
        }
    }
}
