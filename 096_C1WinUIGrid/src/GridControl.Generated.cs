/*
 * Registers the grid's public dependency properties with their defaults and change callbacks, and
 * exposes each one as a CLR property over GetValue and SetValue. Most callbacks refresh every
 * panel or update one layer. Several are empty, so those values are read when they are needed
 * rather than pushed. A selection mode change also clears the selection, and style changes mark
 * the cached effective styles stale before refreshing.
 */
using C1.WinUI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using C1.WinUI.Core;

namespace C1.WinUI.Grid
{
    partial class C1GridControl
	{
        #region Control dependency properties registration

		/// <summary>
		/// The default is Row selection. A change runs OnSelectionModeChanged.
		/// </summary>
		public static readonly DependencyProperty SelectionModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridSelectionMode>(nameof(SelectionMode), GridSelectionMode.Row, 
                null, 
                (c, o, n) => c.OnSelectionModeChanged());
        public GridSelectionMode SelectionMode
        {
		    get
            {
                return (GridSelectionMode)GetValue(SelectionModeProperty);
		    }
		    set
            {
                SetValue(SelectionModeProperty, value);
            }
		}

        /// <summary>
        /// Clears the selection through Select(null) so nothing chosen under the old mode remains,
        /// then refreshes every panel to repaint selection looks.
        /// </summary>
        private void OnSelectionModeChanged()
        {
            Select(null, false, false);
            Refresh();
        }

		/// <summary>
		/// A change refreshes everything, because ActualMouseOverMode, and with it the hover
		/// highlighting in IsMouseOverRange, depends on this value.
		/// </summary>
		public static readonly DependencyProperty MouseOverModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridMouseOverMode>(nameof(MouseOverMode), GridMouseOverMode.Selection, 
                null, 
                (c, o, n) => c.Refresh());
        public GridMouseOverMode MouseOverMode
        {
		    get
            {
                return (GridMouseOverMode)GetValue(MouseOverModeProperty);
		    }
		    set
            {
                SetValue(MouseOverModeProperty, value);
            }
		}

		/// <summary>
		/// Registered with an empty callback, so a change takes effect only when the value is next
		/// read.
		/// </summary>
		public static readonly DependencyProperty AllowResizingProperty =
            DependencyPropertyEx.Register<C1GridControl, GridAllowResizing>(nameof(AllowResizing), GridAllowResizing.Columns, 
                null, 
                (c, o, n) => {});
        public GridAllowResizing AllowResizing
        {
		    get
            {
                return (GridAllowResizing)GetValue(AllowResizingProperty);
		    }
		    set
            {
                SetValue(AllowResizingProperty, value);
            }
		}

		/// <summary>
		/// Read as flags by OnDragPreview and OnDragStarted. The Columns bit is tested before the
		/// Rows bit, so a cell that can be dragged both ways starts a column drag.
		/// </summary>
		public static readonly DependencyProperty AllowDraggingProperty =
            DependencyPropertyEx.Register<C1GridControl, GridAllowDragging>(nameof(AllowDragging), GridAllowDragging.Columns, 
                null, 
                (c, o, n) => c.Refresh());
        public GridAllowDragging AllowDragging
        {
		    get
            {
                return (GridAllowDragging)GetValue(AllowDraggingProperty);
		    }
		    set
            {
                SetValue(AllowDraggingProperty, value);
            }
		}

		/// <summary>
		/// The callback only redraws the selection layer, and only once the grid is loaded.
		/// </summary>
		public static readonly DependencyProperty ShowMarqueeProperty =
            DependencyPropertyEx.Register<C1GridControl, bool>(nameof(ShowMarquee), false, 
                null, 
                (c, o, n) => c.OnShowMarqueeChanged());
        public bool ShowMarquee
        {
		    get
            {
                return (bool)GetValue(ShowMarqueeProperty);
		    }
		    set
            {
                SetValue(ShowMarqueeProperty, value);
            }
		}

        /// <summary>
        /// Before loading there is no layer to redraw. InitializeUI sets the layers up later.
        /// </summary>
        private void OnShowMarqueeChanged()
        {
            if (!IsLoaded)
            {
                return;
            }
            SelectionLayer?.InvalidateLayer();
        }

		/// <summary>
		/// Empty callback; the tab behaviour is read when keys are handled, not pushed on change.
		/// </summary>
		public static readonly DependencyProperty KeyActionTabProperty =
            DependencyPropertyEx.Register<C1GridControl, GridTabAction>(nameof(KeyActionTab), GridTabAction.Cycle, 
                null, 
                (c, o, n) => {});
        public GridTabAction KeyActionTab
        {
		    get
            {
                return (GridTabAction)GetValue(KeyActionTabProperty);
		    }
		    set
            {
                SetValue(KeyActionTabProperty, value);
            }
		}

		/// <summary>
		/// GridEnterAction.None is the default, and the callback is empty.
		/// </summary>
		public static readonly DependencyProperty KeyActionEnterProperty =
            DependencyPropertyEx.Register<C1GridControl, GridEnterAction>(nameof(KeyActionEnter), GridEnterAction.None, 
                null, 
                (c, o, n) => {});
        public GridEnterAction KeyActionEnter
        {
		    get
            {
                return (GridEnterAction)GetValue(KeyActionEnterProperty);
		    }
		    set
            {
                SetValue(KeyActionEnterProperty, value);
            }
		}

		/// <summary>
		/// UpdateZoomMode maps Enabled to the ScrollViewer's enabled zoom and every other value to
		/// disabled.
		/// </summary>
		public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<C1GridControl, GridZoomMode>(nameof(ZoomMode), GridZoomMode.Enabled, 
                null, 
                (c, o, n) => c.UpdateZoomMode());
        public GridZoomMode ZoomMode
        {
		    get
            {
                return (GridZoomMode)GetValue(ZoomModeProperty);
		    }
		    set
            {
                SetValue(ZoomModeProperty, value);
            }
		}

		/// <summary>
		/// The value reaches the ScrollViewer through the one-way binding set in InitializeUI. The
		/// callback method has an empty body.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto, 
                null, 
                (c, o, n) => c.UpdateVerticalScrollBarVisibility());
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
		    get
            {
                return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
		    }
		    set
            {
                SetValue(VerticalScrollBarVisibilityProperty, value);
            }
		}

		/// <summary>
		/// Bound to the ScrollViewer the same way as the vertical setting.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto, 
                null, 
                (c, o, n) => c.UpdateHorizontalScrollBarVisibility());
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
		    get
            {
                return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
		    }
		    set
            {
                SetValue(HorizontalScrollBarVisibilityProperty, value);
            }
		}

		/// <summary>
		/// Horizontal lines are the default. A change refreshes all cells.
		/// </summary>
		public static readonly DependencyProperty GridLinesVisibilityProperty =
            DependencyPropertyEx.Register<C1GridControl, GridLinesVisibility>(nameof(GridLinesVisibility), GridLinesVisibility.Horizontal, 
                null, 
                (c, o, n) => c.Refresh());
        public GridLinesVisibility GridLinesVisibility
        {
		    get
            {
                return (GridLinesVisibility)GetValue(GridLinesVisibilityProperty);
		    }
		    set
            {
                SetValue(GridLinesVisibilityProperty, value);
            }
		}

		/// <summary>
		/// The callback updates the frozen-line brushes on the manipulation layer as well as
		/// refreshing all cells.
		/// </summary>
		public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(GridLinesBrush), null, 
                null, 
                (c, o, n) => c.UpdateGridLinesBrush());
        public Brush GridLinesBrush
        {
		    get
            {
                return (Brush)GetValue(GridLinesBrushProperty);
		    }
		    set
            {
                SetValue(GridLinesBrushProperty, value);
            }
		}

		/// <summary>
		/// Only the manipulation layer's frozen lines are updated; no cell refresh happens.
		/// </summary>
		public static readonly DependencyProperty FrozenLinesBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(FrozenLinesBrush), null, 
                null, 
                (c, o, n) => c.UpdateFrozenLinesBrush());
        public Brush FrozenLinesBrush
        {
		    get
            {
                return (Brush)GetValue(FrozenLinesBrushProperty);
		    }
		    set
            {
                SetValue(FrozenLinesBrushProperty, value);
            }
		}

		/// <summary>
		/// The 1.0 default is replaced in InitializeModel by a density-based width. Each change
		/// refreshes every panel.
		/// </summary>
		public static readonly DependencyProperty GridLinesWidthProperty =
            DependencyPropertyEx.Register<C1GridControl, double>(nameof(GridLinesWidth), 1.0, 
                null, 
                (c, o, n) => c.Refresh());
        public double GridLinesWidth
        {
		    get
            {
                return (double)GetValue(GridLinesWidthProperty);
		    }
		    set
            {
                SetValue(GridLinesWidthProperty, value);
            }
		}

		/// <summary>
		/// The default is DefaultCellPadding, 10 on each side. A change refreshes all cells.
		/// </summary>
		public static readonly DependencyProperty CellPaddingProperty =
            DependencyPropertyEx.Register<C1GridControl, Thickness>(nameof(CellPadding), DefaultCellPadding, 
                null, 
                (c, o, n) => c.Refresh());
        public Thickness CellPadding
        {
		    get
            {
                return (Thickness)GetValue(CellPaddingProperty);
		    }
		    set
            {
                SetValue(CellPaddingProperty, value);
            }
		}

		/// <summary>
		/// Empty callback. The value is read when an animation is scheduled and when a removal or
		/// hide chooses between Freeze and Refresh, so turning it off does not stop a batch already
		/// running.
		/// </summary>
		public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<C1GridControl, bool>(nameof(IsAnimated), true, 
                null, 
                (c, o, n) => {});
        public bool IsAnimated
        {
		    get
            {
                return (bool)GetValue(IsAnimatedProperty);
		    }
		    set
            {
                SetValue(IsAnimatedProperty, value);
            }
		}

		/// <summary>
		/// A change refreshes all cells so the hover brush is repainted.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(MouseOverBrush), null, 
                null, 
                (c, o, n) => c.Refresh());
        public Brush MouseOverBrush
        {
		    get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
		    }
		    set
            {
                SetValue(MouseOverBrushProperty, value);
            }
		}

		/// <summary>
		/// Both adorner brushes run UpdateSelectionAdornersColors, which does nothing before
		/// loading and otherwise recolours the selection adorners and the resizing line.
		/// </summary>
		public static readonly DependencyProperty SelectionAdornerBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(SelectionAdornerBrush), null, 
                null, 
                (c, o, n) => c.UpdateSelectionAdornersColors());
        public Brush SelectionAdornerBrush
        {
		    get
            {
                return (Brush)GetValue(SelectionAdornerBrushProperty);
		    }
		    set
            {
                SetValue(SelectionAdornerBrushProperty, value);
            }
		}

		public static readonly DependencyProperty SelectionAdornerBorderBrushProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(SelectionAdornerBorderBrush), null, 
                null, 
                (c, o, n) => c.UpdateSelectionAdornersColors());
        public Brush SelectionAdornerBorderBrush
        {
		    get
            {
                return (Brush)GetValue(SelectionAdornerBorderBrushProperty);
		    }
		    set
            {
                SetValue(SelectionAdornerBorderBrushProperty, value);
            }
		}

		/// <summary>
		/// Editor brushes have empty callbacks; the values are read when needed.
		/// </summary>
		public static readonly DependencyProperty EditorBackgroundProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(EditorBackground), null, 
                null, 
                (c, o, n) => {});
        public Brush EditorBackground
        {
		    get
            {
                return (Brush)GetValue(EditorBackgroundProperty);
		    }
		    set
            {
                SetValue(EditorBackgroundProperty, value);
            }
		}

		public static readonly DependencyProperty EditorForegroundProperty =
            DependencyPropertyEx.Register<C1GridControl, Brush>(nameof(EditorForeground), null, 
                null, 
                (c, o, n) => {});
        public Brush EditorForeground
        {
		    get
            {
                return (Brush)GetValue(EditorForegroundProperty);
		    }
		    set
            {
                SetValue(EditorForegroundProperty, value);
            }
		}

		/// <summary>
		/// The default is DEFAULT_CELL_STYLE, which is null. A change runs OnCellStyleChanged.
		/// </summary>
		public static readonly DependencyProperty CellStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(CellStyle), DEFAULT_CELL_STYLE, 
                null, 
                (c, o, n) => c.OnCellStyleChanged());
        public Style CellStyle
        {
		    get
            {
                return (Style)GetValue(CellStyleProperty);
		    }
		    set
            {
                SetValue(CellStyleProperty, value);
            }
		}

        /// <summary>
        /// Marks the cached ActualCellStyle stale before refreshing, so the refreshed cells read
        /// the new style through GetCellStyle.
        /// </summary>
        private void OnCellStyleChanged()
        {
            _actualCellStyle.Invalidate();
            Refresh();
        }

		/// <summary>
		/// The default is DEFAULT_SELECTION_STYLE, which is null. A change runs
		/// OnSelectionStyleChanged.
		/// </summary>
		public static readonly DependencyProperty SelectionStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(SelectionStyle), DEFAULT_SELECTION_STYLE, 
                null, 
                (c, o, n) => c.OnSelectionStyleChanged());
        public Style SelectionStyle
        {
		    get
            {
                return (Style)GetValue(SelectionStyleProperty);
		    }
		    set
            {
                SetValue(SelectionStyleProperty, value);
            }
		}

        /// <summary>
        /// Marks both the selection and the cursor style caches stale, then refreshes all cells.
        /// </summary>
        private void OnSelectionStyleChanged()
        {
            _actualSelectionStyle.Invalidate();
            _actualCursorStyle.Invalidate();
            Refresh();
        }

		/// <summary>
		/// The default is null. A change marks only the cursor style cache stale and refreshes.
		/// </summary>
		public static readonly DependencyProperty CursorStyleProperty =
            DependencyPropertyEx.Register<C1GridControl, Style>(nameof(CursorStyle), null, 
                null, 
                (c, o, n) => c.OnCursorStyleChanged());
        public Style CursorStyle
        {
		    get
            {
                return (Style)GetValue(CursorStyleProperty);
		    }
		    set
            {
                SetValue(CursorStyleProperty, value);
            }
		}

        private void OnCursorStyleChanged()
        {
            _actualCursorStyle.Invalidate();
            Refresh();
        }
        #endregion
    }
}
