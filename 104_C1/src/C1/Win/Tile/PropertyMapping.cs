/*
 * Pairs a data field with a tile property and turns each data item into a value for that property.
 * Attaching to a control, or a binding-context change, resolves a property descriptor by DataField
 * name from the control's ItemProperties. GetEventArgs reads an item through that descriptor,
 * passes non-null results through the lookup, maps DBNull to null, and stores the result in one
 * reused event-args object. UpdateProperty switches on TileProperty, converts the value with a
 * tolerant helper and hands it to the tile's SetInit setter. Changing DataField or TileProperty
 * asks the owning control to invalidate its bound tiles.
 */
using System;
using System.Text;
using C1.Win.Tile.Localization;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.Tile.Design;

namespace C1.Win.Tile
{
	/// <summary>
	/// Defines how a data item is assigned to a tile property.
	/// </summary>
	public class PropertyMapping : ICloneable
	{
		#region Constructor.

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyMapping"/> class.
		/// </summary>
		public PropertyMapping()
		{
			// Both objects are created once per mapping and never replaced. The same event-args
			// instance is handed out by every GetEventArgs call.
			_lookup = new MappingLookup(this);
			_eventArgs = new FormatValueEventArgs(this);
		}

		#endregion

		#region Cloning and misc.

		/// <summary>
		/// When overridden in a derived class, returns a copied PropertyMapping object.
		/// </summary>
		/// <returns>A copied PropertyMapping object.</returns>
		protected virtual PropertyMapping CloneMapping()
		{
			// Only the field name, target property, comment and lookup settings are copied. The
			// clone has no control and no descriptor until SetTileControl is called on it, so it
			// yields raw items until attached.
			PropertyMapping mapping = new PropertyMapping();

			mapping._dataField = _dataField;
			mapping._tileProperty = _tileProperty;
			mapping._comment = _comment;

			mapping._lookup.CopyFrom(_lookup);

			return mapping;
		}

		/// <summary>
		/// Creates a copy of this mapping.
		/// </summary>
		/// <returns>A copied PropertyMapping object.</returns>
		public object Clone()
		{
			return this.CloneMapping();
		}

		#endregion

		#region Public properties.

		/// <summary>
		/// Gets the <see cref="C1TileControl"/> for the mapping.
		/// </summary>
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1TileControl TileControl
		{
			get{return _tc;}
		}

		/// <summary>
		/// Gets or sets a comment for this mapping.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("PropertyMapping.Comment", "Comment for the PropertyMapping object."),
		DefaultValue("")
		]
		public string Comment
		{
			get{return _comment;}
			set
			{
				// Null is stored as an empty string, so Comment never returns null.
				if (value == null)
				{
					value = string.Empty;
				}

				_comment = value;
			}
		}

		/// <summary>
		/// Gets the data source of the mapping.
		/// </summary>
		[
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		AttributeProvider(typeof(IListSource))
		]
		public object DataSource
		{
			get
			{
				if (_tc == null)
				{
					return null;
				}

				return _tc.ListSource;
			}
		}

		/// <summary>
		/// Gets or sets the source data field of the mapping.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("PropertyMapping.DataField", "The field of the data source which is mapped to the tile property."),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor)),
		MergableProperty(false)
		]
		public string DataField
		{
			get{return _dataField;}
			set
			{
				// Normalizing null keeps _dataField non-null for the Length check in
				// UpdateDescriptor. The equality test skips the descriptor lookup and tile
				// invalidation when the name is unchanged.
				if (value == null)
				{
					value = string.Empty;
				}

				if (_dataField != value)
				{
					_dataField = value;

					this.UpdateDescriptor();
					this.InvalidateTiles();
				}
			}
		}

		/// <summary>
		/// Gets the data field lookup object.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("PropertyMapping.Lookup", "Encapsulates the lookup properties."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GenericExpandableConverter))
		]
		public MappingLookup Lookup
		{
			get{return _lookup;}
		}

		/// <summary>
		/// Gets a value indicating whether this object should be serialized.
		/// </summary>
		/// <returns>true if the object is not in its default state; otherwise, false.</returns>
		protected bool ShouldSerializeLookup()
		{
			return Util.ShouldSerializeObject(_lookup);
		}

		/// <summary>
		/// Gets or sets the tile property.
		/// </summary>
		[
		C1Category("Mapping"),
		C1Description("PropertyMapping.TileProperty", "Specifies the property of the Tile object that is a destination for mapping."),
		DefaultValue(TileProperty.None)
		]
		public TileProperty TileProperty
		{
			get{return _tileProperty;}
			set
			{
				// Setting the same value does nothing, so bound tiles are invalidated only on a
				// real change.
				if (_tileProperty != value)
				{
					_tileProperty = value;
					this.InvalidateTiles();
				}
			}
		}

		#endregion

		#region Internal.

		#region Properties.

		/// <summary>
		/// Passing null also clears the descriptor, because UpdateDescriptor needs a control. From
		/// then on GetValue passes each item through unchanged.
		/// </summary>
		internal void SetTileControl(C1TileControl tc)
		{
			_tc = tc;
			
			// Update after moving to another control or when tc gets zero.
			_lookup.UpdateCurrencyManager(false);
			this.UpdateDescriptor();
		}

		// Get the value from the specified item.
		private object GetValue(object dataObj)
		{
			// Without a descriptor (no control, empty DataField, or no matching field), the whole
			// data item becomes the value. DBNull is tested after the lookup, so a DBNull returned
			// by the lookup also ends up as null.
			if (_dataDescriptor != null)
			{
				dataObj = _dataDescriptor.GetValue(dataObj);
			}

			if (_lookup.Active && dataObj != null)
			{
				dataObj = _lookup.FindMappedValue(dataObj);
			}

			if (dataObj is DBNull)
			{
				dataObj = null;
			}

			return dataObj;
		}

		// Get the event args for the FormatProperty event.
		internal FormatValueEventArgs GetEventArgs(object dataObj)
		{
			// Item keeps the raw data object and Value the converted one. Each call overwrites
			// both fields on the shared instance, so a caller must read them before the next call.
			_eventArgs.Item = dataObj;
			_eventArgs.Value = this.GetValue(dataObj);
			return _eventArgs;
		}

		private void UpdateDescriptor()
		{
			_dataDescriptor = null;

			// Find is called with ignoreCase false, so names must match exactly. For example,
			// DataField "Name" does not find a field named "name", and the descriptor stays null.
			if (_tc != null && _dataField.Length > 0)
			{
				PropertyDescriptorCollection descriptors = _tc.ItemProperties;

				if (descriptors != null)
				{
					_dataDescriptor = descriptors.Find(_dataField, false);
				}
			}
		}

		#endregion

		#region Methods.

		// When binding context changes.
		internal void OnBindingContextChanged()
		{
			// Update after moving to another control or when tc gets zero.
			_lookup.UpdateCurrencyManager(false);
			this.UpdateDescriptor();
		}

		// Invalidate the bound tiles.
		internal void InvalidateTiles()
		{
			// A detached mapping has no control to refresh, so the call is a no-op.
			if (_tc != null)
			{
				_tc.InvalidateBoundTiles();
			}
		}

		// Update the specified tile property.
		internal void UpdateProperty(Tile tile, object value)
		{
			// None leaves the tile untouched, and Tag receives the raw value. Every other case
			// goes through a converter that swallows failures and falls back to a default: 0,
			// false, an empty string, Color.Empty, a null image, Power or Default.
			switch (_tileProperty)
			{
				case TileProperty.None:
					break;
				case TileProperty.Group:
					// The tile is appended through AddDirect, which skips the null, ownership and
					// checked-tile handling of the normal insert path.
					Group group = this.GetGroup(value);
					group.Tiles.AddDirect(tile);
					break;
				case TileProperty.Template:
					tile.SetInitTemplate(this.GetTemplate(value));
					break;
				case TileProperty.Tag:
					tile.Tag = value;
					break;
				case TileProperty.LeftCell:
					tile.SetInitLeftCell(this.GetInteger(value));
					break;
				case TileProperty.TopCell:
					tile.SetInitTopCell(this.GetInteger(value));
					break;
				case TileProperty.HorizontalSize:
					tile.SetInitHorizontalSize(this.GetInteger(value));
					break;
				case TileProperty.VerticalSize:
					tile.SetInitVerticalSize(this.GetInteger(value));
					break;
				case TileProperty.Text:
					tile.SetInitText(this.GetString(value));
					break;
				case TileProperty.ToolTipText:
					tile.SetInitToolTipText(this.GetString(value));
					break;
				case TileProperty.ShowSlides:
					tile.SetInitShowSlides(this.GetBoolean(value));
					break;
				case TileProperty.Visible:
					tile.SetInitVisible(this.GetBoolean(value));
					break;
				case TileProperty.BackColor:
					tile.SetInitBackColor(this.GetColor(value));
					break;
				case TileProperty.ForeColor:
					tile.SetInitForeColor(this.GetColor(value));
					break;
				case TileProperty.Image:
					tile.SetInitImage(this.GetImage(value));
					break;
				case TileProperty.ImageKey:
					tile.SetInitImageKey(this.GetString(value));
					break;
				case TileProperty.ImageIndex:
					tile.SetInitImageIndex(this.GetInteger(value));
					break;
				case TileProperty.Symbol:
					tile.SetInitSymbol(this.GetSymbol(value));
					break;
				case TileProperty.IntValue:
					tile.SetInitIntValue(this.GetInteger(value));
					break;
				case TileProperty.BackColor1:
					tile.SetInitBackColor1(this.GetColor(value));
					break;
				case TileProperty.BackColor2:
					tile.SetInitBackColor2(this.GetColor(value));
					break;
				case TileProperty.BackColor3:
					tile.SetInitBackColor3(this.GetColor(value));
					break;
				case TileProperty.BackColor4:
					tile.SetInitBackColor4(this.GetColor(value));
					break;
				case TileProperty.BackColor5:
					tile.SetInitBackColor5(this.GetColor(value));
					break;
				case TileProperty.ForeColor1:
					tile.SetInitForeColor1(this.GetColor(value));
					break;
				case TileProperty.ForeColor2:
					tile.SetInitForeColor2(this.GetColor(value));
					break;
				case TileProperty.ForeColor3:
					tile.SetInitForeColor3(this.GetColor(value));
					break;
				case TileProperty.ForeColor4:
					tile.SetInitForeColor4(this.GetColor(value));
					break;
				case TileProperty.ForeColor5:
					tile.SetInitForeColor5(this.GetColor(value));
					break;
				case TileProperty.Image1:
					tile.SetInitImage1(this.GetImage(value));
					break;
				case TileProperty.Image2:
					tile.SetInitImage2(this.GetImage(value));
					break;
				case TileProperty.Image3:
					tile.SetInitImage3(this.GetImage(value));
					break;
				case TileProperty.Image4:
					tile.SetInitImage4(this.GetImage(value));
					break;
				case TileProperty.Image5:
					tile.SetInitImage5(this.GetImage(value));
					break;
				case TileProperty.IntValue1:
					tile.SetInitIntValue1(this.GetInteger(value));
					break;
				case TileProperty.IntValue2:
					tile.SetInitIntValue2(this.GetInteger(value));
					break;
				case TileProperty.IntValue3:
					tile.SetInitIntValue3(this.GetInteger(value));
					break;
				case TileProperty.IntValue4:
					tile.SetInitIntValue4(this.GetInteger(value));
					break;
				case TileProperty.IntValue5:
					tile.SetInitIntValue5(this.GetInteger(value));
					break;
				case TileProperty.Text1:
					tile.SetInitText1(this.GetString(value));
					break;
				case TileProperty.Text2:
					tile.SetInitText2(this.GetString(value));
					break;
				case TileProperty.Text3:
					tile.SetInitText3(this.GetString(value));
					break;
				case TileProperty.Text4:
					tile.SetInitText4(this.GetString(value));
					break;
				case TileProperty.Text5:
					tile.SetInitText5(this.GetString(value));
					break;
				case TileProperty.Text6:
					tile.SetInitText6(this.GetString(value));
					break;
				case TileProperty.Text7:
					tile.SetInitText7(this.GetString(value));
					break;
				case TileProperty.Text8:
					tile.SetInitText8(this.GetString(value));
					break;
				case TileProperty.Text9:
					tile.SetInitText9(this.GetString(value));
					break;
				case TileProperty.AccessibleDefaultActionDescription:
					tile.SetInitAccessibleDefaultActionDescription(this.GetString(value));
					break;
				case TileProperty.AccessibleDescription:
					tile.SetInitAccessibleDescription(this.GetString(value));
					break;
				case TileProperty.AccessibleName:
					tile.SetInitAccessibleName(this.GetString(value));
					break;
				case TileProperty.AccessibleRole:
					tile.SetInitAccessibleRole(this.GetAccessibleRole(value));
					break;
			}
		}

		private Group GetGroup(object value)
		{
			// If a group is specified, use it.
			Group group = value as Group;

			if (group != null)
			{
				// A group already owned by this control is used as is. A group from another
				// control is re-resolved by its Text. Any other value is resolved by its ToString
				// text, with null becoming an empty string.
				if (group.TileControl == _tc)
				{
					return group;
				}

				value = group.Text;
			}

			return _tc.GetGroup((value != null) ? value.ToString() : string.Empty);
		}

		private Template GetTemplate(object value)
		{
			Template template = value as Template;

			if (template != null)
			{
				// A template from another control is re-resolved by its Name. Strings are looked
				// up by name only, so "1" searches for a template named "1", not index 1. Other
				// convertibles are treated as zero-based indexes: with 3 templates, 2 gives
				// Templates[2], while 5 or a failed conversion gives null.
				if (template.TileControl == _tc)
				{
					return template;
				}

				value = template.Name;
				template = null;
			}

			string name = value as string;

			if (name != null)
			{
				template = _tc.Templates[name];
			}
			else if (value is IConvertible)
			{
				// In case its zero based integer.
				try
				{
					int index = ((IConvertible)value).ToInt32(null);

					if (index >= 0 && index < _tc.Templates.Count)
					{
						template = _tc.Templates[index];
					}
				}
				catch
				{
				}
			}
		
			return template;
		}

		private bool GetBoolean(object value)
		{
			// Convertible values go through ToBoolean, so 1 becomes true, 0 becomes false and
			// "True" becomes true. Text such as "yes" throws, is caught, and yields false.
			if (value is bool)
			{
				return (bool)value;
			}

			bool r = false;

			if (value is IConvertible)
			{
				try
				{
					// In case its zero or one.
					r = ((IConvertible)value).ToBoolean(null);
				}
				catch
				{
				}
			}

			return r;
		}

		private int GetInteger(object value)
		{
			// Other convertibles go through ToInt32, so "12" becomes 12 and the double 3.7 rounds
			// to 4. Unparsable text such as "abc" throws, is caught, and yields 0.
			if (value is int)
			{
				return (int)value;
			}

			int r = 0;

			if (value is IConvertible)
			{
				try
				{
					r = ((IConvertible)value).ToInt32(null);
				}
				catch
				{
				}
			}

			return r;
		}

		private string GetString(object value)
		{
			// Null, including DBNull already mapped to null in GetValue, becomes an empty string
			// rather than null.
			if (value == null)
			{
				return string.Empty;
			}

			return value.ToString();
		}

		private Color GetColor(object value)
		{
			if (value is Color)
			{
				return (Color)value;
			}

			Color color = Color.Empty;

			try
			{
				// Every string, even a numeric one, goes to Util.ParseColor. Other convertibles
				// are read as a 32-bit ARGB value, so -16777216 (0xFF000000) gives opaque black.
				// Any failure leaves Color.Empty.
				if (value is string)
				{
					// In case its standard name/hex/RGB format.
					color = Util.ParseColor((string)value);
				}
				else if (value is IConvertible)
				{
					// In case its ARGB int.
					color = Color.FromArgb(((IConvertible)value).ToInt32(null));
				}
			}
			catch
			{
			}

			return color;
		}

		private Image GetImage(object value)
		{
			// Null comes back as null through the cast. Other values go through ImageConverter,
			// which turns byte arrays into images; types it cannot convert throw, and the catch
			// returns null.
			if (value == null || value is Image)
			{
				return (Image)value;
			}

			Image img = null;

			try
			{
				ImageConverter converter = new ImageConverter();
				img = converter.ConvertFrom(value) as Image;
			}
			catch
			{
			}

			return img;
		}

		private TileSymbol GetSymbol(object value)
		{
			if (value is TileSymbol)
			{
				return (TileSymbol)value;
			}

			// Power is the fallback for failed conversions. Strings are parsed by symbol name,
			// ignoring case. Integers are accepted only from 0 to 311, so 311 maps to a symbol
			// while 312 or -1 keeps Power.
			TileSymbol symbol = TileSymbol.Power;

			try
			{
				if (value is string)
				{
					// In case its symbol name.
					symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), (string)value, true);
				}
				else if (value is IConvertible)
				{
					// In case its int value (there are 312 symbols in this version).
					int index = ((IConvertible)value).ToInt32(null);

					if (index >= 0 && index < 312)
					{
						symbol = (TileSymbol)index;
					}
				}
			}
			catch
			{
			}

			return symbol;
		}

		private AccessibleRole GetAccessibleRole(object value)
		{
			if (value is AccessibleRole)
			{
				return (AccessibleRole)value;
			}

			// Strings are parsed by role name, ignoring case. Integers are accepted only between
			// Default (-1) and OutlineButton (64): 10 casts straight to a role, while 100 stays
			// Default.
			AccessibleRole role = AccessibleRole.Default;

			try
			{
				if (value is string)
				{
					// In case its role name.
					role = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), (string)value, true);
				}
				else if (value is IConvertible)
				{
					// In case its int value.
					int index = ((IConvertible)value).ToInt32(null);
					if (index >= (int)AccessibleRole.Default && index <= (int)AccessibleRole.OutlineButton)
					{
						role = (AccessibleRole)index;
					}
				}
			}
			catch
			{
			}

			return role;
		}


		#endregion

		#region Fields.

		/// <summary>
		/// Assigned only through SetTileControl, and null while the mapping is not in a control's
		/// collection.
		/// </summary>
		private C1TileControl _tc;

		/// <summary>
		/// A cache rebuilt by UpdateDescriptor whenever the field name, control or binding context
		/// changes.
		/// </summary>
		private PropertyDescriptor _dataDescriptor;

		#endregion

		#endregion

		#region Private fields.

		private string _dataField = string.Empty;

		private TileProperty _tileProperty;

		private string _comment = string.Empty;

		/// <summary>
		/// Created in the constructor and never reassigned. Clones receive settings through
		/// CopyFrom instead of sharing this instance.
		/// </summary>
		private MappingLookup _lookup;

		private FormatValueEventArgs _eventArgs;

		#endregion
	}
}
