/*
 * Keeps one integer resistance for each attack dimension in a five-entry table indexed by the
 * AttackDimensionType's integer value. Add and Sub raise a negative result to zero, but Set stores
 * any value as given. CopyMe builds an independent copy of the table.
 */
namespace ObneZa.midenor
{
    public class ResistDimension
    {
        /// <summary>
        /// Fixed at five slots, so dimension values must cast to 0 through 4.
        /// </summary>
        public int[] mResistTable;

        public ResistDimension()
        {
            mResistTable = new int[5];
            ClearTable();
        }

        /// <summary>
        /// Copies the first five values into a new array, so changes to the copy never reach the
        /// source.
        /// </summary>
        public ResistDimension(ResistDimension _obj)
        {
            mResistTable = new int[5];
            for (int i = 0; i < 5; i++)
            {
                mResistTable[i] = _obj.mResistTable[i];
            }
        }

        public virtual ResistDimension CopyMe()
        {
            return new ResistDimension(this);
        }

        public void ClearTable()
        {
            for (int i=0;i<5;i++) {
                mResistTable[i] = 0;
            }
        }

        public int GetResistance(AttackDimensionType _atkdimension)
        {
            return mResistTable[(int)_atkdimension];
        }

        public void ClearResistance(AttackDimensionType _atkdimension)
        {
            mResistTable[(int)_atkdimension] = 0;
        }

        public void CheckAndCorrectOverUnderflow(AttackDimensionType _atkdimension)
        {
            // Only negatives are corrected: they are raised to zero, and there is no upper limit.
            if (mResistTable[(int)_atkdimension] < 0)
            {
                mResistTable[(int)_atkdimension] = 0;
            }
        }

        public void SetResistance(AttackDimensionType _atkdimension, int _resistvalue)
        {
            mResistTable[(int)_atkdimension] = _resistvalue;
        }

        public void AddResistance(AttackDimensionType _atkdimension, int _resistvalue)
        {
            mResistTable[(int)_atkdimension] += _resistvalue;
            CheckAndCorrectOverUnderflow(_atkdimension);
        }

        public void SubResistance(AttackDimensionType _atkdimension, int _resistvalue)
        {
            // Example: 3 minus 5 gives -2, which the check then sets to 0.
            mResistTable[(int)_atkdimension] -= _resistvalue;
            CheckAndCorrectOverUnderflow(_atkdimension);
        }
    }
}
