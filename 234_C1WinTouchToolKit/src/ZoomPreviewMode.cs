namespace C1.Win.TouchToolKit {
    /// <summary>
    /// Defines the preview mode of the control.
    /// </summary>
    public enum ZoomPreviewMode {
        /// <summary>
        /// In this mode, control will be rendered as an image snapshot of an actual control in order to reduce the resource consumption.
        /// </summary>
        /// <remarks>
        /// In <see cref="ZoomPreviewMode"/> <see cref="ZoomPreviewMode.Bitmap"/> mode, the control will be rendered in an image snapshot, so 
        /// the clipped area by parent's bounds will be always rendered in design time. <see cref="System.Windows.Forms.Control.Dock"/> property 
        /// will be automatically set to none when it is turned on, since it has a transform effect which affects its bound so the size of control 
        /// rendered in design time will be changed from the previous one.
        /// </remarks>
        Bitmap,
        /// <summary>
        /// In this mode, control can be edited as a normal one and will be rendered as an actual control.
        /// </summary>
        /// <remarks>
        /// In <see cref="ZoomPreviewMode"/> <see cref="ZoomPreviewMode.NoPreview"/> mode, Control can be fully wired the designer 
        /// but has 2 side effects. Firstly, you can't set <see cref="System.Windows.Forms.Control.Dock"/> property while this property 
        /// is turned on, because automatically resized controls caused by <see cref="System.Windows.Forms.DockStyle"/> conflicting 
        /// its bounds effects. Secondly, as always you meet unexpected behaviors when you add or remove controls to this control, 
        /// since the control is unsuitable for container control, it has been designed that child controls can be overflowed from 
        /// the parent control's bounds.
        /// 
        /// (e.g. child controls have been moved to top left corner when game starts)
        /// </remarks>
        NoPreview,
        /// <summary>
        /// In this mode, control will be rendered as an image snapshot which is user-customized.
        /// </summary>
        /// <remarks>
        /// In <see cref="ZoomPreviewMode"/> <see cref="ZoomPreviewMode.AlternativeContent"/> mode, control will be rendered as 
        /// an image snapshot in design time which is specified in <see cref="ZoomContainerControlBase.AlternativeContent"/> 
        /// property. If you set this property explicitly nothing will be rendered in design time, but when game starts, the 
        /// original control will be rendered and manipulatable at any time.
        /// 
        /// There are two differences compared with <see cref="ZoomPreviewMode.NoPreview"/>:
        /// 
        /// 1. The control cannot be edited and the child controls cannot be controlled they are rendered fully where you positioned, 
        /// when it is in this mode.
        /// 
        /// 2. You cannot set <see cref="System.Windows.Forms.Control.Dock"/> property which has a low priority for automatic resizing 
        /// because this control has a specified behavior that can be out of its original bounds.
        /// </remarks>
        AlternativeContent,
        /// <summary>
        /// The preview mode is chosen for the content (alternative content where it is set).
        /// </summary>
        AutoDetect,
    }
}
