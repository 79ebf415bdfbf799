/*
 * Generic mutable point struct with value equality. The == operator compares both coordinates with
 * the default equality comparer, and Equals defers to it.
 */
using System.Collections.Generic;

namespace Phase.NET.Modules {
	[System.Serializable]
	public struct Position2D<T> {
		public T X;
		public T Y;

		public Position2D (T _x, T _y) {
			this.X = _x;
			this.Y = _y;
		}

		public Position2D (Position2D<T> _other) {
			this.X = _other.X;
			this.Y = _other.Y;
		}

		public static bool operator == (Position2D<T> _a, Position2D<T> _b) {
			return EqualityComparer<T>.Default.Equals (_a.X, _b.X) && EqualityComparer<T>.Default.Equals (_a.Y, _b.Y);
		}

		public static bool operator != (Position2D<T> _a, Position2D<T> _b) {
			return !(_a == _b);
		}

		public override bool Equals (object obj) {
			return obj is Position2D<T> && this == (Position2D<T>)obj;
		}

		public override int GetHashCode () {
			// Y's hash is multiplied by 31 before the XOR, so (a,b) and (b,a) usually differ.
			// Equal points still hash alike.
			return EqualityComparer<T>.Default.GetHashCode (this.X) ^ (EqualityComparer<T>.Default.GetHashCode (this.Y) * 31);
		}

		public override string ToString () {
			// Gives "3,4" for X = 3, Y = 4.
			return this.X + "," + this.Y;
		}
	}
}
