/*
 * Keeps a table of state objects keyed by a value-type id and tracks which id is current. States
 * derive from the nested StateBase. When registered, a state receives its id and a reference back
 * to the manager. SwitchState changes the current id, and State returns the object for it.
 */
using System;
using System.Collections.Generic;
namespace Phase.NET.Modules {
  public class StateMgr<TId,TBase> 
    where TId: struct, IComparable, IConvertible
    where TBase: StateMgr<TId,TBase>.StateBase
  {
    private TId mState;
    private Dictionary<TId,TBase> mStates;
    public TId StateID { get { return this.mState; } }
    public TBase State { get { return this.mStates[this.mState]; } }
    protected Dictionary<TId,TBase> States { get { return this.mStates; } }
    public StateMgr() {
      // Starts at default(TId), for example 0. State throws KeyNotFoundException until a state
      // with that id is registered.
      this.mState = default(TId);
      this.mStates = new Dictionary<TId, TBase>();
    }
    /// <summary>
    /// Dictionary.Add throws on a repeated id. A null state can be stored, and State then returns
    /// null for it.
    /// </summary>
    public void RegisterState(TId _id, TBase _state) {
      this.mStates.Add(_id, _state);
      if(null != _state) {
        _state.mStateID = _id;
        _state.mStateMgr = this;
      }
    }
    public TBase GetState(TId _stateId) {
      TBase state;
      if(!this.mStates.TryGetValue(_stateId, out state)) {
        return default(TBase);
      }
      return state;
    }
    /// <summary>
    /// An unknown id is ignored without error and the current state stays the same.
    /// </summary>
    public void SwitchState(TId _id) {
      if(this.mStates.ContainsKey(_id)) {
        this.mState = _id;
      }
    }
    public abstract class StateBase {
      internal TId mStateID;
      internal StateMgr<TId,TBase> mStateMgr;
      public TId StateID { get { return this.mStateID; } }
      public StateMgr<TId,TBase> StateMgr { get { return this.mStateMgr; } }
      /// <summary>
      /// The id stays at its default until RegisterState sets it; RegisterState also replaces this
      /// manager reference.
      /// </summary>
      public StateBase(StateMgr<TId,TBase> _stateMgr) {
        this.mStateID = default(TId);
        this.mStateMgr = _stateMgr;
      }
    }
  }
}
