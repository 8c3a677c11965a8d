/*
 * Carries the final state of a finished manipulation: the cumulative transform, whether it ended
 * from inertia, the last position, the device type and the velocities. All of these are read-only
 * after construction.
 */
namespace C1.Win.TouchToolKit
{
  #region Using Directives
  using System.Drawing;
  using System.Windows.Forms;

  #endregion

  /// <summary>
  /// 表示处理<see cref="UIElement.ManipulationCompleted"/> 事件的处理类的事件数据。
  /// </summary>
  public class ManipulationCompletedEventArgs : TouchRoutedEventArgs
  {
    private ManipulationDelta cumulative;
    private bool isInertia;
    private System.Drawing.Point position;
    private PointerDeviceType pointerDeviceType;
    private ManipulationVelocities velocities;

    /// <summary>
    /// ManipulationProcessor.Complete builds these from its totals before resetting them. IsInertia
    /// is true when the processor was in inertia at that moment. Position is its last center
    /// rounded to whole pixels.
    /// </summary>
    internal ManipulationCompletedEventArgs(ManipulationDelta cumulative, bool isInertia, System.Drawing.Point position, PointerDeviceType pointerDeviceType, ManipulationVelocities velocities)
    {
      this.cumulative = cumulative;
      this.isInertia = isInertia;
      this.position = position;
      this.pointerDeviceType = pointerDeviceType;
      this.velocities = velocities;
    }

    /// <summary>
    /// 获取事件报告的完整的变换。
    /// </summary>
    public ManipulationDelta Cumulative
    {
      get
      {
        return this.cumulative;
      }
    }

    /// <summary>
    /// 获取一个指示这些操作正在继续还是刚刚完成的值。        
    /// </summary>
    public bool IsInertia
    {
      get
      {
        return this.isInertia;
      }
    }

    /// <summary>
    /// 获取事件引发时的直接操作位置。
    /// </summary>
    public System.Drawing.Point Position
    {
      get
      {
        return this.position;
      }
    }

    /// <summary>
    /// 获取与事件关联的设备类型，如鼠标。        
    /// </summary>
    public PointerDeviceType PointerDeviceType
    {
      get
      {
        return this.pointerDeviceType;
      }
    }

    /// <summary>
    /// 获取指定手势的平移（线性）、膨胀和旋转（角度）操作的速度。
    /// </summary>
    public ManipulationVelocities Velocities
    {
      get
      {
        return this.velocities;
      }
    }
  }
}
