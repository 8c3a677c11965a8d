/*
 * Declares the internal contracts between panes that lay chunks over framework elements and the
 * host that coordinates them. A pane is registered and unregistered with the host. The host
 * supplies each chunk's data context and template, receives mouse-down and action requests tagged
 * with a chunk action kind, checks drag points and can cancel an action on a data object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Schedule
{
    internal interface ICoverElementsPane
    {
        object ContentKind { get; }
        object Owner { get; set; }
        string PaneName { get; }
        bool IsDirty { get; set; }
        UIElement CoordinatesRoot { get; }
        /// <summary>
        /// Each pair maps a data object to the list of framework elements it covers.
        /// </summary>
        void SetData(IList<KeyValuePair<object, IList<FrameworkElement>>> data);
        void UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements);
        CoveredElementsCollection CoveredElements { get; }
        IList GetChunksDataContexts();
        void FinishDataObjectAction();
        /// <summary>
        /// Takes both the old and the new pane, so an action in progress can move from one
        /// registered pane to another.
        /// </summary>
        void ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane);
        bool IsPaneElement(FrameworkElement element);
        void CancelDataObjectAction();
        void UpdateHostElements();
        List<FrameworkElement> HostElementsList { get; }
    }

    internal interface ICoverPaneHost
    {
        void Register(ICoverElementsPane pane);
        void Unregister(ICoverElementsPane pane);
        object GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements);
        DataTemplate GetChunkDataTemplate(CoverElementChunk chunk);
        DataTemplate GetChunkDataTemplate(ICoverElementsPane pane, CoverElementChunk chunk);
        void RequestRefresh(ICoverElementsPane pane);
        /// <summary>
        /// The finishAction flag separates a final call from an intermediate one for the same
        /// action.
        /// </summary>
        void ProcessDataObjectAction(ICoverElementsPane pane, object dataObject, CoverPaneChunkActionEnum action, Point newPoint, bool finishAction);
        bool IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action);
        void CancelDataObjectAction(object dataObject);
        bool CheckForExternalDragging(MouseEventArgs e, object dataObject);
        IList<ICoverElementsPane> GetRegisteredPanes();
        void ProcessMouseDownAction(ICoverElementsPane pane, Point location);
    }

    /// <summary>
    /// The kind of chunk action passed to ProcessDataObjectAction and IsValidDragPoint.
    /// </summary>
    internal enum CoverPaneChunkActionEnum
    {
        None,
        ResizeBeginning,
        ResizeEnding,
        Move
    }
}
