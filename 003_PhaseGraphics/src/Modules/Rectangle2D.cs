/*
 * Axis-aligned rectangle stored as corner X, Y plus Width and Height; Position and Size read and
 * write those fields as Position2D values.
 */
using System;

namespace Phase.NET.Modules {
	[Serializable]
	public struct Rectangle2D<T> {
		public T X;
		public T Y;
		public T Width;
		public T Height;

		public Rectangle2D (T _x, T _y, T _width, T _height) {
			this.X = _x;
			this.Y = _y;
			this.Width = _width;
			this.Height = _height;
		}

		public Rectangle2D (Position2D<T> _pos, Position2D<T> _size) {
			this.X = _pos.X;
			this.Y = _pos.Y;
			this.Width = _size.X;
			this.Height = _size.Y;
		}

		public Rectangle2D (Rectangle2D<T> _other) {
			this.X = _other.X;
			this.Y = _other.Y;
			this.Width = _other.Width;
			this.Height = _other.Height;
		}

		public Position2D<T> Position {
			get { return new Position2D<T> (this.X, this.Y); }
			set {
				this.X = value.X;
				this.Y = value.Y;
			}
		}

		/// <summary>
		/// Size packs Width into X and Height into Y of a Position2D, as the second constructor
		/// expects.
		/// </summary>
		public Position2D<T> Size {
			get { return new Position2D<T> (this.Width, this.Height); }
			set {
				this.Width = value.X;
				this.Height = value.Y;
			}
		}
	}
}
