/*
 * Combines steering behaviours, kept as bits for seek, separation, leap, gravity and death spin,
 * into one force. It integrates that force into the owner's velocity and room position each frame.
 * Seek and leap keep their target data between frames. ComputeFinalSteeringForce adds forces in
 * the order gravity, leap, separation, seek, clamping each, and a leap under way suppresses the
 * rest. Process acts only on owners in the active room, moves the owner, then stores the velocity
 * actually achieved as its trajectory.
 */
using System;
using System.Collections.Generic;
using ObneZa.AdvObjects;
using ObneZa.AI.Math;
using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AI
{
//-----------------------------------------------------------------------------
public class SteeringController
{
	protected AdvObjectAIControlled mOwner;
	protected SteeringMode mCurrentMode;
	// steering behaviours
	[Flags] protected enum SteerMode {None = 0, Seek = 1 << 0, Separate = 1 << 1, LeapAt = 1 << 2, Gravity = 1 << 3, DeathSpin = 1 << 4};
	/// <summary>
	/// Bit set of active behaviours; On is true only when every bit of its argument is set.
	/// </summary>
	protected SteerMode mActiveModes;
	// seek data
	protected AI.Math.Vector mSeekTarget;
	/// <summary>
	/// The numeric value times 2 is the slowdown radius: Fast 2, Normal 4, Slow 6 units. None skips
	/// slowing.
	/// </summary>
	public enum Deceleration {None = 0, Fast = 1, Normal = 2, Slow = 3};
	protected Deceleration mSeekDeceleration;
	protected bool mCanTurnInAir;
	/// <summary>
	/// Multiplier on MoveSpeed used by seek, leap launch and travel-time estimates; 1 is full
	/// speed.
	/// </summary>
	protected float mRelativeSpeed = 1.0f;
	public float RelativeSpeed
	{
		get { return mRelativeSpeed; }
		set { mRelativeSpeed = value; }
	}
	// leap data
	protected AdvObject mLeapTarget;
	protected float mLeapDistance;
	protected AI.Math.Vector mLeapVector;
	protected enum LeapState {Ground, Rising, Falling};
	/// <summary>
	/// Ground waits for a valid take-off, Rising lasts until the owner nears the raised target
	/// height, and Falling lasts until landing.
	/// </summary>
	protected LeapState mLeapState;

	protected float mSeparationFactor = 1.0f;

	protected float mTurnSpeed = 0.15f;
	public float TurnSpeed
	{
		get { return mTurnSpeed; }
		set { mTurnSpeed = value; }
	}
	// check steering behaviours
	private bool On(SteerMode _mode)
	{
		return (mActiveModes & _mode) == _mode;
	}
	public bool IsSeekEnabled() { return On(SteerMode.Seek); }
	public bool IsSeparateEnabled() { return On(SteerMode.Separate); }
	public bool IsLeapAtEnabled() { return On(SteerMode.LeapAt); }
	public bool IsGravityEnabled() { return On(SteerMode.Gravity); }
	public bool IsDeathSpinEnabled() { return On(SteerMode.DeathSpin); }
	
	public bool CanTurnInAir
	{
		get { return mCanTurnInAir; }
		set { mCanTurnInAir = value; }
	}
	
	protected AI.Math.Vector mAimTarget;
	public AI.Math.Vector AimTarget
	{
		get { return mAimTarget; }
		set { mAimTarget = value; }
	}
		
	// turn on steering behaviours
	public void EnableSeek(AI.Math.Vector _target, Deceleration _dec)
	{
		mActiveModes |= SteerMode.Seek;
		mSeekTarget = _target;
		mSeekDeceleration = _dec;
	}
	/// <summary>
	/// Turns seek back on with the last stored target and deceleration; with no stored target it
	/// only logs a warning.
	/// </summary>
	public void EnableSeek()
	{
		if( mSeekTarget != null )
		{
			mActiveModes |= SteerMode.Seek;
		}
		else
		{
			BLLog.DefaultLogsys.LogWarning("Reenabling seek without target!");
		}
	}
	public void EnableSeparation(float _factor)
	{
		mActiveModes |= SteerMode.Separate;
		mSeparationFactor = _factor;
	}
	public void EnableLeapAt(AdvObject _target, float _distance)
	{
		mActiveModes |= SteerMode.LeapAt;
		mLeapDistance = _distance;
		mLeapTarget = _target;
		// Reset to Ground so each new leap passes the take-off checks again.
		mLeapState = LeapState.Ground;
	}
	public void EnableGravity()
	{
		mActiveModes |= SteerMode.Gravity;
	}
	public void EnableDeathSpin()
	{
		mActiveModes |= SteerMode.DeathSpin;
	}
	// turn off steering behaviours
	public void DisableSeek() 
	{ 
		if(!IsSeekEnabled())
			return;
		mActiveModes &= ~SteerMode.Seek; 
	}
	public void DisableSeparation() 
	{ 
		if(!IsSeparateEnabled())
			return;
		mActiveModes &= ~SteerMode.Separate; 
	}
	public void DisableLeapAt() 
	{ 
		if(!IsLeapAtEnabled())
			return;
		mActiveModes &= ~SteerMode.LeapAt; 
	}
	public void DisableGravity() 
	{ 
		if(!IsGravityEnabled())
			return;
		mActiveModes &= ~SteerMode.Gravity; 
	}
	public void DisableDeathSpin() 
	{ 
		if(!IsDeathSpinEnabled())
			return;
		mActiveModes &= ~SteerMode.DeathSpin; 
	}
	
	public SteeringController(AdvObjectAIControlled _owner)
	{
		mOwner = _owner;
	}

	/// <summary>
	/// Returns the desired velocity toward the target minus the current trajectory, so adding it
	/// steers the velocity toward the desired one. Desired speed is MoveSpeed times RelativeSpeed,
	/// reduced when facing away and near the target.
	/// </summary>
	private AI.Math.Vector ComputeSeekForce(AI.Math.Vector _targetPos, Deceleration _dec)
	{
		AI.Math.Vector curPos = (AI.Math.Vector)mOwner.RoomPos.Pos;
		AI.Math.Vector diff = _targetPos - curPos;
		float distance = diff.Normalize();
		
		float angleToTarget = mOwner.TargetSystem.AngleToTarget(_targetPos);
		float oSpeedFactor;
		// For a positive angle the factor is min(1, 1/angle): angle 2 halves the speed, while
		// angles up to 1 keep full speed.
		if(angleToTarget != 0)
			oSpeedFactor = System.Math.Min(1.0f, 1.0f / angleToTarget);
		else
			oSpeedFactor = 1.0f;
				
		// At zero distance the target is reached and no force is produced.
		if(distance > 0)
		{
			if(_dec == Deceleration.None)
			{
				diff *= mOwner.MoveSpeed * RelativeSpeed * oSpeedFactor;
				return diff - mOwner.Trajectory;
			}
			
			diff *= mOwner.MoveSpeed * RelativeSpeed * oSpeedFactor;
			
			// magic deceleration
			float decelTargetDist = (float)_dec * 2;
			// Inside the radius speed scales with distance: Normal gives radius 4, so at distance
			// 1 the desired speed is a quarter.
			if(distance < decelTargetDist)
			{
				float additionalSpeedFactor = distance / decelTargetDist;
				diff *= additionalSpeedFactor;
			}
			
			return diff - mOwner.Trajectory;
		}
		
		return new AI.Math.Vector(0,0,0);
	}
	
	/// <summary>
	/// Each other object adds diff/distance after Normalize, so nearer objects push harder, e.g.
	/// one 2 units away adds a push of 0.5.
	/// </summary>
	private AI.Math.Vector ComputeSeparationForce(List<AdvObject> _separateFrom)
	{
		AI.Math.Vector currentForce = new AI.Math.Vector();
		foreach(AdvObject obj in _separateFrom)
		{
			if(obj == mOwner)
				continue;
			
			AI.Math.Vector diff = new AI.Math.Vector(mOwner.RoomPos) - new AI.Math.Vector(obj.RoomPos);
			float distance = diff.Normalize();
			currentForce += (diff / distance);
		}
		return currentForce;
	}
	
	private AI.Math.Vector ComputeLeapAtForce()
	{
		AI.Math.Vector pos = (AI.Math.Vector)mOwner.RoomPos.Pos;
		AI.Math.Vector targetPos = (AI.Math.Vector)mLeapTarget.RoomPos.Pos;
		// Aims 0.9 units above the target's position.
		targetPos.Y += 0.9f;

		switch(mLeapState)
		{
		case LeapState.Ground:
			// Take-off needs the owner on the ground, facing within π/8 of the target and no
			// farther than mLeapDistance. Otherwise no force is returned and the phase stays
			// Ground.
			if(!mOwner.mIsOnGround)
				return new AI.Math.Vector();

			// test if we are too far off
			if(mOwner.TargetSystem.AngleToTarget(targetPos) > (System.Math.PI / 8.0f) )
				return new AI.Math.Vector();
			
			mLeapVector = targetPos - pos;
			float distance = mLeapVector.Normalize();

			if(distance > mLeapDistance)
				return new AI.Math.Vector();
			
			
			// The horizontal launch is twice MoveSpeed, scaled by RelativeSpeed; the vertical part
			// then adds 2 × 9.81 = 19.62.
			mLeapVector *= mOwner.MoveSpeed * 2.0f;
			mLeapVector *= RelativeSpeed;
			mLeapVector.Y += 2.0f * 981.0f / 100.0f; // H(LEAP) * 2 * m/(s²)
			
			mLeapState = LeapState.Rising;
			return mLeapVector;
			
		case LeapState.Rising:
			// look for hihgest point of jump
			if( targetPos.Y - pos.Y < 0.1f )
			{
				// Within 0.1 of the raised target height the vertical part becomes a downward 9.81
				// and the phase switches to Falling.
				mLeapVector.Y = -981.0f / 100.0f; // m/(s²)
				mLeapState = LeapState.Falling;
			}
			
			// Landing ends the leap from either airborne phase: the vector is dropped, the brain
			// gets Message_LeapFinished, and no force is returned.
			if(mOwner.mIsOnGround)
			{
				// ended just now
				mLeapState = LeapState.Ground;
				mLeapVector = null;
				mOwner.Brain.HandleMessage(new Message_LeapFinished());
				return new AI.Math.Vector();
			}
			
			return mLeapVector;
			
		case LeapState.Falling:
			
			if(mOwner.mIsOnGround)
			{
				// ended just now
				mLeapState = LeapState.Ground;
				mLeapVector = null;
				mOwner.Brain.HandleMessage(new Message_LeapFinished());
				return new AI.Math.Vector();
			}
			
			return mLeapVector;
		}
		
		return new AI.Math.Vector();
	}
	
	/// <summary>
	/// Returns zero here; being virtual, a derived controller can supply a gravity force.
	/// </summary>
	protected virtual AI.Math.Vector ComputeGravity()
	{
		return new AI.Math.Vector();
	}
	

	
	/// <summary>
	/// Limits a single force to MoveSpeed × 30 + 9.81 before adding it, e.g. MoveSpeed 2 gives
	/// 69.81. Only the added force is limited, not the sum. False, which stops accumulation, comes
	/// only when that limit is not positive.
	/// </summary>
	private bool AccumulateForce(ref AI.Math.Vector _runningTotal, AI.Math.Vector _forceToAdd)
	{
		float currentForce = _runningTotal.Length();
		float maxVectorLength = mOwner.MoveSpeed * 30.0f + (9.81f * 1.0f);
		if(maxVectorLength <= 0 )		
			return false;
				
		float forceToAdd = _forceToAdd.Length();
		if (forceToAdd < maxVectorLength)
		{
			_runningTotal = _runningTotal + _forceToAdd;
		}
		else
		{
			forceToAdd = maxVectorLength;
			_forceToAdd.Normalize();
			_runningTotal = _runningTotal + (_forceToAdd * forceToAdd);
		}

		return true;
	}
	protected AI.Math.Vector ComputeFinalSteeringForce()
	{
		AI.Math.Vector steeringForce = new AI.Math.Vector();

		// gravity
		if (IsGravityEnabled())
		{
			AI.Math.Vector gravitational = ComputeGravity();
			if(!AccumulateForce(ref steeringForce, gravitational))
				return steeringForce;
		}

		// Requires the active profile's CanLeap. A nonzero leap force returns at once, so
		// separation and seek are skipped while leaping.
		if (IsLeapAtEnabled()  && mOwner.ActiveAIProfile.CanLeap)
		{
			AI.Math.Vector intended = ComputeLeapAtForce();
			if(!AccumulateForce(ref steeringForce, intended))
				return steeringForce;
			// while leaping, no other force is added
			if(steeringForce.Length() > 0.0001f)
				return steeringForce;
		}

		// compute seperation
		if (IsSeparateEnabled())
		{
			// separate from objects that are in the current container
			List<AdvObject> objects = new List<AdvObject>();
			
			// Only AdvObjectFigur entries of the owner's container take part, the owner included;
			// ComputeSeparationForce skips the owner itself.
			foreach(ObjectBase o in mOwner.ContainerParent.Container.ContainerList)
			{
				if( o is AdvObjectFigur)
				{
					objects.Add(o as AdvObject);
				}
			}
			
			AI.Math.Vector intended = ComputeSeparationForce(objects);
			// mSeparationFactor scales the push before it is clamped.
			if(!AccumulateForce(ref steeringForce, intended * mSeparationFactor))
				return steeringForce;
		}

		// seek
		if (IsSeekEnabled() && mSeekTarget != null)
		{
			AI.Math.Vector intended = ComputeSeekForce(mSeekTarget, mSeekDeceleration);
			if(!AccumulateForce(ref steeringForce, intended))
				return steeringForce;
		}
		
		return steeringForce;		
	}
	
	public virtual void Process(double _frameTime)
	{
		if(!mOwner.IsInActiveRoom)
			return;

		AI.Math.Vector Velocity = mOwner.Trajectory;
		AI.Math.Vector SteeringForce = ComputeFinalSteeringForce();

			
		
		// A near-zero total stops the owner outright instead of letting the old trajectory carry
		// on.
		if(SteeringForce.Length() < 0.001 )
		{
			mOwner.Trajectory = new Position3D<float>(0,0,0);
			return;
		}

		
		// Euler step: velocity += force × dt, then displacement = velocity × dt. Only X and Y
		// move; Z is set to 0.
		AI.Math.Vector newTrajectory = Velocity + (SteeringForce * (float)_frameTime);
		
		mOwner.Trajectory = newTrajectory;
		
		newTrajectory = newTrajectory * (float)_frameTime;
		
	
		AI.Math.Vector oldPos = (Position3D<float>)mOwner.RoomPos.Pos ;
		
		newTrajectory.CheckValid();
		SetPosition(new AI.Math.Vector(mOwner.RoomPos.XPos + newTrajectory.X, mOwner.RoomPos.YPos + newTrajectory.Y, 0));		
		
		AI.Math.Vector newPos = (Position3D<float>)mOwner.RoomPos.Pos ;
		
		// Velocity is rebuilt from the actual displacement, so any change SetPosition makes to the
		// requested position shows up in the next frame's trajectory.
		AI.Math.Vector oVelocity = newPos - oldPos;
		oVelocity = oVelocity * (1.0f / (float)_frameTime);
		
		mOwner.Trajectory = oVelocity;
	}

	/// <summary>
	/// Straight-line distance over MoveSpeed × RelativeSpeed, e.g. distance 10 at speed 4 and
	/// relative 0.5 takes 5.
	/// </summary>
	public float ComputeTimeToReachDestination(AI.Math.Vector _dest)
	{
		AI.Math.Vector curPos = new AI.Math.Vector(mOwner.RoomPos.Pos);
		float distance = (_dest - curPos).Length();
		
		return (distance / (mOwner.MoveSpeed * RelativeSpeed));
	}
	
	public float ComputeDistanceToDestination(Position3D<float> _dest)
	{
		AI.Math.Vector dest = new AI.Math.Vector(_dest);
		AI.Math.Vector curPos = new AI.Math.Vector(mOwner.RoomPos.Pos);
		return (dest - curPos).Length();
	}

	public void SetPosition(AI.Math.Vector _newpos)
	{
		// Keeps the owner in its current position container, using all three coordinates.
		mOwner.SetPosition(mOwner.PositionToken, _newpos.X, _newpos.Y, _newpos.Z);
	}
}
//-----------------------------------------------------------------------------
}
