/*
 * Base quest whose state machine is driven by Process. A quest starts as NotAvailable. Each
 * Process call tests the conditions for the current state through the virtual Check methods and
 * makes at most one state change: NotAvailable to Available, Available back to NotAvailable or on
 * to Started, and Started to Solved or Failed. Every change raises the matching internal event,
 * and an update in Started raises the updated event without changing state. The base checks all
 * return false, so a plain Quest stays NotAvailable unless a subclass overrides them.
 */
namespace ObneZa.libfunc
{
    using System.Runtime.CompilerServices;

    public class Quest
    {
        private string mName;
        protected QuestState mState;
        private string mDescription;

        internal event QuestAvailableHandler QuestAvailableEvent;
        internal event QuestFailedHandler QuestFailedEvent;
        internal event QuestSolvedHandler QuestSolvedEvent;
        internal event QuestStartedHandler QuestStartedEvent;
        internal event QuestUnavailableHandler QuestUnavailableEvent;
        internal event QuestUpdatedHandler QuestUpdatedEvent;

        internal Quest() : this(string.Empty)
        {
        }

        public Quest(string _name)
        {
            this.mName = _name;
            this.mState = QuestState.NotAvailable;
            this.mDescription = string.Empty;
        }

        /// <summary>
        /// Subclasses override these conditions; in this class every one of them returns false.
        /// </summary>
        protected virtual bool CheckAvailable()
        {
            return false;
        }

        protected virtual bool CheckFailed()
        {
            return false;
        }

        protected virtual bool CheckSolved()
        {
            return false;
        }

        protected virtual bool CheckStarted()
        {
            return false;
        }

        protected virtual bool CheckUpdated()
        {
            return false;
        }

        internal virtual void Process()
        {
            // Solved, Failed and any other state have no case here, so Process leaves them
            // unchanged.
            switch (this.State)
            {
                case QuestState.Available:
                    // Availability is checked first, so a quest that has lost it goes back to
                    // NotAvailable before CheckStarted is asked.
                    if (!this.CheckAvailable())
                    {
                        this.mState = QuestState.NotAvailable;
                        this.OnUnavailable();
                    }
                    else if (this.CheckStarted())
                    {
                        this.mState = QuestState.Started;
                        this.OnStarted();
                    }
                    break;

                case QuestState.Started:
                    if (this.CheckUpdated())
                    {
                        // When CheckUpdated and CheckSolved are both true, only the solved event
                        // fires, not the updated event.
                        if (this.CheckSolved())
                        {
                            this.mState = QuestState.Solved;
                            this.OnSolved();
                            break;
                        }
                        this.OnUpdated();
                    }
                    else if (this.CheckSolved())
                    {
                        this.mState = QuestState.Solved;
                        this.OnSolved();
                        break;
                    }
                    // Reached after an update or when nothing changed, while a solved quest has
                    // already left the switch; for example, with CheckUpdated true, CheckSolved
                    // false and CheckFailed true, one call raises QuestUpdatedEvent and then sets
                    // Failed.
                    if (this.CheckFailed())
                    {
                        this.mState = QuestState.Failed;
                        this.OnFailed();
                    }
                    break;

                case QuestState.NotAvailable:
                    if (this.CheckAvailable())
                    {
                        this.mState = QuestState.Available;
                        this.OnAvailable();
                    }
                    break;
            }
        }

        private void OnAvailable()
        {
            // The event is raised only when a handler is attached; each On method below uses the
            // same null check.
            if (this.QuestAvailableEvent != null)
            {
                this.QuestAvailableEvent(this);
            }
        }

        private void OnFailed()
        {
            if (this.QuestFailedEvent != null)
            {
                this.QuestFailedEvent(this);
            }
        }

        private void OnSolved()
        {
            if (this.QuestSolvedEvent != null)
            {
                this.QuestSolvedEvent(this);
            }
        }

        private void OnStarted()
        {
            if (this.QuestStartedEvent != null)
            {
                this.QuestStartedEvent(this);
            }
        }

        private void OnUnavailable()
        {
            if (this.QuestUnavailableEvent != null)
            {
                this.QuestUnavailableEvent(this);
            }
        }

        private void OnUpdated()
        {
            if (this.QuestUpdatedEvent != null)
            {
                this.QuestUpdatedEvent(this);
            }
        }

        public string Description
        {
            get
            {
                return this.mDescription;
            }
            set
            {
                this.mDescription = value;
            }
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
            // Only code in the same assembly can rename a quest; State has no setter, and in this
            // class it changes only in Process.
            internal set
            {
                this.mName = value;
            }
        }

        public QuestState State
        {
            get
            {
                return this.mState;
            }
        }

        internal delegate void QuestAvailableHandler(Quest _quest);

        internal delegate void QuestFailedHandler(Quest _quest);

        internal delegate void QuestSolvedHandler(Quest _quest);

        internal delegate void QuestStartedHandler(Quest _quest);

        internal delegate void QuestUnavailableHandler(Quest _quest);

        internal delegate void QuestUpdatedHandler(Quest _quest);
    }
}
