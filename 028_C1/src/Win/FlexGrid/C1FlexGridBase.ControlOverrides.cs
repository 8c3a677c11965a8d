#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Collections;
using C1.Win.FlexGrid.Util;
using C1.Util.Win;
using C1.Util.Localization;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.MultiRow;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;
using C1.Win.CoditionalFormatting;

#endregion

#pragma warning disable 612, 618

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Displays and manipulates tabular data.
    /// </summary>
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, ISupportInitialize
    {
        #region ** row & column headers

        /// <summary>
        /// Returns true if the element with the given indexes has inverted colors
        /// in the selection.
        /// </summary>
        public virtual bool IsCellSelectedRowHeader(int row, int col)
        {
            // Only cells in the row-header area (scrolling rows, fixed columns) qualify, and only
            // while there is a current row.
            if (row < Rows.Fixed || col >= Cols.Fixed || Row < 0)
                return false;

            if (ShowThemedHeaders == ShowThemedHeadersEnum.None || ShowThemedHeaders == ShowThemedHeadersEnum.Columns)
                return false;

            // In SelectedOnly mode only the header of the row holding the cursor is inverted. The
            // check uses the cursor's column against Col, not the range selection.
            if (ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                Point c = SelHandler.GetCursor();
                return c.X == Col && c.Y == row;
            }

            // The header is tested against the current column Col, not the header column passed
            // in, so a header inverts when its row's cell in the current column is selected.
            return IsCellSelected(row, Col);
        }

        /// <summary>
        /// Returns true if the element with the given indexes has
        /// check box.
        /// </summary>
        public virtual bool IsCellCheckBox(int row, int col)
        {
            return _gridModel.ShowValueAsCheck(row, col);
        }
        #endregion

        #region ** properties

        #region ** design-time cntrl
        /// <summary>
        /// Determines whether to use compatible text rendering engine (GDI+) or not (GDI).
        /// </summary>
        [C1Description("UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
        [C1Category("Appearance")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // The style context stores the opposite flag, where true means GDI via
                // TextRenderer, so both accessors invert it.
                return !Styles._styleCtx.UseTextRenderer;
            }
            set
            {
                Styles._styleCtx.UseTextRenderer = !value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to use compatible text rendering engine (GDI+) or not (GDI) by default.
        /// </summary>
        static bool UseCompatibleTextRenderingDefault
        {
            get
            {
                // 1)look at the static field
                FieldInfo fi = typeof(Control).GetField("UseCompatibleTextRenderingDefault", BindingFlags.NonPublic | BindingFlags.Static);
                if (fi != null)
                    return (bool)fi.GetValue(null);

                PropertyInfo pi = typeof(Control).GetProperty("UseCompatibleTextRenderingDefault", BindingFlags.NonPublic | BindingFlags.Static);
                return pi != null && (bool)pi.GetValue(null, null);
            }
        }


        /// <summary>
        /// Indicates whether values of the <see cref="P:UseCompatibleTextRendering"/> property
        /// are not equal.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeUseCompatibleTextRendering()
        {
            // The property is written to designer code only when it differs from the default the
            // application set for Control.
            return UseCompatibleTextRenderingDefault != UseCompatibleTextRendering;
        }

        /// <summary>
        /// Resets the <see cref="P:UseCompatibleTextRendering"/> property value to its default.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetUseCompatibleTextRendering()
        {
            UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
        }
        #endregion

        /// <summary>
        /// Gets the ComboBoxEditor object containing the custom combo box editor for 
        /// the current C1FlexGrid control.
        /// </summary>
        [Browsable(false)]
        [C1Category("Behavior")]
        public ComboBoxEditor ComboBoxEditor
        {
            // A new wrapper is created on every get, so compare results by content rather than by
            // reference.
            get { return new ComboBoxEditor(this); }
        }

        /// <summary>
        /// Gets or sets flags that specify the grid's scrolling behavior.
        /// </summary>
        [C1Description("ScrollOptions", "Gets or sets flags that specify the grid's scrolling behavior.")]
        [C1Category("Behavior")]
        [DefaultValue(ScrollFlags.None)]
        [Editor("C1.Win.Design.FlagEditor", typeof(UITypeEditor))]
        public ScrollFlags ScrollOptions
        {
            get { return _scrollOptions; }
            set
            {
                if (value != _scrollOptions)
                {
                    _scrollOptions = value;

                    // One flag set drives three scroll-bar settings. DelayedScroll turns live
                    // thumb tracking off.
                    ForceScrollBars = ((value & ScrollFlags.AlwaysVisible) != 0);
                    ScrollTrackInternal = ((value & ScrollFlags.DelayedScroll) == 0);
                    ScrollTipsInternal = ((value & ScrollFlags.ShowScrollTips) != 0);
                }
            }
        }

        /// <summary>
        /// preserve EditMode state after changing current cell by arrows or tab key
        /// </summary>
        [C1Description("PreserveEditMode", "Gets or sets flag that specify entering edit mode of cell after exiting from previous cell with arrow keys or tab key.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool PreserveEditMode
        {
            get { return _preserveEditMode; }
            set { _preserveEditMode = value; }
        }

        /// <summary>
        /// Gets or sets an C1SuperErrorProvider object used to indicate
        /// error state of the control.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1SuperErrorProvider", "Gets or sets an C1SuperErrorProvider object used to indicate error state of the control.")]
        [DefaultValue(null)]
        public Component C1SuperErrorProvider
        {
            get { return _mouseHandler.C1SuperErrorProvider; }
            set { _mouseHandler.C1SuperErrorProvider = value; }
        }
        /// <summary>
        /// Occurs for each data object in the C1FlexGrid’s data source during of assigning the RowDetailProvider property.
        /// </summary>
        [C1Description("RowDetailsApplying", "Fires for each data object in the C1FlexGrid’s data source during of assigning the RowDetailProvider property.")]
        public event EventHandler<RowDetailsApplyingEventArgs> RowDetailsApplying;

        /// <summary>
        /// Raises the <see cref="RowDetailsApplying"/> event.
        /// </summary>
        /// <param name="e">A <see cref="RowDetailsApplyingEventArgs"/> that contains the event data.</param>
        protected internal virtual void OnRowDetailsApplying(RowDetailsApplyingEventArgs e)
        {
            if (RowDetailsApplying != null)
                RowDetailsApplying(this, e);
        }
        /// <summary>
        /// Gets or sets the row detail provider.
        /// </summary>
        /// <remarks>When assigning the RowDetailProvider property a new value, row detail control's creation is triggered.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RowDetailProvider RowDetailProvider
        {
            get { return _rowDetailProvider; }
            set
            {
                // Reassigning the same provider does not rebuild the detail controls.
                if (_rowDetailProvider !=value)
                {
                    _rowDetailProvider = value;
                    UpdateRowDetails();
                }
            }
        }
      
         /// <summary>
        /// Gets or sets a value specifying whether row details should be horizontally scrolled along with the C1FlexGrid control content.
        /// </summary>
        [DefaultValue(true)]
         [C1Category("Behavior")]
        [C1Description("AreRowDetailsFrozen", "Specifies whether row details should be horizontally scrolled along with the C1FlexGrid control content.")]
        public bool AreRowDetailsFrozen
        {
            get { return _areRowDetailsFrozen; }
            set
            {
                if (_areRowDetailsFrozen != value)
                {
                    _areRowDetailsFrozen = value;
                    UpdateDetailControlsInViewRange(ViewRange);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value specifying when the detail control is displayed.
        /// </summary>
        [DefaultValue(RowDetailsVisibilityMode.Collapsed)]
         [C1Category("Behavior")]
        [C1Description("RowDetailsVisibilityMode", "Specifies when the detail control is displayed.")]
        public RowDetailsVisibilityMode RowDetailsVisibilityMode
        {
            get { return _rowDetailsVisibilityMode; }
            set {
                if (_rowDetailsVisibilityMode != value)
                {
                    _rowDetailsVisibilityMode = value;
                    UpdateRowDetails();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value specifying whether a context menu with column operations is available when a column header is right-clicked.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("ColumnContextMenuEnabled", "Specifies whether column context menu should be opened when the user performs right mouse click on the column header.")]
        public bool ColumnContextMenuEnabled
        { get; set; }

        /// <summary>
        /// Gets or sets whether the column caption will be used as an alias in expressions. 
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior")]
        [C1Description("ColumnCaptionAsAlias", "Specifies whether the column caption will be used as an alias in expressions.")]
        public bool ColumnCaptionAsAlias 
        {
            get { return GridModel.ExpressionHelper.ColumnCaptionAsAlias; }
            set { GridModel.ExpressionHelper.ColumnCaptionAsAlias = value; }
        }
        #endregion

        #region ** Serialization

        ///<overload><see cref="WriteXml()"/></overload>
        /// <summary>
        /// Writes the content of the current C1FlexGrid control in XML format to the specified filename.
        /// </summary>
        /// <param name="fileName">The name of the file to write the XML content to.</param>
        public void WriteXml(string fileName)
        {
            // UTF8Encoding(false) writes no byte-order mark. Close releases the file even though
            // the other overloads only flush. An exception in WriteXml leaves the file open.
            XmlTextWriter xw = new XmlTextWriter(fileName, new System.Text.UTF8Encoding(false));
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            WriteXml(xw);
            xw.WriteEndDocument();
            xw.Close();
        }

        /// <summary>
        /// Writes the content of the current C1FlexGrid control in XML format to the specified TextWriter.
        /// </summary>
        /// <param name="tw">The TextWriter to write the XML content to.</param>
        public void WriteXml(TextWriter tw)
        {
            // The caller owns the writer and stream; they are only flushed, never closed.
            XmlTextWriter xw = new XmlTextWriter(tw);
            xw.Formatting = Formatting.Indented;
            WriteXml(xw);
            xw.Flush();
        }

        /// <summary>
        /// Writes the content of the current C1FlexGrid control in XML format to the specified Stream.
        /// </summary>
        /// <param name="stream">The Stream to write the XML content to.</param>
        public void WriteXml(Stream stream)
        {
            XmlTextWriter xw = new XmlTextWriter(stream, new System.Text.UTF8Encoding(false));
            xw.Formatting = Formatting.Indented;
            WriteXml(xw);
            xw.Flush();
        }

        /// <summary>
        /// Writes the C1FlexGrid content to the XmlTextWriter object.
        /// </summary>
        /// <param name="w">Where to write to.</param>
        public virtual void WriteXml(XmlTextWriter w)
        {
            _xmlSerializer.Save(w);
        }

        /// <summary>
        /// Reads a stream into the current C1FlexGrid control using the specifified filename.
        /// </summary>
        /// <param name="fileName">The name of the XML file to load the contents from.</param>
        public void ReadXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Whitespace is preserved so that cell text with leading, trailing or repeated spaces
            // survives the load.
            doc.PreserveWhitespace = true;
            doc.Load(fileName);
            ReadXml(doc);
        }

        /// <summary>
        /// Reads a stream into the current C1FlexGrid control using the specifified TextReader.
        /// </summary>
        /// <param name="tr">The TextReader to read from.</param>
        public void ReadXml(TextReader tr)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(tr);
            ReadXml(doc);
        }

        /// <summary> Reads a stream
        /// into the current C1FlexGrid control using the
        /// specifified Stream.
        /// </summary>
        /// <param name="stream">The stream to read</param>
        public void ReadXml(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(stream);
            ReadXml(doc);
        }

        /// <summary>
        /// Reads a stream into the current C1FlexGrid control using the specifified XmlReader.
        /// </summary>
        /// <param name="xr">The XmlReader to read from.</param>
        public void ReadXml(XmlReader xr)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(xr);
            ReadXml(doc);
        }

        /// <summary>
        /// Reads C1FlexGrid content from a XmlDocument object.
        /// </summary>
        /// <param name="doc">The XmlDocument object to read from.</param>
        public virtual void ReadXml(XmlDocument doc)
        {
            // The loader needs whitespace preserved. The caller's setting is restored afterwards,
            // but it is not restored if Load throws.
            bool preserve = doc.PreserveWhitespace;
            doc.PreserveWhitespace = true;
            _xmlSerializer.Load(doc);
            doc.PreserveWhitespace = preserve;
        }

        /// <summary>
        /// Reads C1FlexGrid content from a XmlNode object.
        /// </summary>
        /// <param name="node">The XmlNode object to read from.</param>
        public virtual void ReadXml(XmlNode node)
        {
            _xmlSerializer.Load(node);
        }
        #endregion

        #region ** events

        // this event is raised whenever one of the underlying grids has changes
        /// <summary>
        /// Handles changed grid conditions.
        /// </summary>
        /// <param name="sender">
        /// Object that causes the <see cref="GridChanged"/> event to occur.
        /// </param>
        /// <param name="e">
        /// <see cref="GridChangedEventArgs"/> that have event data.
        /// </param>
        protected internal virtual void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            // Changes during initialization are ignored; the grid is expected to refresh once
            // initialization ends.
            if (_initializing)
                return;

            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.RepaintGrid:
                case GridChangedTypeEnum.ExpressionChanged:
                    Invalidate();
                    break;
                case GridChangedTypeEnum.StyleChanged:
                    // Keeps the control colors in step with the Normal style. The equality checks
                    // stop OnBackColorChanged/OnForeColorChanged from writing back in a loop.
                    Color c = Styles.Normal.BackColor;
                    if (!BackColor.Equals(c))
                        BackColor = c;
                    c = Styles.Normal.ForeColor;
                    if (!ForeColor.Equals(c))
                        ForeColor = c;
                    // Selected header inversion is enabled only when the matching style actually
                    // defines some element.
                    _invColHeaders = Styles.SelectedColumnHeader.DefinedElements != StyleElementFlags.None;
                    _invRowHeaders = Styles.SelectedRowHeader.DefinedElements != StyleElementFlags.None;
                    // It is not repainted while owner drawing or inside a BeginUpdate block, to
                    // avoid recursive or wasted invalidation.
                    if (!_inOwnerDraw && UpdateCount <= 0)
                        Invalidate();
                    break;
                case GridChangedTypeEnum.ColSelected:
                    Invalidate(Rows.Fixed, e.c1, BottomRow, e.c2);
                    break;
                case GridChangedTypeEnum.RowSelected:
                    Invalidate(e.r1, Cols.Fixed, e.r2, RightCol);
                    break;
                case GridChangedTypeEnum.BeforeSelChange:
                    OnBeforeSelChange();
                    break;
                case GridChangedTypeEnum.AfterSelChange:
                    OnAfterSelChange();
                    break;

                case GridChangedTypeEnum.BeforeCollapse:
                    {
                        RowColEventArgs args = new RowColEventArgs(e.r1, GridModel.Tree.Column);
                        OnBeforeCollapse(args);
                        // The handler's cancel decision is passed back to the tree, which checks
                        // it before collapsing.
                        GridModel.Tree._cancel = args.Cancel;
                    }
                    break;
                case GridChangedTypeEnum.AfterCollapse:
                    {
                        // Collapsing changes the total content height, so the scroll range is
                        // recomputed before the handlers run.
                        UpdateScrollSize();
                        Invalidate();
                        RowColEventArgs args = new RowColEventArgs(e.r1, GridModel.Tree.Column);
                        OnAfterCollapse(args);
                    }
                    break;
                case GridChangedTypeEnum.Update:
                    if (UpdateCount <= 0)
                        base.Update();
                    break;

                case GridChangedTypeEnum.CellChanged:
                    {
                        OnCellChanged(new RowColEventArgs(e.r1, e.c1));
                        // Column 0 is repainted so the error glyph in the row header reflects the
                        // new value.
                        if (ShowErrors && Visible && Cols.Fixed > 0)
                            Invalidate(e.r1, 0);
                        UpdateGroupsOnColumnRange(e.c1, e.c2);
                    }
                    // After the cell-specific work, a changed cell is repainted like any other
                    // range.
                    goto case GridChangedTypeEnum.StyleApplied;

                case GridChangedTypeEnum.StyleApplied:
                case GridChangedTypeEnum.RepaintRange:
                    if (Visible && UpdateCount <= 0)
                    {
                        Invalidate(e.r1, e.c1, e.r2, e.c2);
                        // The row-header cursor column is repainted too, so the current-row
                        // indicator stays in sync.
                        if (_showCursor && Cols.Fixed > 0)
                            Invalidate(e.r1, 0, e.r2, 0);
                    }
                    break;
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.RowAdded:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.ColAdded:
                case GridChangedTypeEnum.ColRemoved:
                    // Moving or adding rows breaks any sort order. A bound grid re-queries the
                    // data source for its glyph; an unbound grid clears the glyph.
                    if (e.GridChangedType == GridChangedTypeEnum.RowMoved || e.GridChangedType == GridChangedTypeEnum.RowAdded)
                    {
                        if(GridModel.IsDataBound())
                            GridModel.DataSource.UpdateSortGlyph();
                        else
                            ShowSortAt(SortFlags.None, -1);

                    }

                    UpdateGroups();
                    // The add-row, scroll size and full repaint are skipped while updates are
                    // suspended, footers are being rebuilt, or the control is not shown.
                    if (UpdateCount <= 0 && !_updatingFooters && IsHandleCreated && Visible)
                    {
                        AddNewHandler.UpdateAddRow();
                        UpdateScrollSize();
                        Invalidate();
                    }
                    break;
                case GridChangedTypeEnum.EnsureVisible:
                    ShowCell(e.r1, e.c1);
                    break;
                case GridChangedTypeEnum.Select:
                    Select(e.r1, e.c1);
                    break;
                // This change needs no repaint here; it still reaches the GridChanged handlers
                // below.
                case GridChangedTypeEnum.ExpressionsAllowed:
                    break;
                default:
                    if (UpdateCount <= 0 && !_updatingFooters
                        && IsHandleCreated && Visible)
                    {
                        AddNewHandler.UpdateAddRow();
                        UpdateScrollSize();
                        Invalidate();
                    }
                    break;
            }
            // process generic changes
            if (GridChanged != null)
                GridChanged(this, e);
        }

        private void UpdateGroupsOnDataRefresh(ListChangedEventArgs e)
        {
            bool refreshGroups = false;
            // For a single item edit, groups are rebuilt only if the edited property is grouped
            // on; otherwise only footers are refreshed. Any other list change, such as a reset,
            // add or delete, always regroups.
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                IList<GroupDescription> descriptions = GroupDescriptions;
                PropertyDescriptor pd = e.PropertyDescriptor;

                if (descriptions != null && pd != null)
                {
                    refreshGroups = ContainsGroupWithName(descriptions, pd.Name);
                }
            }
            else
            {
                refreshGroups = true;
            }

            if (refreshGroups)
            {
                UpdateGroups();
            }
            else if (!_updatingFooters)
            {
                UpdateFooters();
            }
        }

        private void UpdateGroupsOnColumnRange(int startColumn, int endColumn)
        {
            // if grouping by changed column - update group table
            bool refreshGroups = false;
            IList<GroupDescription> descriptions = GroupDescriptions;
            if (descriptions != null)
            {
                // A negative end column means a single-column change, and only the start column is
                // checked.
                endColumn = endColumn >= 0 ? endColumn : startColumn;
                if (startColumn >= 0 && endColumn >= 0)
                {
                    // The loop stops at the first grouped column found.
                    for (int i = startColumn; i <= endColumn && !refreshGroups; i++)
                        refreshGroups = ContainsGroupWithName(descriptions, Cols[i].Name);
                }
            }

            if (refreshGroups)
            {
                UpdateGroups();
            }
            else if (!_updatingFooters)
            {
                UpdateFooters();
            }
        }

        private bool ContainsGroupWithName(IList<GroupDescription> groupDescriptions, string groupName)
        {
            // Descriptions with Group false do not count.
            return groupDescriptions.Any(group => group.Group && group.PropertyName == groupName);
        }
        #endregion

        private void ColumnContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The handler unsubscribes itself so each opening adds a single subscription. The
            // columns chosen for the menu are kept only when an item was clicked, since the item's
            // action still needs them.
            if (ColumnContextMenuStrip != null)
                ColumnContextMenuStrip.Closed -= ColumnContextMenuStrip_Closed;
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                _contextMenuColumns.Clear();
        }

        #region ** c1grid shadow methods

        /// <summary>
        /// Returns the scrollable rectangle.
        /// </summary>
        /// <returns>Scrollable rectangle of the current control</returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override Rectangle ScrollableRectangle
        {
            get
            {
                return GetScrollableRectangle(true);
            }
        }

        /// <summary>
        /// Returns the scrollable rectangle.
        /// </summary>
        /// <returns>Scrollable rectangle of the current control</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Rectangle GetScrollableRectangle(bool excludeFrozen)
        {
            Rectangle rc = ClientRectangle;
            Rectangle scrlRect = rc;
            // Despite the name, this first pass uses columns to compute the horizontal start. The
            // same variable is reused for rows below.
            RowColCollection rows = Cols;
            int n = rows.Fixed;
            if (excludeFrozen)
                n += rows.Frozen;
            if (n > 0)
            {		// attens: row/col boundaries are right/bottom!!!
                scrlRect.X = rows[n - 1].End;
                scrlRect.Width -= scrlRect.X;
            }

            rows = Rows;
            n = rows.Fixed;
            if (excludeFrozen)
                n += rows.Frozen;
            if (n > 0)
            {
                scrlRect.Y = rows[n - 1].End;
                scrlRect.Height -= scrlRect.Y;
            }
            // Footers sit below the scrolling area and are taken out of its height.
            scrlRect.Height -= Footers.Height;
            // In right-to-left layout the fixed columns are on the right, so the scrolling area
            // starts at the client left. The width already computed above is kept.
            if (Rtl)
                scrlRect.X = rc.Left;
            return scrlRect;
        }

        /// <summary>
        /// Builds the rectangle to scroll for the specified offsets.
        /// </summary>
        /// <param name="dx">Horizontal scroll offset.</param>
        /// <param name="dy">Vertical scroll offset.</param>
        /// <returns>The rectangle to scroll, or an empty rectangle when scrolling in both directions.</returns>
        protected override Rectangle BuildScrollableRectangle(int dx, int dy)
        {
            // A diagonal scroll cannot be done as a single blit, so an empty rectangle is returned
            // for that case.
            if (dx != 0 && dy != 0)
                return Rectangle.Empty;

            Rectangle rc = ScrollableRectangle;
            // For a horizontal scroll the strip covers the full client height, so column headers
            // scroll along with the data. Likewise, a vertical scroll covers the full width so row
            // headers move with their rows.
            if (dx != 0)
            {
                rc.Y = 0;
                rc.Height = ClientSize.Height;
            }
            if (dy != 0)
            {
                rc.X = 0;
                rc.Width = ClientSize.Width;
            }
            return rc;
        }
        #endregion

        #region ** event overrides
        /// <summary>
        /// Raises the <see cref="Control.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">Data for grid event.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
                UpdateScrollSize();
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">Event data for grid.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            Styles._styleCtx.Rtl = Rtl;
            Cols.RightToLeft = RightToLeft;
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Size"/> property changed event.
        /// </summary>
        /// <param name="e">Data for grid event.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (UpdateCount <= 0)
                UpdateViewRange();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.Paint"/> event.
        /// </summary>
        /// <param name="e">Data for the <see cref="C1FlexGridBase"/> paint event.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is serialized with other work that takes _thisLock. While updates are
            // suspended, the paint is skipped entirely.
            lock (_thisLock)
            {
                if (UpdateCount <= 0)
                {
                    DrawGrid(e);
                    base.OnPaint(e);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.PaintBackground"/> event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Background erase happens only when the grid will not paint, or when double buffering
            // makes it flicker-free. Otherwise DrawGrid covers the whole client, and erasing first
            // would flicker.
            if (UpdateCount > 0 || this.DoubleBuffer)
                base.OnPaintBackground(e);
        }

        /// <summary>
        /// Raises the ThemeChanged event.
        /// </summary>
        protected override void OnThemeChanged()
        {
            Glyphs.UpdateGlyphs();
            Invalidate();
            base.OnThemeChanged();
        }

        /// <summary> Gets or sets the background color for the control.</summary>
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary> Gets or sets the foreground color for the control.</summary>
        [DefaultValue(typeof(Color), "WindowText")]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        // overrides for color synchronization
        /// <summary>
        /// Raises the <see cref="Control.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">Data for grid event.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The style model may not exist yet while the base constructor sets colors.
            if (_gridModel != null)
            {
                CellStyle cs = Styles.Normal;
                if (cs.BackColor != BackColor)
                    cs.BackColor = BackColor;
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">Data for grid event.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (_gridModel != null)
            {
                CellStyle cs = Styles.Normal;
                if (cs.ForeColor != ForeColor)
                    cs.ForeColor = ForeColor;
            }
        }

        /// <summary>
        /// Override this to notice the font changes
        /// </summary>
        /// <param name="e">Data for grid event.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            // The old font must be read before the base call, because ResetFont then makes Normal
            // follow the new control font.
            Font oldFont = Styles.Normal.Font;
            base.OnFontChanged(e);

            Styles.Normal.ResetFont();
            Styles.SetDefaultFont(Font);

            // Other styles that set their own font are scaled by new/old size. For example, going
            // from 8.25 to 11 gives about 1.333, so a 9-point header becomes 12.
            if (!Style.FontEquals(oldFont, Font) && oldFont != null && Font != null)
                ScaleStylesFontsUpdateDefaultSizes(oldFont.Size, Font.Size);
        }

        internal void UpdateDefaultSizes()
        {
            if (Styles != null)
            {
                int row = CalculateDefaultRowSize(Styles.Normal.Font, Styles.Normal.Margins);
                int col = CalculateDefaultColSize(Styles.Normal.Font, Styles.Normal.Margins);
                SetDefaultSizes(col, row);
            }
        }

        private void ScaleStylesFontsUpdateDefaultSizes(float oldSize, float newSize)
        {
            if (oldSize != newSize)
            {
                float factor = newSize / oldSize;
                // The default sizes start from Normal and grow to fit the largest scaled style
                // font, so no style's text gets clipped.
                int row = CalculateDefaultRowSize(Styles.Normal.Font, Styles.Normal.Margins);
                int col = CalculateDefaultColSize(Styles.Normal.Font, Styles.Normal.Margins);
                ICollection styles = Styles._styleCtx.GetStyles();
                foreach (object os in styles)
                {
                    Style s = os as Style;
                    // The Normal font is skipped because it already follows the control font.
                    if (s != null && s.GetName() != "Normal" && s.HasAttribute("Font"))
                    {
                        Font currentFont = s.GetAttribute("Font") as Font;
                        if (currentFont != null)
                        {
                            s.SetAttribute("Font", ChangeFontSize(currentFont, factor), true);
                            currentFont = s.GetAttribute("Font") as Font;
                            Margins currentMargins = s.GetAttribute("Padding") as Margins;
                            if (currentFont != null && currentMargins != null)
                            {
                                row = Math.Max(row, CalculateDefaultRowSize(currentFont, currentMargins));
                                col = Math.Max(col, CalculateDefaultColSize(currentFont, currentMargins));
                            }
                        }
                    }
                }

                SetDefaultSizes(col, row);
            }
        }

        private Font ChangeFontSize(Font font, float factor)
        {
            if (font == null)
                return font;
            float newSize = font.Size * factor;
            // Rounding to 3 decimals keeps repeated scaling from piling up float noise in sizes.
            newSize = (float)Math.Round(newSize, 3);
            return new Font(font.FontFamily, newSize, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }

        internal int CalculateDefaultRowSize(Font font, Margins margins)
        {
            if (font == null || margins == null)
                return Rows.DefaultSizeDisplay;

            // Row height is the font line height plus the vertical padding plus 4 pixels. For
            // example, a 13-pixel font with 1+1 padding gives 19.
            return font.Height + margins.Top + margins.Bottom + 4;
        }

        internal int CalculateDefaultColSize(Font font, Margins margins)
        {
            if (font == null || margins == null)
                return 5 * Rows.DefaultSizeDisplay;

            int sortIconSize = 8;
            // Column width is about five line heights of the font plus the horizontal padding and
            // 8 pixels for the sort glyph. For example, a 13-pixel font with 2+2 padding gives
            // 17*5+4+8 = 97.
            return (font.Height + 4) * 5 + margins.Left + margins.Right + sortIconSize;
        }

        private void SetDefaultSizes(int width, int height)
        {
            bool mustUpdate = false;
            // Only collections left at automatic size (DefaultSize -1) follow the font; sizes set
            // explicitly are never overwritten.
            if (Cols.DefaultSize == -1 && Cols.DefaultSizeDisplay != width)
            {
                Cols.DefaultSizeDisplay = width;
                mustUpdate = true;
            }

            if (Rows.DefaultSize == -1 && Rows.DefaultSizeDisplay != height)
            {
                Rows.DefaultSizeDisplay = height;
                mustUpdate = true;
            }

            if (mustUpdate)
                UpdateScrollSize();
        }
        #endregion

        #region overrides
        private Image ScaleImage(Image img, Style s)
        {
            if (s != null)
            {
                Font currentFont = s.GetAttribute("Font") as Font;
                if (currentFont != null)
                {
                    // The factor is relative to the system default control font, so an image drawn
                    // for that font grows with larger style fonts.
                    float factor = currentFont.SizeInPoints/Control.DefaultFont.SizeInPoints;
                    return ChangeImageSize(img, factor);
                }
            }

            return img;
        }

        private Image ChangeImageSize(Image img, float factor)
        {
            if (img != null)
            {
                // The scaled size is rounded to whole pixels. When it equals the original size,
                // ResizeImage returns the same instance instead of a copy.
                img = ResizeImage(img, Convert.ToInt32(img.Width * factor), Convert.ToInt32(img.Height * factor));
            }

            return img;
        }

        private Image ResizeImage(Image img, int width, int height)
        {
            if (img.Width != width || img.Height != height)
            {
                Rectangle resizeRect = new Rectangle(0, 0, width, height);
                Bitmap destImage = new Bitmap(width, height);
                destImage.SetResolution(img.HorizontalResolution, img.VerticalResolution);

                using (Graphics gfx = Graphics.FromImage(destImage))
                {
                    gfx.CompositingMode = CompositingMode.SourceCopy;
                    gfx.CompositingQuality = CompositingQuality.HighQuality;
                    gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gfx.SmoothingMode = SmoothingMode.HighQuality;
                    gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;

                    using (ImageAttributes wrapMode = new ImageAttributes())
                    {
                        // Flip tiling stops edge pixels from blending with transparent borders
                        // during bicubic resampling.
                        wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                        gfx.DrawImage(img, resizeRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, wrapMode);
                    }
                }
                return destImage;
            }
            return img;
        }
        /// <summary>
        /// Handle user's scrolling operation.
        /// </summary>
        /// <param name="cmd">Scrollbar request(ScrollBar.LineUp, etc.)</param>
        /// <param name="verticalBar">True for the vertical scroll bar.</param>
        /// <param name="curPos">Current scroll position.</param>
        /// <param name="trackPos">Track position.</param>
        /// <returns>The new scroll position.</returns>
        protected override int OnChangeScrollBarPosition(int cmd, bool verticalBar, int curPos, int trackPos)
        {
            if ((this.ScrollOptions & ScrollFlags.ScrollByRowColumn) == 0)
                return base.OnChangeScrollBarPosition(cmd, verticalBar, curPos, trackPos);

            // Only the ScrollByRowColumn mode reaches here; thumb and position requests are turned
            // into line steps so that the scroll offset always lands on a row or column boundary.
            uint request = (uint)cmd;
            switch (request)
            {
                case Win32.SB_TOP:	// offset to beginning
                    return 0;

                case Win32.SB_BOTTOM:// scroll to bottom
                    return int.MaxValue;

                // While the thumb is dragged with live tracking on, each change of the track
                // position becomes a single line step in the drag direction. _lastScrollTrackPos
                // holds the previous track position and is -1 between drags, so the first message
                // of a drag only records the position.
                case Win32.SB_THUMBTRACK://dragging the thumb;
                    if (ScrollTrackInternal)
                    {
                        // A negative value means a new drag started; record its start so that this
                        // first message produces no movement.
                        if (_lastScrollTrackPos < 0)
                            _lastScrollTrackPos = trackPos;
                        if (trackPos == _lastScrollTrackPos)
                            return curPos;

                        if (verticalBar)
                            request = (uint)(trackPos > _lastScrollTrackPos ? Win32.SB_LINEDOWN : Win32.SB_LINEUP);
                        else
                            request = (uint)((trackPos > _lastScrollTrackPos) ^ (RightToLeft == RightToLeft.Yes) ? Win32.SB_LINEDOWN : Win32.SB_LINEUP);
                        _lastScrollTrackPos = trackPos;
                        // The row or column search below is based on the thumb position, not the
                        // previous offset, so the result follows the thumb.
                        curPos = trackPos;
                    }
                    else
                        return curPos;
                    break;

                case Win32.SB_THUMBPOSITION:
                    // Without DelayedScroll the grid already scrolled during tracking, so the
                    // final thumb position needs no further step.
                    if ((ScrollOptions & ScrollFlags.DelayedScroll) == 0)
                        return curPos;
                    if (trackPos == curPos)
                        return curPos;

                    if (verticalBar)
                        request = (uint)(trackPos > curPos ? Win32.SB_LINEDOWN : Win32.SB_LINEUP);
                    else
                        request = (uint)((trackPos > curPos) ^ (RightToLeft == RightToLeft.Yes) ? Win32.SB_LINEDOWN : Win32.SB_LINEUP);
                    curPos = trackPos;
                    break;

                case Win32.SB_ENDSCROLL:
                    // Resets the drag marker so the next thumb drag starts fresh.
                    _lastScrollTrackPos = -1;
                    break;

            }

            // The scrollable rectangle excludes fixed and frozen headers and footers; offsetting
            // it by the current position maps it into content coordinates, which the Top/Bottom of
            // rows are compared against.
            Rectangle rcScroll = this.ScrollableRectangle;
            if (verticalBar)
            {	// vertical scrollbar
                rcScroll.Offset(0, curPos);
                switch (request)
                {
                    case Win32.SB_LINEDOWN://scroll one "unit" downward
                        {
                            // Finds the first row whose bottom lies below the visible bottom and
                            // scrolls by exactly the hidden part, so that row becomes fully
                            // visible. For example, with the view bottom at 400 and the row ending
                            // at 415, the offset grows by 15.
                            for (int i = this.Rows.GetItemAt(rcScroll.Bottom); i > -1 && i < this.Rows.Count; i++)
                            {
                                int y = this.Rows[i].Bottom;
                                if (y > rcScroll.Bottom)
                                    return curPos + (y - rcScroll.Bottom);
                            }
                        }
                        break;
                    case Win32.SB_LINEUP://scroll one "unit" upward
                        {
                            // Walks upward to the first row starting above the view top and
                            // scrolls back by that distance, which aligns its top with the view
                            // top.
                            for (int i = this.Rows.GetItemAt(rcScroll.Top); i >= 0; i--)
                            {
                                int y = this.Rows[i].Top;
                                if (y < rcScroll.Top)
                                    return curPos + (y - rcScroll.Top);
                            }
                        }
                        break;
                    case Win32.SB_PAGEDOWN:
                        {
                            // Starts the search about one page below the view, stepping back two
                            // rows so a row cut by the page edge is not skipped. If nothing
                            // qualifies, int.MaxValue asks the base to clamp to the end.
                            for (int i = this.Rows.GetItemAt(rcScroll.Bottom + rcScroll.Height) - 2; i > -1 && i < this.Rows.Count; i++)
                            {
                                int y = this.Rows[i].Bottom;
                                if (y > rcScroll.Bottom)
                                    return curPos + (y - rcScroll.Bottom);
                            }
                            return int.MaxValue;
                        }
                    case Win32.SB_PAGEUP:
                        {
                            // This mirrors page down. Math.Min keeps the start index inside the
                            // collection when GetItemAt returns a large index, and the loop stops
                            // at 1 so index 0 is never tested; 0 is returned to scroll to the
                            // start.
                            for (int i = Math.Min(this.Rows.Count - 1, this.Rows.GetItemAt(rcScroll.Top - rcScroll.Height) + 2); i > 0; i--)
                            {
                                int y = this.Rows[i].Top;
                                if (y < rcScroll.Top)
                                    return curPos + (y - rcScroll.Top);
                            }
                            return 0;
                        }
                }

                return curPos;
            }
            else
            {	// horizontal scrollbar
                rcScroll.Offset(curPos, 0);
                switch (request)
                {
                    case Win32.SB_LINEDOWN://scroll one "unit" right
                        {
                            // In right-to-left layout the columns are laid out reversed, so a
                            // scroll to the right maps onto the line-up search. The rectangle is
                            // first shifted by the frozen offset so it lines up with the column
                            // coordinates.
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rcScroll.Offset(GetFrozenScrollOffset(), 0);
                                return GetHorzSbLineUpValue(curPos, rcScroll);
                            }

                            return GetHorzSbLineDownValue(curPos, rcScroll);
                        }
                    case Win32.SB_LINEUP://scroll one "unit" to the left
                        {
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rcScroll.Offset(GetFrozenScrollOffset(), 0);
                                return GetHorzSbLineDownValue(curPos, rcScroll);
                            }

                            return GetHorzSbLineUpValue(curPos, rcScroll);
                        }
                    case Win32.SB_PAGEDOWN:
                        {
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rcScroll.Offset(GetFrozenScrollOffset(), 0);
                                return GetHorzSbPageUpValue(curPos, rcScroll);
                            }
                            return GetHorzSbPageDownValue(curPos, rcScroll);
                        }
                    case Win32.SB_PAGEUP:
                        {
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                rcScroll.Offset(GetFrozenScrollOffset(), 0);
                                return GetHorzSbPageDownValue(curPos, rcScroll);
                            }
                            return GetHorzSbPageUpValue(curPos, rcScroll);
                        }

                }

            }
            return curPos;
        }

        private int GetFrozenScrollOffset()
        {
            // The offset only applies to right-to-left layout. The index is the first scrolling
            // column, and its Left gives the width that the fixed and frozen columns take up; if
            // no such column exists, the offset is 0.
            if (RightToLeft != RightToLeft.Yes)
                return 0;

            int index = Cols.Frozen + Cols.Fixed;
            if (index < 1 || index >= Cols.Count)
                return 0;

            return Cols[index].Left;
        }

        private int GetHorzSbLineDownValue(int curPos, Rectangle rc)
        {
            for (int i = Cols.GetItemAt(rc.Right); i > -1 && i < Cols.Count; i++)
            {
                int x = Cols[i].Right;
                if (x > rc.Right)
                    return curPos + (x - rc.Right);
            }
            return curPos;
        }

        private int GetHorzSbLineUpValue(int curPos, Rectangle rc)
        {
            for (int i = Cols.GetItemAt(rc.Left); i >= 0; i--)
            {
                int x = Cols[i].Left;
                if (x < rc.Left)
                    return curPos + (x - rc.Left);
            }
            return curPos;
        }

        private int GetHorzSbPageDownValue(int curPos, Rectangle rc)
        {
            // This is the column version of row page-down: it starts two columns before the item
            // one page to the right. int.MaxValue means scroll to the far end.
            for (int i = Cols.GetItemAt(rc.Right + rc.Width) - 2; i > -1 && i < Cols.Count; i++)
            {
                int x = Cols[i].Right;
                if (x > rc.Right)
                    return curPos + (x - rc.Right);
            }
            return int.MaxValue;
        }

        private int GetHorzSbPageUpValue(int curPos, Rectangle rc)
        {
            // This is the column version of row page-up. The start is clamped to the last column,
            // column 0 is never tested, and 0 means scroll to the start.
            for (int i = Math.Min(Cols.Count - 1, Cols.GetItemAt(rc.Left - rc.Width) + 2); i > 0; i--)
            {
                int x = Cols[i].Left;
                if (x < rc.Left)
                    return curPos + (x - rc.Left);
            }
            return 0;
        }
        #endregion
    }
}
