using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  /// <summary>
  /// Provides data for the <see cref="ControlZoomManager.ControlFontZooming" /> event.
  /// </summary>
  public class ControlFontZoomingEventArgs : EventArgs
  {
    private Control _control;
    private ZoomFontInfo _zoomFontInfo;
    /// <summary>
    /// Set by handlers to skip zooming this control's font; read back after the event is raised.
    /// </summary>
    private bool _handled;
    /// <summary>
    /// Separate from Handled so font zooming can be stopped for the children alone, or for this
    /// control alone.
    /// </summary>
    private bool _childrenHandled;

    internal ControlFontZoomingEventArgs(Control control, ZoomFontInfo zoomFontInfo)
    {
      _control = control;
      _zoomFontInfo = zoomFontInfo;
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
    /// Returns the zooming information of your target control's font.
    /// </summary>
    public ZoomFontInfo ZoomFontInfo
    {
      get
      {
        return _zoomFontInfo;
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
