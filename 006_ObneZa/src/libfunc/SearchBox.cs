using System;
using Phase.NET.Base;
using ObneZa.AdvObjects;

namespace ObneZa.libfunc
{
    /// <summary>
    /// searchbox: time-aware search, updated from delta time;
    /// when the total search time has elapsed, the search finishes and decides randomly whether the player was noticed
    /// </summary>
    public class SearchBox
    {
        // ------------------


        public enum SearchState
        {
            Waiting = 0,
            Finished = 1,
            Searching = 2
        }

        // ------------------
        public SearchState mSearchState;

        private int mTotalSearchTime;                    // approximately in gameticks
        protected int mElapsedTime;                      // also approximately, search percentage: counter_second_obj / { defined (approximately) gameticks per second }
        protected int mLastCallTime;                     // in gameticks, reminder of last call time - to make up the delta

        private bool mInFinishDelay;                     // to give the search a chance to be finished - calculate complex stuff... 

        private int mSearchSuccesfulFactor;              // how probable is it that the player is noticed ?
        private bool mSearchSuccesful;                   

        #region properties

        /// <summary>
        /// Compared with the summed deltas of Process, so it takes the same unit as the times
        /// passed to Process and StartSearch.
        /// </summary>
        public int TotalSearchTime { get { return mTotalSearchTime; } set { mTotalSearchTime = value; } }

        public int SearchSuccesfulFactor { get { return mSearchSuccesfulFactor; } set { mSearchSuccesfulFactor = value; } }

        public bool SearchSuccesful { get { return mSearchSuccesful; } }

        #endregion

        // ------------------

        public SearchBox()
        {
            mSearchState = SearchState.Waiting;

            mTotalSearchTime   = 0;
            mElapsedTime       = 0;
            mLastCallTime      = 0; 

            mSearchSuccesfulFactor = 100;            // player detection value, el player found if random value less than this one
            mSearchSuccesful = false; 
        }

        // copy constructor
        public SearchBox(SearchBox _obj)
        {
            mSearchState = _obj.mSearchState;
            mTotalSearchTime = _obj.mTotalSearchTime;
            mElapsedTime = _obj.mElapsedTime;
            mLastCallTime = _obj.mLastCallTime;
            mSearchSuccesfulFactor = _obj.mSearchSuccesfulFactor;
            mSearchSuccesful = _obj.mSearchSuccesful;     
        }
        // copy constructor
        public virtual SearchBox CopyMe()
        {
            return new SearchBox(this); 
        }

        /// <summary>
        /// advances the running search by the time passed since the last call;
        /// when the search has finished, the player can be detected by the monster...
        /// </summary>
        public void Process(int _actual_timems)
        {
            // Calls while Waiting or Finished add no time and leave mLastCallTime alone. Start
            // resets mLastCallTime, so time spent stopped is not counted after ContinueSearch.
            if (mSearchState != SearchState.Searching)
            {
                return; 
            }

            // Only the delta since the previous call is added. Example: started at 1000, then
            // called at 1250 and 1600, elapsed is 250 and then 600.
            mElapsedTime += _actual_timems - mLastCallTime;                                      // update elapsed time
            mLastCallTime = _actual_timems;                                                      // reminder of last call - for calc of delta time 


            if (mElapsedTime < mTotalSearchTime)                                                 // not yet finished, continue, end of process call
            {
                 return;
            }

            // The first call at or past the total only arms the delay. The result is drawn on the
            // next call, so finishing always takes one more Process call.
            if (!mInFinishDelay)                                                                 // give calc time for search until here, end of process call
            {
                mInFinishDelay = true;
                return; 
            }
           

            // last cycle - evaluate results... ------

            mSearchState = SearchState.Finished;                                           

            // The draw happens once per search. If it fails, mSearchSuccesful stays false as
            // StartSearch left it. A higher factor makes detection more likely.
            if (Phase.NET.Base.Baselib.Zufall.Next(100) < mSearchSuccesfulFactor)
            {
                mSearchSuccesful = true;      // player found, player noticed by monster...
            } 
        }


        /// <summary>
        /// is the search finished - used to create actions...
        /// </summary>
        /// <returns></returns>
        public bool CheckSearchFinished()
        {
            // Stays true until StartSearch or StopSearch changes the state.
            if (mSearchState == SearchState.Finished)
            {
                return true; 
            }
            else
            {
                return false; 
            }
        }


        public bool CheckSearchRunning()
        {
            if (mSearchState == SearchState.Searching)
            {
                return true; 
            }
            else
            {
             return false; 
            }
        }



        // search_state internal machinery functions ...
        protected void Start(int _actual_timems)
        {
            mSearchState = SearchState.Searching;
            // mLastCallTime restarts here, so the first delta of a started or continued search
            // counts from this moment.
            mLastCallTime = _actual_timems;
        }
            // public functions...
        public void StartSearch(int _actual_timems)
        {
            // Unlike ContinueSearch, this clears progress, the result and the finish delay.
            mElapsedTime = 0;                             // start new search
            mSearchSuccesful = false;
            mInFinishDelay = false;
            Start(_actual_timems);
        }

        public void StopSearch()
        {
            mSearchState = SearchState.Waiting;
        }

        /// <summary>
        /// Keeps elapsed time and result, so a stopped search resumes where it stopped.
        /// </summary>
        public void ContinueSearch(int _actual_timems)
        {
            Start(_actual_timems);
        }


        public int GetElapsedPercentage()
        {
            // This is one percent of the total, by integer division, so totals below 100 always
            // give 0.
            int totalsearchtimepercentage = mTotalSearchTime / 100;
            if (totalsearchtimepercentage < 1)
            {
                return 0;
            }
            // Example: total 2500 and elapsed 1000 give 2500 / 100 = 25, then 1000 / 25 = 40.
            // Elapsed may overshoot the total, so the result can pass 100.
            return mElapsedTime / totalsearchtimepercentage;
        }

        //---- load/save functions --------------------------

        public SearchBoxData CreateDataObject(Timer _mastertimer)
        {
            SearchBoxData searchboxdata = new SearchBoxData();
            WriteDataObject(_mastertimer, searchboxdata); 
            return searchboxdata; 
        }

        public void WriteDataObject(Timer _mastertimer, SearchBoxData _dataobj)
        {
            _dataobj.mSearchState = mSearchState;
            _dataobj.mTotalSearchTime = mTotalSearchTime;
            _dataobj.mElapsedTime = mElapsedTime;
            _dataobj.mSearchSuccesfulFactor = mSearchSuccesfulFactor;
            _dataobj.mSearchSuccesful = mSearchSuccesful; 
            // Saved relative to the master timer, so a loaded game keeps the delta wherever its
            // timer stands. Example: timer 5000 and last call 4800 give 200; loaded at timer 100,
            // RelocateFromDataObject sets the last call to -100.
            _dataobj.mLastCallTimeDelta = _mastertimer.GetTimeMS() - mLastCallTime;
        }


      public void RelocateFromDataObject(Timer _mastertimer, SearchBoxData _dataobj)
        {
            mSearchState = _dataobj.mSearchState;
            mTotalSearchTime = _dataobj.mTotalSearchTime;
            mElapsedTime = _dataobj.mElapsedTime; 
            mSearchSuccesfulFactor = _dataobj.mSearchSuccesfulFactor;
            mSearchSuccesful = _dataobj.mSearchSuccesful;
            mLastCallTime = _mastertimer.GetTimeMS() - _dataobj.mLastCallTimeDelta;
        }
      }

      #region classs for persistency

      /// <summary>
      /// persistency class for searboxdata
      /// </summary>
        [Serializable]
        public class SearchBoxData
        {
            public SearchBox.SearchState mSearchState;

            // in gameticks...
            public Int32 mTotalSearchTime;               // approximately in gameticks
            public Int32 mElapsedTime;                   // also approximately, search percentage: counter_second_obj / { defined (approximately) gameticks per second }
            public Int32 mLastCallTimeDelta;             // in gameticks, reminder of last call time - to make up the delta

            public Int32 mSearchSuccesfulFactor;         // how probable is it that the player is noticed ?
            public Boolean mSearchSuccesful;             // has the player been noticed by the monster searching it?

            public SearchBoxData()
            {
                // A data object not filled by WriteDataObject restores a finished search, while a
                // new SearchBox starts Waiting.
                mSearchState = SearchBox.SearchState.Finished;
                mTotalSearchTime = 0;
                mElapsedTime = 0;
                mLastCallTimeDelta = 0;
                mSearchSuccesfulFactor = 0;
                mSearchSuccesful = false;
            }
        }
        #endregion
    }
