using Phase.NET.Base;
using System.Runtime.InteropServices;

namespace Phase.NET.Base
{
    /// <summary>
    /// Measures seconds from Stopwatch ticks relative to the last Reset. The first instance also
    /// creates and starts the master Timer.
    /// </summary>
    public class TimeSys
    {
        /// <summary>
        /// Count stored at the last Reset
        /// </summary>
        private long mStartcount;

        /// <summary>
        /// Last stored count, so GetFrameTime can calc difference
        /// </summary>
        private long mLastCount;

        /// <summary>
        /// Return true if HIGH PERFORMANCE COUNTER are available
        /// </summary>
        private bool mAvailable;

        // Stopwatch instead of kernel32 (not there under Mono on Linux); always available
        private static bool QueryPerformanceFrequency(out long PerformanceFrequency)
        { PerformanceFrequency = System.Diagnostics.Stopwatch.Frequency; return true; }
        private long mFrequency;

        private static bool QueryPerformanceCounter(out long PerformanceCount)
        { PerformanceCount = System.Diagnostics.Stopwatch.GetTimestamp(); return true; }

        /// <summary>
        /// Init HighPerformance counter
        /// </summary>
        public TimeSys()
        {
            mStartcount = 0;
            mLastCount = 0;
            // QueryPerformanceFrequency always returns true here, so mAvailable is always set.
            mAvailable = QueryPerformanceFrequency(out mFrequency);
            Reset();
            // Create MasterTimer if needed
            if (Timer.MasterTimer == null)
            {
                // Read after Reset so the first Process advances the master Timer only by the time
                // since construction.
                mLastMasterCount = GetTime();
                Timer.MasterTimer = new Timer();
                Timer.MasterTimer.Start();
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            if (!mAvailable)
                return;
            QueryPerformanceCounter(out mStartcount);
            mLastCount = mStartcount;
        }

        private double mLastMasterCount;

        /// <summary>
        /// Processing, updating time and advances MasterTimer.
        /// </summary>
        public void Process()
        {
            // dt is the time since the previous Process. Adding it keeps mLastMasterCount equal to
            // the reading just taken.
            double dt = GetTime() - mLastMasterCount;
            mLastMasterCount += dt;

            if (Timer.MasterTimer != null)
                Timer.MasterTimer.Advance(dt);
        }

        /// <summary>
        /// Return complete time since last Reset() or _all_ time if there was no Reset
        /// </summary>
        /// <returns>Count in Seconds</returns>
        public double GetTime()
        {
            double val = 0;
            if (mAvailable)
            {
                long tick;
                QueryPerformanceCounter(out tick);
                val = (double)(tick - mStartcount) / (double)mFrequency;
            }
            return val;
        }

        /// <summary>
        /// Return complete time since last Reset() or _all_ time if there was no Reset
        /// </summary>
        /// <returns>Count in Milliseconds</returns>
        public int GetTimeMS()
        {
            int val = 0;
            if (mAvailable)
            {
                long tick;
                QueryPerformanceCounter(out tick);
                // Multiplying before dividing keeps the milliseconds: 1500 ticks at 1,000,000 Hz
                // gives 1 ms, while dividing first would give 0. The result fits an int only up to
                // int.MaxValue ms.
                val = (int)(1000 * (tick - mStartcount) / mFrequency);
            }
            return val;
        }

        /// <summary>
        /// Returns time difference since the last call of GetFrameTime or since Reset() if no
        /// GetFrameTime was called until then.
        /// </summary>
        /// <returns>Count in seconds</returns>
        public double GetFrameTime()
        {
            double val = 0;
            if (mAvailable)
            {
                long tick;
                QueryPerformanceCounter(out tick);
                // Updates mLastCount, so two callers sharing one instance split the elapsed time
                // between them.
                val = (double)(tick - mLastCount) / (double)mFrequency;
                mLastCount = tick;
            }
            return val;
        }
    }
}
