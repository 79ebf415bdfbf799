/*
 * Provides two small holders. MotionInfo keeps a start position, a flight delta, a distance and a
 * hit counter, and LifeTime decides whether something timed in milliseconds is still alive. A
 * LifeTime is either Permanent, which is always alive, or SelfDestruct, which is alive until its
 * creation stamp plus its lifetime has passed. For saving, LifeTimeData stores the creation stamp
 * as an offset from the master timer's current time, and RelocateFromDataObject rebases it onto
 * the timer's time at load, so the elapsed time carries over even if the timer reading differs.
 */
using Phase.NET.Base;

namespace ObneZa.libfunc
{
    public class MotionInfo
    {
        public Phase.NET.Modules.Position3D<float> mPosStart;
        public Phase.NET.Modules.Position3D<float> mFlyDelta;
        public int mDistance;
        public int mHitCounter;

        public MotionInfo()
        {
            mPosStart = new Phase.NET.Modules.Position3D<float>();
            mFlyDelta = new Phase.NET.Modules.Position3D<float>();

            mDistance = 0;
            mHitCounter = 0;
        }
        public MotionInfo(MotionInfo _motion)
        {
            // Builds new Position3D objects from the source's instead of sharing them, and keeps
            // the source's hit count.
            mPosStart = new Phase.NET.Modules.Position3D<float>(_motion.mPosStart);
            mFlyDelta = new Phase.NET.Modules.Position3D<float>(_motion.mFlyDelta);
            mDistance = _motion.mDistance;
            mHitCounter = _motion.mHitCounter;
            
        }
        /// <summary>
        /// Starts the hit counter at zero, unlike the copy constructor.
        /// </summary>
        public MotionInfo(float _startx, float _starty, float _startz, float _deltax, float _deltay, float _deltaz, int _distance)   {
            mPosStart = new Phase.NET.Modules.Position3D<float>(_startx, _starty, _startz);
            mFlyDelta = new Phase.NET.Modules.Position3D<float>(_deltax, _deltay, _deltaz);
            mDistance = _distance;
            mHitCounter = 0;
        }

        public virtual MotionInfo CopyMe()
        {
            return new MotionInfo(this);
        }
    }

    public class LifeTime
    {
        public enum LifeTimeType
        {
            Permanent = 0,
            SelfDestruct = 1
        }

        // ----------------------------------------------------
        private LifeTimeType mLifeTimeTypeValue;
        private int mCreationTimeStamp;
        private int mLifeTimeValue;

        // ----------------------------------------------------
        public LifeTimeType LifeTimeTypeValue {
            get { return mLifeTimeTypeValue; }
            set { mLifeTimeTypeValue = value; }
        }
        public int CreationTimeStamp {
            get { return mCreationTimeStamp; }
            set { mCreationTimeStamp = value; }
        }
        public int LifeTimeValue {
            get { return mLifeTimeValue; }
            set { mLifeTimeValue = value; }
        }

        // --------------------------------------------------------------------------------
        public LifeTime()
        {
            // The default is Permanent with zero values, which CheckAlive treats as alive whatever
            // the time.
            mLifeTimeTypeValue = LifeTimeType.Permanent;
            mCreationTimeStamp = 0;
            mLifeTimeValue = 0;
        }
        // --------------------------------------------------------------------------------
        public LifeTime(int _lifetimems, int _actualtimems)
        {
            // Passing a lifetime always makes it SelfDestruct, with the current time taken as the
            // creation stamp.
            mLifeTimeTypeValue = LifeTimeType.SelfDestruct;
            mCreationTimeStamp = _actualtimems;
            mLifeTimeValue = _lifetimems;
        }

        // --------------------------------------------------------------------------------
        public LifeTime(LifeTime _obj)
        {
            mLifeTimeTypeValue = _obj.LifeTimeTypeValue;
            mCreationTimeStamp = _obj.mCreationTimeStamp;
            mLifeTimeValue = _obj.mLifeTimeValue;
        }
        // --------------------------------------------------------------------------------
        public virtual LifeTime CopyMe()
        {
            return new LifeTime(this);
        }
        // --------------------------------------------------------------------------------
        public bool CheckAlive(int _actualtimems)
        {
            // permanent
            if (mLifeTimeTypeValue == LifeTimeType.Permanent)
            {
                return true;
            }

            // The comparison is strict: created at 1000 with a lifetime of 500, it is still alive
            // at 1500 and dead from 1501 on.
            if (mCreationTimeStamp + mLifeTimeValue < _actualtimems)
            {
                return false;   //die;
            }

            return true;
        }
        // --------------------------------------------------------------------------------
        public int GetTimeLeft(int _actualtimems)
        {
            // Not checked against the type: created at 1000 with a lifetime of 500, at 1200 this
            // gives 300 and past 1500 it goes negative; a Permanent lifetime still gets the same
            // arithmetic.
            return mLifeTimeValue - (_actualtimems - mCreationTimeStamp);
        }
        // --------------------------------------------------------------------------------
        #region Serialization (DataObject)
        // --------------------------------------------------------------------------------
        public LifeTimeData CreateDataObject(Timer _mastertimer)
        {
            LifeTimeData dataobj = new LifeTimeData();
            
            WriteDataObject(_mastertimer, dataobj);
            return dataobj;
        }
        // --------------------------------------------------------------------------------
        public void WriteDataObject(Timer _mastertimer, LifeTimeData _dataobj)
        {
            _dataobj.mLifeTimeTypeValue = mLifeTimeTypeValue;
            
            _dataobj.mLifeTimeValue = mLifeTimeValue;
            // Example: a creation stamp of 4000 saved while the timer reads 5000 stores 1000;
            // loading when the timer reads 200 gives a creation stamp of -800, so 1000 ms have
            // still elapsed.
            _dataobj.mCreationTimeStampDeltaFromNow = _mastertimer.GetTimeMS() - mCreationTimeStamp;
        }
        // --------------------------------------------------------------------------------
        public void RelocateFromDataObject(Timer _mastertimer, LifeTimeData _dataobj)
        {
            mLifeTimeTypeValue = _dataobj.mLifeTimeTypeValue;
            
            mLifeTimeValue = _dataobj.mLifeTimeValue;

            // Inverse of the subtraction in WriteDataObject.
            mCreationTimeStamp = _mastertimer.GetTimeMS() - _dataobj.mCreationTimeStampDeltaFromNow;
        }
        // --------------------------------------------------------------------------------
        #endregion
    }

    public class LifeTimeData
    {
        /// <summary>
        /// Elapsed milliseconds at save time, not an absolute time stamp.
        /// </summary>
        public int mCreationTimeStampDeltaFromNow;

        public LifeTime.LifeTimeType mLifeTimeTypeValue;
        public int mLifeTimeValue;

        public LifeTimeData()
        {
            mCreationTimeStampDeltaFromNow = 0;

            mLifeTimeTypeValue = LifeTime.LifeTimeType.Permanent;
            mLifeTimeValue = 0;
        }
    }

}
