using System;
using System.Collections.Generic;


namespace ObneZa.AdvSys
{
	/// <summary>
	/// Serializable class for storing and retrieving the ObjectBaseManager & derived classes data objects.
	/// As the serializer can't reference back (references get duplicated in the process), the idea is to
	/// store the object references as TokensToFiles and restore them back during writing! :)
	/// </summary>
	[Serializable]
	public class ObjectBaseManagerData
	{
		/// <summary>
		/// Stores sorted objects
		/// </summary>
		public List<ObjectBaseData> mObjectRegister;


		/// <summary>
		/// Except creating the array, there is actually nothing to store
		/// </summary>
		public ObjectBaseManagerData() 
		{
			// Created here so a new or empty manager always holds a list to add to instead of
			// null.
			mObjectRegister = new List<ObjectBaseData>();
		}

	}


	/// <summary>
	/// AdvObjectManagerData to restore token verifier
	/// </summary>
	[Serializable]
	public class AdvObjectManagerData : ObjectBaseManagerData
	{
		/// <summary>
		/// Holds the time to jump as move credits to AdvObjects at next move cycle call
		/// </summary>
		public float mMoveTimeElapsed;


		/// <summary>
		/// Early data really doesn't need anything to store, so defaults to 0.0
		/// </summary>
		public AdvObjectManagerData() 
		{
            // Zero means no move credit is carried into the first move cycle.
            mMoveTimeElapsed = 0.0f;
		}

		/// <param name="_movetime">The move time to store</param>
		public AdvObjectManagerData(float _movetime) 
		{
			// Stored as given with no range check, so negative values pass through unchanged.
			mMoveTimeElapsed = _movetime;
		}

	}

}
