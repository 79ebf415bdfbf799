/*
 * A KampfElement that differs only in its Verteidigung element type, which it keeps through
 * copying and Clone.
 */
namespace ObneZa.midenor
{
    public class KampfElementVerteidigung : KampfElement
    {
        public KampfElementVerteidigung()
            : base()
        {
            mElementTypeValue = KampfManager.ElementType.Verteidigung;
        }

        public KampfElementVerteidigung(KampfElementVerteidigung _element)
            : base(_element)
        {
            // The base copy constructor does not copy the element type, so it has to be set here.
            mElementTypeValue = KampfManager.ElementType.Verteidigung;
        }

        public override KampfElement Clone()
        {
            return new KampfElementVerteidigung(this);
        }
    }
}
