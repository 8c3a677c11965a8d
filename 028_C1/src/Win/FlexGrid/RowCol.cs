using System;
using System.Reflection;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Abstract base class for <see cref="Row"/> and <see cref="Column"/>.
    /// </summary>
    public abstract class RowCol
    {
        /// <summary>
        /// Size of the row or column and matching data index.
        /// </summary>
        internal int _size, _offset, _dataIndex;

        /// <summary>
        /// Flags for this row/col (visible, collapsed, etc).
        /// </summary>
        internal RowColFlags _flags;

        /// <summary>
        /// Row or column collection to which this object belongs.
        /// </summary>
        internal RowColCollection _coll;

        /// <summary>
        /// Contains style applied on this row or column
        /// </summary>
        internal Style _style;

        /// <summary>
        /// Contains style applied to fixed cells on this row or column
        /// </summary>
        internal Style _styleFixed;

        /// <summary>
        /// Contains custom user data.
        /// </summary>
        internal object _userData;

        /// <summary>
        /// Repaints the row or column.
        /// </summary>
        public abstract void Invalidate();

        /// <summary>
        /// Creates a <see cref="RowCol"/> object.
        /// </summary>
        protected RowCol()
        {
            // A negative size means "use the collection default"; SizeDisplay and Clear rely on -1
            // as that marker.
            _size = -1;
        }

#region Public interface
#region Behavior
        /// <summary>
        /// Gets or sets whether this row or column is visible.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RC.Visible", "Gets or sets whether this row or column is visible.")]
        [DefaultValue(true)]
        public virtual bool Visible
        {
            // Flags store the inverse (Invisible, NoDrag, NoEdit...), so a zero flag word means
            // the default state: visible, draggable, resizable, editable.
            get { return (_flags & RowColFlags.Invisible) == 0; }
            set
            {
                // SetFlags returns false when the bit was already in the requested state, so
                // layout and views are only refreshed on a real change.
                if (SetFlags(RowColFlags.Invisible, !value))
                {
                    SetDirty();
                    NotifyViews(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the row or column has been collapsed.
        /// </summary>
        [Browsable(false)]
        public bool IsCollapsed
        {
            // Collapsed is set by the outline tree, independently of Visible; a row can be Visible
            // yet not shown because an ancestor node is collapsed.
            get { return (_flags & RowColFlags.IsCollapsed) != 0 ; }
        }

        /// <summary>
        /// Gets a value indicating whether the row or column is visible and not collapsed.
        /// </summary>
        [Browsable(false)]
        public bool IsVisible
        {
            get { return (Visible && (!IsCollapsed)); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a row or column is selected.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public virtual bool Selected
        {
            get { return (_flags & RowColFlags.Selected) != 0 ; }
            set {
                // Only repaint when the bit actually flipped; SetFlags also marks the collection's
                // selection as changed.
                if (SetFlags(RowColFlags.Selected, value))
                    Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets custom information about a row or column.
        /// </summary>
        [Browsable(false)]
        public virtual object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        /// <summary>
        /// Gets or sets whether the user can drag this row or column with the mouse.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RC.AllowDragging", "Gets or sets whether the user can drag this row or column with the mouse.")]
        [DefaultValue(true)]
        public virtual bool AllowDragging
        {
            get { return (_flags & RowColFlags.NoDrag) == 0; }
            set { SetFlags(RowColFlags.NoDrag, !value); }
        }

        /// <summary>
        /// Gets or sets whether the user can resize this row or column with the mouse.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RC.AllowResizing", "Gets or sets whether the user can resize this row or column with the mouse.")]
        [DefaultValue(true)]
        public virtual bool AllowResizing
        {
            get { return (_flags & RowColFlags.NoResize) == 0; }
            set { SetFlags(RowColFlags.NoResize, !value); }
        }

        /// <summary>
        /// Specifies whether adjacent cells with similar contents will be merged.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RC.AllowMerging", "Specifies whether adjacent cells with similar contents will be merged.")]
        [DefaultValue(false)]
        public virtual bool AllowMerging
        {
            get { return ((_flags & RowColFlags.Merge) != 0); }
            set
            {
                if (SetFlags(RowColFlags.Merge, value))
                    NotifyViews(GridChangedTypeEnum.RepaintGrid);
            }
        }

        /// <summary>
        /// Gets or sets whether cells on this row or column can be edited by the user.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RC.AllowEditing", "Gets or sets whether cells on this row or column can be edited by the user.")]
        [DefaultValue(true)]
        public virtual bool AllowEditing
        {
            get { return (_flags & RowColFlags.NoEdit) == 0; }
            set { if (SetFlags(RowColFlags.NoEdit, !value)) Invalidate(); }
        }

        /// <summary>
        /// Gets or sets the type of object stored in this row or column.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RC.DataType", "Gets or sets the type of object stored in this row or column.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        [TypeConverter(typeof(GridDataTypeConverter))]
        public virtual Type DataType
        {
            // Reads through StyleDisplay, so an unset DataType reports the inherited collection
            // style's type, not null.
            get { return StyleDisplay.DataType; }
            set
            {
                // set data type
                StyleNew.DataType = value;

                // never touch alignment while parsing saved layout
                if (_coll != null && _coll._parsing)
                    return;

                // align cell types properly
                UpdateAlignmentOnType(value);
                // Alignment and format are adjusted only outside layout parsing, so a saved
                // layout's own alignment and format survive loading.
                if (value == typeof(DateTime))
                {
                    // user convenience: set format
                    Format = "d";
                }
                else if (Format == "d")
                {
                    // if format is "d" (odd and not very useful in .NET), clear it
                    Format = null;
                }
            }
        }

        /// <summary>
        /// Returns false when no DataType is set, so a null type is treated as a reference type.
        /// </summary>
        internal bool IsValueType()
        {
            Type t = DataType;
            if (t == null)
                return false;
            return t.IsValueType;
        }

        /// <summary> 
        /// Gets or sets the format used to display values in this row or column.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RC.Format", "Gets or sets the format used to display values in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string Format
        {
            get { return StyleDisplay.Format; }
            set { StyleNew.Format = value; }
        }

        /// <summary>
        /// Gets or sets the edit mask to be used when editing entries in this row or column.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RC.EditMask", "Gets or sets the edit mask to be used when editing entries in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string EditMask
        {
            get { return StyleDisplay.EditMask; }
            set { StyleNew.EditMask = value; }
        }

        /// <summary>
        /// Gets the index of this <see cref="Row"/> or <see cref="Column"/> in
        /// its owner collection.
        /// </summary>
        [Browsable(false)]
        public virtual int Index
        {
            // Linear search in the owner list; -1 means the object was removed from its
            // collection.
            get { return (_coll == null) ? -1 : _coll.List.IndexOf(this); }
        }

        /// <summary>
        /// Gets or sets the CellStyle to be used for cells in this row or column.
        /// </summary>
        [Browsable(false)]
        public virtual CellStyle Style
        {
            get
            {
                // Returns a fresh wrapper each time around the shared Style, so two calls compare
                // unequal even though they edit the same style.
                return (_style == null) ? null : new CellStyle(_style);
            }
            set
            {
                Style style = (value == null) ? null : value._style;
                // Compares the underlying Style, not the wrapper, so re-assigning the same style
                // does not notify or repaint.
                if (style == _style)
                    return;
                _style = style;
                NotifyViews(GridChangedTypeEnum.StyleApplied);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a <see cref="CellStyle"/> object whose attributes can be used to change
        /// the style of this row or column. A new style is added to this column if it
        /// does not exist yet.
        /// </summary>
        /// <remarks>
        /// <para>This property is useful when you need to change just one or two style
        /// attributes, and use the <see cref="CellStyle"/> object as follows:</para>
        /// 
        /// <code title="Example" description="Use this example to change the alignment and background color for column 10." lang="cs">
        /// grid.Cols[10].StyleNew.TextAlign = HAlignEnum.Center;
        /// grid.Cols[10].StyleNew.BackColor = Color.Cyan;
        /// </code>
        /// <code lang="vb">
        /// Grid.Cols(10).StyleNew.TextAlign = HAlignEnum.Center
        /// Grid.Cols(10).StyleNew.BackColor = Color.Cyan
        /// </code>
        /// </remarks>
        [Browsable(false)]
        public virtual CellStyle StyleNew
        {
            get
            {
                // Creates a private style lazily; with no owning collection nothing can be created
                // and the result is null, which makes setters like Format throw.
                if (_style == null && _coll != null)
                    _style = _coll.AddStyle(); 

                if (_style != null)
                    return new CellStyle(_style);
                return null;
            }
        }

        /// <summary>
        /// Gets the effective style for cells in this row or column.
        /// </summary>
        [Browsable(false)]
        public virtual CellStyle StyleDisplay
        {
            get
            {
                // With no own style, the effective style is picked by position: fixed, then
                // frozen, then (rows only) alternate.
                Style style = _style;
                if (style == null && _coll != null)
                {
                    // optimization: I tried getting rid of the lookup here,
                    // using pre-defined styles in different slots in the flags
                    // variable, but the result seemed like too much overhead
                    // to maintain when renumbering columns and such.
                    style = _coll.GetStyle(CellStyleEnum.Normal);
                    int i = Index;
                    if (i < _coll.Fixed)
                        style = _coll.GetStyle(CellStyleEnum.Fixed);
                    else
                    {
                        int frozen = _coll.Fixed + _coll.Frozen;
                        if (i < frozen)
                        {
                            // Parity is counted from the first scrollable index, not from zero.
                            // Example: with Fixed = 1, index 1 gives 0 (even), so the first frozen
                            // row or column gets FrozenAlternate.
                            if (((i - _coll.Fixed) & 1) == 0)
                                style = _coll.GetStyle(CellStyleEnum.FrozenAlternate);
                            else
                                style = _coll.GetStyle(CellStyleEnum.Frozen);
                        }
                        else if (_coll is RowCollection)
                        {
                            // Alternating colours apply to rows only; scrollable columns keep the
                            // Normal style.
                            if (((i - _coll.Fixed) & 1) == 0)
                                style = _coll.GetStyle(CellStyleEnum.Alternate);
                        }
                    }
                }

                if (style != null)
                    return new CellStyle(style);
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the CellStyle used for fixed cells (frozen or not) in this row or column.
        /// </summary>
        [Browsable(false)]
        public virtual CellStyle StyleFixed
        {
            get
            {
                return (_styleFixed == null) ? null : new CellStyle(_styleFixed);
            }
            set
            {
                Style style = (value == null) ? null : value._style;
                if (style == _styleFixed) return;
                _styleFixed = style;
                NotifyViews(GridChangedTypeEnum.StyleApplied);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a <see cref="CellStyle"/> object whose attributes can be used to change
        /// the fixed style of this row or column.
        /// A new style is added to this column if it does not exist yet.
        /// </summary>
        [Browsable(false)]
        public virtual CellStyle StyleFixedNew
        {
            get
            {
                if (_styleFixed == null && _coll != null)
                    _styleFixed = _coll.AddStyle();

                if (_styleFixed != null)
                    return new CellStyle(_styleFixed);
                return null;
            }
        }

        /// <summary>
        /// Gets the effective style for fixed (frozen or not) cells in this row or column.
        /// </summary>
        [Browsable(false)]
        public virtual CellStyle StyleFixedDisplay
        {
            get
            {
                // Fixed cells fall back straight to the collection's Fixed style, whatever the
                // position.
                Style style = _styleFixed;
                if (style == null && _coll != null)
                    style = _coll.GetStyle(CellStyleEnum.Fixed);

                if (style != null)
                    return new CellStyle(style);
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the alignment for text in this row or column.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RC.TextAlign", "Gets or sets the alignment for text in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(TextAlignEnum.GeneralCenter)]
        public TextAlignEnum TextAlign
        {
            get { return StyleDisplay.TextAlign; }
            set { StyleNew.TextAlign = value; }
        }

        /// <summary>
        /// Gets or sets the alignment for text in fixed cells in this row or column.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RC.TextAlignFixed", "Gets or sets the alignment for text in fixed cells in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(TextAlignEnum.GeneralCenter)]
        public TextAlignEnum TextAlignFixed
        {
            get { return StyleFixedDisplay.TextAlign; }
            set { StyleFixedNew.TextAlign = value; }
        }

        /// <summary>
        /// Gets or sets the alignment for images in this row or column.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RC.ImageAlign", "Gets or sets the alignment for images in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(ImageAlignEnum.LeftCenter)]
        public ImageAlignEnum ImageAlign
        {
            get { return StyleDisplay.ImageAlign; }
            set { StyleNew.ImageAlign = value; }
        }

        /// <summary>
        /// Gets or sets the alignment for images in fixed cells in this row or column.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RC.ImageAlignFixed", "Gets or sets the alignment for images in fixed cells in this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(ImageAlignEnum.LeftCenter)]
        public ImageAlignEnum ImageAlignFixed
        {
            get { return StyleFixedDisplay.ImageAlign; }
            set { StyleFixedNew.ImageAlign = value; }
        }

        /// <summary>
        /// Gets or sets a map associating images to cell values in this row or column.
        /// </summary>
        [Browsable(false)]
        public IDictionary ImageMap
        {
            get { return StyleDisplay.ImageMap; }
            set { StyleNew.ImageMap = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether both images and text
        /// should be shown in cells in this column.
        /// </summary>
        [Browsable(false)]
        public bool ImageAndText
        {
            // Any display mode other than ImageOnly counts as showing text.
            get { return (StyleDisplay.Display != DisplayEnum.ImageOnly); }
            set { StyleNew.Display = value ? DisplayEnum.ImageAndText : DisplayEnum.ImageOnly; }
        }

        /// <summary>
        /// Gets or sets a map associating value objects to displayed objects.
        /// </summary>
        /// <remarks>
        /// This property is commonly used to represent coded data in displayable
        /// form, as in the following example:
        /// <blockquote>
        /// <code lang="cs">
        /// // display "damaged" goods in red
        /// rgGoods.Cols["Condition"].StyleNew.ForeColor = Color.White;
        /// rgGoods.Cols["Condition"].StyleNew.BackColor = Color.Red;
        /// // show different conditions in the Condition column
        /// rgGoods.Cols["Condition"].DataMap = new DataMap(new string[] { "Damaged", "Used", "New" });
        /// </code>
        /// </blockquote>
        /// </remarks>
        [Browsable(false)]
        public IDictionary DataMap
        {
            get { return StyleDisplay.DataMap; }
            set
            {
                StyleNew.DataMap = value;

                // align cell types according to new map (particularly old VSDesigner!)
                Type t = DataType;
                // Alignment follows the type of the first non-null map value, falling back to
                // DataType when the map is null or holds only nulls.
                if (value != null)
                {
                    foreach (object o in value.Values)
                        if (o != null)
                        {
                            t = o.GetType();
                            break;
                        }
                }
                UpdateAlignmentOnType(t);
            }
        }

        /// <summary>
        /// Gets or sets a pipe-delimited list of items used in the list
        /// editor for this row or column.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is commonly used to display pick lists in cells.
        /// For example, the code sets up a drop-down list with color names
        /// for the "FavoriteColor" column in the "rgData" grid:
        /// </para>
        /// <blockquote>
        /// <code title="Example" description="Use this example to create cells with ComboBox editing when the user begins to edit a cell." lang="cs">
        /// // prepare "FavoriteColor" column to use combo editor
        /// rgData.Cols["FavoriteColor"].ComboList = "...|Red|Green|Blue|...|Black|White|...";
        /// </code>
        /// <code title="Example" description="If you want to have ComboBox all the time (without the edit button) in some cell(s), it's better to create a column and set the Editor property to ComboBox:" lang="vb">
        /// ' prepare "FavoriteColor" column to use combo editor
        /// Dim combo As New ComboBox()
        /// combo.Items.AddRange(New Object() {"Red", "Green", "Blue"})
        /// combo.Visible = False
        /// Me.C1FlexGrid1.Cols(3).Editor = combo
        /// </code>
        /// </blockquote>
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("RC.ComboList", "Gets or sets a pipe-delimited list of items used in the list editor for this row or column.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public string ComboList
        {
            get { return StyleDisplay.ComboList; }
            set
            {
                StyleNew.ComboList = value;
            }
        }

        /// <summary>
        /// Gets or sets the custom editor used to edit cells in this column.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The control should be kept invisible since it is moved about the
        /// screen by the grid. The <see cref="C1FlexGridBase"/> will make the control
        /// visible when editing begins.
        /// </para>
        /// <para>When the user ends editing, the grid will call the editor's
        /// <see cref="Control.Text"/> property to update the cell contents
        /// unless the editor control provides custom validation, formatting,
        /// and storage facilities.
        /// </para>
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("RC.Editor", "Gets or sets the custom editor used to edit cells in this column.")]
        [DefaultValue(null)]
        [TypeConverter("C1.Win.FlexGrid.Design.GridColumnEditorConverter, C1.Win.FlexGrid.5.Design")]
        public virtual Control Editor
        {
            get { return StyleDisplay.Editor; }
            set
            {
                StyleNew.Editor = value;
                // Clears the stored designer name so it no longer refers to a previous editor.
                EditorName = "";
            }
        }

        private string _editorName;

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal string EditorName
        {
            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            set { _editorName = value; }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            get { return _editorName; }
        }

#endregion
#region Methods
        /// <summary>
        /// Resets the row or column to its default settings.
        /// </summary>
        [Browsable(false)]
        public virtual void Clear(ClearFlags clearFlags)
        {
            // Clear is driven by flags: only the groups whose bits are set in clearFlags are
            // reset.
            if ((clearFlags & ClearFlags.UserData) != 0)
                UserData = null;

            if ((clearFlags & ClearFlags.Style) != 0)
            {
                _style = null;
                _styleFixed = null;
            }

            // Flags and size are reset under the Style bit as well, so one Style clear also
            // restores visibility, editing and default size.
            if ((clearFlags & ClearFlags.Style) != 0)
            {
                // Masking with New keeps only the New-record bit; every other flag returns to its
                // default.
                _flags &= RowColFlags.New;
                _size = -1;
                SetDirty();
                NotifyViews(GridChangedTypeEnum.GridChanged);
            }

            Invalidate();
        }

        /// <summary>
        /// Moves a <see cref="Row"/> or <see cref="Column"/> object
        /// to the specified position within its collection.
        /// </summary>
        /// <param name="indexNew">Index of new position.</param>
        public virtual void Move(int indexNew)
        {
            // no-op if not needed
            if (indexNew == this.Index)
                return;

            // check parameters
            if (_coll == null || indexNew < 0 || indexNew >= _coll.Count)
                throw new IndexOutOfRangeException();

            // move it
            _coll.List.RemoveAt(this.Index);
            // Insert after RemoveAt uses indexNew in the shortened list. Example: moving index 2
            // to 5 puts the item at final index 5.
            _coll.List.Insert(indexNew, this);
            // Offsets of every entry change, so the whole collection must be recalculated.
            _coll.SetDirty();
        }
#endregion
#endregion

#region Public internal interface
        /// <summary>
        /// Gets the <see cref="C1FlexGridBase"/> object that this item belongs to (if any).
        /// </summary>
        [Browsable(false)]
        public C1FlexGridBase Grid
        {
            // Throws through OwnerGrid when the row or column has been removed or the collection
            // has no grid.
            get { return OwnerGrid.View; }
        }

        /// <summary>
        /// Gets a value indicating whether the row or column is a footer.
        /// </summary>
        internal bool IsFooter
        {
            get { return (_flags & RowColFlags.Footer) != 0; }
        }
        /// <summary>
        /// Gets a value indicating whether the row or column is a group header row or collumn.
        /// </summary>
        internal bool IsGroupHeader
        {
            get { return (_flags & RowColFlags.GroupHeader) != 0; }
        }

        /// <summary>
        /// The actual row size stored.
        /// </summary>
        internal int Size
        {
            get { return _size; }
            set
            {
                if (_size == value) return;
                _size = value;
                SetDirty();

                // notify control
                NotifyViews(GridChangedTypeEnum.GridChanged);
            }
        }

        /// <summary>
        /// The effective (non-zero) size of a row or column.
        /// </summary>
        internal int SizeDisplay
        {
            get
            {
                // get our display size
                bool v = Visible;
                // With ShowHiddenColumns, hidden columns still take up space; hidden rows never
                // do.
                if (!v && this is Column && _coll != null && _coll._grid.ShowHiddenColumns)
                    v = true;
                if ((!v) || IsCollapsed)
                    return 0;

                // if no collection, return size
                if (_coll == null)
                    return Math.Max(0, _size);

                // A negative stored size takes the collection default.
                int sz = (_size < 0) ? _coll.DefaultSizeDisplay : _size;

                // a default-sized first fixed column is narrower unless resizing is uniform
                if (_size < 0 && _coll.Fixed > 0 &&
                    this is Column && _coll[0] == this)
                {
                    AllowResizingEnum allowResizing = Grid.AllowResizing;
                    // Example: a default size of 60 gives a first fixed column 20 wide, unless
                    // columns resize uniformly.
                    if (allowResizing != AllowResizingEnum.BothUniform && allowResizing != AllowResizingEnum.ColumnsUniform)
                        sz = _coll.DefaultSizeDisplay / 3;
                }

                // apply the minimum and maximum sizes
                if (sz < _coll._minSize)
                    sz = _coll._minSize;
                // A max size of zero or less means no upper bound; the min size always applies.
                if (_coll._maxSize > 0 && sz > _coll._maxSize)
                    sz = _coll._maxSize;

                return sz;
            }
            set
            {
                // Setting a display size also makes the item visible, so that the size takes
                // effect.
                Visible = true;
                Size = value;
            }
        }

        /// <summary>
        /// The beginning of a row or column.
        /// </summary>
        internal int Beg
        {
            get
            {
                if (_coll == null) return 0;
                // Offsets are computed lazily, so any pending layout change is applied before
                // _offset is read.
                if (_coll._dirty) _coll.Update();
                return _offset;
            }
        }

        /// <summary>
        /// The end of a row or column
        /// </summary>
        internal int End
        {
            get { return Beg + SizeDisplay; }
        }
#endregion

#region Private internal interface
        // set flags, send notification
        internal bool SetFlags(RowColFlags flags, bool flagsOn)
        {
            // Returns true only when the flag word changed, so callers can skip refresh work.
            RowColFlags orig = _flags;
            if (flagsOn)
                _flags |= flags;
            else
                _flags = (RowColFlags)(((short)_flags) & ~(short)flags);
            // The cast through short requires that every flag fit in 16 bits.
            if (_flags == orig)
                return false;

            // optimization
            if (_coll != null && (flags & RowColFlags.Selected) != 0)
                _coll._selChanged = true;

            return true;
        }

        internal void SetDirty()
        {
            if (_coll != null)
                _coll.SetDirty();
        }

        internal void NotifyViews(GridChangedTypeEnum action, int r1, int c1, int r2, int c2)
        {
            if (_coll != null)
                _coll.NotifyViews(action, r1, c1, r2, c2);
        }
        internal void NotifyViews(GridChangedTypeEnum action, int row, int col)
        {
            NotifyViews(action, row, col, row, col);
        }
        internal void NotifyViews(GridChangedTypeEnum action)
        {
            // -1 coordinates mean the change is not tied to one cell range.
            NotifyViews(action, -1, -1, -1, -1);
        }

        internal GridModel OwnerGrid
        {
            get
            {
                if (_coll == null)
                    throw new NullReferenceException(RuntimeStrings.Errors.RowColRemoved);
                if (_coll._grid == null)
                    throw new NullReferenceException(RuntimeStrings.Errors.RowsColsHaveNoParent);
                return _coll._grid;
            }
        }

        private void UpdateAlignmentOnType(Type type)
        {
            // The first branch also sets image alignment, because bool and Image cells draw as
            // images such as check boxes.
            if (type == typeof(bool) ||
                type == typeof(bool?) ||
                type == typeof(Image))
            {
                // boolean types look better aligned left
                TextAlign = TextAlignEnum.LeftCenter;
                ImageAlign = ImageAlignEnum.CenterCenter;
            }
            else if (
                type == typeof(string) ||
                type == typeof(DateTime) ||
                type == typeof(DateTime?))
            {
                // text looks good aligned left
                TextAlign = TextAlignEnum.LeftCenter;
            }
            else
            {
                // numbers look better aligned right
                TextAlign = TextAlignEnum.GeneralCenter;
            }
        }
#endregion
    }
}
