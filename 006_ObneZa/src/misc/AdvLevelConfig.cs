/*
 * Holds a level's character type token, which is "not-set" until assigned.
 */
using ObneZa.libfunc;

namespace ObneZa.misc
{
    public class AdvLevelConfig
    {
        private string mCharacterTypeToken;
        public string CharacterTypeToken { get { return mCharacterTypeToken; } set { mCharacterTypeToken = value; } }

        public AdvLevelConfig()
        {
            mCharacterTypeToken = "not-set";
        }
    }   // class AdvLevelConfig
}
