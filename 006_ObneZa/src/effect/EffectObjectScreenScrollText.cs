/*
 * Holds an effect object tagged as ScreenScrollText together with its text. Execute does nothing
 * in this class, and derived classes can override it.
 */
namespace ObneZa.effect
{
    public class EffectObjectScreenScrollText
    {
        protected EffectManager.EffectType mObjectType;
        private string mText;

        public EffectManager.EffectType ObjectType { get { return mObjectType; } }

        public EffectObjectScreenScrollText(string _txt)
        {
            mObjectType = EffectManager.EffectType.ScreenScrollText;
            mText = _txt;
        }

        public virtual void Execute()
        {
        }
    }
}
