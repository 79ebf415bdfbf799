using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	/// <summary>
	/// An object whose life points a modifier (AdvObjectModLivingChange) can change.
	/// </summary>
	public interface IModifierLifeChange
	{
		/// <summary>
		/// Getter only, like IModifierActionChange, so the LifeValue cannot be replaced through
		/// this interface.
		/// </summary>
		LifeValue LifeValue { get; }
	}
}
