/*
 * Runs the in-game client state. Init loads the adventure system and world for a fixed episode,
 * binds keys and the right mouse button, and adds the menu button and debug window. It then either
 * queues the start cutscene (new game, LoadSlot below zero) or starts straight from the save slot.
 * Each frame Process advances the debug system, brings the state in line with the world's GUI
 * pause flag, queues story-player results as commands and advances the world. The GameState setter
 * is the one place where pausing takes effect: the world timer, the effect director's pause flag
 * and a screen fade. Shutdown undoes Init, shutting the world down before the adventure system.
 */
using System.Windows.Forms;

using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using static ObneZa.AdvSys.AdvEquipment;
using ObneZa.comexec;
using ObneZa.FxSystem;
using ObneZa.Input;
using static ObneZa.libfunc.TextManager;
using ObneZa.Visual2D;

namespace GameClient.Frames
{
    public class FrameGame : ClientStateBase
    {
        #region --Members--
        /// <summary>
        /// Invalid is the enum's zero value, so mGameState starts there and the first GameState
        /// assignment in Init always passes the early-return check.
        /// </summary>
        public enum eGameState
        {
            Invalid,
            Intro,
            Running,
            Paused,
            ModalDialog,
            Cutscene
        };
        
        private AdvSystem		mAdvSys;
        private AdvWorld		mAdvWorld;
        private Modules.DebugFunctions	mDebugSys;
        private eGameState		mGameState;
        /// <summary>
        /// The fade effect most recently queued by the GameState setter; every state change stops
        /// it and replaces it.
        /// </summary>
        private Effect			mPauseEffect;
        private ImageButton		mMenuButton;
        private Modules.MainMenu	mMainMenu;
        private IBitmap2D		mLoadingScreen;
        /// <summary>
        /// Start cutscene effect; only set while a new game is in Intro, and nulled once it
        /// finishes or is skipped.
        /// </summary>
        private Effect			mIntroSequence;
        /// <summary>
        /// Last mouse position seen by HandleEvent, printed by Render when mShowMousePos is true.
        /// </summary>
        private Position2D<int>	mMousePos;
        private bool			mShowMousePos;
        /// <summary>
        /// Kept so Shutdown can remove the same scheme from the input mapper.
        /// </summary>
        private InputScheme		mInputScheme;

        #endregion
        #region --Properties--
        /// <summary>
        /// Below zero means a new game. Zero or more is handed to the world's StartUp and makes
        /// Init resume instead of playing the intro.
        /// </summary>
        public int              LoadSlot { get; set; }

        public AdvWorld         AdvWorld
        {
            get { return mAdvWorld; }
        }

        public eGameState       GameState
        {
            get
            {
                return mGameState;
            }
            set
            {
                // Setting the current state again does nothing, so repeated assignments do not
                // restart the fades.
                if (mGameState == value)
                    return;

                // leaving intro
                if (mGameState == eGameState.Intro)
                {
                    mMenuButton.Enabled = true;
                    mMenuButton.Visible = true;

                    if (mIntroSequence != null)
                        mIntroSequence.StopAndRemove();

                    mIntroSequence = null;
                    // A new game's world is started only here, when Intro is left; loaded games
                    // start in Init instead.
                    mAdvWorld.StartGame(false, null);
                }
                mGameState = value;

                // entering intro
                if (mGameState == eGameState.Intro)
                {
                    mMenuButton.Enabled = false;
                    mMenuButton.Visible = false;
                }

                // Both menu pause and modal dialogs stop the world timer and the effect director
                // and darken the screen.
                if (mGameState == eGameState.ModalDialog ||
                    mGameState == eGameState.Paused)
                {
                    mAdvWorld.TimerReference.Stop();
                    this.StateMgr.App.Engine.FxDirector.Paused = true;

                    if (mPauseEffect != null)
                        mPauseEffect.StopAndRemove();

                    FxFullscreenFade pause = new FxFullscreenFade(0.0f, 0.7f, 1.0f, 0.4f, true);
                    pause.IsGuiEffect = true;
                    mPauseEffect = this.StateMgr.App.Engine.FxDirector.QueueEffect(pause, "EnterPauseFadeOut");
                }
                else
                {
                    if (mPauseEffect != null)
                        mPauseEffect.StopAndRemove();

                    mPauseEffect = new FxFullscreenFade(0.0f, 0.3f, 0.4f, 1.0f, false);
                    mPauseEffect.IsGuiEffect = true;
                    this.StateMgr.App.Engine.FxDirector.QueueEffect(mPauseEffect, "ExitPauseFadeIn");

                    mAdvWorld.TimerReference.Start();
                    this.StateMgr.App.Engine.FxDirector.Paused = false;
                }
            }
        }

        #endregion
        
        #region --Constructor--

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameGame"/> class.
        /// </summary>
        /// <param name="_mgr"> The _mgr. </param>
        public FrameGame(ClientStateManager _mgr)
            : base(_mgr)
        {
            mAdvSys			= null;
            mAdvWorld		= null;
            mDebugSys		= null;
            mLoadingScreen	= null;

            // Defaults to a new game until the caller sets a slot before Init.
            LoadSlot        = -1;
        }
        #endregion

        #region --Methods--

        public override void Init()
        {
            // The loading bitmap is held only for a single engine pass. mAdvWorld is still null
            // then, which is the case Render draws it in; afterwards the reference is dropped.
            mLoadingScreen = this.StateMgr.App.BasicSystem.ResMan.GetBitmap2D("RES_BITMAP2D_LOADING_0");
            this.StateMgr.App.Engine.Process(0.0);
            mLoadingScreen = null;

            Properties.Settings set = new Properties.Settings();

            string episode = "101";

            
            // Set up AdventureSystem
            mAdvSys = new AdvSystem();
            // Startup must run before Load, and both before the world is created from mAdvSys.
            mAdvSys.Startup(AdvSystem.AdvSysTargetPlatform.Windows, this.StateMgr.App.BasicSystem, true,
                            AdvSysSettingData.MetaSetting.IgnoreMeta, this.StateMgr.App.Engine.GuiMgr);
            mAdvSys.Load(set.EPISODE_PATH + "/" + episode + "/" + set.RES_TYPES_FILENAME,
                         set.EPISODE_PATH + "/" + episode + "/" + set.RES_ADVSYS_FILENAME);

            
            
            
            //Create world and start it
            mAdvWorld = new AdvWorld(mAdvSys);
            // The save manager gets the world before StartUp, which receives LoadSlot and uses the
            // same episode folder.
            this.StateMgr.App.BasicSystem.LoadSaveMgr.AssignWorld(mAdvWorld);
            mAdvWorld.StartUp(this.StateMgr.App.BasicSystem.VisualContextDefault, mAdvSys.TypeMgr, Phase.NET.Base.Baselib.MasterTimer, "A World",
                              Phase.NET.Base.BLLog.DefaultLogsys, set.EPISODE_PATH + "/" + episode, set.RES_WORLD_FILENAME, LoadSlot);
            // Detached again in Shutdown; the handler moves the client to the Outro state.
            mAdvWorld.ShowGameEndSequenceEvent += new AdvWorld.ShowGameEndSequenceDelegate(mAdvWorld_ShowGameEndSequenceEvent);


            //Now setup input actions
            InputScheme ischeme = mInputScheme = new InputScheme();

            // All bindings fire on key release. L and J both open the journal. The primary skill
            // is not bound here, because Space is handled directly in HandleEvent.
            KeyUpEvent ie = new KeyUpEvent(KeyCodes.I);
            ischeme.DefineAction(ie, InputAction.OpenInventory, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.L);
            ischeme.DefineAction(ie, InputAction.OpenJornal, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.J);
            ischeme.DefineAction(ie, InputAction.OpenJornal, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.M);
            ischeme.DefineAction(ie, InputAction.OpenMap, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.F1);
            ischeme.DefineAction(ie, InputAction.OpenInGameMenu, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.Q);
            ischeme.DefineAction(ie, InputAction.OpenNotes, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.Tab);
            ischeme.DefineAction(ie, InputAction.EquipNextWeapon, InputSubAction.NoSubAction);

            ie = new KeyUpEvent(KeyCodes.Back);
            ischeme.DefineAction(ie, InputAction.EquipNextSKill, InputSubAction.NoSubAction);

            // Right mouse release maps to UseSkill with the secondary sub-action, which
            // HandleInputEvent turns into SkillAccess.Secondary.
            MouseUpEvent me = new MouseUpEvent(0, 0, KeyCodes.RightMouseButton);
            ischeme.DefineAction(me, InputAction.UseSkill, InputSubAction.UseSecondSkill);; 

            this.StateMgr.App.Engine.InputMapper.AddScheme(ischeme);

            // --Setup GUI--
            mMenuButton = new ImageButton(8, 8, 15, 15);
            mMenuButton.NormalGfx = this.StateMgr.App.BasicSystem.ResMan.GetBitmap2D("RES_GUI_BUTTON_MAINMENU");

            if (mMenuButton.NormalGfx != null)
                mMenuButton.Area = new Rectangle2D<float>(8, 8, mMenuButton.NormalGfx.Width, mMenuButton.NormalGfx.Height);
            mMenuButton.Activated += new ActivatedHandler(mMenuButton_Activated);
            this.StateMgr.App.Engine.GuiMgr.Add(mMenuButton);

            mDebugSys = new Modules.DebugFunctions();
            mDebugSys.Init(mAdvWorld, this.StateMgr.App.Engine.GuiMgr);

            if (LoadSlot < 0)
            {
                // The cutscene is queued before entering Intro. Switching from Invalid to Intro
                // hides the menu button and, through the setter's else branch, queues a fade-in
                // and starts the world timer.
                mIntroSequence = this.StateMgr.App.Engine.FxDirector.QueueEffect("Cutscene_StartGame");
                GameState = eGameState.Intro;
            }
            else
            {
                // Resumes with the figure token from the save manager, skips the intro and resets
                // LoadSlot so a later Init starts a new game unless a slot is set again.
                mAdvWorld.StartGame(true, mAdvWorld.LoadSaveMgr.FigurToken);
                GameState = eGameState.Running;
                LoadSlot = -1;
            }
        }

        public override void Shutdown()
        {
            // The game is ended through the command executor first, while the world still exists;
            // input and all effects are removed before the GUI parts are torn down.
            mAdvWorld.ComExec.EndGame();
            this.StateMgr.App.Engine.InputMapper.RemoveScheme(mInputScheme);
            this.StateMgr.App.Engine.FxDirector.StopAndRemoveAllFx(DeletedOn.EffectRemoved);
            
            if (mDebugSys != null)
                mDebugSys.Shutdown();
            mDebugSys = null;

            if (mMainMenu != null)
                mMainMenu.Shutdown();
            mMainMenu = null;

            if (mMenuButton != null)
                this.StateMgr.App.Engine.GuiMgr.Remove(mMenuButton);
            mMenuButton = null;

            // Removing a newly built delegate works because delegates to the same method on the
            // same instance compare equal.
            mAdvWorld.ShowGameEndSequenceEvent -= new AdvWorld.ShowGameEndSequenceDelegate(mAdvWorld_ShowGameEndSequenceEvent);
            mAdvWorld.ShutDown();
            mAdvSys.Shutdown();
            mAdvWorld = null;
            mAdvSys = null;
        }

        void mAdvWorld_ShowGameEndSequenceEvent()
        {
            this.StateMgr.SwitchState(ClientState.Outro);
        }

        public override bool HandleEvent(EventBase _event)
        {
            // Any key or mouse release during room panning only cancels the panning and is
            // consumed, so it never reaches the checks below.
            if (_event is KeyUpEvent || _event is MouseUpEvent)
            {
                if (mAdvWorld.IsPanning)
                {
                    mAdvWorld.CancelRoomPanning();
                    return true;
                }
            }

            KeyUpEvent kue;
            if ((kue = _event as KeyUpEvent) != null)
            {
                // During Intro any key release skips the cutscene, whatever the key.
                if (GameState == eGameState.Intro)
                {
                    GameState = eGameState.Running;
                    return true;
                }

                if (kue.KeyCode == KeyCodes.F2)
                {
                    mAdvWorld.ComExec.RepositionObjectsInRoom();
                    return true;
                }

                if (kue.KeyCode == KeyCodes.F10)
                {
                    mDebugSys.ToggleDebugWindow();
                    return true;
                }

				// Space fires the primary skill slot directly, without going through the input
				// scheme.
				if (kue.KeyCode == KeyCodes.Space)
				{
                    mAdvWorld.ComExec.Player_TriggerEquippedSkillSlot(mAdvWorld.ActualPlayer, SkillAccess.Primary);
					return true;
				}
            }
						
            MouseEventBase me;
            // Every mouse event updates the position, not only releases; the event is still
            // reported as unhandled.
            if ((me = _event as MouseEventBase) != null)
                mMousePos = new Position2D<int>(me.X, me.Y);

            return false;
        }

        /// <summary>
        /// Toggles the in-game menu. A null mMainMenu means it is closed; the argument is ignored,
        /// so callers pass null.
        /// </summary>
        void mMenuButton_Activated(ActivatedEventData _args)
        {
            if (mMainMenu == null)
            {
                ShowMenuDialog();
            }
            else
            {
                HideMenuDialog();
            }
        }

        public override void Process(double _frameTime)
        {
            // The debug system is advanced before anything else, even during Intro.
            mDebugSys.Process(_frameTime);

            UpdateGameState();

            // While Intro lasts, neither the story player nor the world is advanced.
            if (GameState == eGameState.Intro)
                return;

            if (mAdvSys.StoryPlayer != null)
            {
                // A true result hands over pending results. The use token is wrapped in a
                // combine-use command and the quest command is queued as is. Each is cleared after
                // queuing, so it is sent only once.
                if (mAdvSys.StoryPlayer.Process((float)_frameTime))
                {
                    if (!string.IsNullOrEmpty(mAdvSys.StoryPlayer.UseResultToken))
                    {
                        AdvSysComExecCombineActionUse cmbnUse =
                            new AdvSysComExecCombineActionUse(null, mAdvSys.StoryPlayer.UseResultToken);
                        mAdvWorld.ComExec.QueueAddObject(cmbnUse);
                        mAdvSys.StoryPlayer.UseResultToken = string.Empty;
                    }

                    if (mAdvSys.StoryPlayer.StartQuestCommand != null)
                    {
                        mAdvWorld.ComExec.QueueAddObject(mAdvSys.StoryPlayer.StartQuestCommand);
                        mAdvSys.StoryPlayer.StartQuestCommand = null;
                    }
                }
            }

            // Paused and Intro do not advance the world. ModalDialog advances it with the flag
            // false.
            if (GameState == eGameState.Running ||
                GameState == eGameState.Cutscene)
            {
                mAdvWorld.Process(_frameTime, true);
            }
            else if (GameState == eGameState.ModalDialog)
            {
                mAdvWorld.Process(_frameTime, false);
            }
        }

        /// <summary>
        /// Runs each frame before the world update. Example: if the cutscene has just finished and
        /// the world's GUI pause flag is set, one call goes Intro to Running to ModalDialog. Paused
        /// is left alone here, so the menu pause does not depend on the world's flag.
        /// </summary>
        private void UpdateGameState()
        {
            if (GameState == eGameState.Intro)
            {
                 // A missing cutscene counts as finished, so Intro never hangs when the effect
                 // could not be queued.
                 if (mIntroSequence == null || mIntroSequence.IsDone)
                 {
                     mIntroSequence = null;
                     GameState = eGameState.Running;
                 }
            }

            if (GameState == eGameState.Running &&
                mAdvWorld.GUIScreenPause)
            {
                GameState = eGameState.ModalDialog;
                return;
            }

            if (GameState == eGameState.ModalDialog &&
                !mAdvWorld.GUIScreenPause)
            {
                GameState = eGameState.Running;
            }
        }

        /// <summary>
        /// Nothing is drawn by this state during Intro.
        /// </summary>
        public override void Render()
        {
            if (GameState == eGameState.Intro)
                return;

            // mAdvWorld is null only before Init creates it or after Shutdown. The loading bitmap
            // is drawn full-screen only then.
            if (mAdvWorld == null)
            {
                if (mLoadingScreen != null)
                {
                    IGfxSys gfx = this.StateMgr.App.Engine.Gfx;
                    gfx.Screen.DrawSprite(mLoadingScreen, gfx.Screen.Area);
                }
            }
            else
            {
                //Let visual objects render
                mAdvWorld.AdvObjectMgr.RenderAllObjects();
                // Drawing order: adventure objects, then the shared object manager, then the story
                // player on top.
                this.StateMgr.App.BasicSystem.ObjMgr.Render();

                if (mAdvSys.StoryPlayer != null)
                    mAdvSys.StoryPlayer.Render();
            }

            if (mShowMousePos)
            {
                IBitmapFont font = this.StateMgr.App.BasicSystem.TextMgr.GetFont(FontType.Display12);
                if (font != null)
                    this.StateMgr.App.Engine.Gfx.Screen.Print(font, 10.0f, 40.0f, "( " + mMousePos.X + " | " + mMousePos.Y + " )");
            }
        }

        /// <summary>
        /// Returns true whenever there is no current player or player figure, and false otherwise.
        /// </summary>
        public override bool PreviewInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
        {
            if (mAdvWorld.ActualPlayer == null ||
                mAdvWorld.ActualPlayer.Figur == null)
                return true;

            return false;
        }

        public override void HandleInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
        {
            // With the debug window open, Cancel only hides it and does nothing else.
            if (mDebugSys.IsVisible && 
                _action == InputAction.CancelAction)
            {
                mDebugSys.HideDebugWindow();
                return;
            }

            // A visible story player sees each action first and stops further handling when it
            // reports it handled.
            if (mAdvSys.StoryPlayer != null && mAdvSys.StoryPlayer.IsVisible &&
                mAdvSys.StoryPlayer.HandleInputEvent(_action, _subaction, _event))
                return;

            // The object info window is looked up on the player's figure; its visibility blocks
            // the panel toggles below.
            bool objectInfoVisible = false;
            VisualTypeObjectInfoWindow2D window = null;
            if (mAdvWorld.ActualPlayer != null && mAdvWorld.ActualPlayer.Figur != null)
            {
                window = mAdvWorld.ActualPlayer.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D>();
                if (window != null)
                {
                    objectInfoVisible = window.InfoWindow.IsVisible;
                }
            }

            switch (_action)
            {
                // Cancel works down a chain. It skips the intro, else closes the info window, else
                // closes open panels, else toggles the menu. Example: inventory open, so
                // CloseAllGUI returns true and the menu is not touched; nothing open, so the menu
                // opens or closes.
                case InputAction.CancelAction:
                {
                    if (GameState == eGameState.Intro)
                    {
                        GameState = eGameState.Running;
                    }
                    else if (objectInfoVisible)
                    {
                        window.ChangeVisible(false);
                    }
                    else if (!CloseAllGUI())
                    {
                        this.mMenuButton_Activated(null);
                    }
                    break;
                }
                case InputAction.ReturnToMainmenu:
                {
                    // Leaving for the main menu only works while the in-game menu is open.
                    if (  mMainMenu != null )
                    {
                        HideMenuDialog();
                        this.StateMgr.SwitchState(ClientState.Menu);
                    }
                    break;
                }
                case InputAction.OpenInventory:
                {
                    // Panel toggles are ignored while the in-game menu or the info window is open.
                    if (mMainMenu == null && !objectInfoVisible)
                        mAdvWorld.ActualPlayer.Figur.ToggleInventory(null);
                    break;
                }
                case InputAction.OpenNotes:
                {
                    if (mMainMenu == null && !objectInfoVisible)
                        mAdvWorld.ActualPlayer.Figur.ToggleQuestLog(null);
                    break;
                }
                case InputAction.OpenJornal:
                {
                    if (mMainMenu == null && !objectInfoVisible)
                        mAdvWorld.ActualPlayer.Figur.ToggleJournal(null);
                    break;
                }
                case InputAction.OpenMap:
                {
                    if (mMainMenu == null && !objectInfoVisible)
                        mAdvWorld.ActualPlayer.Figur.ToggleUMap(null);
                    break;
                }
                case InputAction.OpenInGameMenu:
                {
                    if (!objectInfoVisible)
                        mMenuButton_Activated(null);
                    break;
                }

                case InputAction.EquipNextSKill:
                {
                    var cmd = new AdvSysComExecSwitchEquippedSkill(this.mAdvWorld.ActualPlayer.Figur);
                    this.mAdvWorld.ComExec.QueueAddObject(cmd);
                    break;
                }

                case InputAction.EquipNextWeapon:
                {
                    var cmd = new AdvSysComExecSwitchEquippedWeapon(this.mAdvWorld.ActualPlayer.Figur);
                    this.mAdvWorld.ComExec.QueueAddObject(cmd);
                    break;
                }

                case InputAction.UseSkill:
                {
                    // Only the UseSecondSkill sub-action selects the secondary skill; any other
                    // sub-action uses the primary.
                    var cmd = new AdvSysComExecUseSkill(this.mAdvWorld.ActualPlayer, _subaction == InputSubAction.UseSecondSkill ? SkillAccess.Secondary : SkillAccess.Primary);
                    this.mAdvWorld.ComExec.QueueAddObject(cmd);
                    break;
                }
            }
        }
        #endregion

        #region eventsfunc

        private void ShowMenuDialog()
        {
            // Panels are closed and any existing menu is shut down before a new in-game menu is
            // built. Setting Paused then stops the timer and darkens the screen.
            CloseAllGUI();
            if (mMainMenu != null)
                mMainMenu.Shutdown();

            mMainMenu = new Modules.MainMenu(this.StateMgr);
            mMainMenu.Init(Modules.MainMenu.Mode.IngameMenu);
            mMainMenu.ResumeButtonPressed += new System.EventHandler(
                delegate
                {
                    HideMenuDialog();
                }
            );
            GameState = eGameState.Paused;
        }

        private bool CloseAllGUI()
        {
            // With short-circuit ||, the first toggle that returns true ends the chain, and the
            // later toggles are not called in that pass.
            bool result = false;
            result = result || mAdvWorld.ActualPlayer.Figur.ToggleObjInfo(false);
            result = result || mAdvWorld.ActualPlayer.Figur.ToggleInventory(false);
            result = result || mAdvWorld.ActualPlayer.Figur.ToggleJournal(false);
            result = result || mAdvWorld.ActualPlayer.Figur.ToggleQuestLog(false);
            result = result || mAdvWorld.ActualPlayer.Figur.ToggleUMap(false);
            return result;
        }

        private void HideMenuDialog()
        {
            if (mMainMenu != null)
                mMainMenu.Shutdown();
            mMainMenu = null;
            // Always returns to Running. If the world's GUI pause flag is still set, the next
            // UpdateGameState moves on to ModalDialog.
            GameState = eGameState.Running;
        }
        #endregion
    }
}
