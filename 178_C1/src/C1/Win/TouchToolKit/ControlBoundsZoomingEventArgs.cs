using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  /// <summary>
  /// Provides data for the control bounds zooming event.
  /// </summary>
  public class ControlBoundsZoomingEventArgs : EventArgs
  {
    private Control _control;
    private ZoomBoundsInfo _zoomBoundsInfo;
    /// <summary>
    /// Set by handlers to skip zooming this control's bounds; read back after the event is raised.
    /// </summary>
    private bool _handled;
    /// <summary>
    /// Separate from Handled so a handler can let this control zoom while stopping its children, or
    /// the reverse.
    /// </summary>
    private bool _childrenHandled;

    /// <summary>
    /// Only the toolkit creates these; the control and bounds info stay fixed for the event's
    /// lifetime.
    /// </summary>
    internal ControlBoundsZoomingEventArgs(Control control, ZoomBoundsInfo zoomBoundsInfo)
    {
      _control = control;
      _zoomBoundsInfo = zoomBoundsInfo;
    }

    /// <summary>
    /// Returns the zooming target control.
    /// </summary>
    public Control TargetControl
    {
      get
      {
        return _control;
      }
    }

    /// <summary>
    /// Returns the zooming information of your target control's bounds.
    /// </summary>
    public ZoomBoundsInfo ZoomBoundsInfo
    {
      get
      {
        return _zoomBoundsInfo;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether control zooming should be cancelled.
    /// </summary>
    public bool Handled
    {
      get
      {
        return _handled;
      }
      set
      {
        _handled = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the childrens of control zooming should be cancelled.
    /// </summary>
    public bool ChildrenHandled
    {
      get
      {
        return _childrenHandled;
      }
      set
      {
        _childrenHandled = value;
      }
    }
  }
}
