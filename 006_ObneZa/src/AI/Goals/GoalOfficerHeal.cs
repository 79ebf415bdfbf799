/*
 * Officer heal behaviour for an AI-controlled owner. Each pass looks at every other AI object
 * sharing the owner's container whose template token appears in a drop list, and queues a heal
 * modifier for those below 80% life. It then starts a combat round and idles for eight units
 * through a subgoal. Once no matching members remain, it switches the owner's attack trigger and
 * completes.
 */
using ObneZa.AdvObjects;
using ObneZa.comexec;

namespace ObneZa.AI.Goals
{
  public class GoalOfficerHeal : Goal
  {
    public GoalOfficerHeal(AdvObjectAIControlled _owner)
      : base(_owner)
    {
    }

    public override void Activate()
    {
      base.Activate();
    }

    /// <summary>
    /// Any Message_GotAttacked ends the goal. It returns false for every message.
    /// </summary>
    protected override bool _HandleMessage(Message _msg)
    {
      if (_msg is Message_GotAttacked)
        this.mState = Goal.State.Completed;
      return false;
    }

    public override Goal.State Process()
    {
      this.ActivateIfInactive();
      // While the GoalIdle pushed below is still active, the scan is skipped, so members are
      // re-checked only after each idle ends.
      if (this.ProcessSubgoals() == Goal.State.Active)
        return Goal.State.Active;
      bool memberFound = false;
      // The outer loop runs over blueprints. An object matching two entries with the same token
      // gets the modifier queued twice in one pass.
      foreach (ObneZa.misc.BlueprintObject blueprintObject in this.mOwner.ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(AIProfile.DropListNames[2]).mDropList)
      {
        foreach (ObneZa.AdvSys.ObjectBase container in this.mOwner.ContainerParent.Container.ContainerList)
        {
          // The owner is excluded, so it never heals itself.
          if (container != this.mOwner)
          {
            AdvObjectAIControlled advObjectAiControlled = container as AdvObjectAIControlled;
            if (advObjectAiControlled != null && advObjectAiControlled.GetTemplateObjectReferenceToken() == blueprintObject.mObjectTemplateToken)
            {
              memberFound = true;
              // The test is strict, so a member at 79.9% is healed and one at exactly 80% is not.
              if (advObjectAiControlled.LifeValue.PercentageFull() < 80.0)
              {
                this.mOwner.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(new AdvSysComExecObjectAddModifierFromTemplateToObject(advObjectAiControlled, this.mOwner, "TMPL_999_MOD_OFFICER_HEALBUFF", "AI_OFFICER_HEAL"));
              }
            }
          }
        }
      }
      // memberFound counts any matching member, healthy or not. The goal keeps looping as long as
      // such a member exists.
      if (!memberFound)
      {
        this.mOwner.ActiveAIProfile.AttackTrigger = AttackTrigger.OnEnemyInSameRoom;
        this.mState = Goal.State.Completed;
      }
      else
      {
        this.mOwner.Midenor_StartCombatRound(0);
        // Going to the front makes the idle run before anything else on the next Process call.
        this.AddSubgoalToFront(new GoalIdle(this.mOwner, 8f));
      }
      return this.mState;
    }
  }
}
