/*
 * Waits until a set time has passed since activation. Activate stores the world timer's current
 * time and, when Zufall.NextDouble() exceeds 0.7, points the owner's steering aim at a random
 * spot. Process calls ActivateIfInactive and then compares the elapsed time with mTimeOut on each
 * call.
 */
using ObneZa.AI.Math;
using ObneZa.AI.Goals;

using Phase.NET.Base;
using static Phase.NET.Base.Baselib;
using Phase.NET.Modules;
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals
{
	public class GoalIdle : Goal
	{
		private double mStartTime;
		private readonly float mTimeOut;

		// /////////////////////////////////////////////////////////////////////////////
		// /////////////////////////////////////////////////////////////////////////////
		public GoalIdle( AdvObjectAIControlled _owner, float _timeOut )
			: base( _owner )
		{
			mTimeOut = _timeOut;
		}

		// /////////////////////////////////////////////////////////////////////////////
		// /////////////////////////////////////////////////////////////////////////////
		public override void Activate()
		{
			base.Activate();

			mStartTime = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();

			if( Zufall.NextDouble() > 0.7f )
			{
				Vector tempVector = new Vector();
				// X and Z come from Zufall.Next(-1000, 1000) and Y stays 0, so the aim point stays
				// in the horizontal plane.
				tempVector.X = Zufall.Next( -1000, 1000 );
				tempVector.Y = 0;
				tempVector.Z = Zufall.Next( -1000, 1000 );
				mOwner.SteeringController.AimTarget = tempVector;
			}
		}

		// /////////////////////////////////////////////////////////////////////////////
		// /////////////////////////////////////////////////////////////////////////////
		public override Goal.State Process()
		{
			ActivateIfInactive();

			double delta = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime() - mStartTime;

			// The comparison is strict. With a timeout of 5 and a start of 10, time 15 keeps the
			// goal running and time 15.1 completes it.
			if( delta > mTimeOut )
			{
				mState = State.Completed;
				return mState;
			}

			return mState;
		}
	}
}
