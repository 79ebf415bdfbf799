/*
 * Maps an integer step onto a minimum-to-maximum quality span by linear interpolation.
 */
namespace ObneZa.libfunc
{
	public class QualityRange
	{
		private double		mQualityMin;
		private double		mQualityMax;

		public double		QualityMin
		{
			get { return mQualityMin; }
		}

		public double		QualityMax
		{
			get { return mQualityMax; }
		}

		public QualityRange()
		{
			mQualityMin = 0.0f;
			mQualityMax = 0.0f;
		}

		public QualityRange(double _minvalue, double _maxvalue)
		{
			mQualityMin = _minvalue;
			mQualityMax = _maxvalue;
		}

		/// <summary>
		/// Example: minimum 1, maximum 2, maxrange 4 and value 2 give a step of 0.25 and a result
		/// of 1.5. Returns 0 when maxrange is below 1 or value lies outside 0 to maxrange.
		/// </summary>
		public double GetQualityValue(int _maxrange, int _value)
		{
			if (_maxrange < 1)
			{
				return 0.0f;
			}
			if (_value < 0 || _value > _maxrange)
			{
				return 0.0f;
			}

			double step = (mQualityMax - mQualityMin) / _maxrange;
			return mQualityMin + (step * _value);
		}
	}
}
