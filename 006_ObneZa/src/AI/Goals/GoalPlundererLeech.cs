/*
 * Leech behaviour that runs once, on activation. It scans the other objects in the owner's
 * container for the first AdvObjectMonster with at least 30% life. It queues two opposite life
 * changes: the owner gains half the monster's life points and the monster loses the same amount.
 * It also starts a combat round. The goal completes when a donor is found and fails otherwise;
 * Process only reports that state.
 */
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals
{
  public class GoalPlundererLeech : Goal
  {
    public GoalPlundererLeech(AdvObjectAIControlled _owner)
      : base(_owner)
    {
    }

    public override void Activate()
    {
      base.Activate();
      foreach (ObneZa.AdvSys.ObjectBase container in this.mOwner.ContainerParent.Container.ContainerList)
      {
        if (container != this.mOwner)
        {
          AdvObjectMonster advObjectMonster = container as AdvObjectMonster;
          // Only the first qualifying monster is drained, because of the early return below.
          // Non-monster objects are skipped.
          if (advObjectMonster != null && (double) advObjectMonster.LifeValue.PercentageFull() >= 30.0)
          {
            // The cast truncates. For example, 45 life points gives a delta of 22, so the owner
            // gains 22 and the monster loses 22.
            int _delta = (int) (advObjectMonster.LifeValue.LifePoints * 0.5f);
            ObneZa.comexec.AdvSysComExecObjectAddLivingChangeToObject _cex1 = new ObneZa.comexec.AdvSysComExecObjectAddLivingChangeToObject(this.mOwner, AdvObjectModifier.LifetimeType.Period, 1000, _delta, true);
            this.mOwner.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject((ObneZa.comexec.AdvSysComExecObj) _cex1);
            ObneZa.comexec.AdvSysComExecObjectAddLivingChangeToObject _cex2 = new ObneZa.comexec.AdvSysComExecObjectAddLivingChangeToObject(advObjectMonster, AdvObjectModifier.LifetimeType.Period, 1000, -_delta, true);
            this.mOwner.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject((ObneZa.comexec.AdvSysComExecObj) _cex2);
            this.mOwner.Midenor_StartCombatRound(0);
            this.mState = Goal.State.Completed;
            return;
          }
        }
      }
      // This is reached only when no other monster is at 30% life or above, which includes an
      // empty container.
      this.mState = Goal.State.Failed;
    }

    public override Goal.State Process()
    {
      this.ActivateIfInactive();
      // Activation settles the state at once, so every later call returns Completed or Failed.
      return this.mState;
    }
  }
}
