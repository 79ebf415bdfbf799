/*
 * Drives a GUIManager with synthetic mouse and key events and checks how widgets react. It covers
 * hit tests through a parent window's position, pairing of press and release, keyboard activation
 * of the focused button, disabled buttons, a modal window that captures input, radio-button
 * exclusion and widget creation from a layout XML. Click sends a move, a press and a release at
 * one point, so the cursor is over the target before the press, as with a real click.
 */
using System.IO;
using Phase.NET.GUI;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseGraphics {
	public class GUIManagerTests {
		static void Click (GUIManager _mgr, int _x, int _y) {
			_mgr.HandleEvent (new MouseMoveEvent (_x, _y));
			_mgr.HandleEvent (new MouseDownEvent (_x, _y, KeyCodes.LBtn));
			_mgr.HandleEvent (new MouseUpEvent (_x, _y, KeyCodes.LBtn));
		}

		[Fact]
		public void ButtonInWindowIsActivatedByClickInsideOnly () {
			var mgr = new GUIManager ();
			var window = new Window (100, 100, 200, 200);
			var button = new Button (10, 10, 50, 20);
			window.AddChild (button);
			mgr.Add (window);
			int activated = 0, clicks = 0;
			button.Activated += _args => activated++;
			mgr.ButtonClickEvent += () => clicks++;

			// The button sits at 10,10 inside the window at 100,100, so screen 120,115 is inside
			// it. Point 180,180 is in the window but past the 50x20 button, and 20,20 is outside
			// the window.
			Click (mgr, 120, 115);
			Assert.Equal (1, activated);
			// A click on a button raises both the button's Activated event and the manager's
			// ButtonClickEvent.
			Assert.Equal (1, clicks);
			Click (mgr, 180, 180);
			Click (mgr, 20, 20);
			Assert.Equal (1, activated);

			// pressed inside, released after leaving: no click
			mgr.HandleEvent (new MouseMoveEvent (120, 115));
			mgr.HandleEvent (new MouseDownEvent (120, 115, KeyCodes.LBtn));
			mgr.HandleEvent (new MouseMoveEvent (180, 180));
			mgr.HandleEvent (new MouseUpEvent (180, 180, KeyCodes.LBtn));
			Assert.Equal (1, activated);

			// keyboard: the focused button is activated by Return
			button.Focus ();
			mgr.HandleEvent (new KeyUpEvent (KeyCodes.Return));
			Assert.Equal (2, activated);
			// Once Enabled is false, the button ignores a click at the point that activated it
			// before.
			button.Enabled = false;
			Click (mgr, 120, 115);
			Assert.Equal (2, activated);
		}

		[Fact]
		public void ModalWindowTakesTheEventsFirst () {
			var mgr = new GUIManager ();
			var under = new Button (0, 0, 100, 100);
			mgr.Add (under);
			var modal = new Window (50, 50, 100, 100);
			var ok = new Button (0, 0, 100, 100);
			modal.AddChild (ok);
			int underHits = 0, okHits = 0;
			under.Activated += _args => underHits++;
			ok.Activated += _args => okHits++;
			// The modal window at 50,50 overlaps the button underneath. While it is shown, the
			// click at 60,60 reaches ok, and even the click at 10,10, outside the modal, does not
			// reach under.
			mgr.ShowModal (modal);

			Click (mgr, 60, 60);
			Click (mgr, 10, 10);
			Assert.Equal (1, okHits);
			Assert.Equal (0, underHits);

			// After Hide, clicks reach the underlying button again.
			modal.Hide ();
			Click (mgr, 10, 10);
			Assert.Equal (1, underHits);
		}

		[Fact]
		public void RadioButtonsOfOneParentExcludeEachOther () {
			var mgr = new GUIManager ();
			var group = new Window (0, 0, 300, 100);
			var a = new RadioButton (0, 0, 100, 20);
			var b = new RadioButton (0, 30, 100, 20);
			var box = new CheckBox (0, 60, 100, 20);
			group.AddChild (a);
			group.AddChild (b);
			group.AddChild (box);
			mgr.Add (group);
			int unchecks = 0;
			a.GotUnchecked += _args => unchecks++;

			// The widgets are stacked at y 0, 30 and 60, 20 high each. Clicking b unchecks its
			// sibling a and raises GotUnchecked once, a second click on a checked radio leaves it
			// checked, and the checkbox toggles on each click.
			Click (mgr, 10, 10);
			Assert.True (a.Checked);
			Click (mgr, 10, 40);
			Assert.True (b.Checked);
			Assert.False (a.Checked);
			Assert.Equal (1, unchecks);
			Click (mgr, 10, 40);
			Assert.True (b.Checked);

			Click (mgr, 10, 70);
			Assert.True (box.Checked);
			Click (mgr, 10, 70);
			Assert.False (box.Checked);
		}

		[Fact]
		public void LoadsAMyGUILayout () {
			var path = Path.GetTempFileName ();
			File.WriteAllText (path, @"<?xml version=""1.0"" encoding=""UTF-8""?>
<MyGUI type=""Layout"">
  <Widget type=""Window"" skin=""Window"" position=""10 20 400 300"" name=""main"">
    <Widget type=""StaticImage"" position=""0 0 40 40"" name=""icon"" />
    <Widget type=""StaticText"" position=""0 50 100 20"" align=""Left Bottom"" name=""text"">
      <Property key=""Widget_Caption"" value=""Hello"" />
    </Widget>
    <Widget type=""Button"" position=""0 100 80 30"" align=""HCenter"" name=""ok"" />
    <Widget type=""Button"" skin=""ButtonImage"" position=""0 140 30 30"" name=""img"" />
    <Widget type=""Something"" position=""0 180 30 30"" name=""other"" />
  </Widget>
</MyGUI>");
			// The window is 400 wide, so the 80-wide ok button with align HCenter is expected at X
			// (400 - 80) / 2 = 160. "Left Bottom" becomes FontAlign.BottomLeft, StaticText becomes
			// Label, a Button with the ButtonImage skin becomes ImageButton and an unknown type
			// becomes Panel.
			var root = new GUIManager ().LoadMyGUILayout (path);
			Assert.IsType<Window> (root);
			Assert.Equal (400f, root.Width);
			Assert.IsType<StaticImage> (root.FindWidget ("icon"));
			var label = root.FindWidget<Label> ("text");
			Assert.Equal ("Hello", label.Text);
			Assert.Equal (Phase.NET.GfxBase.FontAlign.BottomLeft, label.Align);
			var ok = root.FindWidget<Button> ("ok");
			Assert.Equal (160f, ok.X);
			Assert.IsType<ImageButton> (root.FindWidget ("img"));
			Assert.IsType<Panel> (root.FindWidget ("other"));
			File.Delete (path);
		}
	}
}
