using System;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI;
using Phase.NET.Modules;

namespace ObneZa.AI.Goals
{
	///\ingroup aiengine
	public class GoalMidenorFlee : Goal
	{
		#region members

		///\brief the speed in which the midenor will flee away
		private readonly float mSpeed = 0;
		#endregion

		#region contructors

		///\brief constructor
		public GoalMidenorFlee(AdvObjectAIControlled _owner, float _speed)
			: base(_owner)
		{
			// Cannot be interrupted, so fleeing runs until the owner leaves the room or dies.
			mNotInterruptible = true;
			mSpeed = _speed;
		}
		#endregion

		#region methods and properties from base class: Goal

		///\brief activate the midenorFlee goal
		public override void Activate()
		{
			base.Activate();

			// The seek target at 1100 lies beyond the 1024 exit checked in Process.
			// Deceleration.None keeps full speed until the owner is removed.
			mOwner.SteeringController.EnableSeek(new ObneZa.AI.Math.Vector(1100, mOwner.RoomPos.YPos, 0),SteeringController.Deceleration.None);
			mOwner.MoveSpeed = mSpeed;
			mOwner.Orientation = SimpleOrientation.Right;

		}

		///\brief the think process of the robacsflee goal: once the owner has left the room to the right it gets deleted
		public override State Process()
		{
			ActivateIfInactive();


			// Crossing 1024 marks the owner for deletion. The object manager performs the removal.
			if (mOwner.RoomPos.XPos > 1024)
			{
				mOwner.ObjectMgrReference.MarkObjectForDelete(mOwner);
				mState = State.Completed;
			}

			return mState;
		}

		/// <summary>
		/// Answers if this GoalMidenorFlee is the fleeing midenor and dyes, if so.
		/// </summary>
		/// <param name="_msg">Explosion Message to be handled</param>
		protected override bool _HandleMessage(Message _msg)
		{

			// Only the owner's own death reaches base handling. It stops the seek and completes
			// the goal. Every other message is consumed here.
			if (_msg is Message_EntityDeath)
			{
				Message_EntityDeath msgexplosion = _msg as Message_EntityDeath;

				if (msgexplosion.Obj == mOwner)
				{
					mOwner.SteeringController.DisableSeek();
					mState = State.Completed;
					return base._HandleMessage(msgexplosion);
				}
			}
			return true;

		}
		#endregion
	}
}
