/*
 * Opens a load dialog in Init and turns its outcome into a state switch: a chosen slot goes on to
 * the game, while a dialog that is no longer visible, or the Exit action, goes back to the menu.
 */
using Phase.NET.Modules;
using ObneZa.Input;
using ObneZa.Storyengine;

namespace GameClient.Frames {
	// FrameLoadGame
	// ====================================================================
	// Lists the saved games; the chosen slot is handed to FrameGame, closing the list goes back to the menu.
	public class FrameLoadGame : ClientStateBase {
		private LoadSaveGUI mLoadGui;

		// Constructors
		public FrameLoadGame( ClientStateManager _mgr ) : base( _mgr ) {}

		// BaseFrame Overrides
		public override void Init() {
			mLoadGui = new LoadSaveGUI( StateMgr.App.BasicSystem, StateMgr.App.Engine.GuiMgr );
			mLoadGui.LoadGame += this.loadGui_LoadGame;
			mLoadGui.Show( false );
		}

		/// <summary>
		/// The slot is stored on the game frame before the switch, because the manager calls the
		/// new frame's Init only after switching, so FrameGame can already read it there.
		/// </summary>
		private void loadGui_LoadGame( object _sender, LoadSaveEventArgs _args ) {
			( (FrameGame) StateMgr.GetState( ClientState.Game ) ).LoadSlot = _args.Slot;
			StateMgr.SwitchState( ClientState.Game );
		}

		public override void Shutdown() {
			mLoadGui.LoadGame -= this.loadGui_LoadGame;
			mLoadGui.Hide();
			mLoadGui = null;
		}
		public override bool HandleEvent( EventBase _event ) {
			return false;
		}
		public override void Process( double _frameTime ) {
			// mLoadGui is null after Shutdown; a dialog that is not visible any more counts as
			// closed.
			if( mLoadGui != null && !mLoadGui.IsVisible )
				StateMgr.SwitchState( ClientState.Menu );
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
