/*
 * Describes one manipulation step, either live or inertial, with this step's delta and the running
 * total. A handler can reply in two ways: Complete asks the processor to end the manipulation once
 * dispatch returns, and ApplyPanningFeedback records an offset with its small components removed.
 */
namespace C1.Win.TouchToolKit
{
  #region Using Directives
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  #endregion

  /// <summary>
  /// 表示处理<see cref="UIElement.ManipulationDelta"/> 事件的处理类的事件数据。
  /// </summary>
  public class ManipulationDeltaEventArgs : TouchRoutedEventArgs
  {
    private ManipulationDelta cumulative;
    private ManipulationDelta delta;
    private bool isInertia;
    private System.Drawing.Point position;
    private PointerDeviceType pointerDeviceType;
    private ManipulationVelocities velocities;
    private bool isComplete;

    internal ManipulationDeltaEventArgs(ManipulationDelta cumulative, ManipulationDelta delta, bool isInertia, System.Drawing.Point position, PointerDeviceType pointerDeviceType, ManipulationVelocities velocities)
    {
      this.cumulative = cumulative;
      this.delta = delta;
      this.isInertia = isInertia;
      this.position = position;
      this.pointerDeviceType = pointerDeviceType;
      this.velocities = velocities;
      // Every instance starts as not completed, so ManipulationProcessor ends the manipulation
      // only when a handler called Complete during dispatch.
      this.IsComplete = false;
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
    /// 获取有关操作的役信息。
    /// </summary>
    public ManipulationDelta Delta
    {
      get
      {
        return this.delta;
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

    /// <summary>
    /// ManipulationProcessor reads this right after dispatching the args. The setter is private and
    /// only Complete sets it, so once true it stays true.
    /// </summary>
    internal bool IsComplete
    {
      get
      {
        return this.isComplete;
      }
      private set
      {
        this.isComplete = value;
      }
    }

    /// <summary>
    /// 定义结束操作处理。
    /// </summary>
    public void Complete()
    {
      this.IsComplete = true;
    }

    /// <summary>
    /// Null until ApplyPanningFeedback is called; after that the last call wins.
    /// </summary>
    private System.Nullable<System.Drawing.Point> panningFeedback;

    /// <summary>
    /// 获取或设置用于设置可意向的物体平行移动。
    /// </summary>
    /// <remarks>
    /// WPF没有此属性。
    /// </remarks>
    internal System.Nullable<System.Drawing.Point> PanningFeedback
    {
      get
      {
        return this.panningFeedback;
      }
      private set
      {
        this.panningFeedback = value;
      }
    }

    /// <summary>
    /// 一个坐标值，该值指定水平和垂直的距离。控件需求倾斜滚动某个视口。
    /// </summary>
    internal void ApplyPanningFeedback(System.Drawing.Point feedback)
    {
      // Each component under 10 in magnitude becomes 0. For example, (7, -25) is stored as (0,
      // -25), so a mostly one-axis offset keeps only that axis.
      if(Math.Abs(feedback.X)<10)
      {
        feedback.X = 0;
      }
      if (Math.Abs(feedback.Y) < 10)
      {
        feedback.Y = 0;
      }
      this.PanningFeedback = feedback; 
    }
  }

}
