/*
 * Provides the abstract base control for the grid, with its styles, glyph images, cursors, split
 * views, cell tips and the link between a data source's schema and the grid columns. The
 * constructor builds the styles first, because the caption and row heights are measured from them,
 * and loads the glyphs before the column-insert indicator copies one of them. BeginInit and
 * EndInit bracket designer initialization; EndInit computes sizes and sets m_initComplete. The
 * first binding-context change after that binds the data source, then either derives a layout or
 * attaches the schema. AttachSchema walks m_propertyDesc level by level, attaching scalar
 * properties to columns and marking relation columns for list-typed properties.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;

using C1.Util;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Design;
using C1.Data;
using C1.Win.TrueDBGrid.Data;
using C1.Win.TrueDBGrid.Styles;

namespace C1.Win.TrueDBGrid.BaseGrid
{
	/// <summary>
	/// Base class for creating frame based controls such as TrueDBGrid .
	/// </summary>
    [Localizable(true)]
    public abstract partial class Frame : Control, System.ComponentModel.ISupportInitialize
    {
		/// <summary>
		/// Set once by Dispose so that a second Dispose(true) call skips the cleanup.
		/// </summary>
		internal bool disposed = false;

		internal bool m_bDesigner = false;

		private bool m_hadFocus;

		internal BorderStyle m_borderStyle = BorderStyle.FixedSingle;

		internal C1XpTheme _theme;

		internal Color m_borderColor = Color.Empty;

		internal int _captionHeight;

		internal int _rowHeight;

		/// <summary>
		/// Set at the end of EndInit. Until then OnBindingContextChanged does no binding and
		/// OnVisibleChanged does not call ComputeSize.
		/// </summary>
		internal bool m_initComplete;

		/// <summary>
		/// Set when OnBindingContextChanged first binds after initialization, so later
		/// binding-context changes do not rebind the data source.
		/// </summary>
		internal bool m_initbindingContext;

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected internal bool m_serializing;

		internal string _caption = string.Empty;

		internal bool m_ignoreClick = false;

		internal bool m_mouseIsDown = false;

		internal bool m_allowDrag = false;

		internal bool m_savingLayout = false;

		internal bool m_loadingLayout = false;

		internal bool m_hasFocus = false;

		internal Rectangle m_dataRect = Rectangle.Empty;

		/// <summary>
		/// this is a copy of m_dataRect.  It's used to determine if the area 
		/// containing the views has been resized.  It's not enough to check 
		/// for changes in viewSize because there may be no resize, but an 
		/// item such as the caption may have been hidden / shown, thereby 
		/// changing m_dataRect.
		/// </summary>
		internal Rectangle m_oldDataRect = Rectangle.Empty;

		internal Rectangle m_serializedRect = Rectangle.Empty;

		private bool _echo = false;

		internal Style m_styleRowSelector;

		internal Style m_styleColumnSelector;

		internal Style m_styleNormal;

		internal Style m_styleCaption;

		internal Style m_styleRecordSelector;

		internal Style m_styleFooter;

		internal Style m_styleHeading;

		internal Style m_styleHeadingHot;

		internal Style m_styleEditor;

		internal Style m_styleInactive;

		internal Style m_styleSelected;

		internal Style m_styleHighLightRow;

		internal Style m_styleEvenRow;
		internal Style m_styleOddRow;

		internal Style m_styleFilterBar;
		internal Style m_styleFilterWatermark;
		internal Style m_styleGroup;

		internal Rectangle _groupRect = Rectangle.Empty;

		internal GridStyleCollection m_namedStyles;

		internal bool m_alternatingRows = false;

		internal bool _allowInactiveStyle;

		internal bool m_allowSetWrongCols = true;

		internal ViewList m_views = null;

		internal bool m_allowVertSplit = false;

		internal bool m_allowHorzSplit = false;

		internal SplitCollection m_splits;

		private bool m_ignoreCursorChange = false;

		internal ResizeType m_resizeType;

		private Point m_pointSizing;

		private Rectangle m_rectClip;

		private bool m_insertingSplit;

		private int m_viewIndex = 0;

		internal C1DataColumnCollection m_gridColumns = null;

		/// <summary>
		/// The bound data source. IsBoundMode counts the grid as bound only when this is neither
		/// null nor _unboundDS.
		/// </summary>
		internal object m_data = null;

		internal C1CurrencyManager m_currencyManager = null;

		internal IBindingList m_bindingList = null;

		internal BindingMemberInfo m_displayBindingMember;

		internal bool m_updating = false;

		internal bool m_ignoreNotifications = false;

		internal object _modifiedChildRow;

		protected bool _updating = false;

		internal bool _shouldAttach = true;

		internal bool _ignorePositionChanged;

		internal string m_layoutName = string.Empty;

		internal string m_layoutFileName = string.Empty;

		internal bool m_fireOnChange = true;

		internal StyleContext m_styles = new StyleContext();

		internal GridLines m_rowDivider = new GridLines();

		private Stack m_cursors = new Stack();

		private bool _onEnter = false;

		internal SyncPosition _syncPos;

		/// <summary>
		/// List-typed property descriptors that AttachSchema found to be relations; each is added
		/// once.
		/// </summary>
		private ArrayList _relationProps = new ArrayList();

		private ArrayList _relationPropsToIgnore = new ArrayList();

		internal Hashtable m_hashDirtyCols = new Hashtable();

		internal bool m_allowSort = true;

		private bool m_allowFilter = true;

		internal int FilterHeight { get; private set; } = -1;

		/// <summary>
		/// One entry per hierarchy level. AttachSchema indexes it by level and AttachSchemaCol
		/// reads only entry 0.
		/// </summary>
		internal List<PropertyDesc> m_propertyDesc = new List<PropertyDesc>();

		internal ArrayList _schemaDesc = new ArrayList();

		internal bool m_allowUpdateOnBlur = true;

        internal ModifiedCellData m_curCellModified;

		internal int m_defColWidth;

        internal LayoutEnum m_layout;

		internal bool m_holdFields;

		internal bool m_throwException = false;
        
		internal IC1DataSource m_C1DataSource = null;

		internal SelectedColumnCollection m_selCols;

		internal SelectedRowCollection m_selRows;

		internal RangeSelectionHandler m_rangeSelectionHandler;

		internal bool m_selRange = false;

		internal bool m_unboundMode = false;

		internal int m_rowUnboundPosition;

        private readonly GridGlyphs _gridGlyphs;

		internal bool m_allowDelete;

		internal bool m_allowAddnew;

		internal bool m_inAddnew = false;

		internal bool _notifiedAddnew;

		internal bool m_beforeInsertRaised = false;

		internal bool m_beforeUpdateRaised = false;

		internal int m_linesPerRow;

		internal bool _ignoreDirty;

		internal C1.Win.TrueDBGrid.Util.CellTip m_cellToolTip;

		internal CellTipEnum m_cellTipType;

		internal Timer m_cellTipTimer = new Timer();

		private bool _fireFilterEvents = true;

		private string _appliedFilterCondition = "";

		private bool m_scrollTracking = true;

		/// <summary>
		/// Mouse position recorded by CheckCellTips. ShowCellTips shows a tip only if the mouse is
		/// still at this point when the timer fires.
		/// </summary>
		internal Point m_cellTipPoint = Point.Empty;

		/// <summary>
		/// View under m_cellTipPoint, or null when the mouse is over no view; ShowCellTips does
		/// nothing while it is null.
		/// </summary>
		internal View m_cellTipView;

		internal int m_cellTipWidth;

		/// <summary>
		/// Hover delay in milliseconds used as the tip timer interval, so a tip appears about half
		/// a second after the mouse stops.
		/// </summary>
		internal int m_cellTipsDelay = 500;

		private Control _topLevelControl;

		internal C1UnboundDS _unboundDS = new C1UnboundDS();

		internal ExposeCellModeEnum m_exposeCellMode;

		internal DirectionAfterEnterEnum m_enterDirection = DirectionAfterEnterEnum.MoveRight;

		internal bool m_tabAcrossSplits;

		internal TabActionEnum m_tabAction = TabActionEnum.ControlNavigation;

		internal int m_dirtyRow = -1;

		internal bool m_canDelete = false;

		internal bool m_canUpdate = false;

		internal bool m_canAddnew = false;

		internal bool m_scrollTips;

		internal bool m_allowUpdate = true;

		internal bool m_allowArrows = true;

		internal bool m_wrapCellPointer = false;

		internal bool m_editDropDown = true;

		internal FlatModeEnum m_flatMode = FlatModeEnum.System;
        internal bool m_emptyRows = false;

        internal MultiSelectEnum m_multiSelect = MultiSelectEnum.Extended;

		internal _DestinationProps m_destProps = new _DestinationProps();

		internal C1PropImagesCollection m_propImages = new C1PropImagesCollection();

		/// <summary>
		/// Defaults the record selector width to the system vertical scroll bar width.
		/// </summary>
		internal int m_recSelWidth = SystemInformation.VerticalScrollBarWidth;

		internal Control m_topControl;

		internal ArrayList m_dropdowns = new ArrayList();

		internal C1TrueDBDropdown _hookedDropdown;

        internal Blob m_blob;

		internal Hashtable m_hashDisplayColumns;

		internal const int MAX_LEVELS = 8;

		internal Hashtable m_bindingListCache;

		internal int _matchEntryTimeOut = 2000;

		internal Image _errorImage;

		internal Dragger _dragger;

		internal Size _szSplitDivider = new Size(5, 5);

		internal ColumnIndicator _colMoveIndicator;

		internal DropDownForm _dropDownForm;

		private string _oldBindingListFilter = string.Empty;

		private int _oldCol = -1;

		private List<string> _wrongCols = new List<string>();

		private int _oldRowCount;

		private bool _inSyncRowPosition;

		private bool _sortingData;

		private GridRenderer _renderer;

		private int _lastCount = -1;

		internal bool _useColumnStyles = true;

		internal GridPosition ExpandedRowsState { get; private set; }

		protected abstract void OnBorderColorChanged(EventArgs e);

		protected internal abstract View CreateView();

		protected internal abstract View CreateView(View other);

		/// <summary>
		/// Creates a new <see cref="Frame"/> indstance.
		/// </summary>
		protected Frame() : base()
		{
			// Double buffering, painting only in WM_PAINT and redrawing on resize together keep
			// the whole grid repainting without flicker when it is resized.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);

			m_namedStyles = new GridStyleCollection(this);

            m_gridColumns = new C1DataColumnCollection(this);

            _gridGlyphs = new GridGlyphs(this);
			// Styles must exist before the next two lines, which read the caption and normal
			// styles. For example, a normal font with Height 13 gives a row height of 15.
			initializeStyles();

			_captionHeight = GetRowHeight(m_styleCaption);

            _rowHeight = m_styleNormal.Font.Height + 2;

            // Glyphs and cursors load here, after _gridGlyphs exists and before
            // createInsIndicator, which copies the ColInsertLeft glyph.
            LoadResources();

			m_selCols = new SelectedColumnCollection(this);
			m_selRows = new SelectedRowCollection(this);
			m_rangeSelectionHandler = new RangeSelectionHandler(this);

			m_splits = new SplitCollection(this);
            // The view list starts with one view made by the derived class's CreateView, so the
            // split collection must already exist.
            m_views = new ViewList(CreateView(), this);

			OnCreated();

			m_cellToolTip = new CellTip();
			m_cellToolTip.Visible = false;
			m_cellTipTimer.Tick += new EventHandler(ShowCellTips);

            m_cellTipTimer.Interval = m_cellTipsDelay;
			m_cellToolTip.MouseDown += new MouseEventHandler(OnToolTipMouseDown);
            m_blob = new C1.Win.TrueDBGrid.Design.Blob(this);

			C1XpTheme.Create(this, ref _theme);

            ErrorProvider _errorProvider = new ErrorProvider();
            // Keeps a bitmap of the standard error provider icon, used as the grid's error image.
            _errorImage = _errorProvider.Icon.ToBitmap();

			_syncPos._syncPosition = false;
			_syncPos._currentRowObj = null;

			_dragger = new Dragger();

			createInsIndicator();

			// Reads BindingContext only for the effect of its getter; the value is discarded.
			_ = BindingContext;
		}

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs once, and only on an explicit dispose. BindingSource events are
			// unhooked so that the source no longer holds a reference to the grid.
			if (!disposed && disposing)
			{
				if (m_data is BindingSource)
				{
					var bindingSource = (BindingSource)m_data;
					bindingSource.DataSourceChanged -= new EventHandler(bindingSource_DataSourceChanged);
					bindingSource.DataMemberChanged -= new EventHandler(bindingSource_DataMemberChanged);
				}

				m_cellTipTimer.Stop();
				// With tips enabled the tip window may be showing, so it is hidden before the
				// timer handler is detached.
				if (m_cellTipType != CellTipEnum.NoCellTips)
					m_cellToolTip.Visible = false;
				m_cellTipTimer.Tick -= new EventHandler(ShowCellTips);

				if (_theme != null)
				{
					_theme.Close();
				}

				_dragger.Dispose();
				_syncPos._currentRowObj = null;

				if (m_topControl != null)
				{
					Form form = m_topControl as Form;
					if (form != null)
					{
						form.Deactivate -= new EventHandler(_OnDeactivate);
					}
				}

				// Each split view is disposed here, along with the drop-down form and the
				// expression editors.
				foreach (View view in m_splits)
				{
					view.Dispose();
				}

				if (_dropDownForm != null)
				{
                    _dropDownForm.Dispose();
					_dropDownForm = null;
				}

                UnboundCalcData?.Dispose();
                (ExpressionEditors as IDisposable)?.Dispose();
                (FooterExpressionEditors as IDisposable)?.Dispose();

				disposed = true;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Records which view owns the mouse and captures the mouse for the control, so moves
		/// outside the bounds still reach that view until ReleaseViewCapture.
		/// </summary>
		internal void SetViewCapture(View v)
		{
			m_views.SetViewCapture(v);

			this.Capture = true;
		}

		internal void ReleaseViewCapture()
		{
			m_views.ReleaseViewCapture();
			this.Capture = false;
		}

		internal bool RowColChangeRaised
		{
			get { return _rowColChangeRaised; }
			set { _rowColChangeRaised = value; }
		}

		private bool _rowColChangeRaised;

		private bool _rowColChangeSuspended;

		private bool _settingDataSource;

		private C1.Util.Win.Win32.RECT _lastNCRect = new C1.Util.Win.Win32.RECT();

		private bool _canDisplayTips = false;

		private bool _parentVisibleChanging;

		internal bool RowColChangeAction;

		internal void OnClearSelectedRows()
		{
			m_views.OnClearSelectedRows();
		}

		internal void SaveSelectionState()
		{
			m_views.CurrentView.SaveSelectionState(true);
		}

		internal bool MaybeRestoreSelectionState()
		{
			return m_views.CurrentView.MaybeRestoreSelectionState(true, true, false);
		}

		internal virtual void OnResourceLoaded(int resID)
		{ }

		/// <summary>
		/// Loads the image stored as the default Expanded glyph and makes its white pixels
		/// transparent. The transparency is applied after the image is registered, on the same
		/// Bitmap object.
		/// </summary>
		internal void LoadCloseResource()
		{
			Assembly asm = Assembly.GetExecutingAssembly();

			string baseName = asm.GetName().Name;

			Bitmap image = new Bitmap(asm.GetManifestResourceStream(
				typeof(C1TrueDBGrid), "Resources.open.bmp"));

            _gridGlyphs.SetDefaultGlyphImage(GlyphType.Expanded , image);

			image.MakeTransparent(Color.White);

			OnResourceLoaded(1);
		}

		/// <summary>
		/// Loads the image stored as the default Collapsed glyph, handled the same way as
		/// LoadCloseResource.
		/// </summary>
		internal void LoadOpenResource()
		{
			Assembly asm = Assembly.GetExecutingAssembly();

			string baseName = asm.GetName().Name;

			Bitmap image = new Bitmap(asm.GetManifestResourceStream(
				typeof(C1TrueDBGrid), "Resources.close.bmp"));

            _gridGlyphs.SetDefaultGlyphImage(GlyphType.Collapsed , image);

			image.MakeTransparent(Color.White);

			OnResourceLoaded(0);
		}

		/// <summary>
		/// Reloads the current-row and modified-row glyphs tinted with the row selector's fore
		/// color. Right-to-left layout picks the mirrored current-row bitmap.
		/// </summary>
		internal void LoadRowSelectorResource()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			var color = m_styleRowSelector.ForeColor;

            LoadColoredImageResource(asm, IsRTL ? "Resources.STROWSEL_RTL.BMP" : 
                                                "Resources.STROWSEL.BMP", GlyphType.CurrentRow, color);
			LoadColoredImageResource(asm, "Resources.STROWMOD.BMP", GlyphType.ModifiedRow, color);
		}

		/// <summary>
		/// Registers the bitmap, makes white transparent, then recolors only pixels that are
		/// exactly black. Colors are compared by ARGB, so a named black and FromArgb(0,0,0) both
		/// count as black. When the target color is black, the scan is skipped.
		/// </summary>
		private void LoadColoredImageResource(Assembly asm, string resourceName, GlyphType imageType, Color color)
		{
			var image = new Bitmap(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), resourceName));
			_gridGlyphs.SetDefaultGlyphImage(imageType, image);
			image.MakeTransparent(Color.White);

			// Colorize image to color represented by ForeColor:
			if (color.ToArgb() != Color.Black.ToArgb())
			{
				for (int i = 0; i < image.Width; i++)
				{
					for (int j = 0; j < image.Height; j++)
					{
						if (image.GetPixel(i, j).ToArgb() == Color.Black.ToArgb())
						{
							image.SetPixel(i, j, color);
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers every default glyph bitmap from the embedded resources. The cursors are added
		/// only while _cursors is empty, so they are created once. Row and column-insert glyphs
		/// make white transparent; the sort glyphs make red transparent.
		/// </summary>
		internal virtual void LoadResources()
		{
			lock (_cursors)
			{
				Assembly asm = Assembly.GetExecutingAssembly();

				string baseName = asm.GetName().Name;

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.ModifiedRow , new Bitmap(asm.GetManifestResourceStream(
                    typeof(C1TrueDBGrid), "Resources.STROWMOD.BMP")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.AddNewRow , new Bitmap(asm.GetManifestResourceStream(
                    typeof(C1TrueDBGrid), "Resources.STROWNEW.BMP")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.CurrentRow , new Bitmap(asm.GetManifestResourceStream(
                    typeof(C1TrueDBGrid), "Resources.STROWSEL.BMP")));

				if (_cursors.Count == 0)
				{
					_cursors.Add(CursorType.ColMovingCursor,
						new Cursor(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), "Resources.colmove.cur")));
					_cursors.Add(CursorType.ColSelectCursor,
						new Cursor(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), "Resources.colsel.cur")));
					_cursors.Add(CursorType.RowSelectCursor,
						new Cursor(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), "Resources.rowsel.cur")));
					_cursors.Add(CursorType.ColSizeCursor,
						new Cursor(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), "Resources.colsize.cur")));
					_cursors.Add(CursorType.ColSizeDownCursor,
						new Cursor(asm.GetManifestResourceStream(typeof(C1TrueDBGrid), "Resources.colsizedown.cur")));
				}

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.ColInsertLeft , new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.insertleft.bmp")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.ColInsertUp , new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.insertup.bmp")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.SortDescending , new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.SortDn.bmp")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.SortAscending , new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.SortUp.bmp")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.FilteredColumn , new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.FilteredColumn.png")));
                _gridGlyphs.SetDefaultGlyphImage(GlyphType.FilterEditor, new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.FilterEditor.png")));

                _gridGlyphs.SetDefaultGlyphImage(GlyphType.ExpressionEditor, new Bitmap(asm.GetManifestResourceStream(
                typeof(C1TrueDBGrid), "Resources.ExpressionEditor.png")));


                ((Bitmap)_gridGlyphs[GlyphType.ModifiedRow]).MakeTransparent(Color.White);
                ((Bitmap)_gridGlyphs[GlyphType.AddNewRow]).MakeTransparent(Color.White);
                ((Bitmap)_gridGlyphs[GlyphType.CurrentRow]).MakeTransparent(Color.White);
                ((Bitmap)_gridGlyphs[GlyphType.ColInsertLeft]).MakeTransparent(Color.White);
                ((Bitmap)_gridGlyphs[GlyphType.ColInsertUp]).MakeTransparent(Color.White);

                ((Bitmap)_gridGlyphs[GlyphType.SortDescending]).MakeTransparent(Color.Red);
                ((Bitmap)_gridGlyphs[GlyphType.SortAscending]).MakeTransparent(Color.Red);

				LoadOpenResource();
				LoadCloseResource();
	
			}

		}

		internal virtual void OnCreated()
		{ }

		protected override Size DefaultSize
		{
			get { return new Size(240, 150); }
		}
			#region  properties implementation

        /// <summary>
        /// Binds the data source the first time the binding context changes after EndInit. It skips
        /// while SetDataSource is running and in the designer.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            if (_settingDataSource)
                return;

            if (m_bDesigner)
                return;

            if (m_initComplete && !m_initbindingContext)
            {
                m_initbindingContext = true;
                // Captured before SetDataSource, because only a non-auto layout already has
                // columns to attach the schema to. Auto layout instead derives its columns once
                // data exists.
                bool hascols = m_layout != LayoutEnum.AutoLayout;

                SetDataSource(m_data, m_displayBindingMember, true);

                if (m_layout == LayoutEnum.AutoLayout && m_data != null)
                {
                    deriveLayout();
                }

                if (hascols)
                {
                    AttachSchema(0, null);
                }

                CheckExpressions();
            }
        }

		internal bool Initializing { get; private set; }

		internal bool IsRTL
		{
			get { return RightToLeft == RightToLeft.Yes; }
		}

		internal virtual bool IsFloatingEditorMode
		{
			get { return false; }
		}

		internal bool IsBoundMode
		{
			get { return m_data != _unboundDS && m_data != null; }
		}

		internal bool Updating
		{
			get { return _updating; }
		}

		/// <summary>
		/// Clears m_initComplete so that binding-context changes during initialization do no
		/// binding.
		/// </summary>
		public void BeginInit()
		{
			Initializing = true;
			m_initComplete = false;
		}

		/// <summary>
		/// Hooks form deactivation, which hides cell tips and combos. It also sizes the data area,
		/// with the old rectangle passed before it is updated, and attaches columns. It then raises
		/// the row/column change events, but only if the first split has rows and visible columns.
		/// </summary>
		public virtual void EndInit()
		{
			Initializing = false;

			Form form = FindForm();
			if (form != null)
			{
				form.Deactivate += new EventHandler(_OnDeactivate);
			}

			calcDataArea();
			m_views.ComputeViewSize(m_oldDataRect, m_dataRect);
			m_oldDataRect = m_dataRect;
			ComputeSize();

			On_Init(EventArgs.Empty);

			if (m_cellTipType != CellTipEnum.NoCellTips)
				m_cellTipTimer.Start();

			AttachGridCols();
			m_initComplete = true;

			if (m_splits.Count > 0 && m_splits[0].m_rows.Count > 0 && m_splits[0].VisibleCols > 0)
			{
				RowColChangeRaised = false;
				NotifyBeforeRowColChange(new CancelEventArgs());
				NotifyRowColChange(new RowColChangeEventArgs(-1, -1));
			}

			Invalidate();
		}

		/// <summary>
		/// In design mode the views are initialized with two rows.
		/// </summary>
		protected override void InitLayout()
		{
			base.InitLayout();

			if (isDesignMode())
				m_views.InitializeRows(2);
		}

		/// <summary>
		/// Builds the column-move indicator from a copy of the ColInsertLeft glyph and disposes any
		/// earlier indicator first.
		/// </summary>
		internal virtual void createInsIndicator()
		{
			Bitmap image = new Bitmap(_gridGlyphs[GlyphType.ColInsertLeft]);

			if (_colMoveIndicator != null)
				_colMoveIndicator.Dispose();

			_colMoveIndicator = new ColumnIndicator(image, Point.Empty, this);
		}

		/// <summary>
		/// Attaches each grid column to the top-level control, or to Parent when there is no
		/// top-level control.
		/// </summary>
		internal void AttachGridCols()
		{
			foreach (C1DataColumn dc in m_gridColumns)
			{
				dc.Attach(TopLevelControl == null ? Parent : TopLevelControl);
			}
		}

		private void _OnDeactivate(object sender, EventArgs e)
		{
			HideCellTips();
			m_views.hideCombos();
		}
		#region schema management
		/// <summary>
		/// Finds the level-0 descriptor for a column's data field. It tries an exact-case match
		/// first, then an ignore-case match. For field "name" with descriptors "Name" and "name" it
		/// returns "name"; with only "Name" it returns "Name". Returns null when there is no schema
		/// or no match.
		/// </summary>
		internal PropertyDescriptor AttachSchemaCol(C1DataColumn dc)
		{
			if(m_propertyDesc.Count > 0)
			{
				PropertyDescriptorCollection descriptors = m_propertyDesc[0].PropertyDescriptors;
				foreach(PropertyDescriptor descriptor in descriptors)
				{
					if(String.Compare(dc.m_dataField, descriptor.Name, false) == 0)
						return descriptor;
				}
				foreach(PropertyDescriptor descriptor in descriptors)
				{
					if(String.Compare(dc.m_dataField, descriptor.Name, true) == 0)
						return descriptor;
				}
			}
			return null;
		}

		/// <summary>
		/// Attaches the descriptors of one level to the columns of that level and recurses into
		/// deeper levels for relation properties. The r and parent arguments carry the relation and
		/// list accessors from the level above.
		/// </summary>
		internal void AttachSchema(int level, DataRelation r, PropertyDescriptor[] parent = null)
		{
			if(m_propertyDesc.Count == 0)
				return;

			PropertyDescriptorCollection pdc = m_propertyDesc[level].PropertyDescriptors;
			if(pdc != null)
			{
                foreach(PropertyDescriptor pd in pdc)
				{
                    // Byte arrays implement IList, so without this skip binary columns would be
                    // treated as child relations.
                    if (pd.PropertyType == typeof(Byte[]))
                    {
                        continue;
                    }

					// A list-typed property counts as a relation only when the item properties of
					// the list reached through it differ from this level's descriptors.
					if(typeof(IList).IsAssignableFrom(pd.PropertyType))
					{	
						ITypedList tlist = m_currencyManager.List as ITypedList;
						if(tlist != null)
						{
							PropertyDescriptor[] pdcs = GetListAccessors(pd, parent);
							if(!tlist.GetItemProperties(pdcs).Equals(pdc))	
							{
								if(!_relationProps.Contains(pd))
									_relationProps.Add(pd);

								if(m_data != null)				
								{
									if(typeof(DataSet).IsInstanceOfType(m_data))
                                    {
										DataSet ds = m_data as DataSet;
                                        if (ds != null)
                                        {
                                            // The relation is looked up by the property's name in
                                            // the DataSet, or in the DataTable's DataSet. For any
                                            // other source, r keeps the value passed in.
                                            r = ds.Relations[pd.Name];
                                        }
									}
                                    else if (typeof(DataTable).IsInstanceOfType(m_data))
                                    {
										DataTable dt = m_data as DataTable;
                                        if (dt != null)
                                        {
                                            r = dt.DataSet.Relations[pd.Name];
                                        }
									}
								}

								for(int i = 0; i < m_gridColumns.Count; i++)
								{
									C1DataColumn dc = m_gridColumns[i];
									if(dc.Level == level)
									{
										// Without a relation, only the first column of this level
										// is flagged as a relation column, and the scan stops
										// there.
										if(r == null)
										{
											dc.Relation = true;
											break;
										}
										for(int j = 0; j < r.ParentColumns.Length; j++)
										{
											if(dc.DataField == r.ParentColumns[j].ColumnName)
											{
												dc.RelationState = RelationState.Parent;
											}
										}
									}
								}

								// recursively start attaching schema, if the column has a
								// relationship
								if(m_propertyDesc.Count > (level + 1))
								{
									// Recurses only while m_propertyDesc has an entry for the next
									// level, passing this property's accessor chain.
									AttachSchema(level + 1, r, pdcs);
								}
							}
						}

					}
					else
					{
						for(int i = 0; i < m_gridColumns.Count; i++)
						{
							C1DataColumn dc = m_gridColumns[i];
							// Scalar properties attach to every column at this level whose data
							// field matches ignoring case. Outside design mode the sort direction
							// is reset, and columns among the relation's child columns are marked
							// Child.
							if(String.Compare(dc.m_dataField, pd.Name, true) == 0 &&
								level == dc.Level)
							{
								dc.Attach(pd);
								if(!base.DesignMode)
									dc.m_sortDir = SortDirEnum.None;

								if(r != null)
								{
									for(int j = 0; j < r.ChildColumns.Length; j++)
									{
										if(String.Compare(dc.DataField, 
											r.ChildColumns[j].ColumnName, true) == 0)
										{
											dc.RelationState = RelationState.Child;									
										}
									}
								}
							}
						}
					}
				}
			}
		}

		#endregion

		// <summary>
		// Displays the cell tips
		// </summary>
		private void ShowCellTips(object sender, EventArgs e)
		{
			// _canDisplayTips set to true means a tip was already shown or hidden for this point.
			// Tips are shown on hover whether or not the grid has focus.
			if(_canDisplayTips)
				return;

			// The mouse position is converted to client coordinates so it can be compared with the
			// caption area and the view rectangles.
			var p = Control.MousePosition;
            p = this.PointToClient(p);

			// if the mouse is over the caption, set the m_cellTipView to the current view.
			if(_caption.Length > 0)
			{
				var r = this.ClientRectangle;
				r.Height = _captionHeight;
				if(r.Contains(p) && m_cellTipView == null)
				{
					m_cellTipView = m_views.CurrentView;
				}
			}

			if(m_cellTipView == null)
				return;

			// A visible tip is hidden once the mouse has left both the recorded point and the
			// view's client area. A hidden tip is shown only when the mouse has not moved since
			// CheckCellTips.
			if(m_cellToolTip.Visible && !p.Equals(m_cellTipPoint))
			{
				if (!m_cellTipView.ClientRect.Contains(p))
				{
					HideCellTips();
					// first time displayed with cursor off cell, we act as a hover control
					// another time onwards when tip is displayed,we act as track mouse mode , so hide it asap
					return;
				}
			}
			else if(!m_cellToolTip.Visible && p.Equals(m_cellTipPoint))
			{
				// When the top-level control is known but is not the active form, no tip is shown.
				if (_topLevelControl != null && Form.ActiveForm != this._topLevelControl)
					return; // for non top-level controls the focus is on the topLevelControl anyway

				_canDisplayTips = true;
				m_cellTipView.ShowCellTips(p);
				if (this.m_cellTipType == CellTipEnum.NoCellTips)
					HideCellTips();
			}
		}

		/// <summary>
		/// Clicking the tip window hides it and returns focus to the grid.
		/// </summary>
		private void OnToolTipMouseDown(object sender, MouseEventArgs e)
		{
			HideCellTips();
			this.Focus();
		}

		/// <summary>
		/// Called on mouse moves. Unless the mouse is still on a visible tip's point or on a view's
		/// error icon, it hides the tip, records the new point and view, and re-arms ShowCellTips
		/// by clearing _canDisplayTips.
		/// </summary>
		private void CheckCellTips(Point p)
		{
			if (m_cellTipType != CellTipEnum.NoCellTips)	// not NONE'
			{
				if (m_cellToolTip.Visible && p.Equals(m_cellTipPoint))
					return;
				if (m_cellToolTip.Visible && m_cellTipView != null && m_cellTipView.MoveInErrorIcon(p))
					return;	// do not hide celltip, or change celltip view if mouse is over the error icon
				HideCellTips();
				//to avoid receiving a rapid succession of mouse move events
				//temporarily set the Tooltip timer to an unreasonably high value
				//this is reset after the Tooltip has been hidden.
				m_cellTipTimer.Interval = 1000000;
				m_cellTipPoint = p;
				m_cellTipView = m_views._viewContaining(p);
                if(_topLevelControl == null)
				    _topLevelControl = this.TopLevelControl;
				m_cellTipTimer.Interval = m_cellTipsDelay;
				_canDisplayTips = false;
			}
		}

		/// <summary>
		/// Setting _canDisplayTips blocks ShowCellTips until the next CheckCellTips clears it.
		/// </summary>
		internal void HideCellTips()
		{
			if(m_cellTipType != CellTipEnum.NoCellTips || m_cellToolTip.Visible)
			{
				_canDisplayTips = true;
				m_cellToolTip.Visible = false;
            }
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

            if (m_initComplete)
				ComputeSize();

			// Becoming visible raises RowColChange with -1,-1 if it has not been raised yet.
			// Visibility changes caused by the parent are excluded.
			if (Visible && !RowColChangeRaised && !_parentVisibleChanging)
			{
				RowColChangeEventArgs ee = new RowColChangeEventArgs(-1, -1);
				NotifyRowColChange(ee);
			}

			if (this.ContainsFocus)
            {
				m_views.CurrentView.MaybeShowEditor(false);
     	    }
        }

        /// <summary>
        /// The flag is reset in finally, so it is cleared even if a handler throws.
        /// </summary>
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            _parentVisibleChanging = true;
            try
            {
                base.OnParentVisibleChanged(e);
            }
            finally
            {
                _parentVisibleChanging = false;
            }
        }

		internal C1.Win.TrueDBGrid.Styles.BaseStyle AddStyle(string s)
		{
			return m_styles.AddStyle(s);
		}

		/// <summary>
		/// Marks every one of the 17 standard style fields as built-in.
		/// </summary>
		private void makeBuiltIn()
		{
			m_styleRowSelector._isBuiltIn = true;
			m_styleColumnSelector._isBuiltIn = true;
			m_styleHeadingHot._isBuiltIn = true;
			m_styleNormal._isBuiltIn = true;
			m_styleHeading._isBuiltIn = true;
			m_styleFooter._isBuiltIn = true;
			m_styleCaption._isBuiltIn = true;
			m_styleInactive._isBuiltIn = true;
			m_styleSelected._isBuiltIn = true;
			m_styleEditor._isBuiltIn = true;
			m_styleHighLightRow._isBuiltIn = true;
			m_styleEvenRow._isBuiltIn = true;
			m_styleOddRow._isBuiltIn = true;
			m_styleRecordSelector._isBuiltIn = true;
			m_styleFilterBar._isBuiltIn = true;
			m_styleFilterWatermark._isBuiltIn = true;
			m_styleGroup._isBuiltIn = true;
		}
		#endregion
    }
}
