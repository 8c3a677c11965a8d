using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents a window or button with a drop-down list that can have items selected.
	/// </summary>
	[DefaultEvent("ChangeCommitted")]
	public class InputComboBox : InputDropDown
	{
		#region ** fields

		// objects
		private InputComboBoxItemCollection _items;

		// ListControl properties (Data)
		private BindingMemberInfo _displayMemberInfo = new BindingMemberInfo("");
		private BindingMemberInfo _valueMemberInfo = new BindingMemberInfo("");
		private BindingMemberInfo _toolTipMemberInfo = new BindingMemberInfo("");

		// data binding
		private CurrencyManager _manager;
		private PropertyDescriptor _displayMember;
		private PropertyDescriptor _valueMember;
		private PropertyDescriptor _toolTipMember;
		private object _lastSelectedValue = DBNull.Value;
		private object _getSelectedValueResult = null;
		private object _previousValue = DBNull.Value;
		private int _getSelectedIndexResult = Int32.MaxValue;
		private bool _triedSetValueFromBinding;
		private bool _isBindingContextChanging;
		private bool _inSetDataBinding;
		private bool _isDataSourceInitEventHooked;
		private bool _isDataSourceInitialized;
		private bool _inSetSelectedValue;

		#endregion

		#region ** initialization and dispose

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.InputPanel.InputComboBox" /> class.
		/// </summary>
		public InputComboBox()
			: base()
		{}

		/// <summary>
		/// Creates the control associated with this instance.
		/// </summary>
		internal override void CreateElement()
		{
			this.XInputElement = new XInputComboBox(this);
		}

		/// <summary>
		/// Creates the collection associated with this instance.
		/// </summary>
		internal override void CreateCollection()
		{
			_items = new InputComboBoxItemCollection(this);
		}

		/// <summary>
		/// Clear the collection associated with this instance.
		/// </summary>
		internal override void ClearCollection()
		{
			_items.Clear(true);
		}

		/// <summary>
		/// Clear the collection of this instance on the design surface.
		/// </summary>
		internal override void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
		{
			// clear sub-collections
			foreach (object component in _items)
			{
				((InputComponent)component).ClearCollectionOnDesignSurface(changeService);
			}

			// clear own collection on design surface
			PropertyDescriptor property = TypeDescriptor.GetProperties(this).Find("Items", false);
			changeService.OnComponentChanging(this, property);
			_items.Clear(true);
			changeService.OnComponentChanged(this, property, null, null);
		}

		#endregion

		#region ** info methods

		/// <summary>
		/// Gets collection of sub components.
		/// </summary>
		internal override InputComponentCollection GetComponents()
		{
			return _items;
		}

		/// <summary>
		/// Gets list of elements.
		/// </summary>
		internal override ElementList GetElements()
		{
			return XInputComboBox.DropDownPane.GetElements();
		}

		/// <summary>
		/// Gets list of new item types this instance of dropdown control support.
		/// </summary>
		internal override NewItemType[] GetEditorNewTypes()
		{
			return new NewItemType[] 
				{ 
					NewItemType.InputGroupHeader, 
					NewItemType.InputOption
				};
		}

		/// <summary>
		/// Gets index for of default new type (before load).
		/// </summary>
		internal override int GetDefaultNewTypeIndex()
		{
			return 1;
		}

		/// <summary>
		/// Gets caption for collection editor.
		/// </summary>
		internal override string GetEditorCaption()
		{
			return Strings.ComboBoxCollectionEditor;
		}

		#endregion

		#region ** persistence

		/// <summary>
		/// Loads the contents of this <see cref="InputComboBox" /> instance from the specified XML node.
		/// </summary>
		/// <param name="node">An XmlNode that represents the <see cref="InputComboBox" /> instance.</param>
		internal override void Load(XmlNode node)
		{
			_items.Clear(true);
			LoadCommonProperties(node, ExcludedProperties.None);

			string value = XmlUtil.Read(node, "dropDownStyle", String.Empty);
			if (value.Length > 0)
				this.DropDownStyle = (InputComboBoxStyle)Enum.Parse(typeof(InputComboBoxStyle), value);
			else
				this.DropDownStyle = InputComboBoxStyle.DropDown;

			value = XmlUtil.Read(node, "autoCompleteMode", String.Empty);
			if (value.Length > 0)
				this.AutoCompleteMode = (InputAutoCompleteMode)Enum.Parse(typeof(InputAutoCompleteMode), value);
			else
				this.AutoCompleteMode = InputAutoCompleteMode.Append;

			this.AutoEllipsis = XmlUtil.Read(node, "autoEllipsis", true);
			this.MaxLength = XmlUtil.Read(node, "maxLength", 250);
			this.MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 8);
			this.GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);

			this.FormattingEnabled = XmlUtil.Read(node, "formattingEnabled", false);
			this.UpdateListPosition = XmlUtil.Read(node, "updateListPosition", true);

			this.ReadOnly = XmlUtil.Read(node, "readOnly", false);

			value = XmlUtil.Read(node, "textAlign", String.Empty);
			if (value.Length > 0)
				this.TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), value);
			else
				this.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

			this.CueBanner = XmlUtil.Read(node, "cueBanner", String.Empty);
			value = XmlUtil.Read(node, "mismatchValueErrorText", String.Empty);
			if (value.Length > 0)
				this.MismatchValueErrorText = value;
			else
				this.ResetMismatchValueErrorText();

			// process child nodes recursively
			foreach (XmlNode childNode in node.ChildNodes)
			{
				if (childNode.NodeType == XmlNodeType.Element)
				{
					InputComponent component = Create(childNode, null);
					_items.Add(component);
					component.Load(childNode);
				}
			}
		}

		/// <summary>
		/// Saves the contents of this <see cref="InputComboBox" /> instance to the specified XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter where this container will be saved.</param>
		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("comboBox");
			SaveCommonProperties(writer, ExcludedProperties.None);

			if (this.DropDownStyle != InputComboBoxStyle.DropDown)
				writer.WriteAttributeString("dropDownStyle", this.DropDownStyle.ToString());
			if (this.AutoCompleteMode != InputAutoCompleteMode.Append)
				writer.WriteAttributeString("autoCompleteMode", this.AutoCompleteMode.ToString());
			XmlUtil.Write(writer, "autoEllipsis", this.AutoEllipsis, true);
			XmlUtil.Write(writer, "maxLength", this.MaxLength, 250);
			XmlUtil.Write(writer, "maxDropDownItems", this.MaxDropDownItems, 8);
			XmlUtil.Write(writer, "gripHandleVisible", this.GripHandleVisible, false);

			XmlUtil.Write(writer, "formattingEnabled", this.FormattingEnabled, false);
			XmlUtil.Write(writer, "updateListPosition", this.UpdateListPosition, true);

			XmlUtil.Write(writer, "readOnly", this.ReadOnly, false);

			if (this.TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", this.TextAlign.ToString());

			XmlUtil.Write(writer, "cueBanner", this.CueBanner, String.Empty);
			if (this.ShouldSerializeMismatchValueErrorText())
				writer.WriteAttributeString("mismatchValueErrorText", this.MismatchValueErrorText);

			// save child collections
			foreach (InputComponent component in _items)
			{
				component.Save(writer);
			}

			writer.WriteEndElement();
		}

		#endregion

		#region ** ListControl implementation

		/// <summary>
		/// The data source for the InputComboBox.
		/// </summary>
		[C1Description("InputComboBox.DataSource", "The data source object for the InputComboBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override object DataSource
		{
			get 
			{ 
				return this._dataSource; 
			}
			set 
			{
				if (
					(value != null) &&
					!(value is System.Collections.IList) &&
					!(value is System.ComponentModel.IListSource))
				{
					throw new ApplicationException(C1.Win.InputPanel.Localization.DesignStrings.Misc.UnsupportedDataSource);
				}
				if (!object.Equals(this._dataSource, value))
				{
					this.SetDataBinding(value, this._displayMemberInfo, false);
				}
			}
		}

		/// <summary>
		/// The property to display for this InputComboBox.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.DisplayMember", "The property to display for this InputComboBox.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		public string DisplayMember
		{
			get 
			{
				return this._displayMemberInfo.BindingMember; 
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._displayMemberInfo.BindingMember != value)
				{
					this.SetDataBinding(this._dataSource, new BindingMemberInfo(value), false);
				}
			}
		}

		/// <summary>
		/// The property to tooltip for items of this InputComboBox.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.ToolTipMember", "The property to tooltip for items of this InputComboBox.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		public string ToolTipMember
		{
			get 
			{
				return _toolTipMemberInfo.BindingMember; 
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (_toolTipMemberInfo.BindingMember != value)
				{
					_toolTipMemberInfo = new BindingMemberInfo(value);

					PropertyDescriptor oldToolTipMember = _toolTipMember;
					_toolTipMember = null;

					if ((_manager != null) && (value.Length > 0))
					{
						if (_toolTipMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
						{
							PropertyDescriptorCollection props = _manager.GetItemProperties();
							foreach (PropertyDescriptor pd in props)
							{
								if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && (pd.Name == _toolTipMemberInfo.BindingField))
								{
									_toolTipMember = pd;
									break;
								}
							}
						}

						if (_toolTipMember == null) 
						{
							_toolTipMemberInfo = new BindingMemberInfo(String.Empty);
						}
					}

					if (_toolTipMember != oldToolTipMember)
						this.UpdateItemsTooltips();
				}
			}
		}

		/// <summary>
		/// The property to use as the actual value for the items in the InputComboBox.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.ValueMember", "The property to use as the actual value for the items in the InputComboBox.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		public string ValueMember
		{
			get
			{
				return this._valueMemberInfo.BindingMember;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._valueMemberInfo.BindingMember != value)
				{
					_valueMemberInfo = new BindingMemberInfo(value);

					PropertyDescriptor prevValueMember = _valueMember;
					_valueMember = null;

					if (_displayMemberInfo.BindingMember.Length == 0)
					{
						SetDataBinding(_dataSource, _valueMemberInfo, false);
					}
					else if ((_manager != null) && (value.Length > 0))
					{
						if (_valueMemberInfo.BindingPath == _displayMemberInfo.BindingPath)
						{
							PropertyDescriptorCollection props = _manager.GetItemProperties();
							foreach (PropertyDescriptor pd in props)
							{
								if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && (pd.Name == _valueMemberInfo.BindingField))
								{
									_valueMember = pd;
									break;
								}
							}
						}

						if (_valueMember == null) 
						{
							_valueMemberInfo = new BindingMemberInfo("");
						}
					}

					if (_valueMember != prevValueMember) 
					{
						this.RaiseValueMemberChanged();
						_lastSelectedValue = SelectedValue;
						this.RaiseSelectedValueChangedDirect();
					}
				}
			}
		}

		/// <summary>
		/// The value of the member property specified by the ValueMember property.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedValue
		{
			get
			{
				if (_getSelectedValueResult != null)
				{
					return _getSelectedValueResult;
				}
				object newValue = null;
				if (HasDataManager)
				{
					int selectedIndex = this.SelectedIndex;
					if (selectedIndex >= 0)
					{
						newValue = _manager.List[selectedIndex];
						if (_valueMember != null)
						{
							newValue = _valueMember.GetValue(newValue);
						}
					}
					else
					{
						newValue = DBNull.Value;
					}
				}
				return newValue;
			}
			set
			{
				_inSetSelectedValue = true;
				SetSelectedValueInner(value);
				_inSetSelectedValue = false;
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets or sets the currently selected item in the control.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItem
		{
			get
			{
				object newItem = null;
				if (!HasDataManager)
				{
					newItem = this.SelectedOption;
				}
				else
				{
					int selectedIndex = this.SelectedIndex;
					if (selectedIndex >= 0)
					{
						newItem = _manager.List[selectedIndex];
					}
				}
				return newItem;
			}
			set
			{
				if (value == null)
				{
					this.SelectedIndex = -1;
				}
				else
				{
					if (!HasDataManager)
					{
						InputOption option = value as InputOption;
						if (option != null)
						{
							this.SelectedOption = option;
							return;
						}
					}
					else
					{
						int index = _manager.List.IndexOf(value);
						if (index >= 0)
						{
							this.SelectedIndex = index;
						}
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether formatting is applied to the DisplayMember property of the InputComboBox.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.FormattingEnabled", "Indicates whether formatting is applied to the DisplayMember property of the InputComboBox.")]
		[DefaultValue(false)]
		public bool FormattingEnabled
		{
			get 
			{ 
				return this.XInputElement.FormattingEnabled; 
			}
			set
			{
				if (this.XInputElement.FormattingEnabled != value)
				{
					this.XInputElement.FormattingEnabled = value;
					this.InvalidateItems();
					this.RaiseFormattingEnabledChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the Position property of the underlying CurrencyManager should be updated when
		/// the SelectedIndex changes.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.UpdateListPosition", "Indicates whether the Position property of the underlying CurrencyManager should be updated when the SelectedIndex changes.")]
		[DefaultValue(true)]
		public bool UpdateListPosition
		{
			get 
			{
				return this.XInputElement.UpdateListPosition;
			}
			set
			{
				if (this.XInputElement.UpdateListPosition != value)
				{
					this.XInputElement.UpdateListPosition = value;
					UpdateManagerPosition();
				}
			}
		}

		#endregion

		#region ** Ancillary methods

		/// <summary>
		/// Gets a value indicating the item has active data manager.
		/// </summary>
		internal bool HasDataManager 
		{
			get 
			{
				return _manager != null;
			}
		}

		/// <summary>
		/// Gets a value indicating the using of data mapping.
		/// </summary>
		internal bool UseDataMapping 
		{
			get 
			{
				return HasDataManager && _valueMember != null && _displayMember != null;
			}
		}

		#endregion

		#region ** data binding methods

		internal override void OnBindingContextChanged()
		{
			_isBindingContextChanging = true;

			base.OnBindingContextChanged();

			// rebind
			_isBindingContextChanging = false;
			// Rebinds with force set, so the data manager is looked up again from the new binding
			// context even when the data source and display member are unchanged.
			this.SetDataBinding(this._dataSource, this._displayMemberInfo, true);

			// restore selected value
			if (_triedSetValueFromBinding && this.HasDataManager)
			{
				this.SelectedIndex = _manager.Position;
			}
		}

		/// <summary>
		/// Updates data source after loading this instance from output binding adapter.
		/// </summary>
		/// <param name="dataSource">New data source object.</param>
		/// <param name="prevDataSource">Previous data source object.</param>
		internal override void UpdateDataSource(object dataSource, object prevDataSource)
		{
			if (this._dataSource == prevDataSource)
			{
				this.DataSource = dataSource;
			}

			base.UpdateDataSource(dataSource, prevDataSource);
		}

		internal override Binding GetDataBinding(ControlBindingsCollection dataBindingsInner)
		{
			Binding b = dataBindingsInner["Text"];
			if (b == null)
				b = dataBindingsInner["SelectedValue"];
			if (b == null) 
				b = dataBindingsInner["SelectedIndex"];
			return b;
		}

		private void SetDataBinding(object dataSource, BindingMemberInfo displayMemberInfo, bool force)
		{
			// Guards against re-entry; WireDataSource, the Initialized and Disposed handlers and
			// the change events can all call back into SetDataBinding while a rebind is running.
			if (_inSetDataBinding)
				return;

			bool dataSourceChanging = !object.Equals(dataSource, _dataSource);
			bool displayMemberChanging = displayMemberInfo.BindingMember != _displayMemberInfo.BindingMember;
			if (!(force || dataSourceChanging || displayMemberChanging))
				return;

			try 
			{
				_inSetDataBinding = true;
				UnwireDataSource();
				_dataSource = dataSource;
				_displayMemberInfo = displayMemberInfo;
				WireDataSource();

				// While an ISupportInitializeNotification source is still initializing, only the
				// source and member info are stored; the manager is resolved later from
				// DataSource_Initialized.
				if (_isDataSourceInitialized) 
				{
					CurrencyManager dataManager = null;
					BindingContext bindingContext = null;
					GaldaZoPanel panel = InputPanel;
					if (panel != null)
						bindingContext = panel.BindingContext;

					// cache old props
					PropertyDescriptor displayMember = _displayMember;
					PropertyDescriptor valueMember = _valueMember;

					_displayMember = null;
					_toolTipMember = null;
					_valueMember = null;

					// opt, no list properties on primitives
					bool usePropertiesIfNoBDL = true;
					Array arr = dataSource as Array;
					if (arr != null) 
					{
						if (arr.Length == 0) 
						{
							usePropertiesIfNoBDL = false;
						}
						else 
						{
							object value = arr.GetValue(0);
							if ((value is string) || value.GetType().IsValueType) 
							{
								usePropertiesIfNoBDL = false;
							}
						}
					}

					if ((dataSource != null) && (bindingContext != null)) 
					{
						// With an empty display member over a list of objects, no manager is
						// created, so the control keeps its own items instead of showing the bound
						// rows.
						if (!usePropertiesIfNoBDL || (displayMemberInfo.BindingMember.Length > 0)) 
						{
							try 
							{
								// The binding context returns the same manager for a given source
								// and path, so this control shares position with other controls
								// bound to that list. Any failure here is swallowed, and the
								// member info is then cleared below.
								dataManager = (CurrencyManager)bindingContext[dataSource, displayMemberInfo.BindingPath];
								PropertyDescriptorCollection props = dataManager.GetItemProperties();
								foreach (PropertyDescriptor pd in props)
								{
									if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && (pd.Name == displayMemberInfo.BindingField)) 
									{
										_displayMember = pd;
										break;
									}
								}
							} 
							catch 
							{}

							// An unresolved display member clears all three member names, so a
							// stale ValueMember or ToolTipMember cannot stay in effect without a
							// display field.
							if ((dataManager == null) || (_displayMember == null)) 
							{
								this._displayMemberInfo = new BindingMemberInfo(String.Empty);
								this._valueMemberInfo = new BindingMemberInfo(String.Empty);
								this._toolTipMemberInfo = new BindingMemberInfo(String.Empty);

								// For a primitive array the manager is still kept, so items fall
								// back to the raw elements.
								if (usePropertiesIfNoBDL)
									dataManager = null;
							} 
							else 
							{
								if (_valueMemberInfo.BindingMember.Length > 0) 
								{
									// The value and tooltip members are looked up only when they
									// share the display member's binding path, because they are
									// read from the same rows as the display text. A member on any
									// other path is cleared.
									if (_valueMemberInfo.BindingPath == _displayMemberInfo.BindingPath) 
									{
										PropertyDescriptorCollection props = dataManager.GetItemProperties();
										foreach (PropertyDescriptor pd in props)
										{
											if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && (pd.Name == _valueMemberInfo.BindingField)) 
											{
												_valueMember = pd;
												break;
											}
										}
									}

									if (this._valueMember == null) 
									{
										this._valueMemberInfo = new BindingMemberInfo(String.Empty);
									}
								}

								if (_toolTipMemberInfo.BindingMember.Length > 0) 
								{
									if (_toolTipMemberInfo.BindingPath == _displayMemberInfo.BindingPath) 
									{
										PropertyDescriptorCollection props = dataManager.GetItemProperties();
										foreach (PropertyDescriptor pd in props)
										{
											if (!typeof(IList).IsAssignableFrom(pd.PropertyType) && (pd.Name == _toolTipMemberInfo.BindingField)) 
											{
												_toolTipMember = pd;
												break;
											}
										}
									}

									if (_toolTipMember == null) 
									{
										_toolTipMemberInfo = new BindingMemberInfo(String.Empty);
									}
								}
							}
						}
					}

					// hook new motifications
					bool managerChanged = false;
					// Handlers are moved from the old manager to the new one so that list and
					// position changes from the old manager stop refreshing this control.
					if (!object.Equals(_manager, dataManager)) 
					{
						if (_manager != null) 
						{
							_manager.ListChanged -= new ListChangedEventHandler(DataManager_ListChanged);
							_manager.PositionChanged -= new EventHandler(DataManager_PositionChanged);
						}
						_manager = dataManager;
						if (_manager != null) 
						{
							_manager.ListChanged += new ListChangedEventHandler(DataManager_ListChanged);
							_manager.PositionChanged += new EventHandler(DataManager_PositionChanged);
						}
						managerChanged = true;
					}

					// check value member changed
					if (_valueMember != valueMember) 
					{
						this.RaiseValueMemberChanged();
						// RaiseValueMemberChanged resets _lastSelectedValue to DBNull, so the
						// current value is read afterwards to give later comparisons a correct
						// baseline.
						_lastSelectedValue = SelectedValue;
						this.RaiseSelectedValueChangedDirect();
					}

					// reset items
					if (managerChanged || (_displayMember != displayMember)) 
					{
						InvalidateItems();
					}
				}

				// raise events
				if (dataSourceChanging) 
				{
					this.RaiseDataSourceChanged();
				}
				if (displayMemberChanging) 
				{
					this.RaiseDisplayMemberChanged();
				}
			} 
			finally 
			{
				_inSetDataBinding = false;
			}
		}

		private void WireDataSource()
		{
			if (_dataSource is IComponent)
				((IComponent)_dataSource).Disposed += new EventHandler(this.DataSource_Disposed);
			ISupportInitializeNotification s = _dataSource as ISupportInitializeNotification;
			// A source that is not yet initialized is marked uninitialized until its Initialized
			// event fires. _isDataSourceInitEventHooked records the subscription so that
			// UnwireDataSource removes it only once.
			if ((s != null) && !s.IsInitialized) 
			{
				s.Initialized += new EventHandler(this.DataSource_Initialized);
				_isDataSourceInitEventHooked = true;
				_isDataSourceInitialized = false;
			} 
			else 
			{
				_isDataSourceInitialized = true;
			}
		}

		private void UnwireDataSource()
		{
			if (_dataSource is IComponent)
				((IComponent)_dataSource).Disposed -= new EventHandler(this.DataSource_Disposed);
			ISupportInitializeNotification s = _dataSource as ISupportInitializeNotification;
			if ((s != null) && _isDataSourceInitEventHooked) 
			{
				s.Initialized -= new EventHandler(this.DataSource_Initialized);
				_isDataSourceInitEventHooked = false;
			}
		}

		/// <summary>
		/// Returns the row index whose value equals key, or -1. Without a ValueMember the rows
		/// themselves are compared. Key must not be null, because key.Equals is called on it;
		/// SetSelectedValueInner filters out null and DBNull first.
		/// </summary>
		private int FindValue(object key)
		{
			IList list = _manager.List;
			if (this._valueMember == null) 
			{
				for (int i = 0; i < list.Count; i++) 
				{
					if (key.Equals(list[i])) 
					{
						return i;
					}
				}
			} 
			else 
			{
				IBindingList bindingList = list as IBindingList;
				// A searchable IBindingList uses its own Find, which can be faster than the linear
				// scan below.
				if ((bindingList != null) && bindingList.SupportsSearching) 
				{
					return bindingList.Find(this._valueMember, key);
				} 
				else 
				{
					for (int i = 0; i < list.Count; i++) 
					{
						if (key.Equals(this._valueMember.GetValue(list[i]))) 
						{
							return i;
						}
					}
				}
			}

			return -1;
		}

		private void SetSelectedValueInner(object value)
		{
            if (this.HasDataManager) 
			{
				if ((value == null) || (value is DBNull))
				{
					this.SelectedIndex = -1;
				}
				else 
				{
					int index = FindValue(value);
					if (index < 0) 
					{
						_lastSelectedValue = value;
					}
					else 
					{
						this.SelectedIndex = index;
					}
				}
			}
			else if (_isBindingContextChanging)
			{
				_triedSetValueFromBinding = true;
			}
        }

		/// <summary>
		/// Returns true when the bound rows no longer match the item texts, either in count or in
		/// any text. In that case the items are only marked outdated; UpdateItems rebuilds them the
		/// next time they are needed.
		/// </summary>
		private bool InvalidateItems()
		{
			bool result = false;

			if (HasDataManager)
			{
				IList list = _manager.List;

				result = (list.Count != _items.Count);
				if (!result)
				{
					for (int i = 0; i < list.Count; i++)
					{
						if (GetItemText(list[i]) != _items[i].Text)
						{
							result = true;
							break;
						}
					}
				}

				if (result)
				{
					// save position
					int prevIndex = -1;
					// The previous index is read before the list is marked outdated, while it
					// still reflects the old selection.
					if (UpdateListPosition)
						prevIndex = this.SelectedIndex;

					// mark list as outdated
					XInputComboBox elem = this.XInputComboBox;
					elem.ItemsOutDated = true;
					elem.OptionsRefreshed = false;
					elem.HighlightOption(null, false);
					if (!UpdateListPosition)
					{
						elem.SelectedOption = null;
					}
					else if ((prevIndex >= 0) || !this.HasActiveBinding)
					{
						this.SelectedIndex = _manager.Position;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Rebuilds the options from the bound rows. When a ValueMember is set, the remembered
		/// value is re-selected by value instead of by index, because row order may have changed. A
		/// value that is not found gives -1, which clears the selection.
		/// </summary>
		internal void UpdateItems()
		{
			if (this.XInputElement.ItemsOutDated && HasDataManager)
			{
				_items.Clear();
				IList list = _manager.List;
				for (int i = 0; i < list.Count; i++)
				{
					_items.Add(new InputOption(GetItemText(list[i])) { ToolTipText = GetItemToolTip(list[i]) });
				}

				this.XInputElement.ItemsOutDated = false;
				this.XInputComboBox.RefreshOptions();
				if (_valueMember != null)
				{
					if (_lastSelectedValue is DBNull)
					{
						this.SelectedIndex = -1;
					}
					else
					{
						this.SelectedIndex = this.FindValue(_lastSelectedValue);
					}
				}
			}
		}

		internal void UpdatePreviousValue()
		{
			_previousValue = this.SelectedValue;
		}

		internal void RestorePreviousValue()
		{
			this.SetSelectedValueInner(_previousValue);
		}

		private void DataSource_Initialized(object sender, EventArgs e)
		{
			this.SetDataBinding(this._dataSource, this._displayMemberInfo, true);
		}

		private void DataSource_Disposed(object sender, EventArgs e)
		{
			this.SetDataBinding(null, new BindingMemberInfo(String.Empty), true);
		}

		private void DataManager_ListChanged(object sender, ListChangedEventArgs e)
		{
			this.InvalidateItems();
		}

		private void DataManager_PositionChanged(object sender, EventArgs e)
		{
			// If InvalidateItems reports a change, it has already synced the selection, so only an
			// unchanged list follows the position here.
			if (!this.InvalidateItems() && this.HasDataManager && UpdateListPosition)
			{
				if ((this.SelectedIndex >= 0) || !this.HasActiveBinding)
				{
					this.SelectedIndex = _manager.Position;
				}
			}
		}

		#endregion

		#region ** InputComboBox properties

		/// <summary>
		/// Specifies the style of the InputComboBox.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("InputComboBox.DropDownStyle", "Specifies the style of the InputComboBox.")]
		[DefaultValue(InputComboBoxStyle.DropDown)]
		public InputComboBoxStyle DropDownStyle
		{
			get 
			{ 
				return this.XInputComboBox.Editable ? InputComboBoxStyle.DropDown : InputComboBoxStyle.DropDownList;
			}
			set 
			{
				this.XInputComboBox.SetEditable(value != InputComboBoxStyle.DropDownList);
			}
		}

		/// <summary>
		/// An option that controls how automatic completion works for the InputComboBox.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.AutoCompleteMode", "An option that controls how automatic completion works for the InputComboBox.")]
		[DefaultValue(InputAutoCompleteMode.Append)]
		public InputAutoCompleteMode AutoCompleteMode
		{
			get 
			{ 
				return this.XInputComboBox.AutoCompleteMode; 
			}
			set 
			{
				this.XInputComboBox.AutoCompleteMode = value;
			}
		}

		/// <summary>
		/// Collection of items in this InputComboBox.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.Items", "Collection of items in this InputComboBox.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public InputComboBoxItemCollection Items
		{
			get 
			{ 
				// Reading Items on a bound control first brings the options up to date, so callers
				// never see rows from an outdated list.
				if (this.HasDataManager)
					this.XInputComboBox.EnsureOptionsRefreshed(false);
				return _items; 
			}
		}
	
		/// <summary>
		/// Asks to serialize instance of <see cref="Items" /> collection.
		/// </summary>
		protected bool ShouldSerializeItems()
		{
			// Bound items are rebuilt from the data source, so only hand-entered items are
			// serialized.
			return !this.HasDataManager && _items.Count > 0;
		}

		/// <summary>
		/// Gets or sets the current text displayed in the editor field.
		/// </summary>
		public override string Text
		{
			get 
			{ 
				string result = String.Empty;

				// With both a value member and a display member resolved, the text comes from the
				// bound row and not from the editor, so typed text that does not match any row is
				// not returned.
				if (this.UseDataMapping)
				{
					int selectedIndex = this.SelectedIndex;
					if (selectedIndex >= 0)
					{
						result = GetItemText(_manager.List[selectedIndex]);
					}
				}
				else
				{
					result = XInputComboBox.Text;
				}

				return result; 
			}
			set 
			{
				if (value == null)
					value = String.Empty;
				XInputComboBox.Text = value;
			}
		}

		/// <summary>
		/// Enables the automatic handling of text that extends beyond the width of the component.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.AutoEllipsis", "Enables the automatic handling of text that extends beyond the width of the component.")]
		[DefaultValue(true)]
		public bool AutoEllipsis
		{
			get 
			{ 
				return XInputComboBox.AutoEllipsis; 
			}
			set
			{
				if (AutoEllipsis != value)
				{
					XInputComboBox.AutoEllipsis = value;
					if (this.InputPanel != null)
						this.InputPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// The maximum length of the string in the Text property in this InputComboBox.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.MaxLength", "The maximum length of the string in the Text property in this InputComboBox.")]
		[DefaultValue(250)]
		[Localizable(true)]
		public int MaxLength
		{
			get 
			{
				return this.XInputComboBox.TextBoxControl.MaxLength; 
			}
			set
			{
				this.XInputComboBox.TextBoxControl.MaxLength = value;
			}
		}

		/// <summary>
		/// Specifies how text is aligned in the InputComboBox.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("InputComboBox.TextAlign", "Specifies how text is aligned in the InputComboBox.")]
		[DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
		[Localizable(true)]
		public HorizontalAlignment TextAlign
		{
			get 
			{
				return this.XInputComboBox.TextAlign; 
			}
			set
			{
				this.XInputComboBox.TextAlign = value;
			}
		}

		/// <summary>
		/// Textual cue, or tip, to prompt the user for information.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("InputComboBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CueBanner
		{
			get 
			{
				return this.XInputComboBox.CueBanner;
			}
			set
			{
				this.XInputComboBox.CueBanner = value;
			}
		}

		/// <summary>
		/// The maximum number of entries to display in the drop-down list.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.MaxDropDownItems", "The maximum number of entries to display in the drop-down list.")]
		[DefaultValue(8)]
		public int MaxDropDownItems
		{
			get 
			{ 
				return this.XInputComboBox.MaxDropDownItems; 
			}
			set
			{
				// The allowed range is 1 to 100, and the InputUtil checks are called only when the
				// value is outside it.
				if (value < 1)
					InputUtil.ConstraintGE(value, 1, "MaxDropDownItems");
				if (value > 100)
					InputUtil.ConstraintLE(value, 100, "MaxDropDownItems");
				this.XInputComboBox.MaxDropDownItems = value;
			}
		}

		/// <summary>
		/// Indicates whether the drop-down list can be resized.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("InputComboBox.GripHandleVisible", "Indicates whether the drop-down list can be resized.")]
		[DefaultValue(false)]
		public bool GripHandleVisible
		{
			get 
			{ 
				return this.XInputComboBox.GripHandleVisible; 
			}
			set
			{
				this.XInputComboBox.GripHandleVisible = value;
			}
		}

		/// <summary>
		/// Error message that appears if the typed text doesn't match any row in the lookup table.
		/// </summary>
		[C1Category("Localization")]
		[C1Description("InputComboBox.MismatchValueErrorText", "Error message that appears if the typed text doesn't match any row in the lookup table.")]
		[Localizable(true)]
		public string MismatchValueErrorText 
		{
			get
			{
				return this.XInputComboBox.MismatchValueErrorText;
			}
			set
			{
				if (value == null)
					value = String.Empty;
				this.XInputComboBox.MismatchValueErrorText = value;
			}
		}

		/// <summary>
		/// Asks to serialize instance of <see cref="MismatchValueErrorText" /> property.
		/// </summary>
		protected bool ShouldSerializeMismatchValueErrorText() 
		{
			return (this.MismatchValueErrorText != InputConst.ComboBox_MismatchValueText);
		}

		/// <summary>
		/// Resets the <see cref="MismatchValueErrorText" /> property to its default value.
		/// </summary>
		protected void ResetMismatchValueErrorText() 
		{
			this.MismatchValueErrorText = InputConst.ComboBox_MismatchValueText;
		}
	
		/// <summary>
		/// Indicates whether the contents of the component can be changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get 
			{ 
				return this.XInputElement.ElementReadOnly; 
			}
			set 
			{ 
				if (this.XInputElement.ElementReadOnly != value)
				{
					this.XInputElement.ElementReadOnly = value;
					this.UpdateReadOnly();
				}
			}
		}

		#endregion

		#region ** ComboBox compatibility

		/// <summary>
		/// Gets or sets the index specifying the currently selected item.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get
			{
				// Int32.MaxValue marks that no SelectedIndex set is in progress. While a set is
				// running, the getter returns the requested index, so handlers raised during
				// selection already see the new value.
				if (_getSelectedIndexResult != Int32.MaxValue)
				{
					return _getSelectedIndexResult;
				}
				return XInputComboBox.SelectedIndex;
			}
			set 
			{ 
				// A nested set during selection is ignored, which stops change handlers from
				// recursing. The marker is restored in finally even if the range check throws.
				if (_getSelectedIndexResult == Int32.MaxValue)
				{
					_getSelectedIndexResult = value;
					try
					{
						XInputComboBox.EnsureOptionsRefreshed(false);
						// Only -1 is accepted outside 0..Count-1, and it clears the selection. For
						// example, with 3 items, 3 throws an exception and -1 deselects.
						if ((value < 0) || (value >= _items.Count))
						{
							if (value != -1)
								throw new IndexOutOfRangeException("The value of the SelectedIndex property is out of range.");
							XInputComboBox.SetSelectedOption(null, true);
						}
						else
						{
							InputOption option = _items[value] as InputOption;
							if (option != null)
								XInputComboBox.SetSelectedOption(option.XInputOption, true);
						}
					}
					finally
					{
						_getSelectedIndexResult = Int32.MaxValue;
					}
				}
			}
		}
	
		/// <summary>
		/// Gets or sets item which is currently selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InputOption SelectedOption
		{
			get 
			{ 
				XInputOption option = this.XInputComboBox.SelectedOption;
				if (option != null)
					return (InputOption)option.InputComponent;
				return null; 
			}
			set 
			{ 
				this.XInputComboBox.EnsureOptionsRefreshed(false);
				if (value == null)
				{
					XInputComboBox.SetSelectedOption(null, true);
				}
				else
				{
					if (_items.IndexOf(value) >= 0)
						XInputComboBox.SetSelectedOption(value.XInputOption, true);
				}
			}
		}
	
		/// <summary>
		/// Gets or sets the position of the highlighted item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighlightedIndex
		{
			get 
			{ 
				return XInputComboBox.HighlightedIndex; 
			}
			set 
			{ 
				XInputComboBox.EnsureOptionsRefreshed(false);
				if ((value < 0) || (value >= _items.Count))
				{
					if (value == -1)
						XInputComboBox.HighlightedOption = null;
					else
						throw new IndexOutOfRangeException("The value of the HighlightedIndex property is out of range.");
				}
				else
				{
					InputOption option = _items[value] as InputOption;
					if (option != null)
						XInputComboBox.HighlightedOption = option.XInputOption;
				}
			}
		}
	
		/// <summary>
		/// Gets or sets item which is currently highlighted.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public InputOption HighlightedOption
		{
			get 
			{ 
				XInputOption option = this.XInputComboBox.HighlightedOption;
				if (option != null)
					return (InputOption)option.InputComponent;
				return null; 
			}
			set 
			{ 
				this.XInputComboBox.EnsureOptionsRefreshed(false);
				if (value == null)
				{
					XInputComboBox.HighlightedOption = null;
				}
				else
				{
					if (_items.IndexOf(value) >= 0)
						XInputComboBox.HighlightedOption = value.XInputOption;
				}
			}
		}
	
		/// <summary>
		/// Gets or sets instance of ContextMenuStrip.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextMenuStrip ContextMenuStrip
		{
			get 
			{ 
				return this.XInputComboBox.TextBoxControl.ContextMenuStrip; 
			}
			set 
			{
				this.XInputComboBox.TextBoxControl.ContextMenuStrip = value;
			}
		}

		/// <summary>
		/// Gets instance of embedded TextBox control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TextBox TextBox 
		{
			get
			{
				return this.XInputComboBox.TextBoxControl;
			}
		}

		#endregion

		#region ** Obsoleted properties

		/// <summary>
		/// Gets or sets the value of the field or property specified by the <see cref="ValueMember" /> property to associate with the <see cref="InputComponent" /> instance.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		public override object BoundValue
		{
			get
			{
				return base.BoundValue;
			}
			set
			{
			}
		}

		/// <summary>
		/// Dumb stub for non-serialization.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
			get { return base.DataField; }
			set {}
		}

		#endregion 

		#region ** events

		/// <summary>
		/// Fires when the DataSource property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("InputComboBox.DataSourceChanged", "Fires when the DataSource property changes.")]
		public event EventHandler DataSourceChanged;
	
		/// <summary>
		/// Raises the <see cref="DataSourceChanged" /> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DataSourceChanged" /> event.
		/// </summary>
		internal void RaiseDataSourceChanged()
		{
			_lastSelectedValue = System.DBNull.Value;
			if (!this.IsDisposed)
			{
				this.OnDataSourceChanged(EventArgs.Empty);
			}

		}

		/// <summary>
		/// Fires when the DisplayMember property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("InputComboBox.DisplayMemberChanged", "Fires when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged;
		/// <summary>
		/// Raises the <see cref="DisplayMemberChanged" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if (DisplayMemberChanged != null)
				DisplayMemberChanged(this, e);
		}
		internal void RaiseDisplayMemberChanged()
		{
			if (!this.IsDisposed)
			{
				this.OnDisplayMemberChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the ValueMember property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("InputComboBox.ValueMemberChanged", "Fires when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged;
		/// <summary>
		/// Raises the <see cref="ValueMemberChanged" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if (ValueMemberChanged != null)
				ValueMemberChanged(this, e);
		}
		internal void RaiseValueMemberChanged()
		{
			_lastSelectedValue = System.DBNull.Value;
			if (!this.IsDisposed)
			{
				this.OnValueMemberChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the SelectedValue property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("InputComboBox.SelectedValueChanged", "Fires when the SelectedValue property changes.")]
		public event EventHandler SelectedValueChanged;
		/// <summary>
		/// Raises the <see cref="SelectedValueChanged" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (SelectedValueChanged != null)
				SelectedValueChanged(this, e);
		}
		internal void RaiseSelectedValueChangedDirect()
		{
			if (!this.IsDisposed)
			{
				this.OnSelectedValueChanged(EventArgs.Empty);
			}
		}
		internal void RaiseSelectedValueChanged()
		{
			// A change is reported only when the bound value differs from the last one seen,
			// compared with object.Equals, so repeated selection of the same value stays silent.
			if (this.IsDisposed || !HasDataManager)
				return;

			object newValue = this.SelectedValue;
			if (!object.Equals(_lastSelectedValue, newValue))
			{
				_lastSelectedValue = newValue;
				// A change made through the SelectedValue setter is not written back to the
				// binding, because the value came from the data side.
				if (!_inSetSelectedValue && DataBindingsInner != null)
				{
					Binding b = DataBindings["SelectedValue"];
					if (b != null && b.IsBinding)
					{
						// While WriteValue reads SelectedValue, the getter returns this cached
						// value instead of recomputing it from a selection that may be in an
						// intermediate state.
						_getSelectedValueResult = newValue;
						b.WriteValue();
						_getSelectedValueResult = null;
					}
				}
				this.RaiseSelectedValueChangedDirect();
			}
		}

		/// <summary>
		/// Fires when the FormattingEnabled property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("InputComboBox.FormattingEnabledChanged", "Fires when the FormattingEnabled property changes.")]
		public event EventHandler FormattingEnabledChanged;
		/// <summary>
		/// Raises the <see cref="FormattingEnabledChanged" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormattingEnabledChanged(EventArgs e)
		{
			if (FormattingEnabledChanged != null)
				FormattingEnabledChanged(this, e);
		}
		internal void RaiseFormattingEnabledChanged()
		{
			if (!this.IsDisposed)
			{
				this.OnFormattingEnabledChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Formats a display value in the InputComboBox that is bound to a data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("InputComboBox.Format", "Formats a display value in the InputComboBox that is bound to a data source.")]
		public event System.Windows.Forms.ListControlConvertEventHandler Format;
		/// <summary>
		/// Raises the <see cref="Format" /> event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnFormat(System.Windows.Forms.ListControlConvertEventArgs e)
		{
			if (Format != null)
				Format(this, e);
		}
		internal void RaiseFormat(System.Windows.Forms.ListControlConvertEventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnFormat(e);
			}
		}

		/// <summary>
		/// Fires when the value of the SelectedIndex property changes.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.SelectedIndexChanged", "Fires when the value of the SelectedIndex property changes.")]
		public event EventHandler SelectedIndexChanged;
		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged" /> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
		}
		internal void RaiseSelectedIndexChanged()
		{
			if (!this.IsDisposed)
			{
				this.OnSelectedIndexChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the value of the HighlightedIndex property changes.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputComboBox.HighlightedIndexChanged", "Fires when the value of the HighlightedIndex property changes.")]
		public event EventHandler HighlightedIndexChanged;
		/// <summary>
		/// Raises the <see cref="HighlightedIndexChanged" /> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnHighlightedIndexChanged(EventArgs e)
		{
			if (HighlightedIndexChanged != null)
				HighlightedIndexChanged(this, e);
		}
		internal void RaiseHighlightedIndexChanged()
		{
			if (!this.IsDisposed)
			{
				this.OnHighlightedIndexChanged(EventArgs.Empty);
			}
		}

		#endregion

		#region ** obsoleted events

		/// <summary>
		/// Dumb event stub for the serialization.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event EventHandler BoundValueChanged;
		#endregion

		#region ** Data Manager methods

		/// <summary>
		/// Gets the text that is displayed for the specified item.
		/// </summary>
		/// <param name="item">The item from which to retrieve the text.</param>
		/// <returns>
		/// The text representation of the specified item.
		/// </returns>
		public string GetItemText(object item) 
		{
			object value;
			if (_displayMember != null) 
			{
				value = _displayMember.GetValue(item);
			} 
			else 
			{
				value = item;
			}

			// The Format event can replace the value before it is converted. A null result becomes
			// an empty string, and a non-string value is converted with the current culture; for
			// example, 1.5 becomes "1,5" under a comma-decimal culture.
			if (XInputElement.FormattingEnabled) 
			{
				var e = new ListControlConvertEventArgs(value, typeof(string), item);
				RaiseFormat(e);	
				value = e.Value;
			}

			if (value == null) 
			{
				return String.Empty;
			} 
			else if (value is string) 
			{
				return (string) value;
			} 
			else 
			{
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		#endregion

		#region ** internal

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputComboBox;
		}
	
		/// <summary>
		/// Gets default width of element.
		/// </summary>
		protected override int DefaultElementWidth
		{
			get 
			{
				return 100;
			}
		}

		/// <summary>
		/// Gets default width of item.
		/// </summary>
		protected override int DefaultWidth
		{
			get 
			{
				return 100;
			}
		}

		/// <summary>
		/// Gets default vertical alignment of the content.
		/// </summary>
		protected override InputContentAlignment NotSetVerticalAlign 
		{
			get 
			{
				return InputContentAlignment.Near;
			}
		}

		/// <summary>
		/// Gets contained control.
		/// </summary>
		internal override Control ContainedControl 
		{
			get 
			{
				return this.TextBox;
			}
		}	

		/// <summary>
		/// Gets a value indaicating this instance should notify a data source about own changes.
		/// </summary>
		internal override bool ShouldUpdateDataSource 
		{
			get 
			{
				return false;
			}
		}	
	
		/// <summary>
		/// Updates read-only flag.
		/// </summary>
		internal override void UpdateReadOnly()
		{
			XInputComboBox.ReadOnly = this.IsReadOnly;
		}

		internal void UpdateItemsTooltips()
		{
			// This relies on the items matching the rows one for one, which holds only when the
			// list is not marked outdated.
			if (HasDataManager && !this.XInputElement.ItemsOutDated)
			{
				IList list = _manager.List;
				for (int i = 0; i < _items.Count; i++)
				{
					((InputOption)_items[i]).ToolTipText = GetItemToolTip(list[i]);
				}
			}
		}

		private string GetItemToolTip(object item) 
		{
			object value = null;
			if (_toolTipMember != null) 
			{
				value = _toolTipMember.GetValue(item);
			} 

			if (value == null) 
			{
				return String.Empty;
			} 
			else if (value is string) 
			{
				return (string) value;
			} 
			else 
			{
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			}
		}

		internal XInputComboBox XInputComboBox
		{
			get { return (XInputComboBox)XInputElement; }
		}

		internal void UpdateManagerPosition()
		{
			if (this.UpdateListPosition && this.HasDataManager)
			{
				int index = this.SelectedIndex;
				// The position is written only when it differs, so setting the same position does
				// not trigger PositionChanged, which would re-enter this control.
				if (_manager.Position != index)
				{
					_manager.Position = index;
				}
			}
		}
		#endregion
	}
}
