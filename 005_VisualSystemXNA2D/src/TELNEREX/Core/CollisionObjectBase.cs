/*
 * Provides collision shapes (rectangle, point, circle and line) that attach to an ObjectBase and
 * store their geometry relative to the owner's absolute area. Each Absolute* property adds the
 * owner's X and Y to that geometry, or returns it unchanged when the owner is null. Collides on
 * each shape switches on the other shape's runtime type and either runs its own internal overload
 * or hands over to the other shape's overload, so each pair's maths lives in one place. Pairs with
 * no matching branch return false. Temporary shapes built with a null owner serve as world-space
 * helpers inside the tests.
 */
using System;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
	public abstract class CollisionObjectBase
	{
		private ObjectBase mObject;
		
		protected ObjectBase Object	{ get { return mObject; } }
		
		/// <summary>
		/// An owner-less shape gets an empty rectangle as its box.
		/// </summary>
		private Rectangle2D<float> BoundingBox
		{
			get
			{
				if (mObject == null)
				{
					return new Rectangle2D<float>();
				}
				return mObject.AbsoluteArea;
			}
		}
		
		public CollisionObjectBase(ObjectBase _obj)
		{
			mObject = _obj;
		}
		
		public virtual void ResetDefault()
		{
			// nothing
		}
		
		public virtual void Draw(GfxSys _gfx)
		{
			// nothing
		}
		
		/// <summary>
		/// Separating-axis test on two axis-aligned boxes: any one of the four checks proving one
		/// box lies wholly to one side ends the test. Because the checks use &gt;=, boxes that only
		/// share an edge do not collide; r1 at X=0 with Width=10 and r2 at X=10 give 10 &gt;= 10
		/// and return false.
		/// </summary>
		public virtual bool Collides(CollisionObjectBase _collobj)
		{
			Rectangle2D<float> r1 = this.BoundingBox;
			Rectangle2D<float> r2 = _collobj.BoundingBox;
			// Check if boundingbox a and b are not colliding -> narrow-phase check not needed
			if (r1.X >= r2.X + r2.Width)
				return false;
			if (r2.X >= r1.X + r1.Width)
				return false;
			if (r1.Y >= r2.Y + r2.Height)
				return false;
			if (r2.Y >= r1.Y + r1.Height)
				return false;
			return true;
		}
	}
	
	public class RectangleCollision : CollisionObjectBase
	{
		private Rectangle2D<float> mArea;
	
		public Rectangle2D<float> Area
		{
			get { return mArea; }
			set { mArea = value; }
		}
	
		/// <summary>
		/// Keeps the area's own size and shifts only its position by the owner's top-left corner.
		/// </summary>
		public Rectangle2D<float> AbsoluteArea
		{
			get
			{
				if (Object != null)
				{
					Rectangle2D<float> objArea = Object.AbsoluteArea;
					return new Rectangle2D<float>(objArea.X + mArea.X, objArea.Y + mArea.Y,
					                              mArea.Width, mArea.Height);
				}
				return mArea;
			}
		}
		
		public RectangleCollision(ObjectBase _obj) : base(_obj)
		{
			ResetDefault();
		}
		
		/// <summary>
		/// Covers the owner's full size at offset zero, so the area starts at the owner's top-left
		/// corner; without an owner the area is empty.
		/// </summary>
		public override void ResetDefault()
		{
			if (Object != null)
			{
				mArea = new Rectangle2D<float>(new Position2D<float>(), Object.Size);
			}
			else
			{
				mArea = new Rectangle2D<float>();
			}
		}
		
		public override void Draw(GfxSys _gfx)
		{
			_gfx.DrawRectangle(AbsoluteArea, ColorHDR.White);
		}
		
		/// <summary>
		/// Point, circle and line pairs are delegated to the other shape's RectangleCollision
		/// overload.
		/// </summary>
		public override bool Collides(CollisionObjectBase _collobj)
		{
			RectangleCollision rect = _collobj as RectangleCollision;
			if (rect != null)
			{
				return Collides(rect);
			}
			PointCollision pt = _collobj as PointCollision;
			if (pt != null)
			{
				return pt.Collides(this);
			}
			CircleCollision c = _collobj as CircleCollision;
			if (c != null)
			{
				return c.Collides(this);
			}
			LineCollision l = _collobj as LineCollision;
			if (l != null)
			{
				return l.Collides(this);
			}
			return false;
		}
		
		/// <summary>
		/// Same edge-exclusive box test as the base class, but on the collision areas instead of
		/// the owners' full areas, so a shrunken Area changes the result.
		/// </summary>
		internal bool Collides(RectangleCollision _collobj)
		{
			Rectangle2D<float> r1 = this.AbsoluteArea;
			Rectangle2D<float> r2 = _collobj.AbsoluteArea;
			// Check if boundingbox a and b are not colliding -> narrow-phase check not needed
			if (r1.X >= r2.X + r2.Width)
				return false;
			if (r2.X >= r1.X + r1.Width)
				return false;
			if (r1.Y >= r2.Y + r2.Height)
				return false;
			if (r2.Y >= r1.Y + r1.Height)
				return false;
			return true;
		}		
	}

	public class PointCollision : CollisionObjectBase
	{
		private Position2D<float> mPosition;
	
		public Position2D<float> Position
		{
			get { return mPosition; }
			set { mPosition = value; }
		}
	
		public Position2D<float> AbsolutePosition
		{
			get
			{
				if (Object != null)
				{
					Rectangle2D<float> objArea = Object.AbsoluteArea;
					return new Position2D<float>(objArea.X + mPosition.X, objArea.Y + mPosition.Y);
				}
				return mPosition;
			}
		}
		
		public PointCollision(ObjectBase _obj) : base(_obj)
		{
			ResetDefault();
		}
		
		/// <summary>
		/// Places the point at the middle of the owner's size, relative to its top-left corner.
		/// </summary>
		public override void ResetDefault()
		{
			if (Object != null)
			{
				mPosition = new Position2D<float>(Object.Width / 2, Object.Height / 2);
			}
			else
			{
				mPosition = new Position2D<float>();
			}
		}
		
		public override void Draw(GfxSys _gfx)
		{
			Position2D<float> pos = AbsolutePosition;
			// Draws a 3 by 3 filled square centred on the point, starting one unit up and left of
			// it.
			Rectangle2D<float> r = new Rectangle2D<float>(pos.X - 1, AbsolutePosition.Y - 1, 3, 3);
			_gfx.DrawFilledRectangle(r, ColorHDR.White);
		}
		
		/// <summary>
		/// Only rectangles and circles are handled here; any other shape, lines included, yields
		/// false.
		/// </summary>
		public override bool Collides(CollisionObjectBase _collobj)
		{
			RectangleCollision rect = _collobj as RectangleCollision;
			if (rect != null)
			{
				return Collides(rect);
			}
			CircleCollision c = _collobj as CircleCollision;
			if (c != null)
			{
				return Collides(c);
			}
			return false;
		}
		
		/// <summary>
		/// Half-open containment: the left and top edges count as inside, the right and bottom
		/// edges do not. For a rectangle at X=0 with Width=10, X=0 is inside and X=10 is outside.
		/// </summary>
		internal bool Collides(RectangleCollision _collobj)
		{
			Position2D<float> pos = AbsolutePosition;
			Rectangle2D<float> r = _collobj.AbsoluteArea;
			
			// Check if boundingbox a and b are not colliding -> narrow-phase check not needed
			if (pos.X >= r.X + r.Width)
				return false;
			if (r.X > pos.X)
				return false;
			if (pos.Y >= r.Y + r.Height)
				return false;
			if (r.Y > pos.Y)
				return false;
			return true;			
		}
		
		/// <summary>
		/// Compares squared distances to avoid a square root. The test is strict, so a point
		/// exactly on the circle does not collide: centre (0,0), radius 5 and point (3,4) give 25
		/// &lt; 25, which is false.
		/// </summary>
		internal bool Collides(CircleCollision _collobj)
		{
			Position2D<float> pos = AbsolutePosition;
			Circle2D<float> r = _collobj.AbsoluteRange;
			
			Position2D<float> diff = new Position2D<float>(pos.X - r.X, pos.Y - r.Y);
			float sqrDist = diff.X*diff.X + diff.Y*diff.Y;
			if (sqrDist < r.Radius*r.Radius)
			{
				return true;	
			}
			
			return false;
		}
	}
	
	public class CircleCollision : CollisionObjectBase
	{
		private Circle2D<float> mRange;
	
		public Circle2D<float> Range
		{
			get { return mRange; }
			set { mRange = value; }
		}
	
		public Circle2D<float> AbsoluteRange
		{
			get
			{
				if (Object != null)
				{
					Rectangle2D<float> objArea = Object.AbsoluteArea;
					return new Circle2D<float>(objArea.X + mRange.X, objArea.Y + mRange.Y,
					                              mRange.Radius);
				}
				return mRange;
			}
		}
		
		public CircleCollision(ObjectBase _obj) : base(_obj)
		{
			ResetDefault();
		}
		
		/// <summary>
		/// Centres the circle on the owner's middle and uses the larger half-extent as radius, so
		/// the circle reaches the longer sides; a 40 by 20 owner gives centre (20,10) and radius
		/// 20. Only width and height are used here because AbsoluteRange adds the position.
		/// </summary>
		public override void ResetDefault()
		{
			if (Object != null)
			{
				Rectangle2D<float> res = Object.AbsoluteArea;
				Position2D<float> center = new Position2D<float>(res.Width / 2, res.Height / 2);
				mRange = new Circle2D<float>(center, Math.Max(center.X, center.Y));
			}
			else
			{
				mRange = new Circle2D<float>();
			}
		}
		
		public override void Draw(GfxSys _gfx)
		{
			_gfx.DrawCircle(AbsoluteRange, ColorHDR.White);
		}
		
		public override bool Collides(CollisionObjectBase _collobj)
		{
			CircleCollision circ = _collobj as CircleCollision;
			if (circ != null)
			{
				return Collides(circ);
			}
			RectangleCollision rect = _collobj as RectangleCollision;
			if (rect != null)
			{
				return Collides(rect);
			}
			PointCollision pt = _collobj as PointCollision;
			if (pt != null)
			{
				return pt.Collides(this);
			}
			LineCollision l = _collobj as LineCollision;
			if (l != null)
			{
				return l.Collides(this);
			}
			return false;
		}

		/// <summary>
		/// Circles touching at one point count as colliding because of &lt;=: radii 3 and 4 with
		/// centres 7 apart give 49 &lt;= 49.
		/// </summary>
		internal bool Collides(CircleCollision _collobj)
		{
			Circle2D<float> c1 = this.AbsoluteRange;
			Circle2D<float> c2 = _collobj.AbsoluteRange;
			Position2D<float> diff = new Position2D<float>(c1.X - c2.X, c1.Y - c2.Y);
			
			float sumOfRadii = c1.Radius + c2.Radius;
			float sqrDist = diff.X*diff.X + diff.Y*diff.Y;
			if (sqrDist <= sumOfRadii*sumOfRadii)
			{
				return true;	
			}
			
			return false;
		}

		/// <summary>
		/// Sorts the circle centre into one of nine regions around the rectangle. In a corner
		/// region the nearest corner is tested as a point inside the circle; in a side region only
		/// the reach along that axis matters; a centre within the rectangle's span on both axes
		/// returns true.
		/// </summary>
		internal bool Collides(RectangleCollision _collobj)
		{
			Circle2D<float> c = this.AbsoluteRange;
			Rectangle2D<float> r = _collobj.AbsoluteArea;
			
			// Despite its name this holds the far corner inset by one unit, X+Width-1 and
			// Y+Height-1; a rectangle at (0,0) of size 10 by 10 gives (9,9).
			Position2D<float> rectCenter = new Position2D<float>(r.X + r.Width - 1, r.Y + r.Height - 1);
			
			// With a null owner the helper's Position is already in world coordinates.
			PointCollision tmp = new PointCollision(null);
			// Left column: above, below or beside the left edge. Example: rectangle (0,0,10,10)
			// and a circle at (-3,5) with radius 2 reach only -1 < 0, so false; radius 4 reaches 1
			// and falls through to true.
			if (c.X < r.X)
			{
				if (c.Y < r.Y)
				{
					tmp.Position = new Position2D<float>(r.X, r.Y);
					return tmp.Collides(this);
				}
				else if (c.Y > rectCenter.Y)
				{
					tmp.Position = new Position2D<float>(r.X, rectCenter.Y);
					return tmp.Collides(this);
				}
				else if (c.X + c.Radius < r.X)
				{
					return false;
				}
			}
			else if (c.X > rectCenter.X)
			{
				if (c.Y < r.Y)
				{
					tmp.Position = new Position2D<float>(rectCenter.X, r.Y);
					return tmp.Collides(this);
				}
				else if (c.Y > rectCenter.Y)
				{
					tmp.Position = new Position2D<float>(rectCenter.X, rectCenter.Y);
					return tmp.Collides(this);
				}
				else if (c.X - c.Radius > rectCenter.X)
				{
					return false;
				}
			}
			else
			{
				// The centre lies within the rectangle's horizontal span, so only vertical reach
				// matters; a centre inside the rectangle skips both checks and returns true.
				if (c.Y < r.Y)
				{
					if (c.Y + c.Radius < r.Y)
					{
						return false;
					}
				}
				else if (c.Y > rectCenter.Y)
				{
					if (c.Y - c.Radius > rectCenter.Y)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
	
	public class LineCollision : CollisionObjectBase
	{
		private Line2D<float> mLine;
	
		public Line2D<float> Line
		{
			get { return mLine; }
			set { mLine = value; }
		}
	
		public Line2D<float> AbsoluteLine
		{
			get
			{
				if (Object != null)
				{
					Rectangle2D<float> objArea = Object.AbsoluteArea;
					return new Line2D<float>(objArea.X + mLine.X1, objArea.Y + mLine.Y1,
					                         objArea.X + mLine.X2, objArea.Y + mLine.Y2);
				}
				return mLine;
			}
		}
		
		public LineCollision(ObjectBase _obj) : base(_obj)
		{
			ResetDefault();
		}
		
		/// <summary>
		/// Lays a line through the middle of the owner along its longer axis, in owner-relative
		/// coordinates; width &gt;= height picks horizontal, so a square gets a horizontal line.
		/// </summary>
		public override void ResetDefault()
		{
			if (Object != null)
			{
				Rectangle2D<float> objArea = Object.AbsoluteArea;
				if (objArea.Width >= objArea.Height)
				{
					mLine = new Line2D<float>(0, objArea.Height/2, objArea.Width, objArea.Height/2);
				}
				else
				{
					mLine = new Line2D<float>(objArea.Width/2, 0, objArea.Width/2, objArea.Height);
				}
			}
			else
			{
				mLine = new Line2D<float>();
			}
		}
		
		public override void Draw(GfxSys _gfx)
		{
			Line2D<float> line = AbsoluteLine;
			_gfx.DrawLine(line.Start, line.End, ColorHDR.White);
		}
		
		/// <summary>
		/// Points are not handled, so a line never reports a collision with a PointCollision.
		/// </summary>
		public override bool Collides(CollisionObjectBase _collobj)
		{
			CircleCollision c = _collobj as CircleCollision;
			if (c != null)
			{
				return Collides(c);
			}
			RectangleCollision r = _collobj as RectangleCollision;
			if (r != null)
			{
				return Collides(r);
			}
			LineCollision l = _collobj as LineCollision;
			if (l != null)
			{
				return Collides(l);
			}
			return false;
		}
		
		/// <summary>
		/// Projects the circle centre onto the line's unit direction to find the closest point on
		/// the segment: before the start, beyond the end (projLen &gt;= length) or in between. All
		/// three branches need the distance strictly below the radius. Example: line (0,0)-(10,0)
		/// and circle (5,3) with radius 4 give projLen 5, closest point (5,0), distance 3 &lt; 4,
		/// so true.
		/// </summary>
		internal bool Collides(CircleCollision _collobj)
		{
			Line2D<float> l = AbsoluteLine;
			Circle2D<float> c = _collobj.AbsoluteRange;
			
			Position2D<float> pc5 = new Position2D<float>(c.X - l.X1, c.Y - l.Y1);
			Position2D<float> pc6 = new Position2D<float>(l.X2 - l.X1, l.Y2 - l.Y1);
			
			// For a zero-length line mag is 0, the divisions give NaN, every comparison below is
			// false and the method returns false.
			float mag = (float)Math.Sqrt(pc6.X * pc6.X + pc6.Y * pc6.Y);
			pc6.X /= mag;
			pc6.Y /= mag;
			
			// find the closest point on the line
			float projLen = pc5.X * pc6.X + pc5.Y * pc6.Y;
			float dist;
			
			if (projLen <= 0)
			{
				// closest point is endpoint 1
				Position2D<float> pc7 = new Position2D<float>(c.X - l.X1, c.Y - l.Y1);
				dist = (float)Math.Sqrt(pc7.X * pc7.X + pc7.Y * pc7.Y);
				if (dist < c.Radius)
				{
					return true;
				}
			}
			else if (projLen >= mag)
			{
				// closest point is endpoint 2
				Position2D<float> pc7 = new Position2D<float>(c.X - l.X2, c.Y - l.Y2);
				dist = (float)Math.Sqrt(pc7.X * pc7.X + pc7.Y * pc7.Y);
				if (dist < c.Radius)
				{
					return true;
				}
			}
			else
			{
				// closest point is along the line segment
				Position2D<float> pc7 = new Position2D<float>(pc6.X * projLen, pc6.Y * projLen);
				Position2D<float> pc8 = new Position2D<float>(c.X - l.X1 - pc7.X, c.Y - l.Y1 - pc7.Y);
				dist = (float)Math.Sqrt(pc8.X * pc8.X + pc8.Y * pc8.Y);
				if (dist < c.Radius)
				{
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// First rejects lines whose endpoints both lie past the same side of the rectangle, then
		/// checks whether either endpoint lies inside, then whether the line crosses any of the
		/// four edges (top, left, bottom, right). Here rPos2 is the exclusive far corner X+Width,
		/// Y+Height.
		/// </summary>
		internal bool Collides(RectangleCollision _collobj)
		{
			Line2D<float> line = AbsoluteLine;
			Rectangle2D<float> r = _collobj.AbsoluteArea;
			Position2D<float> rPos2 = new Position2D<float>(r.X + r.Width, r.Y + r.Height);
			
			if (line.X1 < r.X && line.X2 < r.X)
				return false;
			if (line.X1 > rPos2.X && line.X2 > rPos2.X)
				return false;
			if (line.Y1 < r.Y && line.Y2 < r.Y)
				return false;
			if (line.Y1 > rPos2.Y && line.Y2 > rPos2.Y)
				return false;
			
			// The point test is half-open, so an endpoint on the right or bottom edge does not
			// count as inside here.
			PointCollision point = new PointCollision(null);
			point.Position = line.Start;
			if (point.Collides(_collobj))
			{
				return true;
			}
			point.Position = line.End;
			if (point.Collides(_collobj))
			{
				return true;
			}
			
			LineCollision tmp = new LineCollision(null);
			tmp.Line = new Line2D<float>(r.X, r.Y, rPos2.X, r.Y);
			if (this.Collides(tmp))
			{
				return true;
			}
			tmp.Line = new Line2D<float>(r.X, r.Y, r.X, rPos2.Y);
			if (this.Collides(tmp))
			{
				return true;
			}
			tmp.Line = new Line2D<float>(r.X, rPos2.Y, rPos2.X, rPos2.Y);
			if (this.Collides(tmp))
			{
				return true;
			}
			tmp.Line = new Line2D<float>(rPos2.X, r.Y, rPos2.X, rPos2.Y);
			if (this.Collides(tmp))
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Writes each line as a*x + b*y + c = 0 with a = Y2-Y1, b = X1-X2 and c = X2*Y1 - X1*Y2,
		/// then puts the other line's two endpoints into it; res.X and res.Y hold those two signed
		/// values. Both non-zero with the same sign means both endpoints sit on one side, so the
		/// lines cannot cross. An endpoint lying exactly on the other line gives 0 and does not
		/// reject.
		/// </summary>
		internal bool Collides(LineCollision _collobj)
		{
			Line2D<float> l1 = this.AbsoluteLine;
			Line2D<float> l2 = _collobj.AbsoluteLine;

			Position2D<float> res = new Position2D<float>();

			Position2D<float> tmp1 = new Position2D<float>((float)(l1.X1 - l1.X2), (float)(l1.Y2 - l1.Y1));
			float constant = (float)(l1.X2 * l1.Y1 - l1.X1 * l1.Y2);
			
			res.X = tmp1.Y * l2.X1 + tmp1.X * l2.Y1 + constant;
			res.Y = tmp1.Y * l2.X2 + tmp1.X * l2.Y2 + constant;
			
			if (res.X != 0 && res.Y != 0 && (res.X * res.Y) >= 0)
			{
				return false;
			}
			
			Position2D<float> tmp2 = new Position2D<float>((float)(l2.X1 - l2.X2), (float)(l2.Y2 - l2.Y1));
			constant = (float)(l2.X2 * l2.Y1 - l2.X1 * l2.Y2);
			
			res.X = tmp2.Y * l1.X1 + tmp2.X * l1.Y1 + constant;
			res.Y = tmp2.Y * l1.X2 + tmp2.X * l1.Y2 + constant;
			
			if (res.X != 0 && res.Y != 0 && (res.X * res.Y) >= 0)
			{
				return false;
			}
			
			// Determinant of the two line equations; zero means the lines are parallel, so
			// parallel or overlapping collinear segments return false. Example: (0,0)-(10,0)
			// against (5,-5)-(5,5) gives side values 50 and -50, then -50 and 50, and determinant
			// 100, so true.
			constant = tmp1.Y * tmp2.X - tmp2.Y * tmp1.X;
			if (constant == 0)
			{
				return false;
			}
			
			return true;
		}
	}
}
