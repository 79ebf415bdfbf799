/*
 * Chooses the goal-thinking brain for an AI-controlled object. It tests the owner's drop-list
 * group memberships in a fixed order and returns the first matching specialised brain, or a plain
 * GoalThink when no group matches.
 */
using ObneZa.AI.Goals;
using ObneZa.AdvObjects;

namespace ObneZa.AI
{
	class BrainFactory
	{
		public static GoalThink CreateBrain(AdvObjectAIControlled _owner)
		{
			// Order decides ties: an owner in several groups gets the brain of the first group
			// tested, so index 3 wins over 1, 4, 5 and 6.
			if (_owner.IsMemberOfDropListGroup(AIProfile.DropListNames[3]))
			{
				return new GoalThink_Officer(_owner);
			}
			if (_owner.IsMemberOfDropListGroup(AIProfile.DropListNames[1]))
			{
				return new GoalThink_PingPoing(_owner);
			}
			if (_owner.IsMemberOfDropListGroup(AIProfile.DropListNames[4]))
			{
				return new GoalThink_Plunderer(_owner);
			}
			if (_owner.IsMemberOfDropListGroup(AIProfile.DropListNames[5]))
			{
				return new GoalThink_Raider(_owner);
			}
			if (_owner.IsMemberOfDropListGroup(AIProfile.DropListNames[6]))
			{
				return new GoalThink_Drone(_owner);
			}
			return new GoalThink(_owner);
		}
	}
}
