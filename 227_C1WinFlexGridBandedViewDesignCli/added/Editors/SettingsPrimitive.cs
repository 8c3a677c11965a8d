namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using C1.Win.FlexGrid.BandedView.Design.Client.Proxies;
	using Design = C1.Win.Design.Protocol.Endpoints.FlexGrid;

	/// <summary>
	/// The band editor's settings panel (no part holds it; written from the band editor form's calls): the grid's
	/// fields with a check for those a band stands for, and the selected band's properties.
	/// Checking or unchecking a field raises FieldsChanged; a property edit raises PropertyChanged.
	/// </summary>
	internal class SettingsPrimitive : UserControl, ISettingsPrimitive
	{
		private readonly GroupBox _fieldsBox;
		private readonly ListView _fields;
		private readonly GroupBox _settingsBox;
		private readonly PropertyGrid _properties;
		private BandAspect _band;
		private IServiceProvider _provider;

		public event ItemCheckedEventHandler FieldsChanged;
		public event PropertyValueChangedEventHandler PropertyChanged;

		public SettingsPrimitive()
		{
			_fields = new ListView
			{
				CheckBoxes = true,
				Dock = DockStyle.Fill,
				FullRowSelect = true,
				HeaderStyle = ColumnHeaderStyle.None,
				View = System.Windows.Forms.View.Details,
			};
			_fields.Columns.Add("Name", 150);
			_fields.Columns.Add("Caption", 150);
			_fieldsBox = new GroupBox { Text = "Fields", Dock = DockStyle.Top, Height = 250 };
			_fieldsBox.Controls.Add(_fields);

			_properties = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
			_properties.PropertyValueChanged += OnPropertyValueChanged;
			_settingsBox = new GroupBox { Text = "Band Settings", Dock = DockStyle.Fill };
			_settingsBox.Controls.Add(_properties);

			Controls.Add(_settingsBox);
			Controls.Add(_fieldsBox);
		}

		/// <summary>The grid's columns the field list shows; leaf bands come checked.</summary>
		public Design.GridColumn[] GridColumns { get; set; }

		/// <summary>The band whose properties show; null shows none.</summary>
		public BandAspect Band
		{
			get { return _band; }
			set
			{
				_band = value;
				_properties.SelectedObject = value?.Proxy;
			}
		}

		/// <summary>The field list's items.</summary>
		public IList Fields => _fields.Items;

		/// <summary>Fills the field list from <see cref="GridColumns"/>; field checks are reported from then on.</summary>
		public void Init(IServiceProvider provider)
		{
			_provider = provider;
			_fields.ItemChecked -= OnItemChecked;
			_fields.BeginUpdate();
			_fields.Items.Clear();
			foreach (var column in GridColumns ?? new Design.GridColumn[0])
			{
				var item = new ListViewItem(new[] { column.Name ?? string.Empty, column.Caption ?? string.Empty }) { Checked = column.IsBand };
				_fields.Items.Add(item);
			}
			_fields.EndUpdate();
			_fields.ItemChecked += OnItemChecked;
		}

		public void LocalizeBands(Design.BandLocalizationStrings strings)
		{
			_fieldsBox.Text = strings.Fields;
			_settingsBox.Text = strings.BandSettings;
		}

		private void OnItemChecked(object sender, ItemCheckedEventArgs e) => FieldsChanged?.Invoke(this, e);

		private void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e) => PropertyChanged?.Invoke(this, e);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_fields.ItemChecked -= OnItemChecked;
				_properties.PropertyValueChanged -= OnPropertyValueChanged;
			}
			base.Dispose(disposing);
		}
	}
}
