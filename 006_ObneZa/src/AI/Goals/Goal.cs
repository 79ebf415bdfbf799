using System;
using System.Collections.Generic;
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals {
    /// <summary>
    ///     Composite goal of an AI controlled creature. A goal is activated when it is processed while inactive,
    ///     may hold a list of subgoals (the front subgoal is the one processed) and reacts on AI messages.
    /// </summary>
    public abstract class Goal {
        /// <summary>
        /// A goal starts as Inactive. Completed and Failed both count as finished and are removed
        /// by the parent's ProcessSubgoals.
        /// </summary>
        public enum State {
            Inactive,
            Active,
            Completed,
            Failed
        }

        protected AdvObjectAIControlled mOwner;

        protected State mState;

        /// <summary>
        /// This list is the execution queue. Index 0 is the only subgoal that gets processed.
        /// </summary>
        protected List<Goal> mSubgoals;

        /// <summary>
        ///     a goal that is not interruptible stays in front: new subgoals are queued behind it
        /// </summary>
        protected bool mNotInterruptible;

        /// <summary>
        ///     the goal is only processed when the owner may start a midenor combat round
        /// </summary>
        protected bool mUseMidenorTiming;

        protected Goal(AdvObjectAIControlled _owner) {
            mOwner = _owner;
            mState = State.Inactive;
            mSubgoals = new List<Goal>();
            mNotInterruptible = false;
            // By default a goal waits for midenor combat rounds. Subclasses clear this flag to run
            // on every tick.
            mUseMidenorTiming = true;
        }

        public bool IsComplete {
            get { return mState == State.Completed; }
        }

        public bool UsesMidenor {
            get { return mUseMidenorTiming; }
        }

        /// <summary>
        ///     the front subgoal of this goal, null if it has none
        /// </summary>
        public Goal CurrentLocalSubGoal {
            get { return mSubgoals.Count > 0 ? mSubgoals[0] : null; }
        }

        /// <summary>
        ///     the goal that is actually worked on: the front subgoal followed down to the goal that has no subgoals
        /// </summary>
        public Goal CurrentActiveGoal {
            // This is never null: a goal without subgoals returns itself.
            get { return mSubgoals.Count > 0 ? mSubgoals[0].CurrentActiveGoal : this; }
        }

        public virtual void Activate() {
            mState = State.Active;
        }

        public abstract State Process();

        /// <summary>
        ///     ends the goal: its subgoals are terminated and removed, the goal counts as completed unless it failed
        /// </summary>
        public virtual void Terminate() {
            // Subgoals are terminated before the state changes. A goal that has Failed stays
            // Failed.
            RemoveAllSubgoals();

            if (mState != State.Failed) {
                mState = State.Completed;
            }
        }

        /// <summary>
        ///     the front subgoal gets the message first; if it does not handle it this goal does
        /// </summary>
        public bool HandleMessage(Message _msg) {
            // Through the recursion, the deepest active goal sees the message first.
            if (mSubgoals.Count > 0 && mSubgoals[0].HandleMessage(_msg)) {
                return true;
            }

            return _HandleMessage(_msg);
        }

        protected virtual bool _HandleMessage(Message _msg) {
            return false;
        }

        protected void ActivateIfInactive() {
            if (mState == State.Inactive) {
                Activate();
            }
        }

        public Goal AddSubgoalToFront(Goal _goal) {
            int index = 0;
            // Leading non-interruptible goals are skipped only while they are still running.
            // Example: [A (non-interruptible, active), B] plus X gives [A, X, B].
            while (index < mSubgoals.Count && mSubgoals[index].mNotInterruptible && !mSubgoals[index].IsFinished()) {
                ++index;
            }

            mSubgoals.Insert(index, _goal);
            // The inserted goal is returned so the caller can process it at once.
            return _goal;
        }

        public bool HasSubgoal(Type _goalType) {
            foreach (Goal goal in mSubgoals) {
                // This matches the exact type or any subclass. Only direct subgoals are checked,
                // not deeper ones.
                if (goal.GetType() == _goalType || goal.GetType().IsSubclassOf(_goalType)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///     processes the front subgoal; finished subgoals are terminated and removed first
        /// </summary>
        /// <returns>Completed if no subgoal is left, Active if the front subgoal completed and more follow, else the front subgoal's state</returns>
        protected State ProcessSubgoals() {
            // A finished subgoal is removed before its Terminate runs, so that Terminate never
            // sees itself at the front.
            while (mSubgoals.Count > 0 && mSubgoals[0].IsFinished()) {
                Goal finished = mSubgoals[0];
                mSubgoals.RemoveAt(0);
                finished.Terminate();
            }

            if (mSubgoals.Count == 0) {
                return State.Completed;
            }

            State subgoalState = mSubgoals[0].Process();

            // When the front subgoal completes but others are queued, this reports Active so the
            // parent does not treat the whole plan as done. The completed goal is removed on the
            // next call.
            if (subgoalState == State.Completed && mSubgoals.Count > 1) {
                return State.Active;
            }

            return subgoalState;
        }

        protected void RemoveAllSubgoals() {
            // The list is swapped out first, so subgoals added while the old ones terminate go
            // into the new list.
            List<Goal> removed = mSubgoals;
            mSubgoals = new List<Goal>();

            foreach (Goal goal in removed) {
                goal.Terminate();
            }
        }

        protected void RemoveAllSubgoals(Type _goalType) {
            List<Goal> removed = mSubgoals.FindAll(_goal => _goal.GetType() == _goalType || _goal.GetType().IsSubclassOf(_goalType));
            // Goals are removed before they are terminated, in the same order as
            // RemoveAllSubgoals().
            mSubgoals.RemoveAll(removed.Contains);

            foreach (Goal goal in removed) {
                goal.Terminate();
            }
        }

        private bool IsFinished() {
            return mState == State.Completed || mState == State.Failed;
        }
    }
}
