/// \file QuestTypes.cs
/// \brief Start and target conditions of the Bunker quests.
/// \ingroup QuestEngine

namespace ObneZa.questengine
{
	/// <summary>
	/// Condition types used to start a quest and to solve it
	/// </summary>
	/// <ingroup>QuestEngine</ingroup>
	public enum QuestTypes
	{
		/// <summary> not set </summary>
		Unknown,
		/// <summary> enter the room with the token </summary>
		FindRoom,
		/// <summary> kill the monster with the token </summary>
		KillMonster,
		/// <summary> kill monsters of the template token </summary>
		KillMonsterType,
		/// <summary> get the item with the token </summary>
		CollectItem,
		/// <summary> get items of the template token </summary>
		CollectItemType,
		/// <summary> get all items of the token list </summary>
		CollectItemList,
		/// <summary> execute the trigger with the token </summary>
		ExecuteTrigger,
	}
}
