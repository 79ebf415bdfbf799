/*
 * Value with a lower and an upper bound that clamps only when read, using the default comparer of
 * T, so T must be comparable.
 */
using System;
using System.Collections.Generic;

namespace Phase.NET.Modules {
	[Serializable]
	public struct ClampedValue<T> {
		private T mValue;
		private T mMin;
		private T mMax;

		public ClampedValue (T _value, T _min, T _max) {
			this.mValue = _value;
			this.mMin = _min;
			this.mMax = _max;
		}

		public T Min {
			get { return this.mMin; }
			set { this.mMin = value; }
		}

		public T Max {
			get { return this.mMax; }
			set { this.mMax = value; }
		}

		// stored unclamped and clamped on read, so Min/Max may be set after Value (see Experience)
		public T Value {
			get { return Clamp (this.mValue, this.mMin, this.mMax); }
			set { this.mValue = value; }
		}

		public void ClampIntoRange () {
			this.mValue = this.Value;
		}

		/// <summary>
		/// Max is checked before Min, so if Min is above Max the result is Min: Clamp(5, 8, 3)
		/// first gives 3, then 8.
		/// </summary>
		public static T Clamp (T _value, T _min, T _max) {
			Comparer<T> cmp = Comparer<T>.Default;
			if (cmp.Compare (_value, _max) > 0) {
				_value = _max;
			}
			if (cmp.Compare (_value, _min) < 0) {
				_value = _min;
			}
			return _value;
		}
	}
}
