/*
 * Carries the result of a finished manipulation to Completed handlers.
 * ManipulationProcessor.Complete builds it once from its cumulative totals, whether inertia was
 * running, the rounded last average position, the last device type, and velocities made from its
 * delta history.
 */
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// 提供 ManipulationComplected 的数据。  
    /// </summary> 
    public class ManipulationCompletedEventArgs : TouchRoutedEventArgs
    {
        private ManipulationDelta _cumulative;
        private bool _isInertia;
        private System.Drawing.Point _position;
        private PointerDeviceType _pointerDeviceType;
        /// <summary>
        /// These velocities are built before Complete clears the delta history, so they reflect the
        /// last recorded moves.
        /// </summary>
        private ManipulationVelocities _velocities;

        /// <summary>
        /// Only code in the assembly can create it, and no member of the class changes the fields
        /// afterwards, so each property returns what Complete passed in.
        /// </summary>
        internal ManipulationCompletedEventArgs(ManipulationDelta cumulative, bool isInertia, System.Drawing.Point position, PointerDeviceType pointerDeviceType, ManipulationVelocities velocities)
        {
            this._cumulative = cumulative;
            this._isInertia = isInertia;
            this._position = position;
            this._pointerDeviceType = pointerDeviceType;
            this._velocities = velocities;
        }

        /// <summary>
        /// 获取整个手势产生的transforms的累积。
        /// </summary>
        public ManipulationDelta Cumulative => this._cumulative;

        /// <summary>
        /// 获取操作手势是否在惯性过程中完成。
        /// </summary>
        public bool IsInertia => this._isInertia;

        /// <summary>
        /// 代表接收该事件的元素相对于初始容器坐标系的坐标位置。
        /// </summary>
        public System.Drawing.Point Position => this._position;

        /// <summary>
        /// 获取造成 ManipulationDeltaEventArgs 事件的设备。
        /// </summary>
        public PointerDeviceType PointerDeviceType => this._pointerDeviceType;

        /// <summary>
        /// 获取当前操作手势在事件前报告的所有线性的、拓展的和旋转的速度
        /// </summary>
        public ManipulationVelocities Velocities => this._velocities;
    }
}
