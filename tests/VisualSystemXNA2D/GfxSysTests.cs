/*
 * Each test gets a real window with a started GfxSys. The test ensures the back buffer stays
 * 1024x768 with negative offsets that centre it on the 640x480 window, and that ScreenShot writes
 * a picture of the window's size rather than the buffer's. Dispose shuts the GfxSys down before it
 * disposes the form the GfxSys was created on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TELNEREX.Core;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	/// <summary>A shown window with a GfxSys started on it as EngineXNA.Init does; the effects come from ../data/effect seen from <root>/tests.</summary>
	internal sealed class GfxWindow : IDisposable {
		public readonly Form Window;
		public readonly GfxSys Gfx;

		public GfxWindow (int _width, int _height) {
			this.Window = new Form ();
			this.Window.ClientSize = new Size (_width, _height);
			this.Window.Show ();
			string root = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs one directory per pass from the test binary folder until one holding
			// data/effect is found.
			while (!Directory.Exists (Path.Combine (root, "data", "effect"))) {
				root = Path.GetDirectoryName (root.TrimEnd (Path.DirectorySeparatorChar));
			}
			string old = Environment.CurrentDirectory;
			// Init runs with that tests folder as the current directory so the relative effect
			// path resolves, and finally restores the directory even if Init throws.
			Environment.CurrentDirectory = Path.Combine (root, "tests");
			try {
				this.Gfx = new GfxSys (this.Window);
				this.Gfx.Init (false, false);
				this.Gfx.Init2DRendering ();
			} finally {
				Environment.CurrentDirectory = old;
			}
		}

		public void Dispose () {
			this.Gfx.Shutdown ();
			this.Window.Dispose ();
		}
	}

	public class GfxSysTests {
		[Fact]
		public void InitOnAWindowMakesTheScreensAndScreenShotWritesTheWindowSizedPicture () {
			string file = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N") + ".png");
			try {
				using (var w = new GfxWindow (640, 480)) {
					// the screen buffer keeps the game's 1024x768, centred on the real screen of the window's size
					Assert.Equal (1024f, w.Gfx.Screen.Width);
					Assert.Equal (768f, w.Gfx.Screen.Height);
					Assert.Equal (new Size (640, 480), w.Window.ClientSize);
					// (640 - 1024) / 2 = -192 and (480 - 768) / 2 = -144.
					Assert.Equal ((640f - 1024f) / 2, w.Gfx.ScreenOffsets.X);
					Assert.Equal ((480f - 768f) / 2, w.Gfx.ScreenOffsets.Y);
					Assert.True (w.Gfx.ReadyToRender);

					w.Gfx.Screen.DrawFilledRectangle (10, 10, 100, 50, Phase.NET.Modules.ColorHDR.Red);
					w.Gfx.ScreenShot (file);
				}
				using (var picture = Image.FromFile (file)) {
					Assert.Equal (new Size (640, 480), picture.Size);
				}
			} finally {
				File.Delete (file);
			}
		}
	}
}
