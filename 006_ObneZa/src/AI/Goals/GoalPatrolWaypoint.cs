/*
 * Walks its owner through a list of warp points in a loop. The first Activate resolves the list
 * token from the owner or from its spawn-generator creator. It then looks the list up in the
 * owner's current room and caches the warp-point objects together with an enumerator. Each later
 * Activate advances the enumerator, wrapping to the start, and queues a walk to the next point
 * plus an optional pause. Process re-runs Activate whenever the queued subgoals finish or fail, so
 * patrolling goes on until Terminate restores the steering settings.
 */
using System.Collections.Generic;

using ObneZa.AdvObjects;
using ObneZa.AI.Math;
using ObneZa.AdvSys;
using ObneZa.AI.Goals;
using ObneZa.libfunc;

using Phase.NET.Base;
using Phase.NET.Modules;
using static Phase.NET.Base.Baselib;

namespace ObneZa.AI.Goals
{
	public class GoalPatrolWaypoint : Goal
	{
		/// <summary>
		/// Built once on the first successful Activate and kept for the goal's lifetime. An entry
		/// is null where the looked-up object isn't an AdvObjectWarpPoint.
		/// </summary>
		private List<AdvObjectWarpPoint> mWayPoints;
		/// <summary>
		/// Kept as a field because List&lt;T&gt;.Enumerator is a struct, so MoveNext on this field
		/// carries the position over between Activate calls.
		/// </summary>
		private List<AdvObjectWarpPoint>.Enumerator mWayPointEnum;

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		public GoalPatrolWaypoint( AdvObjectAIControlled _owner )
			: base( _owner )
		{ }

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		public override void Activate()
		{
			base.Activate();


			// Find waypoint list: may be inconsistent
			if( mWayPoints == null )
			{
				string waypoint_list_token = mOwner.WaypointObjectListToken;

				// Try creator instead
				if( string.IsNullOrEmpty( waypoint_list_token ) || waypoint_list_token == "not-set" )
				{
					if( mOwner.mCreatorObjectLink != null )
					{
						if( mOwner.mCreatorObjectLink.LinkedObject is AdvObjectSpawnGenerator )
						{
							waypoint_list_token = ( mOwner.mCreatorObjectLink.LinkedObject as AdvObjectSpawnGenerator ).LivingObjectWaypointList;
						}
					}
				}

				if( string.IsNullOrEmpty( waypoint_list_token ) )
				{
					mState = State.Failed;
					BLLog.DefaultLogsys.LogWarning( "AI Mode is patrol but we couldn't find a waypoint list for " +
						mOwner.Token + " with creator: " +
						( mOwner.mCreatorObjectLink != null ? mOwner.mCreatorObjectLink.LinkedObjectToken : "null" ) );

					// Set as wander to circumvent high frequency errors
					if( mOwner.ActiveAIProfile.IdleBehaviour == IdleBehaviour.Patrol )
					{
						mOwner.ActiveAIProfile.IdleBehaviour = IdleBehaviour.Wander;
					}

					return;
				}

				AdvObjectRoom room = mOwner.ObjectMgrReference.GetObject( mOwner.PositionToken ) as AdvObjectRoom;

				AdvObjectList mWaypointsList = room.WaypointListGetByToken( waypoint_list_token );
				if( mWaypointsList == null )
				{
					mState = State.Failed;
					BLLog.DefaultLogsys.LogWarning( "AI Mode is patrol but we couldn't find the waypoint list " +
						waypoint_list_token + " for " +
						mOwner.Token + " with creator: " +
						(mOwner.mCreatorObjectLink != null ? mOwner.mCreatorObjectLink.LinkedObjectToken : "null" ) );

					// Set as wander to circumvent high frequency errors
					if( mOwner.ActiveAIProfile.IdleBehaviour == IdleBehaviour.Patrol )
					{
						mOwner.ActiveAIProfile.IdleBehaviour = IdleBehaviour.Wander;
					}

					return;
				}

				// now create all waypoint entities
				mWayPoints = new List<AdvObjectWarpPoint>();
				foreach( string waypoint_token in mWaypointsList.mAdvObjectTokenList )
				{
					// The as-cast puts null in the list for any object that isn't an
					// AdvObjectWarpPoint. Activate stops at that entry when the enumerator reaches
					// it.
					mWayPoints.Add( mOwner.ObjectMgrReference.GetObject( waypoint_token ) as AdvObjectWarpPoint );
				}

				// make enumerator
				mWayPointEnum = mWayPoints.GetEnumerator();
			}


			if( mWayPoints != null )
			{
				// Wraps around: at the end of the list the enumerator is recreated and moved to
				// the first point, so with points A, B, C the visits run A, B, C, A and so on. For
				// an empty list both MoveNext calls return false and Current stays null.
				if( !mWayPointEnum.MoveNext() )
				{
					mWayPointEnum = mWayPoints.GetEnumerator();
					mWayPointEnum.MoveNext();
				}

				// A null Current, from an empty list or a non-warp-point entry, sets the goal to
				// Inactive and queues nothing.
				if( mWayPointEnum.Current != null )
				{
					// A pause with a Zufall.Next(5) timeout is added only when Zufall.NextDouble()
					// exceeds 0.3. It is added before the walk, so with both inserted at the front
					// the walk comes ahead of the pause.
					if( Zufall.NextDouble() > 0.3 )
					{
						AddSubgoalToFront( new GoalIdle( mOwner, Zufall.Next( 5 ) ) );
					}

					AddSubgoalToFront( new GoalGotoWaypoint( mOwner, mWayPointEnum.Current, true, false ) );

					// Patrol walks at 0.3 relative speed, and Terminate sets it back to 1.
					mOwner.SteeringController.RelativeSpeed = .3f;
				}
				else
				{
					mState = State.Inactive;
					return;
				}
			}
			else
			{
				mState = State.Inactive;
				return;
			}
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		public override Goal.State Process()
		{
			ActivateIfInactive();

			Goal.State subgoal_status = ProcessSubgoals();
			// Any finished or failed subgoal run leads straight into the next waypoint instead of
			// ending the patrol.
			if( subgoal_status == Goal.State.Completed || subgoal_status == Goal.State.Failed )
			{
				Activate();
			}

			return mState;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// 
		// /////////////////////////////////////////////////////////////////////////////
		public override void Terminate()
		{
			mOwner.SteeringController.DisableSeparation();
			mOwner.SteeringController.RelativeSpeed = 1f;

			base.Terminate();
		}
	}
}
