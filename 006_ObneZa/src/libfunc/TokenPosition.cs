/*
 * Pairs a position token string with a 3D float position and exposes each coordinate as its own
 * property. Both SetPosition overloads write the token and the three components into this object's
 * existing mPos. The copy constructor and Clone build on the first overload. MoveRandomPosition
 * shifts X and Z by values from Variance and raises Y slightly.
 */
using System;
using Phase.NET.Modules; 
using ObneZa;
using ObneZa.AdvObjects;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.libfunc
{
    /// <summary>
    /// TokenPosition: an easy to use position for directly accessing the class members
    /// </summary>
    [Serializable]
    public class TokenPosition
    {
        private String mPositionToken;
        private Position3D<float> mPos;

        #region properties

        public String PositionToken
        {
            get { return mPositionToken; }
            set  { mPositionToken = value; }
        }

        public Position3D<float> Pos
        {
            get { return mPos; }
            set { mPos = value; }
        }

        /// <summary>
        /// position x as float
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]       
        public float PosX
        {
            // Reads and writes mPos directly. Because of XmlIgnore, XML serialization stores the
            // coordinates only once, through Pos.
            get { return mPos.X; }
            set { mPos.X = value; }
        }

        /// <summary>
        /// position y as float
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]       
        public float PosY
        {
            get { return mPos.Y; }
            set { mPos.Y = value; }
        }

        /// <summary>
        /// position z as float
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]       
        public float PosZ
        {
            get { return mPos.Z; }
            set { mPos.Z = value; }
        }

        #endregion

        #region constructors

        public TokenPosition()
        {
            mPos = new Position3D<float>(Single.NegativeInfinity);
            mPositionToken = "not-set";
        }

        public TokenPosition(TokenPosition _pos)
        {
            SetPosition(_pos);
        }

        public TokenPosition(String _postoken, float _xpos, float _ypos, float _zpos)
        {
            SetPosition(_postoken, _xpos, _ypos, _zpos); 
        }
        #endregion

        public virtual TokenPosition Clone()
        {
            return new TokenPosition(this); 
        }

        public void SetPosition(TokenPosition _pos)
        {
            mPositionToken = _pos.mPositionToken; 
            // Copies each component from _pos instead of taking its Pos object.
            mPos.X = _pos.PosX;
            mPos.Y = _pos.PosY;
            mPos.Z = _pos.PosZ;
        }

        public void SetPosition(String _postoken, float _xpos, float _ypos, float _zpos)
        {
          mPositionToken = _postoken; 
          mPos.X =_xpos;
          mPos.Y = _ypos;
          mPos.Z = _zpos;
        }

        public void MoveRandomPosition(float _xoffset, float _zoffset)
        {
            // Variance is called with each offset for X and Z. Y is raised by 0.01 on every call
            // whatever the offsets, so three calls lift it by 0.03.
            mPos.X += AdvSystem.AdvSysMgr.Sammelsurium.Variance(_xoffset); 
            mPos.Z += AdvSystem.AdvSysMgr.Sammelsurium.Variance(_zoffset);
            mPos.Y += 0.01f; 
        }
    }
    }
