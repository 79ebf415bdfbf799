using System;
using System.Drawing;
using System.IO;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using TELNEREX.Core;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	public class BitmapFontTests {
		// BMFont XML: ' ' advances 3, 'A' 6 (page 0), 'B' 7 (page 1); base 10, line height 12
		const string FontXml = @"<?xml version=""1.0""?>
<font>
	<info face=""Test"" size=""12"" bold=""0"" italic=""0"" charset="""" unicode=""1"" outline=""0""/>
	<common lineHeight=""12"" base=""10"" scaleW=""16"" scaleH=""8"" pages=""2"" packed=""0""/>
	<pages>
		<page id=""0"" file=""p0.png""/>
		<page id=""1"" file=""p1.png""/>
	</pages>
	<chars count=""3"">
		<char id=""32"" x=""0"" y=""0"" width=""0"" height=""0"" xoffset=""0"" yoffset=""0"" xadvance=""3"" page=""0"" chnl=""15""/>
		<char id=""65"" x=""0"" y=""0"" width=""5"" height=""8"" xoffset=""0"" yoffset=""2"" xadvance=""6"" page=""0"" chnl=""15""/>
		<char id=""66"" x=""0"" y=""0"" width=""6"" height=""8"" xoffset=""0"" yoffset=""2"" xadvance=""7"" page=""1"" chnl=""15""/>
	</chars>
	<kernings count=""1"">
		<kerning first=""65"" second=""66"" amount=""-1""/>
	</kernings>
</font>";

		/// <summary>
		/// The bitmaps stay blank; only their sizes matter, checked through font[0].Width and
		/// font[1].Height.
		/// </summary>
		static void WritePng (string _file, int _width, int _height) {
			using (var bmp = new Bitmap (_width, _height)) {
				bmp.Save (_file, System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		// loads the font and its two pages from a temp folder through a GfxSys on a window
		static void WithFont (Action<BitmapFont> _test) {
			string dir = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (dir);
			try {
				File.WriteAllText (Path.Combine (dir, "test.fnt"), FontXml);
				WritePng (Path.Combine (dir, "p0.png"), 16, 8);
				// Page 1 has a different size from page 0, so the test can tell the two pages
				// apart.
				WritePng (Path.Combine (dir, "p1.png"), 8, 4);
				// The font needs a GfxSys; the window is disposed before the temp folder is
				// deleted.
				using (var w = new GfxWindow (320, 240)) {
					var font = new BitmapFont (w.Gfx);
					font.LoadFont (Path.Combine (dir, "test.fnt"));
					// LoadBitmaps takes only the folder; p0.png and p1.png are named in the font
					// file, so it runs after LoadFont.
					font.LoadBitmaps (dir);
					_test (font);
				}
			} finally {
				Directory.Delete (dir, true);
			}
		}

		[Fact]
		public void LoadsFontAndPagesMeasuresAndWrapsWithColourCodesTakingNoWidth () {
			WithFont (font => {
				Assert.Equal (16f, font[0].Width);
				Assert.Equal (4f, font[1].Height);
				// FontHeight is the base of 10; LineHeight is the line height of 12.
				Assert.Equal (10, font.FontHeight);
				Assert.Equal (12, font.LineHeight);

				// colour codes #g# and #RRGGBB# take no width: 6 + 7, one line of 10 plus the 2 below the base
				Assert.Equal (new Position2D<float> (13, 12), font.GetStringArea ("AB"));
				Assert.Equal (new Position2D<float> (13, 12), font.GetStringArea ("#g#A#FF8000#B"));
				// Two lines are 22 high (10 + 12), and the width is that of the wider line, B at
				// 7.
				Assert.Equal (new Position2D<float> (7, 22), font.GetStringArea ("A\n#g#B"));

				// "AAA BBB" is 18 + 3 + 21 wide: in 30 it wraps after the first word, the codes kept where they stood
				Assert.Equal ("#g#AAA\nBBB", font.SplitLines ("#g#AAA BBB", new Position2D<float> (30, 100)));
				// A colour code at the start of the wrapped word moves with it to the new line.
				Assert.Equal ("AAA\n#00FF00#BBB", font.SplitLines ("AAA #00FF00#BBB", new Position2D<float> (30, 100)));

				// the program's text bitmap: wrapped to 30 wide, two lines high (10 + 12), printed through both pages
				IDrawableBitmap2D text = font.CreateMultiLineTextBitmap ("#g#AAA #FF0000#BBB", 30, 100, ColorHDR.White, FontAlign.TopLeft);
				Assert.Equal (30f, text.Width);
				Assert.Equal (22f, text.Height);
			});
		}

		[Fact]
		public void SplitLinesStopsAtTheAreaHeightWithoutAnEmptyLastLine () {
			WithFont (font => {
				// three words, one a line, but only two lines of 10 fit in 20
				Assert.Equal ("AAA\nBBB", font.SplitLines ("AAA BBB AAA", new Position2D<float> (30, 20)));
				// The bitmap is 22 high for the two lines kept, which is more than the 20 of the
				// area.
				Assert.Equal (22f, font.CreateMultiLineTextBitmap ("AAA BBB AAA", 30, 20, ColorHDR.White, FontAlign.TopLeft).Height);
				// an empty line of the text is kept when it fits
				Assert.Equal ("A\n", font.SplitLines ("A\n\nB", new Position2D<float> (30, 20)));
			});
		}
	}
}
