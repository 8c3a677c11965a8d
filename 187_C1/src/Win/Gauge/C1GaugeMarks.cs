/*
 * Draws a set of tick marks along a gauge scale and stores their settings in XML. Render checks
 * the owner type: radial owners go to RenderOnRadialGauge and linear owners to
 * RenderOnLinearGauge. Each renderer builds the list of mark values and picks either a custom
 * image or a path from CustomShape for each mark. It computes the mark's position and rotation,
 * draws it, and adds its region to a single hit-test spot. The value-image and value-color cursors
 * only move forward, so marks pick up the right thresholds only when both ascend. Width has no
 * field of its own; it reads and writes CustomShape.MaxWidth.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Globalization;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a set of marks on a gauge.
	/// </summary>
	public class C1GaugeMarks : C1GaugeScaleDecorator, ICustomShapeOwner, IGaugeElementOwner, IGaugeBrushOwner
	{
		/// <summary>
		/// Start length of each mark. The value 14 must match the DefaultValue attribute and the
		/// defaults used by the XML load and save methods.
		/// </summary>
		private double _length = 14;
		/// <summary>
		/// NaN means "same as Length": both renderers replace a NaN here with Length, so every mark
		/// gets one length.
		/// </summary>
		private double _length2 = double.NaN;
		/// <summary>
		/// Angle in degrees added to each mark's rotation. The renderers reduce it with
		/// GaugeUtil.Mod360 before comparing it with 0, 90, 180 and 270.
		/// </summary>
		private double _shapeAngle;
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		/// <summary>
		/// Sideways shift of the marks. The renderers multiply it by gpi.K or lgi.Kabs and negate
		/// it when the sweep is negative or the X axis is inverted.
		/// </summary>
		private double _orthogonalOffset;
		/// <summary>
		/// Defaults to true. Only RenderOnRadialGauge reads it; the linear renderer never does.
		/// </summary>
		private bool _isRotated = true;
		/// <summary>
		/// A non-empty name makes the renderers and IsBound use the owner's image map of that name
		/// in place of ValueImages. If no map has that name, the lookup yields null and ValueImages
		/// is used again.
		/// </summary>
		private string _imageMapName = string.Empty;
		private bool _flipShape;
		/// <summary>
		/// The constructor loads the geometry for this default shape into _customShape, so Width
		/// has a shape to read from the start.
		/// </summary>
		private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
		private C1GaugeCustomImage _customImage; //custom image assigned to marks
		private ValueImageCollection _valueImages; //value-specific custom images
		/// <summary>
		/// Holds the drawn path geometry and MaxWidth, which is the storage behind the Width
		/// property.
		/// </summary>
		private C1GaugeCustomShape _customShape;
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;

		/// <summary>
		/// Initializes a new instance of the C1GaugeMarks class.
		/// </summary>
		public C1GaugeMarks()
			: base()
		{
			// Each sub-object is passed this instance as its owner. _customShape comes last so
			// that LoadPredefinedShape can fill it with the Rectangle geometry for the initial
			// _shape.
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_customImage = new C1GaugeCustomImage(this);
			_valueImages = new ValueImageCollection(this);
			_customShape = new C1GaugeCustomShape(this);
			_customShape.LoadPredefinedShape(_shape);
		}

		/// <summary>
		/// Releases the images held by the custom image and by every value image before base
		/// cleanup. Border, filling, gradient and custom shape are not disposed here.
		/// </summary>
		internal override void Dispose()
		{
			_customImage.Dispose();
			_valueImages.ClearAndDispose();
			base.Dispose();
		}

		//*****************************************************

		internal override string GetXmlNodeName()
		{
			// Name of the XML element that holds a marks decorator.
			return "marks";
		}

		/// <summary>
		/// Reads each attribute, falling back to the same default the save side skips writing. Enum
		/// values are parsed by name with Enum.Parse, which is case-sensitive and throws
		/// ArgumentException for an unknown name.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Length = XmlUtil.Read(node, "length", 14.0);
			Length2 = XmlUtil.Read(node, "length2", double.NaN);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", (double)0);
			
			// An absent or empty attribute means Center. This matches SaveAttributes, which writes
			// nothing for Center.
			string val = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (val.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), val);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", (double)0);
			// IsRotated is written only when false, so a missing attribute has to read back as
			// true.
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
			FlipShape = XmlUtil.Read(node, "flipShape", false);

			val = XmlUtil.Read(node, "shape", string.Empty);
			if (val.Length > 0)
				Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), val);
			else
				Shape = C1GaugeMarkShape.Rectangle;
			// Width is read after Shape because assigning Shape loads new geometry into
			// CustomShape, which stores the width. A Custom shape takes its width from the
			// customShape element in LoadElements instead.
			if (Shape != C1GaugeMarkShape.Custom) Width = XmlUtil.Read(node, "width", 5.0);
		}

		/// <summary>
		/// Relies on Shape already holding its loaded value, which decides whether a customShape
		/// element is read. The other sub-objects are loaded from their subnodes whatever the
		/// shape.
		/// </summary>
		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			if (Shape == C1GaugeMarkShape.Custom)
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

			// The old value images are disposed and removed first, so loading twice does not leave
			// duplicates or undisposed images behind.
			ValueImages.ClearAndDispose();
			foreach (XmlNode item in node.SelectNodes("valueImages/valueImage"))
			{
				// A new value image is created for every valueImages/valueImage node. It is added
				// to the collection first and then loaded from the node.
				C1GaugeValueImage valueImage = new C1GaugeValueImage();
				ValueImages.Add(valueImage);
				valueImage.Load(item);
			}
		}

		/// <summary>
		/// Writes each attribute only when it differs from the default that LoadAttributes falls
		/// back to. A value left at its default is simply absent and reads back the same.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "length", Length, 14.0);
			XmlUtil.Write(writer, "length2", Length2, double.NaN);
			XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);

			// Enums are written by name so that Enum.Parse on load can turn them back.
			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			// Written only when the value is false and the owner is radial; see
			// ShouldSerializeIsRotated.
			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
			XmlUtil.Write(writer, "flipShape", FlipShape, false);

			if (Shape != C1GaugeMarkShape.Rectangle)
				writer.WriteAttributeString("shape", Shape.ToString());
			if (ShouldSerializeWidth())
				writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes child elements under the names LoadElements looks for. customShape is written
		/// only for a Custom shape, and the valueImages wrapper only when the collection has items.
		/// </summary>
		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			if (ShouldSerializeCustomShape())
				CustomShape.Save(writer, "customShape");
			if (ShouldSerializeBorder())
				Border.Save(writer, "border");
			if (ShouldSerializeFilling())
				Filling.Save(writer, "filling");
			if (ShouldSerializeGradient())
				Gradient.Save(writer, "gradient");
			if (ShouldSerializeCustomImage())
				CustomImage.Save(writer, "customImage");

			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				// Each item writes its own element; the load side reads items from the path
				// "valueImages/valueImage".
				foreach (C1GaugeValueImage valueImage in ValueImages)
					valueImage.Save(writer);
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Same attribute set and defaults as LoadAttributes, but used for the view form and
		/// chained to base.LoadViewAttributes.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);
			Length = XmlUtil.Read(node, "length", 14.0);
			Length2 = XmlUtil.Read(node, "length2", double.NaN);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", (double)0);

			string val = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);
			if (val.Length > 0)
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), val);
			else
				OrthogonalAlignment = C1GaugeAlignment.Center;

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", (double)0);
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
			FlipShape = XmlUtil.Read(node, "flipShape", false);

			val = XmlUtil.Read(node, "shape", string.Empty);
			if (val.Length > 0)
				Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), val);
			else
				Shape = C1GaugeMarkShape.Rectangle;
			// As in LoadAttributes, Width must come after Shape, because setting Shape replaces
			// the geometry that stores the width.
			if (Shape != C1GaugeMarkShape.Custom) Width = XmlUtil.Read(node, "width", 5.0);
		}

		/// <summary>
		/// Unlike LoadElements, this keeps the existing ValueImages collection. Each valueImageView
		/// node is matched to an existing item by its view tag, and nodes with no match are
		/// skipped, so no items are added or removed here.
		/// </summary>
		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);
			if (Shape == C1GaugeMarkShape.Custom)
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

			foreach (XmlNode item in node.SelectNodes("valueImages/valueImageView"))
			{
				// The tag read from the node is the key SearchByViewTag uses to find the item that
				// LoadView updates.
				long tag = GaugeUtil.ReadViewTag(item);
				C1GaugeValueImage valueImage = ValueImages.SearchByViewTag(tag);
				if (valueImage != null)
					valueImage.LoadView(item);
			}
		}

		/// <summary>
		/// Mirror of SaveAttributes for the view form, with the same defaults so LoadViewAttributes
		/// restores the same values.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);
			XmlUtil.Write(writer, "length", Length, 14.0);
			XmlUtil.Write(writer, "length2", Length2, double.NaN);
			XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			if (ShouldSerializeIsRotated())
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
			XmlUtil.Write(writer, "flipShape", FlipShape, false);

			if (Shape != C1GaugeMarkShape.Rectangle)
				writer.WriteAttributeString("shape", Shape.ToString());
			if (ShouldSerializeWidth())
				writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Mirror of SaveElements, except that each value image writes its view form through
		/// SaveView.
		/// </summary>
		internal override void SaveViewElements(XmlWriter writer)
		{
			base.SaveViewElements(writer);
			if (ShouldSerializeCustomShape())
				CustomShape.Save(writer, "customShape");
			if (ShouldSerializeBorder())
				Border.Save(writer, "border");
			if (ShouldSerializeFilling())
				Filling.Save(writer, "filling");
			if (ShouldSerializeGradient())
				Gradient.Save(writer, "gradient");
			if (ShouldSerializeCustomImage())
				CustomImage.Save(writer, "customImage");

			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");
				foreach (C1GaugeValueImage valueImage in ValueImages)
					valueImage.SaveView(writer);
				writer.WriteEndElement();
			}
		}

		//*****************************************************

		internal override C1GaugeDecorator CreateInstance()
		{
			// Gives the base class a fresh marks instance to copy settings into.
			return new C1GaugeMarks();
		}

		/// <summary>
		/// The cast throws InvalidCastException unless d is a C1GaugeMarks. Fields are assigned
		/// directly instead of through the property setters, so nothing is redrawn field by field.
		/// The geometry, width included, arrives through _customShape.CopySettingsFrom rather than
		/// through the Shape setter.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);
			C1GaugeMarks m = (C1GaugeMarks)d;
			_length = m._length;
			_length2 = m._length2;
			_shapeAngle = m._shapeAngle;
			_orthogonalAlignment = m._orthogonalAlignment;
			_orthogonalOffset = m._orthogonalOffset;
			_isRotated = m._isRotated;
			_imageMapName = m._imageMapName;
			_flipShape = m._flipShape;
			_shape = m._shape;

			// The sub-objects copy settings into the instances this object already owns, so their
			// owner remains this instance.
			_customShape.CopySettingsFrom(m._customShape);
			_border.CopySettingsFrom(m._border);
			_filling.CopySettingsFrom(m._filling);
			_gradient.CopySettingsFrom(m._gradient);
			_customImage.CopySettingsFrom(m._customImage);

			// Each source value image is added as the result of its Clone() call, not by
			// reference. The current contents of _valueImages are not cleared here.
			foreach (C1GaugeValueImage valueImage in m._valueImages)
				_valueImages.Add((C1GaugeValueImage)((ICloneable)valueImage).Clone());
		}

		/// <summary>
		/// Hides IsRotated for a linear owner, whose renderer ignores it. Hides ValueImages while
		/// an image map name is set, since the map's images are used in their place.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (name == "IsRotated" && Owner is C1LinearGauge)
				return false;
			if (_imageMapName.Length > 0 && name == "ValueImages")
				return false;
			return base.IsPropertyBrowsable(name);
		}

		//*****************************************************

		bool ICustomShapeOwner.IsCustomShape
		{
			// Reports true only for a Custom shape.
			get
			{
				return Shape == C1GaugeMarkShape.Custom;
			}
			// Ignores the assigned value and always switches to Custom. It writes the field
			// directly, so neither ResetShape nor Redraw runs.
			set
			{
				_shape = C1GaugeMarkShape.Custom;
			}
		}

		bool ICustomShapeOwner.FlipShape
		{
			get
			{
				return FlipShape;
			}
		}

		C1GaugeFilling IGaugeBrushOwner.Filling
		{
			get
			{
				return Filling;
			}
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient
		{
			get
			{
				return Gradient;
			}
		}

		/// <summary>
		/// Logical value representing the length of each tick mark.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.Length", "Logical value representing the length of each tick mark.")]
		[DefaultValue(14.0)]
		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				// A negative value is dropped without error. Assigning the current value does not
				// redraw.
				if (_length != value && value >= 0)
				{
					_length = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the end length of the tick marks (Length is the start length).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.Length2", "Specifies the end length of the tick marks (Length is the start length).")]
		[DefaultValue(double.NaN)]
		public double Length2
		{
			get
			{
				return _length2;
			}
			set
			{
				// Accepts NaN, meaning "use Length", or any value of zero or more. NaN never
				// equals itself, so assigning NaN while already NaN still stores it and redraws.
				if (_length2 != value)
					if (double.IsNaN(value) || value >= 0)
					{
						_length2 = value;
						Redraw();
					}
			}
		}

		/// <summary>
		/// Specifies the fixed angle (in degrees) to rotate the tick marks.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.ShapeAngle", "Specifies the fixed angle (in degrees) to rotate the tick marks.")]
		[DefaultValue(0.0)]
		public double ShapeAngle
		{
			get
			{
				return _shapeAngle;
			}
			set
			{
				// NaN is dropped. Any other angle is kept as given and reduced modulo 360 only at
				// render time.
				if (_shapeAngle != value && !double.IsNaN(value))
				{
					_shapeAngle = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the orthogonal alignment of the tick marks.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.OrthogonalAlignment", "Specifies the orthogonal alignment of the tick marks.")]
		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get
			{
				return _orthogonalAlignment;
			}
			set
			{
				if (_orthogonalAlignment != value)
				{
					_orthogonalAlignment = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Specifies the logical orthogonal offset of the tick marks.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.OrthogonalOffset", "Specifies the logical orthogonal offset of the tick marks.")]
		[DefaultValue(0.0)]
		public double OrthogonalOffset
		{
			get
			{
				return _orthogonalOffset;
			}
			set
			{
				// NaN is dropped, so the value is never NaN when the renderers multiply it.
				if (_orthogonalOffset != value && !double.IsNaN(value))
				{
					_orthogonalOffset = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the tick marks should be rotated depending on their values (for radial Gauges only).
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.IsRotated", "Indicates whether the tick marks should be rotated depending on their values (for radial Gauges only).")]
		public bool IsRotated
		{
			get
			{
				return _isRotated;
			}
			set
			{
				if (_isRotated != value)
				{
					_isRotated = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.IsRotated" /> property should be persisted.</returns>
		/// <seealso cref="IsRotated" />
		protected bool ShouldSerializeIsRotated()
		{
			// True is the default, so only false needs saving. It is saved only for a radial
			// owner, because the linear renderer does not read IsRotated.
			return !_isRotated && Owner is C1RadialGauge;
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.IsRotated" /> property to its default value.
		/// </summary>
		protected void ResetIsRotated()
		{
			IsRotated = true;
		}

		/// <summary>
		/// Indicates whether the shape of a tick mark is inverted.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.FlipShape", "Indicates whether the shape of a tick mark is inverted.")]
		[DefaultValue(false)]
		public bool FlipShape
		{
			get
			{
				return _flipShape;
			}
			set
			{
				if (_flipShape != value)
				{
					_flipShape = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Selects a shape from the set of predefined mark shapes.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.Shape", "Selects a shape from the set of predefined mark shapes.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(C1GaugeMarkShape.Rectangle)]
		public C1GaugeMarkShape Shape
		{
			get
			{
				return _shape;
			}
			set
			{
				// For Custom, the current shape is reset and no Redraw is called here. For any
				// other value, the matching predefined geometry, width included, is loaded and the
				// gauge redrawn.
				if (_shape != value)
				{
					_shape = value;
					if (value == C1GaugeMarkShape.Custom)
						CustomShape.ResetShape();
					else
					{
						CustomShape.LoadPredefinedShape(value);
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the logical width of a tick mark.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.Width", "Specifies the logical width of a tick mark.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Width
		{
			get
			{
				// Width has no field of its own; this reads the MaxWidth stored in CustomShape.
				return CustomShape.MaxWidth;
			}
			set
			{
				CustomShape.MaxWidth = value;
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.Width" /> property should be persisted.</returns>
		/// <seealso cref="Width" />
		protected bool ShouldSerializeWidth()
		{
			// The default of 5.0 lives here and in ResetWidth rather than in a DefaultValue
			// attribute. A Custom shape's width is not written as an attribute because it is saved
			// inside the customShape element.
			return Shape != C1GaugeMarkShape.Custom && Width != 5.0;
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.Width" /> property to its default value.
		/// </summary>
		protected void ResetWidth()
		{
			Width = 5.0;
		}

		/// <summary>
		/// The size and shape of the tick marks.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1GaugeMarks.CustomShape", "The custom shape for the tick marks.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(CustomShapeExpandableConverter))]
		public C1GaugeCustomShape CustomShape
		{
			get
			{
				return _customShape;
			}
			set
			{
				// A null value is ignored. The new shape's settings are copied into the existing
				// _customShape instead of replacing the reference, and the mark shape is switched
				// to Custom first.
				if (value != null)
				{
					((ICustomShapeOwner)this).IsCustomShape = true;
					_customShape.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.CustomShape" /> property should be persisted.</returns>
		/// <seealso cref="CustomShape" />
		protected bool ShouldSerializeCustomShape()
		{
			// Saved only for a Custom shape. A predefined shape is rebuilt from the Shape
			// attribute on load.
			return Shape == C1GaugeMarkShape.Custom && GaugeUtil.ShouldSerializeObject(_customShape);
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.CustomShape" /> property to its default value.
		/// </summary>
		protected void ResetCustomShape()
		{
			// Resetting only clears the common shape name on the existing instance.
			_customShape.CommonShapeName = string.Empty;
		}

		/// <summary>
		/// The border properties of the tick marks.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.Border", "The properties of the tick marks border.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(BorderExpandableConverter))]
		public C1GaugeBorder Border
		{
			get
			{
				return _border;
			}
			set
			{
				// A null value is ignored. Settings are copied into the existing border, so the
				// instance the constructor created remains in use.
				if (value != null)
				{
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.Border" /> property should be persisted.</returns>
		/// <seealso cref="Border" />
		protected bool ShouldSerializeBorder()
		{
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.Border" /> property to its default value.
		/// </summary>
		protected void ResetBorder()
		{
			// Resetting only clears the common border name.
			_border.CommonBorderName = string.Empty;
		}

		/// <summary>
		/// Adjusts the interior filling of tick marks.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.Filling", "Adjusts the interior filling of tick marks.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(FillingExpandableConverter))]
		public C1GaugeFilling Filling
		{
			get
			{
				return _filling;
			}
			set
			{
				// A null value is ignored. Settings are copied into the filling this object
				// already owns.
				if (value != null)
				{
					_filling.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.Filling" /> property should be persisted.</returns>
		/// <seealso cref="Filling" />
		protected bool ShouldSerializeFilling()
		{
			return GaugeUtil.ShouldSerializeObject(_filling);
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.Filling" /> property to its default value.
		/// </summary>
		protected void ResetFilling()
		{
			// Resetting only clears the common filling name.
			_filling.CommonFillingName = string.Empty;
		}

		/// <summary>
		/// Encapsulates properties of a color gradient.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.Gradient", "Encapsulates properties of a color gradient.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GradientExpandableConverter))]
		public C1GaugeGradient Gradient
		{
			get
			{
				return _gradient;
			}
			set
			{
				// A null value is ignored. Settings are copied into the gradient this object
				// already owns.
				if (value != null)
				{
					_gradient.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.Gradient" /> property should be persisted.</returns>
		/// <seealso cref="Gradient" />
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtil.ShouldSerializeObject(_gradient);
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.Gradient" /> property to its default value.
		/// </summary>
		protected void ResetGradient()
		{
			// Resetting only clears the common gradient name.
			_gradient.CommonGradientName = string.Empty;
		}

		/// <summary>
		/// The image for the tick marks.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.CustomImage", "The custom image for the tick marks.")]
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
				// A null value is ignored. Settings are copied into the existing custom image,
				// which Dispose later releases.
				if (value != null)
				{
					_customImage.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.CustomImage" /> property should be persisted.</returns>
		/// <seealso cref="CustomImage" />
		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtil.ShouldSerializeObject(_customImage);
		}

		/// <summary>
		/// Resets the <see cref="C1GaugeMarks.CustomImage" /> property to its default value.
		/// </summary>
		protected void ResetCustomImage()
		{
			// Resetting only clears the common image name.
			_customImage.CommonImageName = string.Empty;
		}

		/// <summary>
		/// Specifies the name of template for the ValueImages collection.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.ImageMapName", "Specifies the name of template for the ValueImages collection.")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue("")]
		public string ImageMapName
		{
			get
			{
				return _imageMapName;
			}
			set
			{
				// Null is stored as an empty string, so the Length checks and the image-map
				// lookups never see null.
				if (value == null)
					value = string.Empty;
				if (_imageMapName != value)
				{
					_imageMapName = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Collection of values with their corresponding images.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1GaugeMarks.ValueImages", "Collection of values with their associated images.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueImageCollection ValueImages
		{
			get
			{
				// Read-only reference; the items are edited through the collection itself.
				return _valueImages;
			}
		}

		/// <summary>
		/// Determines if persistence is needed for this <see cref="C1GaugeMarks" /> instance.
		/// </summary>
		/// <returns>Boolean value indicating whether the <see cref="C1GaugeMarks.ValueImages" /> property should be persisted.</returns>
		/// <seealso cref="ValueImages" />
		protected bool ShouldSerializeValueImages()
		{
			// The valueImages wrapper is written only when there is at least one item.
			return _valueImages.Count > 0;
		}

		internal override double DefaultLocation
		{
			get
			{
				// Location these marks get by default.
				return 85.0;
			}
		}

		//*****************************************************

		internal override void Render(Graphics g, bool shadow)
		{
			// Clipping is set before any mark is drawn and reset at the end. An owner that is
			// neither radial nor linear draws nothing, but its clipping is still set and reset.
			GaugeContainer gc = Owner.GaugeContainer;
			gc.UpdateClipping(g, Owner, null, Clippings);

			HitTestSpot spot = null;

			if (Owner is C1RadialGauge)
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			else if (Owner is C1LinearGauge)
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);

			// A spot exists only if some mark was hit-testable. It is given the clip region in
			// effect and registered once for the whole set of marks.
			if (spot != null)
			{
				spot.UpdateClipping(g.Clip);
				gc.HotSpotList.Add(spot);
			}
			gc.ResetClipping(g);
		}

		internal override bool IsBound()
		{
			// A named image map, when found, takes the place of this object's own ValueImages for
			// the bound-image check.
			CommonImageMap imageMap = Owner.ImageMaps[_imageMapName];
			if ((imageMap != null ? imageMap.ValueImages : _valueImages).ContainsBoundImages())
				return true;
			return base.IsBound();
		}

		internal override bool IsInSequence()
		{
			// Because && binds tighter than ||, this reads: sequence number at least zero AND
			// (Interval set OR (an irregular end is shown AND IntervalWidth is NaN)).
			return SequenceNo >= 0 && (!double.IsNaN(Interval) || (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth));
		}

		/// <summary>
		/// Uses the same test as IsInSequence, then the same choice the renderers make between
		/// GenerateValues and AddEnds. The marks list for SequenceNo comes from Owner.PaintInfo.
		/// The IntervalWidth branch never applies here, because the test requires IntervalWidth to
		/// be NaN when Interval is not set.
		/// </summary>
		internal override void CountValues()
		{
			if (SequenceNo >= 0)
			{
				bool isSpaced = !double.IsNaN(Interval);
				if (isSpaced || (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth))
				{
					double rangeTo, rangeFrom, axisMax, axisMin;
					if (PrepareFromTo(out rangeTo, out rangeFrom, out axisMax, out axisMin))
					{
						List<double> values = Owner.PaintInfo.GetMarks(SequenceNo);
						List<double> list = new List<double>();
						if (isSpaced)
							GenerateValues(values, list, rangeTo, rangeFrom, axisMax, axisMin);
						else
							AddEnds(values, list, rangeTo, rangeFrom, axisMax, axisMin);
					}
				}
			}
		}

		//*****************************************************

		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo gpi, bool shadow, ref HitTestSpot spot)
		{
			// Draws nothing when PrepareFromTo reports no usable range.
			double rangeTo, rangeFrom, axisMax, axisMin;
			if (!PrepareFromTo(out rangeTo, out rangeFrom, out axisMax, out axisMin))
				return;

			double startAngle = gpi.StartAngle;
			double sweepAngle = gpi.SweepAngle;

			double value1, value2;
			// value1 and value2 are the distances of the marks at the two ends of the range,
			// scaled by gpi.K and then shifted by AlignmentOffset.
			GetLocations(out value1, out value2, gpi.K);
			value1 += AlignmentOffset;
			value2 += AlignmentOffset;

			double length1 = Length;
			double length2 = Length2;
			// A NaN Length2 gives both ends the same length, which leaves canChangeSizes false
			// later on.
			if (double.IsNaN(length2))
				length2 = length1;

			length1 *= gpi.K;
			length2 *= gpi.K;

			List<double> list = new List<double>();
			// Interval takes priority over IntervalWidth. With neither set, only the end marks are
			// added by AddEnds.
			if (!double.IsNaN(Interval))
			{
				GenerateValues(gpi.GetMarks(SequenceNo), list, rangeTo, rangeFrom, axisMax, axisMin);
			}
			else if (!double.IsNaN(IntervalWidth))
			{
				// Passes the interval width multiplied by gpi.K together with both distances and
				// the sweep angle to GenerateRadialValues.
				GenerateRadialValues(list, rangeTo, rangeFrom, axisMax, axisMin, value1, value2, (IntervalWidth * gpi.K), sweepAngle);
			}
			else
			{
				AddEnds(gpi.GetMarks(SequenceNo), list, rangeTo, rangeFrom, axisMax, axisMin);
			}

			// No marks to draw: the method returns before creating any brush, pen or path.
			if (list.Count == 0) return;

			// value-specific properties

			double innerWidth, innerHeight;
			C1GaugeCustomImage customImage;

			// vin indexes the next value-image threshold. Item 0 is applied from the start, and
			// valueImage points at item 1 when there is one. With a single item, vin starts equal
			// to the count, so that image is never switched.
			int vin = 1;
			C1GaugeValueImage valueImage = null;
			// A named image map found on the owner replaces this object's own ValueImages.
			CommonImageMap valueImages = Owner.ImageMaps[ImageMapName]; // may be null

			List<C1GaugeValueImage> list_VI;
			if (valueImages != null)
				list_VI = valueImages.ValueImages.GetItemList(this);
			else
				list_VI = ValueImages.GetItemList(this);

			bool imageExists;
			// The first value image supplies the starting image and its size.
			if (list_VI.Count > 0)
			{
				valueImage = list_VI[0];
				customImage = valueImage.InnerCustomImage;
				imageExists = customImage.GetImageSize(gpi.K, out innerWidth, out innerHeight);
				if (list_VI.Count > 1)
					valueImage = list_VI[1];
			}
			else
			{
				// Without value images, the marks use CustomImage, or the owner's common image
				// named by its CommonImageName when one exists.
				customImage = CustomImage;
				CommonImage customImageTmp = Owner.GetCommonImage(customImage.CommonImageName);
				if (customImageTmp != null)
					customImage = customImageTmp.CustomImage;
				imageExists = customImage.GetImageSize(gpi.K, out innerWidth, out innerHeight);
				// An image of zero width or height ends the method without drawing any mark.
				if (imageExists)
					if (innerWidth == 0 || innerHeight == 0)
						return;
			}

			// State for the value-color cursor: vic is the next threshold index, argbBackCurrent
			// is the color of the current brush, and viCoef is 1 divided by the span between the
			// current and next thresholds.
			int vic = 0, argbBackCurrent = 0;
			C1GaugeValueColor vcCurrent = null, vcNext = null;
			ColorData colorCurrent = null, colorNext = null;
			double viCoef = 0;

			ValueColorCollection vcCollection;
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcCollection);

			List<C1GaugeValueColor> list_VC = null;
			C1GaugeBrushType brushType = Filling.BrushType;

			Brush brush = null;
			Pen pen = null;
			// Shadow pass: a single solid brush in the shadow color, no pen and no value colors.
			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				// Value colors apply only to solid, gradient and hatch brush types. For other
				// types, list_VC stays null.
				if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
					list_VC = vcCollection.GetItemList(this);

				// vcNext starts equal to vcCurrent, so the first mark at or above threshold 0
				// moves the cursor on. A mark below it keeps item 0's color with viCoef 0.
				if (list_VC != null && list_VC.Count > 0)
				{
					vcCurrent = list_VC[0];
					vcNext = vcCurrent;
					colorCurrent = new ColorData(vcCurrent.ColorIntBack, 0);
					colorNext = colorCurrent;
				}
				else if (brushType != C1GaugeBrushType.Gradient)
					brush = Filling.CreateBrush(null);

				// The pen is built with gpi.K and may be null, which the loop checks before
				// drawing a border.
				pen = Border.CreatePen(gpi.K);
			}

			GraphicsPath path = null;

			C1GaugeAlignment alignOut = Alignment;
			C1GaugeAlignment alignIn = OrthogonalAlignment;
			bool rotated = IsRotated;
			// canChangeSizes is true when the two lengths differ.
			bool canChangeSizes = length1 != length2;
			// canRealign is true when either alignment is not Center.
			bool canRealign = alignOut != C1GaugeAlignment.Center || alignIn != C1GaugeAlignment.Center;
			// canChangeOffsets adds the case of a rotated, realigned mark whose distance differs
			// between the ends.
			bool canChangeOffsets = canChangeSizes || canRealign && rotated && value1 != value2;
			// canChangeRotations is true when either flag above holds or the two distances differ.
			// When all three are false, every mark keeps length1 and value1 and no per-mark
			// interpolation is done.
			bool canChangeRotations = canChangeOffsets || value1 != value2;
			// The angle is reduced first so that the exact tests against 0, 90, 180 and 270 below
			// can match.
			double baseRotation = GaugeUtil.Mod360(ShapeAngle);
			double rotation = baseRotation;
			bool signChanged = false;

			double ortOffset = OrthogonalOffset * gpi.K;
			// A negative sweep negates the sideways offset. signChanged then swaps the In and Out
			// shifts below.
			if (gpi.SweepAngle < 0)
			{
				ortOffset = -ortOffset;
				signChanged = true;
			}
			double ortOffset0 = ortOffset;

			RectangleD imageRect = new RectangleD();
			double xAlign = 0;
			double yAlign = 0;
			double currValue = value1;
			double currLength = length1;
			// gpi.PX and gpi.PY are added to every mark position. The shadow pass adds the shadow
			// offset on top.
			double markOffsetX = gpi.PX;
			double markOffsetY = gpi.PY;
			if (shadow)
			{
				markOffsetX += Shadow.OffsetXInt;
				markOffsetY += Shadow.OffsetYInt;
			}

			for (int i = 0; i < list.Count; i++)
			{
				double val = list[i];

				// switching value-specific custom images, depending on the mark's value
				if (valueImage != null)
				{
					// Moves forward through the thresholds. For example, with images A at 0, B at
					// 50 and C at 80, mark 60 moves vin to 2, uses B and waits at C. Mark 90 then
					// moves vin to 3, uses C and stops switching.
					if (vin < list_VI.Count)
					{
						if (val >= valueImage.InnerValue)
						{
							do
							{
								vin++;
								customImage = valueImage.InnerCustomImage;
								if (vin >= list_VI.Count)
									break;
								valueImage = list_VI[vin];
							} while (val >= valueImage.InnerValue);
							
							// The new image's size is read once, after the loop has settled on the
							// last threshold the value reached.
							imageExists = customImage.GetImageSize(gpi.K, out innerWidth, out innerHeight);
						}
					}
					// An image of zero size skips only this mark.
					if (imageExists)
						if (innerWidth == 0 || innerHeight == 0)
							continue;
				}

				// direction is in degrees along the sweep. For example, start 135, sweep 270 and
				// alpha 0.5 give 270. With IsRotated set, rotation follows direction plus 90 plus
				// ShapeAngle.
				double alpha = Owner.ValueToAlpha(val);
				double direction = gpi.SweepAngle * alpha + startAngle;
				if (rotated)
					rotation = GaugeUtil.Mod360(direction + baseRotation + 90);
				// Converted to radians for Math.Cos, Math.Sin and Math.Atan2 below.
				direction *= GaugeUtil.DegToRad;

				if (canChangeRotations)
				{
					// A second fraction over axisMax and axisMin interpolates between the two
					// ends. For example, length1 10, length2 20 and alpha 0.25 give a length of
					// 12.5.
					alpha = Owner.ValueToAlpha(val, axisMax, axisMin);
					currLength = (length2 - length1) * alpha + length1;
					currValue = (value2 - value1) * alpha + value1;
				}

				// The image rectangle or path is built for the first mark and rebuilt only when
				// lengths vary. Otherwise every later mark reuses it.
				if (canChangeSizes || i == 0)
				{
					// drawing preparing stage
					// 2 situations - custom image or complex path

					if (imageExists)
					{
						// KeepSize takes the length and width from the image. KeepAspectRatio
						// derives the width from the length: length 20 with a 10x40 image gives
						// width 5. Otherwise Width times gpi.K is used.
						if (customImage.KeepSize)
						{
							currLength = innerHeight;
							imageRect.Width = innerWidth;
						}
						else if (customImage.KeepAspectRatio)
						{
							imageRect.Width = currLength * innerWidth / innerHeight;
						}
						else
						{
							imageRect.Width = Width * gpi.K;
						}

						imageRect.Height = currLength;
						// The rectangle is centered on the origin, so the later rotation turns the
						// mark about its own center.
						imageRect.X = -imageRect.Width * 0.5;
						imageRect.Y = -currLength * 0.5;
					}
					else
					{
						// The previous path is disposed before it is replaced, so only the current
						// path is alive when the loop ends.
						path?.Dispose();
						path = CustomShape.CreatePath(imageRect, -currLength * 0.5, currLength, gpi.K);
					}
				}

				if (canRealign)
				{
					// For the first mark, or for every mark when offsets can vary, the alignment
					// shift is worked out again.
					if (canChangeOffsets || i == 0)
					{
						bool doTranslate = false;
						if (rotated)
						{
							// ortOffset starts again from ortOffset0 each time, and currValue was
							// just recomputed because canChangeOffsets implies canChangeRotations,
							// so the shifts never build up from mark to mark.
							ortOffset = ortOffset0;
							// For these base angles the shape's own axes line up with the radial
							// and sideways directions, so half the width and half the length can
							// be added directly.
							if (baseRotation == 0 || baseRotation == 180)
							{
								if (alignIn == C1GaugeAlignment.Out)
									ortOffset += signChanged ? imageRect.X : -imageRect.X;
								else if (alignIn == C1GaugeAlignment.In)
									ortOffset += signChanged ? -imageRect.X : imageRect.X;
								// imageRect.Y is minus half the length. For example, length 10
								// with Out adds 5 to currValue, which moves the mark 5 units
								// farther from the center.
								if (alignOut == C1GaugeAlignment.Out)
									currValue -= imageRect.Y;
								else if (alignOut == C1GaugeAlignment.In)
									currValue += imageRect.Y;
							}
							else if (baseRotation == 270 || baseRotation == 90)
							{
								if (alignIn == C1GaugeAlignment.Out)
									ortOffset += signChanged ? imageRect.Y : -imageRect.Y;
								else if (alignIn == C1GaugeAlignment.In)
									ortOffset += signChanged ? -imageRect.Y : imageRect.Y;
								if (alignOut == C1GaugeAlignment.Out)
									currValue -= imageRect.X;
								else if (alignOut == C1GaugeAlignment.In)
									currValue += imageRect.X;
							}
							else
							{
								// Any other angle needs the shift vector rotated by baseRotation.
								doTranslate = true;
							}
						}
						else
						{
							// An unrotated mark has its shift computed as a screen offset instead.
							doTranslate = true;
						}
						if (doTranslate)
						{
							double imageOffsetX = 0;
							double imageOffsetY = 0;
							if (alignIn == C1GaugeAlignment.Out)
								imageOffsetX = signChanged ? imageRect.X : -imageRect.X;
							else if (alignIn == C1GaugeAlignment.In)
								imageOffsetX = signChanged ? -imageRect.X : imageRect.X;
							if (alignOut == C1GaugeAlignment.Out)
								imageOffsetY = imageRect.Y;
							else if (alignOut == C1GaugeAlignment.In)
								imageOffsetY = -imageRect.Y;
							// The shift vector is rotated by baseRotation: Asin gives its angle,
							// the branch on negative X picks the right half-plane, and Cos and Sin
							// rebuild it. For example, (3,0) at 90 degrees becomes about (0,3).
							double lenCoef = Math.Sqrt(imageOffsetX * imageOffsetX + imageOffsetY * imageOffsetY);
							if (baseRotation != 0 && lenCoef > 0)
							{
								alpha = Math.Asin(imageOffsetY / lenCoef);
								if (imageOffsetX < 0)
									alpha = Math.PI - alpha;
								alpha = (alpha * GaugeUtil.RadToDeg + baseRotation) * GaugeUtil.DegToRad;
								imageOffsetX = Math.Cos(alpha) * lenCoef;
								imageOffsetY = Math.Sin(alpha) * lenCoef;
							}
							// A rotated mark takes the shift into its sideways and radial values.
							// An unrotated mark keeps it as a screen offset that is added after
							// the polar conversion and held until it is recomputed.
							if (rotated)
							{
								ortOffset += imageOffsetX;
								currValue -= imageOffsetY;
							}
							else
							{
								xAlign = imageOffsetX;
								yAlign = imageOffsetY;
							}
						}
					}
				}

				// drawing
				if (imageRect.Width > 0 && imageRect.Height > 0)
				{
					double currValue2 = currValue;
					// A sideways offset turns the direction by Atan2 and lengthens the radius. For
					// example, distance 100 with offset 10 gives about 0.0997 more radians and a
					// radius of about 100.5.
					if (ortOffset != 0)
					{
						direction += Math.Atan2(ortOffset, currValue);
						currValue2 = Math.Sqrt(currValue * currValue + ortOffset * ortOffset);
					}
					// alpha and beta are reused here to hold the screen X and Y of the mark's
					// center.
					alpha = Math.Cos(direction) * currValue2 + xAlign + markOffsetX;
					double beta = Math.Sin(direction) * currValue2 + yAlign + markOffsetY;
					// The translation is applied before the rotation, so the centered rectangle or
					// path is turned about the mark's own position.
					g.TranslateTransform((float)alpha, (float)beta);
					g.RotateTransform((float)rotation);
					if (imageExists)
					{
						if (shadow)
						{
							GaugeUtil.DrawImageShadow(g, customImage, imageRect, Shadow.OpacityInt);
						}
						else
						{
							g.DrawImage(customImage.InnerImage, imageRect.ToRectangleF());
							// The region is built from the untransformed rectangle, so it is given
							// the same translate and rotate as the drawing before it joins the
							// spot. The spot is created only when the first hit-testable mark is
							// drawn.
							if (IsHitTestable())
							{
								Matrix matrix = new Matrix();
								matrix.Translate((float)alpha, (float)beta);
								matrix.Rotate((float)rotation);
								Region region = new Region(imageRect.ToRectangleF());
								region.Transform(matrix);
								matrix.Dispose();
								if (spot == null)
									spot = new HitTestSpot(this);
								spot.AppendRegion(region);
								region.Dispose();
							}
						}
					}
					else
					{
						if (shadow)
						{
							g.FillPath(brush, path);
						}
						else
						{
							// Same forward cursor as for the images. For example, thresholds 0 red
							// and 50 blue with mark 25 give vcCurrent red, vcNext blue and viCoef
							// 1/50, so the blend fraction is 0.5. Once past the last threshold,
							// vcNext equals vcCurrent and viCoef becomes 0.
							if (vcCurrent != null)
							{
								if (vic < list_VC.Count)
								{
									if (val >= vcNext.InnerValue)
									{
										do
										{
											vic++;
											vcCurrent = vcNext;
											colorCurrent = colorNext;
											if (vic >= list_VC.Count)
												break;
											vcNext = list_VC[vic];
											colorNext = new ColorData(vcNext.ColorIntBack, 0);
										} while (val >= vcNext.InnerValue);
										viCoef = vcNext.InnerValue - vcCurrent.InnerValue;
										if (viCoef != 0)
											viCoef = 1.0 / viCoef;
									}
								}
								int argb2;
								// No falloff or a zero span gives the current threshold's plain
								// color; otherwise the two threshold colors are blended.
								if (falloff == C1GaugeValueColorFalloff.None || viCoef == 0)
									argb2 = vcCurrent.ColorIntBack.ToArgb();
								else
									argb2 = colorCurrent.BlendRich((float)((val - vcCurrent.InnerValue) * viCoef), colorNext, falloff);
								// A new brush is made only when the color changes, when there is
								// none yet, or for a gradient whose rectangle can change size. The
								// old brush is disposed first.
								if (argb2 != argbBackCurrent || brush == null || (brushType == C1GaugeBrushType.Gradient && canChangeSizes))
								{
									brush?.Dispose();
									brush = Filling.CreateBrush(imageRect, argb2);
									argbBackCurrent = argb2;
								}
							}
							else if (brushType == C1GaugeBrushType.Gradient)
							{
								// A gradient without value colors is rebuilt only when the
								// rectangle can change, reusing the first one otherwise.
								if (canChangeSizes || i == 0)
								{
									brush?.Dispose();
									brush = Filling.CreateBrush(imageRect);
								}
							}
							if (brush != null)
								g.FillPath(brush, path);
							// The border is drawn only when Border.CreatePen returned a pen.
							if (pen != null)
								g.DrawPath(pen, path);
							if (IsHitTestable())
							{
								Matrix matrix = new Matrix();
								matrix.Translate((float)alpha, (float)beta);
								matrix.Rotate((float)rotation);
								Region region = new Region(path);
								region.Transform(matrix);
								matrix.Dispose();
								if (spot == null)
									spot = new HitTestSpot(this);
								spot.AppendRegion(region);
								region.Dispose();
							}
						}
					}
					// The transform is cleared after every mark, so the next mark's translation
					// starts from the origin.
					g.ResetTransform();
				}
			}
			// Releases the last path, brush and pen that the loop kept for reuse.
			path?.Dispose();
			brush?.Dispose();
			pen?.Dispose();
		}

		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{
			double rangeTo, rangeFrom, axisMax, axisMin;
			// Draws nothing when PrepareFromTo reports no usable range.
			if (!PrepareFromTo(out rangeTo, out rangeFrom, out axisMax, out axisMin))
				return;

			bool reverseNeeded = false;
			// The position along the axis starts at the scaled OrthogonalOffset plus
			// lgi.AxisStart. An inverted X axis negates the offset, and reverseNeeded swaps the
			// along-axis In and Out shifts.
			double startValue = OrthogonalOffset * lgi.Kabs;
			if (lgi.XAxisInverted)
			{
				startValue = -startValue;
				reverseNeeded = true;
			}
			startValue += lgi.AxisStart;
			double axisLength = lgi.AxisLength;

			double value1, value2;
			GetLocations(out value1, out value2, lgi.K);

			bool reverseNeeded2 = false;
			double alignmentOffset = AlignmentOffset;
			// An inverted Y axis negates AlignmentOffset, and reverseNeeded2 swaps the cross-axis
			// In and Out shifts.
			if (lgi.YAxisInverted)
			{
				alignmentOffset = -alignmentOffset;
				reverseNeeded2 = true;
			}
			// value1 and value2 become cross-axis coordinates measured from lgi.Base.
			value1 += lgi.Base + alignmentOffset;
			value2 += lgi.Base + alignmentOffset;

			double length1 = Length;
			double length2 = Length2;
			// A NaN Length2 gives every mark the same length.
			if (double.IsNaN(length2))
				length2 = length1;

			length1 *= lgi.Kabs;
			length2 *= lgi.Kabs;

			List<double> list = new List<double>();
			if (!double.IsNaN(Interval))
			{
				GenerateValues(lgi.GetMarks(SequenceNo), list, rangeTo, rangeFrom, axisMax, axisMin);
			}
			else if (!double.IsNaN(IntervalWidth))
			{
				// Passes the interval width multiplied by lgi.Kabs, both coordinates and the axis
				// length to GenerateLinearValues.
				GenerateLinearValues(list, rangeTo, rangeFrom, axisMax, axisMin, value1, value2, (IntervalWidth * lgi.Kabs), axisLength);
			}
			else
			{
				AddEnds(lgi.GetMarks(SequenceNo), list, rangeTo, rangeFrom, axisMax, axisMin);
			}

			if (list.Count == 0) return;

			// value-specific properties

			double innerWidth, innerHeight;
			C1GaugeCustomImage customImage;

			// Same value-image cursor as in the radial renderer, with image sizes read using
			// lgi.Kabs.
			int vin = 1;
			C1GaugeValueImage valueImage = null;
			CommonImageMap valueImages = Owner.ImageMaps[ImageMapName]; // may be null

			List<C1GaugeValueImage> list_VI;
			if (valueImages != null)
				list_VI = valueImages.ValueImages.GetItemList(this);
			else
				list_VI = ValueImages.GetItemList(this);

			bool imageExists;
			if (list_VI.Count > 0)
			{
				valueImage = list_VI[0];
				customImage = valueImage.InnerCustomImage;
				imageExists = customImage.GetImageSize(lgi.Kabs, out innerWidth, out innerHeight);
				if (list_VI.Count > 1)
					valueImage = list_VI[1];
			}
			else
			{
				customImage = CustomImage;
				CommonImage customImageTmp = Owner.GetCommonImage(customImage.CommonImageName);
				if (customImageTmp != null)
					customImage = customImageTmp.CustomImage;
				imageExists = customImage.GetImageSize(lgi.Kabs, out innerWidth, out innerHeight);
				// A custom image of zero width or height ends the method without drawing any mark.
				if (imageExists)
					if (innerWidth == 0 || innerHeight == 0)
						return;
			}

			int vic = 0, argbBackCurrent = 0;
			C1GaugeValueColor vcCurrent = null, vcNext = null;
			ColorData colorCurrent = null, colorNext = null;
			double viCoef = 0;

			List<C1GaugeValueColor> list_VC = null;
			// Value colors apply only to solid, gradient and hatch brush types; other types leave
			// list_VC null.
			C1GaugeBrushType brushType = Filling.BrushType;

			ValueColorCollection vcCollection;
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out vcCollection);

			Brush brush = null;
			Pen pen = null;
			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
					list_VC = vcCollection.GetItemList(this);

				// The same value-color cursor as in the radial renderer starts at item 0.
				if (list_VC != null && list_VC.Count > 0)
				{
					vcCurrent = list_VC[0];
					vcNext = vcCurrent;
					colorCurrent = new ColorData(vcCurrent.ColorIntBack, 0);
					colorNext = colorCurrent;
				}
				else if (brushType != C1GaugeBrushType.Gradient)
					brush = Filling.CreateBrush(null);

				// The pen is built with lgi.Kabs and may be null, which the loop checks.
				pen = Border.CreatePen(lgi.Kabs);
			}

			GraphicsPath path = null;

			C1GaugeAlignment alignOut = Alignment;
			C1GaugeAlignment alignIn = OrthogonalAlignment;
			bool canChangeSizes = length1 != length2;
			bool canRealign = alignOut != C1GaugeAlignment.Center || alignIn != C1GaugeAlignment.Center;
			// On a linear gauge, offsets vary when either the lengths or the end coordinates
			// differ; no rotation is involved.
			bool canChangeOffsets = canChangeSizes || value1 != value2;

			RectangleD imageRect = new RectangleD();
			// The axis orientation is added to ShapeAngle. For example, a vertical axis that is
			// not inverted with ShapeAngle 0 gives 90, and a horizontal axis that is not inverted
			// gives 180.
			double baseRotation = ShapeAngle;
			if (lgi.IsVertical)
			{
				if (lgi.YAxisInverted)
					baseRotation += 270;
				else
					baseRotation += 90;
			}
			else
			{
				if (lgi.YAxisInverted)
					baseRotation += 0;
				else
					baseRotation += 180;
			}
			baseRotation = GaugeUtil.Mod360(baseRotation);
			double rotation = baseRotation;
			double xAlign = 0;
			double yAlign = 0;
			double xMove, yMove;
			double currValue = value1;
			// currCoord is the position across the axis and currPosition the position along it.
			double currCoord, currLength = length1;

			double markOffsetX = 0;
			double markOffsetY = 0;
			if (shadow)
			{
				markOffsetX = Shadow.OffsetXInt;
				markOffsetY = Shadow.OffsetYInt;
			}

			for (int i = 0; i < list.Count; i++)
			{
				double val = list[i];

				// switching value-specific custom images, depending on the mark's value
				if (valueImage != null)
				{
					// Forward switching of value images, as in the radial renderer. The size is
					// read again once the image changes.
					if (vin < list_VI.Count)
					{
						if (val >= valueImage.InnerValue)
						{
							do
							{
								vin++;
								customImage = valueImage.InnerCustomImage;
								if (vin >= list_VI.Count)
									break;
								valueImage = list_VI[vin];
							} while (val >= valueImage.InnerValue);
							
							imageExists = customImage.GetImageSize(lgi.Kabs, out innerWidth, out innerHeight);
						}
					}
					// An image of zero size skips only this mark.
					if (imageExists)
						if (innerWidth == 0 || innerHeight == 0)
							continue;
				}

				double alpha = Owner.ValueToAlpha(val);
				// Along-axis position: for example, axisLength 200, alpha 0.25 and startValue 10
				// give 60.
				double currPosition = axisLength * alpha + startValue;

				// When the ends differ, the cross-axis coordinate and the length are interpolated
				// with the fraction over axisMax and axisMin. Otherwise every mark sits at value1.
				if (canChangeOffsets)
				{
					alpha = Owner.ValueToAlpha(val, axisMax, axisMin);
					currCoord = (value2 - value1) * alpha + value1;
					currLength = (length2 - length1) * alpha + length1;
				}
				else
				{
					currCoord = value1;
				}

				// A vertical axis puts the along-axis position in Y and the cross-axis coordinate
				// in X; a horizontal axis swaps them.
				if (lgi.IsVertical)
				{
					xMove = currCoord;
					yMove = currPosition;
				}
				else
				{
					xMove = currPosition;
					yMove = currCoord;
				}

				// The geometry, and with it the alignment shift, is rebuilt only for the first
				// mark or when lengths vary.
				if (canChangeSizes || i == 0)
				{
					// drawing preparing stage
					// 2 situations - custom image or complex path

					if (imageExists)
					{
						// Same image sizing as in the radial renderer, scaled by lgi.Kabs instead
						// of gpi.K.
						if (customImage.KeepSize)
						{
							currLength = innerHeight;
							imageRect.Width = innerWidth;
						}
						else if (customImage.KeepAspectRatio)
						{
							imageRect.Width = currLength * innerWidth / innerHeight;
						}
						else
						{
							imageRect.Width = Width * lgi.Kabs;
						}

						imageRect.Height = currLength;
						imageRect.X = -imageRect.Width * 0.5;
						imageRect.Y = -currLength * 0.5;
					}
					else
					{
						path?.Dispose();
						path = CustomShape.CreatePath(imageRect, -currLength * 0.5, currLength, lgi.Kabs);
					}

					// Unlike the radial renderer, the alignment is worked out only together with
					// the geometry. xAlign and yAlign are cleared first, so no shift carries over.
					if (canRealign)
					{
						xAlign = 0;
						yAlign = 0;
						bool doTranslate = false;
						if (lgi.IsVertical)
						{
							// rotation already includes the axis orientation. On a vertical axis,
							// 0 and 180 use the rectangle's half sizes directly, and other angles
							// swap them.
							if (rotation == 0 || rotation == 180)
							{
								if (alignIn == C1GaugeAlignment.Out)
									yAlign = reverseNeeded ? imageRect.Y : -imageRect.Y;
								else if (alignIn == C1GaugeAlignment.In)
									yAlign = reverseNeeded ? -imageRect.Y : imageRect.Y;
								if (alignOut == C1GaugeAlignment.Out)
									xAlign = reverseNeeded2 ? imageRect.X : -imageRect.X;
								else if (alignOut == C1GaugeAlignment.In)
									xAlign = reverseNeeded2 ? -imageRect.X : imageRect.X;
							}
							else
							{
								if (alignIn == C1GaugeAlignment.Out)
									yAlign = reverseNeeded ? imageRect.X : -imageRect.X;
								else if (alignIn == C1GaugeAlignment.In)
									yAlign = reverseNeeded ? -imageRect.X : imageRect.X;
								if (alignOut == C1GaugeAlignment.Out)
									xAlign = reverseNeeded2 ? imageRect.Y : -imageRect.Y;
								else if (alignOut == C1GaugeAlignment.In)
									xAlign = reverseNeeded2 ? -imageRect.Y : imageRect.Y;

								// Angles that are not quarter-turns also get the shift vector
								// rotated below.
								if (rotation != 90 && rotation != 270)
									doTranslate = true;
							}
						}
						else
						{
							// On a horizontal axis, 90 and 270 swap half-width and half-length. At
							// other angles they are used as they are, and angles off 0 and 180 are
							// rotated below.
							if (rotation == 90 || rotation == 270)
							{
								if (alignIn == C1GaugeAlignment.Out)
									xAlign = reverseNeeded ? imageRect.Y : -imageRect.Y;
								else if (alignIn == C1GaugeAlignment.In)
									xAlign = reverseNeeded ? -imageRect.Y : imageRect.Y;
								if (alignOut == C1GaugeAlignment.Out)
									yAlign = reverseNeeded2 ? imageRect.X : -imageRect.X;
								else if (alignOut == C1GaugeAlignment.In)
									yAlign = reverseNeeded2 ? -imageRect.X : imageRect.X;
							}
							else
							{
								if (alignIn == C1GaugeAlignment.Out)
									xAlign = reverseNeeded ? imageRect.X : -imageRect.X;
								else if (alignIn == C1GaugeAlignment.In)
									xAlign = reverseNeeded ? -imageRect.X : imageRect.X;
								if (alignOut == C1GaugeAlignment.Out)
									yAlign = reverseNeeded2 ? imageRect.Y : -imageRect.Y;
								else if (alignOut == C1GaugeAlignment.In)
									yAlign = reverseNeeded2 ? -imageRect.Y : imageRect.Y;

								if (rotation != 0 && rotation != 180)
									doTranslate = true;
							}
						}
						if (doTranslate)
						{
							// The shift is rotated by ShapeAngle alone, not by the full rotation,
							// using the same Asin and half-plane step as the radial renderer.
							double lenCoef = Math.Sqrt(xAlign * xAlign + yAlign * yAlign);
							if (lenCoef > 0)
							{
								alpha = Math.Asin(yAlign / lenCoef);
								if (xAlign < 0)
									alpha = Math.PI - alpha;
								alpha = (alpha * GaugeUtil.RadToDeg + ShapeAngle) * GaugeUtil.DegToRad;
								xAlign = Math.Cos(alpha) * lenCoef;
								yAlign = Math.Sin(alpha) * lenCoef;
							}
						}
					}
				}

				if (imageRect.Width > 0 && imageRect.Height > 0)
				{
					// The final position is the shadow offset plus the mark's along- and
					// cross-axis position plus the alignment shift.
					double x = markOffsetX + xMove + xAlign;
					double y = markOffsetY + yMove + yAlign;
					g.TranslateTransform((float)x, (float)y);
					// The translation is applied before the rotation, so the centered shape turns
					// about its own position.
					g.RotateTransform((float)rotation);
					if (imageExists)
					{
						if (shadow)
						{
							GaugeUtil.DrawImageShadow(g, customImage, imageRect, Shadow.OpacityInt);
						}
						else
						{
							g.DrawImage(customImage.InnerImage, imageRect.ToRectangleF());
							// The hit region gets the same translate and rotate as the drawing
							// before it is added to the spot, which is created for the first
							// hit-testable mark.
							if (IsHitTestable())
							{
								Matrix matrix = new Matrix();
								matrix.Translate((float)x, (float)y);
								matrix.Rotate((float)rotation);
								Region region = new Region(imageRect.ToRectangleF());
								region.Transform(matrix);
								matrix.Dispose();
								if (spot == null)
									spot = new HitTestSpot(this);
								spot.AppendRegion(region);
								region.Dispose();
							}
						}
					}
					else
					{
						if (shadow)
						{
							g.FillPath(brush, path);
						}
						else
						{
							// The value-color cursor and blend work exactly as in the radial
							// renderer.
							if (vcCurrent != null)
							{
								if (vic < list_VC.Count)
								{
									if (val >= vcNext.InnerValue)
									{
										do
										{
											vic++;
											vcCurrent = vcNext;
											colorCurrent = colorNext;
											if (vic >= list_VC.Count)
												break;
											vcNext = list_VC[vic];
											colorNext = new ColorData(vcNext.ColorIntBack, 0);
										} while (val >= vcNext.InnerValue);
										viCoef = vcNext.InnerValue - vcCurrent.InnerValue;
										if (viCoef != 0)
											viCoef = 1.0 / viCoef;
									}
								}
								int argb2;
								if (falloff == C1GaugeValueColorFalloff.None || viCoef == 0)
									argb2 = vcCurrent.ColorIntBack.ToArgb();
								else
									argb2 = colorCurrent.BlendRich((float)((val - vcCurrent.InnerValue) * viCoef), colorNext, falloff);
								// The brush is rebuilt only when its color changes, when there is
								// none yet, or for a gradient whose rectangle can change. The old
								// brush is disposed first.
								if (argb2 != argbBackCurrent || brush == null || (brushType == C1GaugeBrushType.Gradient && canChangeSizes))
								{
									brush?.Dispose();
									brush = Filling.CreateBrush(imageRect, argb2);
									argbBackCurrent = argb2;
								}
							}
							else if (brushType == C1GaugeBrushType.Gradient)
							{
								// A gradient without value colors is rebuilt only when the
								// rectangle can change size.
								if (canChangeSizes || i == 0)
								{
									brush?.Dispose();
									brush = Filling.CreateBrush(imageRect);
								}
							}
							if (brush != null)
								g.FillPath(brush, path);
							if (pen != null)
								g.DrawPath(pen, path);
							if (IsHitTestable())
							{
								Matrix matrix = new Matrix();
								matrix.Translate((float)x, (float)y);
								matrix.Rotate((float)rotation);
								Region region = new Region(path);
								region.Transform(matrix);
								matrix.Dispose();
								if (spot == null)
									spot = new HitTestSpot(this);
								spot.AppendRegion(region);
								region.Dispose();
							}
						}
					}
					// The transform is cleared after every mark, so each translation starts from
					// the origin.
					g.ResetTransform();
				}
			}
			// Releases the last path, pen and brush that the loop kept for reuse.
			path?.Dispose();
			pen?.Dispose();
			brush?.Dispose();
		}
	}
}
