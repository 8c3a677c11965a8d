// Written for the build: the filled-shape base and the caption, ellipse and image shapes that no
// part holds, worked out from their callers and from C1GaugeRectangle/C1GaugeSector.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Base class for the shapes that have a filling, a border and a shadow.
	/// </summary>
	public abstract class C1GaugeFilledShape : C1GaugeBaseShape, IGaugeBrushOwner
	{
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private C1GaugeShadow _shadow;

		protected C1GaugeFilledShape()
		{
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_shadow = new C1GaugeShadow(this, false);
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			if (GaugeUtil.ShouldSerializeObject(_border)) Border.Save(writer, "border");
			if (GaugeUtil.ShouldSerializeObject(_filling)) Filling.Save(writer, "filling");
			if (GaugeUtil.ShouldSerializeObject(_gradient)) Gradient.Save(writer, "gradient");
			if (GaugeUtil.ShouldSerializeObject(_shadow)) Shadow.Save(writer, "shadow");
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			C1GaugeFilledShape src = (C1GaugeFilledShape)shape;
			_border.CopySettingsFrom(src._border);
			_filling.CopySettingsFrom(src._filling);
			_gradient.CopySettingsFrom(src._gradient);
			_shadow.CopySettingsFrom(src._shadow);
		}

		/// <summary>
		/// The region the shape covers for the paint info, scaled by scaleFactor; null when empty.
		/// </summary>
		internal abstract Region GetRegion(BasePaintInfo spi, double scaleFactor);

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(BorderExpandableConverter))]
		[C1Description("C1GaugeFilledShape.Border", "The border of the shape.")]
		public C1GaugeBorder Border { get { return _border; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(FillingExpandableConverter))]
		[C1Description("C1GaugeFilledShape.Filling", "The filling of the shape.")]
		public C1GaugeFilling Filling { get { return _filling; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(GradientExpandableConverter))]
		[C1Description("C1GaugeFilledShape.Gradient", "The gradient of the shape's filling.")]
		public C1GaugeGradient Gradient { get { return _gradient; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ShadowExpandableConverter))]
		[C1Description("C1GaugeFilledShape.Shadow", "The shadow of the shape.")]
		public C1GaugeShadow Shadow { get { return _shadow; } }

		/// <summary>
		/// The size in pixels of a logical (positive) or fraction-based (negative) width or height.
		/// </summary>
		internal static double ToPixels(double size, double fractionOf, double k)
		{
			return size * ((size < 0) ? -fractionOf : k);
		}
	}

	/// <summary>
	/// An ellipse shape.
	/// </summary>
	public class C1GaugeEllipse : C1GaugeFilledShape
	{
		private double _width = -1;
		private double _height = -1;

		internal override string GetXmlNodeName() { return "ellipse"; }

		internal override C1GaugeBaseShape CreateInstance() { return new C1GaugeEllipse(); }

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Width = XmlUtil.Read(node, "width", -1d);
			Height = XmlUtil.Read(node, "height", -1d);
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "width", Width, -1d);
			XmlUtil.Write(writer, "height", Height, -1d);
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			C1GaugeEllipse src = (C1GaugeEllipse)shape;
			_width = src._width;
			_height = src._height;
		}

		[C1Category("Layout"), DefaultValue(-1d)]
		[C1Description("C1GaugeEllipse.Width", "Specifies the logical (positive) or fraction-based (negative) width of the ellipse.")]
		public double Width
		{
			get { return _width; }
			set
			{
				if (_width != value && !double.IsNaN(value))
				{
					_width = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout"), DefaultValue(-1d)]
		[C1Description("C1GaugeEllipse.Height", "Specifies the logical (positive) or fraction-based (negative) height of the ellipse.")]
		public double Height
		{
			get { return _height; }
			set
			{
				if (_height != value && !double.IsNaN(value))
				{
					_height = value;
					Redraw();
				}
			}
		}

		private RectangleD GetRect(BasePaintInfo spi, double scaleFactor)
		{
			double w = ToPixels(_width, spi.Width, spi.K) * scaleFactor;
			double h = ToPixels(_height, spi.Height, spi.K) * scaleFactor;
			return new RectangleD(GetCenterX(spi) - w * 0.5, GetCenterY(spi) - h * 0.5, w, h);
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			RectangleD rc = GetRect(spi, 1);
			if (rc.Width == 0 || rc.Height == 0)
				return;
			UpdateClipping(g);
			Brush brush = Filling.CreateBrush(rc);
			if (brush != null)
			{
				g.FillEllipse(brush, rc.ToRectangleF());
				brush.Dispose();
			}
			Pen pen = Border.CreatePen(spi.K);
			if (pen != null)
			{
				g.DrawEllipse(pen, rc.ToRectangleF());
				pen.Dispose();
			}
			if (IsHitTestable())
			{
				HitTestSpot spot = new HitTestSpot(this);
				spot.AppendEllipse(rc);
				spot.UpdateClipping(g.Clip);
				AddSpot(spot);
			}
			ResetClipping(g);
		}

		internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
		{
			RectangleD rc = GetRect(spi, scaleFactor);
			if (rc.Width == 0 || rc.Height == 0)
				return null;
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(rc.ToRectangleF());
				return new Region(path);
			}
		}
	}

	/// <summary>
	/// A text shape.
	/// </summary>
	public class C1GaugeCaption : C1GaugeBaseShape
	{
		private string _text = string.Empty;
		private string _commonFontName = string.Empty;
		private Color _color = Color.Empty;
		private Font _font;
		private double _fontSize = double.NaN;
		private double _width = -1;
		private double _height = -1;
		private double _rotateAngle;
		private bool _directionVertical;
		private StringAlignment _alignment = StringAlignment.Center;

		internal override string GetXmlNodeName() { return "caption"; }

		internal override C1GaugeBaseShape CreateInstance() { return new C1GaugeCaption(); }

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Text = XmlUtil.Read(node, "text", string.Empty);
			CommonFontName = XmlUtil.Read(node, "commonFontName", string.Empty);
			string s = XmlUtil.Read(node, "color", string.Empty);
			Color = s.Length > 0 ? GaugeUtil.ParseColor(s) : Color.Empty;
			s = XmlUtil.Read(node, "font", string.Empty);
			Font = s.Length > 0 ? (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s) : null;
			FontSize = XmlUtil.Read(node, "fontSize", double.NaN);
			Width = XmlUtil.Read(node, "width", -1d);
			Height = XmlUtil.Read(node, "height", -1d);
			RotateAngle = XmlUtil.Read(node, "rotateAngle", 0d);
			DirectionVertical = XmlUtil.Read(node, "directionVertical", false);
			s = XmlUtil.Read(node, "alignment", string.Empty);
			Alignment = s.Length > 0 ? (StringAlignment)Enum.Parse(typeof(StringAlignment), s) : StringAlignment.Center;
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "text", Text, string.Empty);
			XmlUtil.Write(writer, "commonFontName", CommonFontName, string.Empty);
			if (!Color.IsEmpty)
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			if (Font != null)
				writer.WriteAttributeString("font", TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Font));
			XmlUtil.Write(writer, "fontSize", FontSize, double.NaN);
			XmlUtil.Write(writer, "width", Width, -1d);
			XmlUtil.Write(writer, "height", Height, -1d);
			XmlUtil.Write(writer, "rotateAngle", RotateAngle, 0d);
			XmlUtil.Write(writer, "directionVertical", DirectionVertical, false);
			if (Alignment != StringAlignment.Center)
				writer.WriteAttributeString("alignment", Alignment.ToString());
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			C1GaugeCaption src = (C1GaugeCaption)shape;
			_text = src._text;
			_commonFontName = src._commonFontName;
			_color = src._color;
			_font = src._font;
			_fontSize = src._fontSize;
			_width = src._width;
			_height = src._height;
			_rotateAngle = src._rotateAngle;
			_directionVertical = src._directionVertical;
			_alignment = src._alignment;
		}

		private void Set<T>(ref T field, T value)
		{
			if (!object.Equals(field, value))
			{
				field = value;
				Redraw();
			}
		}

		[C1Category("Appearance"), DefaultValue(""), Localizable(true)]
		[C1Description("C1GaugeCaption.Text", "The text of the caption.")]
		public string Text { get { return _text; } set { Set(ref _text, value ?? string.Empty); } }

		[C1Category("Appearance"), DefaultValue("")]
		[C1Description("C1GaugeCaption.CommonFontName", "Name of the font template of the caption.")]
		public string CommonFontName { get { return _commonFontName; } set { Set(ref _commonFontName, value ?? string.Empty); } }

		[C1Category("Appearance")]
		[C1Description("C1GaugeCaption.Color", "The color of the text; Empty uses the control's ForeColor.")]
		public Color Color { get { return _color; } set { Set(ref _color, value); } }

		[C1Category("Appearance"), DefaultValue(null)]
		[C1Description("C1GaugeCaption.Font", "The font of the text; null uses the control's font.")]
		public Font Font { get { return _font; } set { Set(ref _font, value); } }

		[C1Category("Appearance"), DefaultValue(double.NaN)]
		[C1Description("C1GaugeCaption.FontSize", "Logical font size; NaN keeps the font's own size.")]
		public double FontSize
		{
			get { return _fontSize; }
			set
			{
				if (double.IsNaN(value) || value > 0.0)
					Set(ref _fontSize, value);
			}
		}

		[C1Category("Layout"), DefaultValue(-1d)]
		[C1Description("C1GaugeCaption.Width", "Logical (positive) or fraction-based (negative) width of the text box.")]
		public double Width { get { return _width; } set { if (!double.IsNaN(value)) Set(ref _width, value); } }

		[C1Category("Layout"), DefaultValue(-1d)]
		[C1Description("C1GaugeCaption.Height", "Logical (positive) or fraction-based (negative) height of the text box.")]
		public double Height { get { return _height; } set { if (!double.IsNaN(value)) Set(ref _height, value); } }

		[C1Category("Layout"), DefaultValue(0d)]
		[C1Description("C1GaugeCaption.RotateAngle", "Rotation of the text box around its center, in degrees.")]
		public double RotateAngle { get { return _rotateAngle; } set { Set(ref _rotateAngle, value); } }

		[C1Category("Layout"), DefaultValue(false)]
		[C1Description("C1GaugeCaption.DirectionVertical", "Indicates whether the text runs vertically.")]
		public bool DirectionVertical { get { return _directionVertical; } set { Set(ref _directionVertical, value); } }

		[C1Category("Layout"), DefaultValue(StringAlignment.Center)]
		[C1Description("C1GaugeCaption.Alignment", "Alignment of the text in the text box.")]
		public StringAlignment Alignment { get { return _alignment; } set { Set(ref _alignment, value); } }

		private CommonFont GetCommonFont()
		{
			if (_commonFontName.Length == 0)
				return null;
			IGaugeElementOwner owner = (IGaugeElementOwner)this;
			CommonFont cf = owner.Gauge != null ? owner.Gauge.CommonFonts[_commonFontName] : null;
			if (cf == null && owner.GaugeContainer != null)
				cf = owner.GaugeContainer.CommonFonts[_commonFontName];
			return cf;
		}

		internal void FillCommonFontNames(IList list)
		{
			IGaugeElementOwner owner = (IGaugeElementOwner)this;
			if (owner.Gauge != null)
				owner.Gauge.CommonFonts.AddItemNames(list);
			if (owner.GaugeContainer != null)
				owner.GaugeContainer.CommonFonts.AddItemNames(list);
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			if (_text.Length == 0)
				return;
			double w = C1GaugeFilledShape.ToPixels(_width, spi.Width, spi.K);
			double h = C1GaugeFilledShape.ToPixels(_height, spi.Height, spi.K);
			if (w <= 0 || h <= 0)
				return;
			GaugeContainer container = ((IGaugeElementOwner)this).GaugeContainer;
			CommonFont cf = GetCommonFont();
			Color color = cf != null ? cf.Color : _color;
			Font font = cf != null ? cf.Font : _font;
			double size = cf != null ? cf.FontSize : _fontSize;
			if (color.IsEmpty)
				color = container.ForeColor;
			if (font == null)
				font = container.Font;
			bool ownFont = !double.IsNaN(size);
			if (ownFont)
				font = new Font(font.FontFamily, (float)(size * spi.K), font.Style, GraphicsUnit.Pixel, font.GdiCharSet, font.GdiVerticalFont);

			UpdateClipping(g);
			GraphicsState state = g.Save();
			g.TranslateTransform(GetCenterX(spi), GetCenterY(spi));
			g.RotateTransform((float)GaugeUtil.Mod360(_rotateAngle));
			RectangleF rc = new RectangleF((float)(-w * 0.5), (float)(-h * 0.5), (float)w, (float)h);
			using (StringFormat sf = new StringFormat())
			using (SolidBrush brush = new SolidBrush(color))
			{
				sf.Alignment = _alignment;
				sf.LineAlignment = StringAlignment.Center;
				if (_directionVertical)
					sf.FormatFlags |= StringFormatFlags.DirectionVertical;
				g.DrawString(_text, font, brush, rc, sf);
			}
			g.Restore(state);
			if (IsHitTestable())
			{
				using (Matrix m = new Matrix())
				using (Region rgn = new Region(rc))
				{
					m.Translate(GetCenterX(spi), GetCenterY(spi));
					m.Rotate((float)GaugeUtil.Mod360(_rotateAngle));
					rgn.Transform(m);
					HitTestSpot spot = new HitTestSpot(this);
					spot.AppendRegion(rgn);
					spot.UpdateClipping(g.Clip);
					AddSpot(spot);
				}
			}
			ResetClipping(g);
			if (ownFont)
				font.Dispose();
		}
	}

	/// <summary>
	/// An image shape.
	/// </summary>
	public class C1GaugeImage : C1GaugeFilledShape
	{
		private C1GaugeCustomImage _customImage;

		public C1GaugeImage()
		{
			_customImage = new C1GaugeCustomImage(this);
		}

		internal override void Dispose()
		{
			_customImage.Dispose();
		}

		internal override string GetXmlNodeName() { return "image"; }

		internal override C1GaugeBaseShape CreateInstance() { return new C1GaugeImage(); }

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			CustomImage.Save(writer, "customImage");
		}

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			_customImage.CopySettingsFrom(((C1GaugeImage)shape)._customImage);
		}

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(CustomImageExpandableConverter))]
		[C1Description("C1GaugeImage.CustomImage", "The image the shape shows.")]
		public C1GaugeCustomImage CustomImage { get { return _customImage; } }

		private C1GaugeCustomImage GetInnerImage()
		{
			C1GaugeBase gauge = ((IGaugeElementOwner)this).Gauge;
			CommonImage ci = gauge != null ? gauge.GetCommonImage(_customImage.CommonImageName) : null;
			if (ci == null && gauge == null && _customImage.CommonImageName.Length > 0)
			{
				GaugeContainer gc = ((IGaugeElementOwner)this).GaugeContainer;
				if (gc != null)
					ci = gc.CommonImages[_customImage.CommonImageName];
			}
			return ci != null ? ci.CustomImage : _customImage;
		}

		internal void FillCommonImageNames(IList list)
		{
			IGaugeElementOwner owner = this;
			if (owner.Gauge != null)
				owner.Gauge.CommonImages.AddItemNames(list);
			if (owner.GaugeContainer != null)
				owner.GaugeContainer.CommonImages.AddItemNames(list);
		}

		private RectangleD GetRect(C1GaugeCustomImage image, BasePaintInfo spi, double scaleFactor)
		{
			double w, h;
			if (!image.GetImageSize(spi.K, out w, out h))
				return null;
			w *= scaleFactor;
			h *= scaleFactor;
			return new RectangleD(GetCenterX(spi) - w * 0.5, GetCenterY(spi) - h * 0.5, w, h);
		}

		internal override void DrawShape(Graphics g, BasePaintInfo spi)
		{
			C1GaugeCustomImage image = GetInnerImage();
			RectangleD rc = GetRect(image, spi, 1);
			if (rc == null || rc.Width == 0 || rc.Height == 0)
				return;
			UpdateClipping(g);
			g.DrawImage(image.InnerImage, rc.ToRectangleF());
			if (IsHitTestable())
			{
				HitTestSpot spot = new HitTestSpot(this);
				using (Region rgn = new Region(rc.ToRectangleF()))
					spot.AppendRegion(rgn);
				spot.UpdateClipping(g.Clip);
				AddSpot(spot);
			}
			ResetClipping(g);
		}

		internal override Region GetRegion(BasePaintInfo spi, double scaleFactor)
		{
			RectangleD rc = GetRect(GetInnerImage(), spi, scaleFactor);
			return rc == null || rc.Width == 0 || rc.Height == 0 ? null : new Region(rc.ToRectangleF());
		}
	}
}
