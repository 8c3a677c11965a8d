using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Data;
using C1.Win.TrueDBGrid.Util;
using C1.Data;
using System.Collections.Generic;
using System.Linq;
using C1.Win.TrueDBGrid.Util.Xml.Serialization;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.TrueDBGrid.BaseGrid
{
    /// <summary>
    /// Frame provides all base functionality used by grid control C1TrueDBGrid 
    /// </summary>
    public abstract partial class Frame : Control, ISupportInitialize
    {
        #region properties

        /// <summary>
        /// Specifies a related list in the DataSource to bind to.
        ///  Value may be "" (empty string). The actual value is a string.
        /// </summary>
        [C1Category("Data"), DefaultValue(""), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor)), C1Description("Frame.DataMember", "Gets or sets the sub-list of the data source that is bound to the grid")]
        public string DataMember
        {
            get { return m_displayBindingMember.BindingMember; }
            set
            {
                BindingMemberInfo old = m_displayBindingMember;
                // Any failure while rebinding is swallowed, and the previous binding member is put
                // back, so the grid keeps its last working member instead of a half-applied one.
                try
                {
                    SetDataSource(
                        m_data, new BindingMemberInfo(value), false);

                    // Expressions in grid and footer columns refer to the data member, so they are
                    // refreshed after every successful rebind.
                    UpdateExpressionDataMember(ExpressionType.Grid);
                    UpdateExpressionDataMember(ExpressionType.Footer);
                }
                catch (Exception)
                {
                    m_displayBindingMember = old;
                }
            }
        }

        [C1Category("Data"), C1Description("Frame.DataSource", "The data source that is bound to the grid"), DefaultValue(null), AttributeProvider(typeof(IListSource)), RefreshProperties(RefreshProperties.Repaint)]
        public object DataSource
        {
            get
            {
                // Avoid serializing DataSource into the PropBag
                if (m_savingLayout)
                    return null;
                return m_data;
            }
            set
            {
                DataSourceChecker.CheckCurrencyManagerAvailable(value);

                if (value != m_data)
                {
                    // The hold-fields flag is read before anything else runs, so the branch below
                    // follows the setting in force when this assignment started.
                    bool hold = m_holdFields;
                    // -1 marks "no current column" when the current view shows no columns, so a
                    // column index is not kept for a view that has none; it is reset to -1 once
                    // the new source is bound.
                    _oldCol = (m_views.CurrentView.VisibleCols == 0) ? -1 : m_views.CurrentView.m_currentColumn;
                    if (!base.DesignMode)
                    {
                        // With hold-fields on, the existing column layout survives the rebind and
                        // only the filter is cleared, because filter conditions written for the
                        // old source may not apply to the new one.
                        if (!m_holdFields)
                        {
                            clearFields();
                        }
                        else
                        {
                            OnClearFilter();
                        }
                    }

                    SetDataSource(value, m_displayBindingMember, false);
                    _oldCol = -1;
                    // A null source goes back through DataMember with an empty member, which
                    // rebinds with no data and drops the rows left from the old source.
                    if (value == null)
                    {
                        // clear rows, otherwise Grid "thinks" we have columns but no data.
                        DataMember = "";
                    }
                    else if (hold)
                    {
                        AttachSchema(0, null, null);
                        maybeInitializeRows();
                    }
                    m_views.OnSizeChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets/Sets Double Buffering Rendering behavior.
        /// </summary>
        /// <remarks>A value indicating whether double buffering rendering is enabled.</remarks>
        [C1Description("Frame.DoubleBuffer", "Specifies whether the control should use an off-screen buffer when painting to reduce flicker.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool DoubleBuffer
        {
            get { return GetStyle(ControlStyles.OptimizedDoubleBuffer); }
            set { SetStyle(ControlStyles.OptimizedDoubleBuffer, value); }
        }

        [C1Category("Appearance"), C1Description("Frame.FlatStyle", "Controls the 3D look of headers and buttons"), Design.Layout, Localizable(true), DefaultValue(FlatModeEnum.System)]
        public FlatModeEnum FlatStyle
        {
            get { return m_flatMode; }
            set
            {
                if (m_flatMode != value)
                {
                  
                  // These branches compare against the old m_flatMode, so they must run before it
                  // is overwritten below. Entering System mode draws the expand and collapse
                  // glyphs with the current theme; leaving System mode reloads the built-in glyph
                  // images in place of the themed ones. Without an available theme neither happens
                  // and the current glyphs stay.
                  if (C1XpTheme.Available)
                  {
                      if (value == FlatModeEnum.System)
                      {
                          // Both themed glyphs take the size of the current expanded glyph, so the
                          // collapsed one ends up the same size.
                          Image openImage = (Bitmap)_gridGlyphs[GlyphType.Expanded];
                          int w = openImage.Width;
                          int h = openImage.Height;
                          Bitmap bmp = new Bitmap(w, h);
                
                          using (Graphics g = Graphics.FromImage(bmp))
                              _theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, w, h), true);

                          _gridGlyphs.SetDefaultGlyphImage(GlyphType.Expanded, bmp);

                          bmp = new Bitmap(w, h);
                          using(Graphics g = Graphics.FromImage(bmp))
                              _theme.DrawGlyphTreeOpenClose(g, new Rectangle(0, 0, w, h), false);
                          _gridGlyphs.SetDefaultGlyphImage(GlyphType.Collapsed, bmp);
                      }
                      else if (m_flatMode == FlatModeEnum.System)
                      {
                          LoadOpenResource();
                          LoadCloseResource();
                      }
                  }

               
                    m_flatMode = value;
                   
                    // Standard and System use raised header borders; Flat and Popup use flat
                    // borders with no left or top edge. Values outside these four change only the
                    // stored mode.
                    switch (value)
                    {
                        case FlatModeEnum.Standard:
                        case FlatModeEnum.System:
                            m_styleHeading.Borders.BorderType = BorderTypeEnum.Raised;
                            m_views.SetFlatMode(value);
                            break;
                        case FlatModeEnum.Flat:
                        case FlatModeEnum.Popup:
                            m_styleHeading.Borders.BorderType = BorderTypeEnum.Flat;
                            m_styleHeading.Borders.Left = 0;
                            m_styleHeading.Borders.Top = 0;
                            m_views.SetFlatMode(value);
                            break;
                    }

                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets a collection representing all the rows in the DataView table.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRowCollection Rows
        {
            get
            {
                // general check doesn't work in "unbound" mode
                if (!isDesignMode() && IsBoundMode)
                {
                    throw new InvalidOperationException(Strings.NotSupportedWhenGridIsBound);
                }
                // Null means no unbound table has been created yet, not an empty one.
                if (_unboundDS == null)
                {
                    return null;
                }
                return _unboundDS.Rows;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the scrollbar thumb will cause the
        /// rows to scroll once the thumb is let up or the mouse wheel is used.
        /// </summary>
        [C1Category("Behavior"), DefaultValue(true), C1Description("Frame.ScrollTrack", "Sets or retrieves how the grid scrolls when the scrollbar thumb is moved"), Design.Layout, Localizable(true)]
        public bool ScrollTrack
        {
            get { return m_scrollTracking; }
            set { m_scrollTracking = value; }
        }
        
        /// <summary>
        /// Gets the glyphs Images.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public GridGlyphs Glyphs
        {
            get { return _gridGlyphs; }
        }     

        [Browsable(false)
        , Design.PropBag(), Design.Layout(), EditorBrowsable(EditorBrowsableState.Never)]
        public string PropBag
        {
            get
            {
                // An empty string is returned while a layout is loading or after disposal, so a
                // partially loaded or disposed state is never serialized.
                return (m_loadingLayout || disposed) ? string.Empty : m_blob.Props;
            }
            set
            {
                // Writing is allowed only while a layout is loading, before initialization
                // completes, or in the designer; at runtime after init it throws.
                if (!m_loadingLayout && m_initComplete && !base.DesignMode)
                    throw new Exception(Strings.ThisPropertyNotAvailableAtRuntime);
                m_blob.Load(value);
                // Expressions, sizes and painting are brought up to date with the loaded layout
                // before the blob is replaced by a fresh one bound to this grid.
                CheckExpressions();
                m_views.OnSizeChanged();
                Invalidate();
                m_blob = new Blob(this);
                // Text rendering goes back to the application default after each load.
                UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Design.Layout()]
        [C1.Win.TrueDBGrid.Util.Xml.Serialization.CollectionElementType(typeof(Image))]
        public C1PropImagesCollection Images
        {
            get
            {
                return m_propImages;
            }
            // The setter exists only so the designer serializer treats the collection as writable;
            // assigned values are ignored and the contents come through the getter.
            set
            {
                // Do nothing. We need this property to be properly serialized at design-time.
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible), C1Category("Appearance"), C1Description("Frame.SplitDividerSize", "Controls the height and width of Split Borders."), Design.Layout()]
        public Size SplitDividerSize
        {
            get { return _szSplitDivider; }
            set
            {
                // Assigning the current value does nothing, so layout is not recalculated
                // needlessly.
                if (!_szSplitDivider.Equals(value))
                {
                    Size sz = value;
                    // Zero in either dimension is accepted, only negative sizes are rejected.
                    if (sz.Height < 0 || sz.Width < 0)
                        throw new ArgumentOutOfRangeException(Strings.HeightOrWidthMustGreaterZero);
                    _szSplitDivider = value;
                    // Widths and heights are recomputed before the size-changed pass so that pass
                    // sees the new divider space.
                    m_views.AdjustViewWidths();
                    m_views.AdjustViewHeights();
                    m_views.OnSizeChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines if the <see cref="SplitDividerSize" /> should be serialized/resetted.
        /// </summary>
        /// <returns>Value that indicates whether the content should be serialized.</returns>
        protected virtual bool ShouldSerializeSplitDividerSize()
        {
            // 5 by 5 is treated as the default; any other size is written to the designer code.
            return !_szSplitDivider.Equals(new Size(5, 5));
        }

        /// <summary>
        /// Gets the number of records in the RecordSource.
        /// </summary>
        [Browsable(false)]
        public int RowCount
        {
            get
            {
                // With no currency manager, meaning not bound, the count is 0 rather than an
                // exception.
                if (m_currencyManager == null)
                    return 0;

                return m_currencyManager.List.Count;
            }
        }

        #region overriden

        [Bindable(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Styles sent from the datasource are applied in the grid.
        /// </summary>
        [DefaultValue(true), C1Category("Appearance"), C1Description("Frame.UseColumnStyles", "Gets or sets a value indicating whether Style information is applied from the datasource.")]
        public bool UseColumnStyles
        {
            get { return _useColumnStyles; }
            set
            {
                if (_useColumnStyles != value)
                {
                    _useColumnStyles = value;
                    // Column styles are only pushed to columns at runtime while bound; otherwise
                    // just the flag changes and is used when columns are next set up.
                    if (!DesignMode && m_currencyManager != null)
                    {
                        int countCols = m_gridColumns.Count;
                        for (int i = 0; i < countCols; i++)
                            m_gridColumns[i].UpdateFieldStyles(value);
                    }   
                }
            }
        }

        #endregion

        #endregion

        #region dirty

        /// <summary>
        /// Gets or sets the renderer used to draw the grid cells.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null), Browsable(false)]
        public GridRenderer Renderer
        {
            get { return _renderer; }
            set
            {
                _renderer = value;
                Invalidate();
            }
        }

        internal DrawCellFlags RenderCell(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, GridRenderer.CellType ct)
        {
            // None tells the caller that no custom renderer is set, so the cell is drawn the usual
            // way.
            if (Renderer == null)
                return DrawCellFlags.None;

            // The event arguments are created per call, and the flags the renderer leaves in them
            // are what the caller acts on.
            OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(g, r, split, row, col, text, style, null);            
            Renderer.OnDrawCell(this,e, ct, false);
            return e.DrawCellFlags;
        }
        private int DirtyColsCount
        { get { return m_hashDirtyCols.Count; } }

        #endregion

        #region UseCompatibleTextRendering

        /// <summary>
        /// Indicates whether text will be rendered using GDI+ or GDI.
        /// </summary>
        [C1Description("Frame.UseCompatibleTextRendering", "Specifies whether text rendering should be compatible with previous releases of WinForms.")]
        [Category("Appearance")]
        public bool UseCompatibleTextRendering
        {
            get { return m_styles.UseCompatibleTextRendering; }
            set
            {
                // apply new value
                if (m_styles.UseCompatibleTextRendering != value)
                {
                    m_styles.UseCompatibleTextRendering = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Static property that returns UseCompatibleTextRendering.
        /// </summary>
        protected static bool UseCompatibleTextRenderingDefault
        {
            get
            {
                // The application-wide default is not public on Control, so it is read by
                // reflection: first as a field, then as a property. If neither is found, false is
                // used.
                FieldInfo fi = typeof(Control).GetField("UseCompatibleTextRenderingDefault", BindingFlags.Static | BindingFlags.NonPublic);
                if (fi != null)
                    return (bool)fi.GetValue(null);

                PropertyInfo pi = typeof(Control).GetProperty("UseCompatibleTextRenderingDefault", BindingFlags.Static | BindingFlags.NonPublic);
                return (pi != null) && (bool)pi.GetValue(null, null);
            }
        }

        /// <summary>
        /// The designer finds ShouldSerialize and Reset methods by name, so these names must
        /// survive renaming tools.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeUseCompatibleTextRendering()
        {
            // The setting is written only when it differs from the application default.
            return UseCompatibleTextRenderingDefault != UseCompatibleTextRendering;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetUseCompatibleTextRendering()
        {
            UseCompatibleTextRendering = UseCompatibleTextRenderingDefault;
        }

        #endregion

        #region Events

        // OnXXXX's

        #region OnAfterColUpdate
        /// <summary>
        /// Occurs after data in the control is validated. 
        /// The event occurs at the following times:
        /// 1) After the focus shifts from any cell.
        /// 2) While the Update method is executing, even if the contents of the columns were not changed. 
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnAfterColUpdate(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnAfterDelete
        /// <summary>
        /// Occurs after delete operation has occurred.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnAfterDelete(System.EventArgs e)
        {
        }
        #endregion

        #region OnAfterInsert
        /// <summary>
        /// Occurs after one or more new rows are inserted.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnAfterInsert(System.EventArgs e)
        {
        }
        #endregion

        #region OnAfterUpdate
        /// <summary>
        /// Occurs after a record being added or changed
        /// is writen to a Record object.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnAfterUpdate(System.EventArgs e)
        {
        }
        #endregion

        #region OnBeforeColUpdate
        /// <summary>
        /// Occurs before data in the grid is validated.
        /// </summary>
        /// <param name="e">BeforeColUpdateEventArgs that contains the event data.</param>
        protected virtual void OnBeforeColUpdate(BeforeColUpdateEventArgs e)
        {
        }
        #endregion

        #region OnBeforeDelete
        /// <summary>
        /// Occurs before a delete operation.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnBeforeDelete(CancelEventArgs e)
        {
        }
        #endregion

        #region OnBeforeInsert
        /// <summary>
        /// Occurs before a new row or rows are inserted.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnBeforeInsert(CancelEventArgs e)
        {
        }
        #endregion

        #region OnBeforeUpdate
        /// <summary>
        /// Occurs before a record being added or changed
        /// is writen to a Record object.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnBeforeUpdate(CancelEventArgs e)
        {
        }
        #endregion

        #region OnColResize
        /// <summary>
        /// Occurs when a column width is changed through the user 
        /// interface. The ColResize event occurs after the Resize 
        /// event.
        /// </summary>
        /// <param name="e">ColResizeEventArgs that contains the event data.</param>
        protected virtual void OnColResize(C1.Win.TrueDBGrid.ColResizeEventArgs e)
        {
        }
        #endregion

        #region OnHeadClick
        /// <summary>
        /// Occurs when a column's heading is clicked.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnHeadClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnFootClick
        /// <summary>
        /// Occurs immediately after a mouse button is 
        /// pressed and released in a column's footer.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnFootClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnOwnerDrawCell
        /// <summary>
        /// This event occurs when the cell needs to be painted.
        /// </summary>
        /// <param name="e">OwnerDrawCellEventArgs that contains the event data.</param>
        protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// This event occurs when the cell needs to be painted.
        /// </summary>
        /// <param name="e">OwnerDrawCellEventArgs that contains the event data.</param>
        protected virtual void OnOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
        {
        }

        #region OnOwnerDrawPageHeader
        /// <summary>
        /// This event occurs when the header major region of the page needs to be painted.
        /// </summary>
        /// <param name="e">OwnerDrawPageEventArgs that contains the event data.</param>
        protected virtual void OnOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
        {
        }
        #endregion

        #region OnOwnerDrawPageFooter
        /// <summary>
        /// This event occurs when the footer major region of the page needs to be painted.
        /// </summary>
        /// <param name="e">OwnerDrawPageEventArgs that contains the event data.</param>
        protected virtual void OnOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
        {
        }
        #endregion

        #region OnBeforeRowColChange
        /// <summary>
        /// Occurs prior to a change in the active cell.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnBeforeRowColChange(CancelEventArgs e)
        {
        }
        #endregion

        #region OnRowColChange
        /// <summary>
        /// Occurs when the agrid's active row or active cell is changed.
        /// </summary>
        /// <param name="e">RowColChangeEventArgs that contains the event data.</param>
        protected virtual void OnRowColChange(RowColChangeEventArgs e)
        {
        }
        #endregion

        #region OnRowResize
        /// <summary>
        /// Occurs when a row height is changed through the user interface.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnRowResize(CancelEventArgs e)
        {
        }
        #endregion

        #region OnScroll
        /// <summary>
        /// Occurs when the control is scrolled.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void On_Scroll(CancelEventArgs e)
        {
        }
        #endregion

        #region OnSelChange
        /// <summary>
        /// Occurs when a row is selected or deselected in the grid.
        /// </summary>
        /// <param name="e">CancelEventArgs that contains the event data.</param>
        protected virtual void OnSelChange(CancelEventArgs e)
        {
        }

        internal virtual bool hasOnSelChangeEvent() { return false; }

        #endregion

        #region OnSplitChange
        /// <summary>
        /// Occurs when the current split in a grid changes.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnSplitChange(System.EventArgs e)
        {
        }
        #endregion

        #region OnSplitAdded
        /// <summary>
        /// Occurs when a split is added.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnSplitAdded(System.EventArgs e)
        {
        }
        #endregion

        #region OnSplitRemoved
        /// <summary>
        /// Occurs when a split is removed.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnSplitRemoved(System.EventArgs e)
        {
        }
        #endregion

        #region OnChange
        /// <summary>
        /// Occurs when the text content of a cell changes.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnChange(System.EventArgs e)
        {
        }
        #endregion

        #region OnUnboundColumnFetch
        /// <summary>
        /// Occurs when the unbound data column needs to be displayed.
        /// </summary>
        /// <param name="e">UnboundColumnFetchEventArgs that contains the event data.</param>
        protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
        }
        #endregion

        #region OnUnboundColumnUpdated
        /// <summary>
        /// Occurs after an unbound column is changed.
        /// </summary>
        /// <param name="e">UnboundColumnFetchEventArgs that contains the event data.</param>
        protected virtual void OnUnboundColumnUpdated(UnboundColumnFetchEventArgs e)
        {
        }
        #endregion

        #region OnAfterColEdit
        /// <summary>
        /// Occurs after the user has modified a cell's value.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnAfterColEdit(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnBeforeColEdit

        /// <summary>
        /// Occurs before the user modifies the contents of a cell.
        /// </summary>
        /// <param name="e">BeforeColEditEventArgs that contains the event data.</param>
        protected virtual void OnBeforeColEdit(C1.Win.TrueDBGrid.BeforeColEditEventArgs e)
        {
        }
        #endregion

        #region OnColEdit
        /// <summary>
        /// Occurs when the user modifies the contents of a cell.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnColEdit(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnFirstRowChange
        /// <summary>
        /// Occurs when the grid's FirstRow property is changed.
        /// </summary>
        /// <param name="e">SplitEventArgs that contains the event data.</param>
        protected virtual void OnFirstRowChange(C1.Win.TrueDBGrid.SplitEventArgs e)
        {
        }
        #endregion

        #region OnLeftColChange
        /// <summary>
        /// Occurs when the grid's LeftCol property is changed.
        /// </summary>
        /// <param name="e">SplitEventArgs that contains the event data.</param>
        protected virtual void OnLeftColChange(C1.Win.TrueDBGrid.SplitEventArgs e)
        {
        }
        #endregion

        #region OnFormatText
        /// <summary>
        /// Occurs once for certain column types so that the column may provide
        /// a custom way to format the cell value for display.
        /// </summary>
        /// <param name="e">FormatTextEventArgs that contains the event data.</param>
        protected virtual void OnFormatText(FormatTextEventArgs e)
        {
        }
        #endregion

        #region OnButtonClick
        /// <summary>
        /// Occurs immediately after a mouse button is 
        /// pressed and released over a column button.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnButtonClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
        }
        #endregion

        #region OnComboSelect
        /// <summary>
        /// Occurs when a drop-down combo value is selected.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        [Obsolete("Use OnComboSelected method")]
        protected virtual void OnComboSelect(C1.Win.TrueDBGrid.ColEventArgs e)
        {

        }
        #endregion

        #region OnComboSelected
        /// <summary>
        /// Occurs when a drop-down combo value is selected.
        /// </summary>
        /// <param name="e">ComboSelectEventArgs that contains the event data.</param>
        protected virtual void OnComboSelected(ComboEventArgs e)
        {

        }
        #endregion

        #region OnValueItemError
        /// <summary>
        /// Occurs when a value of item is not an option in the valueList.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnValueItemError(C1.Win.TrueDBGrid.ColEventArgs e)
        {

        }
        #endregion

        #region OnFetchCellStyle
        /// <summary>
        /// Occurs when a cell needs to display its style information.
        /// </summary>
        /// <param name="e">FetchCellStyleEventArgs that contains the event data.</param>
        protected virtual void OnFetchCellStyle(FetchCellStyleEventArgs e)
        {
        }
        #endregion

        #region OnFetchGroupCellStyle
        /// <summary>
        /// Occurs when a group cell needs to display its style information.
        /// </summary>
        /// <param name="e">FetchCellStyleEventArgs that contains the event data.</param>
        protected virtual void OnFetchGroupCellStyle(FetchCellStyleEventArgs e)
        {
        }
        #endregion

        #region OnFetchRowStyle
        /// <summary>
        /// Occurs when a row needs to display its style information.
        /// </summary>
        /// <param name="e">FetchRowStyleEventArgs that contains the event data.</param>
        protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
        {
        }
        #endregion

        #region OnFetchFilterStyle
        /// <summary>
        /// Occurs when a filter cell needs to display its style information.
        /// </summary>
        /// <param name="e">FetchFilterStyleEventArgs that contains the event data.</param>
        protected virtual void OnFetchFilterStyle(FetchFilterStyleEventArgs e)
        {
        }
        #endregion

        #region OnAddNew
        /// <summary>
        /// Occurs when the grid's add-new row is selected.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void On_AddNew(System.EventArgs e)
        {
        }
        #endregion

        #region OnColMove
        /// <summary>
        /// Occurs after a column has been moved to a new position.
        /// </summary>
        /// <param name="e">ColMoveEventArgs that contains the event data.</param>
        protected virtual void OnColMove(C1.Win.TrueDBGrid.ColMoveEventArgs e)
        {
        }
        #endregion

        #region OnFetchCellTips
        /// <summary>
        /// Occurs when a cell needs to display its tip.
        /// </summary>
        /// <param name="e">FetchCellTipsEventArgs that contains the event data.</param>
        protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
        {
        }
        #endregion

        #region OnInit
        /// <summary>
        /// Occurs after the grid component has been made visible.
        /// 
        /// This event is occured only when the control is on a form.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void On_Init(System.EventArgs e)
        {
        }
        #endregion

        #region OnDataSourceChanged
        /// <summary>
        /// Occurs when the data source has been changed.
        /// 
        /// This event is raised only when the control is on a main form.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnDataSourceChanged(System.EventArgs e)
        {
        }
        #endregion

        #region OnCollapse
        /// <summary>
        /// Occurs when UnGroup of a GroupByBox is being clicked. 
        /// </summary>
        /// <param name="e">BandEventArgs that contains the event data.</param>
        protected virtual void OnCollapse(BandEventArgs e)
        {
        }
        #endregion

        #region OnExpand 
        /// <summary>
        /// Occurs when Group of a GroupByBox is being clicked. 
        /// </summary>
        /// <param name="e">BandEventArgs that contains the event data.</param>
        protected virtual void OnExpand(BandEventArgs e)
        {
        }
        #endregion

        #region OnGroupColMove
        /// <summary>
        /// Occurs after a group has been moved to a new position.
        /// </summary>
        /// <param name="e">GroupColMoveEventArgs that contains the event data.</param>
        protected virtual void OnGroupColMove(GroupColMoveEventArgs e)
        {
        }
        #endregion

        #region OnGroupHeadClick
        /// <summary>
        /// Occurs when a group Head is clicked.
        /// </summary>
        /// <param name="e">GroupColEventArgs that contains the event data.</param>
        protected virtual void OnGroupHeadClick(GroupColEventArgs e)
        {
        }
        #endregion

        #region OnFetchScrollTips
        /// <summary>
        /// Occurs when OwnerDrawn scroll tip needs to be updated.
        /// </summary>
        /// <param name="e">FetchScrollTipsEventArgs that contains the event data.</param>
        /// <remarks>Mainly will be used when the ColumnScroll is specified.</remarks>
        protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
        {
        }
        #endregion

        #region OnFilterChange
        /// <summary>
        /// Occurs when grid's filter detect on bind mode is changed.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnFilterChange(System.EventArgs e)
        {
        }
        #endregion

        #region OnFilterButtonClick
        /// <summary>
        /// Occurs when grid's filter button is clicked.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        protected virtual void OnFilterButtonClick(ColEventArgs e)
        {
        }
        #endregion

        #region OnBeforeOpen
        /// <summary>
        /// Occurs before Filter Popup list displayed in the filter bar.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnBeforeOpen(CancelEventArgs e)
        {
        }
        #endregion

        #region OnBeforeClose
        /// <summary>
        /// Occurs before Filter Popup list closed in the filter bar.
        /// </summary>
        /// <param name="e">EventArgs that contains the event data.</param>
        protected virtual void OnBeforeClose(CancelEventArgs e)
        {
        }
        #endregion

        #region OnSort
        /// <summary>
        /// Occurs when a column being sorted or already sorted.
        /// </summary>
        /// <param name="e">FilterEventArgs that contains the event data.</param>
        protected virtual void OnSort(FilterEventArgs e)
        {
        }
        #endregion

        #region OnFilter
        /// <summary>
        /// Occurs when the grid preparing to apply filtering.
        /// </summary>
        /// <param name="e">FilterEventArgs that contains the event data.</param>
        protected virtual void OnFilter(FilterEventArgs e)
        {
        }
        #endregion

        #region OnAfterFilter
        /// <summary>
        /// Occurs when the grid apply filtering.
        /// </summary>
        /// <param name="e">FilterEventArgs that contains the event data.</param>
        protected virtual void OnAfterFilter(FilterEventArgs e)
        {
        }
        #endregion

        #region OnAfterSort
        /// <summary>
        /// Occurs when the grid applying sort.
        /// </summary>
        /// <param name="e">FilterEventArgs that contains the event data.</param>
        protected virtual void OnAfterSort(FilterEventArgs e)
        {
        }
        #endregion

        #region OnError
        /// <summary>
        /// Occurs when an error has been occurred when trying to draw the column.
        /// </summary>
        /// <param name="e">ErrorEventArgs that contains the event data.</param>
        protected virtual void OnError(ErrorEventArgs e)
        {
        }
        #endregion

        #region OnGroupText
        /// <summary>
        /// Occurs during the drawing of a group row.
        /// </summary>
        /// <param name="e">GroupTextEventArgs that contains the event data.</param>
        protected virtual void OnGroupText(GroupTextEventArgs e)
        {
        }
        #endregion

        #region OnGroupAggregate
        /// <summary>
        /// Occurs when preparing to calculate an aggregate across a group of records.
        /// </summary>
        /// <param name="e">GroupTextEventArgs that contains the event data.</param>
        protected virtual void OnGroupAggregate(GroupTextEventArgs e)
        {
        }
        #endregion

        #region OnGroupInterval
        /// <summary>
        /// Occurs while preparing to sort and group the records.
        /// </summary>
        /// <param name="e">GroupIntervalEventArgs that contains the event data.</param>
        protected virtual void OnGroupInterval(GroupIntervalEventArgs e)
        {
        }
        #endregion

        #region OnCustomizeFilterEditor
        /// <summary>
        /// Occurs when the FilterEditor is about to be shown, allowing allowing users to provide additional functionality.
        /// </summary>
        /// <param name="e">CustomizeFilterEditorEventArgs that contains the event data.</param>
        protected virtual void OnCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
        }
        #endregion

        // internal methods to pass events up

        internal void NotifyAfterColUpdate(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnAfterColUpdate(e);
        }

        internal void NotifyAfterDelete(System.EventArgs e)
        {
            OnAfterDelete(e);
        }

        internal void NotifyAfterInsert(System.EventArgs e)
        {
            OnAfterInsert(e);
        }

        internal void NotifyAfterUpdate(System.EventArgs e)
        {
            OnAfterUpdate(e);
        }

        internal void NotifyBeforeColUpdate(BeforeColUpdateEventArgs e)
        {
            OnBeforeColUpdate(e);
        }

        internal void NotifyBeforeDelete(CancelEventArgs e)
        {
            OnBeforeDelete(e);
        }

        internal void NotifyBeforeInsert(CancelEventArgs e)
        {
            OnBeforeInsert(e);
        }

        internal void NotifyBeforeUpdate(CancelEventArgs e)
        {
            OnBeforeUpdate(e);
        }

        internal void NotifyColResize(C1.Win.TrueDBGrid.ColResizeEventArgs e)
        {
            OnColResize(e);
        }

        internal void NotifyHeadClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnHeadClick(e);
        }

        internal void NotifyFootClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnFootClick(e);
        }

        internal void NotifyOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            OnOwnerDrawCell(e);
        }

        internal void NotifyOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
        {
            OnOwnerDrawCellPrint(e);
        }

        internal void NotifyOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
        {
            OnOwnerDrawPageHeader(e);
        }

        internal void NotifyOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
        {
            OnOwnerDrawPageFooter(e);
        }

        internal void NotifyBeforeRowColChange(CancelEventArgs e)
        {
            OnBeforeRowColChange(e);
        }

        /// <summary>
        /// Raises the row/column change notification once, unless it has
        /// already been raised or is suspended.
        /// </summary>
        internal void NotifyRowColChange(RowColChangeEventArgs e)
        {
            // Raised at most once until RowColChangeRaised is cleared elsewhere, so several
            // position updates for one move produce one notification; while suspended, nothing is
            // raised and the flag stays unset.
            if (!RowColChangeRaised && !_rowColChangeSuspended)
            {
                OnRowColChange(e);
                RowColChangeRaised = true;
            }
        }

        internal void NotifyRowResize(CancelEventArgs e)
        {
            OnRowResize(e);
            // A row resize changes what is visible, so a bound C1 data source is told the control
            // has scrolled.
            if (m_C1DataSource != null)
                m_C1DataSource.BoundControlScrolled();
        }

        internal void NotifyScroll(CancelEventArgs e)
        {
            On_Scroll(e);
        }

        internal void NotifySelChange(CancelEventArgs e)
        {
            OnSelChange(e);
        }

        internal void NotifySplitChange(System.EventArgs e)
        {
            OnSplitChange(e);
        }

        internal void NotifySplitAdded(System.EventArgs e)
        {
            OnSplitAdded(e);
        }

        internal void NotifySplitRemoved(System.EventArgs e)
        {
            OnSplitRemoved(e);
        }

        internal void NotifyChange(System.EventArgs e)
        {
            OnChange(e);
        }

        internal void NotifyUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
            OnUnboundColumnFetch(e);
        }

        internal void NotifyUnboundColumnUpdated(UnboundColumnFetchEventArgs e)
        {
            OnUnboundColumnUpdated(e);
        }

        internal void NotifyAfterColEdit(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnAfterColEdit(e);
        }

        internal void NotifyBeforeColEdit(C1.Win.TrueDBGrid.BeforeColEditEventArgs e)
        {
            OnBeforeColEdit(e);
        }

        internal void NotifyColEdit(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnColEdit(e);
        }

        internal void NotifyFirstRowChange(C1.Win.TrueDBGrid.SplitEventArgs e)
        {
            OnFirstRowChange(e);
        }

        internal void NotifyLeftColChange(C1.Win.TrueDBGrid.SplitEventArgs e)
        {
            OnLeftColChange(e);
        }

        internal void NotifyFormatText(FormatTextEventArgs e)
        {
            OnFormatText(e);
        }

        internal void NotifyButtonClick(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnButtonClick(e);
        }

        /// <summary>
        /// Internal method that will call OnComboSelect.
        /// </summary>
        /// <param name="e">ColEventArgs that contains the event data.</param>
        internal void NotifyComboSelect(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnComboSelect(e);
        }

        internal void NotifyComboSelected(ComboEventArgs e)
        {
            OnComboSelected(e);
        }

        internal void NotifyValueItemError(C1.Win.TrueDBGrid.ColEventArgs e)
        {
            OnValueItemError(e);
        }

        internal void NotifyFetchCellStyle(FetchCellStyleEventArgs e)
        {
            OnFetchCellStyle(e);
        }

        internal void NotifyFetchGroupCellStyle(FetchCellStyleEventArgs e)
        {
            OnFetchGroupCellStyle(e);
        }

        internal void NotifyFetchRowStyle(FetchRowStyleEventArgs e)
        {
            OnFetchRowStyle(e);
        }
        internal void NotifyFetchFilterStyle(FetchFilterStyleEventArgs e)
        {
            OnFetchFilterStyle(e);
        }

        internal void NotifyAddNew(System.EventArgs e)
        {
            On_AddNew(e);
        }

        internal void NotifyColMove(C1.Win.TrueDBGrid.ColMoveEventArgs e)
        {
            OnColMove(e);
        }

        internal void NotifyFetchCellTips(FetchCellTipsEventArgs e)
        {
            OnFetchCellTips(e);
        }

        internal void NotifyInit(System.EventArgs e)
        {
            On_Init(e);
        }

        internal void NotifyDataSourceChanged(System.EventArgs e)
        {
            OnDataSourceChanged(e);
        }

        internal void NotifyCollapse(BandEventArgs e)
        {
            OnCollapse(e);
        }

        internal void NotifyExpand(BandEventArgs e)
        {
            OnExpand(e);
        }

        internal void NotifyGroupColMove(GroupColMoveEventArgs e)
        {
            OnGroupColMove(e);
        }

        internal void NotifyGroupHeadClick(GroupColEventArgs e)
        {
            OnGroupHeadClick(e);
        }

        internal void NotifyFetchScrollTips(FetchScrollTipsEventArgs e)
        {
            OnFetchScrollTips(e);
        }

        internal void NotifyFilterChange(System.EventArgs e)
        {
            OnFilterChange(e);
        }

        internal void NotifyFilterButtonClick(ColEventArgs e)
        {
            OnFilterButtonClick(e);
        }

        internal void NotifyBeforeOpen(CancelEventArgs e)
        {
            OnBeforeOpen(e);
        }

        internal void NotifyBeforeClose(CancelEventArgs e)
        {
            OnBeforeClose(e);
        }

        internal void NotifyError(ErrorEventArgs e)
        {
            OnError(e);
        }

        internal void NotifyGroupText(GroupTextEventArgs e)
        {
            OnGroupText(e);
        }

        internal void NotifyGroupAggregate(GroupTextEventArgs e)
        {
            OnGroupAggregate(e);
        }

        internal void NotifyGroupInterval(GroupIntervalEventArgs e)
        {
            OnGroupInterval(e);
        }

        internal void NotifyCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            OnCustomizeFilterEditor(e);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Changes the height of the filter bar, if it exists, during runtime. 
        /// </summary>
        /// <param name="height">height of the bar</param>
        public void SetFilterBarHeight(int height)
        {
            FilterHeight = height;
            m_views.OnSizeChanged();
            Invalidate();
        }

        /// <summary>
        /// Binds the grid at runtime to a data source and a data member,
        /// optionally keeping the current position.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember, bool holdFields, bool keepPosition)
        {
            GridPosition position = null;
            // The position is captured before rebinding because SetDataBinding may clear or
            // rebuild the columns it refers to; sorting is restored along with it.
            if (keepPosition)
                position = SavePosition();

            SetDataBinding(dataSource, dataMember, holdFields);

            if (keepPosition)
                RestorePosition(position, true);
        }

        GridPosition SavePosition()
        {
            return new GridPosition(this);
        }

        void RestorePosition(GridPosition position, bool restoreSort)
        {
            if (position == null)
                return;

            position.Restore(restoreSort);
        }

        /// <summary>
        /// Binds the grid at runtime to  a DataSource.
        /// </summary>
        [C1Description("Frame.SetDataBinding", "Binds the grid to a DataSource at runtime")]
        public void SetDataBinding(object dataSource, string dataMember, bool holdFields)
        {
            DataSourceChecker.CheckCurrencyManagerAvailable(dataSource);

            BindingMemberInfo old = m_displayBindingMember;

            try
            {
                // An open cell editor is closed before rebinding, except when filtering is
                // disallowed and a filter is active.
                if (m_views != null && m_views.CurrentView != null && m_views.CurrentView.m_editActive)
                {
                    if (AllowFilter || !IsFilterActive())
                        m_views.CurrentView.ExitEdit();
                }

                m_holdFields = holdFields;
                // A local copy of the hold-fields flag decides the schema step below, independent
                // of anything the rebinding sets.
                bool b_holdFields = m_holdFields;

                if (!DesignMode && !m_holdFields)
                    clearFields();

                SetDataSource(dataSource, new BindingMemberInfo(dataMember), true);

                // Same as the DataSource setter: a null source resets DataMember to empty so no
                // stale rows stay behind.
                if (dataSource == null)
                {
                    // clear rows, otherwise Grid "thinks" we have columns but no data.
                    DataMember = "";
                }
                else if (b_holdFields)
                {
                    AttachSchema(0, null, null);
                    maybeInitializeRows();
                }

                m_views.OnSizeChanged();
                Invalidate();
            }
            catch (Exception)
            {
                m_displayBindingMember = old;
            }
        }

        /// <summary>
        /// Binds the grid at runtime to  a DataSource.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="dataMember"></param>
        [C1Description("Frame.SetDataBinding", "Binds the grid to a DataSource at runtime")]
        public void SetDataBinding(object dataSource, string dataMember)
        {
            SetDataBinding(dataSource, dataMember, false);
        }

        /// <summary>
        /// Binds grid at runtime to its unbound data source
        /// </summary>
        public void SetDataBinding()
        {
            // With no grid columns there is nothing to build the unbound table from, so the call
            // does nothing.
            if (m_gridColumns.Count == 0)
                return;
            if (_unboundDS != null)
            {
                _unboundDS.Columns.Clear();
                _unboundDS.Rows.Clear();
            }

            // should drop sorting at first
            if (_unboundDS != null && _unboundDS.DefaultView.Sort != "")
                _unboundDS.DefaultView.Sort = "";

            int countCols = m_gridColumns.Count;
            for (int i = 0; i < countCols; i++)
            {
                C1DataColumn col = m_gridColumns[i];
                DataColumn dataCol = _unboundDS.AddColumn(col.DataType);
                col.DataField = dataCol.ColumnName;
            }

            OnClearFilter();
            // Binding with hold-fields on keeps the grid columns just mapped instead of
            // regenerating them from the table.
            SetDataBinding(_unboundDS, "", true);
            countCols = m_splits.Count;
            for (int i = 0; i < countCols; i++)
            {
                View split = m_splits[i];
                int _countCol = split.m_columns.Count;
                for (int j = 0; j < _countCol; j++)
                {
                    split.m_columns[j].Visible = true;
                }
                split.FreezeColumn();
            }
            // Hold-fields is cleared afterwards so later bindings regenerate columns unless told
            // otherwise.
            m_holdFields = false;

        }

        /// <summary>
        /// Bubbles new row with specified data into grid at runtime; row to be added should have string type 
        /// and columns should be separated by ';'
        /// </summary>
        /// <param name="data">string to be bubbled into grid</param>
        public virtual int AddRow(string data)
        {
            return AddRow(data, ';');
        }

        /// <summary>
        /// Bubbles new row with specified data into grid at runtime; columns should be separated by the given separator
        /// </summary>
        /// <param name="data">string to be bubbled into grid</param>
        /// <param name="separator">separator for columns</param>
        public virtual int AddRow(string data, char separator)
        {
            // Rows can only be added this way to the unbound table; in bound mode it throws.
            if (IsBoundMode)
            {
                throw new InvalidOperationException(Strings.NotSupportedWhenGridIsBound);
            }
            // Fields are assigned by position: field i goes to column i. An empty string gives one
            // empty field, and a string with no separator fills only the first column.
            String[] delim = data.Split(separator);
            int result = _unboundDS.AppendRows();
            for (int i = 0; i < delim.Length; i++)
            {
                _unboundDS[result, i] = delim[i];
            }
            // Both add-new flags are cleared so a row added from code is not treated as a pending
            // user add-new row.
            _notifiedAddnew = false;
            m_inAddnew = false;
            return result;
        }

        /// <summary>
        /// appends an empty row at the end of the grid
        /// </summary>
        /// <param name="count">count of records to be appened</param>
        /// <returns>Index of row added</returns>
        public virtual int AddRows(int count)
        {
            if (IsBoundMode)
            {
                throw new InvalidOperationException(Strings.NotSupportedWhenGridIsBound);
            }
            // Loading is suspended around the append so the rows are added as one batch.
            _unboundDS.BeginLoadData();
            int result = _unboundDS.AppendRows(count);
            _unboundDS.EndLoadData();
            m_inAddnew = false;
            // The returned index comes from AppendRows for the count requested.
            return result;
        }

        /// <summary>
        /// deletes one record from the grid
        /// </summary>
        /// <param name="index">index of the Record to be deleted</param>
        public void Delete(int index)
        {
            // m_throwException is set only for the duration of the removal. Without a currency
            // manager nothing is deleted.
            m_throwException = true;
            if (m_currencyManager != null)
                m_currencyManager.RemoveAt(index);
            m_throwException = false;
        }

        /// <summary>
        /// deletes records from the grid
        /// </summary>
        /// <param name="index">index of the first Record to be deleted</param>
        /// <param name="count">count for lines to delete</param>
        public void Delete(int index, int count)
        {
            m_throwException = true;
            if (m_currencyManager != null)
                for (int i = 0; i < count; i++)
                    m_currencyManager.RemoveAt(index);
            m_throwException = false;
        }

        /// <summary>
        /// Creates a new DataRow with the same schema as the table. It returns a DataRow.
        /// </summary>
        /// <returns>A new DataRow object with the same schema as the table</returns>
        public DataRow NewRow()
        {
            if (IsBoundMode)
            {
                throw new InvalidOperationException(Strings.NotSupportedWhenGridIsBound);
            }
            // The row has the unbound table's schema but is not added to it by this call.
            return _unboundDS.NewRow();
        }

        /// <summary>
        /// Provides desription for current row;
        /// Avalible in RowError EditorFlag
        /// </summary>
        /// <param name="row">index of the row</param>
        /// <returns>the error text for row</returns>
        internal string rowError(int row)
        {
            // Errors are looked up only when an error image is set; otherwise every row reports no
            // error.
            if (_errorImage != null)
            {
                try
                {
                    // Out-of-range rows and items that do not implement IDataErrorInfo report an
                    // empty string; exceptions from the source are ignored.
                    if (m_currencyManager != null && row >= 0 && row < m_currencyManager.List.Count)
                    {
                        // get IDataErrorInfo for the row
                        System.ComponentModel.IDataErrorInfo dataErrors =
                        m_currencyManager.List[row] as System.ComponentModel.IDataErrorInfo;
                        if (dataErrors != null && dataErrors.Error != null)
                            return dataErrors.Error;
                    }
                }
                catch (Exception) // some sources could not support error interface
                { }
            }
            return string.Empty;
        }

        /// <summary>
        /// Provides desription for current cell
        /// Avalible in ColumnError EditorFlag
        /// </summary>
        /// <param name="row">index of the row</param>
        /// <param name="dc">C1DataColumn</param>
        /// <returns>the error text for cell</returns>
        internal string colError(int row, C1DataColumn dc)
        {
            if (_errorImage != null)
            {
                try
                {
                    // Fields listed in _wrongCols failed before and are skipped from then on; a
                    // column needs a data field and field descriptor to be checked.
                    if (dc.DataField.Length > 0 && dc.m_desc != null &&
                        (!_wrongCols.Contains(dc.DataField)) &&
                        m_currencyManager != null && row >= 0 && row < m_currencyManager.List.Count)
                    {
                        // get IDataErrorInfo for the row
                        System.ComponentModel.IDataErrorInfo dataErrors =
                            m_currencyManager.List[row] as System.ComponentModel.IDataErrorInfo;
                        if (dataErrors != null)
                        {
                            // some classes throw wrong exception on wrong column name
                            string ret = string.Empty;
                            // An exception from the per-column indexer gives an empty string
                            // without marking the field; a null result is also turned into an
                            // empty string.
                            try { ret = dataErrors[dc.DataField]; }
                            catch { }
                            return (ret != null) ? ret : string.Empty;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any other failure marks the field so later paints do not repeat the failing
                    // lookup.
                    _wrongCols.Add(dc.DataField);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// gets the info whether the row is corrupted
        /// </summary>
        /// <param name="row">index of the row</param>
        /// <returns>true is there's an error and error image</returns>
        internal bool hasRowError(int row)
        {
            string err = rowError(row);
            // A row counts as in error only for a non-empty error text, so it also depends on an
            // error image being set.
            if (err != null && err.Length > 0)       // row is corrupted
                return true;
            else return false;
        }

        /// <summary>
        /// gets the info whether the cell is corrupted
        /// if there's errorImage
        /// </summary>
        /// <param name="row">index of the row</param>
        /// <param name="dc">C1DataColumn</param>
        /// <returns>true if the cell contains an error and the error image is set</returns>
        internal bool hasColError(int row, C1DataColumn dc)
        {
            string err = colError(row, dc);
            // Same rule per cell: non-empty text from colError, which is empty whenever no error
            // image is set.
            if (err != null && err.Length > 0)       // cell is corrupted
            {
                return true;
            }
            else return false;
        }
        #endregion
    }
}
