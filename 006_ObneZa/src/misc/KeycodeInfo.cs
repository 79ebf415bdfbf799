using ObneZa.AdvSys;

namespace ObneZa.misc
{
    /// <summary>
    /// Keycode data for an object. All values stay at their defaults ("not-set", Invalid) here,
    /// since no setter or other constructor is given.
    /// </summary>
    public class KeycodeInfo
    {
        public enum KeycodeType
        {
            Monster,
            Item,
            Quest,
        }

        private string mKeycodeText;    // original Keycodetext for detection and modification
        private string mGameTypeToken;  // this objects gametype, monster1, item3 etc.
        private AdvObjectManager.AdvObjectType mOriginalGameType;   // typeenum of this gameobject. monster, item etc.

        public string KeycodeText { get { return mKeycodeText; } }
        public string GameTypeToken { get { return mGameTypeToken; } }
        public AdvObjectManager.AdvObjectType OriginalGameType { get { return mOriginalGameType; } }

        public KeycodeInfo()
        {
            mKeycodeText = "not-set";
            mGameTypeToken = "not-set";
            mOriginalGameType = AdvObjectManager.AdvObjectType.Invalid;
        }
    }   // class KeyCodeInfo
}   // namespace ObneZa.misc
