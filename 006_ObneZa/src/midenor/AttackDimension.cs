/*
 * Holds a 5×5 integer table indexed by attacker and defender dimension type. StartUp fills every
 * cell, GetDimension reads one, and ShutDown discards the table. GetDimension works only between
 * StartUp and ShutDown, because the array is null before and after.
 */
namespace ObneZa.midenor
{
    public class AttackDimension
    {
        protected const int mRasterSize = 2;
        /// <summary>
        /// The first index is the attacker and the second is the defender; the array is null until
        /// StartUp and again after ShutDown.
        /// </summary>
        protected int[,] mDimensionRaster;

        public AttackDimension()
        {
            mDimensionRaster = null;
        }

        public void StartUp()
        {
            // Each enum value cast below must lie in 0 to 4, or the assignment throws
            // IndexOutOfRangeException.
            mDimensionRaster = new int[5, 5];
            
            // Every cell in the DimOff row and DimOff column is 100, as is each diagonal cell
            // where attacker and defender match.
            mDimensionRaster[(int)AttackDimensionType.DimOff, (int)AttackDimensionType.DimOff] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimOff, (int)AttackDimensionType.DimMP] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimOff, (int)AttackDimensionType.DimMeta] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimOff, (int)AttackDimensionType.DimQuant] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimOff, (int)AttackDimensionType.DimStruct] = 100;

            mDimensionRaster[(int)AttackDimensionType.DimMP, (int)AttackDimensionType.DimOff] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimMP, (int)AttackDimensionType.DimMP] = 100;
            // The table is not symmetric: MP attacking Meta gives 40, while Meta attacking MP
            // gives 30.
            mDimensionRaster[(int)AttackDimensionType.DimMP, (int)AttackDimensionType.DimMeta] = 40;
            mDimensionRaster[(int)AttackDimensionType.DimMP, (int)AttackDimensionType.DimQuant] = 20;
            mDimensionRaster[(int)AttackDimensionType.DimMP, (int)AttackDimensionType.DimStruct] = 30;

            mDimensionRaster[(int)AttackDimensionType.DimMeta, (int)AttackDimensionType.DimOff] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimMeta, (int)AttackDimensionType.DimMP] = 30;
            mDimensionRaster[(int)AttackDimensionType.DimMeta, (int)AttackDimensionType.DimMeta] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimMeta, (int)AttackDimensionType.DimQuant] = 70;
            mDimensionRaster[(int)AttackDimensionType.DimMeta, (int)AttackDimensionType.DimStruct] = 80;

            mDimensionRaster[(int)AttackDimensionType.DimQuant, (int)AttackDimensionType.DimOff] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimQuant, (int)AttackDimensionType.DimMP] = 90;
            mDimensionRaster[(int)AttackDimensionType.DimQuant, (int)AttackDimensionType.DimMeta] = 80;
            mDimensionRaster[(int)AttackDimensionType.DimQuant, (int)AttackDimensionType.DimQuant] = 100;
            // Quant attacking Struct gives 30, while Struct attacking Quant gives 80.
            mDimensionRaster[(int)AttackDimensionType.DimQuant, (int)AttackDimensionType.DimStruct] = 30;
            
            mDimensionRaster[(int)AttackDimensionType.DimStruct, (int)AttackDimensionType.DimOff] = 100;
            mDimensionRaster[(int)AttackDimensionType.DimStruct, (int)AttackDimensionType.DimMP] = 70;
            mDimensionRaster[(int)AttackDimensionType.DimStruct, (int)AttackDimensionType.DimMeta] = 30;
            mDimensionRaster[(int)AttackDimensionType.DimStruct, (int)AttackDimensionType.DimQuant] = 80;
            mDimensionRaster[(int)AttackDimensionType.DimStruct, (int)AttackDimensionType.DimStruct] = 100;
        }

        public void ShutDown()
        {
            // After this, GetDimension cannot be used until StartUp runs again.
            mDimensionRaster = null;
        }

        public int GetDimension(AttackDimensionType _attacker, AttackDimensionType _defender)
        {
            // Example: GetDimension(DimQuant, DimStruct) returns 30, and GetDimension(DimStruct,
            // DimMP) returns 70.
            return mDimensionRaster[(int)_attacker, (int)_defender];
        }

    } // class
} // namespace
