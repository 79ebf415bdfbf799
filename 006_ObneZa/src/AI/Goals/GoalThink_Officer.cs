/*
 * Brain variant for officer units that looks for a healer in its own group. On activation, after
 * the normal brain setup, it scans the parent container for another AI-controlled member whose
 * template matches the Healers drop list. On the first match it switches the profile's attack
 * trigger to OnDamageReceived and pushes a GoalOfficerHeal. A spawn message for a healer in the
 * same room pushes the heal goal later, and other messages go to the base brain.
 */
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.misc;

namespace ObneZa.AI.Goals {
    public class GoalThink_Officer : GoalThink {
        public GoalThink_Officer(AdvObjectAIControlled _owner)
            : base(_owner) {
        }

        public override void Activate() {
            base.Activate();

            // Without a parent container there is no group to search, so the brain is left
            // Inactive.
            if (mOwner.ContainerParent == null) {
                mState = State.Inactive;
                return;
            }

            // Find Healer
            DropList grouplist =
                mOwner.ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(AIProfile.DropListNames[(int)DropListRef.Healers]);
            // A missing Healers drop list ends activation with only the goals the base brain
            // chose.
            if (grouplist == null) {
                return;
            }
            foreach (BlueprintObject blueobj in grouplist.mDropList) {
                foreach (ObjectBase groupobj in mOwner.ContainerParent.Container.ContainerList) {
                    if (groupobj != mOwner) {
                        var liveObj = groupobj as AdvObjectAIControlled;
                        if (liveObj != null) {
                            if (liveObj.GetTemplateObjectReferenceToken() == blueobj.mObjectTemplateToken) {
                                // Found Healer
                                mOwner.ActiveAIProfile.AttackTrigger = AttackTrigger.OnDamageReceived;
                                AddSubgoalToFront(new GoalOfficerHeal(mOwner));
                                return;
                            }
                        }
                    }
                }
            }
        }

        protected override bool _HandleMessage(Message _msg) {
            if (_msg is Message_EntitySpawn) {
                // While healing is already the current local subgoal, spawn messages return false
                // without reaching the base brain.
                if (CurrentLocalSubGoal is GoalOfficerHeal) {
                    return false;
                }

                var m = ((_msg as Message_EntitySpawn).Obj as AdvObjectAIControlled);
                if (m == null) {
                    return true;
                }

                // Spawns that are not AI-controlled, or not in the owner's room, are consumed and
                // ignored; a non-healer spawning in the same room falls through to the base brain.
                if (!m.IsInSameRoom(mOwner)) {
                    return true;
                }

                if (m.IsMemberOfDropListGroup(AIProfile.DropListNames[(int)DropListRef.Healers])) {
                    AddSubgoalToFront(new GoalOfficerHeal(mOwner));
                    return true;
                }
            }

            return base._HandleMessage(_msg);
        }
    }
}
