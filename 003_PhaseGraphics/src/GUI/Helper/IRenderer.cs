namespace Phase.NET.GUI.Helper
{
    /// <summary>
    /// interface for rendering classes.
    /// </summary>
    public interface IRenderer
    {
        /// <summary>
        /// width of scroll bars.
        /// </summary>
        int ScrollBarWidth { get; }
        /// <summary>
        /// Width of the handle inside a scroll bar, kept separate from ScrollBarWidth.
        /// </summary>
        int ScrollBarHandleWidth { get; }
        /// <summary>
        /// Height of the virtual drawing surface; a float, like the Rectangle2D&lt;float&gt; areas
        /// widgets are built from.
        /// </summary>
        float VirtualHeight { get; }
        /// <summary>
        /// Width of the virtual drawing surface, a float for the same reason as VirtualHeight.
        /// </summary>
        float VirtualWidth { get; }

        /// <summary>
        /// drawn the specified area.
        /// </summary>
        /// <param name="_area">The area to render.</param>
        void DrawArea(Area _area);
        /// <summary>
        /// draw panel.
        /// </summary>
        /// <param name="_area">The panel to render.</param>
        void DrawPanel(Panel _area);

        /// <summary>
        /// draws a button.
        /// </summary>
        /// <param name="_button">The button to render.</param>
        void DrawButton(Button _button);

        /// <summary>
        /// draws an image button.
        /// </summary>
        /// <param name="_button">The button to render.</param>
        void DrawImageButton(ImageButton _button);

        /// <summary>
        /// draws a check box.
        /// </summary>
        /// <param name="_checkBox">The check box to render.</param>
        void DrawCheckBox(CheckBox _checkBox);
        /// <summary>
        /// draws a label (with align information).
        /// </summary>
        /// <param name="_label">The label to render.</param>
        void DrawLabel(Label _label);

        /// <summary>
        /// draws a list box.
        /// </summary>
        /// <param name="_listBox">The list box to render.</param>
        void DrawListBox(ListBox _listBox);

        /// <summary>
        /// draws a radio button.
        /// </summary>
        /// <param name="_radioButton">The radio button to render.</param>
        void DrawRadioButton(RadioButton _radioButton);
        /// <summary>
        /// draws a scroll bar.
        /// </summary>
        /// <param name="_scrollBar">The scroll bar to render.</param>
        void DrawScrollBar(ScrollBar _scrollBar);
        /// <summary>
        /// draws a image widget.
        /// </summary>
        /// <param name="_simage">The image widget to render.</param>
        void DrawStaticImage(StaticImage _simage);

        /// <summary>
        /// draws a scroll bar button.
        /// </summary>
        /// <param name="_scrollBarButton">The scroll bar button to render.</param>
        void DrawScrollBarButton(ScrollBarButton _scrollBarButton);
        /// <summary>
        /// draws item of a list box.
        /// </summary>
        /// <param name="_listBoxItem">The item to render.</param>
        void DrawListBoxItem(ListBoxItem _listBoxItem);

        /// <summary>
        /// draws a window.
        /// </summary>
        /// <param name="_window">The window to render.</param>
        void DrawWindow(Window _window);
        /// <summary>
        /// Draws a template widget.
        /// </summary>
        void DrawTemplate(Template _template);
        /// <summary>
        /// shows the mouse cursor.
        /// </summary>
        void ShowMouse();
        /// <summary>
        /// hides the mouse cursor.
        /// </summary>
        void HideMouse();
        /// <summary>
        /// sets the mouse cursor position.
        /// </summary>
        /// <param name="_x">x-coordinate.</param>
        /// <param name="_y">y-coordinate.</param>
        void SetMousePosition(int _x, int _y);
        /// <summary>
        /// Called with a single widget so the renderer can drop whatever it keeps for that widget.
        /// </summary>
        void Destroy(Widget _widget);
        /// <summary>
        /// is called when the renderer should be deleted
        /// </summary>
        void Shutdown();
    }
}
