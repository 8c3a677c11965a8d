using System;
using System.Drawing;

namespace C1.Win.Tile
{
	/// <summary>
	/// Provides data for the event that allows to provide custom value of tile property instead
	/// of using default binding mechanism between a <b>Tile</b> and data item.
	/// </summary>
	public class FormatValueEventArgs : EventArgs
	{
		private PropertyMapping _mapping;
		private object _item;
		/// <summary>
		/// Starts null. It is neither checked nor converted against DestinationType here.
		/// </summary>
		private object _value;


		/// <summary>
		/// Initializes a new instance of the <see cref="FormatValueEventArgs"/> class.
		/// </summary>
		/// <param name="mapping">The mapping between the <see cref="C1.Win.Tile.TileProperty"/> being formatted and the data item.</param>
		public FormatValueEventArgs(PropertyMapping mapping)
		{
			// No null check. TileProperty and DestinationType dereference the mapping, so a null
			// mapping makes them throw NullReferenceException.
			_mapping = mapping;
		}


		/// <summary>
		/// Gets the mapping between the <see cref="C1.Win.Tile.TileProperty"/> being formatted and the data item.
		/// </summary>
		public PropertyMapping Mapping
		{
			get
			{
				return _mapping;
			}
		}

		/// <summary>
		/// Gets the tile property being formatted.
		/// </summary>
		public TileProperty TileProperty
		{
			get
			{
				return _mapping.TileProperty;
			}
		}

		/// <summary>
		/// Gets type of the <see cref="Value"/> object expected by property being formatted.
		/// </summary>
		public Type DestinationType
		{
			get
			{
				// Maps each property to the type Value should hold. For example, Text3 gives
				// string, BackColor2 gives Color, and Group gives string rather than a Group
				// object.
				switch (_mapping.TileProperty)
				{
					case TileProperty.Group: return typeof(string);
					case TileProperty.Template: return typeof(Template);
					case TileProperty.Tag: return typeof(object);
					case TileProperty.ShowSlides: return typeof(bool);
					case TileProperty.Visible: return typeof(bool);
					case TileProperty.HorizontalSize: return typeof(int);
					case TileProperty.VerticalSize: return typeof(int);
					case TileProperty.LeftCell: return typeof(int);
					case TileProperty.TopCell: return typeof(int);
					case TileProperty.Text: return typeof(string);
					case TileProperty.ToolTipText: return typeof(string);
					case TileProperty.BackColor: return typeof(Color);
					case TileProperty.ForeColor: return typeof(Color);
					case TileProperty.Image: return typeof(Image);
					case TileProperty.ImageKey: return typeof(string);
					case TileProperty.ImageIndex: return typeof(int);
					case TileProperty.Symbol: return typeof(TileSymbol);
					case TileProperty.IntValue: return typeof(int);
					case TileProperty.BackColor1:
					case TileProperty.BackColor2:
					case TileProperty.BackColor3:
					case TileProperty.BackColor4:
					case TileProperty.BackColor5:
					case TileProperty.ForeColor1:
					case TileProperty.ForeColor2:
					case TileProperty.ForeColor3:
					case TileProperty.ForeColor4:
					case TileProperty.ForeColor5: return typeof(Color);
					case TileProperty.Image1:
					case TileProperty.Image2:
					case TileProperty.Image3:
					case TileProperty.Image4:
					case TileProperty.Image5: return typeof(Image);
					case TileProperty.IntValue1:
					case TileProperty.IntValue2:
					case TileProperty.IntValue3:
					case TileProperty.IntValue4:
					case TileProperty.IntValue5: return typeof(int);
					case TileProperty.Text1:
					case TileProperty.Text2:
					case TileProperty.Text3:
					case TileProperty.Text4:
					case TileProperty.Text5:
					case TileProperty.Text6:
					case TileProperty.Text7:
					case TileProperty.Text8:
					case TileProperty.Text9: return typeof(string);
					// Any property not listed here falls back to object, including members added
					// to TileProperty later. Add a case when a new property needs a narrower type.
					default: return typeof(object);
				}
			}
		}

		/// <summary>
		/// Gets the item being formatted.
		/// </summary>
		public object Item
		{
			get
			{
				return _item;
			}
			internal set
			{
				_item = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of specified tile property.
		/// </summary>
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
	}
}
