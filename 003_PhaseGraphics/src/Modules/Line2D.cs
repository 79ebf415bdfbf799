/*
 * Line segment as two end points; Start and End are rebuilt from X1..Y2 on each read and cannot be
 * set.
 */
namespace Phase.NET.Modules {
	public struct Line2D<T> {
		public T X1;
		public T Y1;
		public T X2;
		public T Y2;

		public Line2D (T _x1, T _y1, T _x2, T _y2) {
			this.X1 = _x1;
			this.Y1 = _y1;
			this.X2 = _x2;
			this.Y2 = _y2;
		}

		public Position2D<T> Start {
			get { return new Position2D<T> (this.X1, this.Y1); }
		}

		public Position2D<T> End {
			get { return new Position2D<T> (this.X2, this.Y2); }
		}
	}
}
