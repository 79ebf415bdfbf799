/*
 * Plays one queued effect as the intro and moves on to the menu by one of four paths: the effect
 * ending by itself, a key or mouse release, the Exit input action, or the effect failing to queue.
 * Shutdown stops and removes every running effect of the director, not only the intro.
 */
using Phase.NET.Modules;
using ObneZa.Input;
using ObneZa.FxSystem;

namespace GameClient.Frames {
	// FrameIntro
	// ====================================================================
	// Plays the intro; its end, any key or a click goes on to the main menu.
	public class FrameIntro : ClientStateBase {
		private const string INTRO_EFFECT = "Cutscene_Intro";

		// Constructors
		public FrameIntro( ClientStateManager _mgr ) : base( _mgr ) {}

		// BaseFrame Overrides
		public override void Init() {
			Effect iFx = StateMgr.App.Engine.FxDirector.QueueEffect( INTRO_EFFECT );
			// No effect was queued, so the intro is skipped and the menu follows at once.
			if( iFx == null ) {
				StateMgr.SwitchState( ClientState.Menu );
				return;
			}
			iFx.DoneEvent += this.intro_DoneEvent;
		}

		private void intro_DoneEvent( Effect _sender, bool _forced ) {
			// A forced end of the effect switches nothing; only an end reached by itself moves on
			// to the menu.
			if( !_forced )
				StateMgr.SwitchState( ClientState.Menu );
		}

		public override void Shutdown() {
			StateMgr.App.Engine.FxDirector.StopAndRemoveAllFx( DeletedOn.StopFxRequest );
		}
		public override bool HandleEvent( EventBase _event ) {
			if( _event is KeyUpEvent || _event is MouseUpEvent ) {
				StateMgr.SwitchState( ClientState.Menu );
				// Returning true tells the manager's HandleEvent that the event was taken.
				return true;
			}
			return false;
		}
		public override void Process( double _frameTime ) {
		}
		public override void Render() {
		}
		public override void HandleInputEvent( InputAction _action, InputSubAction _subaction, EventBase _event ) {
			switch( _action ) {
			case InputAction.Exit:
				StateMgr.SwitchState( ClientState.Menu );
				break;
			}
		}
	}
}
