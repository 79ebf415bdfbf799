/*
 * Writes a types file, an objects file and a system file to a temp folder and loads them without
 * graphics: the AdvSystem reads the types and the unique ID counter, then two AdvObjectManagers
 * for objects and templates are started and linked to the type manager before the objects file is
 * read. It checks that the item sits in its room's container, that visual tokens resolve to visual
 * type objects, and that unknown or wrong-kind tokens give null.
 */
using System;
using System.IO;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual2D;
using Phase.NET.Base;
using Xunit;

namespace Game.Tests.ObneZa {
	public class ObjectLoadingTests {
		/// <summary>
		/// A room visual and an item visual, each with its gfx token.
		/// </summary>
		const string TypesXml = @"<TypeObjectManagerData xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <mObjectRegister>
    <ObjectBaseData xsi:type=""VisualTypeObjectDataRoom""><Token>VIS_ROOM</Token><Active>true</Active>
      <mObjectType>VisualRoom</mObjectType><mGfxToken>GFX_HALL</mGfxToken><mLayerDataToken>not-set</mLayerDataToken></ObjectBaseData>
    <ObjectBaseData xsi:type=""VisualTypeObjectItemData""><Token>VIS_ITEM</Token><Active>true</Active>
      <mObjectType>VisualItem</mObjectType><mGfxToken>GFX_KEY</mGfxToken></ObjectBaseData>
  </mObjectRegister>
</TypeObjectManagerData>";

		/// <summary>
		/// ROOM_HALL lists ITEM_KEY in its container and the item names ROOM_HALL as its position,
		/// so the data holds both sides of the link.
		/// </summary>
		const string ObjectsXml = @"<AdvObjectManagerData xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
  <mObjectRegister>
    <ObjectBaseData xsi:type=""AdvObjectRoomData""><Token>ROOM_HALL</Token><Active>true</Active>
      <mContainer><mInitialized>true</mInitialized><mCountMax>100</mCountMax><mContainerHolder>ROOM_HALL</mContainerHolder>
        <mListObjects><string>ITEM_KEY</string></mListObjects></mContainer>
      <mObjectType>Room</mObjectType><mVisualTokens><string>VIS_ROOM</string></mVisualTokens></ObjectBaseData>
    <ObjectBaseData xsi:type=""AdvObjectItemData""><Token>ITEM_KEY</Token><Active>true</Active>
      <mObjectType>Item</mObjectType><mPositionToken>ROOM_HALL</mPositionToken>
      <mVisualTokens><string>VIS_ITEM</string></mVisualTokens></ObjectBaseData>
  </mObjectRegister>
</AdvObjectManagerData>";

		[Fact]
		public void LoadsTypesAndObjectsAndFindsItemInRoom () {
			var dir = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
			Directory.CreateDirectory (dir);
			File.WriteAllText (Path.Combine (dir, "types.xml"), TypesXml);
			File.WriteAllText (Path.Combine (dir, "object.xml"), ObjectsXml);
			File.WriteAllText (Path.Combine (dir, "system.xml"), "<AdvSysData><mUniqueIDCounter>7</mUniqueIDCounter></AdvSysData>");
			var sys = new AdvSystem ();
			try {
				// AdvSystem: without BasicSystem there is no graphics; Load reads the types and the system file
				sys.Startup (AdvSystem.AdvSysTargetPlatform.MobileLayered2D, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
				sys.Load (Path.Combine (dir, "types.xml"), Path.Combine (dir, "system.xml"));
				// The counter read as 7 gives "ITEM_DYN7": the prefix, "_DYN", then the counter.
				Assert.Equal ("ITEM_DYN7", sys.CreateDynamicToken ("ITEM"));	// the system file's counter goes on

				// as AdvWorld.StartUp joins the object managers (the world itself needs game data and a screen)
				var objects = new AdvObjectManager ();
				var templates = new AdvObjectManager ();
				objects.StartUp (null, sys.ParseLog);
				templates.StartUp (null, sys.ParseLog);
				sys.TypeMgr.SetReferences (null, objects);
				objects.LoadFromXML (new AdvSystemContext (null, objects, templates, new Timer ()), Path.Combine (dir, "object.xml"));

				var room = objects.GetRoomForToken ("ROOM_HALL");
				var item = Assert.IsType<AdvObjectItem> (objects.GetAdvObject ("ITEM_KEY"));
				Assert.NotNull (room);
				Assert.Equal ("ROOM_HALL", item.PositionToken);
				// The item's ContainerParent is the same room instance the manager returns.
				Assert.Same (room, item.ContainerParent);
				Assert.Contains (item, room.Container.ContainerList);
				Assert.IsAssignableFrom<VisualTypeObjectRoom> (sys.TypeMgr.GetTypeForToken ("VIS_ROOM"));
				var vis = sys.TypeMgr.CreateVisualTypeObject (item.VisualTokens[0]);
				Assert.IsAssignableFrom<VisualTypeObjectItem> (vis);
				Assert.Equal ("GFX_KEY", vis.mGfxToken);

				// unknown tokens and a non-room token are not found
				Assert.Null (objects.GetAdvObject ("ITEM_NONE"));
				// A token that exists but names an item gives no room.
				Assert.Null (objects.GetRoomForToken ("ITEM_KEY"));
				Assert.Null (sys.TypeMgr.CreateVisualTypeObject ("VIS_NONE"));
			} finally {
				// Shutdown and deletion of the temp folder run even when an assertion fails.
				sys.Shutdown ();
				Directory.Delete (dir, true);
			}
		}
	}
}
