using System.Collections.Generic;
using System.Xml;
using ObneZa.libfunc;

namespace ObneZa.misc
{
    /// <summary>
    /// The data of a level read from its XML file: the characters the player may play and the default one.
    /// Read from: &lt;Characters default="index"&gt;&lt;Character token="..."/&gt;...&lt;/Characters&gt;
    /// </summary>
    public class AdvLevelObject : LevelObject
    {
        private List<string> mCharacterTokens;
        private int mCharacterDefault;

        /// <summary>
        /// index of the character played when none is chosen
        /// </summary>
        public int CharacterDefault { get { return mCharacterDefault; } }

        public AdvLevelObject()
        {
            mCharacterTokens = new List<string>();
            mCharacterDefault = 0;
        }

        /// <summary>
        /// returns the type token of the character with the index, "not-set" if the level has no such character
        /// </summary>
        public string GetCharacterToken(int _index)
        {
            if (_index < 0 || _index >= mCharacterTokens.Count)
                return "not-set";
            return mCharacterTokens[_index];
        }

        public override void XML_ReadData(XmlNode _node)
        {
            base.XML_ReadData(_node);

            // Reset before reading so a reused object keeps nothing from an earlier file. Without
            // a Characters node the list stays empty and the default stays 0.
            mCharacterTokens.Clear();
            mCharacterDefault = 0;

            XmlNode characters = _node.SelectSingleNode("Characters");
            if (characters == null)
                return;

            XmlAttribute defaultattr = characters.Attributes["default"];
            if (defaultattr != null)
                mCharacterDefault = int.Parse(defaultattr.Value);

            foreach (XmlNode character in characters.SelectNodes("Character"))
                mCharacterTokens.Add(character.Attributes["token"].Value);
        }
    }
}
