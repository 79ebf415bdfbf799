/*
 * Brain for raider monsters that cycles between walking left and attacking the player. Each
 * activation either queues a seek or an attack subgoal and flips mRaidState, so consecutive
 * activations alternate. Once the raider reaches X of 160 or less, it takes one money unit from
 * the player if any is left. After the first theft it dashes right; after the second it flees. A
 * non-fatal hit knocks it 100 units to the right and cancels any seek in progress.
 */
using ObneZa.AI.Goals;
using ObneZa.AI.Math;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.misc;
using ObneZa.libfunc;
using ObneZa.midenor;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.AI.Goals
{
	public class GoalThink_Raider : GoalThink
	{
		private enum RaiderState
		{
			Attack,
			Move
		}

		/// <summary>
		/// Decides which subgoal the next activation queues; starts as Move.
		/// </summary>
		private RaiderState mRaidState;
		/// <summary>
		/// Counts money units taken; the second theft ends the raid with a flee.
		/// </summary>
		private int mMoneyStolen;

		public GoalThink_Raider(AdvObjectAIControlled _owner)
			: base(_owner)
		{
			mRaidState = RaiderState.Move;
		}

		public override void Activate()
		{
			base.Activate();

			if (mOwner.ContainerParent == null || !mOwner.IsInActiveRoom)
			{
				mState = State.Inactive;
				return;
			}
			
			// Theft happens only near the left edge, at X of 160 or less.
			if (mOwner.RoomPos.Pos.X <= 160.0f)
			{
				if (mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.mMoneyValue >= 1)
				{
					mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ChangeMoney(-1);
					mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.PlayEffect("Player_MoneyStolen");
					++mMoneyStolen;
					if (mMoneyStolen < 2)
					{
						Vector goal = new Vector(mOwner.RoomPos.Pos);
						// Next(200) yields 0 to 199, so the raider runs 500 to 699 units right at
						// high speed before attacking.
						goal.X += Baselib.Zufall.Next(200) + 500;
						mOwner.MoveSpeed = 1200.0f;
						AddSubgoalToFront(new GoalSeekToPosition(mOwner, goal, 0, 1, 10f));
						mRaidState = RaiderState.Attack;
						return;
					}
					else
					{
						// The flee goal is processed at once so it starts in this same activation.
						Goal onJob = AddSubgoalToFront(new GoalMidenorFlee(mOwner, 1200.0f));
						onJob.Process();
						mOwner.PlayEffect("Raider_Done");
						return;
					}
				}
				else
				{
					// Without money to steal, the raider skips the leftward move and attacks
					// straight away.
					mRaidState = RaiderState.Attack;
				}
			}
			if (mRaidState == RaiderState.Move)
			{
				Vector goal = new Vector(mOwner.RoomPos.Pos);
				// Example: at X 700 the goal lands between 101 and 300, and anything below 140 is
				// clamped to 140.
				goal.X -= Baselib.Zufall.Next(200) + 400;
				if (goal.X < 140.0f)
				{
					goal.X = 140.0f;
				}
				mOwner.MoveSpeed = 300.0f;
				AddSubgoalToFront(new GoalSeekToPosition(mOwner, goal, 0, 1, 10f));
				mRaidState = RaiderState.Attack;
			}
			else if (mRaidState == RaiderState.Attack)
			{
				AddSubgoalToFront(new GoalAttackTarget(mOwner, mOwner.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur));
				mRaidState = RaiderState.Move;
			}
		}

		protected override bool _HandleMessage(Message _msg)
		{
			// Returning true consumes the message, so the base handler never sees non-fatal hits.
			if (_msg is Message_GotAttacked && (_msg as Message_GotAttacked).Result.ErgebnisValue != KampfResult.Ergebnis.DefenderDead)
			{
				Position3D<float> npos = mOwner.RoomPos.Pos;
				npos.X += 100.0f;
				mOwner.SetPosition(npos.X, npos.Y, npos.Z);
				if (CurrentLocalSubGoal is GoalSeekToPosition)
				{
					CurrentLocalSubGoal.Terminate();
				}
				return true;
			}
			return base._HandleMessage(_msg);
		}
	}
}
