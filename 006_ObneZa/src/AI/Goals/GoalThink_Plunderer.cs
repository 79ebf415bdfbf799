/*
 * Brain for plunderer-type monsters, built on GoalThink. On activation it checks the other objects
 * in the same container for AI objects whose template token is listed in drop list 2. On the first
 * match it switches the owner to attack only when damaged and pushes a heal goal to the front.
 * When hit while below 70 percent life, it pushes one leech goal. When fleeing, it queues two
 * monster spawns drawn at random from drop list 1.
 */
using System;
using System.Linq;

using Phase.NET.Base;

using ObneZa.AI.Math;
using ObneZa.AdvObjects;
using ObneZa.misc;
using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.comexec;

namespace ObneZa.AI.Goals
{
	public class GoalThink_Plunderer : GoalThink
	{
		public GoalThink_Plunderer(AdvObjectAIControlled _owner)
			: base(_owner)
		{
		}

		public override void Activate()
		{
			base.Activate();

			// With no container parent there are no siblings to scan, so the brain goes inactive.
			if (mOwner.ContainerParent == null)
			{
				mState = State.Inactive;
				return;
			}
			var droplist = mOwner.ObjectMgrReference.AdvWorldRef
				.DropManager.DropList_Get(AIProfile.DropListNames[2]);
			if (droplist == null)
			{
				return;
			}
			// The outer loop runs over drop-list entries and the inner loop over siblings; the
			// return after the first match means at most one heal goal is added per activation.
			foreach (BlueprintObject bo in droplist.mDropList)
			{
				foreach (ObjectBase ob in mOwner.ContainerParent.Container.ContainerList)
				{
					// Never heal yourself...
					if (ob != mOwner)
					{
						AdvObjectAIControlled aiob = ob as AdvObjectAIControlled;
						if (aiob != null && aiob.GetTemplateObjectReferenceToken() == bo.mObjectTemplateToken)
						{
							mOwner.ActiveAIProfile.AttackTrigger = AttackTrigger.OnDamageReceived;
							AddSubgoalToFront(new GoalOfficerHeal(mOwner));
							return;
						}
					}
				}
			}
		}

		protected override bool _HandleMessage(Message _msg)
		{
			var result = base._HandleMessage(_msg);
			if (_msg is Message_GotAttacked && mOwner.LifeValue.PercentageFull() < 70.0f)
			{
				Baselib.Zufall.NextDouble();
				// The HasSubgoal check keeps repeated hits from stacking several leech goals.
				if (!HasSubgoal(typeof(GoalPlundererLeech)))
				{
					AddSubgoalToFront(new GoalPlundererLeech(mOwner));
				}
			}
			return result;
		}

		protected override void OnStartedFlee()
		{
			DropList droplist = mOwner.ObjectMgrReference.AdvWorldRef
				.DropManager.DropList_Get(AIProfile.DropListNames[1]);

			if (droplist == null)
			{
				return;
			}

			// The spawn position keeps the owner's position token, but its coordinates are
			// replaced by a nowhere position.
			TokenPosition pos = new TokenPosition(mOwner.PositionToken, 0.0f, 0.0f, 0.0f);

			RoomPosition p = new RoomPosition(0.0f, 0.0f, 0.0f);
			p.SetNowhere();
			pos.Pos = p.Pos;

			int spawnCount = 2;
			// Post-decrement runs the body while the count goes 2 to 1 and 1 to 0, so exactly two
			// spawns are queued.
			while (spawnCount-- > 0)
			{
				string templatename = droplist.mDropList[Baselib.Zufall.Next(droplist.mDropList.Count)].mObjectTemplateToken;
				AdvSysComExecObjectSpawnMonster be =
					new AdvSysComExecObjectSpawnMonster(templatename, null, mOwner, pos, 0, 0, false);
				mOwner.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(be);
			}
		}
	}
}
