/*
 * Builds one modal window with four centred buttons for either mode and wires each button to a
 * handler. Most handlers switch the client state, while Options and Save game open further GUI
 * parts that Shutdown closes again. Resume only raises ResumeButtonPressed and leaves the reaction
 * to its subscribers. Init must run before any button can fire.
 */
using System;
using Phase.NET.GUI;
using ObneZa.Input;
using ObneZa.Storyengine;
using GameClient.Frames;

namespace GameClient.Modules
{
	// MainMenu
	// ====================================================================
	// The menu of the main menu frame (new game, load game, options, quit) and the in-game menu
	// (resume, save game, options, back to the main menu).
	public class MainMenu
	{
		public enum Mode {
			MainMenu,
			IngameMenu
		}

		private const int BUTTON_WIDTH = 220;
		private const int BUTTON_HEIGHT = 32;
		private const int BUTTON_SPACING = 8;

		private ClientStateManager mStateMgr;
		private Window mWindow;
		private OptionMenu mOptionMenu;
		private LoadSaveGUI mSaveGui;

		public event EventHandler ResumeButtonPressed;

		public MainMenu( ClientStateManager _mgr ) {
			mStateMgr = _mgr;
		}

		public void Init( Mode _mode ) {
			GUIManager iGui = mStateMgr.App.Engine.GuiMgr;
			// Both modes add four buttons, so the height is fixed: 4 × (32 + 8) + 2 × 40 = 240.
			int iCount = 4;
			int iHeight = iCount * ( BUTTON_HEIGHT + BUTTON_SPACING ) + 2 * 40;
			// Centred in the renderer's virtual size; with a virtual width of 1024 the window
			// starts at (1024 − 320) / 2 = 352.
			mWindow = new Window( (int) ( iGui.Renderer.VirtualWidth - 320 ) / 2, (int) ( iGui.Renderer.VirtualHeight - iHeight ) / 2, 320, iHeight );
			// The first button starts 40 below the top, and AddButton moves down by 40 each time,
			// giving 40, 80, 120 and 160, so the last one ends at 192 of 240.
			int iY = 40;
			if( _mode == Mode.MainMenu ) {
				AddButton( ref iY, "TXTSYSTEM_MENU_NEWGAME" ).Activated += this.OnNewGame;
				AddButton( ref iY, "TXTSYSTEM_MENU_LOADGAME" ).Activated += this.OnLoadGame;
				AddButton( ref iY, "TXTSYSTEM_MENU_OPTIONS" ).Activated += this.OnOptions;
				AddButton( ref iY, "TXTSYSTEM_MENU_QUIT" ).Activated += this.OnQuit;
			} else {
				AddButton( ref iY, "TXTSYSTEM_MENU_RESUME" ).Activated += this.OnResume;
				AddButton( ref iY, "TXTSYSTEM_MENU_SAVEGAME" ).Activated += this.OnSaveGame;
				AddButton( ref iY, "TXTSYSTEM_MENU_OPTIONS" ).Activated += this.OnOptions;
				AddButton( ref iY, "TXTSYSTEM_MENU_MAINMENU" ).Activated += this.OnBackToMainMenu;
			}
			iGui.ShowModal( mWindow );
		}

		public void Shutdown() {
			if( mSaveGui != null )
				mSaveGui.Hide();
			mSaveGui = null;
			if( mOptionMenu != null )
				mOptionMenu.Shutdown();
			mOptionMenu = null;
			if( mWindow != null )
				mStateMgr.App.Engine.GuiMgr.Remove( mWindow );
			mWindow = null;
		}

		private Button AddButton( ref int _y, string _token ) {
			// Buttons are centred across the window: (320 − 220) / 2 = 50. The text comes from the
			// token through the text manager, and the token itself becomes the button's name.
			Button iButton = new Button( ( mWindow.Width - BUTTON_WIDTH ) / 2, _y, BUTTON_WIDTH, BUTTON_HEIGHT );
			iButton.Text = mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken( _token );
			iButton.Name = _token;
			mWindow.AddChild( iButton );
			_y += BUTTON_HEIGHT + BUTTON_SPACING;
			return iButton;
		}

		private void OnNewGame( ActivatedEventData _args ) {
			mStateMgr.SwitchState( ClientState.Game );
		}

		private void OnLoadGame( ActivatedEventData _args ) {
			mStateMgr.SwitchState( ClientState.LoadGame );
		}

		private void OnOptions( ActivatedEventData _args ) {
			mOptionMenu = new OptionMenu( mStateMgr );
			mOptionMenu.Init();
		}

		private void OnQuit( ActivatedEventData _args ) {
			mStateMgr.SwitchState( ClientState.Quit );
		}

		private void OnResume( ActivatedEventData _args ) {
			if( ResumeButtonPressed != null )
				ResumeButtonPressed( this, EventArgs.Empty );
		}

		private void OnSaveGame( ActivatedEventData _args ) {
			// Each press builds a new dialog opened in save mode; the field holds only the latest
			// one, which Shutdown hides.
			mSaveGui = new LoadSaveGUI( mStateMgr.App.BasicSystem, mStateMgr.App.Engine.GuiMgr );
			mSaveGui.SaveGame += this.saveGui_SaveGame;
			mSaveGui.Show( true );
		}

		private void saveGui_SaveGame( object _sender, LoadSaveEventArgs _args ) {
			// Saves into the chosen slot first, then closes the dialog.
			mStateMgr.App.BasicSystem.LoadSaveMgr.SaveGame( _args.Slot );
			mSaveGui.Hide();
		}

		// the game frame leaves the world when it gets this action while its menu is open
		private void OnBackToMainMenu( ActivatedEventData _args ) {
			mStateMgr.HandleInputManagerEvent( InputAction.ReturnToMainmenu, InputSubAction.None, null );
		}
	}
}
