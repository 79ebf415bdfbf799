using System;
using System.Windows.Forms;
using TELNEREX.Core;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.Defines;
using ObneZa.FxSystem;
using ObneZa.Input;

namespace VisualSystemXNA2D.Core
{
    /// <summary>
    /// Verwaltet die wichtigsten XNA2D-Komponenten, ist laufzeitunabhängig. Aufruf und Verwaltung nur 
    /// mit Laufzeitumgebung möglich.
    /// </summary>
    public class EngineXNA
    {
        #region Events declaration

        /// <summary>
        /// Called once per frame from Process, inside the Page1 pass, before the Director draws its
        /// Page1 effects.
        /// </summary>
        public delegate void RenderDelegate();

        public delegate void RenderLayerDelegate(RenderLayer _layer);

        #endregion

        #region Properties

        public IGfxSys Gfx
        {
            get { return mGfxSys; }
        }

        public InputSys Input
        {
            get { return mInputSys; }
        }

        public InputManager InputMapper
        {
            get { return mInputMapper; }
        }

        public Director FxDirector
        {
            get { return mDirector; }
        }

        public SoundManager SoundMgr
        {
            get { return mSoundMgr; }
        }

        public GUIManager GuiMgr
        {
            get { return mGuiMgr; }
        }

        public bool IsFullScreen
        {
            get { return mFullScreen; }
        }

        #endregion

        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        /// <param name="_window">Dieses Hauptwindowhandle (main Window) wird von XNA und SDL verwendet.</param>
        /// <param name="_canvas">Dieses Hauptwindowhandle wird von XNA verwendet.</param>
        /// <param name="_fullScreen">Startet das Programm im Fenster- oder im Vollbildmodus.</param>
        public EngineXNA(Form _window, Control _canvas, bool _fullScreen)
        {
            mWindow = _window;
            // A null canvas falls back to the main window.
            mCanvas = _canvas != null ? _canvas : _window;

            mGfxSys = null;
            mRenderCallback = null;
            mInputSys = null;
            mInputMapper = null;

            mMinimized = false;
            mInitialized = false;

            mFullScreen = _fullScreen;
        }

        /// <summary>
        /// Initialiersierung der benötigten Bekomponenten. Callback-Routine muß vor Input 
        /// vorhanden sein, wegen ActiveChanged-Event!
        /// </summary>
        /// <param name="_renderCallback">Callback-Thread für die aufrufende Methode.</param>
        /// <param name="_defaultInputHandler">Handler wird aufgerufen, wenn durch das GUI das Event nicht behandelt wurde.</param>
        /// <param name="_previewHandler">Event, wird vor dem GUI durchlaufen, und ist Pegelabhängig.</param>
        /// <param name="_fullScreen">Fenster oder Vollbild?</param>
        /// <param name="_scale">Skaliert?</param>
        /// <returns>Bei Erfolg wird TRUE, bei Misserfolg FALSE zurückgeliefert.</returns>
        public bool Init(RenderDelegate _renderCallback, InputEvent _defaultInputHandler, PreviewEvent _previewHandler, bool _fullScreen, bool _scale)
        {
            // Repeated calls are no-ops and report success.
            if (mInitialized)
                return true;

            // Grafiksystem
            mGfxSys = new GfxSys(mWindow);
            mGfxSys.Init(AdvSysSettingData.Fullscreen, AdvSysSettingData.Scaling);
            mGfxSys.Init2DRendering();

            mRenderCallback = _renderCallback;

            // Eingabe, Library muss unbedingt nach dem Grafiksystem geladen werden!
            mInputSys = new InputSys();

            // Init Input System
            mInputMapper = new InputManager();

            // A false return leaves mInitialized unset, so HandleEvent and Process do nothing.
            // Components created up to here are still held, and Shutdown releases them.
            if (!mInputMapper.Init(_defaultInputHandler, _previewHandler))
                return false;

            // Director - nicht vorhandene Subklassenobjekte verwenden den MainDirector!
            mDirector = new Director();

            // GUI Manager
            mGuiMgr = new GUIManager();

            // Soundsystem
            mSoundMgr = new SoundManager();

            // Same as the input failure: graphics, input, Director and GUI already exist but the
            // engine stays uninitialized.
            if (!mSoundMgr.Init())
                return false;

            // Lautstärke setzen
            mSoundMgr.SetVolume(AdvSysSettingData.VolumeFloat);

            // Set only after every subsystem came up.
            mInitialized = true;
            return true;
        }

        /// <summary>
        /// Herrunterfahren, alle Komponenten müssen abgeschaltet werden(in umgekehrter Reihenfolge der Initialisierung).
        /// </summary>
        public void Shutdown()
        {
            // Cleared first so HandleEvent and Process stop using the subsystems while they are
            // torn down. The null checks let Shutdown run after a partial Init or twice in a row.
            mInitialized = false;

            // Director beenden
            if (mDirector != null)
                mDirector.Shutdown();

            mDirector = null;

            // GUI Manager
            if (mGuiMgr != null)
                mGuiMgr.Shutdown();

            mGuiMgr = null;

            // Input
            if (mInputMapper != null)
                mInputMapper.Shutdown();

            mInputMapper = null;
            mInputSys = null;  // wird durch InputMapper heruntergefahren

            // Sound
            if (mSoundMgr != null)
                mSoundMgr.Shutdown();

            mSoundMgr = null;

            // Grafik
            if (mGfxSys != null)
                mGfxSys.Shutdown();

            // Graphics goes last because the input library depends on it being loaded.
            mGfxSys = null;
        }

        /// <summary>
        /// Aktuelles Input-Event soll wiederholt werden.
        /// </summary>
        public void RepeatCurrentEvent()
        {
            // Only has an effect when set by a handler while HandleEvent is dispatching, because
            // HandleEvent resets the flag on entry.
            mRepeatCurrentEvent = true;
        }

        /// <summary>
        /// Weitergabe der Input-Events an die einzelnen Sub-Systeme.
        /// </summary>
        /// <param name="_event">Übergebenes Events.</param>
        /// <returns>Wenn das Event behandelt wurde, wird TRUE, wenn nicht FALSE geliefert.</returns>
        public bool HandleEvent(EventBase _event)
        {
            if (!mInitialized)
                return false;

            // Reset per event so a request from an earlier event cannot leak. If the GUI handles
            // the event but a handler asked for a repeat, the event also goes to the input mapper.
            // The caller gets true only when it was handled and no repeat was requested. A handled
            // preview ends dispatch regardless of the flag.
            mRepeatCurrentEvent = false;

            // Preview
            if (mInputMapper.PreviewEvent(_event))
                return true;

            // GUI-System
            if (mGuiMgr.HandleEvent(_event) && !mRepeatCurrentEvent)
                return true;

            // Input - Callback wird aufgerufen!
            return mInputMapper.HandleEvent(_event) && !mRepeatCurrentEvent;
        }

        /// <summary>
        /// Informationen an die Subsystem weitergeben.
        /// </summary>
        /// <param name="_deltaTime"></param>
        public void Process(double _deltaTime)
        {
            // Does nothing before Init or after Shutdown. Director, GUI and sound keep ticking
            // even while the window is minimized.
            if (!mInitialized)
                return;

            // FX-Director
            mDirector.Process((float)_deltaTime);

            // GUI
            mGuiMgr.Process(_deltaTime);

            // Sound
            mSoundMgr.Process();

            // Wurde das Fenster minimiert?
            if (mMinimized)
            {
                // While minimized, only the state is refreshed and the frame is skipped. After a
                // restore, drawing resumes on the following call, not this one.
                mMinimized = mWindow.WindowState == FormWindowState.Minimized;
                return;
            }

            // Also catches the frame in which the window has just been minimized.
            mMinimized = mWindow.WindowState == FormWindowState.Minimized;

            // Rendern
            if (!mMinimized)
            {
                // The screen is cleared and drawn only when BeginDraw succeeds; EndDraw runs
                // either way.
                if (mGfxSys.RealScreen.BeginDraw())
                {
                    mGfxSys.Clear();

                    // Page1 (background) must come before Page2 so the GUI and overlay effects end
                    // up on top.
                    Render(RenderLayer.Page1);
                    Render(RenderLayer.Page2);                    
                }
                mGfxSys.RealScreen.EndDraw();
            }
        }

        /// <summary>
        /// Alle Komponenten rendern.
        /// </summary>
        private void Render(RenderLayer _layer)
        {
            // Guards against running without a graphics system or render callback.
            if (mGfxSys == null || mRenderCallback == null)
                return;

            // Hintergrund zeichnen
            if (_layer == RenderLayer.Page1)
            {
                mRenderCallback();

                mDirector.Render(mGfxSys as IGfxSys, RenderLayer.Page1);
            }
            // Schichten übereinander
            else
            {
                // The GUI is drawn before the Page2 effects, so those effects appear above it.
                mGuiMgr.Render();

                mDirector.Render(mGfxSys as IGfxSys, RenderLayer.Page2);
            }
        }

        #region Fields

        /// <summary>
        /// Referenz auf das engene Fenster.
        /// </summary>
        private Form mWindow;

        /// <summary>
        /// Referenz auf den Canvas. Hier wird das D3D-Object zum Bitmaprendern angedockt.
        /// </summary>
        private Control mCanvas;

        /// <summary>
        /// Verweis auf das Grafiksystem.
        /// </summary>
        private GfxSys mGfxSys;

        /// <summary>
        /// Verweis auf den Callback-Thread (Render-Methode).
        /// </summary>
        private RenderDelegate mRenderCallback;

        /// <summary>
        /// Verweis auf die Eingabe.
        /// </summary>
        private InputSys mInputSys;

        /// <summary>
        /// Verweis auf den Input-Manager/Mapper.
        /// </summary>
        private InputManager mInputMapper;

        /// <summary>
        /// Verweis auf den letzten Thread (Entscheider).
        /// </summary>
        private Director mDirector;

        /// <summary>
        /// Verweis auf den Manager für die grafische Benutzeroberfläche.
        /// </summary>
        private GUIManager mGuiMgr;

        /// <summary>
        /// Verweis auf den Manager für die Soundverwaltung.
        /// </summary>
        private SoundManager mSoundMgr;

        /// <summary>
        /// Ist das Fenster aktuell minimiert?
        /// </summary>
        private bool mMinimized;

        /// <summary>
        /// Wurde das Engine gestartet?
        /// </summary>
        private bool mInitialized;

        /// <summary>
        /// Soll das aktuelle Event wiederholt werden?
        /// </summary>
        private bool mRepeatCurrentEvent;

        /// <summary>
        /// Fenstermodus an oder aus?
        /// </summary>
        private bool mFullScreen;

        #endregion
    }
}
