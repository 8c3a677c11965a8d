/*
 * Static defaults shared by the grid: uniform 10-unit cell padding, a 14-unit icon size, null
 * default cell and selection styles, the viewport gap and the auto-scroll easing.
 */
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Grid
{
    public partial class C1GridControl
    {
		#region *** Constants
        internal static Thickness DefaultCellPadding = ThicknessEx.Create(10);
        internal static readonly double DefaultIconSize = 14;
        #endregion

        #region *** Static variables

        private static Style DEFAULT_CELL_STYLE = null;
        private static Style DEFAULT_SELECTION_STYLE = null;
        /// <summary>
        /// AugmentViewport splits this gap half before and half after each panel's viewport.
        /// </summary>
        private static double _viewportGap = 100;
        /// <summary>
        /// Maps how far the pointer sits into the auto-scroll band, from 0 to 1, to a fraction of
        /// MAX_AUTO_SCROLL_SPEED.
        /// </summary>
        private static C1Easing AUTO_SCROLL_EASING = C1Easing.CircleIn;

        #endregion

        internal ThemeEx Theme { get; set; }
    }
}
