using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	/// <summary>
	/// An object whose action points a modifier (AdvObjectModLivingChange) can change.
	/// </summary>
	public interface IModifierActionChange
	{
		/// <summary>
		/// Getter only, so this interface gives no way to replace the LifeValue itself.
		/// </summary>
		LifeValue ActionValue { get; }
	}
}
