/*
 * Keeps a GaldaZoPanel's data source and data member, and when they change it either retargets the
 * panel's existing items or rebuilds the panel from the data's properties. The DataSource and
 * DataMember setters route into SetDataBinding. While the owner is initializing, SetDataBinding
 * only stores the pair. At runtime, a panel that already has items is retargeted; otherwise the
 * panel is purged and repopulated, inside a designer transaction when one is available. Populate
 * reads item properties through the owner's BindingContext, CreateComponents adds a header, a
 * navigator, a separator and an editor for each supported property, and then accelerators are
 * assigned and label widths equalized.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Owned by one panel; every component it creates is added to that panel's Items collection.
	/// </summary>
	internal class BindingManager
	{
		/// <summary>
		/// Default sizes given to generated text boxes, the separator line, date pickers, numeric
		/// boxes and images.
		/// </summary>
		const int DEFAULT_WIDTH_TEXT = 200;
		const int DEFAULT_WIDTH_SEPARATOR = 333;
		const int DEFAULT_WIDTH_DATE = 100;
		const int DEFAULT_WIDTH_NUMERIC = 100;
		const int DEFAULT_WIDTH_IMAGE = 90;
		const int DEFAULT_HEIGHT_IMAGE = 90;


		private GaldaZoPanel _owner;
		private object _dataSource;
		/// <summary>
		/// Starts as an empty string, and the DataMember setter also turns null into empty, so the
		/// setters compare strings rather than null.
		/// </summary>
		private string _dataMember = string.Empty;

		internal BindingManager(GaldaZoPanel owner)
		{
			_owner = owner;
		}


		internal object DataSource 
		{ 
			get
			{
				return _dataSource;
			}
			set
			{
				if (_dataSource != value)
				{
					// The member is reset only when moving away from a non-null source outside
					// initialization; otherwise the current member is passed on with the new
					// source.
					if (_dataSource != null && !(_owner.Initializing))
					{
						// clear DataMember because user set DataSource to something different
						// than previous DataSource
						this._dataMember = string.Empty;
					}
					this.SetDataBinding(value, this._dataMember);
				}
			}
		}

		internal string DataMember 
		{ 
			get
			{
				return _dataMember;
			}
			set
			{
				// Null is stored as empty, so clearing the member and setting it to an empty
				// string count as the same change.
				if (value == null) value = string.Empty;
				if (this._dataMember != value)
				{
					// Without a source there is nothing to rebind, so the member is only stored
					// and is used once a source arrives.
					if (this._dataSource != null)
					{
						SetDataBinding(this._dataSource, value);
					}
					else
					{
						this._dataMember = value;
					}
				}
			}
		}

		// sets both datasource and datamember without checking for the owner's initiazing state,
		// used for recursive call from ComponentMadeBound function.
		internal void SetDataBindingDirect(object dataSource, string dataMember)
		{
			// Unlike SetDataBinding, this ignores Initializing and never populates: an unchanged
			// pair does nothing, and an empty panel only gets its fields updated.
			if (this._dataSource != dataSource || this._dataMember != dataMember)
			{
				object prevDataSource = this._dataSource;
				this._dataSource = dataSource;
				this._dataMember = dataMember;

				if (_owner.Items.Count > 0)
				{
					// normal runtime binding with populated owner
					UpdateComponentsDataSource(prevDataSource);
					return;
				}
			}
		}

		// used for construction instance in GaldaZoPanelDesigner
		internal void PopulateWithBoundComponents(object dataSource, string dataMember)
		{
			// Stores the pair unconditionally, then clears every item and rebuilds from the new
			// source; a null source leaves the panel empty.
			this._dataSource = dataSource;
			this._dataMember = dataMember;

			_owner.Items.Clear(true);

			if (this._dataSource != null)
			{
				this.Populate();
			}
		}

		/// <summary>
		/// The pair is stored first in every case; while the owner is initializing, nothing else
		/// happens.
		/// </summary>
		internal void SetDataBinding(object dataSource, string dataMember)
		{
			object prevDataSource = this._dataSource;
			this._dataSource = dataSource;
			this._dataMember = dataMember;
			if (!(_owner.Initializing))
			{
				bool ownerIsPopulated = (_owner.Items.Count > 0);
				bool ownerIsInDesignTime = _owner.InDesignMode;
				// At runtime a populated panel keeps its items and only retargets them, while an
				// empty panel falls through and is populated without a transaction.
				if (ownerIsPopulated && !ownerIsInDesignTime)
				{
					// normal runtime binding
					UpdateComponentsDataSource(prevDataSource);
					return;
				}

				DesignerTransaction trans = null;
				if (ownerIsInDesignTime)
				{
					// business logic in the value of DataSource or DataMember change.
					// Populate makes only sence if new datasource is set or old datasource is reset.
					if (ownerIsPopulated || this._dataSource != null)
					{
						// create designer transaction if design-time
						ISite site = ((Component)_owner).Site;
						// Without a site or a designer host the rebuild still runs, just outside
						// any transaction.
						if (site != null)
						{
							IDesignerHost host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
							if (host != null)
								trans = host.CreateTransaction(string.Format(
									C1.Win.InputPanel.Localization.DesignStrings.Misc.PopulateWithComponents,
									site.Name));
						}
					}
				}

				try
				{
					// Population is skipped when the purge reports deleted items, and also when
					// the new source is null, which leaves a design-time panel cleared.
					bool itemsWereDeleted = false;
					if (ownerIsPopulated)
					{
						// clear all owner's items
						itemsWereDeleted = this._owner.PurgeItemsAtDesignTime(true);
					}
					// add all new components in dataset
					if (!itemsWereDeleted && this._dataSource != null)
					{
						this.Populate();
					}

					if (trans != null)
					{
						trans.Commit();
						// Nulling the reference after Commit keeps the finally block from
						// cancelling a committed transaction; if purging or populating throws,
						// trans is still set and gets cancelled.
						trans = null;
					}
				}
				finally
				{
					if (trans != null)
					{
						trans.Cancel();
					}
				}
			}
		}

		/// <summary>
		/// Retargets items only when the old and new sources are both non-null and differ;
		/// switching to or from null leaves items bound as they were. Each item receives the new
		/// and the previous source.
		/// </summary>
		private void UpdateComponentsDataSource(object prevDataSource)
		{
 			if (prevDataSource != this._dataSource
				&& prevDataSource != null
				&& this._dataSource != null)
			{
				foreach (InputComponent item in _owner.Items)
				{
					item.UpdateDataSource(this._dataSource, prevDataSource);
				}
			}
		}

		private void Populate()
		{
			// The manager comes from the owner's BindingContext for the source and member pair; if
			// it is not a CurrencyManager, nothing is created.
			CurrencyManager cm =
				this._owner.BindingContext[this._dataSource, this._dataMember] as CurrencyManager;
			if (cm != null)
			{
				string listname = null;
				PropertyDescriptorCollection pdc;
				// A typed list such as a DataView supplies both its name and its property
				// descriptors; other lists get descriptors from the currency manager and no name.
				ITypedList typedList = cm.List as ITypedList;
				if (typedList != null)
				{
					listname = typedList.GetListName(null);
					pdc = typedList.GetItemProperties(null);
				}
				else
				{
					pdc = cm.GetItemProperties();
				}
				// With no list name, the header uses the source's type name, e.g. an OrderList
				// instance gives "OrderList".
				if (string.IsNullOrEmpty(listname))
					listname = this._dataSource.GetType().Name;

				// EndUpdate runs even if creation throws, but accelerators and alignment run only
				// after creation succeeds.
				_owner.BeginUpdate();
				try
				{
					CreateComponents(listname, pdc);
				}
				finally 
				{
					_owner.EndUpdate();
				}

				CreateAccelerators();

				AlignComponents();
			}
		}

		/// <summary>
		/// Adds a header, a navigator and a separator, then one component per property by type:
		/// enums get a combo, strings a text box, Booleans a check box, floating and integer types
		/// a numeric box, DateTime a date picker, and byte[] or object an image. Properties of any
		/// other type, such as Byte, Char or Guid, get no component.
		/// </summary>
		private void CreateComponents(string listName, PropertyDescriptorCollection pdc)
		{
			var hdr = new InputGroupHeader();
			hdr.Text = listName;
			_owner.Items.Add(hdr);
			SetName(hdr, "hdr", listName);

			InputDataNavigator navigator = new InputDataNavigator();
			navigator.InitializeNewItem(_owner.Items);
			navigator.Padding = new Padding(0, 5, 0, 0);

			_owner.Items.Add(navigator);
			SetName(navigator, "nav", listName);

			// The navigator is bound to this manager's own source and member, while editors are
			// bound through the owner's properties in AddDataBinding.
			navigator.SetDataBinding(this._dataSource, this._dataMember);

			InputSeparator sep = new InputSeparator();
			sep.Width = DEFAULT_WIDTH_SEPARATOR;
			sep.Height = 11;

			_owner.Items.Add(sep);
			SetName(sep, "sep", "Line");

			foreach(PropertyDescriptor pd in pdc)
			{
				string colName = pd.Name;
				string colCaption = CreateCaption(colName);
				Type colType = pd.PropertyType; 
				// Nullable<T> is unwrapped, so an int? property gets the same numeric box as int.
				if (colType.IsGenericType && colType.GetGenericTypeDefinition() == 
					typeof(Nullable<>))
				{
					colType = Nullable.GetUnderlyingType(colType);
				}

				// This check must come before the TypeCode switch, because an enum reports its
				// underlying integer type code and would otherwise get a numeric box.
				if (colType.IsEnum)
				{
					InputLabel lbl = new InputLabel();
					lbl.Text = string.Format("{0}:", colCaption);

					_owner.Items.Add(lbl);

					InputComboBox cmb = new InputComboBox();
					// Options carry each value's ToString name, and the combo is bound on Text
					// rather than BoundValue.
					cmb.DropDownStyle = InputComboBoxStyle.DropDownList;

					_owner.Items.Add(cmb);
					foreach(object val in Enum.GetValues(colType))
					{
						InputOption opt = new InputOption();
						opt.Text = val.ToString();
						cmb.Items.Add(opt);
					}
					if (pd.IsReadOnly)
					{
						cmb.ReadOnly = true;
					}
					AddDataBinding(cmb, "Text", colName);

					SetName(lbl, "lbl", colName);
					SetName(cmb, "cmb", colName);
					continue;
				}
				switch (Type.GetTypeCode(colType))
				{
					case TypeCode.String:
						{
							InputLabel lbl = new InputLabel();
							lbl.Text = string.Format("{0}:", colCaption);

							_owner.Items.Add(lbl);

							InputTextBox txt = new InputTextBox();
							txt.Width = DEFAULT_WIDTH_TEXT;
							if (pd.IsReadOnly)
							{
								txt.ReadOnly = true;
							}

							_owner.Items.Add(txt);
							AddDataBinding(txt, "BoundValue", colName);

							SetName(lbl, "lbl", colName);
							SetName(txt, "txt", colName);
						}
						break;
					case TypeCode.Boolean:
						{
							InputCheckBox chk = new InputCheckBox();
							// A read-only Boolean disables the check box instead of setting
							// ReadOnly; the date picker below does the same.
							if (pd.IsReadOnly)
							{
								chk.Enabled = false;
							}
							chk.Text = colCaption;

							_owner.Items.Add(chk);
							AddDataBinding(chk, "BoundValue", colName);

							SetName(chk, "chk", colName);
						}
						break;
					case TypeCode.Single:
					case TypeCode.Double:
					case TypeCode.Decimal:
						{
							InputLabel lbl = new InputLabel();
							lbl.Text = string.Format("{0}:", colCaption);

							_owner.Items.Add(lbl);

							InputNumericBox num = new InputNumericBox();
							// Only decimal gets the two-decimal N2 format; float and double keep
							// the box's default format.
							if (Type.GetTypeCode(colType) == TypeCode.Decimal)
							{
								num.Format = "N2";
							}
							num.Width = DEFAULT_WIDTH_NUMERIC;
							if (pd.IsReadOnly)
							{
								num.ReadOnly = true;
							}

							_owner.Items.Add(num);
							AddDataBinding(num, "BoundValue", colName);

							SetName(lbl, "lbl", colName);
							SetName(num, "num", colName);
						}
						break;
					case TypeCode.Int16:
					case TypeCode.UInt16:
					case TypeCode.Int32:
					case TypeCode.UInt32:
					case TypeCode.Int64:
					case TypeCode.UInt64:
						{
							InputLabel lbl = new InputLabel();
							lbl.Text = string.Format("{0}:", colCaption);

							_owner.Items.Add(lbl);

							InputNumericBox num = new InputNumericBox();
							// Integers show no decimals, and the range is clamped to the property
							// type, e.g. Int16 allows -32768 to 32767.
							num.Format = "0";
							num.Width = DEFAULT_WIDTH_NUMERIC;
							if (pd.IsReadOnly)
							{
								num.ReadOnly = true;
							}

							switch (Type.GetTypeCode(colType))
							{
								case TypeCode.Int16:
									num.Minimum = Convert.ToDecimal(Int16.MinValue);
									num.Maximum = Convert.ToDecimal(Int16.MaxValue);
									break;
								case TypeCode.Int32:
									num.Minimum = Convert.ToDecimal(Int32.MinValue);
									num.Maximum = Convert.ToDecimal(Int32.MaxValue);
									break;
								case TypeCode.Int64:
									num.Minimum = Convert.ToDecimal(Int64.MinValue);
									num.Maximum = Convert.ToDecimal(Int64.MaxValue);
									break;
								case TypeCode.UInt16:
									num.Minimum = Convert.ToDecimal(UInt16.MinValue);
									num.Maximum = Convert.ToDecimal(UInt16.MaxValue);
									break;
								case TypeCode.UInt32:
									num.Minimum = Convert.ToDecimal(UInt32.MinValue);
									num.Maximum = Convert.ToDecimal(UInt32.MaxValue);
									break;
								case TypeCode.UInt64:
									num.Minimum = Convert.ToDecimal(UInt64.MinValue);
									num.Maximum = Convert.ToDecimal(UInt64.MaxValue);
									break;
							}

							_owner.Items.Add(num);
							AddDataBinding(num, "BoundValue", colName);

							SetName(lbl, "lbl", colName);
							SetName(num, "num", colName);
						}
						break;
					case TypeCode.DateTime:
						{
							InputLabel lbl = new InputLabel();
							lbl.Text = string.Format("{0}:", colCaption);

							_owner.Items.Add(lbl);

							InputDatePicker dtp = new InputDatePicker();
							dtp.Width = DEFAULT_WIDTH_DATE;
							if (pd.IsReadOnly)
							{
								dtp.Enabled = false;
							}

							_owner.Items.Add(dtp);
							AddDataBinding(dtp, "BoundValue", colName);

							SetName(lbl, "lbl", colName);
							SetName(dtp, "dtp", colName);
						}
						break;
					case TypeCode.Object:
						// Object-typed properties other than byte[] and object produce no
						// component.
						if (colType == typeof(byte[]) || colType == typeof(object)) // byte[] or general object
						{
							InputLabel lbl = new InputLabel();
							lbl.Text = string.Format("{0}:", colCaption);

							_owner.Items.Add(lbl);

							InputImage img = new InputImage();
							img.Width = DEFAULT_WIDTH_IMAGE;
							img.Height = DEFAULT_HEIGHT_IMAGE;

							_owner.Items.Add(img);
							AddDataBinding(img, "BoundValue", colName);
							SetName(lbl, "lbl", colName);
							SetName(img, "img", colName);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Binds through the owner's DataSource and DataMember and puts the member in front of the
		/// path: member "Orders" and property "Total" give "Orders.Total". The final true turns on
		/// formatting for the binding.
		/// </summary>
		private void AddDataBinding(InputComponent inputComponent, 
			string propertyName, string path)
		{
			string dataMember = _owner.DataMember;
			if (!string.IsNullOrEmpty(dataMember))
			{
				path = dataMember + "." + path;
			}
			inputComponent.DataBindings.Add(
				new Binding(propertyName, _owner.DataSource, path, true));
		}

		/// <summary>
		/// Inserts a space wherever a lower-case letter is followed by an upper-case one, and turns
		/// underscores into spaces: "FirstName" becomes "First Name", "unit_price" becomes "unit
		/// price", and "OrderID" becomes "Order ID". The loop bound is reread on each pass, so
		/// inserted spaces extend the scan.
		/// </summary>
		private static string CreateCaption(string name)
		{
			for (int i = 0; i < name.Length - 1; i++)
			{
				if (char.IsLower(name[i]) && char.IsUpper(name[i+1]))
				{
					name = string.Format("{0} {1}", name.Substring(0, i + 1),
						name.Substring(i + 1));
				}
				else if (name[i] == '_')
				{
					name = string.Format("{0} {1}", name.Substring(0, i),
						name.Substring(i + 1));
				}
			}
			return name;
		}

		/// <summary>
		/// Names only sited components; unsited ones keep their names. Spaces become underscores,
		/// then a numeric suffix starting at 1 is added until the container has no component of
		/// that name: if "txtCity" is taken this gives "txtCity1", then "txtCity2".
		/// </summary>
		private void SetName(InputComponent ctl, string prefix, string baseName)
		{
			ISite ctlSite = ctl.Site;
			if (ctlSite != null)
			{
				baseName = baseName.Replace(' ', '_');
				string name = prefix + baseName;
				if (ctlSite.Container.Components[name] == null)
				{
					ctlSite.Name = name;
					return;
				}
				int suffix = 1;
				while (true)
				{
					name = string.Format("{0}{1}{2}", prefix, baseName, suffix);
					if (ctlSite.Container.Components[name] == null)
					{
						ctlSite.Name = name;
						return;
					}
					suffix++;
				}
			}
		}

		/// <summary>
		/// Starts from the accelerators already on the form, and each character chosen is added to
		/// the table, so later items in the scan get the table with the earlier choices in it.
		/// </summary>
		private void CreateAccelerators()
		{
			// Collect the existing accelerators.
			InputUtil.AcceleratorTable accelTable =
				InputUtil.GetFormAccelerators(_owner, false);

			// Scan the items and (re)create the accelerators.
			foreach (InputComponent item in _owner.Items)
			{
				// Only the accelerator supporting objects can have accelerators.
				if (!(item is ISupportAccelerator))
					continue;	// Nope!

				// Add accelerator to the text (in case it doesn't have yet).
				bool handleAmpersandInSpan = (item is InputHtmlLabel);
# pragma warning disable 618
				item.Text = InputUtil.AddAccelerator(item.Text,
# pragma warning restore 618
					handleAmpersandInSpan, accelTable);

				// Save the accelerator and item in the hash table.
				char accelerator = InputUtil.GetAccelerator(item.Text);
				// Items whose text ends up without an accelerator are not recorded.
				if (accelerator != '\0')
					accelTable[accelerator] = item;
			}
		}

		/// <summary>
		/// Lays out each label to measure it, then sets every label to the widest width plus 5,
		/// e.g. measured widths 60 and 85 give all labels width 90. A value of -1 means no label
		/// exists, and then nothing is resized.
		/// </summary>
		private void AlignComponents()
		{
			int maxLabelWidth = -1;
			// calculate maximum label size
			foreach (var item in _owner.Items)
			{
				var lbl = item as InputLabel;
				if (lbl != null)
				{
					lbl.XInputElement.Layout();
					maxLabelWidth = Math.Max(maxLabelWidth, 
						lbl.XInputElement.Width + 5);
				}
			}
			if (maxLabelWidth > -1)
			{
				// set size of all labels to maximal
				foreach (var item in _owner.Items)
				{
					var lbl = item as InputLabel;
					if (lbl != null)
					{
						lbl.Width = maxLabelWidth;
						lbl.XInputElement.SetDirty(true, false);
					}
				}
			}
		}
	}
}
