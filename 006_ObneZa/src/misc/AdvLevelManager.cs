using System.Xml;
using ObneZa.libfunc;

namespace ObneZa.misc
{
    /// <summary>
    /// Loads the level objects and holds the actual level with its configuration
    /// </summary>
    public class AdvLevelManager
    {
        private AdvLevelObject mActualLevelObject;
        private AdvLevelConfig mLevelConfig;

        public AdvLevelObject ActualLevelObject { get { return mActualLevelObject; } }
        public AdvLevelConfig LevelConfig { get { return mLevelConfig; } }

        public AdvLevelManager()
        {
            mActualLevelObject = null;
            mLevelConfig = null;
        }

        public void Startup()
        {
            mActualLevelObject = null;
            mLevelConfig = new AdvLevelConfig();
        }

        /// <summary>
        /// Reads a level object from the root node of an XML file
        /// </summary>
        public AdvLevelObject LoadLevelObject(string _filename)
        {
            XmlDocument doc = new XmlDocument();
            // Throws on a missing file or malformed XML; nothing is caught here.
            doc.Load(_filename);

            AdvLevelObject level = new AdvLevelObject();
            // The level data is read from the root element of the file.
            level.XML_ReadData(doc.DocumentElement);
            return level;
        }

        /// <summary>
        /// Makes a level the actual one; the level configuration starts anew for it
        /// </summary>
        public void SetActualLevel(AdvLevelObject _level)
        {
            mActualLevelObject = _level;
            // The configuration of the previous level is dropped. Startup does the same with no
            // level set.
            mLevelConfig = new AdvLevelConfig();
        }
    }
}
