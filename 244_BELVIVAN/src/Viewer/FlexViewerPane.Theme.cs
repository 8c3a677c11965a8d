#if WPF
using BELVIVAN.DxToolkit.ThemeManager;
using System.Windows.Controls;
#else
using C1.Win.DX.Viewer;
#endif


using System;
using System.ComponentModel;
using System.Windows.Controls;
using C1.Util.DX;
using BELVIVAN.DxToolkit;
using System.Windows.Media;
using System.Windows;
using BELVIVAN.Document.Util;
using BELVIVAN.Document;
using System.Collections.Generic;
using C1.Util;
using C1.Util.DX.Direct2D;
using System.Security.Cryptography;
using D2D = C1.Util.DX.Direct2D;
using BELVIVAN.Core;
using System.Linq;
using CE = System.ComponentModel.DescriptionAttribute;
using BELVIVAN.GaldaZo;
using BELVIVAN.DateTimeEditors.Helpers;
using EditorValidationMode = BELVIVAN.DateTimeEditors.Helpers.ValidationMode;
using BELVIVAN.LayoutHelpers;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents the Flex DX Viewer.
    /// </summary>
    public partial class FlexViewerPane : DxHost, INotifyPropertyChanged, IC1HighlightingManager
    {
        #region viewer theme properties

        /// <summary>
        /// Represents the sequence of find match highlights when <see cref="BELVIVAN.Viewer.FlexViewer.FindInReport"/>method is called.
        /// </summary>
        public System.Windows.Media.SolidColorBrush FindMatchHighlightBrush
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(FindMatchHighlightBrushProperty); }
            set
            {
                SetValue(FindMatchHighlightBrushProperty, value);
            }
        }
        private static void OnFindMatchHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.FindMatchHighlightColor = target != null ? target.GetSolidColor() : def_FindMatchHighlightColor;
        }
        internal System.Windows.Media.Color FindMatchHighlightColor
        {
            get { return _findMatchHighlightColor; }
            set
            {
                if (_findMatchHighlightColor != value)
                {
                    _findMatchHighlightColor = value;
                    _findMatchHighlight.BackColor = value;
                    if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
                    {
                        _pagePanel.Invalidate();
                    }
                    OnPropertyChanged("FindMatchHighlightBrush");
                }
            }
        }

		/// <summary>
        /// Represents the highlight of found text during last find command call.
        /// </summary>
        public System.Windows.Media.SolidColorBrush ActiveFindMatchHighlightBrush
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ActiveFindMatchHighlightBrushProperty); }
            set
            {
                SetValue(ActiveFindMatchHighlightBrushProperty, value);
            }
        }
        private static void OnActiveFindMatchHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ActiveFindMatchHighlightColor = target != null ? target.GetSolidColor() : def_ActiveFindMatchHighlightColor;
        }
        internal System.Windows.Media.Color ActiveFindMatchHighlightColor
        {
            get { return _activeFindMatchHighlightColor; }
            set
            {
                if (_activeFindMatchHighlightColor != value)
                {
                    _activeFindMatchHighlightColor = value;
                    _activeFindMatchHighlight.BackColor = value;
                    if (_textSearchManager != null && _textSearchManager.HasFoundPositions())
                    {
                        _pagePanel.Invalidate();
                    }
                    OnPropertyChanged("ActiveFindMatchHighlightBrush");
                }
            }
        }

        /// <summary>
        /// Represent the Brush to be used for highlighting text during selection.
        /// </summary>
        public System.Windows.Media.SolidColorBrush SelectionHighlightBrush
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(SelectionHighlightBrushProperty); }
            set
            {
                SetValue(SelectionHighlightBrushProperty, value);
            }
        }

        private static void OnSelectionHighlightBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.SelectionHighlightColor = target != null ? target.GetSolidColor() : def_SelectionHighlightColor;
        }

        internal System.Windows.Media.Color SelectionHighlightColor
        {
            get
            {
                return _selectionHighlightColor;
            }
            set
            {
                if (_selectionHighlightColor != value)
                {
                    _selectionHighlightColor = value;
                    _selectionHighlight.BackColor = value;
                    if (_selectedRange != null)
                    {
                        _pagePanel.Invalidate();
                    }
                    OnPropertyChanged("SelectionHighlightBrush");
                }
            }
        }

		/// <summary>
        /// Gets or sets the TouchGripBackground
        /// </summary>
        public System.Windows.Media.SolidColorBrush TouchGripBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(TouchGripBackgroundProperty); }
            set
            {
                SetValue(TouchGripBackgroundProperty, value);
            }
        }
        private static void OnTouchGripBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.TouchGripBackColor = target != null ? target.GetSolidColor() : def_TouchGripBackColor;
        }
        internal System.Windows.Media.Color TouchGripBackColor
        {
            get { return _touchGripBackColor; }
            set
            {
                if (_touchGripBackColor != value)
                {
                    _touchGripBackColor = value;
                    OnPropertyChanged("TouchGripBackground");
                }
            }
        }
        /// <summary>
        /// Gets or sets the TouchGripBorderBrush
        /// </summary>
        public System.Windows.Media.SolidColorBrush TouchGripBorderBrush
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(TouchGripBorderBrushProperty); }
            set
            {
                SetValue(TouchGripBorderBrushProperty, value);
            }
        }
        private static void OnTouchGripBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.TouchGripBorderColor = target != null ? target.GetSolidColor() : def_TouchGripBorderColor;
        }
        internal System.Windows.Media.Color TouchGripBorderColor
        {
            get { return _touchGripBorderColor; }
            set
            {
                if (_touchGripBorderColor != value)
                {
                    _touchGripBorderColor = value;
                    OnPropertyChanged("TouchGripBorderBrush");
                }
            }
        }
		
        /// <summary>
        /// Gets or sets the ThumbAreaBackground
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbAreaBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbAreaBackgroundProperty); }
            set
            {
                SetValue(ThumbAreaBackgroundProperty, value);
            }
        }

        private static void OnThumbAreaBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbAreaBackColor = target != null ? target.GetSolidColor() : def_ThumbAreaBackColor;
        }

        internal System.Windows.Media.Color ThumbAreaBackColor
        {
            get { return _thumbAreaBackColor; }
            set
            {
                if (_thumbAreaBackColor != value)
                {
                    _thumbAreaBackColor = value;
                    _thumbViewer.BackColor = new ColorF(value);
                    OnPropertyChanged("ThumbAreaBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThumbHot background
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbHotBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbHotBackgroundProperty); }
            set
            {
                SetValue(ThumbHotBackgroundProperty, value);
            }
        }

        private static void OnThumbHotBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbBackColorHot = target != null ? target.GetSolidColor() : def_ThumbBackColorHot;
        }

        internal System.Windows.Media.Color ThumbBackColorHot
        {
            get { return _thumbBackColorHot; }
            set
            {
                if (_thumbBackColorHot != value)
                {
                    _thumbBackColorHot = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbHotBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThumbSelectedBackground
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbSelectedBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbSelectedBackgroundProperty); }
            set
            {
                SetValue(ThumbSelectedBackgroundProperty, value);
            }
        }

        private static void OnThumbSelectedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush c = e.NewValue as SolidColorBrush;
            var target = c != null ? c.GetSolidColor() : def_ThumbBackColorSelected;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbBackColorSelected = target;
        }

        internal System.Windows.Media.Color ThumbBackColorSelected
        {
            get
            {
                return _thumbBackColorSelected;
            }
            set
            {
                if (_thumbBackColorSelected != value)
                {
                    _thumbBackColorSelected = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbSelectedBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThumbPressedBackground
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbPressedBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbPressedBackgroundProperty); }
            set
            {
                SetValue(ThumbPressedBackgroundProperty, value);
            }
        }

        private static void OnThumbPressedBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbBackColorPressed = target != null ? target.GetSolidColor() : def_ThumbBackColorPressed;
        }

        internal System.Windows.Media.Color ThumbBackColorPressed
        {
            get { return _thumbBackColorPressed; }
            set
            {
                if (_thumbBackColorPressed != value)
                {
                    _thumbBackColorPressed = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbPressedBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Thumb Page background
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbPageBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbPageBackgroundProperty); }
            set
            {
                SetValue(ThumbPageBackgroundProperty, value);
            }
        }

        private static void OnThumbPageBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbPageBackColor = target != null ? target.GetSolidColor() : def_ThumbPageBackColor;
        }

        internal System.Windows.Media.Color ThumbPageBackColor
        {
            get { return _thumbPageBackColor; }
            set
            {
                if (_thumbPageBackColor != value)
                {
                    _thumbPageBackColor = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbPageBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThumbPageNumBackground
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbPageNumBackground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbPageNumBackgroundProperty); }
            set
            {
                SetValue(ThumbPageNumBackgroundProperty, value);
            }
        }

        private static void OnThumbPageNumBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbPageNumBackColor = target != null ? target.GetSolidColor() : def_ThumbPageNumBackColor;
        }

        internal System.Windows.Media.Color ThumbPageNumBackColor
        {
            get { return _thumbPageNumBackColor; }
            set
            {
                if (_thumbPageNumBackColor != value)
                {
                    _thumbPageNumBackColor = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbPageNumBackground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ThumbPageNumForeground
        /// </summary>
        public System.Windows.Media.SolidColorBrush ThumbPageNumForeground
        {
            get { return (System.Windows.Media.SolidColorBrush)GetValue(ThumbPageNumForegroundProperty); }
            set
            {
                SetValue(ThumbPageNumForegroundProperty, value);
            }
        }

        private static void OnThumbPageNumForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SolidColorBrush target = e.NewValue as SolidColorBrush;
            FlexViewerPane pane = (FlexViewerPane)d;
            pane.ThumbPageNumForeColor = target != null ? target.GetSolidColor() : def_ThumbPageNumForeColor;
        }

        internal System.Windows.Media.Color ThumbPageNumForeColor
        {
            get { return _thumbPageNumForeColor; }
            set
            {
                if (_thumbPageNumForeColor != value)
                {
                    _thumbPageNumForeColor = value;
                    _thumbPanel.Invalidate();
                    OnPropertyChanged("ThumbPageNumForeground");
                }
            }
        }

        #endregion

        #region Thumbnail
        internal DxScrollViewer ThumbViewer { get { return _thumbViewer; } }
        internal ThumbFlowPanel ThumbPanel { get { return _thumbPanel; } }

        /// <summary>
        /// Gets or sets a value indicating whether thumbnail view is allowed
        /// </summary>
        public bool AllowThumbView
        {
            get { return (bool)GetValue(AllowThumbViewProperty); }
            set { SetValue(AllowThumbViewProperty, value); }
        }
        private static void OnAllowThumbViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).AllowThumbViewInternal = (bool)e.NewValue;
        }
        internal bool AllowThumbViewInternal
        {
            get { return _allowThumbView; }
            set
            {
                _allowThumbView = value;
                if (_hasPages && _paginated && ThumbViewModeInternal)
                {
                    ThumbViewActiveInternal = value;
                }
                OnPropertyChanged("AllowThumbView");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the thumbnails are shown during view time.
        /// </summary>
        public bool ThumbViewMode
        {
            get { return (bool)GetValue(ThumbViewModeProperty); }
            set { SetValue(ThumbViewModeProperty, value); }
        }

        private static void OnThumbViewModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbViewModeInternal = (bool)e.NewValue;
        }

        internal bool ThumbViewModeInternal
        {
            get
            {
                return _thumbViewMode;
            }
            set
            {
                _thumbViewMode = value;
                if (_hasPages && _paginated && AllowThumbViewInternal)
                {
                    ThumbViewActiveInternal = value;
                }
                OnPropertyChanged("ThumbViewMode");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the thumbnails are shown.
        /// </summary>
        public bool ThumbViewActive
        {
            get { return (bool)GetValue(ThumbViewActiveProperty); }
            internal set { SetValue(ThumbViewActiveProperty, value); }
        }
        internal bool ThumbViewActiveInternal
        {
            get
            {
                return _thumbViewActive;
            }
            set
            {
                if (_thumbViewActive != value)
                {
                    _thumbViewActive = value;
                    if (!value)
                    {
                        ClearThumbsToDraw();
                        // hide
                        _thumbPanel.SelectedIndex = -1;
                        _thumbViewer.Visible = false;
                        _pageViewer.Visible = true;
                        _vScrollBar.ScrollableElement = _pagePanel;
                        _hScrollBar.ScrollableElement = _pagePanel;
                        _activeTarget = _storedTarget;
                        _pagePanel.Focus();
                    }
                    else
                    {
                        _storedTarget = GetTarget(false);
                        // show
                        _pageViewer.Visible = false;
                        _thumbViewer.Visible = true;
                        _vScrollBar.ScrollableElement = _thumbPanel;
                        _hScrollBar.ScrollableElement = _thumbPanel;
                        if (_thumbViewer.Content == null)
                        {
                            InitThumbnails();
                            _thumbViewer.Content = _thumbPanel;
                            _lastThumbOffset = 0f;
                        }
                        _thumbPanel.SelectedIndex = _pageIndex;
                        _targetThumbIndex = _pageIndex;
                        _thumbPanel.Focus();
                    }
                    ThumbViewActive = value;
                    UpdateAllCommands();
                    OnPropertyChanged("ThumbViewActive");
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of the scroll when thumbnails are shown.
        /// </summary>
        public FlexViewerThumbScrollDirection ThumbScrollDirection
        {
            get { return (FlexViewerThumbScrollDirection)GetValue(ThumbScrollDirectionProperty); }
            set { SetValue(ThumbScrollDirectionProperty, value); }
        }
        private static void OnThumbScrollDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbScrollDirectionInternal = (FlexViewerThumbScrollDirection)e.NewValue;
        }
        internal FlexViewerThumbScrollDirection ThumbScrollDirectionInternal
        {
            get { return _thumbScrollDirection; }
            set
            {
                _thumbScrollDirection = value;
                if (value == FlexViewerThumbScrollDirection.Vertical)
                {
                    _thumbViewer.VerticalAlignment = DxAlignment.Near;
                    _thumbViewer.HorizontalAlignment = DxAlignment.Spread;
                    _thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
                }
                else
                {
                    _thumbViewer.VerticalAlignment = DxAlignment.Spread;
                    _thumbViewer.HorizontalAlignment = DxAlignment.Near;
                    _thumbPanel.FlowDirection = DxFlowDirection.TopDown;
                }
                OnPropertyChanged("ThumbScrollDirection");
            }
        }

        /// <summary>
        /// Gets or sets the size of the page preview.
        /// </summary>
        public Size ThumbPagePreviewSize
        {
            get { return (Size)GetValue(ThumbPagePreviewSizeProperty); }
            set { SetValue(ThumbPagePreviewSizeProperty, value); }
        }
        private static void OnThumbPagePreviewSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbPagePreviewSizeInternal = (Size)e.NewValue;
        }
        internal Size ThumbPagePreviewSizeInternal
        {
            get { return _thumbPagePreviewSize; }
            set
            {
                ClearThumbsToDraw();
                _thumbPagePreviewSize = value;
                var elems = _thumbPanel.Elements;
                ClearThumbImages(elems);
                float w = (float)value.Width, h = (float)value.Height;
                for (int i = 0; i < elems.Count; i++)
                {
                    ((ThumbElement)elems[i]).UpdatePagePreviewSize(w, h);
                }
                OnPropertyChanged("ThumbPagePreviewSize");
            }
        }

        /// <summary>
        /// Gets or sets the area padding.
        /// </summary>
        public Thickness ThumbAreaPadding
        {
            get { return (Thickness)GetValue(ThumbAreaPaddingProperty); }
            set { SetValue(ThumbAreaPaddingProperty, value); }
        }
        private static void OnThumbAreaPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbAreaPaddingInternal = (Thickness)e.NewValue;
        }

        internal Thickness ThumbAreaPaddingInternal
        {
            get { return _thumbAreaPadding; }
            set
            {
                _thumbAreaPadding = value;
                _thumbViewer.Padding.Update((float)value.Left, (float)value.Top, (float)value.Right, (float)value.Bottom);
                OnPropertyChanged("ThumbAreaPadding");
            }
        }

        /// <summary>
        /// Gets or sets the ThumbElement's padding.
        /// </summary>
        public Thickness ThumbPadding
        {
            get { return (Thickness)GetValue(ThumbPaddingProperty); }
            set { SetValue(ThumbPaddingProperty, value); }
        }
        private static void OnThumbPaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbPaddingInternal = (Thickness)e.NewValue;
        }

        internal Thickness ThumbPaddingInternal
        {
            get { return _thumbPadding; }
            set
            {
                _thumbPadding = value;
                var elems = _thumbPanel.Elements;
                for (int i = 0; i < elems.Count; i++)
                {
                    ((ThumbElement)elems[i]).Padding.Update((float)value.Left, (float)value.Top, (float)value.Right, (float)value.Bottom);
                }
                OnPropertyChanged("ThumbPadding");
            }
        }
        
        /// <summary>
        /// Gets or sets the page number size.
        /// </summary>
        public Size ThumbPageNumSize
        {
            get { return (Size)GetValue(ThumbPageNumSizeProperty); }
            set { SetValue(ThumbPageNumSizeProperty, value); }
        }
        private static void OnThumbPageNumSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbPageNumSizeInternal = (Size)e.NewValue;
        }

        internal Size ThumbPageNumSizeInternal
        {
            get { return _thumbPageNumSize; }
            set
            {
                _thumbPageNumSize = value;
                float w = (float)value.Width, h = (float)value.Height;
                var elems = _thumbPanel.Elements;
                for (int i = 0; i < elems.Count; i++)
                {
                    ((ThumbElement)elems[i]).UpdatePageNumSize(w, h);
                }
                OnPropertyChanged("ThumbPageNumSize");
            }
        }

        /// <summary>
        /// Gets or sets the font size of the page number.
        /// </summary>
        public Double ThumbPageNumFontSize
        {
            get { return (Double)GetValue(ThumbPageNumFontSizeProperty); }
            set { SetValue(ThumbPageNumFontSizeProperty, value); }
        }
        private static void OnThumbPageNumFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbPageNumFontSizeInternal = (double)e.NewValue;
        }

        internal double ThumbPageNumFontSizeInternal
        {
            get { return _thumbPageNumFontSize; }
            set
            {
                _thumbPageNumFontSize = value;
                var elems = _thumbPanel.Elements;
                for (int i = 0; i < elems.Count; i++)
                {
                    ((ThumbElement)(elems[i])).ResetPageNumFont();
                }
                _thumbPanel.Invalidate();
                OnPropertyChanged("ThumbPageNumFontSize");
            }
        }

        /// <summary>
        /// Gets or sets the spacing of the page number.
        /// </summary>
        public Double ThumbPageNumSpacing
        {
            get { return (Double)GetValue(ThumbPageNumSpacingProperty); }
            set { SetValue(ThumbPageNumSpacingProperty, value); }
        }
        private static void OnThumbPageNumSpacingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FlexViewerPane)d).ThumbPageNumSpacingInternal = (double)e.NewValue;
        }

        internal double ThumbPageNumSpacingInternal
        {
            get { return _thumbPageNumSpacing; }
            set
            {
                _thumbPageNumSpacing = value;
                var elems = _thumbPanel.Elements;
                float v = (float)value;
                for (int i = 0; i < elems.Count; i++)
                {
                    ((ThumbElement)(elems[i])).HorizontalSpacing = v;
                }
                OnPropertyChanged("ThumbPageNumSpacing");
            }
        }

        private void CreateThumbsViewer(DxGridPanel hg)
        {
            _thumbViewer = new DxScrollViewer();
            _thumbViewer.BackColor = new ColorF(ThumbAreaBackColor);
            _thumbViewer.DoubleBuffered = true;
            _thumbViewer.Visible = false;
            _thumbViewer.ZoomingEnabled = false;
            _thumbViewer.ScrollOffsetChanged += svScrollOffsetChanged;
            _thumbViewer.ScrollExtentChanged += svScrollExtentChanged;
            _thumbViewer.Padding.Update((float)_thumbAreaPadding.Left, (float)_thumbAreaPadding.Top, (float)_thumbAreaPadding.Right, (float)_thumbAreaPadding.Bottom);
            hg.AddElement(_thumbViewer, 0, 0);
            _thumbPanel = new ThumbFlowPanel(this);
            if (_thumbScrollDirection == FlexViewerThumbScrollDirection.Vertical)
            {
                _thumbViewer.HorizontalAlignment = DxAlignment.Spread;
                _thumbPanel.FlowDirection = DxFlowDirection.LeftToRight;
            }
            else
            {
                _thumbViewer.VerticalAlignment = DxAlignment.Spread;
                _thumbPanel.FlowDirection = DxFlowDirection.TopDown;
            }
            InitThumbAsyncDrawing();
        }

        private void InitThumbnails()
        {
            ClearThumbsToDraw();
            var elems = _thumbPanel.Elements;
            elems.Clear(true);
            int count = _pageHolders.Count;
            for (int i = 0; i < count; i++)
            {
                C1PageHolder pageHolder = _pageHolders[i];
                if (pageHolder.PageElement != null)
                {
                    elems.Add(new ThumbElement(this, pageHolder));
                }
            }
        }

        private void ScrollToThumbPage(int pageIndex)
        {
            var thumbs = _thumbPanel.Elements;
            int thumbsCount = thumbs.Count;
            if (thumbsCount > 0)
            {
                if (pageIndex >= thumbsCount)
                    pageIndex = thumbsCount - 1;
                if (pageIndex < 0)
                    pageIndex = 0;
                var te = thumbs[pageIndex];
                _thumbViewer.ScrollIntoView(te, (float)_linkOverpan.Width, (float)_linkOverpan.Height, _lastThumbOffset, -1f);
            }
        }

        internal C1DXGraphics ThumbExtraGraphics
        {
            get
            {
                return _thumbExtraGraphics;
            }
        }

        private void InitThumbAsyncDrawing()
        {
            _thumbsToDraw = new Queue<ThumbElement>();
            _thumbIndices = new HashSet<int>();
            _timer.Tick += Timer_CheckThumbInvalidate;
        }

        private void Timer_CheckThumbInvalidate(object sender, EventArgs e)
        {
            if (_invalidateThumbPanel)
            {
                _invalidateThumbPanel = false;
                _thumbPanel.Invalidate();
            }
        }

        internal void ClearThumbsToDraw()
        {
            lock (_extraSync)
            {
                _thumbsToDraw.Clear();
                _thumbIndices.Clear();
            }
            StopExtraThread();
            _invalidateThumbPanel = false;
        }

        internal static void ClearThumbImages(DxElementCollection coll)
        {
            int count = coll.Count;
            for (int i = 0; i < count; i++)
            {
                ((ThumbElement)coll[i]).PageHolder.ClearThumbImage();
            }
        }

        internal void EnqueueThumbToDraw(ThumbElement te)
        {
            int n = 0;
            lock (_extraSync)
            {
                int pi = te.PageHolder.PageIndex;
                if (!_thumbIndices.Contains(pi))
                {
                    _thumbsToDraw.Enqueue(te);
                    _thumbIndices.Add(pi);
                }
                n = _thumbsToDraw.Count;
            }
            if (n > 0)
            {
                EnsureExtraThreadRunning();
            }
        }

        protected override bool OnDoWork()
        {
            ThumbElement te = null;
            lock (_extraSync)
            {
                var vw = _thumbViewer.Width;
                var vh = _thumbViewer.Height;
                for (var n= _thumbsToDraw.Count - 1; n >= 0; n--)
                {
                    te = _thumbsToDraw.Dequeue();
                    // check if seen, if so, do work, if not, queue it.
                    RectF bounds;
                    if (_thumbViewer.GetChildBounds(te.PagePreview, false, out bounds) &&
                        bounds.Bottom > 0 && bounds.Y < vh &&
                        bounds.Right > 0 && bounds.X < vw)
                    {
                        break;
                    }
                    else // not displayed now, requeue it as last.
                    {
                        _thumbsToDraw.Enqueue(te);
                        if (n == 0) // fallback if all thumbs do not display now, to avoid main thread being messed up.
                            te = _thumbsToDraw.Dequeue();
                    }
                }
            }

            // exit if there's no valid te
            if (te == null)
                return false;

            // create extra graphics on demand.
            if (_thumbExtraGraphics == null)
            {
                var d = (IDxHostControl)this;
                _thumbExtraGraphics = new C1DXGraphics(null, d.D2DExtraDevice, d.D2DExtraFactory, d.WICFactory, d.DWFactory);
            }

            // render element to image
            te.PagePreview.UpdateThumbImage();
            lock (_extraSync)
            {
                _thumbIndices.Remove(te.PageHolder.PageIndex);
            }

            // notify ui thread for this change

            _invalidateThumbPanel = true;
            return true;
        }

        protected override void OnRunWorkerCompleted()
        {
            if (_thumbExtraGraphics != null)
            {
                _thumbExtraGraphics.Dispose();
                _thumbExtraGraphics = null;
            }
        }
        #endregion

        #region Busy screen
        internal class BusySection : IDisposable
        {
            #region Constructor
            FlexViewerPane _pane;
            public BusySection(FlexViewerPane pane)
            {
                pane.BusyInternal = true;
                _pane = pane;
            }
            #endregion

            // when the long running stuff finished, ends display BusyScreen.
            #region IDispose implementation
            public void Dispose()
            {
                _pane.BusyInternal = false;
            }
            #endregion
        }
        #endregion
    }
}
