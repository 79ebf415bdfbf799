using System;

namespace ObneZa.AdvType
{
	/// <summary>
	/// The kind of a TypeObject / VisualTypeObject; the TypeObjectManager creates the templates by it
	/// and the XML type data stores it in mObjectType.
	/// </summary>
	public enum TypeObjectType
	{
		/// <summary>
		/// First member, so it has value 0 and default(TypeObjectType) is Invalid.
		/// </summary>
		Invalid,
		// visuals
		VisualBase,
		/// <summary>
		/// XmlSerializer stores these by name. Renaming a member breaks saved XML; inserting one
		/// shifts the numbers of all later members.
		/// </summary>
		VisualDoor,
		VisualItem,
		VisualLiving,
		VisualFigur,
		VisualMonster,
		VisualNPC,
		VisualNPCInfo,
		VisualSign,
		VisualSignBig,
		VisualLock,
		VisualRoom,
		VisualRoomStatus,
		VisualSearchBox,
		VisualSearchBoxState,
		VisualSimpleGfx2D,
		VisualSimpleGfxSwitch,
		VisualSoundStandard,
		VisualStatusIconLine,
		VisualDynamic,
		VisualDynamicEffectGeneric,
		VisualGroundIcon,
		VisualProjectileBullet,
		VisualExplosion,
		VisualMoveFxController,
		VisualUMap,
		VisualInfoWindow,
		VisualObjectInformation,
		VisualSkillInformation,
		VisualArmorInfo,
		VisualWeaponInfo,
		VisualFigurStateBox,
		VisualFigurStateBoxExtended,
		VisualNPCStateBox,
		VisualCompanionStateBox,
		VisualFigurActionBubble,
		// screens
		VisualFigurInventoryScreen,
		VisualFigurQuestLogScreen,
		VisualFigurJournalScreen,
		// icons
		VisualFigurInventorySackIcon,
		VisualFigurQuestLogIcon,
		VisualFigurUMapIcon,
		VisualFigurJournalIcon,
		// 3D Ogre Visual Types
		Visual3DOgre,
		Visual3DOgreStaticStandard,
		Visual3DOgreAnimateStandard,
		Visual3DOgreRoom,
		Visual3DOgreFigur,
		Visual3DOgreDoor,
		Visual3DOgreCollisionFrame,
		Visual3DOgreLiving,
		Visual3DOgreProjectile,
		Visual3DOgreKey,
		Visual3DOgreLock
	}
}
