/*
 * Pairs a gauge value with an owned custom image; the value is given either directly or through a
 * pointer index. The item passes itself as the image's owner and forwards Gauge, GaugeContainer
 * and Redraw to its own owner. An image change therefore repaints the gauge once an owner is set
 * through OwnerInner. Save writes the full item, while SaveView writes only the ViewTag and image
 * and LoadView reads only the image. Clone and the CustomImage setter copy image settings into the
 * owned instance rather than sharing one.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

using C1.Win.Gauge.Localization;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a value-image pair.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(ValueImageConverter))]
	public class C1GaugeValueImage : ICloneable, IDisposable, IGaugeElementOwner
	{
		/// <summary>
		/// Creates a new instance of the <see cref="C1.Win.Gauge.C1GaugeValueImage"/> class.
		/// </summary>
		public C1GaugeValueImage()
		{
			// Each new instance, clones included, gets a fresh ViewTag; Load replaces it with the
			// stored one.
			_viewTag = GaugeUtil.GenerateViewTag();

			_customImage = new C1GaugeCustomImage(this);
		}

		#region Dispose

		internal void Dispose()
		{
			_customImage.Dispose();
		}

		#endregion

		#region Loading & saving

		internal void Load(XmlNode node)
		{
			ViewTag = GaugeUtil.ReadViewTag(node);

            Value = XmlUtil.Read(node, "value", double.NaN);
            PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);

			CustomImage.Load(node.GetSubNode("customImage"));
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("valueImage");

			GaugeUtil.WriteViewTag(writer, ViewTag);

            XmlUtil.Write(writer, "value", Value, double.NaN);
            XmlUtil.Write(writer, "pointerIndex", PointerIndex, -1);

			if (ShouldSerializeCustomImage())
			{
				CustomImage.Save(writer, "customImage");
			}

			writer.WriteEndElement();
		}

		internal void LoadView(XmlNode node)
		{
			CustomImage.Load(node.GetSubNode("customImage"));
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("valueImageView");

			GaugeUtil.WriteViewTag(writer, ViewTag);

			if (ShouldSerializeCustomImage())
			{
				CustomImage.Save(writer, "customImage");
			}

			writer.WriteEndElement();
		}

		#endregion

		object ICloneable.Clone()
		{
			// The clone has a new ViewTag and no owner, and InnerValue, InnerCustomImage and
			// Position are not copied.
			C1GaugeValueImage c = new C1GaugeValueImage();

            c._value = this._value;
            c._pointerIndex = this._pointerIndex;
			c._customImage.CopySettingsFrom(_customImage);
			return c;
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		#region IGaugeElementOwner

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get
			{
				if (_owner != null)
				{
					return _owner.Gauge;
				}

				return null;
			}
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get
			{
				if (_owner != null)
				{
					return _owner.GaugeContainer;
				}

				return null;
			}
		}

		/// <summary>
		/// The invalidateCache argument is dropped; Redraw always passes true upward.
		/// </summary>
		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			this.Redraw();
		}

		#endregion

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
		/// Gets or sets a value indicating the value position where the associated image appears.
		/// </summary>
		[C1Category("ValueImage")]
		[C1Description("C1GaugeValueImage.Value")]
		[DefaultValue(double.NaN)]
		public double Value
		{
			get
			{
				return _value;
			}

			set
			{
				// double.Equals treats NaN as equal to NaN, so setting NaN again causes no redraw.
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
		[C1Category("ValueImage")]
		[C1Description("C1GaugeValueImage.PointerIndex")]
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
		/// Gets or sets a value indicating the custom image associated with this item.
		/// </summary>
		[C1Category("ValueImage")]
		[C1Description("C1GaugeValueImage.CustomImage")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(CustomImageExpandableConverter))]
		public C1GaugeCustomImage CustomImage
		{
			get
			{
				return _customImage;
			}

			set
			{
				// A null is ignored and a non-null image has its settings copied in, so the owned
				// instance bound to this item as owner is never replaced.
				if (value != null)
				{
					_customImage.CopySettingsFrom(value);

					this.Redraw();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtil.ShouldSerializeObject(_customImage);
		}

		/// <remarks/>
		protected void ResetCustomImage()
		{
			// Only the common image name is cleared; the image's other settings stay as they are.
			_customImage.CommonImageName = string.Empty;
		}
		#endregion

		public override string ToString()
		{
			// The common image name labels the item when set; otherwise the label is Image or
			// Empty, depending on whether an image is held.
			string r = _customImage.CommonImageName;

			if (r.Length == 0)
			{
				if (_customImage.Image != null)
				{
					r = "Image";
				}
				else
				{
					r = "Empty";
				}
			}

			// A set Value wins over PointerIndex. Value 50 with an image gives "[50]: Image",
			// while Value NaN with PointerIndex 2 gives "<2>: Image".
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

			return r;
		}

		#region Internals

		/// <summary>
		/// InnerValue, InnerCustomImage and Position hold no logic here, and they are neither saved
		/// nor cloned.
		/// </summary>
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

		internal C1GaugeCustomImage InnerCustomImage
		{
			get
			{
				return _innerCustomImage;
			}

			set
			{
				_innerCustomImage = value;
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

		/// <summary>
		/// Does nothing before an owner is assigned, so setter calls made during Load on an unowned
		/// item cause no repaint.
		/// </summary>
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
		private C1GaugeCustomImage _customImage;

		private double _innerValue;
		private C1GaugeCustomImage _innerCustomImage;
		private int _position;
		#endregion
	}
}
