/*
 * Holds a mutable three-component float vector for AI math and converts it to and from the
 * engine's Position3D<float> and room positions. Setters, constructors and the Set overloads write
 * the fields and then call CheckValid. The arithmetic operators never change their operands; each
 * builds a new Vector from the component results. Length, Dot and Normalize work on the same three
 * fields, and Normalize changes the instance in place.
 */
using System;


using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.AdvSys;




namespace ObneZa.AI.Math
{
    ///
    /// An xyz vector
    ///
    public class Vector
    {
        /// <summary>
        /// The backing fields are declared out of X/Y/Z order, but each property reads and writes
        /// its own matching field; a default-constructed vector is (0,0,0).
        /// </summary>
        private float mX;
        ///
        /// Get/Set Z-component of vector.
        ///
        public float Z
        {
            get { return mZ; }
            set { mZ = value; CheckValid(); }
        }

        private float mY;
        ///
        /// Get/Set Y-component of vector.
        ///
        public float Y
        {
            get { return mY; }
            set { mY = value; CheckValid(); }
        }

        private float mZ;
        ///
        /// Get/Set X-component of vector.
        ///
        public float X
        {
            get { return mX; }
            set { mX = value; CheckValid(); }
        }

        public Vector()
        {
        }

        public Vector(float _x, float _y, float _z)
        {
            mX = _x;
            mY = _y;
            mZ = _z;
            CheckValid();
        }

        /// <summary>
        /// Copies the component values, so later changes to _r do not affect this vector; a null _r
        /// throws NullReferenceException.
        /// </summary>
        public Vector(Vector _r)
        {
            mX = _r.X;
            mY = _r.Y;
            mZ = _r.Z;
            CheckValid();
        }

        public Vector(RoomPosition _r)
        {
            mX = _r.XPos;
            mY = _r.YPos;
            mZ = _r.ZPos;
            CheckValid();
        }

        public Vector(Position3D<float> _r)
        {
            mX = _r.X;
            mY = _r.Y;
            mZ = _r.Z;
            CheckValid();
        }

        public void Set(RoomPosition _r)
        {
            mX = _r.XPos;
            mY = _r.YPos;
            mZ = _r.ZPos;
            CheckValid();
        }

        public void Set(float _x, float _y, float _z)
        {
            mX = _x;
            mY = _y;
            mZ = _z;
            CheckValid();
        }

        public static Vector operator +(Vector _lhs, Vector _rhs)
        {
            Vector result = new Vector(_lhs.X + _rhs.X, _lhs.Y + _rhs.Y, _lhs.Z + _rhs.Z);
            result.CheckValid();
            return result;
        }
        public static Vector operator -(Vector _lhs, Vector _rhs)
        {
            Vector result = new Vector(_lhs.X - _rhs.X, _lhs.Y - _rhs.Y, _lhs.Z - _rhs.Z);
            result.CheckValid();
            return result;
        }

        public static Vector operator *(Vector _lhs, float _scalar)
        {
            Vector result = new Vector(_lhs.X * _scalar, _lhs.Y * _scalar, _lhs.Z * _scalar);
            result.CheckValid();
            return result;
        }

        /// <summary>
        /// Division follows IEEE float rules, so a zero _scalar gives infinite or NaN components
        /// instead of an exception.
        /// </summary>
        public static Vector operator /(Vector _lhs, float _scalar)
        {
            Vector result = new Vector(_lhs.X / _scalar, _lhs.Y / _scalar, _lhs.Z / _scalar);
            result.CheckValid();
            return result;
        }

        ///
        /// Do a dot product with another vector
        ///
        /// <param name="_rhs">Other vector</param>       
        public float Dot(Vector _rhs)
        {
            return this.mX * _rhs.mX + this.mY * _rhs.mY + this.mZ * _rhs.mZ;
        }
        ///
        /// Get the length of the vector
        /// <returns>Length of vector</returns>
        ///
        public float Length()
        {
            // The sum is taken through System.Math.Sqrt in double and narrowed to float;
            // SquaredLength returns the same sum without the root.
            return (float)System.Math.Sqrt(mX * mX + mY * mY + mZ * mZ);
        }

        public float SquaredLength()
        {
            return mX * mX + mY * mY + mZ * mZ;
        }

        ///
        /// Normalizes the vector
        /// <returns>Length of the original vector before normalization</returns>
        ///
        public float Normalize()
        {
            float tLength = Length();
            // A zero vector is left unchanged and 0 is returned; otherwise, for example, (3,4,0)
            // has length 5, becomes (0.6,0.8,0), and 5 is returned.
            if (tLength == 0)
                return 0;
            mX /= tLength;
            mY /= tLength;
            mZ /= tLength;
            CheckValid();
            return tLength;
        }

        public void CheckValid()
        {
        }

        ///
        /// Convert to string
        ///
        public override string ToString()
        {
            // Each component is followed by a space, so (1,2,3) prints as "1 2 3 " with a trailing
            // space, in the current culture's number format.
            return mX.ToString() + " " + mY.ToString() + " " + mZ.ToString() + " ";
        }

        // to and from
        public static implicit operator Position3D<float>(Vector _v)
        {
            // Both implicit conversions copy the three components into a new object, so a Vector
            // can be passed wherever a Position3D<float> is expected, and back again.
            return new Position3D<float>(_v.X, _v.Y, _v.Z);
        }
        public static implicit operator Vector(Position3D<float> _p3d)
        {
            return new Vector(_p3d.X, _p3d.Y, _p3d.Z);
        }

    }
}
