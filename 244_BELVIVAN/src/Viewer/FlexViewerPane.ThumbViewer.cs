/*
 * Defines the appearance defaults and the thumbnail-view state of FlexViewerPane. Colors are
 * declared first and wrapped in static SolidColorBrush instances, which then serve as defaults for
 * the brush dependency properties, so each pane that sets no brush reports the same shared brush
 * object. Size and Thickness defaults follow the same pattern for thumbnail geometry, while the
 * boolean and enum defaults are const values placed at the end. Instance fields hold the thumbnail
 * scroll viewer and panel, view flags, and a queue and an index set of thumbnails, beside a static
 * object shared by all panes.
 */
using System.Collections.Generic;
using System.Windows;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.DxToolkit;
using BELVIVAN.Core;
using System.Drawing.Imaging;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Threading;
using BELVIVAN.Controls;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields

        /// <summary>
        /// Static field initializers in one file run in textual order, so these colors must stay
        /// above the brushes built from them; a brush moved above its color would be built from
        /// default(Color).
        /// </summary>
        private static readonly Color def_PageAreaBackColor = System.Windows.Media.Colors.Gray;
        private static readonly Color def_PageFillColor = System.Windows.Media.Colors.White;
        private static readonly Color def_LoadingPageForeColor = System.Windows.Media.Colors.LightGray;
        private static readonly Color def_FindMatchHighlightColor = System.Windows.Media.Colors.LightYellow;
        private static readonly Color def_ActiveFindMatchHighlightColor = System.Windows.Media.Colors.Yellow;
        private static readonly Color def_SelectionHighlightColor = System.Windows.Media.Colors.CornflowerBlue;
        /// <summary>
        /// Color.FromArgb takes alpha first: 255 makes this grip fill fully opaque, while the
        /// border below uses alpha 192, about 75 percent opaque white.
        /// </summary>
        private static readonly Color def_TouchGripBackColor = System.Windows.Media.Color.FromArgb(255, 45, 160, 237);
        private static readonly Color def_TouchGripBorderColor = System.Windows.Media.Color.FromArgb(192, 255, 255, 255);
        /// <summary>
        /// The thumb area and the hot thumb share one grey, 230 in each channel, so a hot thumb's
        /// default background matches the area around it; the selected and pressed states share a
        /// darker grey of 200, so by default they look the same.
        /// </summary>
        private static readonly Color def_ThumbAreaBackColor = System.Windows.Media.Color.FromArgb(255, 230, 230, 230);
        private static readonly Color def_ThumbBackColorHot = System.Windows.Media.Color.FromArgb(255, 230, 230, 230);
        private static readonly Color def_ThumbBackColorSelected = System.Windows.Media.Color.FromArgb(255, 200, 200, 200);
        private static readonly Color def_ThumbBackColorPressed = System.Windows.Media.Color.FromArgb(255, 200, 200, 200);
        private static readonly Color def_ThumbPageBackColor = System.Windows.Media.Colors.White;
        private static readonly Color def_ThumbPageNumBackColor = System.Windows.Media.Colors.White;
        private static readonly Color def_ThumbPageNumForeColor = System.Windows.Media.Colors.Black;

        /// <summary>
        /// Each brush is a single static instance created during type initialization; as a
        /// dependency property default, that same instance is the value of every pane that has not
        /// set its own brush.
        /// </summary>
        internal static readonly SolidColorBrush def_PageAreaBackground = new SolidColorBrush(def_PageAreaBackColor);
        internal static readonly SolidColorBrush def_PageBackground = new SolidColorBrush(def_PageFillColor);
        internal static readonly SolidColorBrush def_LoadingPageForeground = new SolidColorBrush(def_LoadingPageForeColor);
        internal static readonly SolidColorBrush def_FindMatchHighlightBrush = new SolidColorBrush(def_FindMatchHighlightColor);
        internal static readonly SolidColorBrush def_ActiveFindMatchHighlightBrush = new SolidColorBrush(def_ActiveFindMatchHighlightColor);
        internal static readonly SolidColorBrush def_SelectionHighlightBrush = new SolidColorBrush(def_SelectionHighlightColor);
        internal static readonly SolidColorBrush def_TouchGripBackground = new SolidColorBrush(def_TouchGripBackColor);
        internal static readonly SolidColorBrush def_TouchGripBorderBrush = new SolidColorBrush(def_TouchGripBorderColor);
        internal static readonly SolidColorBrush def_ThumbAreaBackground = new SolidColorBrush(def_ThumbAreaBackColor);
        internal static readonly SolidColorBrush def_ThumbHotBackground = new SolidColorBrush(def_ThumbBackColorHot);
        internal static readonly SolidColorBrush def_ThumbSelectedBackground = new SolidColorBrush(def_ThumbBackColorSelected);
        internal static readonly SolidColorBrush def_ThumbPressedBackground = new SolidColorBrush(def_ThumbBackColorPressed);
        internal static readonly SolidColorBrush def_ThumbPageBackground = new SolidColorBrush(def_ThumbPageBackColor);
        internal static readonly SolidColorBrush def_ThumbPageNumBackground = new SolidColorBrush(def_ThumbPageNumBackColor);
        internal static readonly SolidColorBrush def_ThumbPageNumForeground = new SolidColorBrush(def_ThumbPageNumForeColor);

        /// <summary>
        /// Size and spacing defaults for the thumbnail view. Each dependency property below takes
        /// its default from one of these, so they are declared ahead of the registrations.
        /// </summary>
        internal static readonly Size def_ThumbPagePreviewSize = new Size(150, 250);
        internal static readonly Size def_ThumbPageNumSize = new Size(40, 40);
        internal static readonly Thickness def_ThumbAreaPadding = new Thickness(20, 20, 20, 20);
        /// <summary>
        /// Both paddings are uniform: 20 on every side for the thumbnail area and 5 on every side
        /// for ThumbPadding.
        /// </summary>
        internal static readonly Thickness def_ThumbPadding = new Thickness(5, 5, 5, 5);

        private DxScrollViewer _thumbViewer;
        private ThumbFlowPanel _thumbPanel;
        private FlexViewerThumbScrollDirection _thumbScrollDirection;
        private bool _thumbViewActive;
        private bool _thumbViewMode;
        private float _lastThumbOffset;
        private NavigationTarget _storedTarget;

        /// <summary>
        /// Static, so one object is shared by every FlexViewerPane, unlike the instance fields
        /// around it.
        /// </summary>
        private static object _extraSync;
        /// <summary>
        /// Declared volatile, so each read sees the latest write from any thread and access is not
        /// cached or reordered.
        /// </summary>
        private volatile bool _invalidateThumbPanel;
        private C1DXGraphics _thumbExtraGraphics;
        /// <summary>
        /// _thumbsToDraw is first-in first-out, so items leave in the order they were queued;
        /// _thumbIndices is a set, so adding an int that is already present changes nothing and
        /// each value is held at most once.
        /// </summary>
        private Queue<ThumbElement> _thumbsToDraw;
        private HashSet<int> _thumbIndices;

        #endregion

        #region ** ctor

        #endregion

        #region ** Dependency properties

        /// <summary>
        /// The brush properties have no change callbacks and only store values, which default to
        /// the shared static brushes above.
        /// </summary>
        public static readonly DependencyProperty PageAreaBackgroundProperty =
            DependencyProperty.Register("PageAreaBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_PageAreaBackground));
        public static readonly DependencyProperty PageBackgroundProperty =
            DependencyProperty.Register("PageBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_PageBackground));
        public static readonly DependencyProperty LoadingPageForegroundProperty =
            DependencyProperty.Register("LoadingPageForeground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_LoadingPageForeground));
        public static readonly DependencyProperty FindMatchHighlightBrushProperty =
            DependencyProperty.Register("FindMatchHighlightBrush", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_FindMatchHighlightBrush));
        public static readonly DependencyProperty ActiveFindMatchHighlightBrushProperty =
            DependencyProperty.Register("ActiveFindMatchHighlightBrush", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ActiveFindMatchHighlightBrush));
        public static readonly DependencyProperty SelectionHighlightBrushProperty =
            DependencyProperty.Register("SelectionHighlightBrush", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_SelectionHighlightBrush));
        public static readonly DependencyProperty TouchGripBackgroundProperty =
            DependencyProperty.Register("TouchGripBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_TouchGripBackground));
        public static readonly DependencyProperty TouchGripBorderBrushProperty =
            DependencyProperty.Register("TouchGripBorderBrush", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_TouchGripBorderBrush));
        public static readonly DependencyProperty ThumbAreaBackgroundProperty =
            DependencyProperty.Register("ThumbAreaBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbAreaBackground));
        public static readonly DependencyProperty ThumbHotBackgroundProperty =
            DependencyProperty.Register("ThumbHotBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbHotBackground));
        public static readonly DependencyProperty ThumbSelectedBackgroundProperty =
            DependencyProperty.Register("ThumbSelectedBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbSelectedBackground));
        public static readonly DependencyProperty ThumbPressedBackgroundProperty =
            DependencyProperty.Register("ThumbPressedBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPressedBackground));
        public static readonly DependencyProperty ThumbPageBackgroundProperty =
            DependencyProperty.Register("ThumbPageBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageBackground));
        public static readonly DependencyProperty ThumbPageNumBackgroundProperty =
            DependencyProperty.Register("ThumbPageNumBackground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumBackground));
        public static readonly DependencyProperty ThumbPageNumForegroundProperty =
            DependencyProperty.Register("ThumbPageNumForeground", typeof(Brush), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumForeground));

        /// <summary>
        /// AllowThumbView and ThumbViewMode take their defaults from const fields declared at the
        /// end of the file; consts are compile-time values, so their place after these
        /// registrations has no effect, unlike the static readonly fields.
        /// </summary>
        public static readonly DependencyProperty AllowThumbViewProperty =
            DependencyProperty.Register("AllowThumbView", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_AllowThumbView, (d, e) => ((FlexViewerPane)d).OnAllowThumbViewChanged(e)));
        public static readonly DependencyProperty ThumbViewModeProperty =
            DependencyProperty.Register("ThumbViewMode", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbViewMode, (d, e) => ((FlexViewerPane)d).OnThumbViewModeChanged(e)));
        /// <summary>
        /// ThumbViewActive uses a literal false as its default rather than a named constant; its
        /// handler does not run for that default.
        /// </summary>
        public static readonly DependencyProperty ThumbViewActiveProperty =
            DependencyProperty.Register("ThumbViewActive", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnThumbViewActiveChanged(e)));
        public static readonly DependencyProperty ThumbScrollDirectionProperty =
            DependencyProperty.Register("ThumbScrollDirection", typeof(FlexViewerThumbScrollDirection), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbScrollDirection, (d, e) => ((FlexViewerPane)d).OnThumbScrollDirectionChanged(e)));
        public static readonly DependencyProperty ThumbPagePreviewSizeProperty =
            DependencyProperty.Register("ThumbPagePreviewSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPagePreviewSize, (d, e) => ((FlexViewerPane)d).OnThumbPagePreviewSizeChanged(e)));

        public static readonly DependencyProperty ThumbAreaPaddingProperty =
            DependencyProperty.Register("ThumbAreaPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbAreaPadding, (d, e) => ((FlexViewerPane)d).OnThumbAreaPaddingChanged(e)));
        public static readonly DependencyProperty ThumbPaddingProperty =
            DependencyProperty.Register("ThumbPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPadding, (d, e) => ((FlexViewerPane)d).OnThumbPaddingChanged(e)));
        public static readonly DependencyProperty ThumbPageNumSizeProperty =
            DependencyProperty.Register("ThumbPageNumSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_ThumbPageNumSize, (d, e) => ((FlexViewerPane)d).OnThumbPageNumSizeChanged(e)));

        /// <summary>
        /// The defaults 14d here and 10d for ThumbPageNumSpacing are literals that equal
        /// def_ThumbPageNumFontSize and def_ThumbPageNumSpacing but are not read from them, so
        /// changing those constants alone leaves these defaults as they are.
        /// </summary>
        public static readonly DependencyProperty ThumbPageNumFontSizeProperty =
            DependencyProperty.Register("ThumbPageNumFontSize", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(14d, (d, e) => ((FlexViewerPane)d).OnThumbPageNumFontSizeChanged(e)));
        public static readonly DependencyProperty ThumbPageNumSpacingProperty =
            DependencyProperty.Register("ThumbPageNumSpacing", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(10d, (d, e) => ((FlexViewerPane)d).OnThumbPageNumSpacingChanged(e)));
        #endregion

        #region ** constants

        /// <summary>
        /// Of these constants, the registrations above read only def_ThumbScrollDirection,
        /// def_AllowThumbView and def_ThumbViewMode; the two numeric ones just match the literals
        /// used there.
        /// </summary>
        internal const double def_ThumbPageNumFontSize = 14d;
        internal const double def_ThumbPageNumSpacing = 10d;
        internal const FlexViewerThumbScrollDirection def_ThumbScrollDirection = FlexViewerThumbScrollDirection.Vertical;
        internal const bool def_AllowThumbView = true;
        internal const bool def_ThumbViewMode = false;

        #endregion
    }
}
