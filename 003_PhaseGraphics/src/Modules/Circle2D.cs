/*
 * Plain value holding a circle as centre X, Y and radius of any type; it does no geometry of its
 * own.
 */
namespace Phase.NET.Modules {
	public struct Circle2D<T> {
		public T X;
		public T Y;
		public T Radius;

		public Circle2D (T _x, T _y, T _radius) {
			this.X = _x;
			this.Y = _y;
			this.Radius = _radius;
		}

		public Circle2D (Position2D<T> _center, T _radius) {
			this.X = _center.X;
			this.Y = _center.Y;
			this.Radius = _radius;
		}
	}
}
