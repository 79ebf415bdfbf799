/*
 * Makes the owner walk a waypoint list in order, wrapping from the last entry to the first. The
 * first activation resolves the list token, looks the list up in the owner's current room and
 * turns its tokens into warp point objects. The token comes from the owner, or from its spawn
 * generator if the owner's token is empty or "not-set". Each activation queues a walk to the next
 * waypoint at 30% speed, often followed by an idle. Process re-runs Activate whenever the subgoals
 * report completed or failed. A missing list fails the goal and downgrades a Wander idle behaviour
 * to Idle.
 */
using System.Collections.Generic;
using Phase.NET.Modules;
using ObneZa.AI.Math;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using static Phase.NET.Base.Baselib;
using Phase.NET.Base;

namespace ObneZa.AI.Goals
{
//-----------------------------------------------------------------------------
public class GoalWander : Goal
{
	private List<AdvObjectWarpPoint> mWayPoints;
	private AdvObjectWarpPoint mWayPoint;
	
	public GoalWander(AdvObjectAIControlled _owner) : base(_owner) 
	{}
	
	public override void Activate()
	{
		base.Activate();
		
		if(mWayPoints == null)
		{
			string wayPointListToken = mOwner.WaypointObjectListToken;			
			// The spawn generator's list is used only when the owner's own token is empty or the
			// literal "not-set".
			if((string.IsNullOrEmpty(wayPointListToken) || wayPointListToken == "not-set") && mOwner.mCreatorObjectLink != null)
			{
				if(mOwner.mCreatorObjectLink.LinkedObject is AdvObjectSpawnGenerator)
				{
					AdvObjectSpawnGenerator sp = mOwner.mCreatorObjectLink.LinkedObject as AdvObjectSpawnGenerator;

					wayPointListToken = sp.LivingObjectWaypointList;
				}
			}
			
			if(string.IsNullOrEmpty(wayPointListToken))
			{
				mState = Goal.State.Failed;
				BLLog.DefaultLogsys.LogWarning("AI Mode is wander but we couldn't find a waypoint list for " + mOwner.Token + " with creator: " + (mOwner.mCreatorObjectLink != null ? mOwner.mCreatorObjectLink.LinkedObjectToken: "null"));
				if(mOwner.ActiveAIProfile.IdleBehaviour == IdleBehaviour.Wander)
					mOwner.ActiveAIProfile.IdleBehaviour = IdleBehaviour.Idle;
				return;
			}
			// search
			AdvObjectRoom roomRef = (AdvObject)mOwner.ObjectMgrReference.GetObject(mOwner.PositionToken) as AdvObjectRoom;
			AdvObjectList wayPointList = roomRef.WaypointListGetByToken(wayPointListToken);
			

			
			if(wayPointList == null  || wayPointList.mAdvObjectTokenList.Count == 0)
			{
				mState = Goal.State.Failed;
				BLLog.DefaultLogsys.LogWarning("AI Mode is wander but we couldn't find the waypoint list " + wayPointList
				                               + " for " + mOwner.Token + " with creator: " + (mOwner.mCreatorObjectLink != null ? mOwner.mCreatorObjectLink.LinkedObjectToken: "null"));

				if(mOwner.ActiveAIProfile.IdleBehaviour == IdleBehaviour.Wander)
					mOwner.ActiveAIProfile.IdleBehaviour = IdleBehaviour.Idle;
				return;
			}
			
			// transform Ids into object references
			mWayPoints = new List<AdvObjectWarpPoint>();
			// An entry whose object is not a warp point is stored as null by the as-cast.
			foreach(string id in wayPointList.mAdvObjectTokenList)
			{
				mWayPoints.Add(mOwner.ObjectMgrReference.GetObject(id) as AdvObjectWarpPoint);
			}
			mWayPoint = mWayPoints[0];
		}
		else
		{
			// Advances cyclically: with 3 waypoints and the current one at index 2, (2 + 1) % 3
			// selects index 0.
			mWayPoint = mWayPoints[(mWayPoints.IndexOf(mWayPoint) + 1) % mWayPoints.Count];
		}
		
		if(mWayPoints != null)
	    {
			// sometimes idle on the way
			
			if(Zufall.NextDouble() > 0.3)
			{
				// Added only when the random draw exceeds 0.3.
				AddSubgoalToFront(new GoalIdle(mOwner, Zufall.Next(5)));
			}
			
		    // Added to the front after the idle, so the owner walks to the waypoint first and
		    // idles there afterwards.
		    AddSubgoalToFront(new GoalGotoWaypoint(mOwner, mWayPoint, true, true));

			// Wandering moves at 30% of MoveSpeed; Terminate restores 1.0.
			mOwner.SteeringController.RelativeSpeed = 0.3f;
		}
		else
		{
			mState = Goal.State.Inactive;
			return;
		}
	}
	
	public override Goal.State Process()
	{
		ActivateIfInactive();

		Goal.State subgoalState = ProcessSubgoals();
		// if subgoal failes start ityour self
		if(subgoalState == Goal.State.Completed || subgoalState == Goal.State.Failed)
		{
			Activate();
		}

		return mState;
	}
	
	public override void Terminate()
	{
		mOwner.SteeringController.DisableSeparation();
		// Returns steering to full speed for whatever goal runs next.
		mOwner.SteeringController.RelativeSpeed = 1.0f;
		base.Terminate();
	}
}
//-----------------------------------------------------------------------------
}
