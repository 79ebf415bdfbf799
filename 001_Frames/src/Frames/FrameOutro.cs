/*
 * Runs the outro state. Init puts a skip button in the screen's bottom-right corner and queues the
 * outro music and the demo cutscene. Leaving the outro ends in a switch to Menu, which the skip
 * button, Exit input or the cutscene finishing on its own each trigger. Shutdown stops and removes
 * every effect, then takes the button back out of the GUI manager.
 */
using System.Collections.Generic;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Base;
using ObneZa.Input;
using ObneZa.FxSystem;
using GameClient.Modules;

namespace GameClient.Frames {
	// FrameOutro
	public class FrameOutro : ClientStateBase {
		Button mSkipButton;

		// Constructors
		public FrameOutro( ClientStateManager _mgr ) : base( _mgr ) {}

		// BaseFrame Overrides
		public override void Init() {
			int iWidth = (int) StateMgr.App.Engine.Gfx.Screen.Width;
			int iHeight = (int) StateMgr.App.Engine.Gfx.Screen.Height;

			// The 150x30 button sits flush with the bottom-right corner; on a 1280x720 screen it
			// spans x 1130 to 1280 and y 690 to 720.
			mSkipButton = new Button( iWidth - 150, iHeight - 30, 150, 30 );
			mSkipButton.Text = StateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_SKIP_BUTTON");
			mSkipButton.Activated += this.mSkipButton_EventMouseButtonClick;
			StateMgr.App.Engine.GuiMgr.Add( mSkipButton );

			StateMgr.App.Engine.FxDirector.QueueEffect( "Music_Outro", null );
			// Only the cutscene gets a done handler, so the outro's length follows the cutscene,
			// not the music.
			Effect iFx = StateMgr.App.Engine.FxDirector.QueueEffect( "Cutscene_Demo", null );
			iFx.DoneEvent += this.outro_DoneEvent;
		}

		private void outro_DoneEvent( Effect _sender, bool _forced ) {
			if( !_forced )	// forced: Shutdown stopped it, inside a switch under way
				StateMgr.SwitchState( ClientState.Menu );
		}

		public override void Shutdown() {
			StateMgr.App.Engine.FxDirector.StopAndRemoveAllFx( DeletedOn.StopFxRequest );
			// Effects are stopped before the button goes, and the field is cleared so the removed
			// button is not kept.
			StateMgr.App.Engine.GuiMgr.Remove( mSkipButton );
			mSkipButton = null;
		}
		public override bool HandleEvent( EventBase _event ) {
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

		private void mSkipButton_EventMouseButtonClick( ActivatedEventData _data ) {
			StateMgr.SwitchState( ClientState.Menu );
		}
	}
}
