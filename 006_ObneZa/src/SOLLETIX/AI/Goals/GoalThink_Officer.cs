/*
 * Plunderer goal logic whose owner's AI profile switches to attacking only once the owner has
 * taken damage.
 */
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals
{
	public class GoalThink_Officer : GoalThink_Plunderer
	{
		public GoalThink_Officer(AdvObjectAIControlled _owner)
			: base(_owner)
		{
			// Officers don't flee...
			mOwner.ActiveAIProfile.AttackTrigger = AttackTrigger.OnDamageReceived;
		}
	}
}
