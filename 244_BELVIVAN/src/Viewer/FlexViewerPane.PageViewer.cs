/*
 * Registers Generating, a stored boolean with default false and no change callback, and declares
 * four flags named for scroll-offset, scroll-bar, zoom-mode and zoom-factor updates.
 */
using System.Windows;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields

        public static readonly DependencyProperty GeneratingProperty =
            DependencyProperty.Register("Generating", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
        private bool _inSetScrollOffset;
        private bool _inUpdateScrollBar;
        private bool _inSetZoomMode;
        private bool _inSetZoomFactor;

        #endregion

        #region ** Dependency properties

        #endregion
    }
}
