using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a value-Color pair.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ValueColorConverter))]
	public class C1GaugeValueColor : ICloneable
	{
		/// <summary>
		/// Creates a new instance of the <see cref="C1.Win.Gauge.C1GaugeValueColor"/> class.
		/// </summary>
		public C1GaugeValueColor() : this(double.NaN, -1, Color.Empty, 1)
		{
		}

        /// <summary>
        /// Creates a new instance of the <see cref="C1.Win.Gauge.C1GaugeValueColor" /> class.
        /// </summary>
        /// <param name="value">Value position.</param>
        /// <param name="color">Color for the value.</param>
        /// <param name="opacity">Opacity of the given value.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int32.@", Justification = "Let it be C1")]
        public C1GaugeValueColor(double value, Color color, double opacity) : this(value, -1, color, opacity)
		{
		}
        
        /// <summary>
		/// Creates a new instance of the <see cref="C1.Win.Gauge.C1GaugeValueColor"/> class.
		/// </summary>
		/// <param name="value">Value position.</param>
		/// <param name="pointerIndex">Index of a pointer.</param>
		/// <param name="color">Color for the value.</param>
		/// <param name="opacity">Opacity of the given value.</param>
		public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity)
		{
			// Every new item gets a fresh view tag. The overload that takes viewTag keeps a given
			// tag, which lets a view entry match the item it belongs to.
			_viewTag = GaugeUtil.GenerateViewTag();
			_value = value;
			_pointerIndex = pointerIndex;
			_color = color;
			_opacity = opacity;
		}

		public C1GaugeValueColor(double value, int pointerIndex, Color color, double opacity, long viewTag)
		{
			_viewTag = viewTag;
			_value = value;
			_pointerIndex = pointerIndex;
			_color = color;
			_opacity = opacity;
		}

		#region Loading & saving

		/// <summary>
		/// Missing attributes fall back to the same defaults that Save leaves out: NaN value,
		/// pointer index -1, empty color and opacity 1.
		/// </summary>
		internal void Load(XmlNode node)
		{
			ViewTag = GaugeUtil.ReadViewTag(node);

			Value = XmlUtil.Read(node, "value", double.NaN);
			PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);

			string colorStr = XmlUtil.Read(node, "color", string.Empty);

			if (colorStr.Length > 0)
			{
				Color = GaugeUtil.ParseColor(colorStr);
			}
			else
			{
				ResetColor();
			}

			// An opacity outside 0..1 is ignored by the setter and leaves the previous value in
			// place.
			Opacity = XmlUtil.Read(node, "opacity", 1.0);
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("valueColor");

			GaugeUtil.WriteViewTag(writer, ViewTag);

			XmlUtil.Write(writer, "value", Value, double.NaN);
			XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);

			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			}

			XmlUtil.Write(writer, "opacity", Opacity, 1.0);

			writer.WriteEndElement();
		}

		/// <summary>
		/// The view form carries only appearance: color and opacity. Value and PointerIndex keep
		/// their current values, and the item is matched by ViewTag elsewhere.
		/// </summary>
		internal void LoadView(XmlNode node)
		{
			string colorStr = XmlUtil.Read(node, "color", string.Empty);

			if (colorStr.Length > 0)
			{
				Color = GaugeUtil.ParseColor(colorStr);
			}
			else
			{
				ResetColor();
			}

			Opacity = XmlUtil.Read(node, "opacity", 1.0);
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("valueColorView");

			GaugeUtil.WriteViewTag(writer, ViewTag);

			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			}

			XmlUtil.Write(writer, "opacity", Opacity, 1.0);

			writer.WriteEndElement();
		}

		#endregion

		/// <summary>
		/// The clone gets a new view tag and no owner, so it is not tied to the source's view
		/// entry.
		/// </summary>
		object ICloneable.Clone()
		{
			return new C1GaugeValueColor(_value, _pointerIndex, _color, _opacity);
		}

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// internal purpose, unique item value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public long ViewTag
		{
			get
			{
				return _viewTag;
			}

			set
			{
				_viewTag = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating value position when the associated Color appears.
		/// </summary>
		[C1Category("ValueColor")]
		[C1Description("C1GaugeValueColor.Value")]
		[DefaultValue(double.NaN)]
		public double Value
		{
			get
			{
				return _value;
			}

			set
			{
				// Equals is used instead of != so that setting NaN over NaN counts as no change.
				// With !=, NaN never equals NaN, so every such set would redraw.
				if (!_value.Equals(value))
				{
					_value = value;

					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating index of a Pointer that gives the value for this item (large index binds to the main Pointer).
		/// </summary>
		[C1Category("ValueColor")]
		[C1Description("C1GaugeValueColor.PointerIndex")]
		[DefaultValue(-1)]
		public int PointerIndex
		{
			get
			{
				return _pointerIndex;
			}

			set
			{
				if (_pointerIndex != value)
				{
					_pointerIndex = value;

					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the Color associated with the value.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Let it be C1")]
		[C1Category("ValueColor")]
		[C1Description("C1GaugeValueColor.Color")]
		public Color Color
		{
			get
			{
				return _color;
			}

			set
			{
				if (_color != value)
				{
					_color = value;

					this.Redraw();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeColor()
		{
			return (this.Color != Color.Empty);
		}

		/// <remarks/>
		protected void ResetColor()
		{
			this.Color = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value determining the opacity of a Color.<br/>
		/// Allowed values are from 0.0 (completely transparent) to 1.0 (opaque).
		/// </summary>
		[C1Category("ValueColor")]
		[C1Description("C1GaugeValueColor.Opacity")]
		[TypeConverter(typeof(OpacityConverter))]
		[DefaultValue(1.0)]
		public double Opacity
		{
			get
			{
				return _opacity;
			}

			set
			{
				if (_opacity != value && value >= 0 && value <= 1)
				{
					_opacity = value;

					this.Redraw();
				}
			}
		}
		#endregion

		/// <summary>
		/// A set Value takes precedence over PointerIndex. "&lt;n&gt;" marks an item bound to a
		/// pointer, and "[NaN]" marks an item bound to neither.
		/// </summary>
		public override string ToString()
		{
			string r = GaugeUtil.FormatColor(_color);

			if (!double.IsNaN(_value))
			{
				r = string.Format("[{0}]: {1}", _value, r);
			}
			else if (_pointerIndex >= 0)
			{
				r = string.Format("<{0}>: {1}", _pointerIndex, r);
			}
			else
			{
				r = string.Format("[NaN]: {0}", r);
			}
			
			if (_opacity != 1.0)
			{
				r = string.Format("{0} (*{1})", r, _opacity);
			}

			return r;
		}

		#region Internals

		internal double InnerValue
		{
			get
			{
				return _innerValue;
			}

			set
			{
				_innerValue = value;
			}
		}

		internal int Position
		{
			get
			{
				return _position;
			}

			set
			{
				_position = value;
			}
		}

		/// <summary>
		/// An empty color falls back to the container's ForeColor. Opacity below 1 then replaces
		/// the alpha, for example 0.5 gives (int)(127.5 + 0.5) = 128. This needs OwnerInner to be
		/// set.
		/// </summary>
		internal Color ColorIntFore
		{
			get
			{
				Color c = _color;

				if (c.IsEmpty)
				{
					c = _owner.GaugeContainer.ForeColor;
				}

				if (_opacity < 1.0)
				{
					c = Color.FromArgb((int)(255.0 * _opacity + 0.5), c);
				}

				return c;
			}
		}

		/// <summary>
		/// This is the same as ColorIntFore except that an empty color falls back to the
		/// container's BackColor.
		/// </summary>
		internal Color ColorIntBack
		{
			get
			{
				Color c = _color;

				if (c.IsEmpty)
				{
					c = _owner.GaugeContainer.BackColor;
				}

				if (_opacity < 1.0)
				{
					c = Color.FromArgb((int)(255.0 * _opacity + 0.5), c);
				}

				return c;
			}
		}

		internal IGaugeElementOwner OwnerInner
		{
			get
			{
				return _owner;
			}

			set
			{
				_owner = value;
			}
		}

		internal void Redraw()
		{
			if (_owner != null)
			{
				_owner.Redraw(true);
			}
		}

		#endregion

		#region Variables

		private IGaugeElementOwner _owner;

		private long _viewTag;
		private double _value = double.NaN;
		private int _pointerIndex = -1;
		private Color _color = Color.Empty;
		private double _opacity = 1;

		private double _innerValue;
		private int _position;

		#endregion
	}
}
