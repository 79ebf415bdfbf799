/*
 * An abstract factory whose derived classes create the bitmap fonts, object managers, sprites and
 * text objects for one graphics system.
 */
namespace Phase.NET.GfxBase
{
    public abstract class GfxFactory
    {
        /// <summary>
        /// Instance returns whatever a derived class stores here, and it stays null until one does.
        /// </summary>
        protected static GfxFactory mInstance;

        public static GfxFactory Instance
        {
            get
            {
                return mInstance;
            }
        }

        static GfxFactory()
        {
        }

        protected GfxFactory()
        {
            
        }

        #region Factory methods

        public abstract IBitmapFont CreateBitmapFont(IGfxSys _gfxsys);

        public abstract IObjectMgr CreateObjectMgr(IGfxSys _gfxsys);

        public abstract ISpriteObject CreateSpriteObject();

        public abstract ITextObject CreateTextObject();

        #endregion
    }
}
