/*
 * An AI goal that keeps its owner's steering aim on the current player figure's room position,
 * updating it on each Process call.
 */
using System;
using Phase.NET.Modules;
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals
{
    public class GoalWatchPlayer : Goal
    {
        public GoalWatchPlayer(AdvObjectAIControlled _owner)
            : base(_owner)
        { }

        public override void Activate()
        {
            base.Activate();            
        }

        public override State Process()
        {
            ActivateIfInactive();
            // Outside the active room the aim target is left as it was and the current state is
            // returned unchanged.
            if (!mOwner.IsInActiveRoom)
                return this.mState;

            this.mOwner.SteeringController.AimTarget = (Math.Vector)mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.RoomPos.Pos;
            return this.mState;
        }
    }
}
