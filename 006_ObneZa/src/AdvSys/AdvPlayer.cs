/*
 * Holds the adventure player's world position, the controlled figur, an optional company and the
 * owning world, and passes position and room changes on to the figur. SetActiveFigur keeps the
 * figur's Player back-reference in step with mFigur. A visuals flag gates Update: CreateVisuals
 * must run before Update or UpdateVisuals do anything, and DestroyVisuals clears the flag again.
 */
using ObneZa.Defines;
using ObneZa.libfunc;
using ObneZa.AdvObjects;

using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.AdvSys
{
	// /////////////////////////////////////////////////////////////////////////////
	// this structure holds the global structure of all logics
	// /////////////////////////////////////////////////////////////////////////////
	public class AdvPlayer : Player
	{
		TokenPosition mWorldPosition;
		protected bool mVisualsCreated;
		AdvObjectFigur mFigur;
		AdvObjectCompany mAdventureCompany;
		AdvWorld mAdvWorld;

		public TokenPosition WorldPosition { get { return mWorldPosition; } set { mWorldPosition = value; } }
		public AdvObjectFigur Figur { get { return mFigur; } }
		public AdvObjectCompany AdventureCompany { get { return mAdventureCompany; } set { mAdventureCompany = value; } }
		public AdvWorld AdvWorld { get { return mAdvWorld; } }

		// initialize figur adressing to advinvestor //////////////////////////////////////////////////
		public AdvPlayer( AdvWorld _worldref, int _id, PlayerType _playertype )
			: base( _id, _playertype )
		{
			mAdvWorld = _worldref;

			mWorldPosition = new TokenPosition();

			// There is no figur until SetActiveFigur is called. MoveFigur, MoveFigurDelta and
			// FigurSetToRoom dereference mFigur and need one set.
			mFigur = null;
			mAdventureCompany = null;

			mVisualsCreated = false;
		}


		// /////////////////////////////////////////////////////////////////////////////
		// Set the active figur of the adventure ///////////////////////////////////////////
		// /////////////////////////////////////////////////////////////////////////////
		public void SetActiveFigur( AdvObjectFigur _figur )
		{
			// The previous figur is unhooked first so it no longer points back to this player.
			// Passing null leaves the player with no figur.
			if( mFigur != null )
			{
				mFigur.Player = null;
			}

			mFigur = _figur;

			if( mFigur != null )
			{
				mFigur.Player = this;
			}
		}


		// ///////////////////////////////////
		// set figur to new postion
		// ///////////////////////////////////
		public void MoveFigur( float _xpos, float _ypos, float _zpos )
		{
			// Replaces the figur's room position with absolute coordinates, whereas MoveFigurDelta
			// hands an offset to the figur's own MoveDelta.
			mFigur.RoomPos.Pos = new Position3D<float>( _xpos, _ypos, _zpos );
		}


		// ///////////////////////////////////
		// change figur position
		// ///////////////////////////////////
		public void MoveFigurDelta( float _xpos, float _ypos, float _zpos )
		{
			mFigur.MoveDelta( _xpos, _ypos, _zpos );
		}


		// ///////////////////////////////////
		// set figur into a new room
		// ///////////////////////////////////
		public void FigurSetToRoom( string _roomtoken )
		{
			// The room token changes first, so CorrectContainerObjectPositions runs with the new
			// token already in place.
			mFigur.PositionToken = _roomtoken;
			mFigur.CorrectContainerObjectPositions();
		}

		public void Update()
		{
			if( this.mVisualsCreated == false )
			{
				BLLog.Warning( "AdvPlayer.Update: not initialized. (>>ID: " + PlayerID + "<<)" );
				return;
			}

			this.UpdateVisuals();
		}

		// /////////////////////////////////////////////////////////////////////////////
		// create visuals
		// /////////////////////////////////////////////////////////////////////////////
		public void CreateVisuals()
		{
			if( this.mVisualsCreated == true )
			{
				BLLog.Warning( "AdvPlayer.CreateVisuals: already initialized. (>>ID: " + PlayerID + "<<)" );
				return;
			}
			
			this.mVisualsCreated = true;
		}


		// /////////////////////////////////////////////////////////////////////////////
		// destroy visuals
		// /////////////////////////////////////////////////////////////////////////////
		public void DestroyVisuals()
		{
			if( this.mVisualsCreated == false )
			{
				BLLog.Warning( "AdvPlayer.DestroyVisuals: was not initialized. (>> ID: " + PlayerID + "<<)" );
				return;
			}

			this.mVisualsCreated = false;
		}


		// /////////////////////////////////////////////////////////////////////////////
		// update visuals
		// /////////////////////////////////////////////////////////////////////////////
		public void UpdateVisuals()
		{
			if( mVisualsCreated == false )
			{
				BLLog.Warning( "AdvPlayer.UpdateVisuals: was not initialized. (>> ID: " + PlayerID + "<<)" );
				return;
			}

			// Destroy has to come before Create, because CreateVisuals warns and returns while the
			// flag is true. The reverse order would recreate nothing. The flag ends true, as it
			// started.
			this.DestroyVisuals();
			this.CreateVisuals();
		}


		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		public string GetPlayerFigurTemplateToken()
		{
			// Returns null both when no figur is active and when the figur has no template object,
			// so the result alone can't tell the two apart.
			if( this.mFigur == null )
			{
				return null;
			}

			if( this.mFigur.mTemplateObjectReference == null )
			{
				return null;
			}

			return this.mFigur.mTemplateObjectReference.Token;
		}
	}
}
