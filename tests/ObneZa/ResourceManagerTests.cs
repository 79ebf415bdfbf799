/*
 * Starts a UnifiedGameResourceManager on a temp folder with a generated resmainindex.xml and a
 * fake gfx system, then checks how index entries become tokens. Text resources load from files
 * relative to the folder, bitmaps are created once per token through the gfx system, and unknown
 * tokens, mismatched types, unknown keywords and duplicate tokens are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObneZa.libfunc;
using ObneZa.res;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.ObneZa {
	public class ResourceManagerTests {
		/// <summary>Gfx system that hands out a recorded fake bitmap for every file.</summary>
		private class FakeGfxSys : IGfxSys {
			/// <summary>
			/// Records each filename passed to CreateBitmap so tests can count and check bitmap
			/// loads.
			/// </summary>
			public readonly List<string> Created = new List<string> ();
			public override IScreen Screen { get { return null; } }
			public override Rectangle2D<float> ScreenOffsets { get { return new Rectangle2D<float> (); } }
			public override void SwitchFullScreen (bool _fullScreen, bool _scaling) { }
			public override IBitmap2D CreateBitmap (string _filename) {
				this.Created.Add (_filename);
				// Each call hands out a new fake, so getting the same bitmap twice shows the
				// manager kept the first.
				return new Fake<IBitmap2D> ().Object;
			}
			public override IDrawableBitmap2D CreateDrawableBitmap (int _width, int _height) { return null; }
			public override void ScreenShot (string _targetFile) { }
		}

		/// <summary>
		/// One index entry; the keyword picks the resource type.
		/// </summary>
		private static string Entry (string _token, string _file, string _keyword) {
			return "<ResourceBasicObject><ResourceToken>" + _token + "</ResourceToken><RealFilename>" + _file
				+ "</RealFilename><ResourceType><ResourceKeyword>" + _keyword + "</ResourceKeyword></ResourceType></ResourceBasicObject>";
		}

		private static UnifiedGameResourceManager StartUp (string _dir, FakeGfxSys _gfx, params string[] _entries) {
			File.WriteAllText (Path.Combine (_dir, "resmainindex.xml"),
				"<?xml version=\"1.0\"?><ArrayOfResourceBasicObject>" + string.Concat (_entries) + "</ArrayOfResourceBasicObject>");
			var resmgr = new UnifiedGameResourceManager (_gfx, new TextIDManager (), new BLLog (BLLogOptions.None, null, false));
			// The index path is joined with "/" rather than Path.Combine.
			resmgr.StartUp (_dir, Path.Combine (_dir, "fonts"), _dir + "/resmainindex.xml");
			return resmgr;
		}

		[Fact]
		public void IndexRegistersTokensThatLoadTheirFilesFromTheMainDirectory () {
			string dir = Path.Combine (Path.GetTempPath (), "resmgrtests_" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (Path.Combine (dir, "texts"));
			File.WriteAllText (Path.Combine (dir, "texts", "main.xml"),
				"<?xml version=\"1.0\"?><ArrayOfTextIDBaseObject><TextIDBaseObject><mTag>TXT_A</mTag><mText>Hello</mText></TextIDBaseObject></ArrayOfTextIDBaseObject>");
			var gfx = new FakeGfxSys ();
			var resmgr = StartUp (dir, gfx, Entry ("RES_TEXT", "texts/main.xml", "textresource"), Entry ("RES_ROOM", "gfx/room.png", "bitmap2d"));

			Assert.True (resmgr.CheckTokenRegistered ("RES_TEXT"));
			var text = (ResourceRuntimeObjectTextResource)resmgr.CheckObject ("RES_TEXT", ResourceType.TextResource);
			Assert.Equal ("Hello", text.GetTextResource (resmgr)[0].mText);

			IBitmap2D bmp = resmgr.GetBitmap2D ("RES_ROOM");
			Assert.NotNull (bmp);
			// Same instance twice and one recorded path: the file is created once, from the main
			// folder joined with the entry's relative name.
			Assert.Same (bmp, resmgr.GetBitmap2D ("RES_ROOM"));
			Assert.Equal (new[] { Path.Combine (dir, "gfx/room.png") }, gfx.Created);
			// The file path stays relative as in the index; the file name drops the folder.
			Assert.Equal ("gfx/room.png", resmgr.GetResourceFilepath ("RES_ROOM"));
			Assert.Equal ("room.png", resmgr.GetResourceFilename ("RES_ROOM"));
			Directory.Delete (dir, true);
		}

		[Fact]
		public void UnknownTokensWrongTypesAndDuplicatesAreRefused () {
			string dir = Path.Combine (Path.GetTempPath (), "resmgrtests_" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (dir);
			var gfx = new FakeGfxSys ();
			var resmgr = StartUp (dir, gfx, Entry ("RES_DATA", "data.bin", "binary"), Entry ("RES_ODD", "odd.x", "nonsense"));

			// The unknown keyword "nonsense" leaves its entry unregistered.
			Assert.False (resmgr.CheckTokenRegistered ("RES_ODD"));
			Assert.Null (resmgr.GetBitmap2D ("RES_MISSING"));
			Assert.Null (resmgr.GetResourceFilename ("RES_MISSING"));
			// The binary entry is a Filename resource, so asking for it as a bitmap gives null and
			// no bitmap is created.
			Assert.Null (resmgr.CheckObject ("RES_DATA", ResourceType.Bitmap2D));
			Assert.Null (resmgr.GetBitmap2D ("RES_DATA"));
			Assert.NotNull (resmgr.CheckObject ("RES_DATA", ResourceType.Filename));
			Assert.Empty (gfx.Created);

			// A second startup rewrites the index in the same folder; a token listed twice makes
			// StartUp throw.
			Assert.Throws<Exception> (() => StartUp (dir, gfx, Entry ("RES_TWICE", "a.png", "bitmap2d"), Entry ("RES_TWICE", "b.png", "bitmap2d")));
			Directory.Delete (dir, true);
		}
	}
}
