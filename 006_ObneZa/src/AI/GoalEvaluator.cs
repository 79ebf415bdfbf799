/*
 * Base for AI goal evaluators: it keeps a weight, rates every entity's desirability as 0 and sets
 * no goal unless a subclass overrides it.
 */
using ObneZa.AdvObjects;

namespace ObneZa.AI
{
	public class GoalEvaluator
	{
		private float mGoalWeight = 1;

		public GoalEvaluator(float _weight)
		{
			mGoalWeight = _weight;
		}

		public virtual float ComputeDesirability(AdvObjectAIControlled _entity)
		{
			return 0f;
		}

		public virtual void SetGoal(AdvObjectAIControlled _entity)
		{

		}
	}
}
