using System.Drawing;
using System.Windows.Forms;
using GameClient.Modules;
using Phase.NET.Modules;
using XnaKeyboard = Microsoft.Xna.Framework.Input.Keyboard;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;

namespace GameClient.Windows
{
	// MainWindow
	// ====================================================================
	// The game's window: mouse events go into the app's event queue, keys to the keyboard that
	// the input system polls (it makes the key events from it).
	public class MainWindow : Form
	{
		private MainApp mApp;

		public MainWindow( MainApp _app ) {
			mApp = _app;
			Text = _app.Version.Title;
			ClientSize = new Size( 1024, 768 );
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			KeyPreview = true;
		}

		// handles the window's messages that came in since the last frame
		public void Process() {
			Application.DoEvents();
		}

		private void AddEvent( EventBase _event ) {
			if( mApp.EventQ != null )
				mApp.EventQ.Add( _event );
		}

		private static KeyCodes ButtonCode( MouseButtons _button ) {
			switch( _button ) {
			case MouseButtons.Left: return KeyCodes.LBtn;
			case MouseButtons.Right: return KeyCodes.RightMouseButton;
			default: return KeyCodes.None;
			}
		}

		// the virtual key of a key; Shift, Ctrl and Alt count as their left keys
		private static XnaKeys KeyOf( KeyEventArgs _e ) {
			switch( _e.KeyCode ) {
			case Keys.ShiftKey: return (XnaKeys) KeyCodes.LShift;
			case Keys.ControlKey: return (XnaKeys) KeyCodes.LControl;
			case Keys.Menu: return (XnaKeys) KeyCodes.LMenu;
			default: return (XnaKeys) (int) _e.KeyCode;
			}
		}

		protected override void OnMouseMove( MouseEventArgs _e ) {
			base.OnMouseMove( _e );
			AddEvent( new MouseMoveEvent( _e.X, _e.Y ) );
		}

		protected override void OnMouseDown( MouseEventArgs _e ) {
			base.OnMouseDown( _e );
			AddEvent( new MouseDownEvent( _e.X, _e.Y, ButtonCode( _e.Button ) ) );
		}

		protected override void OnMouseUp( MouseEventArgs _e ) {
			base.OnMouseUp( _e );
			AddEvent( new MouseUpEvent( _e.X, _e.Y, ButtonCode( _e.Button ) ) );
		}

		protected override void OnMouseDoubleClick( MouseEventArgs _e ) {
			base.OnMouseDoubleClick( _e );
			AddEvent( new MouseDoubleClickEvent( _e.X, _e.Y, ButtonCode( _e.Button ) ) );
		}

		protected override void OnMouseWheel( MouseEventArgs _e ) {
			base.OnMouseWheel( _e );
			AddEvent( new MouseWheelEvent( _e.X, _e.Y, _e.Delta ) );
		}

		protected override void OnKeyDown( KeyEventArgs _e ) {
			base.OnKeyDown( _e );
			XnaKeyboard.SetKey( KeyOf( _e ), true );
			_e.Handled = true;
		}

		protected override void OnKeyUp( KeyEventArgs _e ) {
			base.OnKeyUp( _e );
			XnaKeyboard.SetKey( KeyOf( _e ), false );
			_e.Handled = true;
		}
	}
}
