namespace C1.Win.TouchToolKit
{
  #region Using Directives
  using System;
  using System.Windows.Forms;

  #endregion

  /// <summary> 
  /// Represents a type that can serve as event data for the various UIElement touch manipulation events. 
  /// </summary>
  /// <remarks>
  /// This class models WPF classes: 
  /// System.Windows.Input.OverManipulationScrollEventArgs
  /// System.Windows.Input.ManipulationCompletedEventArgs
  /// System.Windows.Input.ManipulationDeltaEventArgs
  /// System.Windows.Input.ManipulationInertiaStartingEventArgs
  /// System.Windows.Input.ManipulationStartedEventArgs
  /// System.Windows.Input.ManipulationStartingEventArgs
  /// </remarks>
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  public abstract class TouchRoutedEventArgs : EventArgs
  {
    /// <summary>
    /// 获取或设置控件的值，该控件是报告事件的直接操作事件。
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public System.Windows.Forms.Control TargetControl
    {
      get
      {
        return this.targetControl;
      }
      internal set
      {
        this.targetControl = value;
      }
    }

    private Control targetControl;
    private bool handled;

    /// <summary>
    /// 获取或设置一个指示事件是否被处理。
    /// </summary>
    public bool Handled
    {
      get
      {
        return this.handled;
      }
      set
      {
        this.handled = value;
      }
    }

    private Control originalSource;

    /// <summary>
    /// 获取或设置引发基础事件的源控件。
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public System.Windows.Forms.Control OriginalSource
    {
      get
      {
        return this.originalSource;
      }
      internal set
      {
        this.originalSource = value;
      }
    }
  }
}
