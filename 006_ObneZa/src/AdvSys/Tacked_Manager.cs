/*
 * Holds one object each for graphics layout, position, movement and ambience, reachable directly
 * as fields or through the Get methods. The default constructor creates each with the argument
 * 0UL. The copy constructor builds each from the source's object through that type's own copy
 * constructor, so the two managers do not hold the same objects. The Get methods return the held
 * objects themselves, so changes made through them change this manager's state.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;

namespace ObneZa.AdvSys
{
    public class Tacked_Manager // doesnt inherit Object anymore
    {
        // Sonderbehandlung für dynamische Objecte, da diese stark benutzt werden
        public Tacked_ObjectGfxLayout mFastAccess_GfxObjectLayout;
        public Tacked_ObjectPosition mFastAccess_ObjectPosition;
        public Tacked_ObjectMovement mFastAccess_ObjectMovement;
        public Tacked_ObjectAmbience mFastAccess_ObjectAmbience;

        public Tacked_Manager()
        {
            mFastAccess_GfxObjectLayout = new Tacked_ObjectGfxLayout(0UL);
            mFastAccess_ObjectPosition = new Tacked_ObjectPosition(0UL);
            mFastAccess_ObjectMovement = new Tacked_ObjectMovement(0UL);
            mFastAccess_ObjectAmbience = new Tacked_ObjectAmbience(0UL);
        }

        public Tacked_Manager(Tacked_Manager _obj)
        {
            mFastAccess_GfxObjectLayout = new Tacked_ObjectGfxLayout(_obj.mFastAccess_GfxObjectLayout); 
            mFastAccess_ObjectPosition = new Tacked_ObjectPosition(_obj.mFastAccess_ObjectPosition);
            mFastAccess_ObjectMovement = new Tacked_ObjectMovement(_obj.mFastAccess_ObjectMovement);
            mFastAccess_ObjectAmbience = new Tacked_ObjectAmbience(_obj.mFastAccess_ObjectAmbience);
        }
		/// <summary>
		/// Delegates to the object's own CopyMe; the copy is returned to the caller and not stored
		/// in the manager.
		/// </summary>
		public Tacked_ObjectBase CopyObject( Tacked_ObjectBase _obj )
		{
			Tacked_ObjectBase tackedobj = _obj.CopyMe();
			return tackedobj;
		}
        public Tacked_ObjectGfxLayout GetGfxLayout()
        {
            return mFastAccess_GfxObjectLayout;
        }
        
        public Tacked_ObjectPosition GetPosition()
        {
            return mFastAccess_ObjectPosition;
        }
        
        public Tacked_ObjectMovement GetMovement()
        {
            return mFastAccess_ObjectMovement;
        }
        
        public Tacked_ObjectAmbience GetAmbience()
        {
            return mFastAccess_ObjectAmbience;
        }
        
        /// <summary>
        /// Numbers the tacker kinds: Base is 0 and the four kinds held above follow as 1 to 4.
        /// </summary>
        public enum TackerType
        {
            Base = 0,
            GfxLayout = 1,
            Movement = 2,
            Position = 3,
            Ambience = 4
        } ;
    }
}
