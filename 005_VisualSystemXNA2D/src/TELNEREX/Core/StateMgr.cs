/*
 * Keeps a dictionary of states keyed by a value-type id and tracks which id is current. States
 * derive from the nested StateBase. Registering a state writes its id and this manager back into
 * it, so the state can reach its manager. The current id starts at default(TId) and changes only
 * through SwitchState.
 */
using System;
using System.Collections.Generic;

namespace TELNEREX.Core
{
    public class StateMgr<TId, TBase>
        where TId : struct, IComparable, IConvertible
        where TBase : StateMgr<TId, TBase>.StateBase
    {
        #region Constructor
        public StateMgr()
        {
            // The current id starts as default(TId), for example 0 for an int-backed enum. State
            // throws KeyNotFoundException until a state is registered under that id.
            this.mState = new TId();
            this.mStates = new Dictionary<TId, TBase>();
        }
        #endregion

        #region Public Functions
        public void RegisterState(TId _id, TBase _state)
        {
            // Add throws ArgumentException on a duplicate id before the state is touched. A null
            // state is stored but gets no back-link.
            this.mStates.Add(_id, _state);

            if (_state != null)
            {
                _state.mStateID = _id;
                _state.mStateMgr = this;
            }
        }

        public void SwitchState(TId _id)
        {
            // Unregistered ids are ignored without error, so the current state stays as it was.
            if (this.mStates.ContainsKey(_id))
            {
                this.mState = _id;
            }
        }
        #endregion

        #region Properties
        public TId StateID
        {
            get { return this.mState; }
        }

        public TBase State
        {
            get { return this.mStates[this.mState]; }
        }

        public TBase this[TId _state]
        {
            get { return this.mStates[_state]; }
        }
        #endregion

        #region Internal Vars
        private TId mState;
        private Dictionary<TId, TBase> mStates;
        #endregion

        #region State Base Class
        public abstract class StateBase
        {
            #region Constructor
            public StateBase()
            {
                this.mStateID = new TId();
                this.mStateMgr = null;
            }
            #endregion

            #region Public Properties
            public TId StateID
            {
                get { return this.mStateID; }
            }

            public StateMgr<TId, TBase> StateMgr
            {
                get { return this.mStateMgr; }
            }
            #endregion

            #region Internal Vars
            internal TId mStateID;
            internal StateMgr<TId, TBase> mStateMgr;
            #endregion
        }
        #endregion
    }
}
