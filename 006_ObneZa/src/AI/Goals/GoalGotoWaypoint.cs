/*
 * Moves the AI owner toward a point: a warp point's position, optionally shifted inside its
 * working range, or a given vector. It turns on seek steering in Activate and turns it off in
 * Terminate. Process completes when the owner is within 0.15 of the target. At timeout, which is
 * twice the ideal travel time, the goal fails inside the active room, or teleports the owner and
 * completes outside it. When the player returns to a room after this goal went into fake mode, the
 * owner is placed along the path in proportion to elapsed time.
 */
using System;
using ObneZa.AI.Math;
using ObneZa.AdvObjects;
using Phase.NET.Modules;
using Phase.NET.Base;
using static Phase.NET.Base.Baselib;

namespace ObneZa.AI.Goals
{
//-----------------------------------------------------------------------------
public class GoalGotoWaypoint : Goal
{
	private const double MarginOfError = 2.0d;

	private bool mSmoothArrive;
	
	private bool mRandomDestinationInRadius;
	//
	private double mTimeExpected;
	private double mStartTime;
	
	/// <summary>
	/// Activate shifts X and Y of this vector in place when random destination is on.
	/// </summary>
	private AI.Math.Vector mDestinationPos;
	private float mDestinationRange;
	
	private bool mFakeModeActive;
	private AI.Math.Vector mFakeModeStartPos;
	
	public GoalGotoWaypoint(AdvObjectAIControlled _owner, AdvObjectWarpPoint _dest, bool _smoothArrive, bool _randomDestInRadius) : base(_owner) 
	{
		mDestinationPos = (AI.Math.Vector)_dest.RoomPos.Pos;
		mDestinationRange = _dest.WorkingRange;
		mSmoothArrive = _smoothArrive;
		mRandomDestinationInRadius = _randomDestInRadius;
	}
	public GoalGotoWaypoint(AdvObjectAIControlled _owner, AI.Math.Vector _dest, bool _smoothArrive) : base(_owner) 
	{
		mDestinationPos = _dest;
		mDestinationRange = 0;
		mSmoothArrive = _smoothArrive;
		mRandomDestinationInRadius = false;
	}
	
	public override void Activate()
	{
		base.Activate();
			
		mStartTime = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();
		
		if(mRandomDestinationInRadius)
		{
			// Uniform angle and radius, e.g. range 4 with draws 0.25 and 0.5 gives angle π/2 and
			// offset 2, so X stays put and Y grows by 2.
			double angle = Zufall.NextDouble() * 2 * System.Math.PI;
			double radiusOffset = Zufall.NextDouble() * mDestinationRange;
			mDestinationPos.X += (float)(System.Math.Cos(angle) * radiusOffset);
			mDestinationPos.Y += (float)(System.Math.Sin(angle) * radiusOffset);
		}
		
		// The ideal time is distance over MoveSpeed times RelativeSpeed. Doubled, it is both the
		// TimeOut budget and the divisor for the fake-mode progress fraction.
		mTimeExpected = mOwner.SteeringController.ComputeTimeToReachDestination(mDestinationPos);
		// make this twice as slow
		mTimeExpected *= 2;

		// Smooth arrival picks Normal deceleration, which ComputeSeekForce turns into a slowdown
		// radius of 4 around the target.
		mOwner.SteeringController.EnableSeek(new AI.Math.Vector(mDestinationPos), mSmoothArrive ? SteeringController.Deceleration.Normal : SteeringController.Deceleration.None);
		
		if(!mOwner.IsInActiveRoom)
		{
			mFakeModeActive = true;
		}
		
		// Start point for fake-mode interpolation. It is recorded even in the active room, because
		// fake mode can begin later when the player leaves.
		mFakeModeStartPos = (AI.Math.Vector) mOwner.RoomPos.Pos;
	}
	
	public override Goal.State Process()
	{
		// otherwise this will run for ever....
		
		ActivateIfInactive();
		
		if(TimeOut())
		{
			if(mOwner.IsInActiveRoom)
			{
				mState = Goal.State.Failed;
			}
			else
			{
				mState = Goal.State.Completed;
				mOwner.SteeringController.SetPosition(mDestinationPos);
			}
		}
		else if( mOwner.IsAtPosition((Position3D<float>)mDestinationPos, 0.15f ))
		{
			mState = Goal.State.Completed;
		}
		
		return mState;
	}
	
	protected override bool _HandleMessage(Message _msg)
	{
		if(_msg is Message_ObjectLeftRoom)
		{
			Message_ObjectLeftRoom msg = _msg as Message_ObjectLeftRoom;
			
			// Only the player's own figure leaving switches to fake mode; other objects leaving
			// are ignored.
			if(msg.Obj == mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur)
			{
				// if player left the room, go fake mode
				mFakeModeActive = true;
			    return true;
			}
		}
		else if(_msg is Message_ObjectEnteredRoom)
		{
			// While entities are frozen, a re-entry is left unhandled and fake mode stays on.
			if( !mOwner.ObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mEntitiesCanMove)
				return false;
			
			Message_ObjectEnteredRoom msg = _msg as Message_ObjectEnteredRoom;
			
			if(mFakeModeActive && msg.Obj == mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur)
			{
				// on return set guy to appropiate position
				mFakeModeActive = false;
				
				// absolute time difference
				double dt = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime() - mStartTime;
				
				// diff vectors as if we went the full course
				AI.Math.Vector toGo = new AI.Math.Vector(mDestinationPos) - mFakeModeStartPos;
				
				// factor of full course returning between 0 and 1
				float factor = (float)(dt / mTimeExpected);
				// Clamping puts the owner at the target when the player was away longer than
				// expected, e.g. dt 6 with expected time 4 gives 1.5, clamped to 1.
				factor = System.Math.Min(factor, 1.0f);
				
				toGo = toGo * factor;
				
				// set position as if we really had moved
				Vector newPos = mFakeModeStartPos + toGo;
				newPos.Y = mFakeModeStartPos.Y;
				mOwner.SteeringController.SetPosition(newPos);
				
				return true;
			}
		}
		
		return false;
	}
	
	private bool TimeOut()
	{
		// Elapsed time since Activate, compared against the doubled expected time.
		double cur = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();
		double dt = cur - mStartTime;
		
		if(dt > mTimeExpected)
			return true;
			
		return false;
	}
	
	public override void Terminate()
	{
		// Stops seek whatever the outcome, so the controller no longer pulls the owner to this
		// target.
		mOwner.SteeringController.DisableSeek();
		
		base.Terminate();
	}
}
//-----------------------------------------------------------------------------
}
