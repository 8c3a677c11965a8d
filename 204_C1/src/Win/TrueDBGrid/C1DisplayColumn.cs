using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using C1.Win.TrueDBGrid.Localization;
using C1.Win.TrueDBGrid.Styles;
using C1.Win.TrueDBGrid.Util;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// The C1DisplayColumn class represents the set of characteristics and attributes that are used for a specific column.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class C1DisplayColumn : IColumn, IDisposable
    { 
        #region internal fields


        internal BaseGrid.View m_owner;
            
        private bool disposed;

        internal bool m_visible;
        private GridLines m_line = new GridLines();
        private bool m_allowFocus = true;
        private bool m_allowSizing = true;
        internal Size m_size = new Size(100,0);
        internal Size m_preferredSize = new Size(100,0);
        private Point m_location = new Point(0,0);
        private Style m_styleCaption = null;
        private Style m_styleCaptionHot = null;
        private Style m_styleCurrentCaption = null;
        private Style m_styleColumn = null;
        private Style m_styleFooter = null;
        private Style m_styleEditor = null;
        private Style _groupHeaderStyle;
        private Style _groupFooterStyle;
        private bool m_locked = false;
        private int  m_minWidth = 0;

        private System.TypeCode m_type;
        private ColumnMergeEnum m_merge = ColumnMergeEnum.None;
        private bool m_grouped = false;
        private bool m_collapse = false;
        internal bool _frozen = false;
        private bool m_fixed = false;
        internal int m_subline = 0;

        private bool m_headDivider = true;
        private bool m_footDivider = true;

        private bool _showReadOnlyAsDisabled = true;

        internal C1DataColumn	m_dataCol = null;

        private bool m_buttonText = false;
        private bool m_buttonAlways = false;
        private bool m_buttonCustomStyle = false;
        private bool m_button = false;
        private bool m_filterButton = false;
        private bool m_fetchStyle = false;
        private bool m_buttonHeader = false;
        private bool m_buttonFooter = false;

        internal float SpringRatio { get; set; }

        private bool m_autoDropdown = false;

        private bool m_dropdownList = false;

        private bool m_autoCompletion = false;

        private bool m_ownerDraw = false;

        private int m_internalIdx = -1;

        /// <summary> <c>true</c> while the column is deserialized and
        ///           not yet attached to its view
        /// </summary>
        internal bool m_serializing;

        private bool _allowExpressionEditing = false;
        internal Hashtable _fetchStyle = new Hashtable();
        private Rectangle _filterGlyphRect = new Rectangle();
        private Rectangle _expressionGlyphRect = new Rectangle();

        /// <summary>
        /// Gets or sets a flag that indicates whether the height of the dropdown
        /// is scaled to fit the height of the C1TrueDBGrid.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("C1DisplayColumn.ScaleDropDownHeight", "The value indicating whether the height of the dropdown list is scaled to fit the height of the C1TrueDBGrid.")]
        public bool ScaleDropDownHeight
        {
            get; set;
        } = true;
        #endregion // internal fields

        #region internal constructors, destructors

		///<summary> Nullary constructor for design-time assembly serialization. </summary>
        internal C1DisplayColumn():base()
        {
            this.m_styleCaption = new Style((BaseGrid.Frame)null);
            this.m_styleCurrentCaption = new Style((BaseGrid.Frame)null);
            this.m_styleCaptionHot = new Style((BaseGrid.Frame)null);
            this.m_styleColumn = new Style((BaseGrid.Frame)null);
            this.m_styleFooter = new Style((BaseGrid.Frame)null);
            this.m_styleEditor = new Style((BaseGrid.Frame)null);
            this._groupFooterStyle = new Style((BaseGrid.Frame)null);
            this._groupHeaderStyle = new Style((BaseGrid.Frame)null);
            // This constructor is for deserialization, so the styles have no parent and the data
            // column is not yet set. Attach must run before the column is used, because it
            // resolves the data column from the stored index and clears m_serializing.
            this.m_serializing = true;
        }

        internal void ApplyColumnStyle()
        {
            // The data column's style info only ever turns the button on here. A column without
            // dropdown info keeps whatever Button value it already had.
            if (m_dataCol._colStyleInfo.HasDropdown)
            {
                Button = true;
            }

            SetDataColAlignment();

            if (m_dataCol._colStyleInfo.HasVisible)
            {
                Visible = m_dataCol._colStyleInfo.Visible;
            }

            if (m_dataCol._colStyleInfo.HasWidth)
            {
                // Average glyph width is measured over this sample of upper, lower and digit
                // characters, so the stored width is treated as a count of characters. Example: if
                // the string measures 434.2 px, the ceiling is 435, 435 / 62 = 7 px per character,
                // and a width of 12 gives 84 px.
                const string regular = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
                int width = m_dataCol._colStyleInfo.Width;
                if (m_owner != null && m_owner.m_owner != null)
                {  
                    using (Graphics g = m_owner.m_owner.CreateGraphics())
                    {
                        SizeF size = g.MeasureString(regular, this.Style.Font);
                        // The integer division happens before the multiply, so the per-character
                        // width is truncated to whole pixels before scaling. Nothing is applied
                        // when the view or grid is not yet attached, and the width keeps its
                        // previous value.
                        this.Width = ((int)Math.Ceiling(size.Width) / regular.Length) * width;
                    }
                }
            }
        }

        private void SetDataColAlignment()
        {
            // The alignment in effect before the override is saved, so ResetColumnStyle can
            // restore it later. The assignment therefore has to come before the HAlign override on
            // the next line.
            m_dataCol._colStyleInfo._originalHAlign = this.Style.HorizontalAlignment;
            if (m_dataCol._colStyleInfo.HasHAlign) this.Style.HorizontalAlignment = m_dataCol._colStyleInfo.HAlign;
        }

        internal void ResetColumnStyle()
        {
            // This undoes ApplyColumnStyle. Visibility goes back to true rather than to an earlier
            // value, because only the alignment was saved.
            if (m_dataCol._colStyleInfo.HasHAlign) this.Style.HorizontalAlignment = m_dataCol._colStyleInfo._originalHAlign;
            if (m_dataCol._colStyleInfo.HasVisible) this.Visible = true;
        }


        /// <summary> Initializes a new instance for the given view and data column.
        /// </summary>
        internal C1DisplayColumn(BaseGrid.View v, C1DataColumn g) : base()
		{
            this.m_owner = v;

            // Styles must exist before _setAlignment and _syncStyleEvents run, because both
            // dereference every style field.
            this._initializeStyles();

            // The type code decides the default alignment in _setAlignment, so it must be set
            // before that call.
            this.m_type = System.Type.GetTypeCode(g.DataType);

            _setAlignment();

			// single row height size
			this.m_size.Height = this.m_owner.DefaultRowHeight;

			// attach style changed event handler
			this._syncStyleEvents();

			// The data column is assigned only here, after style setup. ApplyColumnStyle
			// dereferences m_dataCol, so it has to stay below this line.
			this.m_dataCol = g; // save the pointer to the column data 

            // set default column width
            int defColWidth = m_owner.m_owner.m_defColWidth;
            // A default width of zero means none is configured, and the width then stays at its
            // initial 100.
            if (defColWidth != 0)
            {
                this.m_size.Width = defColWidth;
            }
            // FIX defect#24230
            if (g.m_desc != null && g.m_desc.IsReadOnly)
                Locked = true;

            // A width or visibility coming from the data column's style info overrides the
            // defaults set above, because this call runs last.
            ApplyColumnStyle();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DisplayColumn"/> class.
        /// </summary>
        /// <param name="v">The <see cref="BaseGrid.View"/>.</param>
		internal C1DisplayColumn(BaseGrid.View v) : base()
		{
			this.m_owner = v;

            this._initializeStyles();

            // This constructor has no data column, so the type is fixed to String, which the
            // switch in _setAlignment maps to Near alignment anyway.
            this.m_styleCaption.HorizontalAlignment = AlignHorzEnum.Near;
            this.m_styleCurrentCaption.HorizontalAlignment = AlignHorzEnum.Near;
            this.m_styleCaptionHot.HorizontalAlignment = AlignHorzEnum.Near;
            this.m_styleColumn.HorizontalAlignment = AlignHorzEnum.Near;

			this.m_type = System.TypeCode.String;

            _setAlignment();

			// attach style changed event handler
			this._syncStyleEvents();
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DisplayColumn"/> class as a clone of another object.
        /// </summary>
        /// <param name="v">The <see cref="BaseGrid.View"/>.</param>
        /// <param name="other">The other <see cref="object"/>.</param>
		internal C1DisplayColumn(BaseGrid.View v, C1DisplayColumn other) : base()
		{
            this.m_owner = v;

            // Each style is created as a child of the new view's matching style, then given the
            // other column's attributes. This way inheritance follows the new owner while the
            // overrides are carried over.
            this.m_styleCaption = Style.AddStyle(null, this.m_owner.m_styleHeading);
            this.m_styleCaption.setAttributes(other.m_styleCaption);

            this.m_styleCurrentCaption = Style.AddStyle(null, this.m_owner.m_styleColumnSelector);
            this.m_styleCurrentCaption.setAttributes(other.m_styleCurrentCaption);

            this.m_styleCaptionHot = Style.AddStyle(null, this.m_owner.m_styleHeadingHot);
            this.m_styleCaptionHot.setAttributes(other.m_styleCaptionHot);

            this.m_styleColumn = Style.AddStyle(null, this.m_owner.m_styleNormal);
            this.m_styleColumn.setAttributes(other.m_styleColumn);

            this.m_styleFooter = Style.AddStyle(null, this.m_owner.m_styleFooter);
            this.m_styleFooter.setAttributes(other.m_styleFooter);

            this.m_styleEditor = Style.AddStyle(null, this.m_owner.m_styleEditor);
            this.m_styleEditor.setAttributes(other.m_styleEditor);

            this._groupFooterStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
            this._groupFooterStyle.setAttributes(other._groupFooterStyle);

            this._groupHeaderStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
            this._groupHeaderStyle.setAttributes(other._groupHeaderStyle);

			// Member attributes
			this.m_visible					= other.m_visible;
			this.m_allowFocus				= other.m_allowFocus;
			this.m_locked					= other.m_locked;   
			this.m_allowSizing				= other.m_allowSizing;					
			// Size is a struct, so the size values are copied. m_dataCol, however, is shared with
			// the source column.
			this.m_size						= other.m_size;
			this.m_preferredSize			= other.m_preferredSize;
			this.m_minWidth					= other.m_minWidth;
            this.m_location                 = other.m_location;	
            this.m_type                     = other.m_type;
            this.m_merge                    = other.m_merge;
            this.m_grouped                  = other.m_grouped;
            this.m_collapse                 = other.m_collapse;
            this.m_subline                  = other.m_subline;
			this.m_dataCol					= other.m_dataCol;
			this.m_buttonText				= other.m_buttonText;
			this.m_buttonAlways				= other.m_buttonAlways;
			this.m_buttonCustomStyle		= other.m_buttonCustomStyle;
			this.m_button					= other.m_button;
			this.m_filterButton				= other.m_filterButton;
			this.m_headDivider				= other.m_headDivider;
			this.m_footDivider				= other.m_footDivider;
			this.m_fetchStyle				= other.m_fetchStyle;
			this.m_buttonHeader				= other.m_buttonHeader;
			this.m_buttonFooter				= other.m_buttonFooter;
			this.m_autoDropdown				= other.m_autoDropdown;
			this.m_dropdownList				= other.m_dropdownList;
			this.m_autoCompletion			= other.m_autoCompletion;
			this.m_ownerDraw				= other.m_ownerDraw;
			this._allowExpressionEditing	= other._allowExpressionEditing;
			// The line and fetch-style table are not taken from the other column; this instance
			// keeps its own fresh ones.
			this._frozen					= other._frozen;

			// attach style changed event handler
			this._syncStyleEvents();
		}

        private void AttachNewStyle(ref Style style, Style defaultStyle)
        {
            // A style with no name was never registered, as happens with older serialized data. It
            // is replaced by a new child of the view default that inherits the default's IsDefault
            // flag and parent name. The replacement drops any attributes held by the unnamed
            // style.
            if(string.IsNullOrEmpty(style.m_name))
            {
                style = Style.AddStyle(null, defaultStyle);
                style.IsDefault = defaultStyle.IsDefault;
                style.m_name = style.Name;
                style.SetParentName(style.Parent.GetName());
            }

            // This requires m_owner and m_owner.m_owner to be set, which Attach does before
            // calling here.
            style.Attach(this.m_owner.m_owner);
        }

        ///<summary> Attaches a private member to the columns grid.
		/// <paramref name="owner">the owner</paramref>
		/// <param name="owner"></param>
        ///</summary>
        internal void Attach(BaseGrid.View owner)
        {	
            this.m_owner = owner;

            this.m_styleCaption.Attach(owner.m_owner);

            // Only these two styles go through AttachNewStyle, because they can arrive unnamed
            // from serialized data. The others are attached directly.
            this.AttachNewStyle(ref this.m_styleCurrentCaption, m_owner.m_styleColumnSelector);
            this.AttachNewStyle(ref this.m_styleCaptionHot, m_owner.m_styleHeadingHot);
            

            this.m_styleColumn.Attach(owner.m_owner);
            this.m_styleFooter.Attach(owner.m_owner);
            this.m_styleEditor.Attach(owner.m_owner);

            // For compability reason, _groupFooterStyle & _groupHeaderStyle might be null in old xml file
            // where these footerStyle and headerStyle were not serialized.
            try
            {
                this._groupFooterStyle.Attach(owner.m_owner);
            }
            catch
            {
                // If the attach throws, a plain child of the normal style is used in its place.
                this._groupFooterStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
            }

            try
            {
                this._groupHeaderStyle.Attach(owner.m_owner);
            }
            catch
            {
                this._groupHeaderStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
            }

            // The index stored through DCIdx during deserialization is resolved here, after all
            // grid columns have loaded. An index of -1 or one out of range makes the list indexer
            // throw.
            this.m_dataCol = this.m_owner.m_owner.m_gridColumns[this.m_internalIdx];
            this.m_serializing = false;

			// Handlers are hooked only once the styles are final. Styles replaced above would
			// otherwise keep handlers that point at discarded objects.
			this._syncStyleEvents();
        }

        internal void SetFilterImgRect(Rectangle r = default(Rectangle))
        {
            // Calling with no argument clears the glyph area, so hit tests return false until a
            // new area is set.
            _filterGlyphRect = r;
        }

        internal bool HitTestFilterGlyph(Point p)
        {
            // Both checks are kept. A zero-size rectangle at a non-zero position is not equal to
            // Rectangle.Empty but IsEmpty catches it, so glyph hits need a positive area.
            return
                _filterGlyphRect != Rectangle.Empty &&
                !_filterGlyphRect.IsEmpty &&
                _filterGlyphRect.Contains(p);
        }

        internal void SetExpressionImgRect(Rectangle r = default(Rectangle))
        {
            _expressionGlyphRect = r;
        }

        internal bool HitTestExpressionGlyph(Point p)
        {
            return
                _expressionGlyphRect != Rectangle.Empty &&
                !_expressionGlyphRect.IsEmpty &&
                _expressionGlyphRect.Contains(p);
        }

		#endregion

		#region public methods
		
        /// <summary>
        /// call Dispose to release resource of members.
        /// </summary>
        public void Dispose()
		{
			this.Dispose(true);
		}

        /// <summary>
        /// Returns a debug string for this object.
        /// </summary>
        /// <returns>A System.String for debugging purposes.</returns>
        public override string ToString()
        {
            // This throws if no data column is attached yet, for example during deserialization.
            return this.m_dataCol.ToString();
        }

        /// <summary>
        /// called in destructor to release resource of members.
        ///<para><param name="disposing">true if the method was called from explicitly </param> </para>
        /// </summary>
        public virtual void Dispose(bool disposing)
		{
			// Calling this a second time does nothing, and disposed is set even when disposing is
			// false.
			if(this.disposed == false)
			{
				if(disposing)
				{
                    // unhook style events
                    this.m_styleCaption.StyleChanged -= new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);

                    // The handlers are removed by delegate equality, so they must match the ones
                    // added in _syncStyleEvents exactly. Otherwise the styles keep this column
                    // alive.
                    this.m_styleCurrentCaption.StyleChanged -= new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);
                    this.m_styleCaptionHot.StyleChanged     -= new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);

                    this.m_styleColumn.StyleChanged -= new Style.GridStyleEventHandler(this.OnStyleChanged);
                    
                    this.m_styleFooter.StyleChanged -= new Style.GridStyleEventHandler(this.OnFooterStyleChanged);

                    this._groupFooterStyle.StyleChanged -= new Style.GridStyleEventHandler(this.OnStyleChanged);
                    this._groupHeaderStyle.StyleChanged -= new Style.GridStyleEventHandler(this.OnStyleChanged);

                    // unhook line events
                    this.m_line.LineChanged -= new GridLines.LineStyleEventHandler(this.OnLineChanged);

                    // remove the css styles from owner collection
                    if (this.m_owner != null && m_owner.m_owner != null)
                    {
                        // remove column name style element
                        if (!this.m_styleCaption._isBuiltIn && this.m_styleCaption.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleCaption.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        if (!this.m_styleCurrentCaption._isBuiltIn &&
                            this.m_styleCurrentCaption.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleCurrentCaption.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        if (!this.m_styleCaptionHot._isBuiltIn && this.m_styleCaptionHot.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleCaptionHot.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        if (!this.m_styleColumn._isBuiltIn && this.m_styleColumn.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleColumn.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        // remove footer style element
                        if (!this.m_styleFooter._isBuiltIn && this.m_styleFooter.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleFooter.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        // remove editor style element
                        if (!this.m_styleEditor._isBuiltIn && this.m_styleEditor.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this.m_styleEditor.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        // remove group footer style element
                        if (!this._groupFooterStyle._isBuiltIn && this._groupFooterStyle.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this._groupFooterStyle.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }

                        // remove group header style element
                        if (!this._groupHeaderStyle._isBuiltIn && this._groupHeaderStyle.m_style != null)
                        {
                            try
                            {
                                this.m_owner.m_owner.m_styles.RemoveStyle(this._groupHeaderStyle.Name);
                            }
                                // having issues with the to occurrence of the remove
                            catch (Exception)
                            {
                            }
                        }
                    }

				}
			}
			this.disposed = true;
		}
		#endregion
		
		#region internal methods

        internal void setVisible(bool vis)
		{
			this.m_visible = vis;
		}
		/// <summary> Initializes the styles.
		/// 
		/// </summary>
		/// <seealso cref="C1.Win.TrueDBGrid.Style">
		/// </seealso>
		private void  _initializeStyles()
		{
			this.m_styleCaption = Style.AddStyle(null, this.m_owner.m_styleHeading);
            this.m_styleCurrentCaption = Style.AddStyle(null, this.m_owner.m_styleColumnSelector);
          
            // The IsDefault flag of the parent selector and hot styles is copied, so a new column
            // starts with the same default status as the view's styles.
            this.m_styleCurrentCaption.IsDefault = this.m_owner.m_styleColumnSelector.IsDefault;
            this.m_styleCaptionHot = Style.AddStyle(null, this.m_owner.m_styleHeadingHot);
            this.m_styleCaptionHot.IsDefault = this.m_owner.m_styleHeadingHot.IsDefault;
            this.m_styleColumn = Style.AddStyle(null, this.m_owner.m_styleNormal);
            this.m_styleFooter = Style.AddStyle(null, this.m_owner.m_styleFooter);
			this.m_styleEditor = Style.AddStyle(null, this.m_owner.m_styleEditor);
            this._groupFooterStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
            this._groupHeaderStyle = Style.AddStyle(null, this.m_owner.m_styleNormal);
		}

        /// <summary> Hooks up events for styles and lines.
        /// 
        /// </summary>
        /// <seealso cref="C1.Win.TrueDBGrid.Style">
        /// </seealso>
        private void  _syncStyleEvents()
		{
            this.m_styleCaption.StyleChanged        += new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);

            this.m_styleCurrentCaption.StyleChanged += new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);
            this.m_styleCaptionHot.StyleChanged     += new Style.GridStyleEventHandler(this.OnCaptionStyleChanged);

            this.m_styleColumn.StyleChanged         += new Style.GridStyleEventHandler(this.OnStyleChanged);
            this.m_styleFooter.StyleChanged         += new Style.GridStyleEventHandler(this.OnFooterStyleChanged);
            
            this._groupFooterStyle.StyleChanged     += new Style.GridStyleEventHandler(this.OnStyleChanged);
            this._groupHeaderStyle.StyleChanged     += new Style.GridStyleEventHandler(this.OnStyleChanged);

            this.m_line.LineChanged                 += new GridLines.LineStyleEventHandler(this.OnLineChanged);
		}
		#endregion
		
		#region behavior event handlers
		
        /// <summary> The OnChanged method is called whenever anything that would effect
        /// the layout of the grid changes.
        /// </summary>
        private void  OnChanged()
		{
			// With no argument the change is reported as All, which asks the view for a full
			// update.
			this.OnChanged(ColumnChangedEnum.All);
		}
		/// <summary> The OnChanged method is called whenever anything that would effect
		/// the layout of the grid changes.
		/// </summary>
		protected virtual void  OnChanged(ColumnChangedEnum what)
		{	
            // FIX defect#22949 (displaycolumn can be detached!)
            if (m_owner != null)
                m_owner.OnDisplayColumnChanged(what, this);
		}
		/// <summary> If either the column header style or the hot column header style
		/// change we need to layout the grid.
		/// </summary>
		/// <param name="style"> The changed style.
		/// 
		/// </param>
		/// <seealso cref="C1.Win.TrueDBGrid.Style">
		/// </seealso>
        private void OnCaptionStyleChanged(object sender, GridStyleEventArgs e)
		{
			// FIx Defect#13968
            this.OnChanged(ColumnChangedEnum.CaptionStyle);
		}
        private void OnFooterStyleChanged(object sender, GridStyleEventArgs e)
		{
            this.OnChanged(ColumnChangedEnum.FooterStyle);
        }
        private void OnStyleChanged(object sender, GridStyleEventArgs e)
		{
            // Column style and group header and footer style changes are all reported as All.
            this.OnChanged(ColumnChangedEnum.All);
		}
        private void OnLineChanged(object sender, EventArgs e)
		{
            this.OnChanged(ColumnChangedEnum.ColumnDivider);
		}

        /// <summary> Called when the caption divider changes.
        /// 
        /// </summary>
        private void  OnCaptionDividerChanged()
		{
			this.OnChanged(ColumnChangedEnum.CaptionDivider);
		}
		/// <summary> Called when the footer divider changes.
		/// 
		/// </summary>
		private void  OnFooterDividerChanged()
		{
			this.OnChanged(ColumnChangedEnum.FooterDivider);
		}
		#endregion

		#region style handling

        internal void ResetColumnStyles()
        {
            this.Style?.Reset();
            this.HeadingHotStyle?.Reset();
            this.ColumnSelectorStyle?.Reset();
            // Default alignment is applied first and the data column override second, in the same
            // order the constructor uses.
            _setAlignment();
            this.SetDataColAlignment();
        }

        private void _setAlignment()
        { 
            // Boolean columns are centred, and dates and all numeric types other than Byte, SByte
            // and Char are right-aligned. Every other type is near-aligned.
            AlignHorzEnum align = AlignHorzEnum.Near;
         
            switch (m_type)
            {
                // align header
                case System.TypeCode.Boolean:
                        align = AlignHorzEnum.Center;
                        break;
                case System.TypeCode.DateTime:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Decimal:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Double:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Int16:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Int32:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Int64:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.Single:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.UInt16:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.UInt32:
                        align = AlignHorzEnum.Far;
                        break;
                case System.TypeCode.UInt64:
                        align = AlignHorzEnum.Far;
                        break;

            }
            m_styleCaption.HorizontalAlignment = align;
            
            // Setting alignment may clear IsDefault. The flag is restored so that an
            // alignment-only change still counts these styles as default.
            bool saveIsDefault = m_styleCurrentCaption.IsDefault;
            m_styleCurrentCaption.HorizontalAlignment = align;
            m_styleCurrentCaption.IsDefault = saveIsDefault;

            saveIsDefault = m_styleCaptionHot.IsDefault;
            m_styleCaptionHot.HorizontalAlignment = align;
            m_styleCaptionHot.IsDefault = saveIsDefault;

            m_styleColumn.HorizontalAlignment = align;
        }
		#endregion
		#region public properties

        /// <summary> Retrieves or sets whether the dropdown opens automatically
        /// when a key is typed.
        /// 
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1DisplayColumn.AutoDropDown", "Sets or retrieves whether the dropdown opens automatically when a key is typed.")]
        public bool AutoDropDown
        {
            get { return m_autoDropdown; }
            set { m_autoDropdown = value; }
        }

        /// <summary> Retrieves or sets whether the dropdown auto fills the edit cell
        /// with the matched entry.
        /// 
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1DisplayColumn.AutoComplete", "Sets or retrieves whether the dropdown auto fills the edit cell with the matched entry.")]
        public bool AutoComplete
        {
            get { return m_autoCompletion; }
            set { m_autoCompletion = value; }
        }

        /// <summary> Returns the vertical offset of the top of the cell for the current row.
		/// 
		/// </summary>
		[Browsable(false)]
        [C1Description("C1DisplayColumn.CellTop", "Returns the vertical offset of the top of the cell for the current row.")]
        public int CellTop
		{
			get
			{
				return m_owner.GetCellTop(this);
			}
		}

        /// <summary> Returns a value that indicates whether the editable dropdown
		/// also acts like an list dropdown.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.DropDownList", "Sets or retrieves whether dropdown acts like a dropdown list (text portion is not editable).")]
        public bool DropDownList
		{
			get
			{
				return m_dropdownList;
			}

			set
			{
				m_dropdownList = value;
			}
		}

        /// <summary> Retrieves or sets the style used to render the column header.
		/// 
		/// </summary>
		[C1Description("C1DisplayColumn.HeadingStyle", "Returns the style used to render the column header.")]
        public Style HeadingStyle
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

        /// <summary> Retrieves or sets the style used to render the hot column header.
        /// 
        /// </summary>
        [C1Description("C1DisplayColumn.HeadingHotStyle", "Returns the style used to render the hot column header.")]
        public Style HeadingHotStyle
        {
            get
            {
                return m_styleCaptionHot;
            }
            set
            {
                m_styleCaptionHot = value;
            }
        }

        /// <summary> Gets or sets whether the Expression property of this
        /// column can be edited by clicking on the ExpressionEditor icon in the
        /// column header.
        /// </summary>
        [C1Description("C1DisplayColumn.AllowExpressionEditing", "Gets or sets whether the Expression property of this column can be edited by clicking on the ExpressionEditor icon in the column header.")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool AllowExpressionEditing
        {
            get { return _allowExpressionEditing; }
            set
            {
                if (_allowExpressionEditing != value)
                {
                    _allowExpressionEditing = value;

                    // The expression editor is attached lazily, only when editing is first enabled
                    // and the grid has none yet.
                    if (_allowExpressionEditing &&
                        DataColumn != null &&
                        DataColumn.m_owner != null &&
                        DataColumn.m_owner.ExpressionEditors == null)
                    {
                        DataColumn.m_owner.AttachExpressionEditor(
                            BaseGrid.ExpressionType.Grid);
                    }

                    if (m_owner != null)
                        m_owner.Invalidate();
                }
            }
        }


        /// <summary> Retrieves or sets the style used to render the current column header.
        /// 
        /// </summary>
        [C1Description("C1DisplayColumn.ColumnSelectorStyle", "Returns the style used to render the current column header.")]
        public Style ColumnSelectorStyle
		{
            get
            {
                return m_styleCurrentCaption;
            }
            set
            {
                m_styleCurrentCaption = value;
            }
		}
        /// <summary> Retrieves or sets the style used to render a column.
		/// 
		/// </summary>
		[C1Description("C1DisplayColumn.Style", "Returns the style used to render a column.")]
        public Style Style
		{
			get
			{
				return m_styleColumn;
			}
			set
			{
				m_styleColumn = value;
			}
		}

        /// <summary> Returns the style used to render the column footer.
		/// 
		/// </summary>
		[C1Description("C1DisplayColumn.FooterStyle", "Returns the style used to render the column footer.")]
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

        /// <summary> Returns the style used for the editor
        /// 
        /// </summary>
        [C1Description("C1DisplayColumn.EditorStyle", "Returns the style used for the editor.")]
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
        /// Gets or sets value indicating whether checkboxes or radiobuttons in this column look like as disabled when this column is read only.
        /// </summary>
        [C1Description("C1DisplayColumn.ShowReadOnlyAsDisabled", "Gets or sets a value indicating whether checkboxes or radiobuttons in this column look like as disabled when this column is read only.")]
        [DefaultValue(true)]
        public bool ShowReadOnlyAsDisabled
        {
            get { return _showReadOnlyAsDisabled; }
            set
            {
                if (_showReadOnlyAsDisabled != value)
                {
                    _showReadOnlyAsDisabled = value;
                    if (m_owner != null)
                        m_owner.Invalidate();
                }
            }
        }


        /// <summary> Returns the style used to render the cell in the grouped header row.
        /// 
        /// </summary>
        [C1Description("C1DisplayColumn.GroupHeaderStyle", "Returns the style used to render the cell in the grouped header row.")]
        public Style GroupHeaderStyle
        {
            get
            {
                return this._groupHeaderStyle;
            }
            set
            {
                this._groupHeaderStyle = value;
            }
        }

        /// <summary> Returns the style used to render the cell in the grouped footer row.
        /// 
        /// </summary>
        [C1Description("C1DisplayColumn.GroupFooterStyle", "Returns the style used to render the cell in the grouped footer row.")]
        public Style GroupFooterStyle
        {
            get
            {
                return this._groupFooterStyle;
            }
            set
            {
                this._groupFooterStyle = value;
            }
        }


        /// <summary> Sets or retrieves the columns visibility.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.Visible", "Sets or retrieves the columns visibility.")]
        public bool Visible
		{
			get
			{
				// if the column is grouped, then we need to use the group column informaion for visiblility
				if(
					(this.m_owner != null) 
					&& (this.m_owner.m_owner != null) 
					&& !this.m_owner.m_owner.m_serializing 
					&& (this.m_grouped == true) 
					&& (this.m_dataCol != null) 
					)
				{
					return this.m_dataCol.GroupInfo.ColumnVisible;
				}
				
				return this.m_visible;
			}
            
			set
			{
				if(this.m_visible != value)
				{
					this.m_visible = value;
					if((this.m_owner != null) && (this.m_owner.m_owner != null))
					{
						// The left and right column bounds are reset before the width is adjusted,
						// because the adjustment depends on the new visibility.
						this.m_owner.m_owner.m_views.ResetLeftRightColumns();
						// This passes the stored m_visible, not the Visible getter, so the
						// grouped-column override has no effect on the width adjustment.
						this.m_owner.m_owner.m_views.adjustViewColWidth(this.m_owner, this.m_dataCol, this.m_size.Width, value);
					}
					if (m_owner != null)
					{
						m_owner.OnSize(false);
						m_owner.Invalidate();
					}
				}
			}
		}

		/// <summary> Sets or retrieves the style of the border drawn between columns.
		/// 
		/// </summary>
		[C1Description("C1DisplayColumn.ColumnDivider", "Sets or retrieves the style of the border drawn between columns.")]
        public GridLines ColumnDivider
		{
			get
			{
				return m_line;
			}
            set
            {
                m_line = value;
            }
		}
        /// <summary>
        /// This changes the width without telling the views or resizing, so the caller is
        /// responsible for any later layout.
        /// </summary>
        internal void setWidth(int value)
        {
            m_size.Width = value;
        }


        /// <summary> Sets or retrieves the width of a column.
		/// 
		/// </summary>
		[DefaultValue(100)]
        [C1Description("C1DisplayColumn.Width", "Sets or retrieves the width of a column.")]
        public int Width
		{
			get
			{
				return this.m_size.Width;
			}
			set
			{
				if(this.m_size.Width != value)
				{
					this.m_size.Width = value;
					if((this.m_owner != null) && (this.m_owner.m_owner != null))
					{
						// The raw m_visible flag is used, even for grouped columns.
						this.m_owner.m_owner.m_views.adjustViewColWidth(this.m_owner, this.m_dataCol, value, this.m_visible);
					}
					if (m_owner != null)
					{
						m_owner.OnSize(false);
						m_owner.Invalidate();
					}
				}
			}
		}

		/// <summary> Sets or retrieves the height of a column.
		/// 
		/// </summary>
		[DefaultValue(0)]
        [C1Description("C1DisplayColumn.Height", "Sets or retrieves the height of a column.")]
        public int Height
		{
			get
			{
				return m_size.Height;
			}
			set
			{
				if(m_size.Height != value)
				{
					m_size.Height = value;
					if(m_owner != null && m_owner.m_owner != null)
						m_owner.m_owner.m_views.adjustViewColHeight(m_owner, m_dataCol, value, m_visible);
					if (m_owner != null)
					{
						m_owner.OnSize(false);
						m_owner.Invalidate();
					}
				}
			}
		}


		internal int Left
		{
			get
			{
				return m_location.X;
			}
			set
			{
				m_location.X = value;
			}
		}

		internal int Top
		{
			get
			{
				return m_location.Y;
			}
			set
			{
				m_location.Y = value;
			}
		}

		/// <summary> Sets or retrieves the ability of a column to receive focus.
		/// 
		/// </summary>
		[DefaultValue(true)]
        [C1Description("C1DisplayColumn.AllowFocus", "Sets or retrieves the ability of a column to receive focus.")]
        public bool AllowFocus
		{
			get
			{
				return m_allowFocus;
			}
			set
			{
				m_allowFocus = value;
			}
		}

		/// <summary> Sets or retrieves whether editing is permitted in the column.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.Locked", "Sets or retrieves whether editing is permitted in the column.")]
        public bool Locked
		{
			get
			{
				return m_locked;
			}   
			set
			{
				if(m_locked != value)
				{
					m_locked = value;
					OnChanged();
				}
			}
		}

		/// <summary> Sets or retrieves whether contiguous like-valued cells of this
		/// column are merged into one large cell.
		/// 
		/// </summary>
		/// <seealso cref="C1.Win.TrueDBGrid.ColumnMergeEnum">
		/// </seealso>
		[DefaultValue(ColumnMergeEnum.None)]
        [C1Description("C1DisplayColumn.Merge", "Sets or retrieves whether contiguous like-valued cells of this column are merged into one large cell.")]
        public ColumnMergeEnum Merge
		{
			get
			{
				return m_merge;
			}   

			set
			{
				if(m_merge != value)
				{
					m_merge = value;
					OnChanged();
				}
			}
		}


        internal bool Grouped
        {
            get
            {
                return m_grouped;
            }
            set
            {
                m_grouped = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column scrolls.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1DisplayColumn.Frozen", "Gets or sets a value indicating whether the column scrolls.")]
        public bool Frozen
        {
            get
            {
                // A column the view reports as frozen reads as frozen even when _frozen is false.
                // Setting false then does not unfreeze it.
                if (m_owner != null && m_owner.IsFrozen(this))
                    return true;

                return _frozen;
            }
            set
            {
                if (_frozen != value)
                {
                    _frozen = value;
                    OnChanged(ColumnChangedEnum.Frozen);
                }
            }

        }

        internal bool ColumnFiltersData()
        {
            // determine the existence of active filter
            return  (DataColumn.DataField.Length > 0 &&
                DataColumn.FilterText.Length > 0) ||
                DataColumn.ActiveFilter != null;
        }

        public string GetFilterExpression()
        {
            // This throws if the column is not attached to a grid, because m_owner.m_owner is cast
            // and used directly.
            var builder = new ConditionBuilder((C1TrueDBGrid)(object)m_owner.m_owner);
            if (ColumnFiltersData())
            {
                builder.AddColumn(this);
            }

            // The expression is empty when the column has no active filter, so no condition is
            // added.
            return builder.ToString();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeFrozen()
        {
            // Only a true frozen flag is serialized. This uses the stored flag, not the
            // view-derived value from the getter.
            return _frozen;
        }

        internal bool Fixed
        {
            get
            {
                return m_fixed;
            }
            set
            {
                m_fixed = value;
            }
        }
        /// <summary> Sets or retrieves whether the sub-line should be above or
        /// below the main line of text.
        /// </summary>
        [DefaultValue(0)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SubLine
        {
            get { return m_subline; }
            set
            {
                m_subline = value;
            }
        }

		/// <summary> Sets or retrieves interactive column resizing.
		/// 
		/// </summary>
		[DefaultValue(true)]
        [C1Description("C1DisplayColumn.AllowSizing", "Sets or retrieves interactive column resizing.")]
        public bool AllowSizing
		{
			get
			{
				// if the column is grouped, then we need to use the group column informaion for visiblility
				if(this.m_grouped == true && this.m_dataCol != null && !this.m_dataCol.GroupInfo.ColumnVisible)
				{
					return false;
				}

				return this.m_allowSizing;
			}
			set
			{
				this.m_allowSizing = value;
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeAllowSizing() 
        {
            // The value is written only when it differs from the default of true.
            return !m_allowSizing;
        }
        /// <summary> Sets or retrieves whether cells in this column look like buttons.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.ButtonText", "Sets or retrieves whether cells in this column look like buttons.")]
        public bool ButtonText
		{
			get
			{
				return m_buttonText;
			}
			set
			{
				if(m_buttonText != value)
				{
					m_buttonText = value;
					OnChanged();
				}
			}
		}

		/// <summary> Sets or retrieves if buttons are displayed for all cells in column.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.ButtonAlways", "Sets or retrieves if buttons are displayed for all cells in column.")]
        public bool ButtonAlways
		{
			get
			{
				return m_buttonAlways;
			}
			set
			{
				if(m_buttonAlways != value)
				{
					m_buttonAlways = value;
					OnChanged();
				}
			}
		}

        /// <summary>
        /// Gets or sets whether buttons will use a custom style.
        /// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.ButtonCustomStyle", "Gets or sets a value indicating whether buttons will use a custom style.")]
        public bool ButtonCustomStyle
		{
			get
			{
				return m_buttonCustomStyle;
			}
			set
			{
				if(m_buttonCustomStyle != value)
				{
					m_buttonCustomStyle = value;
					OnChanged();
				}
			}
		}

		/// <summary> Sets or retrieves whether a dropdown button will be displayed
		/// for this column.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.Button", "Sets or retrieves whether a dropdown button will be displayed in this column.")]
        public bool Button
		{
			get
			{
				return m_button;
			}   
			set
			{
				if(m_button != value)
				{
					m_button = value;
					OnChanged();
				}
			}
		}

		/// <summary> Sets or retrieves whether a button will be displayed for the filter
		/// column.
		/// 
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.FilterButton", "Sets or retrieves whether a button will be displayed for the filter column.")]
        public bool FilterButton
		{
			get
			{
				// The button shows whenever filtering is allowed on the data column, so setting
				// this to false does not hide it in that case.
				return this.m_filterButton || (this.m_dataCol != null && this.m_dataCol.IsFilterAllowed);
			}
			set
			{
				if(this.m_filterButton != value)
				{
					this.m_filterButton = value;
					OnChanged();
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual bool ShouldSerializeFilterButton()
        {
            // Only the explicit flag is serialized, so the state derived from the data column is
            // not stored.
            return m_filterButton;
        }
			

		/// <summary> Sets or retrieves the minimum width a column can resize to when in
		/// springmode.
		/// 
		/// </summary>
		[DefaultValue(0)]
        [C1Description("C1DisplayColumn.MinWidth", "Sets or retrieves the minimum width a column can resize to when in springmode.")]
        public int MinWidth
		{
			get
			{
				return m_minWidth;
			}   
			set
			{
				m_minWidth = value;
			}
		}

		/// <summary> Sets or retrieves whether to display the divider for this column in the
		/// header area.
		/// 
		/// </summary>
		[DefaultValue(true)]
        [C1Description("C1DisplayColumn.HeaderDivider", "Sets or retrieves whether to display the divider for this column in the header area.")]
        public bool HeaderDivider
		{
			get
			{
				return m_headDivider;
			}   

			set
			{
				if(m_headDivider != value)
				{
					m_headDivider = value;
					OnCaptionDividerChanged();
				}
			}
		}


		/// <summary> Sets or retrieves whether to display the divider for this column in the
		/// footer area.
		/// 
		/// </summary>
		[DefaultValue(true)]
        [C1Description("C1DisplayColumn.FooterDivider", "Sets or retrieves whether to display the divider for this column in the footer area.")]
        public bool FooterDivider
		{
			get
			{
				return m_footDivider;
			}   

			set
			{
				if(m_footDivider != value)
				{
					m_footDivider = value;
					OnFooterDividerChanged();
				}
			}
		}

		/// <summary> Sets or retrieves whether the FetchCellStyle event will be raised
		/// for a column. The default value is false.
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.FetchStyle", "Sets or retrieves whether the FetchCellStyle event will be raised for a column.")]
        public bool FetchStyle
		{
			get
			{
				return m_fetchStyle;
			}   

			set
			{
				if(m_fetchStyle != value)
				{
					m_fetchStyle = value;
					OnChanged(ColumnChangedEnum.FetchStyle);
				}
			}
		}

		/// <summary> Controls whether a column header will
		/// act like a standard button.
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.ButtonHeader", "Controls whether a column header will act like a standard button.")]
        public bool ButtonHeader
		{
			get
			{
				return m_buttonHeader;
			}   

			set
			{
					// Unlike the other button flags, this one does not raise a change
					// notification.
					m_buttonHeader = value;
			}
		}

		/// <summary> Controls whether a column footer will
		/// act like a standard button.
		/// </summary>
		[DefaultValue(false)]
        [C1Description("C1DisplayColumn.ButtonFooter", "Controls whether a column footer will act like a standard button.")]
        public bool ButtonFooter
		{
			get
			{
				return m_buttonFooter;
			}   

			set
			{
				m_buttonFooter = value;
			}
		}

        /// <summary> Sets or retrieves whether cells in this column are drawn by the user
        /// in the OwnerDrawCell event.
        /// 
        /// </summary>
        /// <seealso cref="C1.Win.TrueDBGrid.C1TrueDBGrid.OwnerDrawCell">
        /// </seealso>
        [DefaultValue(false)]
        [C1Description("C1DisplayColumn.OwnerDraw", "Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.")]
        public bool OwnerDraw
        {
            get
            {
                return m_ownerDraw;
            }
            set
            {
                m_ownerDraw = value;
            }
        }

		/// <summary> Returns a reference to C1DataColumn.
		/// 
		/// </summary>
		[Browsable(false)]
        [C1Description("C1DisplayColumn.DataColumn", "Returns the C1DataColumn associated with this column.")]
        public C1DataColumn DataColumn
		{
			get
			{
				return m_dataCol;
			}
		}



        #endregion

		#region perist index to xml
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected virtual int DCIdx
		{
			get
			{
				// While still deserializing there is no attached view or data column to look up,
				// so -1 is written.
				if(this.m_serializing)
					return -1;
				// The getter returns -1 if the data column is not in the grid's column list.
				return this.m_owner.m_owner.m_gridColumns.IndexOf(this.m_dataCol);
			}    
			set
			{
				// much easier to store the index than a reference to the column
				// since the XML is order independent. We can use the stored index after all columns have
				// been loaded
				this.m_internalIdx = value;		
			}
		}
		#endregion

		#region public methods

        /// <summary> Applies a style to rows whose cells meet the specified <typeparamref name="tag"/>
        /// condition tag.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="style">A reference to a predefined style.</param>
        public void AddCellStyle(CellStyleFlag condition, Style style)
        {
            // The condition is stored on the column style, so replacing Style drops conditions
            // that were already added.
            m_styleColumn.addStatusCondition(condition, style);
            OnChanged(ColumnChangedEnum.CellCondition);
        }

        /// <summary> Applies a style to rows whose cells match the regular expression provided. 
		/// See  <see href="How-to:-Apply-Different-Cell-Styles-to-Each-Row" /> for more information.
		/// </summary>
		/// <param name="condition">The condition.</param>
        /// <param name="style">A reference to a predefined style.</param>
		/// <param name="regex">The regular expression. </param>

		public void AddRegexCellStyle(CellStyleFlag condition, Style style, string regex)
		{
			m_styleColumn.addRegexCondition(condition, regex, style);
			OnChanged(ColumnChangedEnum.CellCondition);
		}

		/// <summary> Clears all the status styles for the specified condition tag.
		/// 
		/// </summary>
		/// <param name="condition">The condition tag.
		/// </param>
		/// <seealso cref="C1.Win.TrueDBGrid.GenericCellStyleCondition">
		/// </seealso>
		public void ClearCellStyle(CellStyleFlag condition)
		{
			m_styleColumn.clearStatusCondition(condition);
			OnChanged(ColumnChangedEnum.CellCondition);
		}

		/// <summary> Clears all regex styles for the specified condition. See  <see href="How-to:-Apply-Different-Cell-Styles-to-Each-Row" /> for more information.
		/// 
		/// </summary>
		/// <param name="condition">The condition tag.
		/// </param>
		/// <seealso cref="C1.Win.TrueDBGrid.GenericCellStyleCondition">
		/// </seealso>
		public void ClearRegexCellStyle(CellStyleFlag condition)
		{
			// Passing an empty regex is meant to clear all regex styles for the condition, as this
			// overload's summary states.
			this.m_styleColumn.clearRegexCondition(condition, "");
			OnChanged(ColumnChangedEnum.CellCondition);
		}

		/// <summary> Clears the specified regex style for the specified condition and regex.
		/// 
		/// </summary>
		/// <param name="condition">The condition tag.
		/// </param>
		/// <param name="regex">The regex value.
		/// </param>
		/// <seealso cref="C1.Win.TrueDBGrid.GenericCellStyleCondition">
		/// </seealso>
		public void  ClearRegexCellStyle(CellStyleFlag condition, string regex)
		{
			m_styleColumn.clearRegexCondition(condition, regex);
			OnChanged(ColumnChangedEnum.CellCondition);
		}

		#endregion

		#region internal properties
        
        internal TypeCode DataTypeCode
        {
            get { return m_type; }
        }

		#endregion

        public enum ColumnChangedEnum
        {		
            All,		
            CaptionStyle,
            FooterStyle,
            ColumnStyle,		
            ColumnDivider,
            CaptionDivider,
            Merge,
            Appearance,
            FooterDivider,
            FetchStyle,
            CellCondition,
            Frozen,
            OwnerDraw
        };

        private IGridBase Grid { get { return m_owner; } }

        /// <summary>
        ///     Autosizes the column width in the TrueDBGrid based on the contents
        ///     of the cells, the column caption, and the column footer.
        /// </summary>
        public void AutoSize()
        {
            m_owner.AutoSizeCol(this);
        }

        #region IColumn implementation
        /// <summary>Gets the name of the column</summary>
        public String Name
        {
            // This throws when no data column is attached.
            get { return m_dataCol.Caption; }
        }

        AllowFiltering IColumn.AllowFiltering
        {
            get { return DataColumn == null ? AllowFiltering.Default : DataColumn.AllowFiltering; }
            set { if (DataColumn != null) DataColumn.AllowFiltering = value; }
        }
        IC1ColumnFilter IColumn.Filter
        {
            get { return DataColumn == null ? null : DataColumn.Filter; }
            set { if (DataColumn != null) DataColumn.Filter = value; }
        }
        IC1ColumnFilter IColumn.ActiveFilter
        {
            get { return DataColumn == null ? null : DataColumn.ActiveFilter; }
        }
        bool IColumn.HasActiveFilter
        {
            get { return DataColumn == null ? false : DataColumn.ActiveFilter != null; }
        }
        ValueItems IColumn.DataMap { get { return DataColumn == null ? null : DataColumn.ValueItems; } }
        System.Type IColumn.DataType { get { return DataColumn == null ? typeof(string) : DataColumn.DataType; } }
        /// <summary>
        /// The index comes from the deserialized DCIdx value and stays -1 for columns built through
        /// the constructors.
        /// </summary>
        int IColumn.Index { get { return m_internalIdx; } }
        /// <summary>
        /// This throws when no data column is attached, unlike the null-checked members around it.
        /// </summary>
        string IColumn.Format { get { return DataColumn.NumberFormat; } }
        bool IColumn.CanFilterHeader
        { 
            get 
            { 
                // A filter is offered in the header only when the filter bar is hidden.
                return DataColumn != null && DataColumn.IsFilterAllowed && !m_owner.FilterBarVisible; 
            } 
        }
        void IColumn.ResetFilterText()
        {
            // This throws when no data column is attached.
            DataColumn.FilterText = string.Empty;
        }
        #endregion IColumn implementation
    }
}
