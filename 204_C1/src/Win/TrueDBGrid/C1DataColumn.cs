using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.TrueDBGrid.Design;
using C1.Win.TrueDBGrid.Util;
using C1.Win.TrueDBGrid.Localization;
using System.Collections.Generic;

namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// This class is the root for one column in the underlying table of the 
	/// display grid. Every column in grid belongs to exactly one of these. 
	/// Encapsulates information about a particular column.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DataColumn
	{
		#region Constructors
		/// <summary>
		/// Creates a column bound to a property descriptor; the caption starts as the property's
		/// display name and the data field as its name.
		/// </summary>
		internal C1DataColumn(PropertyDescriptor p, C1.Win.TrueDBGrid.BaseGrid.Frame owner)
		{
			m_owner = owner;
			m_desc = p;
			m_dataField = p.Name;
			m_caption = p.DisplayName;
			init();

			// Boolean fields show as check boxes and DateTime fields get the short date format "d"
			// by default.
			if (p.PropertyType == typeof(bool))
				m_valueItems.Presentation = PresentationEnum.CheckBox;
			if (p.PropertyType == typeof(DateTime))
				NumberFormat = "d";
			// Field styles are applied only at run time, so design-time serialization keeps the
			// column's own settings.
			if (m_owner.UseColumnStyles && !m_owner.isDesignMode())
				SetFieldStyles(p);
		}

		/// <summary>
		/// Copy constructor. Reference fields such as ValueItems, drop-downs and images are shared
		/// with the source, not cloned. GroupInfo, the filter, the editor, filter separator and
		/// style info are not copied.
		/// </summary>
		internal C1DataColumn(C1DataColumn other)
		{
			m_owner = other.m_owner;
			m_desc = other.m_desc;
			m_relation = other.m_relation;
			m_relationState = other.m_relationState;
			m_level = other.m_level;
			m_ordinal = other.m_ordinal;
			m_filterText = other.m_filterText;
			m_footerText = other.m_footerText;
			m_buttonPicture = other.m_buttonPicture;
			m_caption = other.m_caption;
			m_dataField = other.m_dataField;
			m_dataWidth = other.m_dataWidth;
			m_defaultValue = other.m_defaultValue;
			m_editMask = other.m_editMask;
			m_editMaskUpdate = other.m_editMaskUpdate;
			m_filterButtonPicture = other.m_filterButtonPicture;
			m_valueItems = other.m_valueItems;
			m_numberFormat = other.m_numberFormat;
			m_tag = other.m_tag;
			m_dropdownName = other.m_dropdownName;
			m_sortDir = other.m_sortDir;
			m_DropDown = other.m_DropDown;
			m_internalDropDown = other.m_internalDropDown;
			_aggregate = other._aggregate;
			_type = other._type;
			_autoFilter = other._autoFilter;
		}

		/// <summary>
		/// Instantiates an instance of this class.
		/// </summary>
		public C1DataColumn()
		{
			init();
		}

		/// <summary>
		/// Instantiates an instance of this class.
		/// </summary>
		/// <param name="caption">Sets or retrieves column heading text.</param>
		/// <param name="datatype">Gets the type of object stored for a column.</param>
		public C1DataColumn(string caption, System.Type datatype)
		{
			m_caption = caption;
			_type = datatype;
			init();

			if (_type == typeof(bool))
				m_valueItems.Presentation = PresentationEnum.CheckBox;
		}

		/// <summary>
		/// Instantiates an instance of this class.
		/// </summary>
		/// <param name="caption">Sets or retrieves column heading text.</param>
		/// <param name="datafield">Sets or retrieves the database field name for a column. The binding occurs when the grid's DataSource property is set.</param>
		/// <param name="datatype">Gets the type of object stored for a column.</param>
		public C1DataColumn(string caption, string datafield, System.Type datatype)
		{
			m_caption = caption;
			_type = datatype;
			m_dataField = datafield;
			init();

			if (_type == typeof(bool))
				m_valueItems.Presentation = PresentationEnum.CheckBox;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Undoes SetFieldStyles: removes the drop-down it added to the owner's controls and
		/// restores the caption, format, edit mask, date editor flag and translation saved there.
		/// </summary>
		void ResetFieldStyles()
		{
			// Only a drop-down created from an "ItemList" entry is removed; a drop-down assigned
			// any other way is left in place.
			if (_colStyleInfo._useColumnStyleDrop)
			{
				m_owner.Controls.Remove(DropDown);
				DropDown = null;
			}
			Caption = _colStyleInfo._originalCaption;
			NumberFormat = _colStyleInfo._originalFormat;
			EditMask = _colStyleInfo._originalEditMask;
			EnableDateTimeEditor = _colStyleInfo._originalDataTimeEditor;
			ValueItems.Translate = _colStyleInfo._originalTranslate;
		}

		/// <summary>
		/// Looks up a public parameterless method named "C1DataGetColumnInfo" on the descriptor's
		/// runtime type by reflection; descriptors without it give null and no styles are applied.
		/// </summary>
		IDictionary GetStyleInfo(PropertyDescriptor propDesc)
		{
			MethodInfo methodInfo = propDesc.GetType().GetMethod("C1DataGetColumnInfo");
			IDictionary colInfo = null;
			if (methodInfo != null && methodInfo.GetParameters().Length == 0)
				colInfo = methodInfo.Invoke(propDesc, null) as IDictionary;
			return colInfo;
		}
		internal void SetFieldStyles()
		{
			if (m_desc == null)
				return;
			SetFieldStyles(this.m_desc);
		}

		/// <summary>
		/// Applies per-field styling supplied by the bound property descriptor. Keys read:
		/// ItemList, ItemListIsLookup, Visible, HorizontalAlignment, Width, Caption, Format,
		/// EditMask, DateTimeInput; each cast assumes the dictionary holds a value of the matching
		/// type.
		/// </summary>
		void SetFieldStyles(PropertyDescriptor p)
		{
			IDictionary colInfo = this.GetStyleInfo(p);
			if (colInfo == null)
				return;

			object itemList = colInfo["ItemList"];

			if (itemList != null)
			{
				C1TrueDBDropdown dropdown = new C1TrueDBDropdown();
				m_owner.Controls.Add(dropdown);
				// The drop-down is bound to the item list with no data member, and "Value" becomes
				// its stored value, so each item must expose a member of that name.
				dropdown.SetDataBinding(itemList, "");
				dropdown.ValueMember = "Value";
				// The translate setting is saved before assigning DropDown, because the DropDown
				// setter can switch translation on when the drop-down translates values.
				_colStyleInfo._originalTranslate = this.ValueItems.Translate;

				// For a lookup list the stored value is hidden and "DisplayValue" is shown, so the
				// column shows text while storing the underlying value.
				if (colInfo.Contains("ItemListIsLookup") && (bool)colInfo["ItemListIsLookup"] == true)
				{
					_colStyleInfo._translate = true;

					dropdown.DisplayMember = "DisplayValue";
					dropdown.ValueTranslate = true;
					dropdown.DisplayColumns["Value"].Visible = false;
				}

				dropdown.BorderStyle = BorderStyle.FixedSingle;
				dropdown.DropdownWidth = DropdownWidthEnum.Column;
				dropdown.RowDivider.Style = LineStyleEnum.None;
				dropdown.ColumnHeaders = false;
				// Height is row height times the number of display rows, e.g. 16 pixels times 8
				// rows gives 128.
				dropdown.Height = dropdown._rowHeight * this.m_valueItems.GetComboBoxDisplayRows(dropdown.m_DisplayRows);
				dropdown.m_splits[0].DisplayColumns[0].Style.HorizontalAlignment = AlignHorzEnum.Near;
				dropdown.m_splits[0].HScrollBar.Style = ScrollBarStyleEnum.None;
				dropdown.ExtendRightColumn = true;

				this.DropDown = dropdown;
				_colStyleInfo._useColumnStyleDrop = true;
			}
			if (colInfo != null)
			{
				if (colInfo.Contains("Visible"))
				{
					// Stored as 0 or 1 rather than a bool, leaving other values free to mean the
					// list did not set visibility.
					_colStyleInfo._useColumnStyleVisible = 0;
					if ((bool)colInfo["Visible"] == true)
						_colStyleInfo._useColumnStyleVisible = 1;
				}
				if (colInfo.Contains("HorizontalAlignment"))
					_colStyleInfo._useColumnStyleHAlign = (int)colInfo["HorizontalAlignment"];
				if (colInfo.Contains("Width"))
					_colStyleInfo._useColumnStyleWidth = (int)colInfo["Width"];

				// Each original is captured just before its override so ResetFieldStyles can
				// restore it; the capture happens even when the key is absent, so a reset writes
				// back the same value.
				_colStyleInfo._originalCaption = Caption;
				if (colInfo.Contains("Caption"))
					Caption = (string)colInfo["Caption"];
				_colStyleInfo._originalFormat = NumberFormat;
				if (colInfo.Contains("Format"))
					NumberFormat = (string)colInfo["Format"];
				_colStyleInfo._originalEditMask = EditMask;
				if (colInfo.Contains("EditMask"))
					EditMask = (string)colInfo["EditMask"];
				_colStyleInfo._originalDataTimeEditor = EnableDateTimeEditor;
				if (colInfo.Contains("DateTimeInput"))
					EnableDateTimeEditor = (bool)colInfo["DateTimeInput"];
			}
		}

		/// <summary>
		/// Must run in every public constructor before ValueItems or GroupInfo is touched; both
		/// keep a back reference to this column.
		/// </summary>
		private void init()
		{
			m_valueItems = new C1.Win.TrueDBGrid.ValueItems(this);
			_groupInfo = new C1.Win.TrueDBGrid.GroupInfo(this);
		}

		/// <summary>
		/// Runs recursively in tree in search of the control.
		/// </summary>
		private Control findctl(System.Windows.Forms.Control c,string name)
		{
			foreach(Control ctl in c.Controls)
			{
				if (ctl.Name == name)
					return ctl;
				Control child=findctl(ctl, name);
				if (child!=null)
					return child;
			}
			return null;
		}
		#endregion
		#region Internal methods

		/// <summary>
		/// Resolves deserialized state once the column is hosted: image indexes into the owner's
		/// image list, the saved image tag, and the drop-down by name.
		/// </summary>
		internal void Attach(Control ctl)
		{
			if (m_owner != null)
			{
				// Index 0 is treated as "no image", so an image stored at position 0 of the
				// owner's list is never restored here.
				if (_buttonPicIdx != 0)
					m_buttonPicture = m_owner.m_propImages[_buttonPicIdx];
				if (_filterButtonPicIdx != 0)
					m_filterButtonPicture = m_owner.m_propImages[_filterButtonPicIdx];

				if (_buttonPicTag != null && m_buttonPicture != null)
					m_buttonPicture.Tag = _buttonPicTag;
			}

			m_valueItems.Attach(this);
			// The drop-down is found by name anywhere under the given control; with no match
			// DropDown becomes null, which also clears the stored name.
			if (ctl != null && m_dropdownName.Length > 0)
				this.DropDown = this.findctl(ctl, m_dropdownName) as C1TrueDBDropdown;
		}

		/// <summary>
		/// Rebinds to the descriptor matching the data field. An unbound column (empty data field)
		/// keeps its previous descriptor.
		/// </summary>
		internal void Attach(PropertyDescriptorCollection props)
		{
			if (props != null && m_dataField.Length > 0)
			{
				this.m_desc = props[m_dataField];
				if (m_owner.UseColumnStyles && !m_owner.isDesignMode())
					SetFieldStyles(this.m_desc);
			}
		}

		/// <summary>
		/// Applies or removes field styles and then pushes the change to every split that shows
		/// this column; does nothing while no descriptor is attached.
		/// </summary>
		internal void UpdateFieldStyles(bool set)
		{
			if (this.m_desc != null)
			{
				if (set)
				{
					this.SetFieldStyles(m_desc);
					for (int i = 0, r = m_owner.m_splits.Count; i < r; i++)
						if (m_owner.m_splits[i].m_columns.IndexOf(this) != -1)
							this.m_owner.m_splits[i].m_columns[this].ApplyColumnStyle();
				}
				else
				{
					ResetFieldStyles();
					for (int i = 0, r = m_owner.m_splits.Count; i < r; i++)
						if (m_owner.m_splits[i].m_columns.IndexOf(this) != -1)
							this.m_owner.m_splits[i].m_columns[this].ResetColumnStyle();
				}
			}
		}

		internal void Attach(PropertyDescriptor p)
		{
			this.m_desc = p;
			if (m_owner.UseColumnStyles && !m_owner.isDesignMode())
				this.UpdateFieldStyles(true);
		}
		#endregion
		#region Public methods
		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_caption;
		}

		/// <summary>
		/// True while the current view sits on the add-new row and the before-insert step has not
		/// yet been raised, so a write must first create the record.
		/// </summary>
		private bool shouldAddNew()
		{
			return (m_owner.m_views.CurrentView.OnAddNewRow() && !m_owner.m_beforeInsertRaised);
		}
		#endregion
		#region Events  raised/handled
		#region DataColumnChanged event

		/// <summary>
		/// Used for passing information to DataColumn change event handler.
		/// </summary>
		internal delegate void DataColumnEventHandler(object sender, DataColumnEventArgs e);

		/// <summary>
		/// Fires when a property of the column is changed.
		/// </summary>
		internal event DataColumnEventHandler DataColumnChanged;
		internal void OnChanged()
		{
			if (DataColumnChanged != null) 
				DataColumnChanged(this, new DataColumnEventArgs(this));
		}
		#endregion
		#endregion

		#region ExpressionChanged event
		/// <summary>
		/// Fires if Expression property is changed
		/// </summary>
		internal event DataColumnEventHandler ExpressionChanged;
		internal void OnExpressionChanged()
		{
			if (ExpressionChanged != null)
				ExpressionChanged(this, new DataColumnEventArgs(this));
		}
		#endregion
		#region FooterExpressionChanged
		/// <summary>
		/// Fires if FooterExpression property is changed
		/// </summary>
		internal event DataColumnEventHandler FooterExpressionChanged;
		internal void OnFooterExpressionChanged()
		{
			if (FooterExpressionChanged != null)
				FooterExpressionChanged(this, new DataColumnEventArgs(this));
		}
		#endregion
		#region Properties
		/// <summary>
		/// Specifies the level in a hierarchical datasource where data for this column should come from.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("C1DataColumn.Level", "Specifies the level in a hierarchical datasource.")]
		public int Level
		{
			get 
			{ 
				return m_level; 
			}
			set 
			{ 
				m_level = value; 
			}
		}

		internal int Ordinal
		{
			get 
			{ 
				return m_ordinal; 
			}
			set 
			{ 
				m_ordinal = value; 
			}
		}

		internal void setButton(bool bval)
		{
			m_owner.m_views.setButton(this, bval);
		}

		/// <summary>
		/// A combo exists only while the internal drop-down is still among the owner's controls.
		/// </summary>
		internal bool IsCombo
		{
			get
			{
				return (m_owner != null && m_internalDropDown != null && m_owner.Controls.Contains(m_internalDropDown));
			}
		}

		/// <summary>
		/// Creates or destroys the column's own drop-down; the internal drop-down is owned and
		/// disposed here, unlike one assigned through DropDown.
		/// </summary>
		internal void setCombo(bool bval)
		{
			if(m_owner == null)
				return;

			setButton(bval);
			if(bval)
			{
				m_internalDropDown = new C1TrueDBDropdown();
				m_internalDropDown.ExtendRightColumn = true;
				m_owner.Controls.Add(m_internalDropDown);
			}
			else 
			{
				if(m_internalDropDown != null)
				{
					m_owner.Controls.Remove(m_internalDropDown);
					m_internalDropDown.Dispose();
					m_internalDropDown = null;
				}
			}
		}

		#region member functions
		/// <summary>
		/// Maps a display string back to its stored value when translation is on; otherwise the
		/// string is returned unchanged.
		/// </summary>
		private object getValue(string s)
		{
			if (m_valueItems.Translate)
			{
				s = m_valueItems.getValue(s);
			}
			return s;
		}

		/// <summary>
		/// A negative row means the current row. Otherwise the value is read either from the data
		/// source or from the current view's edit buffer.
		/// </summary>
		private object getValue(int row, bool isDataSource = false)
		{
			object o=null;
			if (row < 0)
			{
				o=m_owner.GetData(this);
			}
			else
			{
				if (isDataSource)
					o = this.m_owner.GetData(row, this, -1);
				else
					o = this.m_owner.m_views.CurrentView.GetRawEditData(row, 
						this.m_owner.m_views.CurrentView.m_columns[this]);
			}
			return o;
		}

		/// <summary>
		/// Negative row means the current row. Display text is passed through value translation
		/// when enabled; text with no matching item is returned as is.
		/// </summary>
		private string getDispValue(int row)
		{
			string s=string.Empty;
			if (row < 0)
			{
				s=m_owner.GetDisplayData(this).ToString();
			}
			else
			{
				s = m_owner.m_views.CurrentView.GetData(row, m_owner.m_views.CurrentView.m_columns[this], -1).ToString();
			}

			if (m_valueItems.Translate)
			{
				C1.Win.TrueDBGrid.ValueItem vit = m_valueItems.TranslateValue(s);
				if (vit != null)
					s = vit.DisplayValue.ToString();
			}
			return s;
		}
		#endregion
		#region serialization columns
		/// <summary>
		/// True if this column originates from one line in a relation, false otherwise..
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[XmlAttribute()]
		protected internal bool Relation
		{
			get 
			{ 
				return m_relation; 
			}
			set 
			{ 
				m_relation = value; 
			}
		}

		/// <summary>
		/// Indicates if relation is expanded or collapsed.
		/// </summary>
		protected internal RelationState RelationState
		{
			get 
			{ 
				return m_relationState; 
			}
			set 
			{ 
				m_relationState = value; 
			}
		}

		/// <summary>
		/// Returns the type of aggregate computed for a grouped row.
		/// </summary>
		[DefaultValue(AggregateEnum.None)]
		[C1Description("C1DataColumn.Aggregate","Returns the type of aggregate computed for a grouped row.")]
		public AggregateEnum Aggregate
		{
			get 
			{ 
				return _aggregate; 
			}
			set
			{
				_aggregate = value;
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetButtonPicture()
		{
			ButtonPicture = null;
		}

		/// <summary>
		/// Gets or sets the image shown in a drop-down button in a column.
		/// </summary>
		[Editor(typeof(ImageEditor), typeof(UITypeEditor))]
		[C1Description("C1DataColumn.ButtonPicture","Gets or sets the image shown in a drop-down button in a column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image ButtonPicture
		{
			get
			{
				return m_buttonPicture;
			}
			set 
			{ 
				m_buttonPicture = value;
				OnChanged();
			}
		}

		/// <summary>
		/// Sets or retrieves the index of the button image to be shown in the column header.
		/// </summary>
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int buttonPicIdx
		{
			// The getter recomputes and caches the index from the current image so serialization
			// writes its live position in the owner's image list; IndexOf yields -1 when the image
			// is not in that list.
			get 
			{
				_buttonPicIdx = 0;
				if((m_owner != null) && (m_buttonPicture != null))
				{
					_buttonPicIdx =m_owner.m_propImages.IndexOf(m_buttonPicture);
				}
				return _buttonPicIdx;
			}
			set 
			{ 
				_buttonPicIdx = value; 
			}
		}

		/// <summary>
		/// Sets or retrieves a user defined variable to identify the image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Localizable(false)]
		[DefaultValue((string)null)]
		[TypeConverter(typeof(StringConverter))]
		protected string buttonPicTag
		{
			get 
			{
				_buttonPicTag = null;
				if(m_buttonPicture != null)
				{
					_buttonPicTag = m_buttonPicture.Tag;
				}
				return (string)_buttonPicTag;
			}
			set 
			{ 
				_buttonPicTag = value; 
			}
		}

		/// <summary>
		/// Sets or retrieves column heading text.
		/// </summary>
		[XmlAttribute()]
		[C1Description("C1DataColumn.Caption","Sets or retrieves column heading text.")]
		public string Caption
		{
			get 
			{ 
				return m_caption; 
			}
			set 
			{
				// When the data field is not a valid column name, expressions refer to the column
				// by caption, so a caption change must rename it in grid and footer expressions.
				string oldCaption = this.m_caption;
				this.m_caption = value;

				if (oldCaption != value && m_owner != null && !m_owner.IsValidColumnName(this.DataField))
				{
					string orig = oldCaption, newName = this.m_caption;
					if (this.IsExpressionColumn)
						m_owner.RenameExpressionEditor(orig, newName, C1.Win.TrueDBGrid.BaseGrid.ExpressionType.Grid);
					if (!string.IsNullOrEmpty(this.FooterExpression))
						m_owner.RenameExpressionEditor(orig, newName, C1.Win.TrueDBGrid.BaseGrid.ExpressionType.Footer);
				}

				OnChanged();
			}
		}
		/// <summary>
		/// Sets or retrieves whether data in this column has been modified by the user.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.DataChanged", "Sets or retrieves whether data in this column has been modified by the user.")]
		public bool DataChanged
		{
			get
			{
				return m_owner.IsDirty(this);
			}
			// Setting true with no pending edit writes the current value back to itself, which
			// marks the cell dirty through SetData.
			set 
			{ 
				if (value)
				{
					if (!m_owner.IsDirty(this))
						Value = Value;
				}
				else
				{
					// Clearing is honoured only while editing this very cell; the pending data is
					// reset and the editor marked unchanged.
					if (m_owner.IsDirty(this) && 
						m_owner.m_curCellModified != null && m_owner.m_views.CurrentView.m_editActive) 
					{ 
						if (((C1.Win.TrueDBGrid.ModifiedCellData)m_owner.m_curCellModified).dc == this) 
						{ 
							m_owner.ResetData(this); 
							if (m_owner.m_views.CurrentView.m_editActive)
								m_owner.m_views.CurrentView.EditorModified = false;
						} 
					}
				}
			}
		}
		/// <summary>
		/// Sets or retrieves the database field name for a column. The binding occurs when the grid's DataSource property is set.
		/// </summary>
		[XmlAttribute()]
		[C1Description("C1DataColumn.DataField", "Sets or retrieves the database field name for a column.")]
		public string DataField
		{
			get 
			{ 
				return m_dataField; 
			}
			set 
			{
				if (m_dataField != value)
				{
					string prevDataField = m_dataField;
					m_dataField = value;
					if (m_owner != null)
					{
						// The new field name is resolved against the schema at once, so DataType
						// follows the newly bound property.
						m_desc = m_owner.AttachSchemaCol(this);

						bool isExpr = this.IsExpressionColumn;
						bool hasFootExpr = !string.IsNullOrEmpty(this.FooterExpression);

						if (isExpr || hasFootExpr)
						{
							// The old name used in expressions was the previous field if it was a
							// valid column name, else the caption.
							string orig = m_owner.IsValidColumnName(prevDataField) ? prevDataField : this.Caption, newName = m_dataField;
							if (isExpr)
								m_owner.RenameExpressionEditor(orig, newName, C1.Win.TrueDBGrid.BaseGrid.ExpressionType.Grid);
							if (hasFootExpr)
								m_owner.RenameExpressionEditor(orig, newName, C1.Win.TrueDBGrid.BaseGrid.ExpressionType.Footer);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the type that is used when unbound. At runtime the type is returned by the PropertyType property.
		/// </summary>
		/// <example><code>Dim nCol As C1DataColumn = new C1DataColumn()
		/// nCol.DataType = GetType(System.Int32)</code>
		/// <code>C1DataColumn nCol = new C1DataColumn();
		/// nCol.DataType = typeof(System.Int32);</code>
		/// </example>
		/// <exception cref="InvalidOperationException">The DataType property is set on a column of a grid when the DataField property is already set or the column is bound.</exception>
		[DefaultValue(typeof(string))]
		[TypeConverter(typeof(DataTypeConverter))]
		[C1Description("C1DataColumn.DataType", "Gets or sets the type of object stored for a column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type DataType
		{
			// A bound descriptor's property type always wins over the type set for unbound use.
			get 
			{ 
				if (m_desc != null)
					return m_desc.PropertyType;  
				return _type;
			}
			set 
			{
				// Once hosted in a grid, a column that has a data field or a descriptor refuses
				// type changes.
				if (m_owner != null)
				{
					if (DataField.Length > 0 || this.m_desc != null)
						throw new InvalidOperationException(Strings.CanNotChangeTypeOfBoundColumn);
				}
				_type = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue("System.String")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected internal string DataTypeInternal
		{
			get { return DataType.ToString(); }
			// Type.GetType returns null for names it cannot resolve, which leaves DataType null.
			set
			{
				DataType = Type.GetType(value);
			}
		}

		/// <summary>
		/// Sets or retrieves the maximum number of characters which may be entered for cells in this column. 
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(0)]
		[C1Description("C1DataColumn.DataWidth", "Sets or retrieves the maximum number of characters which may be entered for cells in this column.")]
		public int DataWidth
		{
			get 
			{ 
				return m_dataWidth; 
			}
			set 
			{ 
				m_dataWidth = value; 
			}
		}

		/// <summary>
		/// Sets or retrieves the default cell value for a column.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.DefaultValue", "Sets or retrieves the default cell value for a column.")]
		public string DefaultValue
		{
			get 
			{ 
				return m_defaultValue; 
			}
			set 
			{
				m_defaultValue = value; 
			}
		}

		/// <summary>
		/// Sets or retrieves the input edit mask for a column.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.EditMask", "Sets or retrieves the input edit mask for a column.")]
		public string EditMask
		{
			get 
			{ 
				return m_editMask; 
			}
			set 
			{ 
				m_editMask = value; 
			}
		}

		/// <summary>
		/// Sets or retrieves how literal characters in edit mask are saved to the underlying data source.
		/// If the property is False, edit mask and stored values are identical. Otherwise, literal characters
		/// in edit mask are not saved to the underlying data source.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		[C1Description("C1DataColumn.EditMaskUpdate", "Sets or retrieves how literal characters in edit mask are updated to the underlying data source.")]
		public bool EditMaskUpdate
		{
			get 
			{ 
				return m_editMaskUpdate; 
			}
			set 
			{ 
				m_editMaskUpdate = value; 
			}
		}

		/// <summary>
		/// Sets the editor that is used to edit cell data.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.Editor", "Sets the editor that is used to edit cell data.")]
		public Control Editor
		{
			get
			{
				if (_editor == null)
					return null;
				return _editor.control;
			}
			set
			{
				if (value == null)
				{
					_editor = null;
				}
				else
				{
					_editor = new C1EmbeddedEditor(value);
				}
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether a DateTime picker is used to edit this column.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(true)]
		[C1Description("C1DataColumn.EnableDateTimeEditor", "Gets or sets a value indicating whether a DateTime picker is used to edit this column.")]
		public bool EnableDateTimeEditor
		{
			get
			{
				return _enableDateTimeEditor;
			}
			set
			{
				this._enableDateTimeEditor = value;
			}
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetFilterButtonPicture()
		{
			FilterButtonPicture = null;
		}

		/// <summary>
		/// Gets or sets the image shown as the column's filter button.
		/// </summary>
		[Editor(typeof(ImageEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.FilterButtonPicture", "Gets or sets the image shown as the column's filter button.")]
		public Image FilterButtonPicture
		{
			get
			{
				return m_filterButtonPicture;
			}
			set 
			{ 
				m_filterButtonPicture = value;
			}
		}

		/// <summary>
		/// Sets or retrieves index of the image shown in the column's filter button.
		/// </summary>
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		protected int filterButtonPicIdx
		{
			get 
			{
				_filterButtonPicIdx = 0; 
				if((m_owner != null) && (m_filterButtonPicture != null))
				{
					_filterButtonPicIdx = m_owner.m_propImages.IndexOf(m_filterButtonPicture);
				}
				return _filterButtonPicIdx;
			}
			set 
			{ 
				_filterButtonPicIdx = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the key used to initiate the filtering operation as the user types in the filterbar. 
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(Keys.None)]
		[C1Description("C1DataColumn.FilterKeys", "Sets or retrieves the key used to initiate the filtering operation as the user types in the filterbar.")]
		public Keys FilterKeys
		{
			get 
			{ 
				return _filterKeys; 
			}
			set 
			{ 
				_filterKeys = value; 
			}
		}

		/// <summary>
		/// Gets the number of values in the filter drop-down list.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		[C1Description("C1DataColumn.FilterCount", "Gets the number of values in the filter drop-down list.")]
		public int FilterCount
		{
			// Rebuilds the filter value lists on each call, so the cost grows with the rows in the
			// current view.
			get
			{
				var dic1 = new SortedList<object, string>();
				var dic2 = new SortedList<object, string>();
				m_owner.m_views.CurrentView.FillFilterLists(this, dic1, dic2);
				return dic1.Count;
			}
		}

		/// <summary>
		/// Sets or retrieves the text displayed in the footer.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.FooterText", "Sets or retrieves the text displayed in the footer.")]
		public string FooterText
		{
			get 
			{ 
				return m_footerText; 
			}
			set 
			{
				m_footerText = value; 
				OnChanged();
			}
		}

		[DefaultValue(null)]
		internal object FooterValue
		{
			get
			{
				return this._footerValue;
			}
			set
			{
				if (this._footerValue != value)
				{
					this._footerValue = value;
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the footer expression.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.FooterExpression", "Gets or sets the expression for column footer.")]
		public string FooterExpression
		{
			get { return this._footerExpression; }
			set
			{
				if (this._footerExpression != value)
				{
					this._footerExpression = value;
					this.OnFooterExpressionChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the characters that should be ignored when applying the filter criteria to the datasource.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("*%")]
		[C1Description("C1DataColumn.FilterEscape", "Gets or sets the characters that should be ignored when applying the filter criteria to the datasource.")]
		public string FilterEscape
		{
			get
			{
				return m_filterEscape;
			}
			set
			{
				m_filterEscape = value;
			}
		}
		/// <summary>
		/// Sets or retrieves the operator that is used for a filter expression.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.FilterOperator", "Sets or retrieves the operator that is used for a filter expression.")]
		public string FilterOperator
		{
			get
			{
				return m_filterOperator;
			}
			set
			{
				if (m_filterOperator != value)
				{
					m_filterOperator = value;
					if (m_owner != null)
					{
						m_owner.m_views.CurrentView.OnFilterChanged(false, false);
					}
				}
			}
		}
		/// <summary>
		/// Sets or retrieves the data associated with the value of the filter for a column.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.FilterText", "Sets or retrieves the data associated with the value of the filter for a column.")]
		public string FilterText
		{
			get 
			{ 
				return m_filterText; 
			}
			set 
			{
				if(m_filterText != value)
				{
					m_filterText = value;

					// An active column filter is reset so the new text is the only criterion
					// applied.
					if (Filter != null && Filter.IsActive)
						Filter.Reset();

					if (m_owner != null)
					{
						m_owner.m_views.CurrentView.OnFilterChanged(this, true);
					}
				}
			}
		}

		/// <summary>
		/// Specifies the text that is rendered in an empty cell in the Filterbar.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1DataColumn.FilterWatermark", "Specifies the text that is rendered in an empty cell in the Filterbar.")]
		public string FilterWatermark
		{
			get
			{
				return _filterWaterMark;
			}
			set
			{
				_filterWaterMark = value;
				if (this.m_owner != null)
					this.m_owner.m_views.RefreshColumn(this);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a drop-down list is displayed 
		/// in the filter cell that lists all the values of the field.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DataColumn.FilterDropdown", "Gets or sets a value indicating whether a drop-down list is displayed in the filter cell that lists all the values of the field.")]
		public bool FilterDropdown
		{
			get
			{
				return _autoFilter;
			}
			set
			{
				_autoFilter = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating how the drop-down list should be sorted.
		/// </summary>
		[DefaultValue(FilterSortType.Default)]
		[C1Description("C1DataColumn.FilterSortType", "Gets or sets a value indicating how the drop-down list should be sorted.")]
		public FilterSortType FilterSortType { get; set; }

		/// <summary>
		/// Gets or sets a value indicating that a drop-down list in the filter cell contains list of all values 
		/// or only visible values of the column.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DataColumn.FilterCascade", "Gets or sets a value indicating that a drop-down list in the filter cell contains list of all values or only visible values of the column.")]
		public bool FilterCascade { get; set; }

		/// <summary>
		/// Drop-down filtering is refused for unbound columns while the grid is bound to data.
		/// </summary>
		internal bool IsFilterAllowed
		{
			get
			{
				bool unboundMode = (m_owner != null && m_owner.IsBoundMode && IsUnboundColumn);
				return FilterDropdown && !unboundMode;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating All when the FilterDropdown property is True.
		/// </summary>
		[DefaultValue("(All)")]
		[C1Description("C1DataColumn.FilterDropdownText", "Gets or sets the value indicating All when the FilterDropdown property is True.")]
		public string FilterDropdownText
		{
			get
			{
				return _autoFilterText;
			}
			set
			{
				_autoFilterText = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether multiple values can be selected in the filter drop-down list.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DataColumn.FilterMultiSelect", "Gets or sets a value indicating whether multiple values can be selected in the filter drop-down list.")]
		public bool FilterMultiSelect
		{
			get
			{
				return _filterMultiSelect;
			}
			set
			{
				if (_filterMultiSelect != value)
				{
					string oldFilterText = "";
					string newFilterText = "";

					if (m_owner != null)
						oldFilterText = m_owner.FilterCondition;

					_filterMultiSelect = value;

					// The filter is refreshed only if the grid's filter condition text actually
					// changed with the new mode; the escaped multi-value text is cleared first.
					if (m_owner != null)
					{
						newFilterText = m_owner.FilterCondition;
						if (oldFilterText != newFilterText)
						{
							FilterMultiTextEscaped = "";
							m_owner.m_views.CurrentView.OnFilterChanged(this, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a character used to separate values in the filter drop-down list
		/// when multiple values are selected.
		/// </summary>
		[DefaultValue(',')]
		[C1Description("C1DataColumn.FilterSeparator", "Gets or sets a character used to separate values in the filter drop-down list when multiple values are selected.")]
		public char FilterSeparator
		{
			get { return _filterSeparator; }
			set
			{
				_filterSeparator = value;
				// If the new separator also appears in the escaping sequence, it is replaced there
				// by '^' so the two cannot be confused.
				if (FilterSeparatorEscaping.Contains(_filterSeparator.ToString()))
				{
					FilterSeparatorEscaping = FilterSeparatorEscaping.Replace(_filterSeparator, '^');
				}
			}
		}

		/// <summary>
		/// Gets or sets the text of Apply button in the filter drop-down list when
		/// the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Apply")]
		[C1Description("C1DataColumn.FilterApplyText", "Gets or sets the text of Apply button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterApplyText
		{
			get { return _filterApplyText; }
			set { _filterApplyText = value; }
		}

		/// <summary>
		/// Gets or sets the text of Cancel button in the filter drop-down list
		/// when the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Cancel")]
		[C1Description("C1DataColumn.FilterCancelText", "Gets or sets the text of Cancel button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterCancelText
		{
			get { return _filterCancelText; }
			set { _filterCancelText = value; }
		}

		/// <summary>
		/// Gets or sets the text of Clear button in the filter drop-down list 
		/// when the FilterMultiSelect property is True.
		/// </summary>
		[DefaultValue("&Clear")]
		[C1Description("C1DataColumn.FilterClearText", "Gets or sets the text of Clear button in the filter drop-down list when the FilterMultiSelect property is True.")]
		public string FilterClearText
		{
			get { return _filterClearText; }
			set { _filterClearText = value; }
		}

		/// <summary>
		/// Specifies the ImeMode used to edit this column.
		/// </summary>
		[DefaultValue(ImeMode.Inherit)]
		[C1Description("C1DataColumn.ImeMode", "Specifies the ImeMode used to edit this column.")]
		public ImeMode ImeMode
		{
			get
			{
				return _imeMode;
			}
			set
			{
				if (_imeMode != value)
				{
					_imeMode = value;
					this.m_owner?.UpdateImeMode();
				}
			}
		}
		/// <summary>
		/// Gets or sets the string which specifies how the returned text is formatted.
		/// </summary>
		[Editor(typeof(NumberFormatTypeEditor), typeof(UITypeEditor))]
		[XmlAttribute()]
		[DefaultValue("")]
		[C1Description("C1DataColumn.NumberFormat", "Gets or sets the formatting string for a column.")]
		public string NumberFormat
		{
			get
			{
				return m_numberFormat;
			}
			set
			{
				if (m_numberFormat != value)
				{
					m_numberFormat = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Returns a ValueItems object for a column. The ValueItems object contains the most common properties 
		/// associated with a value items presentation. Used to set, retrieve, and propagate initial grid values.
		/// </summary>
		[NotifyParentProperty(true)]
		[C1Description("C1DataColumn.ValueItems", "Returns a ValueItems object for a column.")]
		public ValueItems ValueItems
		{
			get
			{
				return m_valueItems;
			}
			set
			{
				m_valueItems = value;
			}
		}

		/// <summary>
		/// Sets or retrieves the display contents of the current cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1DataColumn.Text", "Sets or retrieves the display contents of the current cell.")]
		public string Text
		{
			get
			{
				// While this cell is being edited, the pending edit text is returned rather than
				// the stored data.
				if (m_owner.m_curCellModified != null && m_owner.m_curCellModified.dc == this)
					return m_owner.m_curCellModified.text;
				return getDispValue(-1);
			}
			set
			{
				// Writing into the add-new row first creates the record unless one is already
				// being added.
				if (shouldAddNew() && m_owner != null && !m_owner.m_inAddnew)
				{
					m_owner.AddNewRec();
				}
				m_owner.SetData(this, value);
				// If this cell's editor is open, its text is updated too and marked modified so
				// the value is committed.
				if (m_owner.m_curCellModified != null &&
					m_owner.m_views.CurrentView.m_editActive &&
					m_owner.m_curCellModified.dc == this)
				{
					m_owner.m_views.CurrentView.m_editor.Text = value;
					if (m_owner.m_views.CurrentView.m_editActive)
						m_owner.m_views.CurrentView.EditorModified = true;
				}
			}
		}
		/// <summary>
		/// Sets or retrieves the value of the current cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[C1Description("C1DataColumn.Value", "Sets or retrieves the value of the current cell.")]
		public object Value
		{
			get
			{
				if (m_owner.m_curCellModified != null && m_owner.m_curCellModified.dc == this)
				{
					// The pending edit value is a string and goes through reverse translation to a
					// stored value.
					return getValue(m_owner.m_curCellModified.value);
				}
				return getValue(-1);
			}
			set
			{
				if (shouldAddNew() && m_owner != null && !m_owner.m_inAddnew)
				{
					m_owner.AddNewRec();
				}
				m_owner.SetData(this, value);
				if (m_owner.m_curCellModified != null &&
					m_owner.m_views.CurrentView.m_editActive &&
					m_owner.m_curCellModified.dc == this)
				{
					// A null value shows as empty text in the open editor.
					string s = "";
					if (value != null)
						s = value.ToString();
					m_owner.m_views.CurrentView.m_editor.Text = s;
					if (m_owner.m_views.CurrentView.m_editActive)
						m_owner.m_views.CurrentView.EditorModified = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a user defined object to the column.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				return this.m_tag;
			}
			set
			{
				this.m_tag = value;
			}
		}

		/// <summary>
		/// Gets or sets the drop-down control associated with this column. 
		/// </summary>
		[Editor(typeof(DropDownTypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1DataColumn.DropDown", "Gets or sets a user defined object associated with this column.")]
		public C1TrueDBDropdown DropDown
		{
			get
			{
				// At design time a drop-down known only by name is looked up among the form's
				// controls on first access; the last match wins.
				if (m_owner != null && m_owner.isDesignMode() && m_owner.Parent != null && 
					m_DropDown == null && m_dropdownName.Length > 0)
				{
					foreach (Control c in m_owner.Parent.Controls)
					{
						if (c.Name == m_dropdownName)	
							DropDown = c as C1TrueDBDropdown;
					}
				}
				return m_DropDown;
			}
			set
			{
				// The disposed handler moves to the new drop-down so a disposed drop-down clears
				// this reference and hides the button.
				if (m_DropDown != null)
					m_DropDown.Disposed -= new EventHandler(DropDownDisposed);

				m_DropDown = value;

				if (m_DropDown != null)
				{
					m_DropDown.Disposed += new EventHandler(DropDownDisposed);
					m_DropDown.TabStop = false;
					if (m_DropDown.ValueTranslate)
						m_valueItems.Translate = true;
				}
				else
				{
					// Clearing the drop-down also forgets its name, so Attach will not find it
					// again.
					m_dropdownName = string.Empty;
				}
				setButton(m_DropDown != null);
			}
		}
		/// <summary>
		/// Gets or sets the state of the sorting glyph in the column caption bar.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(SortDirEnum.None)]
		[C1Description("C1DataColumn.SortDirection", "Gets or sets the state of the sorting glyph in the column caption bar.")]
		public SortDirEnum SortDirection
		{
			get
			{
				return m_sortDir;
			}
			set
			{
				if (m_sortDir != value)
				{
					m_sortDir = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Returns the GroupInfo associated with this column.
		/// </summary>
		[C1Description("C1DataColumn.GroupInfo", "Returns the GroupInfo associated with this column.")]
		public GroupInfo GroupInfo
		{
			get { return _groupInfo; }
			set { _groupInfo = value; }
		}

		/// <summary>
		/// Gets or sets the column expression
		/// </summary>
		[C1Description("C1DataColumn.Expression", "Gets or sets the expression for column.")]
		[Browsable(true)]
		[DefaultValue("")]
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
					_expression = value;
					OnExpressionChanged();
				}
			}
		}

		/// <summary>
		/// Sets or retrieves the name of the common dropdown that is
		/// used by this column.
		/// Used internally for serialization.
		/// </summary>
		[XmlAttribute()]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue("")]
		protected internal string DropDownCtl
		{
			get
			{
				// In the designer the stored name is preferred, since the drop-down instance may
				// not be resolved yet.
				if (this.m_owner != null && this.m_dropdownName.Length > 0)
				{
					if (m_owner.isDesignMode() || m_owner.m_bDesigner)
						return m_dropdownName;
				}

				if (m_DropDown != null)
					return m_DropDown.Name;

				if (m_owner != null && m_owner.m_bDesigner && m_dropdownName.Length > 0)
					return m_dropdownName;

				return string.Empty;
			}
			set
			{
				this.m_dropdownName = value;
			}
		}
		private void DropDownDisposed(object sender, EventArgs e)
		{
			m_DropDown = null;
			setButton(false);
		}
		/// <summary>
		/// Returns the text of the cell in the specified row for the column.
		/// </summary>
		/// <param name="row">The specified row.</param>
		/// <returns></returns>
		public string CellText(int row)
		{
			return getDispValue(row);
		}
		/// <summary>
		/// Gets the value of the cell in the specified row for the column.
		/// </summary>
		/// <param name="row">The specified row.</param>
		/// <returns></returns>
		public object CellValue(int row)
		{
			return getValue(row);
		}

		/// <summary>
		/// Gets the value of the cell in the specified row for the column.
		/// </summary>
		/// <param name="row">The specified row.</param>
		/// <param name="isDataSource">If true the value of the cell in the specified row from the underlying datasource is returned, raw edited value otherwise.</param>
		/// <returns></returns>
		[System.Obsolete("For compatibility with legacy code", false)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public object CellValue(int row, bool isDataSource = false)
		{
			return getValue(row, isDataSource);
		}
		/// <summary>
		/// Refreshes the cells in the column.
		/// </summary>
		public void Refresh()
		{
			m_owner.m_views.RefreshColumn(this);
		}

		/// <summary>
		/// Refreshes the cell in the column.
		/// </summary>
		public void RefreshCell()
		{
			m_owner.m_views.RefreshCell(this);
		}
		/// <summary>
		/// Refreshes the cell in the row for the column.
		/// </summary>
		/// <param name="row">The row to refetch.</param>
		public void RefreshCell(int row)
		{
			m_owner.m_views.RefreshCell(row, this);
		}
		/// <summary>
		/// Refetches the cells in the column.
		/// </summary>
		public void Refetch()
		{
			Refresh();
		}
		/// <summary>
		/// Refetches the cell in the column.
		/// </summary>
		public void RefetchCell()
		{
			RefreshCell();
		}
		/// <summary>
		/// Refetches the cell in the row for the column.
		/// </summary>
		/// <param name="row"></param>
		public void RefetchCell(int row)
		{
			RefreshCell(row);
		}
		#endregion
		#endregion
		#region internals
		internal void setFilterText(string s)
		{
			m_filterText = s;
		}
		#endregion
		#region Filtering
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public AllowFiltering AllowFiltering
		{
			get
			{
				// With no explicit setting, translated columns filter by value.
				if (_allowFiltering == AllowFiltering.Default)
				{
					if (ValueItems != null && ValueItems.Translate)
						return AllowFiltering.ByValue;
				}
				return _allowFiltering;
			}
			set
			{
				if (value != _allowFiltering)
				{
					// Changing the filtering kind drops the cached filter so the next access
					// builds one of the new kind, then filters are reapplied.
					_allowFiltering = value;
					_filter = null;
					Grid.ApplyFilters();
				}
			}
		}

		internal IC1ColumnFilter Filter
		{
			get
			{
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
							// Booleans and enums filter by value; every other type uses a general
							// column filter.
							if (DataType != null && (DataType == typeof(bool) || DataType.IsEnum))
								_filter = new ValueFilter();
							else
								_filter = new ColumnFilter();
							break;
					}
				}
				return _filter;
			}
			set
			{
				if (value != _filter)
				{
					_filter = value;
					Grid.ApplyFilters();
				}
			}
		}

		internal IC1ColumnFilter ActiveFilter
		{
			get
			{
				// Returns the cached filter only when it is in use; never creates one.
				return (_filter != null && _filter.IsActive) ? _filter : (IC1ColumnFilter)null;
			}
		}

		/// <summary>
		/// Filters are always applied through the owner's first split.
		/// </summary>
		IGridBase Grid
		{
			get
			{
				return m_owner.m_splits[0];
			}
		}

		internal bool IsExpressionColumn
		{
			get
			{
				return Expression != null && Expression.Length > 0;
			}
		}

		/// <summary>
		/// Expressions name the column by data field, or by caption when unbound.
		/// </summary>
		internal string ColumnName
		{
			get
			{
				if (DataField.Length > 0)
					return DataField;
				return Caption;
			}
		}

		internal bool IsUnboundColumn
		{
			get
			{
				return DataField.Length == 0;
			}
		}

		private string m_filterText = string.Empty;
		private string m_filterOperator = string.Empty;
		private string m_filterEscape = "*%";
		internal string m_dataField = string.Empty;
		private string _filterWaterMark = string.Empty;
		private string m_footerText = string.Empty;
		private string m_caption = string.Empty;
		private string m_defaultValue = string.Empty;
		private string m_editMask = string.Empty;
		private string m_numberFormat = string.Empty;
		internal string m_dropdownName = string.Empty;

		private object _footerValue;
		private string _footerExpression;
		private string _expression;

		internal C1.Win.TrueDBGrid.BaseGrid.Frame m_owner;
		internal PropertyDescriptor m_desc;

		private bool m_relation;
		private RelationState m_relationState;
		private int m_level;
		private int m_ordinal;
		private Image m_buttonPicture;
		private int _buttonPicIdx;
		private object _buttonPicTag;
		private int m_dataWidth;
		private bool m_editMaskUpdate;
		private Image m_filterButtonPicture;
		private Keys _filterKeys = Keys.None;
		private int _filterButtonPicIdx;
		private ValueItems m_valueItems;
		private object m_tag;

		internal Type _type = typeof(System.String);

		internal SortDirEnum m_sortDir;
		internal AggregateEnum _aggregate = AggregateEnum.None;
		string _autoFilterText = Strings.All;
		internal GroupInfo _groupInfo;
		internal bool _enableDateTimeEditor = true;
		private ImeMode _imeMode = ImeMode.Inherit;

		C1TrueDBDropdown m_DropDown;
		internal C1TrueDBDropdown m_internalDropDown;
		internal C1EmbeddedEditor _editor;
		internal bool m_selected;
		bool _autoFilter;
		internal C1FilterVal[] _filterVals;
		bool _filterMultiSelect;

		internal ColumnStyleInfo _colStyleInfo = new ColumnStyleInfo();

		internal IC1ColumnFilter _filter;
		internal AllowFiltering _allowFiltering;

		/// <summary>
		/// Sequence used to escape the separator in multi-select filter text; FilterSeparator keeps
		/// the separator out of it.
		/// </summary>
		internal string FilterSeparatorEscaping { get; private set; } = "&#!@";

		char _filterSeparator = ',';
		internal string FilterMultiTextEscaped { get; set; } = "";

		string _filterApplyText = "&Apply";
		string _filterCancelText = "&Close";
		string _filterClearText = "C&lear";

		#endregion
	}
}
