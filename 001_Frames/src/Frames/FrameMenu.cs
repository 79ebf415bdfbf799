/*
 * Shows the main menu screen. Init builds the menu module in main-menu mode, queues the menu
 * music, loads the background and smoke bitmaps and adds nine smoke sprites to the shared object
 * manager. Each frame, Process restyles every object in that manager by its position in the list,
 * and Render draws the background stretched over the screen with the objects on top. Shutdown
 * clears all effects, GUI elements and objects, so a later Init starts from an empty manager.
 */
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace GameClient.Frames
{
    public class FrameMenu : ClientStateBase
    {
        #region --Members--
        private const string MAINMENU_NAME = "MainMenu";

        private IBitmap2D mBackGndGfx;
        private IBitmap2D mSmoke;

        private Modules.MainMenu mMainMenu;
        #endregion

        #region --Constructor--
        public FrameMenu(ClientStateManager _mgr)
            : base(_mgr)
        {
        }
        #endregion

        #region --Methods--
        public override void Init()
        {
            // The same module class is used in-game by FrameGame in IngameMenu mode; here it runs
            // in MainMenu mode.
            mMainMenu = new Modules.MainMenu(this.StateMgr);
            mMainMenu.Init(Modules.MainMenu.Mode.MainMenu);

            this.StateMgr.App.Engine.FxDirector.QueueEffect("Music_MainMenu");

            mBackGndGfx = this.StateMgr.App.BasicSystem.ResMan.GetBitmap2D("RES_MAINMENU_BACKGND");
            mSmoke = this.StateMgr.App.BasicSystem.ResMan.GetBitmap2D("RES_FX_SMOKE");

            ISpriteObject spritePtr;

            // Every sprite shares the smoke bitmap and differs only in position. Their order in
            // the manager decides the scale, spin and alpha that Process gives them.
            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(750.0f, 384.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(600.0f, 284.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(900.0f, 484.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(600.0f, 484.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(900.0f, 284.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(925.0f, 134.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            // This colour only lasts until the first Process call, which sets a new colour on
            // every object.
            spritePtr.Color = new ColorHDR(0.5f);
            spritePtr.Position = new Position2D<float>(800.0f, 64.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);
            
            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(600.0f, 250.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);

            spritePtr = GfxFactory.Instance.CreateSpriteObject();
            spritePtr.SetSprite(mSmoke);
            spritePtr.Position = new Position2D<float>(550.0f, 484.0f);
            this.StateMgr.App.BasicSystem.ObjMgr.Add(spritePtr);
        }

        public override void Shutdown()
        {
            if (mMainMenu != null)
                mMainMenu.Shutdown();
            mMainMenu = null;

            this.StateMgr.App.Engine.FxDirector.StopAndRemoveAllFx(ObneZa.FxSystem.DeletedOn.EffectRemoved);
            this.StateMgr.App.Engine.GuiMgr.Clear();
            // Removes the smoke sprites along with anything else in the shared object manager.
            this.StateMgr.App.BasicSystem.ObjMgr.Clear();
            if (mBackGndGfx != null)
                mBackGndGfx = null;

            if (mSmoke != null)
                mSmoke = null;
        }

        public override bool HandleEvent(EventBase _event)
        {
            // The cast relies on KeyUp events being KeyUpEvent instances; any other type would
            // throw InvalidCastException.
            if (_event.EventType == EventTypes.KeyUp)
            {
                KeyUpEvent kue = (KeyUpEvent)_event;

                switch (kue.KeyCode)
                {
                    // F1, F2 and F10 releases are reported as handled here without further action.
                    case KeyCodes.F1:
                        {
                            return true;
                        }

                    case KeyCodes.F2:
                        {
                            return true;
                        }

                    case KeyCodes.F10:
                        {
                            return true;
                        }
                }
            }

            return false;
        }

        public override void Process(double _frameTime)
        {
            // Applies to every object in the shared manager, not only the sprites added in Init.
            IObjectBase[] objs = StateMgr.App.BasicSystem.ObjMgr.AllObjects;

            float scale = 12.5f;
            float rotation = 0.15f;
            float alpha = 0.8f;

            foreach (IObjectBase obj in objs)
            {
                // Rotation grows each frame by frame time times that object's rate.
                obj.Rotation += (float)_frameTime * rotation;
                obj.Scale = scale;
                obj.Color = new ColorHDR(0.8f, 0.9f, 1.0f, alpha);
                
                // Per object, scale drops by 0.5 and alpha by 0.05, and the rate flips sign after
                // losing 0.01. Trace: 0.15, then -0.14, then back to 0.15. Scale and alpha run
                // from 12.5 and 0.8 down to 8.5 and 0.4 for the ninth sprite.
                scale -= 0.5f;
                rotation -= 0.01f;
                alpha -= 0.05f;
                rotation *= -1.0f;
            }
        }

        public override void Render()
        {
            // The background is stretched to the full screen area before the sprites are drawn
            // over it.
            Rectangle2D<float> rect = StateMgr.App.Engine.Gfx.Screen.Area;

            if (mBackGndGfx != null)
                StateMgr.App.Engine.Gfx.Screen.DrawSprite(mBackGndGfx, rect);

            this.StateMgr.App.BasicSystem.ObjMgr.Render();
        }

        public override void HandleInputEvent(ObneZa.Input.InputAction _action, ObneZa.Input.InputSubAction _subaction, EventBase _event)
        {
            switch (_action)
            {
            }
        }

        #endregion
    }
}
