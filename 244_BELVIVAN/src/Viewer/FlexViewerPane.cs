/*
 * Declares the core of FlexViewerPane, a DxHost-based pane that implements INotifyPropertyChanged
 * and IC1HighlightingManager. It keeps one Command field per viewer action, covering opening,
 * printing, export, selection, page navigation, zoom, rotation and page layouts, plus a dispatcher
 * timer and flags for busy and cancelled states. Busy and StatusText send changes to instance
 * handlers. OpenActionEnabled and CloseActionEnabled copy each new value onto _OwnViewer, and
 * OpenExportedFile only stores its value, which defaults to true.
 */
using BELVIVAN.DxToolkit;
using System.Drawing.Imaging;
using System.Printing;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.Core;
using QatVisibleMode = BELVIVAN.DxToolkit.QatVisibleMode;
using System.Windows.Markup;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents a UI pane containing the FlexViewer UI surface.
    /// </summary>
    [ToolboxItem(true)]
    [LicenseProvider]
    public partial class FlexViewerPane : DxHost, INotifyPropertyChanged, IC1HighlightingManager
    {
        #region ** fields

        /// <summary>
        /// Defaults for the three action properties; as consts they are compile-time values, so
        /// their position relative to the registrations does not matter.
        /// </summary>
        internal const bool def_OpenActionEnabled = true;
        internal const bool def_CloseActionEnabled = true;
        internal const bool def_OpenExportedFile = true;
        private Command _openCommand;
        private Command _closeCommand;
        private Command _printCommand;
        private Command _exportCommand;
        private Command _refreshCommand;
        private Command _stopOperationCommand;
        private Command _selectAllCommand;
        private Command _deselectAllCommand;
        private Command _copyTextCommand;
        private Command _firstPageCommand;
        private Command _previousPageCommand;
        private Command _nextPageCommand;
        private Command _lastPageCommand;
        private Command _navigateBackwardCommand;
        private Command _navigateForwardCommand;
        private Command _actualSizeCommand;
        private Command _pageWidthCommand;
        private Command _wholePageCommand;
        private Command _zoomInCommand;
        private Command _zoomOutCommand;
        private Command _rotateClockwiseCommand;
        private Command _rotateCounterClockwiseCommand;
        private Command _onePageViewCommand;
        private Command _facingPagesCommand;
        private Command _twoPagesViewCommand;
        private Command _fourPagesViewCommand;

        /// <summary>
        /// A DispatcherTimer raises Tick on the thread of its Dispatcher, so its handler runs on
        /// the same thread as that dispatcher's UI objects.
        /// </summary>
        private DispatcherTimer _timer;
        private bool _longOperationCanceled;
        private bool _busy;
        private bool _settingBusy;

        #endregion ** fields

        #region ** ctor

        #endregion ** ctor

        #region ** Dependency properties

        /// <summary>
        /// Dependency property for <see cref="Busy"/> property.
        /// </summary>
        public static readonly DependencyProperty BusyProperty =
            DependencyProperty.Register("Busy", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnBusyChanged(e)));
        /// <summary>
        /// StatusText defaults to the empty string, so OnStatusTextChanged first runs when a
        /// different string is set.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty =
            DependencyProperty.Register("StatusText", typeof(string), typeof(FlexViewerPane), new PropertyMetadata(string.Empty, (d, e) => ((FlexViewerPane)d).OnStatusTextChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="OpenActionEnabled"/> property.
        /// </summary>
        public static readonly DependencyProperty OpenActionEnabledProperty =
            DependencyProperty.Register("OpenActionEnabled", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_OpenActionEnabled, (d, e) => ((FlexViewerPane)d)._OwnViewer.OpenActionEnabled = (bool)e.NewValue));

        /// <summary>
        /// Dependency property for <see cref="CloseActionEnabled"/> property.
        /// </summary>
        public static readonly DependencyProperty CloseActionEnabledProperty =
            DependencyProperty.Register("CloseActionEnabled", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_CloseActionEnabled, (d, e) => ((FlexViewerPane)d)._OwnViewer.CloseActionEnabled = (bool)e.NewValue));
        /// <summary>
        /// OpenActionEnabled and CloseActionEnabled push each real change to _OwnViewer but not the
        /// initial default, because WPF calls change callbacks only on a change; OpenExportedFile
        /// has no callback at all.
        /// </summary>
        public static readonly DependencyProperty OpenExportedFileProperty =
            DependencyProperty.Register("OpenExportedFile", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_OpenExportedFile));

        #endregion ** Dependency properties
    }
}
