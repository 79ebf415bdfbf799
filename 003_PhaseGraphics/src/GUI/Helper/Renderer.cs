/*
 * A renderer with no drawing behind it: every draw, mouse and shutdown call returns at once. Only
 * the fixed layout sizes and the widget cleanup in Destroy do any work. Widgets reach these hooks
 * from their Render methods through Manager.Renderer, so a derived renderer overrides just the
 * calls it needs and keeps the empty ones for the rest.
 */
namespace Phase.NET.GUI.Helper
{
    /// <summary>
    /// The plain renderer a GUIManager starts with: it has no target and draws nothing,
    /// until a renderer with a target (GUIRenderer) takes its place.
    /// </summary>
    public class Renderer : IRenderer
    {
        /// <summary>
        /// Layout sizes in virtual pixels: scroll bars are 15 wide with a 3 wide handle, on a
        /// virtual screen of 1024 by 768.
        /// </summary>
        public virtual int ScrollBarWidth { get { return 15; } }
        public virtual int ScrollBarHandleWidth { get { return 3; } }
        public virtual float VirtualWidth { get { return 1024f; } }
        public virtual float VirtualHeight { get { return 768f; } }

        public virtual void DrawArea(Area _area) { }
        public virtual void DrawPanel(Panel _area) { }
        public virtual void DrawButton(Button _button) { }
        public virtual void DrawImageButton(ImageButton _button) { }
        public virtual void DrawCheckBox(CheckBox _checkBox) { }
        public virtual void DrawLabel(Label _label) { }
        public virtual void DrawListBox(ListBox _listBox) { }
        public virtual void DrawRadioButton(RadioButton _radioButton) { }
        public virtual void DrawScrollBar(ScrollBar _scrollBar) { }
        public virtual void DrawStaticImage(StaticImage _simage) { }
        public virtual void DrawScrollBarButton(ScrollBarButton _scrollBarButton) { }
        public virtual void DrawListBoxItem(ListBoxItem _listBoxItem) { }
        public virtual void DrawWindow(Window _window) { }
        public virtual void DrawTemplate(Template _template) { }
        public virtual void ShowMouse() { }
        public virtual void HideMouse() { }
        public virtual void SetMousePosition(int _x, int _y) { }

        /// <summary>
        /// Clears the RenderDataBase reference kept on the widget, so none of this renderer's data
        /// stays attached to it.
        /// </summary>
        public virtual void Destroy(Widget _widget)
        {
            _widget.RenderData = null;
        }

        public virtual void Shutdown()
        {
        }
    }
}
