/*
 * An immutable rarity description that pairs a rarity tier with a percentage, a display text and
 * an HDR colour, all fixed when constructed and exposed through read-only properties.
 */
namespace ObneZa.libfunc
{
    public class Seltenheit
    {
        private Seltenheit.SeltenType mSeltenType;
        private double mRarePercentage;
        private string mSeltenText;
        private Phase.NET.Modules.ColorHDR mColor;

        public Seltenheit.SeltenType mSeltenTypeValue { get { return mSeltenType; } }
        public double RarePercentage { get { return mRarePercentage; } }
        public string SeltenText {get { return mSeltenText; } }
        public Phase.NET.Modules.ColorHDR Color {get { return mColor; } }


        /// <summary>
        /// Tiers are numbered 0 to 5 from Common upward, so a higher value means a rarer tier.
        /// </summary>
        public enum SeltenType
        {
            Common = 0,
            Uncommen = 1,
            Wanted = 2,
            Rare = 3,
            VeryRare = 4,
            Saga = 5
        }

        public Seltenheit( Seltenheit.SeltenType _seltentype, double _rarepercent, string _seltentext, Phase.NET.Modules.ColorHDR _color )
        {
            mSeltenType = _seltentype;
            mRarePercentage = _rarepercent;
            mSeltenText = _seltentext;
            mColor = _color;
        }
    }
}
