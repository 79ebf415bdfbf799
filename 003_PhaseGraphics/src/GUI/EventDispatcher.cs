namespace Phase.NET.GUI
{
#region Property changed handling delegates
    /// <summary>
    /// Callback for box selection changes.
    /// </summary>
    /// <param name="_args">The event arguments.</param>
    public delegate void SelectionChangedHandler(SelectionChangedEventData _args);

    /// <summary>
    /// Callback for value changes.
    /// </summary>
    /// <param name="_args">The event arguments.</param>
    public delegate void ValueChangedHandler(EventData _args);
#endregion

#region General event handling delegates
    /// <summary>
    /// callback for packt drawing.
    /// </summary>
    /// <param name="_args">The event arguments.</param>
    public delegate void DrawHandler(DrawEventData _args);
    /// <summary>
    /// Callback for focus events.
    /// </summary>
    /// <param name="_args">The event arguments.</param>
    public delegate void GotFocusHandler(EventData _args);

    /// <summary>
    /// Callback for focus loosing events.
    /// </summary>
    /// <param name="_args">The event arguments.</param>
    public delegate void LosingFocusHandler(EventData _args);

    /// <summary>
    /// Set enabled.
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotEnabledHandler(EventData _args);

    /// <summary>
    /// Set disabled.
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotDisabledHandler(EventData _args);

    /// <summary>
    /// Set to visible
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotVisibleHandler(EventData _args);

    /// <summary>
    /// Set to not visible
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotInvisibleHandler(EventData _args);

    /// <summary>
    ///Item was activated via context menu
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void ItemActivatedHandler(ItemActivatedEventData _args);

    /// <summary>
    /// Set to checked
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotCheckedHandler(EventData _args);

    /// <summary>
    /// Set unchecked
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void GotUncheckedHandler(EventData _args);

    /// <summary>
    /// called when active (closed) or inactive (opened) a tab
    /// </summary>
    /// <param name="_args">The _args.</param>
    public delegate void ActivatedHandler(ActivatedEventData _args);
#endregion
}
