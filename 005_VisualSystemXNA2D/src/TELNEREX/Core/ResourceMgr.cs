using System.Collections.Generic;
using System.IO;

namespace TELNEREX.Core
{
    /// <summary>
    /// Loads graphics, fonts and scripts on first request and keeps them for the manager's
    /// lifetime; nothing is ever removed. Keys are the file names exactly as passed, so two
    /// spellings of one file load it twice.
    /// </summary>
    public class ResourceMgr
    {
        public ResourceMgr(GfxSys _gfxsys, string _resourceDir)
        {
            this.mGfxSys = _gfxsys;
            this.mResourceDir = _resourceDir;

            // Subfolder names are relative to the resource directory.
            this.mGraphicsDir = "gfx";
            this.mFontsDir = "font";
            this.mScriptsDir = "script";

            this.mGraphics = new Dictionary<string, Bitmap2D>();
            this.mFonts = new Dictionary<string, BitmapFont>();
            this.mScripts = new Dictionary<string, string>();
        }

        #region Inquire

        public Bitmap2D GetGraphics(string _fileName)
        {
            // Grafikressource noch nicht geladen
            if (!mGraphics.ContainsKey(_fileName))
            {
                Bitmap2D newBit = new Bitmap2D(mGfxSys, BuildPathFileName(mGraphicsDir, _fileName));

                // Cached only after the load succeeded; if the constructor throws, the next call
                // tries again.
                mGraphics.Add(_fileName, newBit);
            }

            return mGraphics[_fileName];
        }

        /// <summary>
        /// Halten des Fonts im Speicher.
        /// </summary>
        /// <param name="_fileName">XML-Definition einer Schrift.</param>
        /// <returns>geladene Schrift</returns>
        public BitmapFont GetFont(string _fileName)
        {

            // Schrift noch nicht geladen
            if (!mFonts.ContainsKey(_fileName))
            {
                // The XML definition is read first. Its bitmaps are then loaded from the font
                // folder itself: the empty file name yields that folder path with a trailing
                // separator.
                BitmapFont newFont = new BitmapFont(mGfxSys);

                // XML einlesen
                newFont.LoadFont(BuildPathFileName(mFontsDir, _fileName));

                // Bitmaps laden
                newFont.LoadBitmaps(BuildPathFileName(mFontsDir, ""));

                // Added only after both loads have completed.
                mFonts.Add(_fileName, newFont);
            }

            return mFonts[_fileName];
        }

        public string GetScript(string _fileName)
        {
            if (!mScripts.ContainsKey(_fileName))
            {
                string scriptstr = string.Empty;

                // Throws if the file is missing; nothing is cached in that case.
                StreamReader sr = File.OpenText(BuildPathFileName(mScriptsDir, _fileName));

                scriptstr = sr.ReadToEnd();

                sr.Close();

                mScripts.Add(_fileName, scriptstr);
            }

            return mScripts[_fileName];
        }

        #endregion

        private string BuildPathFileName(string _subDir, string _fileName)
        {
            // Example: resource dir "res", subdir "gfx", file "a.png" gives "res\gfx\a.png" on
            // Windows.
            return mResourceDir + Path.DirectorySeparatorChar + _subDir + Path.DirectorySeparatorChar + _fileName;
        }

        #region Fields

        /// <summary>
        /// GraphicSystem, needed for some resource handling.
        /// </summary>
        private GfxSys mGfxSys;

        /// <summary>
        /// Ordner im aktuellen Dictionary, wo alle Resourcen abgelegt sind.
        /// </summary>
        private string mResourceDir;

        /// <summary>
        /// Unterordner für die einzelnen Ressourcenarten. Grafiken etc.
        /// </summary>
        private string mGraphicsDir;

        /// <summary>
        /// Dient dem Resourcemanager für die interne Vefügbarkeit der Elemente.
        /// </summary>
        private Dictionary<string, Bitmap2D> mGraphics;

        /// <summary>
        /// Geladene Schriftarten.
        /// </summary>
        private Dictionary<string, BitmapFont> mFonts;

        /// <summary>
        /// Geladene Dialoge.
        /// </summary>
        private Dictionary<string, string> mScripts;

        /// <summary>
        /// Unterordner für Schriftarten.
        /// </summary>
        private string mFontsDir;

        /// <summary>
        /// Unterordner für Dialoge.
        /// </summary>
        private string mScriptsDir;

        #endregion
    }
}
