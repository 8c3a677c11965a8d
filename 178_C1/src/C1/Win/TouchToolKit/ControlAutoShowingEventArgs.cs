using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  /// <summary>
  /// Provides data for the <see cref="ControlZoomManager.ControlAutoShowing" /> event.
  /// </summary>
  public class ControlAutoShowingEventArgs : EventArgs
  {
    private Control _control;
    private bool _cancel;
    private ShowingReason _reason;

    /// <summary>
    /// Created empty; the control and reason are filled in through the internal setters before the
    /// event is raised.
    /// </summary>
    internal ControlAutoShowingEventArgs()
    {
    }

    /// <summary>
    /// Gets the control to be shown.
    /// </summary>
    public Control ShowingControl
    {
      get
      {
        return _control;
      }
      internal set
      {
        _control = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether automatic show action of the top-level control should be cancelled.
    /// </summary>
    public bool Cancel
    {
      get
      {
        return _cancel;
      }
      // Only this flag is writable by handlers; setting it stops the automatic show of the
      // control.
      set
      {
        _cancel = value;
      }
    }

    /// <summary>
    /// Gets the reason to shutdown control.
    /// </summary>
    public ShowingReason ShowingReason
    {
      get
      {
        return _reason;
      }
      internal set
      {
        _reason = value;
      }
    }
  }
}
