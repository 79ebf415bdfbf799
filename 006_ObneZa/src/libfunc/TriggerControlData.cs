/*
 * Serializable saved state of a trigger: its flag, which starts false, and its timer data, which
 * starts as a new TimeCheckData.
 */
namespace ObneZa.libfunc
{
    using System;

    [Serializable]
    public class TriggerControlData
    {
        public TimeCheckData mProcessTimerInterval;
        public bool mTrigger;

        public TriggerControlData()
        {
            this.mProcessTimerInterval = new TimeCheckData();
            this.mTrigger = false;
        }
    }
}
