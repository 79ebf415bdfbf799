/*
 * Starts an AdvSystem for the MobileLayered2D platform, with the 2D visual factory installed if no
 * factory exists yet. It then checks that the type manager builds the matching 2D class for each
 * visual type in the table, that a copy keeps that class, and that an unmapped type yields null.
 * Shutdown runs in finally, so a failing assertion does not leave the system started.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Interfaces;
using ObneZa.Visual;
using ObneZa.Visual2D;
using VisualSystemXNA2D;
using VisualSystemXNA2D.Core;
using VisualSystemXNA2D.Visual;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	public class VisualFactoryTests {
		[Fact]
		public void TypeManagerCreatesThe2DVisualOfEachMappedType () {
			if (VisualFactory.Instance == null) {
				VisualFactoryXNA2D.Initialize ();
			}
			var adv = new AdvSystem ();
			adv.Startup (AdvSystem.AdvSysTargetPlatform.MobileLayered2D, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			TypeObjectManager types = adv.TypeMgr;
			// The default visual context is set before any visual is created. All ten of its
			// arguments are null, because the test checks only which class comes back.
			types.VisualContextDefaultRef = new VisualManagerContextXNA2D (null, null, null, null, null, null, null, null, null, null);
			// Column 0 holds the TypeObjectType and column 1 the expected class, and the casts in
			// the loop depend on that order.
			var table = new object[,] {
				{ TypeObjectType.VisualDoor, typeof (VisualTypeObjectDoor2D) },
				{ TypeObjectType.VisualItem, typeof (VisualTypeObjectItem2D) },
				{ TypeObjectType.VisualNPC, typeof (VisualTypeObjectNPC2D) },
				{ TypeObjectType.VisualSign, typeof (VisualTypeObjectSign2D) },
				{ TypeObjectType.VisualMonster, typeof (VisualTypeObjectMonster2D) },
				{ TypeObjectType.VisualSearchBox, typeof (VisualTypeObjectSearchbox2D) },
				{ TypeObjectType.VisualSimpleGfx2D, typeof (VisualTypeObjectSimpleGfx2D) },
				{ TypeObjectType.VisualFigurInventoryScreen, typeof (VisualTypeObjectFigurInventoryScreen2D) },
				{ TypeObjectType.VisualObjectInformation, typeof (VisualTypeObjectObjectInformation2D) },
				{ TypeObjectType.VisualFigurActionBubble, typeof (VisualTypeObjectFigurActionBubble2D) },
				{ TypeObjectType.VisualFigurQuestLogScreen, typeof (VisualTypeObjectFigurQuestLogScreen2D) },
				{ TypeObjectType.VisualFigurJournalScreen, typeof (VisualTypeObjectFigurJournalScreen2D) },
				{ TypeObjectType.VisualSkillInformation, typeof (VisualTypeObjectSkillInformation2D) },
				{ TypeObjectType.VisualFigurInventorySackIcon, typeof (VisualTypeObjectFigurInventorySackIcon2D) },
				{ TypeObjectType.VisualFigurQuestLogIcon, typeof (VisualTypeObjectFigurQuestLogIcon2D) },
				{ TypeObjectType.VisualFigurUMapIcon, typeof (VisualTypeObjectFigurUmapIcon2D) },
				{ TypeObjectType.VisualFigurJournalIcon, typeof (VisualTypeObjectFigurJournalIcon2D) },
			};
			try {
				// GetLength(0) is the number of rows, 17 here, so each mapped type is tried once.
				for (int i = 0; i < table.GetLength (0); i++) {
					VisualTypeObject visual = types.CreateNewVisualTypeObject ((TypeObjectType)table[i, 0]);
					Assert.IsType ((Type)table[i, 1], visual);
					// every visual in play is a copy of the registered one (TypeObjectManager.CreateVisualTypeObject)
					Assert.IsType ((Type)table[i, 1], visual.CopyMe ());
				}
				// the factory maps no info window of NPCs, and the type manager has no default for it
				Assert.Null (types.CreateNewVisualTypeObject (TypeObjectType.VisualNPCInfo));
			} finally {
				// Shutdown runs even when an assertion above throws, so the started system is not
				// left running.
				adv.Shutdown ();
			}
		}
	}
}
