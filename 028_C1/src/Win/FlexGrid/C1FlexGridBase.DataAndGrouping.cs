using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.CoditionalFormatting;
using C1.Util.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridBase : C1.Win.FlexGrid.Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ICustomLocalizer, IFormattableView, IFlexDataGrid, System.ComponentModel.ISupportInitialize
    {
        #region Data Binding

        /// <summary>
        /// Gets or sets the specific list in a DataSource object that the grid should display.
        /// </summary>
        /// <remarks>
        /// <para><b>DataMember</b> may be set freely when the data source implements 
        /// <see cref="System.Collections.IList"/>, <see cref="ITypedList"/>, or <see cref="IListSource"/> (where 
        /// <see cref="IListSource.ContainsListCollection"/> is true).</para> 
        /// <para>When the DataMember is set to 'null', the active grid list or table is used as the
        /// DataMember.</para></remarks>
        [
        C1Description("DataMember", "Gets or sets the specific list in a DataSource object that the grid should display."),
        C1Category("Data"),
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))
        ]
        public string DataMember
        {
            get { return _gridModel.GetDataMember(); }
            set { SetDataBinding(DataSource, value); }
        }

        /// <summary>
        /// Gets or sets the data source for the grid.
        /// </summary>
        /// <remarks>When you use the Visual Studio .NET Integrated Development Environment (IDE),
        /// you may use this property to specify any of the following objects as a data source:
        /// </remarks>
        /// <remarks><list type="bullet">
        /// <item><description><see cref="C1.Win.FlexGrid.C1FlexGrid"/>,
        /// </description></item>
        /// <item><description>Array.
        /// </description></item>
        /// <item><description><see cref="C1.Win.FlexGrid.GridModel"/>,
        /// </description></item>
        /// <item><description><see cref="System.Data.DataSet"/>, </description></item>
        /// <item><description><see cref="System.Data.DataTable"/>, and </description></item>
        /// <item><description><see cref="System.Data.DataViewManager"/>. </description></item>
        /// </list></remarks>
        [
        C1Description("DataSource", "Gets or sets the data source for the grid."),
        C1Category("Data"),
        DefaultValue(null),
        RefreshProperties(RefreshProperties.Repaint),
        AttributeProvider(typeof(IListSource))
        ]
        public object DataSource
        {
            get { return _gridModel.GetDataSource(); }
            set
            {
                Styles.ClearUnused();
                // Assigning another grid or a GridModel does not create a data binding. This grid
                // adopts that model directly, so both views share its rows and styles. Any other
                // value goes through SetDataBinding.
                C1FlexGridBase grid = value as C1FlexGridBase;
                GridModel dataModel = value as GridModel;

                if ((grid != null || dataModel != null))
                {
                    if (grid != null)
                        dataModel = grid._gridModel;

                    // Only one of the two casts can succeed inside this branch, so dataModel is
                    // never null here.
                    if (dataModel == null)
                        dataModel = new GridModel(this, 50, 10, 1, 1);

                    // The change handler is moved from the old model to the new one, so the old
                    // model no longer notifies this view.
                    if (_gridModel != null)
                        _gridModel.GridChanged -= OnGridChanged;

                    _gridModel = dataModel;

                    if (_gridModel != null)
                    {
                        _gridModel.View = this;
                        _gridModel.GridChanged += OnGridChanged;
                    }

                    UpdateScrollSize();
                    // Raising StyleChanged forces a full redraw with the adopted model's styles
                    // and layout.
                    OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.StyleChanged));
                    return;
                }
                SetDataBinding(value, DataMember);
            }
        }

        #endregion

        #region Grouping

        /// <summary>
        /// Gets or sets a collection of <see cref="GroupDescription"/> objects that describes
        /// how items are grouped.
        /// </summary>
        /// <remarks>
        /// <para>Use this property to set up grouped data.
        /// See <see cref="GroupDefinition"/> property for
        /// example code using this property to group data.
        /// </para>
        /// <para>
        /// If you bind the control to a <see cref="DataSource"/>,
        /// you can provide the <see cref="GroupDescription"/> objects
        /// through the interface directly implemented by the <b>DataSource</b>
        /// or by the <b>DataSource's</b> currency manager.
        /// </para>
        /// <para>
        /// If you provide the <see cref="GroupDescription"/> objects
        /// through the interface implemented by the <b>DataSource</b>,
        /// the <see cref="GroupDescription"/> objects are shared by the
        /// grid and all other controls bound to the same <b>DataSource</b>.
        /// </para>
        /// <para>
        /// If you provide the <see cref="GroupDescription"/> objects
        /// through the <b>currency manager</b>, the <see cref="GroupDescription"/>
        /// objects only affect this grid.
        /// </para>
        /// </remarks>
        /// <seealso cref="GroupDefinition"/>
        [
        C1Description("GroupDescriptions", "Gets or sets a collection of GroupDescription objects that describes how items are grouped."),
        C1Category("Data"),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public IList<GroupDescription> GroupDescriptions
        {
            get { return _groups; }
            set
            {
                _groups = value;
                UpdateGroups();
            }
        }

        /// <summary>
        /// Gets the footers.
        /// </summary>
        [
        C1Description("Footers", "Gets the footers."),
        C1Category("Data"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Footers Footers { get; private set; }

        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeFooters()
        {
            // The footers are serialized only when there is something to store, either
            // descriptions or the Fixed flag.
            return Footers.Descriptions.Count > 0 || Footers.Fixed == true;
        }

        /// <summary>
        /// Gets or sets the format string used to create group headers
        /// for each <see cref="GroupDescription"/>.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="GroupHeaderFormat"/> string may contain any of the following
        /// items (the curly brackets are required):</para>
        /// <list type="table">
        /// <item><term>{name}</term><description>The group's property name.</description></item>
        /// <item><term>{value}</term><description>The group's property value.</description></item>
        /// <item><term>{level}</term><description>The group's nesting level.</description></item>
        /// <item><term>{count}</term><description>The number of items in the group.</description></item>
        /// <item><term>{bar:length}</term><description>A bar with lengths proportional to the
        /// number of items in the group. The bar length may be between zero and <i>length</i> characters.</description></item>
        /// <item><term>{bar:&lt;n&gt;:length}</term><description>Same as above, but trims the
        /// bar at <i>n</i> chars.</description></item>
        /// </list>
        /// <para>The default value for this property is:</para>
        /// <code>
        ///   {name}: {value} ({count} items)
        /// </code>
        /// <para>Example:</para>
        /// <code>
        ///    // build a bar chart
        ///    grid.GroupHeaderFormat = "{name}: {value} " +
        ///        "\n{count} items ({bar:30}) " +
        ///        "\n{count} items ({bar:<20:30}) "; // width 30 trimmed at 20 chars
        ///    // build an ascending outline
        ///    grid.GroupHeaderFormat = "{name}: {value} ({bar:>30:30}) ";  // width 30 trimmed at 30 on the left
        /// </code>
        /// </remarks>
        [
        C1Description("GroupHeaderFormat", "Gets or sets the format string used to create group headers for each GroupDescription."),
        C1Category("Data"),
        DefaultValue("{name}: {value} ({count} items)")
        ]
        public string GroupHeaderFormat
        {
            get { return _groupHeaderFormat; }
            set
            {
                if (value != _groupHeaderFormat)
                {
                    _groupHeaderFormat = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Gets or sets the string used to represent null/empty values
        /// in group headers and filter editors.
        /// </summary>
        [
        C1Description("NullEmptyString", "Gets or sets the string used to represent null/empty values in group headers and filter editors."),
        C1Category("Data"),
        DefaultValue("(null);(empty)")
        ]
        public string NullEmptyString
        {
            // The setter splits on ';', so the first part is used for null values and the second
            // for empty values. A null value throws in Split, and a value with no ';' gives a
            // single part.
            get { return string.Join(";", _gridModel._nullEmptyString); }
            set { _gridModel._nullEmptyString = value.Split(';'); }
        }

        /// <summary>
        /// Gets or sets a value that determines whether grouped columns
        /// should be hidden automatically.
        /// </summary>
        /// <remarks>
        /// If the <see cref="HideGroupedColumns"/> property is set to true,
        /// the GroupBy fields will not be displayed (and the user will
        /// not be able to alter them in a way that changes the sort
        /// order). If <b>HideGroupedColumns</b> is false, the GroupBy fields
        /// will be visible. This means that the user will be able to change
        /// them and view different groupings of the grid's data. It is also
        /// possible to select the GroupBy fields and drag them to a different
        /// column in the grid.
        /// </remarks>
        [
        C1Description("HideGroupedColumns", "Gets or sets a value that determines whether grouped columns should be hidden automatically."),
        C1Category("Data"),
        DefaultValue(false)
        ]
        public bool HideGroupedColumns
        {
            get { return _hideGroupedCols; }
            set
            {
                if (value != _hideGroupedCols)
                {
                    _hideGroupedCols = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Occurs before the grid is grouped based on the value of the
        /// <see cref="GroupDescriptions"/> property.
        /// </summary>
        /// <remarks>
        /// The <see cref="BeforeGroupUpdate"/> event is not triggered
        /// when adding, removing, inserting, or modifying GroupDescriptions
        /// in the <see cref="GroupDescriptions"/> collection. It executes only
        /// when assigning a new value to the <see cref="GroupDescriptions"/>
        /// property.
        /// </remarks>
        [C1Description("BeforeGroupUpdate", "Occurs before the grid is grouped based on the value of the GroupDescriptions property.")]
        public event CancelEventHandler BeforeGroupUpdate;

        /// <summary>
        /// Raises the <see cref="BeforeGroupUpdate"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event 
        /// data.  To cancel the event, set <see cref="CancelEventArgs.Cancel"/> to 
        /// true.</param>
        protected virtual void OnBeforeGroupUpdate(CancelEventArgs e)
        {
            if (BeforeGroupUpdate != null)
            {
                BeforeGroupUpdate(this, e);
            }
        }

        /// <summary>
        /// Occurs after the grid is grouped based on the value of the
        /// <see cref="GroupDescriptions"/> property.
        /// </summary>
        /// <remarks>
        /// The <see cref="AfterGroupUpdate"/> event is not triggered
        /// when adding, removing, inserting, or modifying GroupDescriptions
        /// in the <see cref="GroupDescriptions"/> collection. It executes only
        /// when assigning a new value to the <see cref="GroupDescriptions"/>
        /// property.
        /// </remarks>
        [C1Description("AfterGroupUpdate", "Occurs after the grid is grouped based on the value of the GroupDescriptions property.")]
        public event EventHandler AfterGroupUpdate;

        /// <summary>
        /// Raises the <see cref="AfterGroupUpdate"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event 
        /// data.</param>
        protected virtual void OnAfterGroupUpdate(EventArgs e)
        {
            if (AfterGroupUpdate != null)
            {
                AfterGroupUpdate(this, e);
            }
        }

        internal void UpdateGroups()
        {
            // Guards against re-entry. Regrouping inserts subtotal and footer rows, which can
            // raise change notifications that would call back into this method. It also does
            // nothing while footers are being rebuilt or while the multi-row layout is refreshing
            // its data.
            if (!_updatingGroups && !_updatingFooters 
                && !MultiRow.RefreshingData
                )
            {
                // The flag is cleared in a finally block. If UpdateGroupsCore throws, for example
                // because a grouped property is not found, later calls to UpdateGroups still run.
                _updatingGroups = true;
                try
                {
                    UpdateGroupsCore();
                }
                finally
                {
                    _updatingGroups = false;
                }

                // Footers are rebuilt after every regroup, because ClearFooters in
                // UpdateGroupsCore removed them and the group rows have moved the end of the data.
                UpdateFooters();
            }
        }

        internal void UpdateFooters()
        {
            // While BeginUpdate is in effect, rebuilding footers is skipped. Footers that were
            // already cleared stay absent until the next call made outside the update.
            if (this.UpdateCount > 0)
            {
                return;
            }

            _updatingFooters = true;
            ClearFooters();

            if (this.Footers.Descriptions.Count > 0)
            {
                foreach (FooterDescription fd in this.Footers.Descriptions)
                {
                    // Each description inserts one footer row. An index outside the current rows
                    // is skipped, so that description gets no tracked row, and its saved height is
                    // not refreshed by ClearFooters.
                    int newFooterIndex = _gridModel.InsertFooterRow(fd, fd.Caption, 1);
                    int rowsCount = this.Rows.Count;
                    if (newFooterIndex >= 0 && newFooterIndex < rowsCount)
                    {
                        Row footerRow = Rows[newFooterIndex];
                        footerRow.Height = fd.RowHeight;
                        this.Footers.Rows.Add(footerRow);
                    }
                }
            }

            _updatingFooters = false;
        }

        internal void ClearFooters()
        {
            // Before removing the footer rows, each row's current height is copied back to its
            // description by position. This keeps heights the user has resized across a regroup.
            // The copy assumes that Footers.Rows[i] came from Descriptions[i].
            for (int i = 0; i < this.Footers.Rows.Count; i++)
            {
                if (i < this.Footers.Descriptions.Count)
                {
                    this.Footers.Descriptions[i].RowHeight = this.Footers.Rows[i].Height;
                }
                Rows.RemoveInternal(this.Footers.Rows[i], false, false);
            }
            this.Footers.Rows.Clear();
        }

        private void UpdateGroupsCore()
        {
            // When there is neither an old nor a new grouping, there is nothing to undo or apply.
            if (_groupsOld != null || _groups != null)
            {
                ClearFooters();
                // This is a reference comparison. Editing the same list in place leaves clr false,
                // so BeforeGroupUpdate and AfterGroupUpdate fire only when a different collection
                // is assigned, which matches the documented behavior.
                bool clr = _groups != _groupsOld;
                CancelEventArgs args = new CancelEventArgs();
                if (clr)
                    OnBeforeGroupUpdate(args);
                // Cancelling leaves _groups set to the new value while _groupsOld still holds the
                // applied grouping. The next regroup treats the old groups as current.
                if (args.Cancel)
                    return;

                using (this.DeferUpdate())
                {
                    IBindingListView lv = GetBindingList() as IBindingListView;
                    CurrencyManager cm = GetCurrencyManager();
                    // When a previous grouping exists, it is removed in full first: group rows are
                    // cleared, the sort is removed when grouping ends, and columns it hid are
                    // shown again. The new grouping is then applied to the ungrouped rows.
                    if (_groupsOld != null)
                    {
                        MergeWithOldGroups();
                        Subtotal(AggregateEnum.Clear);
                        // The list's sort is dropped only when grouping is removed entirely. When
                        // regrouping, the new ApplySort below replaces it.
                        if (_groups == null && lv != null && lv.SupportsAdvancedSorting)
                            lv.RemoveSort();
                        if (_hideGroupedColsOld)
                        {
                            foreach (var grp in _groupsOld)
                            {
                                Cols[grp.PropertyName].Visible = true;
                            }
                            // Hidden grouped columns may have pushed the tree column to the right,
                            // so it is reset to the first scrollable column once they are visible
                            // again.
                            this.Tree.Column = Cols.Fixed;
                        }
                        RemoveOutdatedGroups();
                        _groupsOld = null;
                    }
                    else
                    {
                        FirstGrouping();
                    }

                    if (_groups != null)
                    {
                        // sort items displayed within groups.
                        if (lv != null && lv.SupportsAdvancedSorting && cm != null)
                        {
                            // build sort description list
                            PropertyDescriptorCollection props = cm.GetItemProperties();
                            List<ListSortDescription> lsds = new List<ListSortDescription>();
                            List<int> columnsIndexes = new List<int>();
                            foreach (GroupDescription g in _groups)
                            {
                                PropertyDescriptor pd = props.Find(g.PropertyName, false);
                                if (g.SortDirection != null && pd != null)
                                {
                                    ListSortDescription lsd = new ListSortDescription(pd, g.SortDirection.Value);
                                    lsds.Add(lsd);
                                    columnsIndexes.Add(Cols.IndexOf(g.PropertyName));
                                }
                            }
                            // update grouped columns for sort glyphs
                            _sortColumnIndexes.Update(columnsIndexes, null);
                            // apply comparer
                            lv.ApplySort(new ListSortDescriptionCollection(lsds.ToArray()));
                        }
                        else if (!_gridModel.IsDataBound())
                        {
                            // For an unbound grid, rows are sorted in place with a comparer built
                            // from the group descriptions. The sort glyphs are then set only for
                            // columns that have a direction.
                            this.Sort(new GroupDescriptionsComparer(this));
                            List<SortFlags> sortFlags = new List<SortFlags>();
                            List<int> columnsIndexes = new List<int>();
                            foreach (GroupDescription group in this.GroupDescriptions)
                            {
                                var col = this.Cols[group.PropertyName];
                                if (group.SortDirection != null && col != null)
                                {
                                    sortFlags.Add((group.SortDirection.Value == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
                                    columnsIndexes.Add(col.Index);
                                }
                            }
                            // update grouped columns for sort glyphs
                            _sortColumnIndexes.Update(columnsIndexes, null);
                            _gridModel.ShowSortAt(sortFlags, columnsIndexes);
                        }

                        // hide group columns
                        _hideGroupedColsOld = _hideGroupedCols;
                        if (_hideGroupedCols)
                        {
                            foreach (GroupDescription group in _groups)
                            {
                                if (group.Group)
                                {
                                    Column col = Cols[group.PropertyName];
                                    if (col == null)
                                    {
                                        // An unknown property name throws after the sort has
                                        // already been applied, leaving the grid sorted but
                                        // ungrouped.
                                        throw new System.ArgumentException("Property not found: " + group.PropertyName);
                                    }
                                    col.Visible = false;
                                }
                            }
                        }

                        // move tree/outline away from first scrolling column
                        if (Tree.Style != TreeStyleFlags.None)
                        {
                            foreach (Column c in Cols)
                            {
                                if (c.Index >= Cols.Fixed && c.WidthDisplay > 0)
                                {
                                    Tree.Column = c.Index;
                                    break;
                                }
                            }
                        }

                        // group content
                        int level = 0;
                        foreach (GroupDescription group in _groups)
                        {
                            if (group.Group)
                            {
                                var col = Cols[group.PropertyName];
                                if (col == null)
                                {
                                    throw new ArgumentException("Property not found: " + group.PropertyName);
                                }
                                int c = col.SafeIndex;
                                Subtotal(AggregateEnum.None, level++, c, c, c, _groupHeaderFormat, AggregateFlags.ExcludeHiddenRows, RowColFlags.Node | RowColFlags.GroupHeader);
                            }
                        }

                        // If no description actually groups, the grouping is dropped, so later
                        // calls see it as ungrouped and the old-group cleanup is not repeated.
                        if (!HasRealGroups())
                            _groups = null;
                        _groupsOld = _groups;
                    }
                }

                if (clr)
                    OnAfterGroupUpdate(args);
            }
        }

        #endregion
        #region Row Details

        private void UpdateRowDetails()
        {
            if (_rowDetailProvider != null)
            {
                // The rows are rebuilt by shrinking to the fixed rows and then growing back.
                // Rows.Frozen is saved first and restored afterwards, because the shrink would
                // otherwise change the frozen count.
                int frozen = Rows.Frozen;
                int count = Rows.Count;
                Rows.SetCount(Rows.Fixed, false);
                if (_gridModel.IsDataBound())
                {
                    var source = _gridModel.DataSource._currencyManager;
                    // When the grid is bound, the new row count comes from the currency manager
                    // rather than from the old count, so the rows match the list after it has
                    // changed. For example, with 1 fixed row and 20 items this gives 21 rows.
                    Rows.SetCount(Rows.Fixed + source.Count, false);
                }
                else
                {
                    Rows.SetCount(count, false);
                }
                Rows.Frozen = frozen;

                // In VisibleWhenSelected mode, every selected row has its details expanded. When
                // the selection lands on a detail row itself, its parent row is the one that gets
                // expanded.
                if (_rowDetailsVisibilityMode == RowDetailsVisibilityMode.VisibleWhenSelected)
                {
                    CellRange cr = Selection;
                    for (int r = cr.TopRow; r <= cr.BottomRow; r++)
                    {
                        Row row = Rows[r];
                        RowWithDetails rowDetails = row as RowWithDetails;
                        if (rowDetails == null)
                        {
                            DetailRow drow = row as DetailRow;
                            if (drow != null)
                                rowDetails = drow.Parent;
                        }
                        if (rowDetails != null)
                            rowDetails.Collapsed = false; 
                    }
                }
            }
        }

        private void UpdateDetailControlsInViewRange(CellRange oldViewRange)
        {
            if (_rowDetailProvider != null)
            {
                RowCollection rows = Rows;
                // если область прокрутилась - пытаемся пересоздать контролы детальной строки в измененной области. При этом контрол строки в старой области офрмируем на удаление.
                if (!oldViewRange.Equals(_viewRange) && rows != null)
                {
                    // Walks the rows that were in view before the scroll, starting below the fixed
                    // and frozen rows. Detail controls still in the new view are created if
                    // missing, and those that scrolled out are removed. A detail row whose control
                    // holds the focus keeps its control, so scrolling does not take focus away
                    // from an editor inside it.
                    for (int r = Math.Max(oldViewRange.TopRow, rows.Fixed + rows.Frozen); r <= Math.Min(oldViewRange.BottomRow, rows.Count); r++)
                    {
                        // The loop bound is clamped to Rows.Count, which is one past the last row,
                        // so this check is what keeps the index inside the collection.
                        if (rows.Fixed <= r && r < rows.Count)
                        {
                            Row row = rows[r];
                            if (row != null)
                            {
                                DetailRow drow = row as DetailRow;
                                if (drow != null)
                                {
                                    if (row.IsVisible)
                                    {
                                        if (_viewRange.ContainsRow(row.Index))
                                            drow.CreateControlIfNotExist();
                                        else
                                        {
                                            if (!drow.ControlContainsFocus())
                                                drow.RemoveControlIfExist();
                                        }
                                    }
                                    else
                                        drow.RemoveControlIfExist();
                                }
                            }
                        }
                    }
                }
                // создаем или обновляем контрол-контейнер детальной строки в актуальной области.
                if (rows != null)
                {
                    // Makes sure every visible detail row in the current view range has its
                    // control. This runs even when the view did not scroll, so rows that were
                    // expanded or added in place also get their controls.
                    for (int r = Math.Max(_viewRange.TopRow, Rows.Fixed + Rows.Frozen); r <= Math.Min(_viewRange.BottomRow, Rows.Count); r++)
                    {
                        if (rows.Fixed <= r && r < rows.Count)
                        {
                            Row row = rows[r];
                            if (row != null)
                            {
                                DetailRow drow = row as DetailRow;
                                if (drow != null && row.IsVisible)
                                    drow.CreateControlIfNotExist();
                            }
                        }
                    }
                    
                }
            }
        }

        #endregion

        #region Group Def (save groups as string)

        /// <summary>
        /// Gets or sets an XML string containing the current grouping state
        /// represented by the <see cref="GroupDescriptions"/> property.
        /// </summary>
        /// <remarks>
        /// Use these properties to save the current grouping or initialize
        /// a <see cref="C1.Win.FlexGrid.C1FlexGrid">C1FlexGrid</see> control with grouping information.
        /// <para>
        /// <b>GroupDefinition</b> builds an XML string from the <see cref="GroupDescriptions"/> property
        /// (or vice versa). 
        /// </para>
        /// <para>
        /// You may use these properties to persist your grouping settings in 
        /// the Windows registry, a profile file, or other storages (just write
        /// the string returned by <b>GroupDefinition</b> and read it back when the
        /// application restarts).
        /// </para>
        /// <para>
        /// The following example groups data by country and company and sorts in
        /// descending order by country:
        /// <code>
        ///    grid.GroupDescriptions = new GroupDescription[]
        ///    {
        ///       new GroupDescription("Country", ListSortDirection.Descending, true),
        ///       new GroupDescription("Company", null, true)
        ///    };
        ///    grid.HideGroupedColumns = true;
        /// </code></para>
        /// </remarks>
        /// <seealso cref="GroupDescriptions"/>
        [
        C1Description("GroupDefinition", "Gets or sets an XML string containing the current grouping state."),
        Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        C1Category("Behavior")]
        public string GroupDefinition
        {
            get { return GetGroupDefinition(); }
            set { SetGroupDefinition(value); }
        }

        private string GetGroupDefinition()
        {
            StringBuilder sb = new StringBuilder();
            var settings = new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                NewLineHandling = NewLineHandling.Entitize,
                OmitXmlDeclaration = true
            };
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                IList<GroupDescription> groupDescriptions = this.GroupDescriptions;
                if (groupDescriptions != null)
                {
                    w.WriteStartElement("GroupDescriptions");
                    foreach (GroupDescription g in groupDescriptions)
                    {
                        w.WriteStartElement("GroupDescription");
                        string s = g.PropertyName;
                        if (!string.IsNullOrEmpty(s))
                        {
                            w.WriteAttributeString("PropertyName", s);
                        }
                        ListSortDirection? sortProp = g.SortDirection;
                        // A missing SortDirection attribute is written for a null direction. When
                        // read back, that gives a group that does not sort.
                        if ((sortProp != null) && (sortProp.HasValue == true))
                        {
                            w.WriteAttributeString("SortDirection", sortProp.ToString());
                        }
                        // Group is always written, as "True" or "False". The reader treats
                        // anything other than "false", ignoring case, as true.
                        w.WriteAttributeString("Group", g.Group.ToString());

                        // Mouse-sort groups are marked so they can be rebuilt as
                        // MouseSortGroupDescription when read back.
                        var mouseGroup = g as MouseSortGroupDescription;
                        if (mouseGroup != null)
                        {
                            w.WriteAttributeString("MouseSort", bool.TrueString);
                        }

                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
            }
            return sb.ToString();
        }

        private void SetGroupDefinition(string groupDef)
        {
            // A null or empty string clears the grouping instead of being parsed.
            if (string.IsNullOrEmpty(groupDef))
            {
                GroupDescriptions = null;
                return;
            }
            XmlReader r = XmlReader.Create(new StringReader(groupDef));
            var gdc = new List<GroupDescription>();
            while (r.Read())
            {
                if ((r.NodeType == XmlNodeType.Element) && (r.Name == "GroupDescription"))
                {
                    string prop = r.GetAttribute("PropertyName");
                    ListSortDirection? sortMode = null;
                    string s = r.GetAttribute("SortDirection");
                    if (s != null)
                    {
                        // Enum.Parse is case-sensitive and throws on a name it does not recognize,
                        // so an unknown SortDirection makes the whole assignment fail.
                        sortMode = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), s);
                    }

                    bool groupMode = true;
                    s = r.GetAttribute("Group");
                    if (s != null)
                    {
                        groupMode = !s.ToLower().Equals("false");
                    }

                    bool mouseSort = false;
                    string mouseSortStr = r.GetAttribute("MouseSort");
                    if (!string.IsNullOrEmpty(mouseSortStr))
                    {
                        mouseSort = mouseSortStr.ToLower().Equals(bool.TrueString.ToLower());
                    }

                    // Entries without PropertyName are skipped. A mouse-sort entry without a
                    // SortDirection is also dropped.
                    if (!string.IsNullOrEmpty(prop))
                    {
                        if (mouseSort)
                        {
                            if (sortMode != null)
                            {
                                gdc.Add(new MouseSortGroupDescription(prop, sortMode.Value));
                            }
                        }
                        else
                        {
                        gdc.Add(new GroupDescription(prop, sortMode, groupMode));
                    }
                }
            }
            }
            // When no entry was usable, the grouping is cleared through the GroupDefinition
            // property. That calls this method again with null, which sets GroupDescriptions to
            // null.
            if (gdc.Count > 0)
            {
                GroupDescriptions = gdc;
            }
            else
            {
                GroupDefinition = null;
            }
        }
        #endregion
        private IBindingList GetBindingList()
        {
            return _gridModel.DataSource?._bindingList;
        }

        private System.Windows.Forms.CurrencyManager GetCurrencyManager()
        {
            return _gridModel.DataSource?._currencyManager;
        }

        /// <summary>
        /// Establishes a new data binding for the grid.
        /// </summary>
        /// <param name="dataSource">The new data source.</param>
        /// <param name="dataMember">The new data member.</param>
        /// <remarks>
        /// This method fires three events: <see cref="DataBindingComplete"/>, 
        /// <see cref="DataSourceChanged"/> and <see cref="DataMemberChanged"/>.
        /// </remarks>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.SetDataBinding(dataSource, dataMember, false);
        }

        /// <summary>
        /// Establishes a new data binding for the grid. Optionally preserves current layout while setting new binding
        /// </summary>
        /// <param name="dataSource">The new data source.</param>
        /// <param name="dataMember">The new data member.</param>
        /// <param name="preserveLayout">Preserves columns and styles.</param>
        public void SetDataBinding(object dataSource, string dataMember, bool preserveLayout)
        {
            // These reference and string comparisons are made before binding, so the
            // DataSourceChanged and DataMemberChanged events fire only for values that actually
            // changed. DataBindingComplete always fires.
            bool source = dataSource != this.DataSource, member = dataMember != this.DataMember;

            bool oldInit = _initializing;
            // _initializing is temporarily set to preserveLayout for the binding call, then
            // restored to its earlier value.
            _initializing = preserveLayout;
            _gridModel.SetDataBinding(this, dataSource, dataMember);
            _initializing = oldInit;

            if (source)
                OnDataSourceChanged(EventArgs.Empty);
            if (member)
                OnDataMemberChanged(EventArgs.Empty);
            OnDataBindingComplete(EventArgs.Empty);
        }

        #region data properties

        /// <summary>
        /// Gets or sets whether column widths are automatically adjusted
        /// when data is loaded.
        /// </summary>
        /// <remarks>
        /// This property is usually used during the design stage only.
        /// Setting it to true on a live grid will make it unresponsive
        /// to the user when new rows are added while the application
        /// is running.
        /// </remarks>
        [
        C1Description("AutoResize", "Gets or sets whether column widths are automatically adjusted when data is loaded."),
        C1Category("Data"),
        DefaultValue(false)
        ]
        public bool AutoResize
        {
            get { return _autoResize; }
            set { _autoResize = value; }
        }

        /// <summary>
        /// Gets or sets whether columns are automatically created
        /// when the grid is bound to a data source.
        /// </summary>
        [C1Description("AutoGenerateColumns", "Gets or sets whether columns are automatically created when the grid is bound to a data source."),
        C1Category("Data"),
        DefaultValue(true)
        ]
        public bool AutoGenerateColumns
        {
            get { return _autoGenColumns; }
            set { _autoGenColumns = value; }
        }

        #endregion

        #region Aggregate

        /// <summary>
        /// Returns an aggregate for the given cells.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="rg">Range to aggregate.</param>
        /// <param name="flags">A combination of one or more C1.Win.FlexGrid.AggregateFlags values.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType, CellRange rg, AggregateFlags flags)
        {
            // None, Clear and Percent are rejected here, because they are subtotal modes and not
            // aggregates that yield a single value.
            if (aggType == AggregateEnum.None ||
                aggType == AggregateEnum.Clear ||
                aggType == AggregateEnum.Percent)
            {
                throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
            }

            return (double)_gridModel.Aggregate(aggType, rg, flags);
        }

        /// <summary>
        /// Returns an aggregate for a cell range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="topRow">Start row of the range to aggregate.</param>
        /// <param name="leftCol">Start column of the range to aggregate.</param>
        /// <param name="bottomRow">End row of the range to aggregate.</param>
        /// <param name="rightCol">End column of the range to aggregate.</param>
        /// <param name="flags">A combination of one or more C1.Win.FlexGrid.AggregateFlags values.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol, AggregateFlags flags)
        {
            CellRange rg = new CellRange(_gridModel, topRow, leftCol, bottomRow, rightCol);
            return Aggregate(aggType, rg, flags);
        }

        /// <summary>
        /// Returns an aggregate of the selected cells.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="flags">A combination of one or more C1.Win.FlexGrid.AggregateFlags values.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType, AggregateFlags flags)
        {
            // In ListBox mode, the whole rows are selected. Setting r1 and r2 to -1 passes the
            // selection on with its row bounds replaced by -1. This path goes through the
            // CellRange overload, so the argument check still runs for it.
            if (SelectionMode == SelectionModeEnum.ListBox)
            {
                var rgSel = Selection;
                rgSel.r1 = rgSel.r2 = -1;
                return Aggregate(aggType, rgSel, flags);
            }

            if (aggType == AggregateEnum.None ||
                aggType == AggregateEnum.Clear ||
                aggType == AggregateEnum.Percent)
            {
                throw new ArgumentException(RuntimeStrings.Errors.InvalidAggregateEnumValue, "aggType");
            }

            // With more than one selection, the aggregate covers all of the normalized selection
            // ranges.
            return (double)_gridModel.Aggregate(aggType, GetSelectionsNormalized(), flags);
        }

        /// <summary>
        /// Returns an aggregate of the selected cells.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType)
        {
            return Aggregate(aggType, AggregateFlags.None);
        }

        /// <overload>Calculates an aggregate for a cell range.</overload>
        /// <summary>
        /// Returns an aggregate for the given cells.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="rg">Range to aggregate.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType, CellRange rg)
        {
            return Aggregate(aggType, rg, AggregateFlags.None);
        }

        /// <summary>
        /// Returns an aggregate for a cell range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="topRow">Start row of the range to aggregate.</param>
        /// <param name="leftCol">Start column of the range to aggregate.</param>
        /// <param name="bottomRow">End row of the range to aggregate.</param>
        /// <param name="rightCol">End column of the range to aggregate.</param>
        /// <returns>A double containing the calculated aggregate value.</returns>
        public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return Aggregate(aggType, topRow, leftCol, bottomRow, rightCol, AggregateFlags.None);
        }

        #endregion

        #region Subtotal ------------------------------------------------------

        internal void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options, RowColFlags rowFlag)
        {
            BeginUpdate();
            this._gridModel.Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, rowFlag);
            EndUpdate();
        }

        /// <overload>Inserts a row within a data range containing subtotals for the range.</overload>
        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupFrom">Start of the range to subtotal.</param>
        /// <param name="groupTo">End of the range to subtotal.</param>
        /// <param name="totalOn">Column that stores the result.</param>
        /// <param name="caption">Row caption.</param>
        /// <param name="options">One or more <see cref="C1.Win.FlexGrid.AggregateFlags"/> values.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options)
        {
            Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, RowColFlags.Subtotal);
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupFrom">Start of the range to subtotal.</param>
        /// <param name="groupTo">End of the range to subtotal.</param>
        /// <param name="totalOn">Column that stores the result.</param>
        /// <param name="caption">Row caption.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption)
        {
            Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, AggregateFlags.None);
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupOn">Column that defines the range to subtotal.</param>
        /// <param name="totalOn">Column that stores the result.</param>
        /// <param name="caption">Row caption.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn, string caption)
        {
            BeginUpdate();
            // When the group column is scrollable, the grouping range starts at the first
            // scrollable column. Otherwise it starts at column 0. For example, with 1 fixed column
            // and groupOn 3, rows are grouped on columns 1 to 3.
            int fixedCols = groupOn >= Cols.Fixed ? Cols.Fixed : 0;
            // A group column of -1 also sets the start to -1. Subtotal(aggType) uses this form to
            // ask for a single total row.
            if (groupOn == -1)
            {
                fixedCols = -1;
            }
            _gridModel.Subtotal(aggType, level, fixedCols, groupOn, totalOn, caption, AggregateFlags.None, RowColFlags.Node);
            EndUpdate();
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupOn">Column that defines the range to subtotal.</param>
        /// <param name="totalOn">Column that stores the result.</param>
        public void Subtotal(AggregateEnum aggType, int level, int groupOn, int totalOn)
        {
            Subtotal(aggType, level, groupOn, totalOn, null);
        }

        /// <summary>
        /// Inserts a total row at the end of the grid.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        public void Subtotal(AggregateEnum aggType)
        {
            Subtotal(aggType, -1, -1, -1, -1, null);
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupFrom">Name of the first column that defines the range
        /// to subtotal.</param>
        /// <param name="groupTo">Name of the last column that defines the range
        /// to subtotal.</param>
        /// <param name="totalOn">Name of the column that stores the result.</param>
        /// <param name="caption">Row caption.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupFrom, string groupTo, string totalOn, string caption)
        {
            int groupFromIdx = Cols.IndexOf(groupFrom, true);
            int groupToIdx = Cols.IndexOf(groupTo, true);
            int totalOnIdx = Cols.IndexOf(totalOn, true);
            Subtotal(aggType, level, groupFromIdx, groupToIdx, totalOnIdx, caption);
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupOn">Name of the column that defines the range to subtotal.</param>
        /// <param name="totalOn">Name of the column that stores the result.</param>
        /// <param name="caption">Row caption.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn, string caption)
        {
            // A null or empty group column name maps to -1, which gives a grand total instead of a
            // lookup failure.
            int groupOnIdx = (!string.IsNullOrEmpty(groupOn)) ? Cols.IndexOf(groupOn, true) : -1;
            int totalOnIdx = Cols.IndexOf(totalOn, true);
            Subtotal(aggType, level, groupOnIdx, totalOnIdx, caption);
        }

        /// <summary>
        /// Inserts a row within a data range containing subtotals for the range.
        /// </summary>
        /// <param name="aggType">One of the <see cref="C1.Win.FlexGrid.AggregateEnum"/> values.</param>
        /// <param name="level">Indicates how nested the subtotal row is.</param>
        /// <param name="groupOn">Name of the column that defines the range to subtotal.</param>
        /// <param name="totalOn">Name of the column that stores the result.</param>
        public void Subtotal(AggregateEnum aggType, int level, string groupOn, string totalOn)
        {
            Subtotal(aggType, level, groupOn, totalOn, null);
        }

        /// <summary>
        /// Gets or sets whether node rows appear above or below the data.
        /// </summary>
        [
        C1Description("SubtotalPosition", "Gets or sets whether node rows appear above or below the data."),
        C1Category("Behavior"),
        DefaultValue(SubtotalPositionEnum.AboveData)
        ]
        public SubtotalPositionEnum SubtotalPosition
        {
            get { return _gridModel.SubtotalPosition; }
            set 
            { 
                BeginUpdate();
                _gridModel.SubtotalPosition = value;
                EndUpdate();
            }
        }
        #endregion

        #region ItemManipulation


        /// <summary>
        /// Appends the string to the end of the grid's items list.
        /// </summary>
        /// <overloads>
        /// Adds items to the grid.
        /// </overloads>
        /// <param name="item">A string that may contain a list of values separated by tabs.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.Row"/> that represents the row added to the grid.</returns>
        public Row AddItem(string item)
        {
            return AddItem(item, Rows.Count);
        }

        /// <summary>
        /// Appends an item to the end of the grid's items list.
        /// </summary>
        /// <param name="items">An array of objects to add to the grid's list of items.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.Row"/> that represents the row added to the grid.</returns>
        public Row AddItem(object[] items)
        {
            return AddItem(items, Rows.Count, 0);
        }

        /// <summary>
        /// Inserts an item into the grid's items list at the specified index.
        /// </summary>
        /// <param name="item">A string that may contain a list of values separated by tabs.</param>
        /// <param name="index">The zero-based index where the item should be inserted in the grid's items list.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.Row"/> that represents the row added to the grid.</returns>
        public Row AddItem(string item, int index)
        {
            Row row = Rows.Insert(index);
            if (item == null)
            {
                return row;
            }
            // Only the first clipboard separator is used. Extra values beyond the column count are
            // dropped, and values fill from column 0, including the fixed columns.
            string[] parsedItems = item.Split(ClipSeparators[0]);
            for (int i = Math.Min(parsedItems.Length, Cols.Count), j = 0; j < i; j++)
            {
                SetData(index, j, parsedItems[j], true);
            }
            return row;
        }

        /// <summary>
        /// Inserts an item into the grid's items list at the specified index.
        /// </summary>
        /// <param name="items">An array of objects to add to the grid's list of items.</param>
        /// <param name="rowIndex">The zero-based row index where the item should be inserted 
        /// in the grid's items list.</param>
        /// <param name="colIndex">The zero-based column index where the item should be inserted 
        /// in the grid's items list.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.Row"/> that represents the row added to the grid.</returns>
        public Row AddItem(object[] items, int rowIndex, int colIndex)
        {
            Row row = Rows.Insert(rowIndex);
            for (int i = 0; i < items.Length; i++)
            {
                int col = colIndex + i;
                // Items that would fall past the last column are dropped, not wrapped.
                if (col >= Cols.Count)
                {
                    break;
                }
                SetData(rowIndex, col, items[i], true);
            }
            return row;
        }

        /// <summary>
        /// Removes the item at the end of the listbox. 
        /// </summary>
        /// <overloads>
        /// Removes items from the grid. 
        /// </overloads>
        public void RemoveItem()
        {
            // On an empty grid this passes -1.
            RemoveItem(Rows.Count - 1);
        }

        /// <summary>
        /// Removes the item at the specified index from the grid's items list.
        /// </summary>
        /// <param name="index">The zero-based index where the item should be removed from the grid's items list.</param>
        public void RemoveItem(int index)
        {
            Rows.Remove(index);
        }
        #endregion

        #region PrintGrid

        /// <summary>
        /// Starts printing grid.
        /// </summary>
        /// <param name="docName">The name of the docName to appear in print manager.</param>
        /// <param name="flags">The <see cref="PrintGridFlags"/> values.</param>
        /// <returns>bool value representing the success of the operation.</returns>
        public bool PrintGrid(String docName, PrintGridFlags flags)
        {
            try
            {
                // A print failure never throws to the caller. It is reported through GridError and
                // returns false. A message box appears only if no handler set Handled and the
                // process is interactive.
                return _printer.Print(docName, flags);
            }
            catch (Exception ex)
            {
                GridErrorEventArgs args = new GridErrorEventArgs(-1, -1, ex, false);
                OnGridError(args);
                if (!args.Handled && Environment.UserInteractive)
                {
                    MessageBox.Show(ex.Message, RuntimeStrings.Errors.CannotPrint,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return false;
            }
        }

        /// <summary>
        /// Starts printing grid.
        /// </summary>
        /// <param name="docName">The name of the docName to appear in print manager.</param>
        /// <param name="flags">The <see cref="PrintGridFlags"/> values.</param>
        /// <param name="header">The header to be printed on the top of the page.</param>
        /// <param name="footer">The footer to be printed on the bottom of the page.</param>
        /// <returns>bool value representing the success of the operation.</returns> 
        public bool PrintGrid(String docName, PrintGridFlags flags, String header, String footer)
        {
            // Header and footer stay on the printer after the call, so they also apply to later
            // PrintGrid calls.
            _printer.Header = header;
            _printer.Footer = footer;
            return PrintGrid(docName, flags);
        }


        /// <summary>
        /// Starts printing grid.
        /// </summary>
        /// <param name="docName">The name of the docName to appear in print manager.</param>
        /// <returns>bool value representing the success of the operation.</returns>
        public bool PrintGrid(String docName)
        {
            return PrintGrid(docName, PrintGridFlags.ActualSize);
        }


        /// <summary>
        /// Gets an object that allows customizing print settings.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridPrinter PrintParameters { get { return _printer; } }

        #endregion

        /// <summary>
        /// Represents a value indicating whether the column filter icon is displayed. 
        /// </summary>
        [
        C1Description("ShowFilterIcon", "Represents a value indicating whether the column filter icon is displayed."),
        C1Category("Behavior"),
        DefaultValue(FilterIconVisibility.Default)]
        public FilterIconVisibility ShowFilterIcon
        {
            get { return _showFilterIcon; }
            set
            {
                if (value != _showFilterIcon)
                {
                    _showFilterIcon = value;
                    Invalidate();
                }
            }
        }

        #region Drag & Drop -- enhanced

        /// <summary>
        /// Gets or sets a value that determines if the control can accept data 
        /// that the user drags onto it.
        /// </summary>
        [C1Description("DropMode", "Gets or sets a value that determines if the control can accept data that the user drags onto it."),
        DefaultValue(DropModeEnum.None),
        C1Category("Behavior")]
        public DropModeEnum DropMode
        {
            get { return _dropHandler.Mode; }
            set { _dropHandler.Mode = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines if the user can drag data from the control.
        /// </summary>
        [C1Description("DragMode", "Gets or sets a value that determines if the user can drag data from the control."),
        DefaultValue(DragModeEnum.Manual),
        C1Category("Behavior")]
        public DragModeEnum DragMode
        {
            get { return _dragHandler.Mode; }
            set { _dragHandler.Mode = value; }
        }

        /// <summary>
        /// Gets or sets whether the control can accept data the user drags onto it.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether user can add rows to the end of the grid by typing into the last row.
        /// </summary>
        [C1Description("AllowAddNew", "Allow user to add rows by typing into the last row."),
        DefaultValue(false), 
        C1Category("Behavior")]
        public bool AllowAddNew
        {
            get { return AddNewHandler.AllowAddNew; }
            set { AddNewHandler.AllowAddNew = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can delete rows by selecting them and pressing the DEL key.
        /// </summary>
        [C1Description("AllowDelete", "Allow user to delete rows by selecting them and pressing the DEL key."),
        DefaultValue(false), 
        C1Category("Behavior")]
        public bool AllowDelete
        {
            get { return AddNewHandler.AllowDelete; }
            set { AddNewHandler.AllowDelete = value; }
        }

        /// <summary>
        /// Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc).
        /// </summary>
        /// <remarks>
        /// Use this property to customize the images used inside the grid.
        /// </remarks>
        [C1Description("Glyphs", "Gets the collection of control glyphs (images used to show sorting, CheckBoxes, etc)."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridGlyphs Glyphs
        {
            get { return _gridModel._glyphs; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the grid handles the
        /// clipboard keys (cut/copy/paste) automatically.
        /// </summary>
        /// <remarks>
        /// The clipboard keys are Ctrl+C (copy), Ctrl+V (paste), Ctrl+X (cut),
        /// Ctrl+B (toggle bold), and Ctrl+U (toggle underline).
        /// </remarks>
        [C1Description("AutoClipboard", "Automatically handle the clipboard keys (cut/copy/paste)."),
        DefaultValue(false),
        C1Category("Behavior")]
        public bool AutoClipboard
        {
            get { return _autoClipboard; }
            set { _autoClipboard = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="IComparer"/> object used to compare item labels.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public IComparer CustomComparer
        {
            get { return this._gridModel._customComparer; }
            set { this._gridModel._customComparer = value; }
        }

        #region EditOptions --------------------------------------------------

        /// <summary>
        /// Gets or sets flags that affect the grid's editing behavior.
        /// </summary>
        [C1Description("EditOptions", "Gets or sets flags that affect the grid's editing behavior."),
        C1Category("Behavior"),
        DefaultValue(EditFlags.All),
        Editor("C1.Win.Design.FlagEditor", typeof(System.Drawing.Design.UITypeEditor))
        ]
        public EditFlags EditOptions
        {
            get { return _editHandler._options; }
            set { _editHandler._options = value; }
        }

        internal bool GetEditOption(EditFlags flag)
        {
            return (EditOptions & flag) != 0;
        }
        #endregion

        #region GridModel redirects
        /// <summary>
        /// Gets a value indicating if the specified cell is the cell cursor.
        /// </summary>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        public virtual bool IsCellCursor(int row, int col)
        {
            return _gridModel.IsCellCursor(row, col);
        }

        /// <summary>
        /// Gets a value indicating whether the specified cell is fixed (non-scrollable).
        /// </summary>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        public virtual bool IsCellFixed(int row, int col)
        {
            return _gridModel.IsCellFixed(row, col);
        }

        /// <overload>Returns a value indicating whether a cell is selected.</overload>
        /// <summary>
        /// Returns a value indicating whether the specified cell is currently selected.
        /// </summary>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        public virtual bool IsCellSelected(int row, int col)
        {
            return _gridModel.IsCellSelected(row, col);
        }


        /// <summary>
        /// Returns a value indicating whether a given row and column indices
        /// describe a valid cell.
        /// </summary>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        /// <returns>True if the row and column indices are inside the grid's range.</returns>
        public virtual bool IsCellValid(int row, int col)
        {
            return !_gridModel.IsBadRowCol(row, col);
        }

        #endregion

        #region Highlight manipulations
        /// <summary>
        /// Gets a value indicating whether the specified cell is highlighted.
        /// </summary>
        /// <remarks>
        /// This method is used to draw the grid. It exists mainly because the
        /// rules to highlight selections when the grid loses the focus are somewhat complicated.
        /// <para>A cell is highlighted when: the grid's <see cref="HighLight"/> mode allows highlighting,
        /// the cell is selected, the cell is not fixed, and either the cell is not the cursor, or
        /// it is the cursor while no editor is active and the grid is not focused or
        /// <see cref="FocusRect"/> is None.</para>
        /// <para>This means that the highlight of the cursor cell is turned off while the grid is focused
        /// and shows a focus rectangle, and while the cell is being edited.</para>
        /// </remarks>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        public virtual bool IsCellHighlighted(int row, int col)
        {
            // not if selection or .HighLight prohibit it
            if (HighLight == HighLightEnum.Never)
                return false;
            // WithFocus uses ContainsFocus, so the selection stays highlighted while an editor
            // child control has the focus.
            if (HighLight == HighLightEnum.WithFocus && !ContainsFocus)
                return false;

            // not if fixed
            if (IsCellFixed(row, col))
                return false;

            // not if not selected
            if (!IsCellSelected(row, col))
                return false;

            // if cell cursor...
            if (_gridModel.IsCellCursor(row, col))
            {
                // no highlight if the focus rect is shown and we have the focus
                if (_focusRect != FocusRectEnum.None && Focused)
                {
                    return false;
                }

                // no highlight if editing
                if (Editor != null)
                {
                    return false;
                }
            }

            // ok, highlight
            return true;
        }

        /// <summary>
        /// Determines when specified column header cell should be highlighted.
        /// </summary>
        /// <param name="row">Row index to check.</param>
        /// <param name="col">Column index to check.</param>
        /// <returns>True if the cell should be highlighted otherwise false.</returns>
        public virtual bool IsCellSelectedColumnHeader(int row, int col)
        {
            // Only header cells over scrollable columns qualify, and only when there is a current
            // column.
            if (row >= Rows.Fixed || col < Cols.Fixed || this.Col < 0)
            {
                return false;
            }

            if (this.ShowThemedHeaders == ShowThemedHeadersEnum.None || this.ShowThemedHeaders == ShowThemedHeadersEnum.Rows)
            {
                return false;
            }
            else if (this.ShowThemedHeaders == ShowThemedHeadersEnum.SelectedOnly)
            {
                // In SelectedOnly mode, only the header above the cursor column is highlighted.
                // The cursor's Y is compared with the current row, so this matches only when the
                // cursor sits on that row.
                var selCursor = SelHandler.GetCursor();
                return selCursor.X == col && selCursor.Y == this.Row;
            }

            return this.IsCellSelected(this.Row, col);
        }

        #endregion
    }

}
