using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using System.Reflection;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a single column in the <see cref="C1.Win.FlexGrid.C1FlexGrid"/>
    /// control.
    /// </summary>
    [TypeConverter(typeof(Util.DisablePropConverter))]
    public class Column : RowCol, IDisposable
    {
        /// <summary>
        /// Set only by Dispose(bool). Later calls return early, so the sparkline is disposed at
        /// most once.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// Gets or sets the maximum number of characters the user can type or paste into the TextBoxBase-based editor.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.MaxLength", "The maximum number of characters the user can type or paste into the TextBoxBase-based editor.")]
        [DefaultValue(-1)]
        public int MaxLength { get; set; } = -1;

        /// <summary>
        /// With no collection, _coll stays null, so Index reports -1 until the column is placed in
        /// a grid.
        /// </summary>
        internal Column()
        {
        }

        /// <summary>
        /// DataIndex below does not read this stored index. It works out its value again from the
        /// name or the current position.
        /// </summary>
        internal Column(ColumnCollection coll, int index)
        {
            this._coll = coll;
            this._dataIndex = index;
        }

        /// <summary>
        /// Releases the resources used by the <see cref="Column"/>.
        /// </summary>
        ~Column()
        {
            // Finalization passes false, so the sparkline object is not touched from the finalizer
            // thread.
            Dispose(false);
        }

        /// <summary>
        /// Gets or sets a value for this column in the specified bound row.
        /// </summary>
        [Browsable(false)]
        public object this[int rowIndex]
        {
            get
            {
                // rowIndex counts fixed rows. The column position is read from Index on every
                // call, so the indexer follows column moves.
                return this.OwnerGrid.GetData(rowIndex, this.Index);
            }
            set
            {
                this.OwnerGrid.SetData(rowIndex, this.Index, value);
            }
        }

        /// <summary>
        /// Gets the position of the left edge of the column in a scrollable area.
        /// </summary>
        [Browsable(false)]
        public int Left
        {
            get { return this.Beg; }
        }

        /// <summary>
        /// Gets the position of the right edge of the column in a scrollable area.
        /// </summary>
        [Browsable(false)]
        public int Right
        {
            get { return this.End; }
        }

        /// <summary>
        /// Gets or sets the width for this column (-1 means use default width).
        /// </summary>
        [C1Description("RC.Width", "Gets or sets the width for this column (-1 means use default width).")]
        [C1Category("Layout")]
        [DefaultValue(-1)]
        public int Width
        {
            get
            {
                return this.Size;
            }
            set
            {
                // An explicit width drops any star width, so the fixed Size is what layout uses
                // afterwards.
                _szStar = null;
                this.Size = value;
            }
        }
        /// <summary>
        /// Gets or sets the star-width for this column.
        /// </summary>
        [C1Description("RC.StarWidth", "Gets or sets the star-width for this column.")]
        [C1Category("Layout")]
        [DefaultValue(null)]
        public string StarWidth
        {
            get
            {
                return _szStar;
            }
            set
            {
                // Empty text is turned into null, so "" and null compare equal below and both
                // clear star sizing.
                if (string.IsNullOrEmpty(value))
                    value = null;
                // The pattern is not anchored, so any text that contains a '*' is accepted, e.g.
                // "2*", ".5*" or "*". Text without a '*' is ignored and the previous star width is
                // kept.
                if (value == null || Regex.Match(value, @"[0-9]*\.?[0-9]*\*").Length > 0)
                {
                    // Repeating the same value does not mark the grid dirty or trigger a relayout.
                    if (_szStar != value)
                    {
                        _szStar = value;
                        SetDirty();
                        NotifyViews(GridChangedTypeEnum.GridChanged);
                    }
                }
            }
        }
        string _szStar;

        /// <summary>
        /// Gets or sets the minimum width to use when star-sizing this column.
        /// </summary>
        [C1Description("RC.MinWidth", "Gets or sets the minimum width to use when star-sizing this column.")]
        [C1Category("Layout")]
        [DefaultValue(-1)]
        public int MinWidth
        {
            get
            {
                return _szMin;
            }
            set
            {
                // -1 is the default. Any other value is stored as given, and only a real change
                // marks the grid dirty.
                if (value != _szMin)
                {
                    _szMin = value;
                    SetDirty();
                    NotifyViews(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum width to use when star-sizing this column.
        /// </summary>
        [C1Description("RC.MaxWidth", "Gets or sets the maximum width to use when star-sizing this column.")]
        [C1Category("Layout")]
        [DefaultValue(-1)]
        public int MaxWidth
        {
            get
            {
                return _szMax;
            }
            set
            {
                // Same rules as MinWidth. The two limits are stored independently of each other.
                if (value != _szMax)
                {
                    _szMax = value;
                    SetDirty();
                    NotifyViews(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        int _szMin = -1;
        int _szMax = -1;

        /// <summary>
        /// Gets or sets the aggregate to display on group rows for this column.
        /// </summary>
        [C1Description("RC.Aggregate", "Gets or sets the aggregate to display on group rows for this column.")]
        [C1Category("Data")]
        [DefaultValue(AggregateEnum.None)]
        public AggregateEnum Aggregate
        {
            get
            {
                return _agg;
            }
            set
            {
                if (value != _agg)
                {
                    _agg = value;
                    NotifyViews(GridChangedTypeEnum.GridChanged);
                }
            }
        }
        AggregateEnum _agg;


        /// <summary>
        /// Gets or sets the group expression for column.
        /// </summary>
        [C1Description("RC.GroupExpression", "Gets or sets the group expression for column.")]
        [C1Category("Behavior")]
        [DefaultValue("")]
        [Browsable(true)]
        public string GroupExpression
        {
            get
            {
                return _groupExpression;
            }
            set
            {
                if (_groupExpression != value)
                {
                    _groupExpression = value;
                    // Row -1 together with the column index addresses the whole column in the
                    // notification.
                    NotifyViews(GridChangedTypeEnum.GroupExpressionChanged, -1, Index); 
                }
            }
        }

		private string _groupExpression = "";

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool IsGroupExpressionReadOnly()
		{
			// This compares against the enum's zero value, which is also the field's initial
			// value. While any other aggregate is set, the group expression counts as read-only.
			return (Aggregate != 0);
		}

        /// <summary>
        /// Gets or sets the column width as displayed by <see cref="C1FlexGrid"/> (-1 means use default width).
        /// </summary>
        [Browsable(false)]
        public int WidthDisplay
        {
            get
            {
                return this.SizeDisplay;
            }
            set
            {
                this.SizeDisplay = value;
            }
        }

        /// <summary>
        /// Gets the column index, asserting that this is a valid grid column.
        /// </summary>
        [Browsable(false)]
        public virtual int SafeIndex
        {
            get
            {
                // Index is a linear search over the column list, repeated on every read. A
                // detached column throws here instead of returning -1.
                int index = this.Index;
                if (index < 0)
                    throw new InvalidOperationException(RuntimeStrings.Errors.ColNotInGrid);
                return index;
            }
        }

        /// <summary>
        /// Gets the index of this column in the <see cref="DataView"/> component that provides data for the grid.
        /// </summary>
        [Browsable(false)]
        public int DataIndex
        {
            get
            {
                // When bound, the position is found by name, so it survives column reordering.
                // When unbound, fixed columns are subtracted: with 1 fixed column, grid column 3
                // gives 2 and grid column 0 gives -1.
                GridModel grid = this.OwnerGrid;
                if (grid.IsDataBound())
                    return grid.DataSource.ColumnIndex(_name);
                int col = this.Index - _coll._fixed;
                return (col < 0) ? -1 : col;
            }
        }

        /// <summary>
        /// Gets or sets whether the cells in column accept null value or 
        /// null will be replaced by default value in unbound mode.
        /// </summary>
        [C1Description("RC.AllowNull", "Gets or sets whether the cells in column accept null value or null will be replaced by default value in unbound mode.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowNull
        {
            get
            {
                return _allowNull;
            }
            set
            {
                SetAllowNull(value);
            }
        }
        private void SetAllowNull(bool value)
        {
            // Setting the same value again does no work and does not walk the rows.
            if (_allowNull != value)
            {
                _allowNull = value;
                GridModel g = _coll._grid;
                Type dataType = this.DataType;
                // ensure cells accept null value.
                if (!_allowNull && !g.IsDataBound())
                {
                    if (IsValueType() || dataType == typeof(string))
                    {
                        C1FlexGridBase view = g.View;
                        RowCollection rows = view.Rows;
                        // Starts after the fixed rows, so header cells are never rewritten. Each
                        // null cell is stored again through the view's SetData.
                        for (int i = rows.Fixed; i < rows.Count; i++)
                        {
                            object value1 = view.GetData(i, Index);
                            if (value1 == null)								
                                view.SetData(i, Index, value1);								
                        }
                    }
                }
            }
        }
        private bool _allowNull = true;

        /// <summary>
        /// Gets or sets whether this column can be sorted by clicking on the column header.
        /// </summary>
        [C1Description("RC.AllowSorting", "Gets or sets whether this column can be sorted by clicking on the column header.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool AllowSorting
        {
            get
            {
                // Stored as an inverted NoSort flag, so the default state with no flag means
                // sorting is allowed.
                return (_flags & RowColFlags.NoSort) == 0;
            }
            set
            {
                SetFlags(RowColFlags.NoSort, !value);
            }
        }

        /// <summary>
        /// Gets or sets whether this column can be filtered.
        /// </summary>
        [C1Description("RC.AllowFiltering", "Gets or sets whether this column can be filtered.")]
        [C1Category("Behavior")]
        [DefaultValue(AllowFiltering.Default)]
        public AllowFiltering AllowFiltering
        {
            get { return _allowFiltering; }
            set
            {
                if (value != _allowFiltering)
                {
                    // A new filtering mode discards the current filter, so the Filter getter
                    // builds one of the new kind. Filters are then reapplied to drop the old
                    // filter's effect.
                    _allowFiltering = value;
                    if (_filter != null)
                        _filter = null;
                    Grid.ApplyFilters();
                }
            }
        }

        /// <summary>
        /// Gets or sets the filter associated with this column.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IC1ColumnFilter Filter
        {
            get
            {
                // Created on first read. ByValue gives ValueFilter and ByCondition gives
                // ConditionFilter. Default gives ValueFilter for bool and enum columns, and
                // ColumnFilter otherwise or when DataType is null. Any other AllowFiltering value
                // creates nothing, so this getter can return null.
                if (_filter == null)
                {
                    switch (AllowFiltering)
                    {
                        case AllowFiltering.ByValue:
                            _filter = new ValueFilter(); 
                            break;
                        case AllowFiltering.ByCondition:
                                _filter = new ConditionFilter(); 
                                break;
                        case AllowFiltering.Default:
                            if (DataType != null)
                            {
                                if (DataType == typeof(bool) || DataType.IsEnum)
                                    _filter = new ValueFilter();
								else
									_filter = new ColumnFilter();
                            }
							else
								_filter = new ColumnFilter();
                            break;
                    }
                }
                return _filter;
            }
            set
            {
                if (!object.ReferenceEquals(value, _filter))
                {
                    // Filters are reapplied only when the outgoing or incoming filter is active.
                    // Swapping two inactive filters leaves the rows alone.
                    bool needApplyFilters = ((_filter != null && _filter.IsActive) ||
                                            (value != null && value.IsActive));
                    _filter = value;
                    if (needApplyFilters)
                        Grid.ApplyFilters();
                }
            }
        }

        /// <summary>
        /// Gets the active filter associated with this column.
        /// </summary>
        [Browsable(false)]
        public IC1ColumnFilter ActiveFilter
        {
            // Reads the field rather than Filter, so asking for the active filter never creates
            // one.
            get { return _filter != null && _filter.IsActive ? _filter : null; }
        }

        /// <summary>
        /// Gets or sets the name for this column (can be used as an indexer).
        /// </summary>
        [MergableProperty(false)]
        [C1Description("RC.Name", "Gets or sets the name for this column (can be used as an indexer).")]
        [C1Category("Layout")]
        [DefaultValue(null)]
        public string Name
        {
            get
            {
                // A null name reads as empty, but _name stays null, so assigning "" afterwards
                // still counts as a change.
                if (_name == null)
                    return string.Empty;
                return _name;
            }
            set
            {
                if (_name != value)
                {
					// The old name is kept so that expression references can be renamed from it.
					// Only expression columns are renamed, but every column re-registers its
					// alias.
					string oldName = _name;
                    _name = value;
					if (IsExpressionColumn)
						_coll._grid.ExpressionHelper.Rename(oldName, this);
					_coll._grid.ExpressionHelper.AddAlias(this);
                    NotifyViews(GridChangedTypeEnum.RepaintGrid);
                }
            }
        }

        // store column name, not index, so we don't lose it when rebinding

        /// <summary>
        /// Gets or sets a value indicating the direction of sorting
        /// when the grid is sorted by this column.
        /// </summary>
        [Browsable(false), DefaultValue(SortFlags.None)]
        public SortFlags Sort
        {
            get
            {
                return _sort;
            }
            set
            {
                    _sort = value;
            }
        }

        internal string _name;
        internal SortFlags _sort;
        internal IC1ColumnFilter _filter;
        internal AllowFiltering _allowFiltering;

        /// <summary>
        /// Gets the current position of this column (or -1 if this column does
        /// not belong to a collection.)
        /// </summary>
        [Browsable(false)]
        public override int Index
        {
            get
            {
                // Returns -1 if the column is detached at any level. IndexOf also gives -1 if the
                // list no longer holds this instance.
                if (_coll == null || _coll._grid == null || _coll._grid._cols == null)
                    return -1;
                return _coll._grid._cols.List.IndexOf(this);
            }
        }

        /// <summary>
        /// Gets or sets whether this column is currently selected.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        public override bool Selected
        {
            get
            {
                return ((_flags & RowColFlags.Selected) != 0);
            }
            set
            {
                // The early return keeps the Before/After selection notifications paired with a
                // real change only.
                if (Selected == value)
                    return;
                // Listeners see the old state on BeforeSelChange. The flag flips before
                // ColSelected and AfterSelChange are raised.
                NotifyViews(GridChangedTypeEnum.BeforeSelChange);
                SetFlags(RowColFlags.Selected, value);
                NotifyViews(GridChangedTypeEnum.ColSelected, -1, Index);
                NotifyViews(GridChangedTypeEnum.AfterSelChange, -1, Index);
            }
        }

        /// <summary>
        /// Invalidates grid portion where this column is shown.
        /// Call this method to repaint the portion of the grid that shows
        /// this column.
        /// </summary>
        public override void Invalidate()
        {
            // Repainting is skipped while UpdateCount is positive, and for a column that is not in
            // a grid.
            if (_coll != null && _coll._grid != null && _coll._grid.UpdateCount <= 0)
                NotifyViews(GridChangedTypeEnum.RepaintRange, -1, Index);
        }

        // caption

        /// <summary>
        /// Gets or sets the text of the column's header cell.
        /// </summary>
        [DefaultValue(null)]
        [C1Description("RC.Caption", "Gets or sets the text of the column's header cell.")]
        [C1Category("Layout")]
        public string Caption
        {
            get
            {
                GridModel grid = this.OwnerGrid;
                // The caption is the cell in row 0. Without fixed rows there is no header: the
                // getter returns empty text and the setter does nothing.
                if (grid == null || grid._rows._fixed <= 0)
                    return string.Empty;
                return grid.GetDataDisplay(0, SafeIndex);
            }
            set
            {
                GridModel grid = this.OwnerGrid;
                if (grid != null && grid._rows._fixed > 0)
                {
                    grid.SetData(0, SafeIndex, value, false, true);
					// The alias is refreshed after the header text changes, as it is after a name
					// change.
					_coll._grid.ExpressionHelper.AddAlias(this);
				}
            }
        }

        /// <summary>
        /// Clears the information in this column.
        /// </summary>
        /// <param name="clearFlags">
        /// A combination of values from the <see cref="C1.Win.FlexGrid.ClearFlags"/>
        /// enumeration indicating which information clear from the column.
        /// </param>
        [Browsable(false)]
        public override void Clear(ClearFlags clearFlags)
        {
            // Base clearing runs first; the column-level content below is cleared afterwards.
            base.Clear(clearFlags);

            // clear column data
            if ((clearFlags & ClearFlags.Content) != 0 && ((_flags & RowColFlags.New) == 0))
            {
                this.Name = string.Empty;
                this.AllowFiltering = AllowFiltering.Default;
                this.Sort = SortFlags.None;

                GridModel grid = this.OwnerGrid;
                int colIndex = this.Index;
                // Starts at row 0, so the header caption is cleared along with the data cells.
                for (int i = 0; i < grid._rows.Count; i++)
                    grid.ClearCell(i, colIndex, ClearFlags.Content);
            }
        }

        /// <summary>
        /// Moves this column to the specified position in the columns collection.
        /// </summary>
        /// <param name="indexNew">The new position.</param>
        public override void Move(int indexNew)
        {
            // The old index must be captured before base.Move, because Index reports the new
            // position afterwards. The notification carries both positions.
            int indexOld = this.Index;
            if (indexOld != indexNew)
            {
                base.Move(indexNew);
                NotifyViews(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
            }
        }

        /// <summary>
        /// Gets or sets when to display combo buttons in cells.
        /// </summary>
        [C1Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(ShowButtonsEnum.Inherit)]
        [C1Description("ShowButtons", "Gets or sets when to display combo buttons in cells.")]
        public ShowButtonsEnum ShowButtons
        {
            get { return _showButtons; }
            set
            {
                if (_showButtons != value)
                {
                    _showButtons = value;
                    Invalidate();
                }
            }
        }
        private ShowButtonsEnum _showButtons = ShowButtonsEnum.Inherit;

        /// <summary>
        /// Gets or sets whether the <see cref="Expression"/> property of
        /// this column can be edited by clicking on the ExpressionEditor
        /// icon in the column header.
        /// </summary>
        [C1Category("Appearance")]
        [Browsable(true)]
        [DefaultValue(false)]
		[C1Description("RC.AllowExpressionEditing", "Gets or sets whether the Expression property of this column can be edited by clicking on the ExpressionEditor icon in the column header.")]
		public bool AllowExpressionEditing
        {
            get { return _allowExpressionEditing; }
            set
            {
                _allowExpressionEditing = value;
                // Only switching editing on raises a notification; switching it off raises none.
                if (_allowExpressionEditing)
                    NotifyViews(GridChangedTypeEnum.ExpressionsAllowed);
            }
        }
        bool _allowExpressionEditing;

        /// <summary>
        /// Gets or sets the expression for column.
        /// </summary>
        [C1Description("RC.Expression", "Gets or sets the expression for column.")]
        [C1Category("Behavior")]
        [DefaultValue("")]
        [Browsable(true)]
        public string Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                if (_expression != value)
                {
                    // A non-empty expression is what makes IsExpressionColumn true. Name changes
                    // depend on it when deciding whether to rename.
                    _expression = value;
                    NotifyViews(GridChangedTypeEnum.ExpressionChanged, -1, Index);
                }
            }
        }
        string _expression;
        /// <summary>
        /// Gets or sets when to display sparkline in cells.
        /// </summary>
        [C1Description("ShowSparkline", "Gets or sets when to display sparkline in cells.")]
        [DefaultValue(false)]
        [C1Category("Appearance")]
        public bool ShowSparkline
        {
            get { return _showSparkline; }
            set
            {
                if (_showSparkline != value)
                {
                    _showSparkline = value;
                    // Switching sparklines on makes a hidden column visible. Switching them off
                    // does not hide it again.
                    if (_showSparkline && !Visible)
                        Visible = true;
                    Invalidate();
                }
            }
        }
        private bool _showSparkline;

        /// <summary>
        /// Gets the settings for sparkline (e.g. style, colors, size, data binding, etc.)
        /// </summary>
        public Sparkline Sparkline
        {
            get
            {
                // Created on first read with the current RightToLeft value. Later changes are
                // pushed by OnRightToLeftChanged.
                if (_sparkline == null)
                    _sparkline = new Sparkline(this, this.RightToLeft);
                return _sparkline;
            }
        }
        private Sparkline _sparkline;

        /// <summary>
        /// Gets the collection of validation rules for an editor value.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.EditorValidation", "A collection of validation rules for an editor value.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValidationRuleCollection EditorValidation
        {
            get
            {
                // Created on first read, so serializing the designer content always yields a
                // collection.
                if (_editorValidation == null)
                    _editorValidation = new ValidationRuleCollection(this);
                return _editorValidation;
            }
        }
        private ValidationRuleCollection _editorValidation;

        /// <summary>
        /// Disposes the memory allocated for <see cref="Column"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the resources used by the <see cref="Column"/>.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless.
            if (_disposed)
                return;

            if (disposing)
            {
                // The sparkline is released only on an explicit Dispose, not from the finalizer.
                if (_sparkline != null)
                    _sparkline.Dispose();
            }
            _disposed = true;
        }

        internal ShowButtonsEnum GetShowButtons()
        {
            // Inherit falls back to the grid-wide ShowButtons setting.
            if (_showButtons != ShowButtonsEnum.Inherit)
                return _showButtons;
            return this.Grid.ShowButtons;
        }
        #region Internals

        internal System.Windows.Forms.RightToLeft RightToLeft
        {
            get { return _rightToLeft; }
            set
            {
                if (_rightToLeft != value)
                {
                    _rightToLeft = value;
                    OnRightToLeftChanged();
                }
            }
        }
        System.Windows.Forms.RightToLeft _rightToLeft;

        internal virtual void OnRightToLeftChanged()
        {
            // Only an existing sparkline is updated; none is created here.
            if (_sparkline != null)
                _sparkline.RightToLeft = this.RightToLeft;
        }

        internal DataColumn GetDataColumn()
        {
            // Only a DataView source yields a DataColumn. Other binding lists and unbound grids
            // give null, as does a name with no matching table column.
            DataView d = this.OwnerGrid?.DataSource?._bindingList as DataView;
            if(d != null)
                return d.Table.Columns[this.Name];
            return null;
        }

        #region Serialization
        internal string BuildString(bool includeDefault)
        {
            StringBuilder b = new StringBuilder();

            // Writes "{property}:{value};" pairs, using invariant culture, for public read/write
            // properties that are browsable and not hidden from designer serialization.
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                // get only serializable properties (with get and set).
                if (IsBrowsable(pi) && IsSerializable(pi))
                {
                    // get value
                    object v = pi.GetValue(this, null);
                    // Null values are never written, even when defaults are included.
                    if (v != null)
                    {
                        // add property if not default
                        if (includeDefault || !IsDefaultValue(pi, v))
                        {
                            // Controls are written by name. ParseString resolves the name back to
                            // a control.
                            if (v is Control)
                                v = ((Control)v).Name;
                            if (v is string)
                            {
                                // skip empty string
                                string s = (string)v;
                                // Empty strings are skipped, so reading the text back leaves such
                                // a property at its current value. Other strings pass through
                                // EncodeCSSValue.
                                if (s.Length == 0)
                                    continue;
                                v = Types.EncodeCSSValue((string)v);
                            }
                            b.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", pi.Name, Types.ToString(v));
                        }
                    }
                }
            }

            // serialize styles
            if (this._style != null)
            {
                string s = Types.EncodeCSSValue(this.Style.BuildString());
                b.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", "Style", s);
            }

            // serialize styles
            if (_styleFixed != null)
            {
                string s = Types.EncodeCSSValue(this.StyleFixed.BuildString());
                b.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1};", "StyleFixed", s);
            }

            return b.ToString();
        }
        internal bool ParseString(C1FlexGridBase view, string str)
        {
            // compare values in given string with our properties.
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                // get only browsable properties.
                if (IsBrowsable(pi))
                {
                    // look for value in string, if not found, move on.
                    string val = Types.GetCSSValue(str, pi.Name);
                    if (val != null)
                    {
                        // set new value for property
                        try
                        {
                            // FromString runs even for Control properties. Its result is then
                            // replaced by the control found by that name in the view.
                            object v = Types.FromString(val, pi.PropertyType);
                            if (pi.PropertyType == typeof(Control))
                            {
                                v = C1FlexGridBase.GetControl(view, val);
                                // If no control of that name exists yet, the name is stored
                                // through StoreControlName and the property is left unset.
                                if (v == null)
                                {
                                    // workaround for DataBindings: remember control name, discover it later
                                    StoreControlName(pi, val);
                                    continue;
                                }
                            }
                            // Conversion or setter exceptions are swallowed, so one bad value
                            // skips only that property. The method always returns true.
                            pi.SetValue(this, v, null);
                        }
                        catch
                        {
                            // ignore conversion errors!
                        }
                    }
                }
            }

            // get style name
            string s = Types.GetCSSValue(str, "Style");
            // The style is parsed into StyleNew only when the text holds a non-empty Style entry.
            // StyleFixed follows the same rule.
            if (!string.IsNullOrEmpty(s))
            {
                // set new style name
                this.StyleNew.ParseString(s);
            }

            // fixed column style name
            s = Types.GetCSSValue(str, "StyleFixed");
            if (!string.IsNullOrEmpty(s))
            {
                // set new style name
                this.StyleFixedNew.ParseString(s);
            }

            return true;
        }
        internal void StoreControlName(PropertyInfo controlProperty, string value)
        {
            if (controlProperty == null)
                throw new ArgumentNullException("controlProperty");

            // look for controlName property
            PropertyInfo piString = controlProperty.DeclaringType.GetProperty(controlProperty.Name + "Name", BindingFlags.NonPublic | BindingFlags.Instance);
            if (piString != null && piString.PropertyType == typeof(string))
            {
                // set value in controlName
                piString.SetValue(this, value, null);
            }
        }
        internal bool IsSerializable(PropertyInfo pi)
        {
            // skip non-serializable properties
            object[] a = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            // Only the first attribute found is checked. No attribute at all counts as
            // serializable.
            return a.Length == 0 || !object.Equals((DesignerSerializationVisibilityAttribute)a[0], DesignerSerializationVisibilityAttribute.Hidden);
        }
        internal bool IsBrowsable(PropertyInfo pi)
        {
            // need write permissions
            if (!pi.CanRead || !pi.CanWrite)
                return false;
            // look for BrowsableAttribute
            object[] a = pi.GetCustomAttributes(typeof(BrowsableAttribute), true);
            return (a.Length == 0) ? true : ((BrowsableAttribute)a[0]).Browsable;
        }
        internal bool IsDefaultValue(PropertyInfo pi, object value)
        {
            // Null counts as default. A property without DefaultValue is never default, so it is
            // always written.
            if (value == null)
                return true;
            object[] a = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
            if (a.Length == 0)
                return false;
            DefaultValueAttribute dva = (DefaultValueAttribute)a[0];
            // Equals is type-sensitive: a boxed int matches only an int default such as -1, not
            // the same number stored as another numeric type.
            return value.Equals(dva.Value);
        }
        #endregion
        // theme support
        internal void ThemeChanged(object newTheme)
        {
            // Reading Sparkline creates the instance if needed. The theme is forwarded whenever it
            // differs from the last one seen.
            if (_previousTheme != newTheme && this.Sparkline != null)
            {
                this.Sparkline.ThemeChanged(newTheme);
                _previousTheme = newTheme;
            }
        }
        object _previousTheme;

        internal bool IsExpressionColumn
        {
            // Both null and empty expressions mean this is not an expression column.
            get { return !string.IsNullOrEmpty(Expression); }
        }
        #endregion
    }
}
