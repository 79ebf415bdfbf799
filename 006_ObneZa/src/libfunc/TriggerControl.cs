/*
 * Holds a boolean trigger that SetTrigger raises and Process clears once its TimeCheck returns a
 * nonzero result for the given time. CreateDataObject and WriteDataObject store the flag and the
 * timer state in a TriggerControlData through a master timer, and RelocateFromDataObject restores
 * both.
 */
using Phase.NET.Base;
using System.Runtime.CompilerServices;
using ObneZa;

namespace ObneZa.libfunc
{
    public class TriggerControl
    {
        protected TimeCheck mProcessTimerInterval;
        private bool mTrigger;

        public TriggerControl(int _processinterval)
        {
            this.mTrigger = false;
            // The timer is built from 0 and the given interval; GetInterval reads back its
            // TimerProcessInterval.
            this.mProcessTimerInterval = new TimeCheck(0, _processinterval);
        }

        public TriggerControl(TriggerControl _obj)
        {
            this.mTrigger = _obj.mTrigger;
            // The copy takes the flag directly and gets its timer through Clone.
            this.mProcessTimerInterval = _obj.mProcessTimerInterval.Clone();
        }

        public TriggerControl CopyMe()
        {
            return new TriggerControl(this);
        }

        public TriggerControlData CreateDataObject(Timer _mastertimer)
        {
            TriggerControlData dataObject = new TriggerControlData();
            this.WriteDataObject(_mastertimer, dataObject);
            return dataObject;
        }

        public int GetInterval()
        {
            return this.mProcessTimerInterval.TimerProcessInterval;
        }

        public void Process(int _actualtimems)
        {
            // A raised trigger stays set until a call whose interval check returns nonzero, so
            // Trigger reads true during the calls in between.
            if (this.mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimems) != 0)
            {
                this.ReleaseTrigger();
            }
        }

        public void RelocateFromDataObject(Timer _mastertimer, TriggerControlData _dataobj)
        {
            this.mTrigger = _dataobj.mTrigger;
            // A new TimeCheck is created and filled from the saved data rather than reusing the
            // current one.
            this.mProcessTimerInterval = new TimeCheck();
            this.mProcessTimerInterval.RelocateFromDataObject(_mastertimer, _dataobj.mProcessTimerInterval);
        }

        public void ReleaseTrigger()
        {
            this.mTrigger = false;
        }

        public void SetTrigger()
        {
            this.mTrigger = true;
        }

        public void WriteDataObject(Timer _mastertimer, TriggerControlData _dataobj)
        {
            _dataobj.mTrigger = this.mTrigger;
            _dataobj.mProcessTimerInterval = this.mProcessTimerInterval.CreateDataObject(_mastertimer);
        }

        public bool Trigger
        {
            get
            {
                return this.mTrigger;
            }
        }
    }
}
