/*
 * Renders a Label through a GUIRenderer whose target and font are fakes that record their calls,
 * then reads the PrintEx arguments: the label rectangle at index 1, the text at 2 and the
 * alignment at 4. The fake SplitLines turns spaces into newlines, so wrapped text is easy to tell
 * apart. The first render prints the text unchanged, and with WordWrap on the printed text is what
 * SplitLines returned, called with the label size 60x40.
 */
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseGraphics {
	public class GUIRendererTests {
		[Fact]
		public void LabelIsWrappedOnlyWhenAskedAndPrintedWithItsAlignment () {
			var target = new Fake<IDrawableBitmap2D> ((_name, _args) => _name == "BeginDraw" ? (object)true : null);
			var font = new Fake<IBitmapFont> ((_name, _args) => _name == "SplitLines" ? ((string)_args[0]).Replace (' ', '\n') : null);
			var mgr = new GUIManager ();
			mgr.Renderer = new GUIRenderer (target.Object, null);
			mgr.DefaultFont = font.Object;
			var label = new Label (10, 20, 60, 40);
			label.Text = "two words";
			label.Align = FontAlign.BottomRight;
			mgr.Add (label);

			mgr.Render ();
			var print = target.Calls.Find (c => c.Key == "PrintEx");
			Assert.Equal ("two words", print.Value[2]);
			Assert.Equal (FontAlign.BottomRight, print.Value[4]);
			Assert.Equal (new Rectangle2D<float> (10, 20, 60, 40), print.Value[1]);

			target.Calls.Clear ();
			label.WordWrap = true;
			mgr.Render ();
			Assert.Equal ("two\nwords", target.Calls.Find (c => c.Key == "PrintEx").Value[2]);
			Assert.Equal (new Position2D<float> (60, 40), font.Calls.Find (c => c.Key == "SplitLines").Value[1]);
		}
	}
}
