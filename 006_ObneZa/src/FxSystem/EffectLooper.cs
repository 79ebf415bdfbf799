/*
 * Declares an Effect subclass that adds only an empty parameterless constructor.
 */
namespace ObneZa.FxSystem
{
	public class EffectLooper : Effect
	{
		#region CTOR

		public EffectLooper()
		{
		}
		#endregion
	}
}
