/*
 * Provides a multicolumn drop-down list built on the grid Frame base, showing the rows of a bound
 * data source in a DropdownView and reporting the user's pick to an IDropDownConsumer. A consumer
 * first calls PrepareSize with the cell rectangle and current value: it stores the consumer, sizes
 * the control to whole rows, moves it to stay on the virtual screen, optionally locates the value,
 * and raises DropDownOpen. Keyboard input then arrives through ProcessCtlKey and
 * ProcessAutoCompletion and mouse clicks through OnMouseDown; HideCombo closes the list and
 * notifies the consumer. m_CurrentItem, reset to -1 by PrepareSize, is the selected row index read
 * by GetCurrentSelection and getUnderlyingValue. Translation between the DisplayMember and
 * ValueMember columns is a linear scan over every row.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Localization;

using View = C1.Win.TrueDBGrid.BaseGrid.View;
namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// Most grid-like properties below read from the current view and, when set, write the value
	/// into every split so all splits agree; a few (AllowRowSizing, ColumnCaptionHeight,
	/// ColumnFooterHeight) touch only the current view.
	/// </summary>
	[ToolboxItem(true), Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584"), ToolboxBitmap(typeof(C1TrueDBDropdown), "C1TrueDBDropdown.png"), C1Description("C1TrueDBDropdown", "Represents a multicolumn drop-down list box for a grid column.")]
    public class C1TrueDBDropdown : C1.Win.TrueDBGrid.BaseGrid.Frame, IComparable, Themes.Shared.IC1ThemeControl
    {
		#region class data
		/// <summary>
		/// Dropdown-level copy of the header flag; Attach and the ColumnHeaders setter push it into
		/// each split's m_colHeaders.
		/// </summary>
		private bool m_columnHeaders = true;
		/// <summary>
		/// Derived from m_rowDivider and rebuilt by RowDividerChanged whenever the row divider
		/// changes, keeping only its own colour across rebuilds.
		/// </summary>
		private GridLines m_rowSubDivider;
		private bool m_columnFooters;
		private bool m_RowTracking = true;

		/// <summary>
		/// Fixed number of rows for PrepareSize to show; -1 means no fixed count, so IntegralHeight
		/// or the row count decides instead.
		/// </summary>
		internal int m_DisplayRows = -1;
		private string m_ListField = string.Empty;
		private string m_DataField = string.Empty;
		private bool m_IntegralHeight;
		private bool m_valueTranslate;
		/// <summary>
		/// Height captured on the first PrepareSize call; -1 until then. Later openings restore it
		/// first, so shrinking done for a short list does not carry over to the next opening.
		/// </summary>
		private int m_PrevHeight = -1;
		/// <summary>
		/// Index of the selected row, -1 meaning none; PrepareSize resets it and the lookup and
		/// key-handling methods read it.
		/// </summary>
		internal int m_CurrentItem = -1;

		/// <summary>
		/// Receiver of change notifications; set only by PrepareSize, so ProcessCtlKey, which calls
		/// it without a null check, needs PrepareSize to run first.
		/// </summary>
		private IDropDownConsumer m_Consumer;
		/// <summary>
		/// Raised while ProcessAutoCompletion rewrites the editor text, so a nested call made
		/// during that rewrite returns without searching again.
		/// </summary>
		internal bool m_AutoComplLock;
		/// <summary>
		/// When set to Column, PrepareSize makes the dropdown exactly as wide as the cell it opens
		/// under.
		/// </summary>
		private DropdownWidthEnum _dropdownWidth;
		private bool _filterMultiSelect;
		private string _filterApplyText;
		private string _filterCancelText;
		private string _filterClearText;
		private bool _multiSelect;
		private const int WM_CANCELMODE = 31;
		private const int WM_ACTIVATE = 6;
		/// <summary>
		/// Together with _firstMouseTrack, holds off row tracking after an opening until the
		/// pointer leaves the first position reported; PrepareSize resets both.
		/// </summary>
		private Point _firstMouseLocation = Point.Empty;
		private bool _firstMouseTrack = true;
		#endregion

		#region constructor and destructor
		/// <summary>
		/// Sets up a non-selectable list with splitting disabled, record selectors hidden and
		/// simple multi-select, and subscribes to row divider changes so the sub-divider follows
		/// them.
		/// </summary>
		public C1TrueDBDropdown()
        {
			SetStyle(ControlStyles.Selectable, false);			

			// The sub-divider starts as a copy of the row divider's line settings.
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(RowDividerChanged);

			m_allowHorzSplit = false;
			m_allowVertSplit = false;

			m_views.CurrentView.m_recordSelectorVisible = false;
			m_multiSelect = MultiSelectEnum.Simple;
		}

		/// <summary>
		/// When true, neither ProcessCtlKey nor an editor-modified HideCombo notifies the consumer;
		/// the filter Apply and Clear buttons do it instead.
		/// </summary>
		internal bool FilterMultiSelect
		{
			get { return _filterMultiSelect; }
			set { _filterMultiSelect = value; }
		}

		/// <summary>
		/// The column-move indicator is disposed only on an explicit dispose that has not already
		/// run; everything else is left to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(!disposed && disposing && _colMoveIndicator != null)
			{
                _colMoveIndicator.Dispose();
			}
			
			base.Dispose (disposing);
		}

		#endregion
		#region methods
		/// <summary>
		/// Called after creation: in the designer with no data source, two placeholder columns with
		/// ordinals 0 and 1 are added so there is something to lay out; at run time the control
		/// starts hidden.
		/// </summary>
		internal override void OnCreated()
		{
			if(m_data == null && DesignMode)
			{
				C1DataColumn dc;

				dc            = new C1DataColumn();
				dc.Ordinal    = 0;
				m_gridColumns.Add(dc);

				dc            = new C1DataColumn();
				dc.Ordinal    = 1;
				m_gridColumns.Add(dc);
			}

			if(!DesignMode)
			{
				Visible = false;
			}
		}

        /// <summary>
        /// Splits created by the base attach carry their own header and footer flags, so the
        /// dropdown-level values are copied into each before the sizes are recomputed and the
        /// control repainted.
        /// </summary>
        internal override void Attach()
        {
            base.Attach();

            foreach (View view in m_splits)
            {
                view.m_colHeaders = m_columnHeaders;
                view.m_colFooters = m_columnFooters;
            }

            m_views.OnSizeChanged();
            Invalidate();
        }

        /// <summary>
        /// Every split is a DropdownView; the private DropDownView property casts to that type and
        /// would yield null for any other view type.
        /// </summary>
        protected internal override View CreateView()
		{
			return new DropdownView(this);
		}

		protected internal override View CreateView(View other)
		{
			return new DropdownView(other);
		}


		/// <summary>
		/// Columns built from data-source property descriptors are C1DropDataColumn instances tied
		/// to this dropdown.
		/// </summary>
		internal override C1DataColumn createDataColumn(PropertyDescriptor p)
		{
			return new C1DropDataColumn(p, this);
		}

        protected override void initializeStyles()
        {
            base.initializeStyles();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
        }

        /// <summary>
        /// Size used when the control is first placed: 100 wide by 150 high.
        /// </summary>
        protected override System.Drawing.Size DefaultSize	// Default Size of the Control
		{
			get
			{
				return new Size(100,150);
			}
		}

		internal GridLines RowSubDivider
		{
			get{return m_rowSubDivider;}
		}

		/// <summary>
		/// Rebuilds the sub-divider from the new row divider while keeping the colour set through
		/// RowSubDividerColor, then relays out, because the divider width is part of each row's
		/// pitch (see PrepareSize).
		/// </summary>
		private void RowDividerChanged(object sender, EventArgs e)
		{
			Color c = m_rowSubDivider.Color;
			m_rowSubDivider = new GridLines(m_rowDivider);
			m_rowSubDivider.Color = c;
			m_views.OnSizeChanged();
			Invalidate();
		}

		/// <summary>
		/// Orders dropdowns by their Name using the string type's culture-sensitive comparison.
		/// </summary>
		int IComparable.CompareTo(object o)
		{
			C1TrueDBDropdown record = o as C1TrueDBDropdown;
			return this.Name.CompareTo(record.Name);
		}
		#endregion

		#region properties
		/// <summary>
		/// The getter reflects only the current view; the setter applies to every split.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.AllowColMove","Gets or sets a value indicating the ability to move columns.")]
		public bool AllowColMove
		{
			get{return m_views.CurrentView.m_allowColMove;}
			set
			{
				foreach(Split split in m_splits)
					split.AllowColMove = value;
			}
		}

		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.AllowColSelect","Value indicating the ability to select columns.")]
		public bool AllowColSelect
		{
			get{return m_views.CurrentView.m_allowColSelect;}
			set
			{
				foreach(Split split in m_splits)
					split.AllowColSelect = value;
			}
		}

		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.AllowSizing", "Gets or sets a value indicating whether dropdown resizing is allowed."), DefaultValue(false)]
		public bool AllowSizing { get; set; }

		/// <summary>
		/// Unlike its neighbours, this reads and writes only the current view, so other splits keep
		/// their own setting.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.AllowRowSizing","How interactive row resizing is performed.")]
		public RowSizingEnum AllowRowSizing
		{
			get{return m_views.CurrentView.m_allowRowSizing;}
			set{m_views.CurrentView.m_allowRowSizing = value;}
		}

		/// <summary>
		/// Stores the flag and pushes it to the views before repainting.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.AnchorRightColumn", "Whether the dropdown uses the OddRowStyle for odd-numbered rows and EvenRowStyle for even-numbered rows.")]
		public bool AlternatingRows
		{
			get{return m_alternatingRows;}
			set{m_alternatingRows = value; m_views.SetAlternatingRow(value); Invalidate();}
		}

		/// <summary>
		/// Position of the currency manager, or -1 when no data is bound; setting it while unbound
		/// is ignored.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Bookmark
		{
			get{return (m_currencyManager!=null) ? m_currencyManager.Position : -1;}
			set{if(m_currencyManager!=null) m_currencyManager.Position = value; }
		}


		/// <summary>
		/// The setter moves the current column of the current view only.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Col
		{
			get
			{
				return m_views.CurrentView.m_currentColumn;
			}
			set{m_views.CurrentView.SetCurrentColumn(value, true);}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.ColumnFooters","Visibility of column footers.")]
		[DefaultValue(false)]
		public bool ColumnFooters
		{
			get{return m_columnFooters;}
			// Changes only when the value differs; each split gets the flag, then sizes are
			// recomputed because footer space changes the data area.
			set
			{
				if(m_columnFooters != value)
				{
					m_columnFooters = value;
					foreach(View split in m_splits)
						split.m_colFooters = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.ColumnCaptionHeight","Height of column captions.")]
		public int ColumnCaptionHeight
		{
			get{return m_views.CurrentView.m_colHeaderHeight;}
			// Zero means automatic: the caption style's font height plus 4 pixels, so a 13-pixel
			// font gives 17. Only the current view is resized.
			set
			{
				if(m_views.CurrentView.m_colHeaderHeight != value)
				{
					if(value == 0)
						m_views.CurrentView.m_colHeaderHeight = m_views.CurrentView.m_styleCaption.Font.Height + 4;
					else
						m_views.CurrentView.m_colHeaderHeight = value;
					m_views.CurrentView.OnSize(false);
					Invalidate();
				}
			}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.ColumnFooterHeight","Height of column footers.")]
		public int ColumnFooterHeight
		{
			get{return m_views.CurrentView.m_colFooterHeight;}
			// Same rule as ColumnCaptionHeight, using the footer style's font: 0 becomes font
			// height plus 4.
			set
			{
				if(m_views.CurrentView.m_colFooterHeight != value)
				{
					if(value == 0)
						m_views.CurrentView.m_colFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
					else
						m_views.CurrentView.m_colFooterHeight = value;
					m_views.CurrentView.OnSize(false);
					Invalidate();
				}
			}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.ColumnHeaders","Visibility of column headers."), DefaultValue(true)]
        public bool ColumnHeaders
		{
			get{return m_columnHeaders;}
			// Every split's flag is updated before the dropdown-level copy, then layout is
			// recomputed because header height enters PrepareSize's height arithmetic.
			set
			{
				if(m_columnHeaders != value)
				{
					foreach(View split in m_splits)
						split.m_colHeaders = value;
					m_columnHeaders = value;
					m_views.OnSizeChanged();
					Invalidate();
				}
			}
		}

		[C1Category("Data"), C1Description("C1TrueDBDropdown.Columns","Gets the collection of C1DataColumn objects.")]
		public C1DataColumnCollection Columns
		{
			get{return m_gridColumns;}
		}

		/// <summary>
		/// Display columns belong to the current view, so each split can hold its own display
		/// settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Description("C1TrueDBDropdown.DisplayColumns","The collection of C1DisplayColumn objects.")]
		public C1DisplayColumnCollection DisplayColumns
		{
			get{return m_views.CurrentView.m_columns;}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("C1TrueDBDropdown.CurrentCellVisible","Sets/returns the visibility of the current cell")]
		public bool CurrentCellVisible
		{
			get{return (m_views.CurrentView as Split).CurrentCellVisible;}
			// Only true has an effect, applying to every split; setting false leaves the splits
			// unchanged.
			set
			{
				if(value)
				{
					foreach(Split split in m_splits)
						split.CurrentCellVisible = true;
				}
			}
		}

        /// <summary>
        /// Obsolete alias sharing m_DataField with ValueMember; null is stored as an empty string
        /// so the Length checks elsewhere need no null test.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [Obsolete("Use ValueMember property instead"), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DataField
        {
            get { return m_DataField; }
            set
            {
                m_DataField = value;
                if (value == null) m_DataField = string.Empty;
            }
        }

		/// <summary>
		/// Names the column whose values are returned to the consumer; null becomes empty, and
		/// empty makes RealDataField fall back to the first column.
		/// </summary>
		[C1Category("Data"), C1Description("C1TrueDBDropdown.ValueMember","Background color of the dead area in the grid")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueMember
		{
			get{return m_DataField;}
			set
			{
				m_DataField = value;
				if(value == null) m_DataField = string.Empty;
			}        
		}

		/// <summary>
		/// Obsolete alias that reads and writes BackColor directly.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.DeadAreaBackColor","Background color of the dead area in the grid")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Obsolete("Use the BackColor property")]
		public Color DeadAreaBackColor
		{
			get{return BackColor;}
			set{BackColor = value;}         
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.DefColWidth","Default width for all grid columns.")]
		[DefaultValue(0)]
		public int DefColWidth
		{
			get{return m_defColWidth;}
			set{m_defColWidth = value;}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.DropdownWidth","Width of the dropdown."), DefaultValue(DropdownWidthEnum.Default)]
		public DropdownWidthEnum DropdownWidth
		{
			get{return _dropdownWidth;}
			set{_dropdownWidth = value;}
		}

		[C1Category("Display"), C1Description("C1TrueDBDropdown.EmptyRows","Value that determines how the grid displays rows below the last data row.")]
		[DefaultValue(false)]
		public bool EmptyRows
		{
			get{return m_emptyRows;}
			set{if(m_emptyRows != value) {m_emptyRows = value; Invalidate();}}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.EvenRowStyle","Style object that controls the appearance of an even-numbered row.")]
		public Style EvenRowStyle
		{
			get{return m_styleEvenRow;}
			set{m_styleEvenRow = value;}
		}

		[C1Category("Display"), C1Description("C1TrueDBDropdown.ExtendRightColumn", "Extends the right column to the right edge of the controls when all columns are visible")]
		[DefaultValue(false)]
		public bool ExtendRightColumn
		{
			get{return m_views.CurrentView.m_extendRightCol;}
			// Applied to every split, then relaid out because the last column's width changes.
			set
			{
				foreach(View split in m_splits)
					split.m_extendRightCol = value;
				m_views.OnSizeChanged();
				Invalidate();
			}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.FetchRowStyles","Value indicating whether the FetchRowStyle event will be raised.")]
		public bool FetchRowStyles
		{
			get{return m_views.CurrentView.m_fetchRowStyle;}
			// Set on every split; when true the FetchRowStyle event is raised as rows are drawn.
			set
			{
				foreach(View split in m_splits)
					split.m_fetchRowStyle = value;
				Invalidate();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FirstRow
		{
			get
			{
				return (m_views.CurrentView as Split).FirstRow;
			}
			// The getter reads the current split; the setter scrolls every split to the same first
			// row.
			set
			{
				foreach(Split split in m_splits)
					split.FirstRow = value;
			}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.FooterStyle","Style object that controls the appearance of column footers.")]
		public Style FooterStyle
		{
			get{return m_styleFooter;}
			set{m_styleFooter = value;}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.HeadingStyle","Style object that controls the appearance of the grids column headers.")]
		public Style HeadingStyle
		{
			get{return m_styleHeading;}
			set{m_styleHeading = value;}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.HighLightRowStyle","Style object that controls the appearance of a highlighted row.")]
		public Style HighLightRowStyle
		{
			get{return m_styleHighLightRow;}
			set{m_styleHighLightRow = value;}
		}

		/// <summary>
		/// Only stored here; PrepareSize uses it to trim the height to whole rows when no
		/// DisplayRows count is set.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.IntegralHeight","Value indicating whether the control should resize to avoid showing partial items.")]
		[DefaultValue(false)]
		public bool IntegralHeight
		{
			get{return m_IntegralHeight;}
			set
			{
				m_IntegralHeight = value;
			}
		}

		/// <summary>
		/// These three layout properties always return an empty string and discard assigned values.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LayoutFileName
		{
			get{return "";}
			set{}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LayoutName
		{
			get{return "";}
			set{}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LayoutURL
		{
			get{return "";}
			set{}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get{return m_views.CurrentView.GetLeftCol(false);}
			// Every split is scrolled to the same left column.
			set
			{
				foreach(Split split in m_splits)
					split.LeftCol = value; 
			}
		}

        /// <summary>
        /// Obsolete alias sharing m_ListField with DisplayMember; null is stored as an empty
        /// string.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [Obsolete("Use DisplayMember property instead."), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ListField
        {
            get { return m_ListField; }
            set
            {
                m_ListField = value;
                if (value == null) m_ListField = string.Empty;
            }
        }

		/// <summary>
		/// Names the column searched by incremental and auto-completion lookups; when empty,
		/// RealListField falls back to a column named "Key" or the first column.
		/// </summary>
		[C1Category("Data"), C1Description("C1TrueDBDropdown.DisplayMember","Property used for incremental search.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DisplayMember
		{
			get{return m_ListField;}
			set
			{
				m_ListField = value;
				if(value == null) m_ListField = string.Empty;
			}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.OddRowStyle","Style object that controls the appearance of an odd-numbered row.")]
		public Style OddRowStyle
		{
			get{return m_styleOddRow;}
			set{m_styleOddRow = value;}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Row
		{
			get{return m_views.CurrentView.m_currentRow;}
			set{foreach(Split split in m_splits)
					split.SetCurrentRow(value, false); DropDownView.ClearAndSelectRow(value);}
		}

		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.RowDivider","Style and color of row dividers")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLines RowDivider
		{
			get{return m_rowDivider;}
			set
			{
				if(m_rowDivider != value)
				{
					m_rowDivider = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Changes only the sub-divider's colour, which RowDividerChanged preserves when it
		/// rebuilds the sub-divider.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1TrueDBDropdown.RowSubDividerColor","Color of the subrow divider in a multi-line grid")]
		[Browsable(true)]
		public Color RowSubDividerColor
		{
			get{return m_rowSubDivider.Color;}
			set
			{
				if(m_rowSubDivider.Color != value)
				{
					m_rowSubDivider.Color = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// When false, OnMouseMove never highlights the row under the pointer.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.RowTracking","Value that determines if rows are highlighted under the mouse.")]
		[DefaultValue(true)]
		public bool RowTracking
		{
			get{return m_RowTracking;}
			set{m_RowTracking = value;}
		}

		[C1Category("ScrollBars"), C1Description("C1TrueDBDropdown.VScrollBar","Vertical Scroll Bar")]
		public VBar VScrollBar
		{
			get
			{
				// Null when no view exists yet; the same holds for HScrollBar.
				if(m_views.CurrentView != null)
					return m_views.CurrentView.m_vertSB;
				return null;
			}
		}

		[C1Category("ScrollBars"), C1Description("C1TrueDBDropdown.HScrollBar","Horizontal Scroll Bar"), Browsable(true)]
		public HBar HScrollBar
		{
			get
			{
				if(m_views.CurrentView != null)
					return m_views.CurrentView.m_horzSB;
				return null;
			}
		}

		[C1Description("C1TrueDBDropdown.ScrollTips","Enables/disables scroll tips"), C1Category("Display")]
		public bool ScrollTips
		{
			get{return m_scrollTips;}
			set{m_scrollTips = value;}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.Style","Root Style object.")]
		public Style Style
		{
			get{return m_styleNormal;}
			set{m_styleNormal = value;}
		}

		[C1Category("Styles"), C1Description("C1TrueDBDropdown.Styles","Collection of named Style objects.")]
		public GridStyleCollection Styles
		{
			get{return m_namedStyles;}
		}

		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.ValueTranslate","How the grid displays values in a column."), DefaultValue(false)]
		public bool ValueTranslate
		{
			get { return m_valueTranslate; }
			set { m_valueTranslate = value; }
		}

		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False. Default: False"), DefaultValue(false)]
		public bool CaseSensitive { get; set; }

		[Browsable(false)]
		public int VisibleCols
		{
			get { return m_views.CurrentView.VisibleCols; }
		}

		[Browsable(false)]
		public int VisibleRows
		{
			// Difference between the current view's bottom and top row indexes.
			get
			{
				return m_views.CurrentView.GetBottomRow()-m_views.CurrentView.GetTopRow();
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Associates a style with a cell condition
		/// </summary>
		public void AddCellStyle(CellStyleFlag condition, Style style)
		{
			m_styleNormal.addStatusCondition(condition, style);
			Invalidate();
		}

		/// <summary>
		/// Adds a regex-matched condition to the root style, then repaints so cells pick up the new
		/// style.
		/// </summary>
		public void AddRegexCellStyle(CellStyleFlag condition, Style style, string regex)
		{
			m_styleNormal.addRegexCondition(condition, regex, style);
			Invalidate();
		}

		/// <summary>
		/// Removes cell styles from the grid with the cell condition specified.
		/// </summary>
		/// <param name="Condition">The condition</param>
		public void ClearCellStyle(CellStyleFlag Condition)
		{
			m_styleNormal.clearStatusCondition(Condition);
			Invalidate();
		}

		/// <summary>
		/// Removes a regular expression cell condition from the grid
		/// </summary>
		[C1Description("C1TrueDBDropdown.ClearRegexCellStyle","Removes a regular expression cell condition from the grid")]
		public void ClearRegexCellStyle(CellStyleFlag condition)
		{
			m_styleNormal.clearRegexCondition(condition, "");
			Invalidate();
		}

		/// <summary>
		/// Removes grids fields and all field properties
		/// </summary>
		public void ClearFields()
		{
			m_gridColumns.Clear();
		}

		/// <summary>
		/// Returns index of column containing a certain X co-ordinate relative to a grids client area
		/// </summary>
		public int ColContaining(int x)
		{
			int c = -1;
			Point p = new Point(x, 0);
			foreach(View split in m_splits)
				if(split.ColumnAt(p, out c)) break;
			return c;
		}

		/// <summary>
		/// Returns index of row containing a certain Y co-ordinate relative to a grids client area
		/// </summary>
		public int RowContaining(int y)
		{
			int c = -1;
			Point p = new Point(0, y);
			foreach(View split in m_splits)
				if(split.RowAt(p, out c)) break;
			return c;
		}

		/// <summary>
		/// Holds the current column/field layout
		/// </summary>
		[C1Description("C1TrueDBDropdown.HoldFields", "Holds the current column/field layout"), EditorBrowsable(EditorBrowsableState.Never), Obsolete("Please use SetDataBinding() or Rebind(bool) instead.")]
		public void HoldFields()
		{
			m_holdFields = true;
		}

		/// <summary>
		/// Reinitializes grid with data and caption from associated data source
		/// </summary>
		[C1Description("C1TrueDBDropdown.Rebind", "Reinitializes grid with data from its data source")]
		public void Rebind(bool holdFields)
		{
			rebindData(holdFields);
		}

        /// <summary>
        /// Reinitializes grid with data and caption from associated data source
        /// </summary>
        [Obsolete("Use Rebind(boolean holdFields)")]
		[C1Description("C1TrueDBDropdown.Rebind", "Reinitializes grid with data from its data source")]
		public void Rebind()
		{
            rebindData();
		}


		/// <summary>
		/// Scrolls grid by a number of rows and columns
		/// </summary>
		public void ScrollCtl(int Cols, int Rows)
		{
			scrollControl(Cols, Rows);
		}
		#endregion

		#region events
		/// <summary>
		/// Occurs when the user has moved a column.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.ColMove","Occurs when the user has moved a column.")]
		public event ColMoveEventHandler ColMove;

		/// <summary>
		/// Raises the <see cref="ColMove"/> event.
		/// </summary>
		protected override void OnColMove(ColMoveEventArgs e)
		{
			// Each On* method below only raises its event when it has subscribers; the base grid
			// calls them as user actions occur.
			if(ColMove != null)
				ColMove(this, e);
		}
		/// <summary>
		/// Occurs when the user has resized a column.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.ColResize","Occurs when the user has resized a column.")]
		public event ColResizeEventHandler ColResize;

		/// <summary>
		/// Raises the <see cref="ColResize"/> event.
		/// </summary>
		protected override void OnColResize(ColResizeEventArgs e)
		{
			if(ColResize != null)
				ColResize(this, e);
		}
		/// <summary>
		/// Occurs when the grids DataSource property has changed.
		/// </summary>
		[C1Category("Data"), C1Description("C1TrueDBDropdown.DataSourceChanged","Occurs when the grids DataSource has changed.")]
		public event EventHandler DataSourceChanged;

		/// <summary>
		/// Raises the <see cref="DataSourceChanged"/> event.
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			if(DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		/// <summary>
		/// Occurs when the dropdown is about to open
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.DropDownOpening","Occurs before the dropdown is opened.")]
		public event CancelEventHandler DropDownOpening;
		/// <summary>
		/// Raises the <see cref="DropDownOpening"/> event.
		/// </summary>
		protected virtual void OnDropDownOpening(CancelEventArgs e)
		{
			if(DropDownOpening != null)
				DropDownOpening(this, e);
		}
		/// <summary>
		/// Raises the <see cref="DropDownOpening"/> event.
		/// </summary>
		internal void RaiseDropDownOpening(CancelEventArgs e)
		{
			OnDropDownOpening(e);
		}

		/// <summary>
		/// Occurs when the dropdown is open
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.DropDownOpen","Occurs when the dropdown is opened.")]
		public event System.EventHandler DropDownOpen;
		/// <summary>
		/// Raises the <see cref="DropDownOpen"/> event.
		/// </summary>
		protected virtual void OnDropDownOpen(System.EventArgs e)
		{
			if(DropDownOpen != null)
				DropDownOpen(this, e);
		}

		/// <summary>
		/// Occurs when the dropdown closes
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.DropDownClose","Occurs when the dropdown closes.")]
		public event System.EventHandler DropDownClose;

		/// <summary>
		/// Raises the <see cref="DropDownClose"/> event.
		/// </summary>
		protected virtual void OnDropDownClose(System.EventArgs e)
		{
            DropDownClose?.Invoke(this, e);
        }

		/// <summary>
		/// Occurs whenever the grid is about to display a row of data.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.FetchRowStyle","Occurs whenever the grid is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle;

		/// <summary>
		/// Raises the <see cref="FetchRowStyle"/> event.
		/// </summary>
		protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if(FetchRowStyle != null)
				FetchRowStyle(this, e);
		}
		/// <summary>
		/// Occurs when the first displayed row of a control or split is changed.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.FirstRowChange","Occurs when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler FirstRowChange;
		/// <summary>
		/// Raises the <see cref="FirstRowChange"/> event.
		/// </summary>
		protected override void OnFirstRowChange(SplitEventArgs e)
		{
			if(FirstRowChange != null)
				FirstRowChange(this, e);
		}
		/// <summary>
		/// Occurs when the user has clicked on a footer area.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.FootClick","Occurs when the user clicks on the column footer.")]
		public event ColEventHandler FootClick;

		/// <summary>
		/// Raises the <see cref="FootClick"/> event.
		/// </summary>
		protected override void OnFootClick(ColEventArgs e)
		{
			if(FootClick != null)
				FootClick(this, e);
		}
		/// <summary>
		/// Occurs when the grid is about to display cell data in a column whose NumberFormat property is set to the string FormatText Event
		/// </summary>
		[C1Category("Behavior"),C1Description("C1TrueDBDropdown.FormatText", "Occurs when the grid is about to display cell data in a column whose NumberFormat property is set to the string FormatText Event.")]
		public event FormatTextEventHandler FormatText;
		/// <summary>
		/// Raises the <see cref="FormatText"/> event.
		/// </summary>
		protected override void OnFormatText(FormatTextEventArgs e)
		{
			if(FormatText != null)
				FormatText(this, e);
		}
		/// <summary>
		/// Occurs when the user has clicked on a header area.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.HeadClick","Occurs when the user clicks on the column header.")]
		public event ColEventHandler HeadClick;

		/// <summary>
		/// Raises the <see cref="HeadClick"/> event.
		/// </summary>
		protected override void OnHeadClick(ColEventArgs e)
		{
			if(HeadClick != null)
				HeadClick(this, e);
		}
		/// <summary>
		/// Occurs when the first visible column of a grid or split is changed.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.LeftColChange","Occurs when the first visible column of a grid or split is changed.")]
		public event SplitEventHandler LeftColChange;

		/// <summary>
		/// Raises the <see cref="LeftColChange"/> event.
		/// </summary>
		protected override void OnLeftColChange(SplitEventArgs e)
		{
			if(LeftColChange != null)
				LeftColChange(this, e);
		}
		/// <summary>
		/// Occurs when the focus moves to a different row.
		/// </summary>
		[C1Category("Focus"), C1Description("C1TrueDBDropdown.RowChange","Occurs when the focus moves to a different row.")]
		public event System.EventHandler RowChange;
		/// <summary>
		/// Raises the <see cref="RowChange"/> event.
		/// </summary>
		protected virtual void OnRowChange(System.EventArgs e)
		{
			if(RowChange != null)
				RowChange(this, e);
		}
			
		/// <summary>
		/// Occurs when the user has finished resizing a grid row.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.RowResize","Occurs when the user has finished resizing a grid row.")]
		public event CancelEventHandler RowResize;

		/// <summary>
		/// Raises the <see cref="RowResize"/> event.
		/// </summary>
		protected override void OnRowResize(CancelEventArgs e)
		{
			if(RowResize != null)
				RowResize(this, e);
		}
		/// <summary>
		/// Occurs when the user scrolls the grid.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.Scroll","Occurs when the user scrolls the grid.")]
		public event CancelEventHandler Scroll;

		/// <summary>
		/// Raises the <see cref="Scroll"/> event.
		/// </summary>
		protected override void On_Scroll(CancelEventArgs e)
		{
			if(Scroll != null)
				Scroll(this, e);
		}
		/// <summary>
		/// Occurs when the user selects a different range of rows or columns.
		/// </summary>
		[C1Category("Action"), C1Description("C1TrueDBDropdown.SelChange","Occurs when the user selects a different range of rows or columns.")]
		public event CancelEventHandler SelChange;

		/// <summary>
		/// Raises the <see cref="SelChange"/> event.
		/// </summary>
		protected override void OnSelChange(CancelEventArgs e)
		{
			if(SelChange != null)
				SelChange(this, e);
		}
		/// <summary>
		/// Occurs when the grid needs to display the value of a cell in an unbound column.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.UnboundColumnFetch","Occurs when the grid needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch;
        
		/// <summary>
		/// Raises the <see cref="UnboundColumnFetch"/> event.
		/// </summary>
		protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			if(UnboundColumnFetch != null)
				UnboundColumnFetch(this, e);
		}
		/// <summary>
		/// Occurs when the user attempts to enter invalid data into a column that is using value lists
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.ValueItemError","Occurs when the user attempts to enter invalid data into a column that is using value lists.")]
		public event ColEventHandler ValueItemError;

		/// <summary>
		/// Raises the <see cref="ValueItemError"/> event.
		/// </summary>
		protected override void OnValueItemError(ColEventArgs e)
		{
			if(ValueItemError != null)
				ValueItemError(this, e);
		}
		/// <summary>
		/// Occurs whenever the grid has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[C1Category("Behavior"), C1Description("C1TrueDBDropdown.FetchScrollTips","Occurs whenever the grid has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips;

		/// <summary>
		/// Raises the <see cref="FetchScrollTips"/> event.
		/// </summary>
		protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if(FetchScrollTips != null)
				FetchScrollTips(this, e);
		}
		/// <summary>
		/// Occurs when the BorderColor property has changed.
		/// </summary>
		[C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
        [C1Category("Property Changed")]
		public event System.EventHandler BorderColorChanged;

		/// <summary>
		/// Raises the <see cref="BorderColorChanged"/> event.
		/// </summary>
		protected override void OnBorderColorChanged(System.EventArgs e)
		{
            BorderColorChanged?.Invoke(this, e);
        }
		#endregion

		#region these will be hidden (but only temporary)
		/// <summary>
		/// Style object that controls the appearance of the grids caption area.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.CaptionStyle","Style object that controls the appearance of the caption area.")]
		public Style CaptionStyle
		{
			get{return m_styleCaption;}
			set{m_styleCaption = value;}
		}

		/// <summary>
		/// Style object that controls the appearance of the grids record selectors.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.RecordSelectorStyle","Style object that controls the appearance of the RecordSelectors."), EditorBrowsable(EditorBrowsableState.Never)]
		public Style RecordSelectorStyle
		{
			get{return m_styleRecordSelector;}
			set{m_styleRecordSelector = value;}
		} 

		/// <summary>
		/// Style object that controls the appearance of the grids hot column headings.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.HeadingHotStyle","Style object that controls the appearance of the grids hot column headers.")]
		public Style HeadingHotStyle
		{
			get{return m_styleHeadingHot;}
			set{m_styleHeadingHot = value;}
		}

		/// <summary>
		/// Style object that controls the appearance of the grids row selectors.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.RowSelectorStyle","Style object that controls the appearance of the RowSelectors."), EditorBrowsable(EditorBrowsableState.Never)]
		public Style RowSelectorStyle
		{
			get{return m_styleRowSelector;}
			set{m_styleRowSelector = value;}
		}

		/// <summary>
		/// Style object that controls the appearance of the grids column selectors.
		/// </summary>
		[C1Category("Styles"), C1Description("C1TrueDBDropdown.ColumnSelectorStyle","Style object that controls the appearance of the ColumnSelectors."), EditorBrowsable(EditorBrowsableState.Never)]
		public Style ColumnSelectorStyle
		{
			get{return m_styleColumnSelector;}
			set{m_styleColumnSelector = value;}
		}
		#endregion

		/// <summary>
		/// Current view as a DropdownView; CreateView guarantees that type, so the cast only yields
		/// null if no view exists.
		/// </summary>
		private DropdownView DropDownView { get { return m_views.CurrentView as DropdownView; } }

		#region find record methods
        /// <summary>
        /// Removes every "DataMember." occurrence from a field path: with DataMember "Orders",
        /// "Orders.Name" becomes "Name". An empty DataMember leaves the path unchanged.
        /// </summary>
        private string _stripDataMember(string field)
        {
            string r = field;
            if (this.DataMember.Length > 0)
                r = r.Replace(this.DataMember + ".", "");
            return r;
        }

		/// <summary>
		/// Field used for display lookups: DisplayMember without its data-member prefix, else the
		/// DataField of a column named "Key", else the first column's DataField, else an empty
		/// string when there are no columns.
		/// </summary>
		private string RealListField
		{
            get{
                if (DisplayMember.Length > 0)
                    return (_stripDataMember(DisplayMember));
                else
                {
                    if (m_gridColumns.Count > 0)
                        if (m_gridColumns.IndexOf("Key") != -1)
                            return m_gridColumns["Key"].DataField;
                        else
                            return m_gridColumns[0].DataField;
                    else
                        return String.Empty;
                }
            }
		}

		/// <summary>
		/// Field used for value lookups: ValueMember without its data-member prefix, or the first
		/// column's DataField when ValueMember is empty.
		/// </summary>
		private string RealDataField
		{
			get
			{
                if (ValueMember.Length > 0)
                    return (_stripDataMember(ValueMember));
                else
                    return m_gridColumns[0].DataField;
			}
		}

		/// <summary>
		/// Linear, case-insensitive match by upper-casing both names, so "name" finds a property
		/// called "Name"; returns null when nothing matches.
		/// </summary>
		private PropertyDescriptor _getPD(PropertyDescriptorCollection props,  string searchfield)
		{
			int i, c;
			c = props.Count;

			for (i=0; i<c; i++)
			{
				if (searchfield.ToUpper()==props[i].Name.ToUpper())
                {
					return props[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the first row whose searchfield value equals Str, or starts with it when
		/// PartialSearch is set; returns -1 when the field has no descriptor, when Str or the field
		/// name is empty, or when no row matches.
		/// </summary>
		private int _findRecord(string Str, bool PartialSearch, string searchfield)
		{
			int recPos, rc, i;
			PropertyDescriptor pd = null;
			// Descriptors come from the first bound property list, so the field must belong to the
			// top-level rows.
			if (m_propertyDesc.Count>0)
			{
				PropertyDescriptorCollection pdc;
				pdc = m_propertyDesc[0].PropertyDescriptors;
				pd = _getPD(pdc, searchfield);
			}
			if (pd==null) return -1;
			recPos  = -1;
			// Unless CaseSensitive, both sides are upper-cased, so searching "ap" partially
			// matches "Apple".
			Str = CaseSensitive ? Str : Str.ToUpper();

			if(searchfield != "" && Str != "") 
			{
				rc = this.getMaxRows();       
				// Scans from row 0 over getMaxRows rows and stops at the first hit, so with
				// duplicates the lowest index wins.
				for(i = 0; i < rc; i++)
				{
					var o = GetData(i, pd).ToString();
					o = CaseSensitive ? o : o.ToUpper();

					if((PartialSearch && o.StartsWith(Str)) || (!PartialSearch && o == Str))
					{
						recPos = i;
						break;
					}
				}
			} // if..
			return recPos;
		}

		/// <summary>
		/// Picks the value field when useDatafield is true, otherwise the display field, and
		/// delegates the scan.
		/// </summary>
		private int FindRecord(string Str, bool PartialSearch, bool useDatafield)
		{
			string fieldname = useDatafield ? RealDataField : RealListField;

			return _findRecord(Str, PartialSearch, fieldname);
		}

		/// <summary>
		/// Determines the currently selected index
		/// </summary>
		public int GetCurrentSelIndex()
		{
			return m_CurrentItem;
		}
		#endregion


		/// <summary>
		/// Maps display text to its value: an exact, first-match search on the display field, then
		/// the value column of that row. With "Apple" at row 2, it returns the ValueMember cell of
		/// row 2. Returns "" when DisplayMember is empty or nothing matches.
		/// </summary>
		internal string getUnderlyingValue(string str)
		{
			if(DisplayMember.Length>0) 
			{
				int pos = _findRecord(str, false, RealListField);
				if(pos >= 0)
				{
					return GetData(pos, m_gridColumns[RealDataField], -1).ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Returns the value column of a given row; "" when DisplayMember is empty or pos is
		/// negative.
		/// </summary>
		internal string getUnderlyingValue(int pos)
		{
			if(DisplayMember.Length > 0) 
			{
				if (pos >= 0)
				{
					return GetData(pos, m_gridColumns[RealDataField], -1).ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Same as the positional overload, using the selected row m_CurrentItem.
		/// </summary>
		internal string getUnderlyingValue()
		{
			if(DisplayMember.Length>0) 
			{
				int pos = this.m_CurrentItem;
				if(pos >= 0)
				{
					return GetData(pos, m_gridColumns[RealDataField], -1).ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Maps a stored value back to its display text by an exact search on the value field. Any
		/// DataView row filter is cleared during the search so rows hidden by the filter can still
		/// be translated, then put back; "" when ValueMember is empty or no row matches.
		/// </summary>
		internal string getTranslatedValue(string str)
		{
			if(ValueMember.Length>0) 
			{
				var retVal = ""; 
				var l = ""; 
				var dv = _getDataView();

				if(dv != null)
					l = dv.RowFilter;
				if(l != "")
					dv.RowFilter = "";
				
				int pos = _findRecord(str, false, RealDataField);

				if(pos >= 0)
				{
					retVal = GetData(pos, m_gridColumns[RealListField], -1).ToString();
				}
				if(l != "")
					dv.RowFilter = l;
				return retVal;
			}
			return "";
		}

		/// <summary>
		/// Text handed back for the selected row: the value column when ValueMember is set and
		/// ValueTranslate is off, otherwise the display column. With ValueTranslate on, a row
		/// showing "Apple" with value 7 yields "Apple"; with it off, "7". Returns "" with no
		/// selection.
		/// </summary>
		internal string GetCurrentSelection()
		{
			if(m_CurrentItem != -1) 
			{
				if(ValueMember.Length>0 && !ValueTranslate)
				{
					return GetData(m_CurrentItem, m_gridColumns[RealDataField], -1).ToString();
				} 
				else 
				{
					return GetData(m_CurrentItem, m_gridColumns[RealListField], -1).ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Prepares an opening under cellRect and returns the screen point to show it at. Order
		/// matters: height is restored, the data area measured, the row count chosen, the client
		/// height set to whole rows, the position fitted to the screen, and only then the value
		/// located and the events raised.
		/// </summary>
		internal System.Drawing.Point PrepareSize(Rectangle cellRect, string val, IDropDownConsumer consumer, bool locate)
		{
            m_Consumer = consumer;
            m_CurrentItem = -1;
            _firstMouseTrack = true;
            _firstMouseLocation = Point.Empty;

            // The first call remembers the designed height; later calls restore it, so a list
            // trimmed to three rows last time can grow again.
            if (m_PrevHeight != -1)
            {
                this.Height = m_PrevHeight;
            }
            else
            {
                m_PrevHeight = this.Height;
            }

            if (_dropdownWidth == DropdownWidthEnum.Column)
                Width = cellRect.Width;

            // Data area and view sizes must be current before the row and header heights below are
            // read.
            calcDataArea();

            m_views.ComputeViewSize(m_dataRect);
            m_views.OnSizeChanged();

	
			// Row pitch includes the divider line: a 16-pixel row with a 1-pixel divider gives 17.
			int rh = _rowHeight + m_rowDivider.Width;
			int horzHeight = 0, partialAreaHeight;
			// Non-row height above and below the rows: horizontal scrollbar if visible, column
			// headers if shown, and the caption if it has text.
			if(m_views.CurrentView.m_horzSB.Visibility)
				horzHeight = m_views.CurrentView.m_horzSB.Height;
			if(this.ColumnHeaders)
				horzHeight += m_views.CurrentView.m_colHeaderHeight;
			int captionHeight = string.IsNullOrEmpty(Caption) ? 0 : CaptionHeight;
			partialAreaHeight = ClientSize.Height - horzHeight - captionHeight;
			// With a 150-pixel client, 17-pixel headers and no caption or scrollbar, (150 - 17) /
			// 17 = 7 whole rows fit; at least one is always kept.
			int fittedItems = partialAreaHeight / rh;// Mapping how many rows that fits within the height
			if(fittedItems < 1) fittedItems = 1;// must fit atleast one item
			int displayRows = -1; // this will be set to display the calculated row nr if any
			int maxRows = getMaxRows();
			// An explicit DisplayRows wins over IntegralHeight; with neither, displayRows stays -1
			// and the height is left as it is.
			if(m_DisplayRows != -1)
				displayRows = m_DisplayRows; // hold DisplayRows given by the user
			else if(m_IntegralHeight)
				displayRows = fittedItems; // align height to display reasonable number of items
			// When every row fits with space left over, the list shrinks to exactly the row count,
			// overriding both choices above: 3 rows with 17-pixel headers need 17 + 3 * 17 = 68
			// pixels, so a 150-pixel client becomes 68.
			int requestedHeight = horzHeight + captionHeight + rh * maxRows;
			if(ClientSize.Height > requestedHeight)
				displayRows = maxRows; 
			if(displayRows != -1)
			{
				// After resizing, the data area and the current view's rectangle are recomputed so
				// scrolling and hit-testing match the new height.
				SetClientSizeCore(ClientSize.Width, captionHeight + horzHeight + rh * displayRows);
				calcDataArea();
				m_views.CurrentView.ClientRect = m_dataRect;
				m_views.OnSizeChanged();
			}
			// Fit to screen
			var screenx = cellRect.X;
			var screeny = cellRect.Bottom;
			Rectangle screenBounds = SystemInformation.VirtualScreen;
			Rectangle dropRect = new Rectangle(cellRect.X, cellRect.Top, this.Width, this.Height);
			// The test rectangle starts at the cell's top; if it runs past the screen bottom the
			// list is placed above the cell, and horizontally it is clamped to the left or right
			// screen edge.
			if(!screenBounds.Contains(dropRect))
			{
				if(dropRect.Bottom > screenBounds.Bottom)
					screeny = dropRect.Top - this.Height;
				if(dropRect.Left < screenBounds.Left)
					screenx = screenBounds.Left;
				if(dropRect.Right > screenBounds.Right)
					screenx = screenBounds.Right - this.Width;
			}

			// The row is captured before locating so RowChange fires only if locating actually
			// moved it, and only after DropDownOpen.
			int currentRow = Row;
			if(locate)
				LocateRecord(val, false, true);
			m_views.OnSizeChanged();
			OnDropDownOpen(new EventArgs());
			if(currentRow != this.Row)
				OnRowChange(new EventArgs());
			return new Point(screenx, screeny);
		}

		/// <summary>
		/// Does nothing until PrepareSize has supplied a consumer.
		/// </summary>
		private void NotifyDropDownChanged()
		{
			if (m_Consumer != null)
				m_Consumer.OnDropDownChanged();
		}

        /// <summary>
        /// Acts only while visible, so a second call raises DropDownClose once at most. The
        /// consumer is notified when the editor was modified outside filter multi-select, or when
        /// it was not modified but Enter was pressed.
        /// </summary>
        internal void HideCombo(bool editorModified = false, bool enterPressed = false)
        {
            if (this.Visible)
            {
                this.Hide();
                OnDropDownClose(new EventArgs());
                if ((editorModified && !_filterMultiSelect) || (!editorModified && enterPressed))
                    NotifyDropDownChanged();
            }
        }

		/// <summary>
		/// Moves to the matching row and selects it; on a miss the current row is set to -1 and the
		/// selection cleared. RowChange is raised only for partial searches that moved the row.
		/// Returns whether a row matched.
		/// </summary>
		internal bool LocateRecord(string Value, bool Partial, bool useDataField)
		{
			var o = Row;
			int RowFound = FindRecord(Value, Partial, useDataField);
			SetCurrentRow(RowFound);
			DropDownView.ClearAndSelectRow(RowFound);

			if (RowFound > -1)
			{
				Row = RowFound;
			}
            if(Partial && o != Row)
                this.OnRowChange(new EventArgs());
			return !(RowFound == -1);
		}
		
		/// <summary>
		/// Scans rows start to end-1; only the row text is upper-cased here, so the caller must
		/// pass val already upper-cased.
		/// </summary>
		private int _search(string val, PropertyDescriptor pd, bool partial, int start, int end)
		{
			for (var j = start; j < end; ++j)
			{
				string val2 = GetData(j, pd).ToString();
				if (partial ? val2.ToUpper().StartsWith(val) : val2.ToUpper() == val)
				{
					return j;
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches the display field starting after the selected row and wraps around: with 5 rows
		/// and row 2 selected, rows 3-4 are tried, then 0-2. Matching is always case-insensitive,
		/// whatever CaseSensitive says.
		/// </summary>
		private int _searchFromCurrentPos(string val, bool partial)
		{
			string searchcolumn = RealListField;
			PropertyDescriptor pd = null;
			if (m_propertyDesc.Count>0)
			{
				PropertyDescriptorCollection pdc;
				pdc = m_propertyDesc[0].PropertyDescriptors;
				pd = _getPD(pdc, searchcolumn);
			}
			if (pd==null) return -1;
			int recPos = -1;
			val = val.ToUpper();
			if(searchcolumn != "" && val != "") 
			{
				// With no selection m_CurrentItem is -1, so the first pass covers every row and
				// the wrap pass is empty.
				var curRow = GetCurrentSelIndex();
				var rc = getMaxRows();
				recPos = _search(val, pd, partial, curRow + 1, rc);
				if (recPos < 0) recPos = _search(val, pd, partial, 0, curRow + 1);
			}
			return recPos;
		}

		/// <summary>
		/// custom function for locating record which supports jumping to the top and between letters
		/// </summary>
		internal bool IncrementalLocateRecord(string val, bool partial)
		{
			int RowFound = _searchFromCurrentPos(val, partial);
			SetCurrentRow(RowFound);
			DropDownView.ClearAndSelectRow(RowFound);
			if(partial)
				this.OnRowChange(new EventArgs());
			return !(RowFound == -1);
		}

		/// <summary>
		/// Handles navigation keys while the list is open. Down with nothing selected picks row 0
		/// without passing the key on; otherwise the view processes the key and its current row is
		/// read back.
		/// </summary>
		internal void ProcessCtlKey(Keys keys)
		{
			var e = new KeyEventArgs(keys);
            int rowFound;

            if (m_CurrentItem < 0 && keys == Keys.Down)
                rowFound = 0;
            else
            {
                m_views.CurrentView.OnKeyDown(e);
                rowFound = m_views.CurrentView.m_currentRow;
            }
            // Evaluated before the new row is selected, so SelChange fires only when a selection
            // begins from none.
            var signalSelectionStart = m_CurrentItem < 0;
			if (m_CurrentItem != rowFound)
            {
				DropDownView.ClearAndSelectRow(rowFound);
                if(signalSelectionStart)
                {
                    var args = new CancelEventArgs();
                    NotifySelChange(args);
                }
                // In filter multi-select the consumer is not told about each move; it hears from
                // the Apply or Clear button.
                if(!FilterMultiSelect)
                    m_Consumer.OnDropDownChanged();
                this.OnRowChange(new EventArgs());
            }
		}

		/// <summary>
		/// Auto-completes editor text: a partial display-field search, then the editor shows the
		/// match and selects from the end of the typed part. Typing "ap" on a match "Apple" yields
		/// text "Apple" with selection starting at 2, so further typing replaces the completion.
		/// </summary>
		internal void ProcessAutoCompletion(C1EmbeddedEditor GridEditor)
		{
			if(!m_AutoComplLock)
			{
				string text = GridEditor.Text;
				if(LocateRecord(text, true, false))
				{
					m_AutoComplLock = true;
					// GetCurrentSelection returns the value column when ValueMember is set and
					// ValueTranslate is off, so the editor then shows that value rather than the
					// display text.
					var s = GetCurrentSelection();
					GridEditor.Text = s;
					GridEditor.SelectionStart = text.Length;
					GridEditor.SelectionLength = s.Length;
					m_AutoComplLock = false;
                    this.OnRowChange(new EventArgs());
                }
			}
		}

		/// <summary>
		/// Override to track roll-overs
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
            // Until the pointer has moved from the first position reported after an opening, no
            // row is highlighted, so a pointer already resting over the list does not move the
            // selection.
            if (m_RowTracking)
            {
                if (!_firstMouseTrack)
                    DropDownView.TrackRow(e.X, e.Y);
                else
                {
                    if (_firstMouseLocation == Point.Empty)
                        _firstMouseLocation = e.Location;
                    if (_firstMouseLocation != e.Location)
                        _firstMouseTrack = false;
                }
            }
		}

	    /// <summary>
		/// Override to implement selections 
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
		    // The row is captured before base handling so a click that changes it can be reported.
		    var row = this.Row;
			base.OnMouseDown(e);

            // A click on a row outside multi-select completes the mouse-up handling at once,
            // reports SelChange and RowChange when the row changed (or when row 0 is clicked while
            // already current), closes the list and notifies the consumer.
            if (DropDownView.PickupRow(e.X, e.Y) && (_multiSelect == false))
		    {
		        base.OnMouseUp(e);
                if (row != this.Row || (row == this.Row && m_CurrentItem == 0))
                {
                    var args = new CancelEventArgs();
                    NotifySelChange(args);
                    this.OnRowChange(new EventArgs());
                }
                HideCombo();
                NotifyDropDownChanged();
            }
		}

		#region Filter button events

		/// <summary>
		/// The DataSource must be a C1FilterVal array here; its first entry is marked selected
		/// before the list closes and the consumer is told.
		/// </summary>
		internal void OnClearBtnClicked()
		{
			C1FilterVal[] fvc = (C1FilterVal[])this.DataSource;
			fvc[0].Selected = true;
			HideCombo();
			NotifyDropDownChanged();
		}

		/// <summary>
		/// Closes the list and lets the consumer read the filter selection.
		/// </summary>
		internal void OnApplyBtnClicked()
		{
			HideCombo();
			NotifyDropDownChanged();
		}

		#endregion

		/// <summary>
		/// Repaints the control when a mouse button is released.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
            base.OnMouseUp(e);
            this.Invalidate();
        }

		#region edit method
		internal event ColEventHandler AfterColUpdate;

		/// <summary>
		/// Raises the <see cref="AfterColUpdate"/> event.
		/// </summary>
		protected override void OnAfterColUpdate(ColEventArgs e)
        {
            base.OnAfterColUpdate(e);
            if (AfterColUpdate != null)
                AfterColUpdate(this, e);
            if (m_Consumer != null)
                m_Consumer.OnValueChanged();
        }

        /// <summary>
        /// Alt key combinations are forwarded to a hosting DropDownForm; OnKeyDown below does the
        /// same after the base handling.
        /// </summary>
        internal void DropKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Alt && (this.Parent is DropDownForm))
            {
                (this.Parent as DropDownForm).DropKeyDown(e);
            }
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Alt && (this.Parent is DropDownForm))
            {
                (this.Parent as DropDownForm).DropKeyDown(e);
            }
        }

		#endregion

		#region data methods

        /// <summary>
        /// Formats a cell for display: a NumberFormat of "FormatText Event" raises FormatText with
        /// the column index, row and raw text and uses the handler's value; any other non-empty
        /// format goes through NumberFormat.DoFormat; no format leaves the plain ToString text.
        /// </summary>
        internal string DisplayFormat(object o, int row, C1DataColumn dc)
		{
			string s = o.ToString();
			string fmt = dc.NumberFormat;

			if(fmt != null && fmt.Length>0)
			{
                if (fmt == "FormatText Event")
                {
                    FormatTextEventArgs fs = new FormatTextEventArgs(m_gridColumns.IndexOf(dc), row, s, dc);
                    OnFormatText(fs);
                    s = fs.Value;
                }
                else
                    s = NumberFormat.DoFormat(o, fmt, dc.m_desc);
            }
            return s;
		}

        /// <summary>
        /// The base value is always fetched with originalRow -1, whatever is passed, then run
        /// through DisplayFormat.
        /// </summary>
        internal override object GetDisplayData(int row, C1DataColumn dc, int originalRow = -1)
        {
            var result = base.GetDisplayData(row, dc, -1);
            return DisplayFormat(result, row, dc);
        }

		/// <summary>
		/// When true, OnMouseDown no longer closes the list on a row click.
		/// </summary>
		internal void SetMultiselect(bool value)
		{
			this._multiSelect = value;
		}
		#endregion


        /// <summary>
        /// Button captions for the filter list, stored for whoever builds the filter buttons.
        /// </summary>
        internal string FilterApplyText
        {
           get
            {
                return _filterApplyText;
            }
            set
            {
                _filterApplyText = value;
            }
        }

        internal string FilterCancelText
        {
            get
            {
                return _filterCancelText;
            }
            set
            {
                _filterCancelText = value;
            }
        }

        internal string FilterClearText
        {
            get
            {
                return _filterClearText;
            }
            set
            {
                _filterClearText = value;
            }
        }

        #region protected methods

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        #endregion

        #region IThemeControl Members

        /// <summary>
        /// A null theme resets every style and restores default colours, dividers and font;
        /// otherwise each value is read from the theme with a fallback when the key is absent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				this.Style.Reset();
				EvenRowStyle.Reset();
				FooterStyle.Reset();
				HeadingStyle.Reset();
				HighLightRowStyle.Reset();
				OddRowStyle.Reset();
				RecordSelectorStyle.Reset();
				RowSelectorStyle.Reset();
				HeadingHotStyle.Reset();
				ColumnSelectorStyle.Reset();

				BackColor = Color.FromArgb(240, 240, 240);
				ForeColor = SystemColors.ControlText;
				BorderColor = SystemColors.WindowFrame;
				RowDivider.Style = LineStyleEnum.Single;
				RowDivider.Color = Color.DarkGray;
				RowSubDividerColor = Color.DarkGray;
				// Without a theme the font follows the parent, or the control's default when there
				// is no parent.
				if (Parent != null)
					Font = Parent.Font;
				else
					ResetFont();

				// Row, heading and caption heights depend on the font, so they are recomputed
				// after it may have changed; the themed path below does the same.
				UpdateRowHeight();
				UpdateHeadingHeight();
				UpdateCaptionHeight();
				return;
			}

			Themes.Shared.C1ThemeProxy proxy = new Themes.Shared.C1ThemeProxy(theme);
			var tempcolor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
            // Windows Forms rejects a transparent BackColor with ArgumentException on controls
            // that do not support it, so the colour is retried with its alpha forced to 255.
            try
            {
                BackColor = tempcolor;
            }
            catch(System.ArgumentException)
            {
                BackColor = Color.FromArgb(255, tempcolor);
            }
			BorderColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BorderColor", BorderColor);
			ForeColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);
			if (proxy.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
				Font = proxy.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
			else if (Parent != null)
				Font = Parent.Font;
			RowDivider.Style = proxy.GetEnum("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Style", LineStyleEnum.Single);
			RowDivider.Color = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Color", Color.DarkGray);
			RowSubDividerColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\SubDividerColor", Color.DarkGray);

			// Each style is filled from its own theme branch, shared with the main grid through
			// C1TrueDBGrid.ApplyStyle.
			C1TrueDBGrid.ApplyStyle(proxy, Style, "C1TrueDBGrid\\Styles\\Normal\\");
			C1TrueDBGrid.ApplyStyle(proxy, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			C1TrueDBGrid.ApplyStyle(proxy, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			C1TrueDBGrid.ApplyStyle(proxy, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			C1TrueDBGrid.ApplyStyle(proxy, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			C1TrueDBGrid.ApplyStyle(proxy, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			C1TrueDBGrid.ApplyStyle(proxy, RecordSelectorStyle, "C1TrueDBGrid\\Styles\\RecordSelector\\");
			C1TrueDBGrid.ApplyStyle(proxy, RowSelectorStyle, "C1TrueDBGrid\\Styles\\RowSelector\\");
			C1TrueDBGrid.ApplyStyle(proxy, ColumnSelectorStyle, "C1TrueDBGrid\\Styles\\ColumnSelector\\");
			C1TrueDBGrid.ApplyStyle(proxy, HeadingHotStyle, "C1TrueDBGrid\\Styles\\HeadingHot\\");

            UpdateRowHeight();
            UpdateHeadingHeight();
            UpdateCaptionHeight();
        }

		#endregion
	}
}
