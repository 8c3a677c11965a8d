using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Tile.Localization;

namespace C1.Win.Tile
{
	/// <summary>
	/// Replaces a mapped data value by the value found for it in a lookup list: the item whose
	/// KeyField equals the data value gives its ValueField.
	/// </summary>
	public class MappingLookup
	{
		private readonly PropertyMapping _mapping;
		private object _dataSource;
		private string _dataMember = string.Empty;
		private string _keyField = string.Empty;
		private string _valueField = string.Empty;
		private IList _list;
		private PropertyDescriptor _keyDescriptor, _valueDescriptor;

		internal MappingLookup(PropertyMapping mapping)
		{
			_mapping = mapping;
		}

		/// <summary>Gets or sets the lookup list (IList or IListSource).</summary>
		[DefaultValue(null), AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				if (value != null && !(value is IList) && !(value is IListSource))
					throw new ArgumentException(Strings.InsufficientDataSource);
				_dataSource = value;
				UpdateCurrencyManager(true);
			}
		}

		/// <summary>Gets or sets the list inside the data source.</summary>
		[DefaultValue("")]
		public string DataMember
		{
			get { return _dataMember; }
			set { _dataMember = value ?? string.Empty; UpdateCurrencyManager(true); }
		}

		/// <summary>Gets or sets the lookup field compared with the mapped data value.</summary>
		[DefaultValue("")]
		public string KeyField
		{
			get { return _keyField; }
			set { _keyField = value ?? string.Empty; UpdateCurrencyManager(true); }
		}

		/// <summary>Gets or sets the lookup field whose value replaces the data value.</summary>
		[DefaultValue("")]
		public string ValueField
		{
			get { return _valueField; }
			set { _valueField = value ?? string.Empty; UpdateCurrencyManager(true); }
		}

		internal bool Active
		{
			get { return _list != null && _keyDescriptor != null; }
		}

		internal void CopyFrom(MappingLookup other)
		{
			_dataSource = other._dataSource;
			_dataMember = other._dataMember;
			_keyField = other._keyField;
			_valueField = other._valueField;
			UpdateCurrencyManager(true);
		}

		/// <summary>
		/// Rebinds to the lookup list and its fields; with invalidate the mapped tiles are redrawn.
		/// </summary>
		internal void UpdateCurrencyManager(bool invalidate)
		{
			_list = null;
			_keyDescriptor = _valueDescriptor = null;
			if (_dataSource != null)
			{
				_list = ListBindingHelper.GetList(_dataSource, _dataMember) as IList;
				PropertyDescriptorCollection pdc = ListBindingHelper.GetListItemProperties(_dataSource, _dataMember, null);
				if (pdc != null)
				{
					_keyDescriptor = _keyField.Length > 0 ? pdc.Find(_keyField, false) : null;
					_valueDescriptor = _valueField.Length > 0 ? pdc.Find(_valueField, false) : null;
				}
			}
			if (invalidate)
				_mapping.InvalidateTiles();
		}

		internal object FindMappedValue(object value)
		{
			foreach (object item in _list)
			{
				if (Equals(_keyDescriptor.GetValue(item), value))
					return _valueDescriptor != null ? _valueDescriptor.GetValue(item) : item;
			}
			return null;
		}
	}
}
