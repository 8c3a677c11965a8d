using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
  /// <summary>
  /// Provides data for the <see cref="ControlZoomManager.ManipulationStarting" /> event.
  /// </summary>
  public class ZoomManipulationStartingEventArgs : EventArgs
  {
    private ZoomManipulationModes _mode;
    private Point _position;
    private Control _targetControl;

    /// <summary>
    /// Position is fixed once the event is raised; handlers may only narrow or change Mode and read
    /// the target.
    /// </summary>
    internal ZoomManipulationStartingEventArgs(Control targetControl, ZoomManipulationModes mode, Point position)
    {
      _mode = mode;
      _position = position;
      TargetControl = targetControl;
    }

    /// <summary>
    /// Gets or sets the type of manipulation(s) that are supported.
    /// </summary>
    public ZoomManipulationModes Mode
    {
      get
      {
        return _mode;
      }
      // Handlers may replace the mode to limit which manipulations are allowed for this gesture.
      set
      {
        _mode = value;
      }
    }

    /// <summary>
    /// Gets the start point for manipulations of the control.
    /// </summary>
    public Point Position
    {
      get
      {
        return _position;
      }
    }

    /// <summary>
    /// Gets the target control for the manipulation event.
    /// </summary>
    [Browsable(false)]
    public Control TargetControl
    {
      get
      {
        return _targetControl;
      }
      internal set
      {
        _targetControl = value;
      }
    }
  }
}
