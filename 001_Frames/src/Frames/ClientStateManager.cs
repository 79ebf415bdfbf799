using ObneZa.Input;
using Phase.NET.Modules;
using GameClient.Modules;

namespace GameClient.Frames
{
	// ClientStateManager
	// ====================================================================
	// Holds a frame for each client state; the current frame gets the events, processing and rendering.
	public class ClientStateManager : StateMgr<ClientState, ClientStateBase>
	{
		private MainApp mApp;

		public MainApp App
		{
			get { return mApp; }
		}

		public ClientStateManager( MainApp _app ) {
			mApp = _app;
		}

		public void Init() {
			// states without a frame are registered too, so that the manager can be in them
			RegisterState( ClientState.None, null );
			RegisterState( ClientState.Intro, new FrameIntro( this ) );
			RegisterState( ClientState.Menu, new FrameMenu( this ) );
			RegisterState( ClientState.LoadGame, new FrameLoadGame( this ) );
			RegisterState( ClientState.Game, new FrameGame( this ) );
			RegisterState( ClientState.Test, new FrameTest( this ) );
			RegisterState( ClientState.Outro, new FrameOutro( this ) );
			RegisterState( ClientState.Quit, null );
		}

		public new void SwitchState( ClientState _id ) {
			ClientStateBase iOld = CurrentFrame;
			if( iOld != null )
				iOld.Shutdown();
			base.SwitchState( _id );
			ClientStateBase iNew = CurrentFrame;
			if( iNew != null )
				iNew.Init();
		}

		public void Shutdown() {
			ClientStateBase iFrame = CurrentFrame;
			if( iFrame != null )
				iFrame.Shutdown();
			base.SwitchState( ClientState.None );
		}

		public void Process( double _frameTime ) {
			ClientStateBase iFrame = CurrentFrame;
			if( iFrame != null )
				iFrame.Process( _frameTime );
		}

		public void Render() {
			ClientStateBase iFrame = CurrentFrame;
			if( iFrame != null )
				iFrame.Render();
		}

		public bool HandleEvent( EventBase _event ) {
			ClientStateBase iFrame = CurrentFrame;
			return iFrame != null && iFrame.HandleEvent( _event );
		}

		public bool PreviewInputManagerEvent( InputAction _action, InputSubAction _subaction, EventBase _event ) {
			ClientStateBase iFrame = CurrentFrame;
			return iFrame != null && iFrame.PreviewInputEvent( _action, _subaction, _event );
		}

		public void HandleInputManagerEvent( InputAction _action, InputSubAction _subaction, EventBase _event ) {
			ClientStateBase iFrame = CurrentFrame;
			if( iFrame != null )
				iFrame.HandleInputEvent( _action, _subaction, _event );
		}

		// the frame of the current state, null before Init and in states without a frame
		private ClientStateBase CurrentFrame
		{
			get { return GetState( StateID ); }
		}
	}
}
