/*
 * Builds a hidden debug window once in Init and adds it to the GUI; ToggleDebugWindow and the
 * close button show or hide it, and three buttons run world debug commands on the current player.
 * While the window is visible, Process rewrites the info label on each frame; Shutdown removes the
 * window from the GUI and drops the world.
 */
using Phase.NET.GUI;
using ObneZa.AdvSys;

namespace GameClient.Modules
{
	// DebugFunctions
	// ====================================================================
	// A debug window over the running world: it shows where the player's figure stands and offers the debug commands.
	public class DebugFunctions
	{
		private AdvWorld mWorld;
		private GUIManager mGui;
		private Window mWindow;
		private Label mInfo;

		public bool IsVisible
		{
			get { return mWindow != null && mWindow.Visible; }
		}

		public void Init( AdvWorld _world, GUIManager _gui ) {
			mWorld = _world;
			mGui = _gui;
			mWindow = new Window( 20, 40, 360, 120 );
			mInfo = new Label( 20, 30, 320, 60 );
			mInfo.WordWrap = true;
			mWindow.AddChild( mInfo );
			// The close button sits at the right edge: 360 − 68 = 292, so it spans 292 to 360
			// along the top.
			Button iClose = new Button( mWindow.Width - 68, 0, 68, 32 );
			iClose.Text = " X";
			iClose.Activated += delegate { HideDebugWindow(); };
			mWindow.AddChild( iClose );
			Button iSpawn = new Button( 10, 90, 110, 30 );
			iSpawn.Text = "Spawn now";
			iSpawn.Activated += delegate { mWorld.ComExec.Debug_AllSpawnGeneratorInFigurRoomSpawnNow(); };
			mWindow.AddChild( iSpawn );
			Button iEquip = new Button( 125, 90, 110, 30 );
			iEquip.Text = "Equip skill";
			iEquip.Activated += delegate { mWorld.ComExec.Debug_EquipSkills( mWorld.ActualPlayer ); };
			mWindow.AddChild( iEquip );
			Button iLevelUp = new Button( 240, 90, 110, 30 );
			iLevelUp.Text = "Level up";
			iLevelUp.Activated += delegate { mWorld.ComExec.Debug_LevelUp( mWorld.ActualPlayer ); };
			mWindow.AddChild( iLevelUp );
			// The window is hidden before it is added, so it first appears on the first toggle.
			mWindow.Hide();
			mGui.Add( mWindow );
		}

		public void Shutdown() {
			if( mWindow != null )
				mGui.Remove( mWindow );
			mWindow = null;
			mWorld = null;
		}

		public void ToggleDebugWindow() {
			if( IsVisible )
				HideDebugWindow();
			else
				mWindow.Show();
		}

		public void HideDebugWindow() {
			if( mWindow != null )
				mWindow.Hide();
		}

		public void Process( double _frameTime ) {
			// Nothing is updated while the window is hidden or while there is no player figure.
			if( !IsVisible || mWorld.ActualPlayer == null || mWorld.ActualPlayer.Figur == null )
				return;
			RoomPosition iPos = mWorld.ActualPlayer.Figur.RoomPos;
			// Coordinates are truncated by the int cast; the frame time is read as seconds, so
			// 0.0167 shows as 16 ms.
			mInfo.Text = "Room: " + mWorld.ActualPlayer.Figur.PositionToken + "\nPosition: " + (int) iPos.XPos + " | " + (int) iPos.YPos
				+ "\nFrame: " + (int) ( _frameTime * 1000.0 ) + " ms";
		}
	}
}
