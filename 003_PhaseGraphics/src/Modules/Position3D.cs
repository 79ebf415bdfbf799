/*
 * Generic 3D point with value equality, hashing and an implicit narrowing to a 2D position.
 */
using System;
using System.Collections.Generic;

namespace Phase.NET.Modules {
	[Serializable]
	public struct Position3D<T> {
		public T X;
		public T Y;
		public T Z;

		public Position3D (T _value) {
			this.X = _value;
			this.Y = _value;
			this.Z = _value;
		}

		public Position3D (T _x, T _y, T _z) {
			this.X = _x;
			this.Y = _y;
			this.Z = _z;
		}

		public Position3D (Position3D<T> _other) {
			this.X = _other.X;
			this.Y = _other.Y;
			this.Z = _other.Z;
		}

		public Position3D (Position2D<T> _pos) {
			this.X = _pos.X;
			this.Y = _pos.Y;
			// Built from a 2D position, Z takes the default of T, e.g. 0 for float.
			this.Z = default (T);
		}

		/// <summary>
		/// The conversion drops Z, so two points that differ only in Z become equal 2D positions.
		/// </summary>
		public static implicit operator Position2D<T> (Position3D<T> _pos) {
			return new Position2D<T> (_pos.X, _pos.Y);
		}

		public static bool operator == (Position3D<T> _a, Position3D<T> _b) {
			EqualityComparer<T> cmp = EqualityComparer<T>.Default;
			return cmp.Equals (_a.X, _b.X) && cmp.Equals (_a.Y, _b.Y) && cmp.Equals (_a.Z, _b.Z);
		}

		public static bool operator != (Position3D<T> _a, Position3D<T> _b) {
			return !(_a == _b);
		}

		public override bool Equals (object obj) {
			return obj is Position3D<T> && this == (Position3D<T>)obj;
		}

		public override int GetHashCode () {
			EqualityComparer<T> cmp = EqualityComparer<T>.Default;
			// The Y and Z hashes are multiplied by 31 and 961 (31 × 31) before the XOR, so (1, 2,
			// 0) and (2, 1, 0) weight their components differently.
			return cmp.GetHashCode (this.X) ^ (cmp.GetHashCode (this.Y) * 31) ^ (cmp.GetHashCode (this.Z) * 961);
		}
	}
}
