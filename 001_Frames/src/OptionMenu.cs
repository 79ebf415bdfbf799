/*
 * Builds a modal options window with a volume slider, a difficulty slider, fullscreen and scaling
 * toggles, and a back button. Each control writes its change straight into AdvSysSettingData and
 * applies it at once, either through SoundMgr.SetVolume or Gfx.SwitchFullScreen. Every label and
 * button caption comes from TexidMgr tokens. Init must run before any handler, because the
 * handlers use the controls it creates. Shutdown takes the window off the GUI manager and is what
 * the back button calls.
 */
using System.Collections.Generic;
using Phase.NET.GUI;
using GameClient.Frames;
using Phase.NET.GfxBase;
using ObneZa.AdvSys;
using ObneZa.FxSystem;

namespace GameClient
{
	public class OptionMenu
	{
		private readonly ClientStateManager mStateMgr;
		private Button mButQuit;
		private ScrollBar mDifficulty;
		private Label mDiffLabel;
		private Label mVolumeLabel;
		private ScrollBar mVolume;
		private Button mFullscreen;
		private Button mScale;
		private Window mWindow;

		public OptionMenu(ClientStateManager _statemgr)
		{
			this.mStateMgr = _statemgr;
		}

		public bool Init()
		{	
			GUIManager mgr = mStateMgr.App.Engine.GuiMgr;

			// Centres the 320x392 window on the virtual screen; with a virtual width of 800 the x
			// position is (800-320)/2 = 240.
			mWindow = new Window(
				(int)(mgr.Renderer.VirtualWidth-320f)/2,
				(int)(mgr.Renderer.VirtualHeight-392f)/2,
				320, 392 );

			// The controls form a stack of seven rows 40 apart, each row 32 high plus 8 spacing,
			// with one gap row. The stack spans 312 pixels, so it starts at y = (392-312)/2 = 40
			// and x = (320-220)/2 = 50. The back button then lands at y = 320.
			int yCurPos = (int)(mWindow.Height - 312f)/2;
			int xPos = (int)(mWindow.Width-220f)/2;
			int butSpacing = 8;

			mVolumeLabel = this.AddText(220,32,butSpacing,ref yCurPos, xPos,"TXTSYSTEM_MENU_OPTIONS_VOLUME");
			
			mVolume = new ScrollBar(xPos, yCurPos, 220,32, ScrollBarType.Slider)
				{ Min = 0, Max = 9, };
			mVolume.ValueChanged += new ValueChangedHandler(mVolume_ValueChanged);
			mVolume.Value = AdvSysSettingData.Volume;
			// Calling the handler directly fills the label and applies the stored volume as soon
			// as the menu opens. It also queues a click sound.
			this.mVolume_ValueChanged(null);
			// The slider is not placed by AddButton or AddText, so the y position is advanced here
			// by the same 40-pixel step.
			yCurPos += 40; 
			mWindow.AddChild(this.mVolume);

			mDiffLabel = this.AddText(220,32,butSpacing,ref yCurPos, xPos,"TXTSYSTEM_MENU_OPTIONS_DIFF");
			
			mDifficulty = new ScrollBar(xPos, yCurPos, 220,32, ScrollBarType.Slider)
				{ Min = 0, Max = 2, };
			mDifficulty.ValueChanged += new ValueChangedHandler(mDifficulty_ValueChanged);
			mDifficulty.Value = AdvSysSettingData.Difficulty;
			this.mDifficulty_ValueChanged(null);
			yCurPos += 40; 
			mWindow.AddChild(this.mDifficulty);

			mFullscreen = this.AddButton(220,32,butSpacing,ref yCurPos, xPos,"TXTSYSTEM_MENU_OPTIONS_FULLSCREEN");
			mScale	    = this.AddButton(220,32,butSpacing,ref yCurPos, xPos,"TXTSYSTEM_MENU_OPTIONS_SCALE");
			mFullscreen.Activated += new ActivatedHandler(this.mFullscreen_Activated);
			mScale.Activated += new ActivatedHandler(this.mScale_Activated);
			// These calls replace the plain captions set by AddButton with the caption plus its
			// ON/OFF state.
			this.SetScaleButtonText();
			this.SetFullScreenButtonText();
			// This skips one row, leaving a blank gap above the back button.
			yCurPos += 40; 

			mButQuit = this.AddButton(220,32,butSpacing,ref yCurPos, xPos,"TXTSYSTEM_MENU_OPTIONS_BACK");
			mButQuit.Activated += new ActivatedHandler(	this.OnQuitOptionsButton );

			mgr.ShowModal(mWindow);

			return true;
		}

		private void mScale_Activated(ActivatedEventData _args)
		{
			// This toggle does not check Fullscreen. The two flags are kept in line only when
			// fullscreen is switched off.
			AdvSysSettingData.Scaling = !AdvSysSettingData.Scaling;
			this.SetScaleButtonText();

			mStateMgr.App.Engine.Gfx.SwitchFullScreen(
				AdvSysSettingData.Fullscreen,
				AdvSysSettingData.Scaling );

		}

		private void SetScaleButtonText()
		{
			mScale.Text = 
				mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_MENU_OPTIONS_SCALE") + ": " + 
				mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken( AdvSysSettingData.Scaling ?
				"TXTSYSTEM_MENU_OPTIONS_ON" : "TXTSYSTEM_MENU_OPTIONS_OFF" );
		}

		private void mFullscreen_Activated(ActivatedEventData _args)
		{
			AdvSysSettingData.Fullscreen = !AdvSysSettingData.Fullscreen;
			this.SetFullScreenButtonText();

			// Leaving fullscreen also clears Scaling. This happens before the scale caption is
			// refreshed and before SwitchFullScreen, so both see the cleared value.
			if (!AdvSysSettingData.Fullscreen)
			{
				AdvSysSettingData.Scaling = false;
			}

			this.SetScaleButtonText();

			mStateMgr.App.Engine.Gfx.SwitchFullScreen(
				AdvSysSettingData.Fullscreen,
				AdvSysSettingData.Scaling );
		}

		private void SetFullScreenButtonText()
		{
			mFullscreen.Text = 
				mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_MENU_OPTIONS_FULLSCREEN") + ": " + 
				mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken( AdvSysSettingData.Fullscreen ?
				"TXTSYSTEM_MENU_OPTIONS_ON" : "TXTSYSTEM_MENU_OPTIONS_OFF" );
		}

		private void mVolume_ValueChanged(EventData _args)
		{
			mVolumeLabel.Text = mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_MENU_OPTIONS_VOLUME") +": " + mVolume.Value;

			AdvSysSettingData.Volume = mVolume.Value;
			// The sound manager receives VolumeFloat only after Volume has been stored.
			mStateMgr.App.Engine.SoundMgr.SetVolume( AdvSysSettingData.VolumeFloat );
			
			ObneZa.FxSystem.FxSound sound = new ObneZa.FxSystem.FxSound(0,"RES_SOUND_GUI_CLICK",null);
			mStateMgr.App.Engine.FxDirector.QueueEffect( sound, "SoundGuiClickVolumeChanged" );
		}

		private void mDifficulty_ValueChanged(EventData _args)
		{
			// The difficulty caption token is built from the slider value, so a value of 2 reads
			// TXTSYSTEM_MENU_OPTIONS_DIFF_2. The slider's range of 0 to 2 therefore needs three
			// such tokens.
			mDiffLabel.Text = mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_MENU_OPTIONS_DIFF") + " " + 
				mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken("TXTSYSTEM_MENU_OPTIONS_DIFF_" + mDifficulty.Value);

			AdvSysSettingData.Difficulty = mDifficulty.Value;
			
			ObneZa.FxSystem.FxSound sound = new ObneZa.FxSystem.FxSound(0,"RES_SOUND_GUI_CLICK",null);
			mStateMgr.App.Engine.FxDirector.QueueEffect( sound, "SoundGuiClickDiffChanged" );
		}

		public void Shutdown()
		{
			mStateMgr.App.Engine.GuiMgr.Remove(mWindow);
		}

		/// <summary>
		/// The button goes at the current y position, then the caller's y advances by height plus
		/// spacing, which is 40 for the 32/8 values used here.
		/// </summary>
		private Button AddButton(int _butWidth, int _butHeight, int _butSpacing,ref int _yPos ,int _xPos, string _token)
		{
			Button but = new Button(_xPos,_yPos,_butWidth,_butHeight);
			_yPos += _butHeight+_butSpacing;
			but.Text = this.mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken(_token);

			mWindow.AddChild(but);
			return but;
		}

		private Label AddText(int _butWidth, int _butHeight, int _butSpacing,ref int _yPos ,int _xPos, string _token)
		{
			Label lbl = new Label(_xPos,_yPos,_butWidth,_butHeight);
			_yPos += _butHeight+_butSpacing;
			// Later updates from the value handlers replace this whole text.
			lbl.Text = "#888888#" + this.mStateMgr.App.BasicSystem.TexidMgr.GetTextForToken(_token);
			lbl.WordWrap = true;
			lbl.Align = FontAlign.HorizontalAlignCenter;
			mWindow.AddChild(lbl);

			return lbl;
		}

		/// <summary>
		/// The back button only removes the window. The settings were already applied as each
		/// control changed.
		/// </summary>
		private void OnQuitOptionsButton( ActivatedEventData _data )
		{
			this.Shutdown();
		}
	}
}
