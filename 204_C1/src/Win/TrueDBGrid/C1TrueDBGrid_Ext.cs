/*
 * Exposes the grid's named Style objects, layout flags and public grid operations on top of the
 * shared view, split and currency-manager state. The style properties only store references, while
 * the layout flags also push their new value into m_views or into each split and repaint when
 * needed. Row adding, binding suspension, hit testing and row navigation forward to base-class,
 * view or CurrencyManager members. Hit testing goes through SplitContaining, which picks the first
 * split whose client rectangle holds the point and then asks that split for a row, column or
 * element. Saving and loading a layout run the XML Serializer between flags that mark the
 * operation. Loading then reattaches the schema, reapplies saved sorting and regroups, in that
 * order.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Util.Xml.Serialization;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// The C1TrueDBGrid control is the primary class of the product; it handles user interaction with grid-form
    /// data retrieved from a DataSource. This class also contains all grid methods and properties that are unique to
    /// C1TrueDBGrid for Windows.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.UserControl"/>
    public partial class C1TrueDBGrid : C1.Win.TrueDBGrid.BaseGrid.Frame, C1.Win.Themes.Shared.IC1ThemeControl
    {
        /// <summary>
        /// Controls style of the column selector button/cell
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.ColumnSelectorStyle", "Controls the column selector style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style ColumnSelectorStyle
        {
            get
            {
                return m_styleColumnSelector;
            }
            // The setter stores the new Style reference as given; nothing is repainted or passed
            // on to the views here, unlike AlternatingRows below.
            set
            {
                m_styleColumnSelector = value;
            }
        }

        /// <summary>
        /// Controls style of the caption area
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.CaptionStyle", "Controls the caption style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style CaptionStyle
        {
            get
            {
                return m_styleCaption;
            }
            set
            {
                m_styleCaption = value;
            }
        }

        /// <summary>
        /// Controls style of the cell editor
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.EditorStyle", "Controls the editor style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style EditorStyle
        {
            get
            {
                return m_styleEditor;
            }
            set
            {
                m_styleEditor = value;
            }
        }

        /// <summary>
        /// Controls style for even rows in grid
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.EvenRowStyle", "Controls the row style for even numbered rows")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style EvenRowStyle
        {
            get
            {
                return m_styleEvenRow;
            }
            set
            {
                m_styleEvenRow = value;
            }
        }
        /// <summary>
        /// Gets or sets style of the filter bar displayed below headings
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.FilterBarStyle", "Controls the style of the columns in the filter bar")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style FilterBarStyle
        {
            get
            {
                return m_styleFilterBar;
            }
            set
            {
                m_styleFilterBar = value;
            }
        }
        /// <summary>
        /// Controls style of the filter bar cells while the filter watermark is shown
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.FilterWatermarkStyle", "Controls the style of the columns in the filter bar when the FilterWatermark is rendered.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style FilterWatermarkStyle
        {
            get
            {
                return m_styleFilterWatermark;
            }
            set
            {
                m_styleFilterWatermark = value;
            }
        }
        /// <summary>
        ///  Controls style of the Footer
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.FooterStyle", "Controls the footer style for all columns in the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style FooterStyle
        {
            get
            {
                return m_styleFooter;
            }
            set
            {
                m_styleFooter = value;
            }
        }
        /// <summary>
        /// Controls style of the group area
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.GroupStyle", "Controls the style for the grouping area of the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style GroupStyle
        {
            get
            {
                return m_styleGroup;
            }
            set
            {
                m_styleGroup = value;
            }
        }
        /// <summary>
        /// Controls style of the column headings
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.HeadingStyle", "Controls the heading style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HeadingStyle
        {
            get
            {
                return m_styleHeading;
            }
            set
            {
                m_styleHeading = value;
            }
        }
        /// <summary>
        /// Identifies the Style of Hot Headings
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.HeadingHotStyle", "Controls the appearance of the grids hot column headers.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HeadingHotStyle
        {
            get
            {
                return m_styleHeadingHot;
            }
            set
            {
                m_styleHeadingHot = value;
            }
        }
        /// <summary>
        /// Controls style applied to a row when MarqueeStyle is set to either of the Highlight options
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.HighLightRowStyle", "Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HighLightRowStyle
        {
            get
            {
                return m_styleHighLightRow;
            }
            set
            {
                m_styleHighLightRow = value;
            }
        }
        /// <summary>
        /// Controls style of headings when the grid is inactive
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.InactiveStyle", "Controls the inactive heading style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style InactiveStyle
        {
            get
            {
                return m_styleInactive;
            }
            set
            {
                m_styleInactive = value;
            }
        }
        /// <summary>
        /// Controls the style for odd rows
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.OddRowStyle", "Controls the row style for odd numbered rows")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style OddRowStyle
        {
            get
            {
                return m_styleOddRow;
            }
            set
            {
                m_styleOddRow = value;
            }
        }
        /// <summary>
        /// Controls the style of the Record Selectors
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.RecordSelectorStyle", "Controls the record selector style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style RecordSelectorStyle
        {
            get
            {
                return m_styleRecordSelector;
            }
            set
            {
                m_styleRecordSelector = value;
            }
        }
        /// <summary>
        /// Contains the style of the cell contents when the row is selected
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.SelectedStyle", "Controls the selected row style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style SelectedStyle
        {
            get
            {
                return m_styleSelected;
            }
            set
            {
                m_styleSelected = value;
            }
        }
        /// <summary>
        /// Controls the style for the grid cells
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.Style object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.Style", "Controls the normal style for the grid")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Style
        {
            get
            {
                return m_styleNormal;
            }
            // m_styleNormal is also the object that AddCellStyle, AddRegexCellStyle and the Clear
            // methods record their conditions on, so replacing it here changes where later
            // conditions are kept.
            set
            {
                m_styleNormal = value;
            }
        }
        /// <summary>
        /// Contains a collection of C1.Win.TrueDBGrid.Styles 
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.GridStyleCollection object.</value>
        [C1Category("Styles")]
        [C1Description("C1TrueDBGrid.Styles", "Contains a collection of grid style objects")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridStyleCollection Styles => m_namedStyles;

        /// <summary>
        /// Controls whether the EvenRow/OddRow styles are applied
        /// </summary>
        /// <value>Specifies whether alternating rows are enabled.</value>
        [Layout]
        [C1Category("Appearance")]
        [C1Description("C1TrueDBGrid.AlternatingRows", "Controls whether the EvenRow/OddRow styles are applied for the grid")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool AlternatingRows
        {
            get
            {
                return m_alternatingRows;
            }
            set
            {
                // The flag is stored first, then sent to the views through m_views, and the
                // control is repainted so the even/odd row styles show at once.
                m_alternatingRows = value;
                m_views.SetAlternatingRow(value);
                Invalidate();
            }
        }

        /// <summary>
        /// Indicates the row sizing capabilities
        /// </summary>
        /// <value>A member of the RowSizingEnum enumeration.</value>
        [Layout]
        [C1Category("Behavior")]
        [C1Description("C1TrueDBGrid.AllowRowSizing", "Controls interactive row resizing")]
        [DefaultValue(RowSizingEnum.AllRows)]
        public RowSizingEnum AllowRowSizing
        {
            get
            {
                // Reading returns only the current view's value. If splits were given different
                // values one at a time, the getter shows the value of whichever split is current.
                return m_views.CurrentView.m_allowRowSizing;
            }
            set
            {
                // Writing goes through each split's own AllowRowSizing setter, so a single
                // assignment makes every split the same.
                foreach (Split split in m_splits)
                {
                    split.AllowRowSizing = value;
                }
            }
        }
        /// <summary>
        /// Specifies whether the user can split this control vertically
        /// </summary>
        /// <value>Specifies whether horizontal splits can be created.</value>
        [Layout]
        [C1Category("Display")]
        [C1Description("C1TrueDBGrid.AllowHorizontalSplit", "Controls interactive creation of Horizontal Splits")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool AllowHorizontalSplit
        {
            get
            {
                return m_allowHorzSplit;
            }
            set
            {
                // The value is kept both on the grid and on m_views; the getter reads only the
                // grid field.
                m_allowHorzSplit = value;
                m_views.AllowHorzSplit = value;
            }
        }

        /// <summary>
        /// Specifies whether the user can split this grid horizontally
        /// </summary>
        /// <value>Specifies whether vertical splits can be created.</value>
        [Layout]
        [C1Category("Display")]
        [C1Description("C1TrueDBGrid.AllowVerticalSplit", "Controls interactive creation of Vertical Splits")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool AllowVerticalSplit
        {
            get
            {
                return m_allowVertSplit;
            }
            set
            {
                // Same pattern as AllowHorizontalSplit: the grid field backs the getter and
                // m_views receives the value it acts on.
                m_allowVertSplit = value;
                m_views.AllowVertSplit = value;
            }
        }

        /// <summary>
        /// Contains a collection of C1.Win.TrueDBGrid.Splits
        /// </summary>
        /// <value>A C1.Win.TrueDBGrid.SplitCollection object.</value>
        [C1Description("C1TrueDBGrid.Splits", "Contains a collection of grid split objects")]
        [C1Category("Display")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SplitCollection Splits => m_splits;

        /// <summary>
        /// Controls the width of the column display within the Form or Inverted data view
        /// </summary>
        /// <value>An integer value representing the width of each column.</value>
        [DefaultValue(0)]
        [Layout, C1Category("Appearance")]
        [C1Description("C1TrueDBGrid.ViewColumnWidth", "Width of the Column in Form or Inverted DataView")]
        [Localizable(true)]
        public int ViewColumnWidth
        {
            get
            {
                return m_viewColumnWidth;
            }
            set
            {
                m_viewColumnWidth = value;
                // The layout is only rebuilt in the Form and Inverted data views; in any other
                // view the value is just stored.
                if (m_dataView == DataViewEnum.Form || m_dataView == DataViewEnum.Inverted)
                {
                    // The row width is reset before the view sizes are recomputed and the control
                    // repainted; ViewCaptionWidth skips this reset and only recomputes sizes.
                    m_views.resetRowWidth();
                    m_views.OnSizeChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Controls the width of the column captions within the Form or Inverted data view
        /// </summary>
        /// <value>An integer value representing the width of each column caption.</value>
        [DefaultValue(0)]
        [Layout, C1Category("Appearance")]
        [C1Description("C1TrueDBGrid.ViewCaptionWidth", "Width of the Column caption in Form or Inverted DataView")]
        [Localizable(true)]
        public int ViewCaptionWidth
        {
            get
            {
                return m_viewCaptionWidth;
            }
            set
            {
                m_viewCaptionWidth = value;
                // Like ViewColumnWidth, this only triggers a size pass and repaint when the data
                // view is Form or Inverted.
                if (m_dataView == DataViewEnum.Form || m_dataView == DataViewEnum.Inverted)
                {
                    m_views.OnSizeChanged();
                    Invalidate();
                }
            }
        }

        #region ** methods

        /// <summary>
        /// Guard shared by the AddRow and AddRows overrides. It throws InvalidOperationException
        /// when the grid is in GroupBy view with at least one grouped column, and otherwise does
        /// nothing.
        /// </summary>
        private void checkGrouping()
        {
            if (m_dataView == DataViewEnum.GroupBy && _groupedColumns.Count > 0)
            {
                throw new InvalidOperationException(Strings.NotAllowedAddRowsWhenColumnsGrouped);
            }
        }

        /// <summary>
        /// Caches one or more rows of data. Note, this method is valid only when the grid is not bound.</summary>
        /// <param name="data">Comma delimited data to be cached</param>
        public override int AddRow(string data)
        {
            // The guard runs before the base call, so when it throws no row has been cached.
            checkGrouping();
            return base.AddRow(data);
        }

        /// <summary>
        /// Adds a row to the grid using the specified delimiter to separate each column value
        /// </summary>
        /// <param name="data">Comma delimited data to be cached</param>
        /// <param name="separator">The char used to separate each column value</param>
        /// <returns>The new row count</returns>
        public override int AddRow(string data, char separator)
        {
            checkGrouping();
            return base.AddRow(data, separator);
        }
        
        /// <summary>
        /// Adds the specified number of rows to the grid
        /// </summary>
        /// <param name="count">The number of rows to add</param>
        /// <returns>The new row count</returns>
        public override int AddRows(int count)
        {
            // Same guard as AddRow; for example AddRows(3) in GroupBy view with one grouped column
            // throws before any of the three rows are added.
            checkGrouping();
            return base.AddRows(count);
        }

        [C1Description("C1TrueDBGrid.SuspendBinding", "Temporary suspension of data binding notifications from the datasource")]
        public void SuspendBinding()
        {
            // Does nothing when no currency manager is attached. Otherwise m_ignoreNotifications
            // is raised before the manager is suspended, and ResumeBinding lowers it again.
            if (m_currencyManager != null)
            {
                m_ignoreNotifications = true;
                m_currencyManager.SuspendBinding();
            }
        }

        [C1Description("C1TrueDBGrid.ResumeBinding", "Resumes data binding notification from the datasource")]
        public void ResumeBinding()
        {
            // Any exception from resuming, clearing the cache or resetting is swallowed; the
            // finally block always lowers m_ignoreNotifications, even when no currency manager
            // exists.
            try
            {
                if (m_currencyManager != null)
                {
                    m_currencyManager.ResumeBinding();
                    // After binding resumes, the cached binding list is dropped and the grid is
                    // reset so it reads the source again rather than its cache.
                    ClearBindingListCache();
                    Reset(true);
                }
            }
            catch
            {
            }
            finally
            {
                m_ignoreNotifications = false;
            }
        }

        [C1Description("C1TrueDBGrid.AddCellStyle", "Adds a cell condition to the grid")]
        public void AddCellStyle(CellStyleFlag condition, Style style)
        {
            // The condition is recorded on the normal style (the Style property), and the grid is
            // repainted so cells matching it pick up the given style.
            m_styleNormal.addStatusCondition(condition, style);
            Invalidate();
        }
        [C1Description("C1TrueDBGrid.AddRegexCellStyle", "Adds a regular expression cell condition to the grid")]
        public void AddRegexCellStyle(CellStyleFlag condition, Style style, string regex)
        {
            // The regex is passed before the style, so the argument order differs from this
            // method's own parameters.
            m_styleNormal.addRegexCondition(condition, regex, style);
            Invalidate();
        }
        [C1Description("C1TrueDBGrid.RowBookmark", "Returns the row index of the DataSource for a display row")]
        public int RowBookmark(int row)
        {
            // In GroupBy view display rows include group rows, so the display index has to be
            // mapped to a data row through the current view's rows.
            if (DataView == DataViewEnum.GroupBy)
            {
                try
                {
                    // A group row has no data-source row and yields -1; a data row yields its
                    // ordinal. For example, if display row 0 is a group header and row 1 is the
                    // first record, RowBookmark(0) is -1 and RowBookmark(1) is that record's
                    // ordinal.
                    C1.Win.TrueDBGrid.BaseGrid.ViewRow r = m_views.CurrentView.m_rows[row];
                    if (r is GroupRow) { return -1; }
                    else { return r.ordinal; }
                }
                catch
                {
                    // Any exception during the lookup, such as an index outside m_rows, is turned
                    // into -1 instead of reaching the caller.
                    return -1;
                }
            }
            else
            {
                // Outside GroupBy the display row index is returned unchanged.
                return row;
            }
        }
        [C1Description("C1TrueDBGrid.ClearCellStyle", "Removes a cell condition from the grid")]
        public void ClearCellStyle(CellStyleFlag condition)
        {
            m_styleNormal.clearStatusCondition(condition);
            Invalidate();
        }
        [C1Description("C1TrueDBGrid.ClearRegexCellStyle", "Removes a regular expression cell condition from the grid")]
        public void ClearRegexCellStyle(CellStyleFlag condition)
        {
            // This overload forwards an empty pattern to clearRegexCondition; the two-argument
            // overload passes the caller's pattern.
            m_styleNormal.clearRegexCondition(condition, "");
            Invalidate();
        }
        [C1Description("C1TrueDBGrid.ClearRegexCellStyle", "Removes a regular expression cell condition from the grid")]
        public void ClearRegexCellStyle(CellStyleFlag condition, string regex)
        {
            m_styleNormal.clearRegexCondition(condition, regex);
            Invalidate();
        }
        [C1Description("C1TrueDBGrid.ClearFields", "Clears the current column/field layout")]
        public void ClearFields()
        {
            clearFields();
        }
        [C1Description("C1TrueDBGrid.ColContaining", "Identifies the index of the DisplayColumn under an X coordinate")]
        public int ColContaining(int x)
        {
            // y starts at the top of the control and is pushed past the group-by area and the
            // caption, so the probe point lies on the first line of the data area at position x.
            int y = 0;
            if (GroupByAreaVisible)
            {
                y += GroupByRectangle.Height;
            }

            if (!string.IsNullOrEmpty(Caption))
            {
                y += CaptionHeight;
            }
            Point p;
            // Form and Inverted views lay columns out along the other axis, so x and y are
            // swapped. For example, with a 20-pixel caption, no group area and x = 150, the point
            // is (150, 20) in a normal view and (20, 150) in Inverted.
            if (m_dataView == DataViewEnum.Inverted || m_dataView == DataViewEnum.Form)
                p = new Point(y, x);
            else
                p = new Point(x, y);
            int col = -1;
            // A point outside every split returns -1. Otherwise ColumnAt's boolean result is not
            // checked, and whatever it writes to col is returned.
            int split = SplitContaining(p.X,p.Y);
            if (split >= 0)
            {
                m_splits[split].ColumnAt(p, out col);
                return col;
            }
            return col;

        }
        [C1Description("C1TrueDBGrid.ColContaining2", "Identifies the index of the DisplayColumn under a point")]
        public int ColContaining(Point p)
        {
            // Unlike the integer overload, the point is used exactly as given: no caption or
            // group-area offset and no axis swap for Form or Inverted views.
            int col = -1;
            int split = SplitContaining(p.X, p.Y);
            if (split >= 0)
            {
                m_splits[split].ColumnAt(p, out col);
                return col;
            }
            return col;
        }
        [C1Description("C1TrueDBGrid.RowContaining", "Identifies the ordinal position of the visible row under a Y coordinate")]
        public int RowContaining(int y)
        {
            int row = -1;
            Point p;
            // As in ColContaining, Form and Inverted views swap axes, so the y coordinate becomes
            // the X of the probe point.
            if (m_dataView == DataViewEnum.Inverted || m_dataView == DataViewEnum.Form)
                p = new Point(y, 0);
            else
                p = new Point(0, y);

            // Splits are tried in collection order and the first one whose RowAt reports a hit
            // wins. If none does, the value written by the last RowAt call is returned; with no
            // splits, row stays -1.
            foreach (C1.Win.TrueDBGrid.BaseGrid.View v in m_splits)
            {
                if (v.RowAt(p, out row))
                    break;
            }
            return row;
        }
        [C1Description("C1TrueDBGrid.RowTop", "Returns the Y position of a row's top border")]
        public int RowTop(int row)
        {
            // Uses only the current view, so with several splits the result is measured in that
            // split's coordinates.
            return m_views.CurrentView.GetRowTop(row);
        }
        [C1Description("C1TrueDBGrid.ScrollGrid", "Scrolls the grid data area by the specified number of rows and columns")]
        public void ScrollGrid(int cols, int rows)
        {
            scrollControl(cols, rows);
        }
        /// <summary>
        /// Sets the current element and cell selection.
        /// </summary>
        public void Select(int row, int col, int rowCount, int colCount, bool show)
        {
            // Both row and column selections are cleared before the new cell block is selected, so
            // the block replaces any earlier selection.
            this.SelectedCols.Clear();
            this.SelectedRows.Clear();
            // The active cell is first moved to (0,0) and then to the target. The current view
            // then selects rowCount by colCount cells starting at (row, col).
            this.SetActiveCell(0, 0);
            this.SetActiveCell(row, col);
            m_views.CurrentView.CellSelection(row, col, rowCount, colCount);

            // ScrollGrid takes a column count and then a row count, so the target's column and row
            // indices are passed as the scroll amounts.
            if (show)
                this.ScrollGrid(col, row);
        }

        [C1Description("C1TrueDBGrid.HoldFields", "Holds the current column/field layout")]
        [Obsolete("Please use SetDataBinding() or Rebind(bool) instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void HoldFields()
        {
            // Only sets the flag; nothing is rebound here.
            m_holdFields = true;
        }
        [C1Description("C1TrueDBGrid.PointAt", "Returns the type of grid element under the specified Point")]
        public PointAtEnum PointAt(Point p)
        {
            return PointAt(p.X, p.Y);
        }
        [C1Description("C1TrueDBGrid.PointAt2", "Returns the type of grid element under the specified (X,Y) coordinate")]
        public PointAtEnum PointAt(int x, int y)
        {
            // Checks run in a fixed order: first the caption strip along the top of the client
            // area, then the splits, then the group-by area.
            if (ClientRectangle.Contains(x, y))
            {
                if (_caption.Length > 0)
                {
                    // The caption strip is the client rectangle cut to _captionHeight, and it is
                    // tested only when the caption text is not empty.
                    Rectangle r = ClientRectangle;
                    r.Height = _captionHeight;
                    if (r.Contains(x, y))
                    {
                        return PointAtEnum.AtCaption;
                    }
                }

                int split = SplitContaining(x, y);
                if (split >= 0)
                {
                    // Inside a split, the split itself decides which element lies under the point.
                    return m_splits[split].PointAt(x, y);
                }
                Point p = new Point(x, y);
                if (ptInGroup(p))
                {

                    // In the group area, a grouped column's header under the point gives
                    // AtGroupHeader, and any other spot in that area gives AtGroupArea.
                    if (_pointInGroupColHeader(p) > -1)
                    {
                        return PointAtEnum.AtGroupHeader;
                    }
                    else
                    {
                        return PointAtEnum.AtGroupArea;
                    }

                }
            }
            // Reached for points outside the client area and for points inside it that matched
            // nothing above. A resize drag in progress or a point on a sizing edge reports the
            // split size box.
            if (m_resizeType == ResizeType.Horizontal || m_resizeType == ResizeType.Vertical || _canHSize(x, y) || _canVSize(x, y))
                return PointAtEnum.AtSplitSizeBox;
            return PointAtEnum.NotInGrid;
        }
        [C1Description("C1TrueDBGrid.Rebind", "Reinitializes grid with data from its data source")]
        public void Rebind(bool holdFields)
        {
            // RowColChangeRaised is cleared after rebinding, whether or not fields were held.
            rebindData(holdFields);
            RowColChangeRaised = false;
        }
        [Obsolete("Use Rebind(boolean holdFields)"), C1Description("C1TrueDBGrid.Rebind", "Reinitializes grid with data from its data source")]
        public void Rebind()
        {
            rebindData();
            RowColChangeRaised = false;
        }
        [C1Description("C1TrueDBGrid.SplitContaining", "Identifies the index of the grid split under an (X,Y) coordinate")]
        public int SplitContaining(int x, int y)
        {
            // Linear scan in collection order; the first split whose ClientRect contains the point
            // is returned, and -1 means no split does.
            for (int split = 0; split < m_splits.Count; split++)
            {
                if (m_splits[split].ClientRect.Contains(x, y))
                {
                    return split;
                }
            }
            return -1;
        }
        [C1Description("C1TrueDBGrid.UpdateData", "Updates any changes on the current row to the data source")]
        public virtual void UpdateData()
        {
            // m_throwException stays raised only while the current row is written back; the
            // finally block lowers it even when updateCurrentRow throws.
            m_throwException = true;
            try
            {
                updateCurrentRow(true);
            }
            finally
            {
                m_throwException = false;
            }
        }
        [C1Description("C1TrueDBGrid.MoveRelative", "Moves to the row specified by the given row and offset")]
        public virtual void MoveRelative(int offset)
        {
            // The offset is added to the currency manager's position, so a bound data source is
            // required. For example, position 5 with offset -2 moves to row 3.
            int intRow = m_currencyManager.Position + offset;
            SetCurrentRow(intRow);
        }
        [C1Description("C1TrueDBGrid.MoveRelative", "Moves to the row specified by the given row and offset")]
        public virtual void MoveRelative(int offset, int row)
        {
            // Here the base row is supplied by the caller instead of the currency position: row 10
            // with offset 3 moves to row 13.
            int intRow = row + offset;
            SetCurrentRow(intRow);
        }
        [C1Description("C1TrueDBGrid.MoveLast", "Moves to the last row of the data source")]
        public virtual void MoveLast()
        {
            // Like MoveFirst, MoveNext and MovePrevious, this does nothing when no currency
            // manager is attached. It sets the position directly instead of going through
            // SetCurrentRow.
            if (m_currencyManager != null)
                m_currencyManager.Position = m_currencyManager.Count - 1;
        }
        [C1Description("C1TrueDBGrid.MoveFirst", "Moves to the first row of the data source")]
        public virtual void MoveFirst()
        {
            if (m_currencyManager != null)
                m_currencyManager.Position = 0;
        }
        [C1Description("C1TrueDBGrid.MoveNext", "Moves to the next row of the data source")]
        public virtual void MoveNext()
        {
            if (m_currencyManager != null)
                m_currencyManager.Position = m_currencyManager.Position + 1;
        }
        [C1Description("C1TrueDBGrid.MovePrevious", "Moves to the previous row of the data source")]
        public virtual void MovePrevious()
        {
            if (m_currencyManager != null)
                m_currencyManager.Position = m_currencyManager.Position - 1;
        }
        [C1Description("C1TrueDBGrid.Delete", "Deletes the current row and moves to the next row of the data source")]
        public virtual void Delete()
        {
            // The row at the currency manager's current position is removed while m_throwException
            // is raised.
            m_throwException = true;
            if (m_currencyManager != null)
                m_currencyManager.RemoveAt(m_currencyManager.Position);
            m_throwException = false;
        }
        [C1Description("C1TrueDBGrid.LoadLayout", "Loads a saved layout from the given file")]
        public void LoadLayout(string filename)
        {
            // An empty name is rejected with InvalidFileName before any file is opened.
            if (filename.Length <= 0)
                throw new Exception(Strings.InvalidFileName);
            // FileMode.Open requires the file to already exist. The stream overload does all the
            // work, and the file is closed afterwards.
            FileStream f = new FileStream(filename, FileMode.Open);
            LoadLayout(f);
            f.Close();
        }

        [C1Description("C1TrueDBGrid.LoadLayout2", "Loads a saved layout from the given stream")]
        public void LoadLayout(System.IO.Stream stream)
        {

            // The loading flag is raised and the images and header/footer flags are reset before
            // deserializing. Footers end up off and headers on unless the layout sets them.
            m_loadingLayout = true;
            this._shouldAttach = false;
            m_propImages.Clear();
            m_columnFooters = false;
            m_columnHeaders = true;
            Serializer ser = new Serializer();

            XmlTextReader tr = new XmlTextReader(stream);
            // DTD processing is prohibited on the reader, and whitespace nodes are skipped so the
            // serializer sees only elements and text.
            tr.DtdProcessing = DtdProcessing.Prohibit;

            // ignore whitespaces
            tr.WhitespaceHandling = WhitespaceHandling.None;
            // Moves the reader past the XML declaration and any leading nodes to the root element
            // before deserializing.
            tr.MoveToContent();

            // The layout is read into this existing grid instance, so properties it does not
            // mention keep their current values.
            ser.Deserialize(tr, this, typeof(C1TrueDBGrid), null);

            // The loading flag is lowered before Attach runs. Attach runs while _shouldAttach is
            // still false, and the flag is raised only afterwards.
            m_loadingLayout = false;

            Attach();
            this._shouldAttach = true;

            // remember the sort settings read from the layout before the schema is reattached
            var sortedCols = Columns.Cast<C1DataColumn>().Where(x => x.SortDirection != SortDirEnum.None).Select(x => new { x.DataField, x.SortDirection }).ToList();
            AttachSchema(0, null, null);
            // Saved sorts are matched to the rebuilt columns by DataField. For example, a layout
            // with "Price" descending leaves the column bound to "Price" descending and sorted. If
            // several saved entries share a field, the first one is used.
            for (int i = 0; i < Columns.Count; i++)
            {
                var match = sortedCols.FirstOrDefault(x => x.DataField == Columns[i].DataField);
                if (match != null)
                {
                    Columns[i].SortDirection = match.SortDirection;
                    this.SortData(Columns[i]);
                }
            }

            // After sorting, grid columns are attached, the grid is reset and the data rectangle
            // read from the layout becomes m_oldDataRect before the view size is recomputed.
            this.AttachGridCols();
            Reset();
            m_oldDataRect = m_serializedRect;
            ComputeViewSize();
            // Grouping is rebuilt last, and only when the loaded layout is in GroupBy view with at
            // least one grouped column.
            if (m_dataView == DataViewEnum.GroupBy && this._groupedColumns.Count > 0)
            {
                regroup();
            }
        }
        [C1Description("C1TrueDBGrid.SaveLayout", "Saves the grids layout to the given file")]
        public void SaveLayout(string filename)
        {
            // This overload leaves out properties whose values equal their defaults.
            SaveLayout(filename, false);
        }
        [C1Description("C1TrueDBGrid.SaveLayout2", "Saves the grids layout to the given stream")]
        public void SaveLayout(System.IO.Stream stream)
        {
            SaveLayout(stream, false);
        }
        [C1Description("C1TrueDBGrid.SaveLayout", "Saves the grids layout to the given file")]
        public void SaveLayout(string filename, bool withDefaultValues)
        {
            if (filename.Length <= 0)
                throw new Exception(Strings.InvalidFileName);
            // FileMode.Create replaces an existing file of the same name. The file is closed after
            // the stream overload returns.
            FileStream f = new FileStream(filename, FileMode.Create);
            SaveLayout(f, withDefaultValues);
            f.Close();
        }
        /// <summary>
        /// Saves the grid's layout to the specified file.
        /// </summary>
        /// <param name="stream">The <see cref="System.IO.Stream"/> to write the layout to.</param>
        /// <param name="withDefaultValues">Include properties with default values in the serialization.</param>
        [C1Description("C1TrueDBGrid.SaveLayout2", "Saves the grids layout to the given stream")]
        public void SaveLayout(System.IO.Stream stream, bool withDefaultValues)
        {
            // m_savingLayout is raised for the whole serialization and lowered at the end.
            m_savingLayout = true;

            // serialize complete grid state
            Serializer ser = new Serializer();
            ser.Formatting = Formatting.Indented;
            ser.SerializeDefaultValues = withDefaultValues;
            XmlTextWriter textWriter = null;
            // Images are saved before serializing so they are in place when the grid is written
            // out.
            saveImages();
            // LayoutAttribute is passed as the attribute filter. That is the attribute on
            // AlternatingRows, the split flags and the view widths above.
            ser.Serialize(stream, this, null, null, out textWriter, new System.Attribute[] { new LayoutAttribute() });
            // The writer that Serialize creates is flushed so buffered XML reaches the stream; the
            // stream itself stays open for the caller.
            textWriter.Flush();

            m_savingLayout = false;
        }

        [C1Description("C1TrueDBGrid.CellContaining", "Returns the grid row and column located under an (x,y) coordinate")]
        public bool CellContaining(int x, int y, out int row, out int col)
        {
            // Both outputs start at -1 and are only changed when the point falls inside a split.
            row = -1;
            col = -1;

            int split = SplitContaining(x, y);
            if (split != -1)
            {
                C1.Win.TrueDBGrid.BaseGrid.View view = m_splits[split];
                Point p = new Point(x, y);
                // The same raw point is used for the row and column test, and both must hit for
                // true. On false, row or col may still hold a value written before the miss.
                if (view.RowAt(p, out row) && view.ColumnAt(p, out col))
                {
                    return true;
                }
            }
            return false;
        }
        [C1Description("C1TrueDBGrid.RefreshRow", "Repaints the current row")]
        public void RefreshRow()
        {
            // Uses the current view's current row, then repaints that row through m_views.
            int row = m_views.CurrentView.m_currentRow;
            m_views.RefreshRow(row);
        }
        [C1Description("C1TrueDBGrid.RefreshRow2", "Repaints the specified row")]
        public void RefreshRow(int row)
        {
            m_views.RefreshRow(row);
        }
        [C1Description("C1TrueDBGrid.RefreshCol", "Repaints the current column")]
        public void RefreshCol()
        {
            // Col indexes the current view's display columns, which are mapped to their underlying
            // C1DataColumn before repainting.
            C1DataColumn dataCol = m_views.CurrentView.m_columns[Col].m_dataCol;
            m_views.CurrentView.RefreshCol(dataCol);
        }
        [C1Description("C1TrueDBGrid.RefreshCol2", "Repaints the specified column")]
        public void RefreshCol(int col)
        {
            // This overload indexes m_gridColumns, the grid-level column list, not the current
            // view's display columns, so the same number can name a different column than
            // RefreshCol uses.
            m_views.RefreshColumn(m_gridColumns[col]);
        }
        #endregion
    }
}
