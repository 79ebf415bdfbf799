using System;
using System.IO;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Microsoft.Xna.Framework.Graphics;

namespace TELNEREX.Core
{
    /// <summary>
    /// A static bitmap resource
    /// </summary>
    public class Bitmap2D : Phase.NET.GfxBase.IBitmap2D
    {
        #region Variables

        /// <summary>
        /// File name of the bitmap file
        /// </summary>
        private string mFileName;
        #endregion

        #region Properties

        /// <summary>
        /// The Texture2D object
        /// </summary>
        protected Texture2D mTexture = null;
        public Texture2D Texture { get
        {
            return mTexture;
        } }

        /// <summary>
        /// Needs a loaded texture, because mTexture stays null without a file name or after a
        /// failed first load.
        /// </summary>
        public virtual float Width
        {
            get
            {
                return mTexture.Width;
            }
            // Assigned values are ignored, and the size always comes from the texture.
            internal set
            {
                // Do nothing.
            }
        }

        public virtual float Height
        {
            get
            {
                return mTexture.Height;
            }
            internal set
            {
                // Do nothing.
            }
        }

        public Rectangle2D<float> Area
        {
            get { return new Rectangle2D<float>(0, 0, Width, Height); }
        }

        /// <summary>
        /// The current reset counter
        /// </summary>
        protected int mResetCounter = 0;
        /// <summary>
        /// Holds the GfxSys counter from the last Reset call.
        /// </summary>
        internal int ResetCounter { get { return mResetCounter; } }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        protected Bitmap2D()
        {
            // With no file name, Reset skips loading and the texture stays null.
            mFileName = null;
            mTexture = null;
        }

        /// <summary>
        /// Constructor. Loads a bitmap from a given filename
        /// </summary>
        public Bitmap2D(GfxSys _gfxsys, string _fileName)
        {
            mFileName = _fileName;
            Reset(_gfxsys);
        }

        internal virtual void Reset(GfxSys _gfxsys)
        {
            // Stored before loading, so the counter advances even when loading fails and the
            // texture stays as it was.
            mResetCounter = _gfxsys.ResetCounter;
            // Any load failure is logged and swallowed, and mTexture keeps its previous value.
            try
            {
                if (mFileName != null)
                {
                    if( String.IsNullOrEmpty( Path.GetExtension(mFileName)))
                    {
                        // No extension -> decode headerless jpeg
                        byte[] test = File.ReadAllBytes(mFileName);
                        // Byte index 1 is read and patched below, so at least two bytes are
                        // needed.
                        if (test == null || test.Length < 2)
                            throw new Exception("File to small or empty");
                        // Hack to skip jpeg header check
                        // http://forums.create.msdn.com/forums/t/68525.aspx
                        if (test[1] == 'p')
                            test[1] = (byte)'P';
                        if (test[1] == 0xD9)
                            test[1] = 0xD8;
                        // Decodes the patched copy in memory, so the file on disk is not changed.
                        System.IO.MemoryStream ms = new MemoryStream(test);
                        mTexture = Texture2D.FromFile(_gfxsys.Device, ms );
                    }
                    else
                        mTexture = Texture2D.FromFile(_gfxsys.Device, mFileName);
                }
            }
            catch (Exception e)
            {
                // Loading failed
                BLLog.DefaultLogsys.LogError("Error loading Bitmap resource <" + mFileName + ">: " + e.Message);
            }
        }

        #region IDrawable Members

        public void Dispose()
        {
            // Nothing to dispose, image resource is destroyed on reset.
        }

        #endregion
    }
}
