/*
 * Fills a ListBox with ten items whose Tag is their index and drives it through the GUIManager. A
 * click selects a row, and a double click or Return activates the selected item. Down keys move
 * the selection of the focused list and scroll it, and clearing resets both the selection and the
 * scroll range.
 */
using Phase.NET.GUI;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseGraphics {
	public class ListBoxTests {
		[Fact]
		public void SelectsByClickAndKeysAndScrolls () {
			var mgr = new GUIManager ();
			var list = new ListBox (0, 0, 200, 80);
			mgr.Add (list);
			for (int i = 0; i < 10; i++) { list.AddItem (new ListBoxItem { Text = "item" + i, Tag = i }); }
			int selected = 0;
			ListBoxItem activated = null;
			list.ItemSelected += _args => selected++;
			list.ItemActivated += _args => activated = _args.Item;

			// Adding items selects the first one, and ten items overflow the 80-pixel height, so
			// the scroll bar gets a positive Max.
			Assert.Equal (0, list.SelectedIndex);
			Assert.True (list.ScrollBar.Max > 0);

			// click on the second line
			mgr.HandleEvent (new MouseMoveEvent (20, 4 + 18 + 5));
			mgr.HandleEvent (new MouseDownEvent (20, 27, KeyCodes.LBtn));
			mgr.HandleEvent (new MouseUpEvent (20, 27, KeyCodes.LBtn));
			Assert.Equal (1, list.SelectedIndex);
			Assert.Equal (1, selected);
			mgr.HandleEvent (new MouseDoubleClickEvent (20, 27, KeyCodes.LBtn));
			Assert.Equal (1, activated.Tag);

			// keys go to the focused list
			mgr.HandleEvent (new MouseMoveEvent (500, 500));
			list.Focus ();
			// Seven Down presses move the selection from 1 to 8, past the visible rows, so the
			// list scrolls and FirstShown follows ScrollBar.Value.
			for (int i = 0; i < 7; i++) { mgr.HandleEvent (new KeyUpEvent (KeyCodes.Down)); }
			Assert.Equal (8, list.SelectedIndex);
			Assert.True (list.FirstShown > 0);
			Assert.Equal (list.ScrollBar.Value, list.FirstShown);
			mgr.HandleEvent (new KeyUpEvent (KeyCodes.Return));
			Assert.Equal (8, activated.Tag);
			Assert.Equal (8, list.GetItemDataAt (8));

			// With no items left there is no selection (-1) and no scroll range (Max 0).
			list.RemoveAllItems ();
			Assert.Equal (-1, list.SelectedIndex);
			Assert.Equal (0, list.ScrollBar.Max);
		}
	}
}
