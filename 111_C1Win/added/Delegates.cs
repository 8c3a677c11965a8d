// Event delegates of the command library: each carries the sender and the event's own args class.
namespace C1.Win.Command
{
    public delegate void CheckedChangedEventHandler(object sender, CheckedChangedEventArgs e);
    public delegate void ClickEventHandler(object sender, ClickEventArgs e);
    public delegate void CommandClickEventHandler(object sender, CommandClickEventArgs e);
    public delegate void CommandLinkEventHandler(object sender, CommandLinkEventArgs e);
    public delegate void CommandStateQueryEventHandler(object sender, CommandStateQueryEventArgs e);
    public delegate void CustomizeLinkEventHandler(object sender, CustomizeLinkEventArgs e);
    public delegate void CustomizeToolBarEventHandler(object sender, CustomizeToolBarEventArgs e);
    public delegate void DockingAnchorsEventHandler(object sender, DockingAnchorsEventArgs e);
    public delegate void DrawBarEventHandler(object sender, DrawBarEventArgs e);
    public delegate void DrawFloatingCaptionEventHandler(object sender, DrawFloatingCaptionEventArgs e);
    public delegate void DrawLinkEventHandler(object sender, DrawLinkEventArgs e);
    public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);
    public delegate void DropDownEventHandler(object sender, DropDownEventArgs e);
    public delegate void FloatingEventHandler(object sender, FloatingEventArgs e);
    public delegate void FloatingWindowCreatedEventHandler(object sender, FloatingWindowCreatedEventArgs e);
    public delegate void LayoutLinkEventHandler(object sender, LayoutLinkEventArgs e);
    public delegate void MeasureFloatingCaptionEventHandler(object sender, MeasureFloatingCaptionEventArgs e);
    public delegate void MeasureLinkEventHandler(object sender, MeasureLinkEventArgs e);
    public delegate void MeasureTabEventHandler(object sender, MeasureTabEventArgs e);
    internal delegate void OwnerChangedEventHandler(object sender, OwnerChangedEventArgs e);
    public delegate void ResizeEventHandler(object sender, ResizeEventArgs e);
    public delegate void ResizingEventHandler(object sender, ResizingEventArgs e);
    public delegate void SelectedIndexChangingEventHandler(object sender, SelectedIndexChangingEventArgs e);
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);
    public delegate void TabPageEventHandler(object sender, TabPageEventArgs e);
    public delegate void TabPageMovedEventHandler(object sender, TabPageMovedEventArgs e);
    internal delegate void TabPageRemovedEventHandler(object sender, TabPageRemovedEventArgs e);
    public delegate void AutoCreatedDockingTabHandler(object sender, AutoCreatedDockingTabEventArgs e);
    public delegate void AllowDropTargetEventHandler(object sender, AllowDropEventArgs e);
}
