// Written for the build: the common item base and the gradient, shadow, image and image-map
// templates that no part holds, worked out from their callers and from CommonBorder/CommonColorMap.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Base of the named templates (borders, fillings, fonts, ...) that gauge elements refer to by name.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class CommonItem : ICloneable, IDisposable
	{
		private string _name = string.Empty;
		private IGaugeElementOwner _owner;

		internal abstract void Load(XmlNode node);
		internal abstract void Save(XmlWriter writer);
		internal abstract CommonItem CreateInstance();
		internal abstract void CopySettingsFrom(CommonItem cbi);

		/// <summary>
		/// The name the gauge elements use to refer to this item.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CommonItem.Name", "The name the gauge elements use to refer to this item.")]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value == null) value = string.Empty;
				if (_name != value)
				{
					_name = value;
					Redraw();
				}
			}
		}

		internal IGaugeElementOwner OwnerInner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		internal void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		internal virtual void Dispose()
		{
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}

		object ICloneable.Clone()
		{
			CommonItem item = CreateInstance();
			item.CopySettingsFrom(this);
			return item;
		}

		/// <exclude/>
		public override string ToString()
		{
			string str = GetType().Name;
			return _name.Length > 0 ? string.Format("{0} [{1}]", str, _name) : str;
		}
	}

	/// <summary>
	/// CommonGradient class represents a gradient template that can be shared by multiple gauge elements.
	/// </summary>
	public class CommonGradient : CommonItem
	{
		private C1GaugeGradient _g = new C1GaugeGradient();

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			_g.Load(node);
			Redraw();
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonGradient");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			if (Direction != C1GaugeGradientDirection.ForwardDiagonal)
				writer.WriteAttributeString("direction", Direction.ToString());
			if (Falloff != C1GaugeGradientFalloff.Plain)
				writer.WriteAttributeString("falloff", Falloff.ToString());
			XmlUtil.Write(writer, "centerPointX", CenterPointX, 0.5);
			XmlUtil.Write(writer, "centerPointY", CenterPointY, 0.5);
			XmlUtil.Write(writer, "focus", Focus, 0.5);
			XmlUtil.Write(writer, "focusScaleX", FocusScaleX, 0.0);
			XmlUtil.Write(writer, "focusScaleY", FocusScaleY, 0.0);
			XmlUtil.Write(writer, "translateX", TranslateX, 0.0);
			XmlUtil.Write(writer, "translateY", TranslateY, 0.0);
			XmlUtil.Write(writer, "scaleX", ScaleX, 1.0);
			XmlUtil.Write(writer, "scaleY", ScaleY, 1.0);
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonGradient();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			_g.CopySettingsFrom(((CommonGradient)cbi)._g);
		}

		[C1Category("Gradient"), DefaultValue(C1GaugeGradientDirection.ForwardDiagonal)]
		public C1GaugeGradientDirection Direction { get { return _g.Direction; } set { _g.Direction = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(C1GaugeGradientFalloff.Plain)]
		public C1GaugeGradientFalloff Falloff { get { return _g.Falloff; } set { _g.Falloff = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.5)]
		public double CenterPointX { get { return _g.CenterPointX; } set { _g.CenterPointX = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.5)]
		public double CenterPointY { get { return _g.CenterPointY; } set { _g.CenterPointY = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.5)]
		public double Focus { get { return _g.Focus; } set { _g.Focus = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.0)]
		public double FocusScaleX { get { return _g.FocusScaleX; } set { _g.FocusScaleX = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.0)]
		public double FocusScaleY { get { return _g.FocusScaleY; } set { _g.FocusScaleY = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.0)]
		public double TranslateX { get { return _g.TranslateX; } set { _g.TranslateX = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(0.0)]
		public double TranslateY { get { return _g.TranslateY; } set { _g.TranslateY = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(1.0)]
		public double ScaleX { get { return _g.ScaleX; } set { _g.ScaleX = value; Redraw(); } }
		[C1Category("Gradient"), DefaultValue(1.0)]
		public double ScaleY { get { return _g.ScaleY; } set { _g.ScaleY = value; Redraw(); } }
	}

	/// <summary>
	/// CommonShadow class represents a shadow template that can be shared by multiple gauge elements.
	/// </summary>
	public class CommonShadow : CommonItem
	{
		private double _opacity = double.NaN;
		private double _offsetX = double.NaN;
		private double _offsetY = double.NaN;
		private Color _color = Color.Empty;
		private bool _visible;

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			Opacity = XmlUtil.Read(node, "opacity", double.NaN);
			string color = XmlUtil.Read(node, "color", string.Empty);
			Color = color.Length > 0 ? GaugeUtil.ParseColor(color) : Color.Empty;
			OffsetX = XmlUtil.Read(node, "offsetX", double.NaN);
			OffsetY = XmlUtil.Read(node, "offsetY", double.NaN);
			Visible = XmlUtil.Read(node, "visible", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonShadow");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.Write(writer, "opacity", Opacity, double.NaN);
			if (Color != Color.Empty)
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			XmlUtil.Write(writer, "offsetX", OffsetX, double.NaN);
			XmlUtil.Write(writer, "offsetY", OffsetY, double.NaN);
			XmlUtil.Write(writer, "visible", Visible, false);
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonShadow();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonShadow src = (CommonShadow)cbi;
			_opacity = src._opacity;
			_offsetX = src._offsetX;
			_offsetY = src._offsetY;
			_color = src._color;
			_visible = src._visible;
		}

		/// <summary>
		/// Opacity of the shadow from 0.0 to 1.0; NaN takes the container's shadow opacity.
		/// </summary>
		[C1Category("Shadow"), DefaultValue(double.NaN)]
		public double Opacity
		{
			get { return _opacity; }
			set
			{
				if (!_opacity.Equals(value) && (double.IsNaN(value) || (value >= 0.0 && value <= 1.0)))
				{
					_opacity = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Color of the shadow; Empty takes the container's shadow color.
		/// </summary>
		[C1Category("Shadow")]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeColor()
		{
			return _color != Color.Empty;
		}

		/// <summary>
		/// Logical X offset of the shadow; NaN takes the container's shadow offset.
		/// </summary>
		[C1Category("Shadow"), DefaultValue(double.NaN)]
		public double OffsetX
		{
			get { return _offsetX; }
			set
			{
				if (!_offsetX.Equals(value))
				{
					_offsetX = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Logical Y offset of the shadow; NaN takes the container's shadow offset.
		/// </summary>
		[C1Category("Shadow"), DefaultValue(double.NaN)]
		public double OffsetY
		{
			get { return _offsetY; }
			set
			{
				if (!_offsetY.Equals(value))
				{
					_offsetY = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Whether elements using this template cast a shadow.
		/// </summary>
		[C1Category("Shadow"), DefaultValue(false)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					Redraw();
				}
			}
		}
	}

	/// <summary>
	/// CommonImage class represents an image template that can be shared by multiple gauge elements.
	/// </summary>
	public class CommonImage : CommonItem, IGaugeElementOwner
	{
		private C1GaugeCustomImage _customImage;

		public CommonImage()
		{
			_customImage = new C1GaugeCustomImage(this);
		}

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get { return OwnerInner == null ? null : OwnerInner.Gauge; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return OwnerInner == null ? null : OwnerInner.GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}

		internal override void Dispose()
		{
			_customImage.Dispose();
		}

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			_customImage.Load(XmlUtil.GetSubNode(node, "customImage"));
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonImage");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			_customImage.Save(writer, "customImage");
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonImage();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			_customImage.CopySettingsFrom(((CommonImage)cbi)._customImage);
		}

		/// <summary>
		/// The image and its settings.
		/// </summary>
		[C1Category("Image")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(CustomImageExpandableConverter))]
		public C1GaugeCustomImage CustomImage
		{
			get { return _customImage; }
		}
	}

	/// <summary>
	/// CommonImageMap class represents a map of values to images that can be shared by multiple gauge elements.
	/// </summary>
	public class CommonImageMap : CommonItem, IGaugeElementOwner
	{
		private long _viewTag;
		private ValueImageCollection _valueImages;

		public CommonImageMap()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			_valueImages = new ValueImageCollection(this);
		}

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get { return OwnerInner == null ? null : OwnerInner.Gauge; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return OwnerInner == null ? null : OwnerInner.GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}

		internal override void Dispose()
		{
			_valueImages.ClearAndDispose();
		}

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);
			ViewTag = GaugeUtil.ReadViewTag(node);
			ValueImages.ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
			{
				C1GaugeValueImage vi = new C1GaugeValueImage();
				ValueImages.Add(vi);
				vi.Load(n);
			}
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("imageMap");
			XmlUtil.Write(writer, "name", Name, string.Empty);
			GaugeUtil.WriteViewTag(writer, ViewTag);
			if (_valueImages.Count > 0)
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vi in _valueImages)
					vi.Save(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal void LoadView(XmlNode node)
		{
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
			{
				C1GaugeValueImage vi = ValueImages.SearchByViewTag(GaugeUtil.ReadViewTag(n));
				if (vi != null)
					vi.LoadView(n);
			}
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("imageMapView");
			GaugeUtil.WriteViewTag(writer, ViewTag);
			if (_valueImages.Count > 0)
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage vi in _valueImages)
					vi.SaveView(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonImageMap();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			foreach (C1GaugeValueImage vi in ((CommonImageMap)cbi)._valueImages)
				_valueImages.Add((C1GaugeValueImage)((ICloneable)vi).Clone());
		}

		/// <summary>
		/// Gets or sets an integer unique view ID.
		/// </summary>
		[Browsable(false)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		/// <summary>
		/// Collection of values with their associated images.
		/// </summary>
		[C1Category("ImageMap")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueImageCollection ValueImages
		{
			get { return _valueImages; }
		}
	}
}
