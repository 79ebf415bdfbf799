using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using static Phase.NET.Base.Baselib;
using Phase.NET.Modules;

using ObneZa.AdvObjects;

using Phase.NET.GfxBase;

namespace ObneZa.libfunc
{
	[StructLayout( LayoutKind.Auto )]
	public class ScreenPlacer
	{
		private const int BORDER_DISTANCE = 10;
		private const int LEFT_OFFSET = 64;
		private const int BORDER_SIZE = 96;
		private const int INNER_BORDER_DISTANCE = 8;
		private const int GRID_SIZE = 32;
		/// tries to place an object in the field if possible, before using any position
		private const int PLACE_TRIES = 16;

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="_screenSize">the size of the screen area the function uses for positioning</param>
		/// <returns>nothing</returns>
		public
		ScreenPlacer( Position2D<float> _screenSize )
		{
			mScreenSize = _screenSize;
			mScreenObjects = new Dictionary<AdvObject,Rectangle2D<float>>();

			mInnerRect = new Rectangle2D<float>();
			mInnerRect.Size = _screenSize;
			// The inner margin is 96 + 10 + 8 = 114 on every side, and then the left side moves in
			// by another 64. On a 1024x768 screen this gives X = 178, Y = 114, Width = 1024 - 228
			// - 64 = 732 and Height = 768 - 228 = 540. The right margin stays 114 while the left
			// one becomes 178. A screen narrower than 292 gives a negative width.
			mInnerRect.X = BORDER_SIZE + BORDER_DISTANCE + INNER_BORDER_DISTANCE;
			mInnerRect.Y = BORDER_SIZE + BORDER_DISTANCE + INNER_BORDER_DISTANCE;
			mInnerRect.Width -= (mInnerRect.X * 2);
			mInnerRect.Height -= (mInnerRect.Y * 2);
			mInnerRect.X += LEFT_OFFSET;
			mInnerRect.Width -= LEFT_OFFSET;
		}


		/// <summary>
		/// registers a new gameobject with the screen-placer and places it
		/// as far a possible from other objects
		/// </summary>
		/// <param name="_obj">the game object to add</param>
		/// <param name="_area">the rectangle the object uses on screen</param>
		/// <returns>nothing</returns>
		public
		void AddGameObject( AdvObject _obj, Rectangle2D<float> _area )
		{
			// Dictionary.Add throws ArgumentException if the object is already registered, so call
			// RemoveGameObject first to re-register it. Nothing is repositioned here.
			mScreenObjects.Add( _obj, _area );
		}

		/// <summary>
		/// REmoves a gameobject from the screen placement
		/// </summary>
		/// <param name="_obj">the gameobject to remove</param>
		/// <returns>nothing</returns>
		public
		void RemoveGameObject( AdvObject _obj )
		{
			// Removing an object that is not registered is a no-op.
			mScreenObjects.Remove( _obj );
		}

		/// <summary>
		/// Removes all gameobjects from the screen placement
		/// </summary>
		/// <returns>nothing</returns>
		public
		void RemoveAllGameObjects()
		{
			mScreenObjects.Clear();
		}


		/// <summary>
		/// calculates a screen position for an object. If the object
		/// only has an autoplacement mode, we use that, otherwise we use
		/// the object's room position
		/// </summary>
		/// <param name="_obj">the object to calculate a position for..</param>
		/// <param name="_size">the size of the object to be placed</param>
		/// <returns>the position to use on screen for the object</returns>
		public
		Position2D<float> CalculatePosition( AdvObject _obj, Position2D<float> _size )
		{
			// objgame is null for objects that are not AdvObjectGame, and such objects can only
			// take the room position or a random spot.
			AdvObjectGame objgame = _obj as AdvObjectGame;

			// A room position always takes priority over the object's auto-placement settings.
			if (     !_obj.RoomPos.IsNowhere )
			{
				Position2D<float>							pos 					= new Position2D<float>( _obj.RoomPos.Pos.X, _obj.RoomPos.Pos.Y );
				// The loop runs over a snapshot because it writes mScreenObjects[obj], and writing
				// to the live dictionary during enumeration would throw.
				Dictionary<AdvObject, Rectangle2D<float>>	screenobjects			= new Dictionary<AdvObject, Rectangle2D<float>>(mScreenObjects);

				foreach (KeyValuePair<AdvObject, Rectangle2D<float>> kvp in screenobjects)
				{
					AdvObject		obj			= kvp.Key;
					Rectangle2D<float> objarea	= kvp.Value;

					// The rectangle is rebuilt on every pass because pos may have moved, so later
					// entries are tested against the new position.
					Rectangle2D<float> thisarea = new Rectangle2D<float>(pos, _size);

					if (Intersects(objarea, thisarea))
					{
						/// intersect is true, let's figure out what to do with the placement

						// if the other object is decoration or a border, we just move it away
						// but not if I am also decoration, of course.
						AdvObjectGame othergame = obj as AdvObjectGame;
						// A decoration, an unpositioned object or a border object counts as fixed.
						// In that case this object moves away, but only if it is not fixed itself.
						// When both objects are fixed, the overlap is left as it is.
						if (    (obj		  is AdvObjectDecoration)
							 || (othergame != null
								 && (othergame.AutoPlacement.Zone == ScreenAutoPlacement.PlacementZone.NoPositioning
								     || othergame.AutoPlacement.Zone == ScreenAutoPlacement.PlacementZone.BorderRoomDoor)))
						{
							if (     !(_obj is AdvObjectDecoration)
								 && (   objgame == null
								     || (   objgame.AutoPlacement.Zone != ScreenAutoPlacement.PlacementZone.NoPositioning
								         && objgame.AutoPlacement.Zone != ScreenAutoPlacement.PlacementZone.BorderRoomDoor)))
							{
								pos = GetRandomFreeSpot(ScreenAutoPlacement.PlacementHint.None, _size);
							}
						}
						else
						{
							// we need to move the *other* object away........
							Position2D<float> newpos = GetRandomFreeSpot(ScreenAutoPlacement.PlacementHint.None, objarea.Size);
							objarea.Position = newpos;
							// Because of the pre-decrement, 16 gives 15 more draws after the first
							// one, 16 in all. If every draw still overlaps, the last one is kept.
							int i = PLACE_TRIES;
							while (--i > 0 && Intersects(objarea, thisarea))
							{
								newpos = GetRandomFreeSpot(ScreenAutoPlacement.PlacementHint.None, objarea.Size);
								objarea.Position = newpos;
							}

							// The object and the registry are both updated, so later IsPlaceFree
							// checks see the moved rectangle. The z coordinate is set to 0.
							obj.SetPosition(newpos.X, newpos.Y, 0);
							mScreenObjects[obj] = new Rectangle2D<float>(newpos, objarea.Size);
						}

					}
				}

				return pos;
			}
			else if (objgame == null)
			{
				return GetRandomFreeSpot(ScreenAutoPlacement.PlacementHint.None, _size);
			}
			else
			{
				// we're not placed in a room but get autoplacement mode for our position.
				// let's dispatch

				ScreenAutoPlacement place = objgame.AutoPlacement;

				switch (place.Zone)
				{
				case ScreenAutoPlacement.PlacementZone.BorderRoomDoor:
					return CalculateBorderPosition(objgame, _size);
				case ScreenAutoPlacement.PlacementZone.ScreenFree:
					return CalculateFreePosition(objgame, _size);
				case ScreenAutoPlacement.PlacementZone.ScreenPlacementGrid:
					return CalculateGridPosition(objgame, _size);
				// NoPositioning and any unlisted zone fall back to a random spot inside the half
				// of the inner area chosen by the hint.
				case ScreenAutoPlacement.PlacementZone.NoPositioning:
					return GetRandomFreeSpot(place.Hint, _size);
				default:
					return GetRandomFreeSpot(place.Hint, _size);
				}
			}
		}

		/// <summary>
		/// calculates a position for an object placed to one of the
		/// screen's corners or border
		/// </summary>
		/// <param name="_obj">the game object for which to calculate the position</param>
		/// <param name="_size">the size of that particular game object</param>
		/// <returns>the position</returns>
		private
		Position2D<float> CalculateBorderPosition( AdvObjectGame _obj, Position2D<float> _size )
		{
			ScreenAutoPlacement place = _obj.AutoPlacement;
			Position2D<float> pos = new Position2D<float>();

			// Border positions are measured from the full screen size, not from mInnerRect. For a
			// 64x64 object on a 1024x768 screen, North gives (480, 10) and West gives (74, 352).
			// With hint None and no room position, the default Position2D is returned.
			switch (place.Hint)
			{
			case ScreenAutoPlacement.PlacementHint.None:
				// default: if we are in a room, just take room pos
				if (!_obj.RoomPos.IsNowhere)
				{
					pos = new Position2D<float>(_obj.RoomPos.Pos.X, _obj.RoomPos.Pos.Y);
				}
				break;
			case ScreenAutoPlacement.PlacementHint.North:
				pos = new Position2D<float>((mScreenSize.X - _size.X) / 2, BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.NorthEast:
				pos = new Position2D<float>(mScreenSize.X - _size.X - BORDER_DISTANCE, BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.East:
				pos = new Position2D<float>(mScreenSize.X - _size.X - BORDER_DISTANCE, (mScreenSize.Y - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.SouthEast:
				pos = new Position2D<float>(mScreenSize.X - _size.X - BORDER_DISTANCE, mScreenSize.Y - _size.Y - BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.South:
				pos = new Position2D<float>((mScreenSize.X - _size.X) / 2, mScreenSize.Y - _size.Y - BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.SouthWest:
				pos = new Position2D<float>(LEFT_OFFSET + BORDER_DISTANCE, mScreenSize.Y - _size.Y - BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.West:
				pos = new Position2D<float>(LEFT_OFFSET + BORDER_DISTANCE, (mScreenSize.Y - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.NorthWest:
				pos = new Position2D<float>(LEFT_OFFSET + BORDER_DISTANCE, BORDER_DISTANCE);
				break;
			case ScreenAutoPlacement.PlacementHint.Up:
				// Up and Down centre the object on the lines at 1/3 and 2/3 of the height. On a
				// 768 high screen with a 64 high object, that gives y = 256 - 32 = 224 and y = 512
				// - 32 = 480.
				pos = new Position2D<float>((mScreenSize.X - _size.X) / 2, mScreenSize.Y / 3 - _size.Y / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.Down:
				pos = new Position2D<float>((mScreenSize.X - _size.X) / 2, 2 * mScreenSize.Y / 3 - _size.Y / 2);
				break;
			}
			return pos;
		}

		/// <summary>
		/// calculates a position for an object placed randomly on the screen
		/// </summary>
		/// <param name="_obj">the game object for which to calculate the position</param>
		/// <param name="_size">the size of the object</param>
		/// <returns>the position</returns>
		private
		Position2D<float> CalculateFreePosition( AdvObjectGame _obj, Position2D<float> _size )
		{
			ScreenAutoPlacement.PlacementHint hint = ScreenAutoPlacement.PlacementHint.None;
			// A missing AutoPlacement falls back to hint None, which allows the whole inner area.
			if (_obj.AutoPlacement != null)
			{
				hint = _obj.AutoPlacement.Hint;
			}
			Position2D<float> pos = GetRandomFreeSpot(hint, _size);
			return pos;
		}

		/// <summary>
		/// calculates a position for an object placed on the screen's grid
		/// </summary>
		/// <param name="_obj">the game object for which to calculate the position</param>
		/// <param name="_size">the size of the object</param>
		/// <returns>the position</returns>
		private
		Position2D<float> CalculateGridPosition( AdvObjectGame _obj, Position2D<float> _size )
		{
			Position2D<float> pos = new Position2D<float>();

			Rectangle2D<float> screensize = mInnerRect;
			Rectangle2D<float> gridpos = new Rectangle2D<float>();

			// The width and height shrink by the object size, so the limits bound the object's
			// top-left corner and not its far edge.
			screensize.Width -= _size.X;
			screensize.Height -= _size.Y;
			gridpos.Position = screensize.Position;
			gridpos.Size = _size;

			// The scan runs row by row from the top-left of the inner area in steps of 32, and
			// stops at the first cell that overlaps no registered rectangle.
			while(!IsPlaceFree(gridpos))
			{
				gridpos.X += GRID_SIZE;

				if (gridpos.X > screensize.X + screensize.Width)
				{
					gridpos.X = screensize.X;
					gridpos.Y += GRID_SIZE;

					if (gridpos.Y > screensize.Y + screensize.Height)
					{
						// When no free cell is found, the top-left position is returned even
						// though it is occupied.
						gridpos.Position = screensize.Position;
						// sorry, we have to stop right now.
						break;
					}
				}
			}

			pos = gridpos.Position;

			return pos;
		}


		/// <summary>
		/// calculates wether a specific place on screen is already occupied
		/// </summary>
		/// <param name="_area">the area to check if it's occupied</param>
		/// <returns>true, if the place is free</returns>
		private
		bool IsPlaceFree( Rectangle2D<float> _area )
		{
			foreach (Rectangle2D<float> arearect in mScreenObjects.Values)
			{
				if (Intersects(_area, arearect))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// checks two rects for intersection
		/// </summary>
		/// <param name="_area1">area 1</param>
		/// <param name="_area2">area 2</param>
		/// <returns>true, if they intersect in any way.</returns>
		static
		private
		bool Intersects(Rectangle2D<float> _area1, Rectangle2D<float> _area2)
		{
			// The comparisons use <= and >=, so rectangles that only share an edge do not
			// intersect. For example, (0,0,32,32) and (32,0,32,32) are disjoint.
			if (    _area1.X + _area1.Width <= _area2.X
				 || _area1.X >= _area2.X + _area2.Width)
			{
				return false;
			}
			if (    _area1.Y + _area1.Height <= _area2.Y
				 || _area1.Y >= _area2.Y + _area2.Height)
			{
				return false;
			}
			return true;
		}






		/// <summary>
		/// Calculates free position on screen for a specific hint or none,
		/// no matter the zone of where it actually happened to be placed
		/// </summary>
		/// <param name="_hint">the screen hint to use</param>
		/// <param name="_size">the object's size</param>
		/// <returns>the position</returns>
		private
		Position2D<float> GetRandomFreeSpot( ScreenAutoPlacement.PlacementHint _hint, Position2D<float> _size )
		{
			int		randomtries = PLACE_TRIES;
			
			int		minx	 	= (int)mInnerRect.X;
			int		maxx	 	= (int)(mInnerRect.X + mInnerRect.Width - _size.X);
			int		miny	 	= (int)mInnerRect.Y;
			int		maxy	 	= (int)(mInnerRect.Y + mInnerRect.Height - _size.Y);

			switch (_hint)
			{
			case ScreenAutoPlacement.PlacementHint.North:
				// Each compass hint limits the range to one half of the inner area on each axis it
				// names. With Y = 114, Height = 540 and a 64 high object, North gives maxy = 114 +
				// 476 / 2 = 352.
				maxy = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.NorthEast:
				minx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				maxy = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.East:
				minx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.SouthEast:
				minx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				miny = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.South:
				miny = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.SouthWest:
				maxx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				miny = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.West:
				maxx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				break;
			case ScreenAutoPlacement.PlacementHint.NorthWest:
				maxx = (int)(mInnerRect.X + (mInnerRect.Width - _size.X) / 2);
				maxy = (int)(mInnerRect.Y + (mInnerRect.Height - _size.Y) / 2);
				break;
			}
			
			
			// This keeps each maximum above its minimum, even when the object is larger than the
			// allowed area or the half that a hint leaves.
			if (maxx < minx + 1)
			{
				maxx = minx + 1;
			}
			if (maxy < miny + 1)
			{
				maxy = miny + 1;
			}


			int xpos = (int)Zufall.Next(minx, maxx);
			int ypos = (int)Zufall.Next(miny, maxy);

			Position2D<float> pos = new Position2D<float>(xpos, ypos);

			Rectangle2D<float> randomspot = new Rectangle2D<float>();
			randomspot.Size = _size;
			// This checks 16 positions. After the 16th failure a 17th position is drawn and
			// returned without being checked.
			while (randomtries --> 0)
			{
				randomspot.Position = pos;
				if (IsPlaceFree(randomspot))
				{
					break;
				}
				xpos = (int)Zufall.Next(minx, maxx);
				ypos = (int)Zufall.Next(miny, maxy);
				pos = new Position2D<float>(xpos, ypos);
			}

			return pos;
		}
		


		private Position2D<float> mScreenSize;
		/// <summary>
		/// This maps each registered object to its screen rectangle, with exactly one entry per
		/// object.
		/// </summary>
		private Dictionary<AdvObject,Rectangle2D<float>> mScreenObjects;
		private Rectangle2D<float> mInnerRect;
	}



	/// <summary>
	/// helper class used inside AdvObject to determine which position on screen to
	/// use if *not* placed in an AdvRoom, namely placing the object centered
	/// at a corner, at random or on a grid.
	/// Also has a hint, what to do in case the requested spot is already taken at
	/// that moment - place in the center of the screen if possible or search alternate
	/// places.
	/// </summary>
	[StructLayout( LayoutKind.Auto )]
	[Serializable]
	public class ScreenAutoPlacement
	{
		/// <summary>
		/// the zone on screen where an object should be placed
		/// </summary>
		public enum PlacementZone
		{
			/// <summary>no special auto-placement</summary>
			NoPositioning,
			/// <summary>place at one of the four borders around the screen</summary>
			BorderRoomDoor,
			/// <summary>place anywhere on screen where it's free</summary>
			ScreenFree,
			/// <summary>place anywhere on screen where it's free - on a grid</summary>
			ScreenPlacementGrid,
		};

		/// <summary>
		/// the hint in case the requested spot is already occupied
		/// </summary>
		public enum PlacementHint
		{
			/// <summary>no hint; just replace at specified zone</summary>
			None,
			North,		// = 1
			NorthEast,	// = 2
			East,		// = 3
			SouthEast,	// = 4
			South,		// = 5
			SouthWest,	// = 6
			West,		// = 7
			NorthWest,	// = 8
			Up,			// = 9; up inside the border
			Down,		// = 10; down inside the border
		};


		//////////////////////////////////////////////////////////////////////////
		//														...oO Properties

		#region Properties

		/// <summary>
		/// gets/sets the zone on screen where an object should be placed
		/// </summary>
		public PlacementZone Zone
		{
			get{return mZone;}
			set{mZone = value;}
		}


		/// <summary>
		/// gets/sets the hint on what to do in case the requested
		/// spot is already occupied
		/// </summary>
		public PlacementHint Hint
		{
			get{return mHint;}
			set{mHint = value;}
		}


		#endregion // Properties


		#region Constructor

		/// <summary>
		/// default constructor
		/// </summary>
		/// <returns>nothing</returns>
		public
		ScreenAutoPlacement()
		{
			// With these defaults, an object with no room position gets a random spot anywhere in
			// the inner area.
			mZone = PlacementZone.NoPositioning;
			mHint = PlacementHint.None;
		}


		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="_obj">the object to copy</param>
		/// <returns>nothing</returns>
		public
		ScreenAutoPlacement( ScreenAutoPlacement _obj )
		{
			// _obj must not be null, because its fields are read directly.
			mZone = _obj.mZone;
			mHint = _obj.mHint;
		}
		
		/// <summary>
		/// copy me!
		/// </summary>
		/// <returns>ourself, copied</returns>
		public
		virtual
		ScreenAutoPlacement CopyMe()
		{
			return new ScreenAutoPlacement(this);
		}

		#endregion Constructor


		private PlacementZone mZone;
		private PlacementHint mHint;
	}
}
