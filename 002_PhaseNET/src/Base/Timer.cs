/*
 * A tree of timers: each timer adds up the time passed down from its parent, counts down an
 * optional trigger interval and raises TriggerFunction when that interval runs out. A timer made
 * without a parent is attached to the static MasterTimer if one is set, so advancing that root
 * drives every running descendant. A stopped timer is skipped together with its whole subtree.
 */
using System.Collections.Generic;

namespace Phase.NET.Base
{
    public class Timer
    {
        /// <summary>
        /// Default parent for timers constructed without one; while it is null, such timers have no
        /// parent and advance only when called directly.
        /// </summary>
        internal static Timer MasterTimer;

        // Constants
        public enum Mode { NoTrigger, OneShot, Continuous };

        public delegate void TriggerFunc(Timer _timer);
        public event TriggerFunc TriggerFunction;

        // Lifetime management. Basicly, if you are only working with one master parent, then you can keep on using the Timer when you are done.
        // If we ever destroy the master parent, then we might as well release the child.
        private Timer mParent;
        private LinkedList<Timer> mChildren;
        
        private double mTime;
        private bool mRunning;

        private Mode mTriggerMode;
        private double mInterval;
        private double mTriggerTime;
        private int mTriggerCount;

        public int TriggerCount { get { return mTriggerCount; } }
            
        public Timer() : this(null)
        { }

        public Timer(Timer _parent)
        {
            if (_parent == null)
                mParent = MasterTimer;
            else
                mParent = _parent;
            if (mParent != null)
                mParent.mChildren.AddLast(this);
            mChildren = new LinkedList<Timer>();
            Stop();
            Reset();
        }

        public void Release()
        {
            Stop();
            if (mParent != null)
                mParent.mChildren.Remove(this);
        }

        public void Stop()
        {
            mRunning = false;
        }

        public void Start()
        {
            mRunning = true;
        }

        public void Reset()
        {
            mTime = 0;
            mTriggerMode = Mode.NoTrigger;
            mInterval = 0;
            mTriggerTime = 0;
            mTriggerCount = 0;
        }

        public void Advance(double _elapsedTime)
        {
            mTime += _elapsedTime;
            
            // Iterates over a copy of the list, so a trigger callback can create or release timers
            // during the loop. Children advance before this timer's own trigger is checked.
            foreach (Timer child in new List<Timer>(mChildren))
            {
                if (child.mRunning)
                    child.Advance(_elapsedTime);
            }

            if (mTriggerMode != Mode.NoTrigger)
            {
                // The countdown fires only below zero. With an interval of 1.0 and two steps of
                // 0.6, it goes 1.0, 0.4, -0.2, then fires once and reloads to 0.8. At most one
                // trigger fires per call, however large the step.
                mTriggerTime -= _elapsedTime;
                if (mTriggerTime < 0)
                {
                    mTriggerTime += mInterval;
                    mTriggerCount += 1;
                    if (TriggerFunction != null)
                        TriggerFunction(this);
                    if (mTriggerMode == Mode.OneShot)
                        mTriggerMode = Mode.NoTrigger;
                }
            }
        }

        public void SetTriggerMode(Mode _mode, double _interval)
        {
            mTriggerMode = _mode;
            mInterval = _interval;
            mTriggerTime = _interval;
            mTriggerCount = 0;
        }

        /// <summary>
        /// Reuses the interval stored by the last SetTriggerMode call.
        /// </summary>
        public void ResetTriggerMode(Mode _mode)
        {
            mTriggerMode = _mode;
            mTriggerTime = mInterval;
            mTriggerCount = 0;
        }

        public double GetTime()
        {
            return mTime;
        }

        public int GetTimeMS()
        {
            return (int)(mTime * 1000);
        }
    }
}
