/*
 * Drives a drone enemy's AI goal list and its reactions to combat messages. Activate either sends
 * the drone at the player once it is at or left of x = 160, or moves it further left: it queues a
 * seek to a random point, then an idle pause. While the drone is in its starting Spectral
 * dimension, a hit that leaves its life at or below 10 switches it to Physical once and refills
 * its life. In Physical mode, each attack it makes adds 100 life points. Physical hits can
 * randomly knock it to the right and clear its movement and attack goals.
 */
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.AI;
using ObneZa.AI.Math;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.midenor;

namespace ObneZa.AI.Goals
{
	public class GoalThink_Drone : GoalThink
	{
		public GoalThink_Drone(AdvObjectAIControlled _owner)
			: base(_owner)
		{
			mOwner.mAttackDimensionType = AttackDimensionType.Spectral;
		}
		public override void Activate()
		{
			base.Activate();

			// A drone with no container parent, or one outside the active room, goes inactive
			// without queuing any subgoals.
			if(mOwner.ContainerParent == null || !mOwner.IsInActiveRoom)
			{
				mState = State.Inactive;
				return;
			}

			if(mOwner.RoomPos.Pos.X <= 160)
			{
				AddSubgoalToFront(new GoalAttackTarget(mOwner, mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur, true));
			}
			else
			{
				// An existing seek goal means a move is already planned, so Activate leaves the
				// goal list as it is.
				if (HasSubgoal(typeof(GoalSeekToPosition)))
					return;

				Vector seekLoc = new Vector(mOwner.RoomPos.Pos);
				// The target lies 400 plus a random amount to the left. For example, from x = 700
				// with a random value of 50 the target is x = 250. From x = 500 with 100, the
				// target would be 0 and is clamped to 140 below.
				seekLoc.X -= Baselib.Zufall.Next(200) + 400; 
				
				if (seekLoc.X < 140)
					seekLoc.X = 140;

				mOwner.MoveSpeed = 300 + Baselib.Zufall.Next(600);

				// The idle lasts 1 plus twice a random fraction. Seek is added to the front after
				// Idle, so the seek sits ahead of the pause.
				AddSubgoalToFront(new GoalIdle(mOwner, (float)(Baselib.Zufall.NextDouble() * 2 + 1)));
				AddSubgoalToFront(new GoalSeekToPosition(mOwner, seekLoc, 0, 1, 10f));
			}
		}
		protected override bool _HandleMessage(Message _msg)
		{
			if (_msg is Message_GotAttacked)
			{
				Message_GotAttacked m = _msg as Message_GotAttacked;

				// Hits that kill the drone skip the dimension switch and the knock-back, but the
				// message is still consumed.
				if (m.Result.ErgebnisValue != KampfResult.Ergebnis.DefenderDead)
				{
					// The Spectral check makes this switch happen only once: after it, the
					// dimension is Physical and this branch cannot run again.
					if (mOwner.LifeValue.PercentageFull() <= 10 && mOwner.mAttackDimensionType == AttackDimensionType.Spectral)
					{
						mOwner.mAttackDimensionType = AttackDimensionType.Physical;				

						if(mOwner is AdvObjectMonster)
						{
							(mOwner as AdvObjectMonster).ShowDimension = AdvObjectMonster.ShowDimensionType.Show;
						}
						else
						{
							BLLog.DefaultLogsys.LogError("The owner is not a monster");
						}
	
						// The switch comes with a full heal, so dropping to the low-life threshold
						// brings a second life bar in the other dimension.
						mOwner.LifeValue.LifePoints = mOwner.LifeValue.LifePointsMax;
					}
					if (m.Result.AngriffElementKopie.AttackDimensionType == AttackDimensionType.Physical)
					{
						// There is a 0.4 chance of being knocked right by 100 plus a random
						// amount, capped at x = 800. From x = 750 with a random 20, the raw 870
						// becomes 800.
						if (Baselib.Zufall.NextDouble() < 0.4f)
						{
							Position3D<float> newPos = mOwner.RoomPos.Pos;
							newPos.X += 100 + Baselib.Zufall.Next(250);

							if (newPos.X > 800f)
								newPos.X = 800;

							mOwner.SetPosition(newPos.X, newPos.Y, newPos.Z);

							// The current seek and attack goals point to places that no longer fit
							// after the jump, so both are dropped.
							RemoveAllSubgoals(typeof(GoalSeekToPosition));
							RemoveAllSubgoals(typeof(GoalAttackTarget));
						}
					}
				}
				return true;
			}
			else if (_msg is Message_ExecutedAttack)
			{
				// In Physical mode each executed attack heals 100 points, with no cap against
				// LifePointsMax here.
				if (mOwner.mAttackDimensionType == AttackDimensionType.Physical)
				{
					mOwner.LifeValue.LifePoints += 100;
				}

				return true;
			}
			else if (_msg is Message_EnemyInSameRoom || _msg is Message_EnemyInSight)
			{
				// Enemy sighting messages are consumed here so the base think goal never reacts to
				// them for a drone.
				return true;
			}

			return base._HandleMessage(_msg);
		}
	}
}
