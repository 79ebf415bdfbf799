using System;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.libfunc
{
public class GameStateMgr : StateMgr<GameStates,GameStateBase>
{
	private GameStateBase mCurrentState;
	public GameStateBase CurrentState { get {return mCurrentState;}}
	
	public GameStateMgr() : base()
	{
		mCurrentState = null;
	}
	
	
	
	public void Init()
	{
		// intial state is set to None because the subsequent init call of the game sm would not be executed otherwise
		RegisterGameStates();
		SwitchState(GameStates.None);
	}
	
	public void Shutdown()
	{
		SwitchState(GameStates.None);
	}
	
	public void SwitchState(  GameStates _newState )
	{
		// Switching to the state that is already active does nothing, so the active state's
		// Shutdown and Init never run twice in a row.
		if( StateID == _newState )
		{
			return;
		}

		// The old state is shut down before the base class switches, so the old and new states are
		// never both initialised.
		if( mCurrentState != null )
		{
			mCurrentState.Shutdown();
		}
		
		base.SwitchState(_newState);
		
		if( State != null)
		{
			State.Init();
		}
		
		// The state is cached only after Init. Since None is registered with a null handler,
		// switching to None leaves this null, and then HandleEvent, Process and Render do nothing.
		mCurrentState = State;
	}
	
	/// <summary>
	/// returns true if any state acknowledged the event
	/// (e.g. a modal dialog can return only true to consume all the events, while a
	/// game level state may not need to return true).
	/// </summary>
	/// <param name="_event"></param>
	/// <returns></returns>
	public  bool HandleEvent( EventBase _event )
	{
		if( mCurrentState != null )
		{
			if( mCurrentState.HandleEvent(_event) )
			{
				return true;
			}
		}
		
		return false;
	}	

	public  void Process(double _frameTime)
	{
		if( mCurrentState != null )
		{
			mCurrentState.Process(_frameTime);
		}		
	}
	
	public  void Render()
	{
		if( mCurrentState != null )
		{
			mCurrentState.Render();
		}		
	}
	
	/// <summary>
	/// Register all state handlers here
	/// </summary>
	private void RegisterGameStates()
	{		
		// None has no handler, so None means that no state is active.
		RegisterState(GameStates.None, null);
	}		

}
}


namespace ObneZa.libfunc
{
	public abstract class GameStateBase : StateMgr<GameStates, GameStateBase>.StateBase
	{
		public GameStateBase() : base(null)
		{	
		}		 
		
		public abstract void Init();
		public abstract void Shutdown();
		
		/// <param name="_event">
		/// A <see cref="EventBase"/>
		/// </param>
		/// <returns>
		/// A <see cref="System.Boolean"/>
		/// </returns>
		public abstract bool HandleEvent( EventBase _event );

		public abstract void Process(double _frameTime);
		
		public abstract void Render();
	}
}
