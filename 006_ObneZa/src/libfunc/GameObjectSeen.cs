/*
 * Tracks whether a game object has been seen, how often it was visited, its visibility status and
 * a things-to-do flag. Visited marks the object as seen, increments the count and returns the
 * status to Normal. ResetSeenBefore clears the seen flag and the count but leaves the status and
 * the things-to-do flag as they are.
 */
using System;

using Phase.NET.Modules;
using System.Xml.Serialization;

namespace ObneZa.libfunc
{
    [Serializable]
    public class GameObjectSeen
    {
        #region Definitions
        public enum VisibleStatus
        {
            Normal,
            Hidden,     // normaly visible, but unseen at the moment
        }

        private bool mSeenBefore;
        /// <summary>
        /// The setter changes only the seen flag; the visit count is left as is.
        /// </summary>
        public bool SeenBefore { get { return mSeenBefore; } set { mSeenBefore = value; } }
        public bool mThingsToDo;
        protected int mVisitedCount;
        public VisibleStatus VisibleStatusValue;

        #endregion

        // constructor baby, yeah
        public GameObjectSeen()
        {
            ResetSeenBefore();
            VisibleStatusValue = VisibleStatus.Normal;
            mThingsToDo = false;
        }   // empty constructor

        public GameObjectSeen(GameObjectSeen _obj)
        {
            mSeenBefore = _obj.mSeenBefore;
            mThingsToDo = _obj.mThingsToDo;
            mVisitedCount = _obj.mVisitedCount;
            VisibleStatusValue = _obj.VisibleStatusValue;
        }   // copy constructor

        public virtual GameObjectSeen CopyMe()
        {
            return new GameObjectSeen(this);
        }   // CopyMe()


        /// <summary>
        /// Two calls after a reset give a count of 2; a Hidden status is returned to Normal by each
        /// call.
        /// </summary>
        public void Visited()
        {
            VisibleStatusValue = VisibleStatus.Normal;
            mSeenBefore = true;
            mVisitedCount++;
        }   // Visited()

        public int GetVisitedCount()
        {
            return mVisitedCount;
        }

        /// <summary>
        /// Used by the constructor, so a new object starts unseen with a count of 0.
        /// </summary>
        public void ResetSeenBefore()
        {
            mSeenBefore = false;
            mVisitedCount = 0;
        }   // ResetSeenBefore

    }   // end class
}   // end namespace
