/*
 * Exposes the grid-wide properties of the partial grid class whose names run from L to W, plus the
 * data-view and grouping settings. Most display properties read their value from the current view
 * (m_views.CurrentView), while their setters push the value into every split in m_splits. Reading
 * one back therefore reports only the current split, even though writing changes all of them. Row
 * pictures go through the Glyphs table keyed by GlyphType, and ShouldSerialize/Reset pairs tell
 * the designer when a value should be persisted. Text-selection properties reach the current
 * view's editor only while editing is active, and layout-changing setters such as DataView,
 * LinesPerRow and GroupByAreaVisible rebuild or resize the views and then repaint.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;

using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using C1.Win.TrueDBGrid.Util.Xml;
using System.Drawing.Drawing2D;
using C1.Win.TrueDBGrid.BaseGrid;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Util.Xml.Serialization;
using C1.Win.Themes.Shared;
using SmartAssembly.Attributes;

namespace C1.Win.TrueDBGrid
{
	public partial class C1TrueDBGrid : C1.Win.TrueDBGrid.BaseGrid.Frame, IC1ThemeControl
	{
		#region PUBLIC DATA MEMBERS

		/// <summary>
		/// Reads the current view's leftmost column through GetLeftCol(false), but the setter
		/// writes the same index into every split, so the splits are scrolled together.
		/// </summary>
		[C1Description("C1TrueDBGrid.LeftCol", "Sets/returns index of leftmost visible column")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LeftCol
		{
			get 
			{
				return m_views.CurrentView.GetLeftCol(false);
			}
			set 
			{
				foreach(Split split in m_splits)
					split.LeftCol = value;
			}
		}

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.MarqueeStyle", "Returns type of marquee used to show current row/cell, or sets it for all splits")]
		[DefaultValue(MarqueeEnum.DottedCellBorder)]
		public MarqueeEnum MarqueeStyle
		{
			get 
			{
				return m_views.CurrentView.m_marquee;
			}
			set 
			{
				// Each split gets the new style first; then, at run time only, the current view
				// re-evaluates whether its cell editor should be shown.
				foreach(Split split in m_splits)
					split.MarqueeStyle = value;
				if (!DesignMode)
					m_views.CurrentView.MaybeShowEditor(false);
			}
		}

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.FilterBarMarqueeStyle", "Returns or sets type of marquee used to show cells in the FilterBar row.")]
		[DefaultValue(MarqueeEnum.DottedCellBorder)]
		public MarqueeEnum FilterBarMarqueeStyle
		{
			get 
			{
				// Reported from the current view only, while the setter below assigns every split.
				return m_views.CurrentView.FilterBarMarquee;
			}
			set 
			{
				foreach(Split split in m_splits)
					split.FilterBarMarqueeStyle = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MatchEntryTimeOut", "Gets/Sets a value indicating the timeout, in milliseconds, for incremental searching in a DropDownList.")]
		[DefaultValue(2000)]
		[Layout()]
		public int MatchEntryTimeOut
		{
			get
			{
				// Stored as given, with no range check, so zero or negative timeouts are kept
				// unchanged.
				return _matchEntryTimeOut;
			}
			set
			{
				_matchEntryTimeOut = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MultiSelect", "Sets/returns the type of selection allowed in the grid")]
		[DefaultValue(MultiSelectEnum.Extended)]
		[Layout()]
		public MultiSelectEnum MultiSelect 
		{
			get { return m_multiSelect; }
			set { m_multiSelect = value; }
		}

		[C1Category("Display"), C1Description("C1TrueDBGrid.PictureCurrentRow", "Sets/returns picture displayed for the current row in the record selector column")]
		[Localizable(true)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureCurrentRow
		{
			// No backing field: the image is held in the Glyphs table under GlyphType.CurrentRow,
			// and the three properties after this one use the same pattern with their own
			// GlyphType keys.
			get { return Glyphs[GlyphType.CurrentRow]; }
			set { Glyphs[GlyphType.CurrentRow] = value; }
		}
		/// <summary>
		/// The designer persists the picture only when Glyphs reports a non-default image for this
		/// slot; Reset writes null into that slot.
		/// </summary>
		protected bool ShouldSerializePictureCurrentRow() { return !Glyphs.IsDefault(GlyphType.CurrentRow); }
		protected void ResetPictureCurrentRow() { Glyphs[GlyphType.CurrentRow] = null; }

		[C1Category("Display"), C1Description("C1TrueDBGrid.PictureModifiedRow", "Sets/returns picture displayed for a modified row in the record selector column")]
		[Localizable(true)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureModifiedRow
		{
			get { return Glyphs[GlyphType.ModifiedRow]; }
			set { Glyphs[GlyphType.ModifiedRow] = value; }
		}
		protected bool ShouldSerializePictureModifiedRow() { return !Glyphs.IsDefault(GlyphType.ModifiedRow); }
		protected void ResetPictureModifiedRow() { Glyphs[GlyphType.ModifiedRow] = null; }

		[C1Category("Display"), C1Description("C1TrueDBGrid.PictureAddnewRow", "Sets/returns picture displayed for the AddNew row in the record selector column")]
		[Localizable(true)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureAddnewRow
		{
			get { return Glyphs[GlyphType.AddNewRow]; }
			set { Glyphs[GlyphType.AddNewRow] = value; }
		}
		protected bool ShouldSerializePictureAddnewRow() { return !Glyphs.IsDefault(GlyphType.AddNewRow); }
		protected void ResetPictureAddnewRow() { Glyphs[GlyphType.AddNewRow] = null; }

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureFilterBar", "Sets/returns picture displayed for the FilterBar row in the record selector column")]
		[Localizable(true)]
		[DefaultValue(null)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureFilterBar
		{
			// This picture and the two after it declare DefaultValue(null) instead of a
			// ShouldSerialize/Reset pair, so the designer persists them whenever the getter
			// returns a non-null image.
			get { return Glyphs[GlyphType.FilterBar]; }
			set { Glyphs[GlyphType.FilterBar] = value; }
		}

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureStandardRow", "Sets/returns picture displayed for a standard row in the record selector column")]
		[Localizable(true)]
		[DefaultValue(null)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureStandardRow
		{
			get { return Glyphs[GlyphType.StandardRow]; }
			set { Glyphs[GlyphType.StandardRow] = value; }
		}

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureHeaderRow", "Sets/returns picture displayed for the header row in the record selector column")]
		[Localizable(true)]
		[DefaultValue(null)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureHeaderRow
		{
			get { return Glyphs[GlyphType.HeaderRow]; }
			set { Glyphs[GlyphType.HeaderRow] = value; }
		}

		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.PictureFooterRow", "Sets/returns picture displayed for the footer row in the record selector column")]
		[Localizable(true)]
		[DefaultValue(null)]
		[Layout()]
		[Editor(typeof(System.Drawing.Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Image PictureFooterRow
		{
			get { return Glyphs[GlyphType.FooterRow]; }
			set { Glyphs[GlyphType.FooterRow] = value; }
		}

		[C1Category("Printing")]
		[C1Description("C1TrueDBGrid.PrintInfo", "Sets/returns information related to printing the grid")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		[Layout()]
		public PrintInfo PrintInfo 
		{
			// Read-only; Content serialization makes the designer write out the members of this
			// object instead of assigning a new instance.
			get { return m_printInfo; }
		}

		[C1Category("Printing")]
		[C1Description("C1TrueDBGrid.PreviewInfo", "Sets/returns information related to print preview window of the grid")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public PrintPreviewWinSettings PreviewInfo 
		{
			get { return m_previewSettings; }
		}

		[Localizable(true)]
		[C1Category("Display")]
		[DefaultValue(true)]
		[C1Description("C1TrueDBGrid.RecordSelectors", "Shows/hides record selection panel at left of grid")]
		public bool RecordSelectors
		{
			// The visibility flag comes from the current view; the setter applies it to each
			// split.
			get { return m_views.CurrentView.m_recordSelectorVisible; }
			set 
			{
				foreach(Split split in m_splits)
					split.RecordSelectors = value;
			}
		}

		[Localizable(true)]
		[Layout()]
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.RecordSelectorWidth", "Sets/returns the record selector width")]
		public int RecordSelectorWidth
		{
			get { return m_recSelWidth; }
			set 
			{
				// A width of 0 stands for the system vertical scroll bar width in the grid's own
				// field, but the splits receive the raw value; for example, with a 17-pixel scroll
				// bar, setting 0 stores 17 here and passes 0 to every split.
				m_recSelWidth = value;
				if (value == 0)
					m_recSelWidth = SystemInformation.VerticalScrollBarWidth;
				foreach (Split split in m_splits)
					split.RecordSelectorWidth = value;
			}
		}
		protected bool ShouldSerializeRecordSelectorWidth()
		{
			// Persisted only when the width differs from the system scroll bar width, so both 0
			// and an explicit width equal to it are left out.
			return (m_recSelWidth != SystemInformation.VerticalScrollBarWidth);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.Row", "Sets/returns position of current row")]
		public int Row
		{
			get 
			{
				return m_views.CurrentView.m_currentRow;
			}
			set 
			{
				// Records the target split index, the requested row and the current column in
				// m_destProps before any event is raised.
				m_destProps.Set(m_splits.IndexOf(m_views.CurrentView), value, m_views.CurrentView.m_currentColumn);
				// The before-change notification is raised only when the current view reports that
				// the row can change; a cancel returns before any split moves, whereas a refused
				// change skips the event but still reaches the loop below.
				if (m_views.CurrentView.CanChangeRowTo(value))
				{
					CancelEventArgs ce = new CancelEventArgs();
					NotifyBeforeRowColChange(ce);
					if (ce.Cancel)
						return;
				}

				// Every split is moved to the same row, each with a false second argument.
				foreach(Split split in m_splits)
					split.SetCurrentRow(value, false);
			}
		}

		[Localizable(true)]
		[Layout()]
		[DefaultValue(false)]
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.ScrollTips", "Enables/disables scroll tips")]
		public bool ScrollTips 
		{
			get { return m_scrollTips; }
			set { m_scrollTips = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelectedRows", "Contains a collection of selected rows")]
		public SelectedRowCollection SelectedRows
		{
			get { return m_selRows; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelectedCols", "Contains a collection of selected C1DataColumns")]
		public SelectedColumnCollection SelectedCols
		{
			get { return m_selCols; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelectionLength", "Sets/returns length of selected text")]
		public int SelectionLength
		{
			get 
			{
				// Returns 0 while no edit is active; the setter throws on negative lengths even
				// then, but otherwise a value set outside editing is dropped.
				if (!m_views.CurrentView.m_editActive)
					return 0;
				return m_views.CurrentView.m_editor.SelectionLength;
			}
			set
			{
				if (value < 0)
					throw new Exception(Strings.InvalidLength);
				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectionLength = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelectionStart", "Sets/returns start of selected text")]
		public int SelectionStart 
		{
			get 
			{
				// No range check on the setter; both directions do nothing useful unless the
				// current view is editing, and the getter then reports 0.
				if (m_views.CurrentView.m_editActive)
					return m_views.CurrentView.m_editor.SelectionStart;
				return 0;
			}
			set
			{
				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectionStart = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelectedText", "Sets/returns selected text")]
		public string SelectedText
		{
			get 
			{
				// Returns the empty string when not editing, and writes are ignored in that state.
				if (m_views.CurrentView.m_editActive)
					return m_views.CurrentView.m_editor.SelectedText;
				return string.Empty;
			}
			set
			{
				if (m_views.CurrentView.m_editActive)
					m_views.CurrentView.m_editor.SelectedText = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.SelRange", "Returns true if a range of cells is selected")]
		public bool SelRange
		{
			get { return m_selRange; }
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.SplitIndex", "Sets/returns index of the current split in the grid")]
		public int SplitIndex
		{
			get 
			{
				// The index is the current view's position in m_splits; the setter looks up
				// m_splits[value], so any bounds check is left to that collection.
				return m_splits.IndexOf(m_views.CurrentView);
			}
			set
			{
				m_views.SetCurrentView(m_splits[value]);
			}
		}

		[Localizable(true)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.SpringMode", "Returns true if columns in the current split size with the split or sets it for all splits")]
		public bool SpringMode
		{
			get {return m_views.CurrentView.m_springMode; }
			set 
			{
				// The flag is written straight into each view's field rather than through a split
				// property; only switching it on at run time recomputes the spring column ratio,
				// and switching it off leaves the ratio untouched.
				foreach (BaseGrid.View view in m_splits)
					view.m_springMode = value;
				if (value && !DesignMode)
					m_views.CalcSpringColumnRatio();
			}
		}

		[Layout()]
		[Localizable(true)]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.TabAcrossSplits", "Allows/disallows user to cross split boundaries using the tab and arrow keys")]
		public bool TabAcrossSplits
		{
			get { return m_tabAcrossSplits; }
			set { m_tabAcrossSplits = value; }
		}

		[Layout()]
		[C1Category("Behavior")]
		[DefaultValue(TabActionEnum.ControlNavigation)]
		[C1Description("C1TrueDBGrid.TabAction", "Defines behavior of the tab key in grid")]
		public TabActionEnum TabAction
		{
			get { return m_tabAction; }
			set { m_tabAction = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TrueDBGrid.VisibleCols", "Returns number of visible columns in the current split")]
		public int VisibleCols
		{
			// Counts displayed columns in the current split only.
			get {return m_views.CurrentView.DisplayedColumnsCount; }
		}

		[Browsable(false)]
		[C1Description("C1TrueDBGrid.VisibleRows", "Returns number of visible displayed rows")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int VisibleRows
		{
			get 
			{
				// Either bound being -1 means no rows are shown and yields 0; otherwise the count
				// is inclusive, so top row 5 and bottom row 14 give 10.
				int bottomRow = m_views.CurrentView.GetBottomRow();
				int topRow = m_views.CurrentView.GetTopRow();
				if ((bottomRow == -1) || (topRow == -1))
					return 0;
				return (bottomRow - topRow) + 1;
			}
		}

		[Localizable(true)]
		[Layout()]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1TrueDBGrid.WrapCellPointer", "Defines behavior of tab and arrow keys at row boundaries")]
		public bool WrapCellPointer
		{
			get { return m_wrapCellPointer; }
			set { m_wrapCellPointer = value; }
		}

		[C1Category("ScrollBars"), C1Description("C1TrueDBGrid.VScrollBar", "Vertical Scroll Bar")]
		public VBar VScrollBar 
		{
			get 
			{
				// Both scroll bar getters return null when there is no current view, instead of
				// throwing.
				return m_views.CurrentView != null? m_views.CurrentView.m_vertSB : null;
			}
		}

		[C1Category("ScrollBars"), C1Description("C1TrueDBGrid.HScrollBar", "Horizontal Scroll Bar")]
		[Browsable(true)]
		public HBar HScrollBar 
		{
			get 
			{
				return m_views.CurrentView != null? m_views.CurrentView.m_horzSB : null;
			}
		}

		#endregion

		#region DATA VIEW also serialize
		
		[C1Category("Display")]
		[C1Description("C1TrueDBGrid.DataView", "Allows different Views of the data")]
		[Browsable(true)]
		[DefaultValue(DataViewEnum.Normal)]
		[Layout()]
		public DataViewEnum DataView
		{
			get 
			{
				return m_dataView; 
			}
			set
			{
				// Nothing happens when the value is unchanged. The grouping check below tests the
				// old mode, since m_dataView has not been reassigned yet, so grouped columns and
				// their sort directions are cleared whenever the grid leaves GroupBy.
				bool initFlag = false;
				if (m_dataView != value)
				{
					m_views.ResetLeftRightColumns();

					// If the new view isn't GroupBy, and it's the current view and there
					//		are grouped columns then remove those columns and redraw grid
					if ( (m_dataView == DataViewEnum.GroupBy) && (_groupedColumns.Count > 0) )
					{
						_groupedColumns.Clear();
						clearColSortDirections();
					}
					if (value == DataViewEnum.Hierarchical)
						m_views.ResetCurrentColumn();
					// Entering MultipleLinesFixed defaults LinesPerRow to 2 when it is 0, except
					// while initializing at run time. That LinesPerRow assignment runs while
					// m_dataView still holds the old mode, so its own InitializeMultiColumns
					// branch is skipped and the column setup is done after the views are
					// recreated.
					if (value == DataViewEnum.MultipleLinesFixed)
					{
						if (!Initializing || DesignMode)
						{
							if (LinesPerRow == 0)
								LinesPerRow = 2;
							initFlag = true;
						}
					}
					// The mode must be stored before _recreateViews so the rebuilt views use it;
					// the loop then casts each split to MultipleLinesFixedView, which relies on
					// that rebuild.
					m_dataView = value;
					_recreateViews();
					if (initFlag)
						foreach(MultipleLinesFixedView view in m_splits)
							view.InitializeMultiColumns();
					this.Invalidate();
				}
			}
		}

		[Layout]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.DirectionAfterEnter", "New cell location when the enter key is pressed")]
		[DefaultValue(DirectionAfterEnterEnum.MoveRight)]
		public DirectionAfterEnterEnum DirectionAfterEnter
		{
			get { return m_enterDirection; }
			set { m_enterDirection = value; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.GroupByCaption", "Sets/returns the text displayed in the group by box when no groupings are defined")]
		[Localizable(true)]
		[Layout()]
		public string GroupByCaption
		{
			get
			{
				return m_groupCaption;
			}
			set
			{
				// Repaints on every assignment, even when the caption is unchanged.
				m_groupCaption = value;
				this.Invalidate();
			}
		}

		[C1Category("Data")]
		[C1Description("C1TrueDBGrid.GroupedColumns", "Contains a collection of C1DataColumn objects that represent the columns being grouped")]
		public GroupedColumnCollection GroupedColumns
		{
			get
			{
				return (_groupedColumns);
			}
		}

		//Internal Use Only
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(int))]
		[TypeSerialization(TypeSerialization.FullName)]
		internal int[] internalGroupIdx
		{
			get
			{
				// Rebuilt on every read from the grouped columns' positions in m_gridColumns, so
				// the array follows the current grouping; the setter only stores the array and
				// does not touch _groupedColumns.
				if (_groupedColumns != null)
				{
					int numCols = _groupedColumns.Count;
					_groupIndexes = new int[numCols];
					for (int i=0; i < numCols; i++)
					{
						C1DataColumn col = _groupedColumns[i];
						_groupIndexes[i] = m_gridColumns.IndexOf(col);
					}
				}

				return _groupIndexes;
			}
			set
			{
				_groupIndexes = value;
			}
		}

		/// <summary>
		/// Controls the visibility of the Grouping area
		/// </summary>
		[C1Description("C1TrueDBGrid.GroupByAreaVisible", "Controls the visibility of the Grouping area")]
		[Localizable(true)]
		[DefaultValue(true)]
		[Layout()]
		[C1Category("Appearance")]
		public bool GroupByAreaVisible
		{
			get
			{
				return m_groupVisible;
			}
			set
			{
				// On a real change, the view area is recomputed first, then the views are told
				// their size changed, and finally the control repaints.
				if (m_groupVisible != value)
				{
					m_groupVisible = value;
					ComputeViewSize();
					m_views.OnSizeChanged();
					this.Invalidate();
				}
			}
		}

		[C1Description("C1TrueDBGrid.GroupByRectangle", "Returns the Rectangle occupied by the Grouping area.")]
		public Rectangle GroupByRectangle
		{
			get
			{
				// Returns the rectangle held in GroupRect, with no recomputation here.
				return (GroupRect);
			}
		}
		#endregion

		#region METHODS ONLY
		/// <summary>
		/// The designer finds this method by its name; it persists the caption only when it differs
		/// from the localized Strings.DragColumnHeaderHere text.
		/// </summary>
		[Obfuscation(Exclude=true), DoNotObfuscate]   // Make sure this is not renamed.		
		private bool ShouldSerializeGroupByCaption()
		{
			return (m_groupCaption != Strings.DragColumnHeaderHere);
		}

		[
		C1Category("Appearance"),
		C1Description("C1TrueDBGrid.DeadAreaBackColor", "Background color of the dead area in the grid"),
		Browsable(false),
		Obsolete("Use the BackColor property"),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Color DeadAreaBackColor
		{
			// Pure alias for BackColor, hidden from the designer and from serialization; the
			// setter assigns only when the color differs.
			get
			{
				return this.BackColor;
			}
			set
			{
				if (this.BackColor != value)
				{
					this.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Number of lines per row used in MultipleLinesFixed data view.
		/// </summary>
		[C1Description("C1TrueDBGrid.LinesPerRow", "Number of lines per row in MultipleLinesFixed dataview")]
		[Localizable(true)]
		[DefaultValue(0)]
		[Layout()]
		[Browsable(true)]
		[C1Category("Appearance")]
		public int LinesPerRow
		{
			get
			{
				return m_linesPerRow;
			}
			set
			{
				// The column setup runs only for a positive count in MultipleLinesFixed mode,
				// casting each split to MultipleLinesFixedView. Any change, including to 0, still
				// notifies the views of a size change and repaints.
				if (m_linesPerRow != value)
				{
					m_linesPerRow = value;
					if ((value > 0) && (DataView == DataViewEnum.MultipleLinesFixed))
						foreach(MultipleLinesFixedView view in m_splits)
							view.InitializeMultiColumns();
					this.m_views.OnSizeChanged();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// This Property controls how the grid maintains row currency when the datasource is sorted.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1TrueDBGrid.MaintainRowCurrency", "Controls how the grid maintains row currency when the datasource is sorted.")]
		[Layout()]
		public bool MaintainRowCurrency
		{
			get
			{
				// Backed by _syncPos._syncPosition; the setter writes only when the value differs.
				return _syncPos._syncPosition;
			}
			set
			{
				if (value != _syncPos._syncPosition)
					_syncPos._syncPosition = value;
			}
		}

		/// <summary>
		/// The border drawn between grid rows.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.RowDivider", "The style of the border drawn between grid rows.")]
		[Browsable(true)]
		[Layout()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridLines RowDivider
		{
			get
			{
				// Read-only; the designer serializes the divider's contents.
				return(m_rowDivider);
			}
		}

		protected virtual bool ShouldSerializeRowDivider()
		{
			// Dark gray with a Single style counts as the default divider; a change to either the
			// color or the style makes the designer persist it.
			return ((m_rowDivider.Color != Color.DarkGray) ||
				(m_rowDivider.Style != LineStyleEnum.Single)); 
		}

		/// <summary>
		/// Controls the color of subrow dividers in MultipleLines grid.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1TrueDBGrid.RowSubDividerColor", "Color of the subrow divider in a multi-line grid")]
		[Browsable(true)]
		[Layout()]
		[Localizable(true)]
		public Color RowSubDividerColor
		{
			get
			{
				return (m_rowSubDivider.Color);
			}
			set
			{
				// Repaints only when the color actually changes.
				if (m_rowSubDivider.Color != value)
				{
					m_rowSubDivider.Color = value;
					this.Invalidate();
				}
			}
		}

		protected virtual bool ShouldSerializeRowSubDividerColor()
		{
			// Dark gray is treated as the default sub-divider color, so only other colors are
			// persisted.
			return (m_rowSubDivider.Color != Color.DarkGray);
		}

		/// <summary>
		/// This property is used to set the child grid when using master/detail.
		/// </summary>
		[C1Description("C1TrueDBGrid.ChildGrid", "Sets the child grid control when using master/detail")]
		[DefaultValue(null)]
		public C1TrueDBGrid ChildGrid
		{
			get
			{
				return m_childGrid;
			}
			set
			{
				// Assigning null only clears the reference. A non-null grid is hidden at run time
				// (left visible in design mode) and hooked to OnChildLostFocus through its Leave
				// event; it then has TabStop turned off after this grid repaints.
				m_childGrid = value;
				if (value != null)
				{
					if (!DesignMode)
						value.Visible = false;

					m_childGrid.Leave += new EventHandler(OnChildLostFocus);

					this.Invalidate();
					m_childGrid.TabStop = false;
				}
			}
		}

		/// <summary>
		/// Controls the row selector style used by the grid.
		/// </summary>
		[C1Category("Styles")]
		[C1Description("C1TrueDBGrid.RowSelectorStyle", "Controls the row selector style for the grid")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.TrueDBGrid.Style RowSelectorStyle
		{
			get
			{
				// Plain field access with no repaint; the style is hidden from designer
				// serialization.
				return m_styleRowSelector;
			}
			set 
			{
				m_styleRowSelector = value;
			}
		}
		#endregion
	}
}
