/*
 * Holds a test state with empty setup, teardown, processing and rendering. HandleEvent claims
 * Escape key-ups, and Exit input switches back to Menu.
 */
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Base;
using ObneZa.Input;
using ObneZa.FxSystem;

namespace GameClient.Frames
{
	// FrameTest
	public class FrameTest : ClientStateBase {
		// Constructors
		public FrameTest( ClientStateManager _mgr ) : base( _mgr ) {}

		// BaseFrame Overrides
		public override void Init() {
		}
		public override void Shutdown() {
		}
		public override bool HandleEvent( EventBase _event ) {
			// Returns true only for a KeyUp whose key is Escape; any other event type or key
			// returns false.
			if( _event.EventType == EventTypes.KeyUp ) {
				KeyUpEvent iKE = (KeyUpEvent) _event;
				if( iKE.KeyCode == KeyCodes.Escape ) {
					return true;
				}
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

		/// <summary>
		/// Switches to Menu, the same as Exit input does.
		/// </summary>
		private void OnQuitButton( ActivatedEventData _args ) {
			StateMgr.SwitchState( ClientState.Menu );
		}
	}
}
