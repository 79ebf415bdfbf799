using System;
using ObneZa.AdvSys;
using ObneZa;


namespace ObneZa.AdvType
{
	/// <summary>
	/// Serializable class for storing and retrieving the TypeObjectManager data objects.
	/// As the serializer can't reference back (references get duplicated in the process), the idea is to
	/// store the object references as TokensToFiles and restore them back during writing! :)
	/// </summary>
	[Serializable]
	public class TypeObjectManagerData : AdvObjectManagerData
	{
		/// <summary>
		/// Early data really doesn't need anything to store, so defaults to 0.0
		/// </summary>
		public TypeObjectManagerData() : base() {}

		/// <param name="_movetime">The move time to store</param>
		public TypeObjectManagerData(float _movetime) : base(_movetime) {}

	}
}
