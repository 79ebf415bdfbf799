/*
 * Keeps a list of quests, answers queries on them by state or name, and steps each one through
 * Process. It re-raises the five state events of every held quest as the manager's own events,
 * with the quest cast to T. AddQuest subscribes the manager to a quest's events, and
 * RemoveAllQuests unsubscribes them before it clears the list.
 */
namespace ObneZa.questengine
{
    using System.Collections.Generic;
    using ObneZa.libfunc;

    /// <summary>
    /// Holds the quests of a game, processes them and passes on their state changes
    /// </summary>
    public class QuestMgr<T> where T : Quest
    {
        public delegate void QuestEventHandler(T _quest);

        public event QuestEventHandler QuestAvailableEvent;
        public event QuestEventHandler QuestUnavailableEvent;
        public event QuestEventHandler QuestStartedEvent;
        public event QuestEventHandler QuestUpdatedEvent;
        public event QuestEventHandler QuestSolvedEvent;

        // attributes
        protected List<T> mAllQuests;

        public QuestMgr()
        {
            mAllQuests = new List<T>();
        }

        // quests by state
        public T[] AvailableQuests
        {
            get { return GetQuests(QuestState.Available); }
        }

        public T[] RunningQuests
        {
            get { return GetQuests(QuestState.Started); }
        }

        public T[] SolvedQuests
        {
            get { return GetQuests(QuestState.Solved); }
        }

        private T[] GetQuests(QuestState _state)
        {
            // FindAll builds a new list, so the array is a snapshot that later state changes don't
            // touch; no match gives an empty array.
            return mAllQuests.FindAll(delegate(T _quest) { return _quest.State == _state; }).ToArray();
        }

        // list handling
        public void AddQuest(T _quest)
        {
            // Duplicates are not checked: a quest added twice is listed twice and subscribed
            // twice, so each of its events reaches the manager's handlers twice.
            mAllQuests.Add(_quest);
            UpdateBackReferences(_quest);
        }

        public void RemoveAllQuests()
        {
            // Unsubscribing first matters, since otherwise removed quests would keep calling the
            // manager's handlers.
            foreach (T l_quest in mAllQuests)
            {
                l_quest.QuestAvailableEvent -= OnQuestAvailable;
                l_quest.QuestUnavailableEvent -= OnQuestUnavailable;
                l_quest.QuestStartedEvent -= OnQuestStarted;
                l_quest.QuestUpdatedEvent -= OnQuestUpdated;
                l_quest.QuestSolvedEvent -= OnQuestSolved;
            }
            mAllQuests.Clear();
        }

        public T GetQuest(string _name)
        {
            // Find gives the first match in the order the quests were added, or null when no name
            // matches.
            return mAllQuests.Find(delegate(T _quest) { return _quest.Name == _name; });
        }

        public T GetAvailableQuest(string _name)
        {
            return mAllQuests.Find(delegate(T _quest) { return _quest.Name == _name && _quest.State == QuestState.Available; });
        }

        // processing
        public void Process()
        {
            // Iterating over a copy lets a quest's Process, or an event handler it triggers, add
            // quests or clear the list without breaking the loop; quests added during the pass
            // wait for the next call.
            foreach (T l_quest in mAllQuests.ToArray())
            {
                l_quest.Process();
            }
        }

        /// <summary>
        /// Connects the quest to this manager, so its state changes reach the manager's events
        /// </summary>
        protected virtual void UpdateBackReferences(T _quest)
        {
            if (_quest == null)
                return;

            _quest.QuestAvailableEvent += OnQuestAvailable;
            _quest.QuestUnavailableEvent += OnQuestUnavailable;
            _quest.QuestStartedEvent += OnQuestStarted;
            _quest.QuestUpdatedEvent += OnQuestUpdated;
            _quest.QuestSolvedEvent += OnQuestSolved;
        }

        // passing on the quest events
        private void OnQuestAvailable(Quest _quest)
        {
            // The null check skips raising when nobody has subscribed; the cast holds because
            // AddQuest only subscribes quests of type T.
            if (QuestAvailableEvent != null)
                QuestAvailableEvent((T)_quest);
        }

        private void OnQuestUnavailable(Quest _quest)
        {
            if (QuestUnavailableEvent != null)
                QuestUnavailableEvent((T)_quest);
        }

        private void OnQuestStarted(Quest _quest)
        {
            if (QuestStartedEvent != null)
                QuestStartedEvent((T)_quest);
        }

        private void OnQuestUpdated(Quest _quest)
        {
            if (QuestUpdatedEvent != null)
                QuestUpdatedEvent((T)_quest);
        }

        private void OnQuestSolved(Quest _quest)
        {
            if (QuestSolvedEvent != null)
                QuestSolvedEvent((T)_quest);
        }
    }
}
