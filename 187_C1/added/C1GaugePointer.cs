// Written for the build: the gauge pointer, which no part holds, worked out from its callers
// (the gauges' DrawPointer, GaugeContainer, PointerCollection) and from C1GaugeCap/C1GaugeSingleMark.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// The pointer of a gauge: shows a value on the scale.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1GaugePointer : ICloneable, IGaugeHitTestableItem, IGaugeBrushOwner, ICustomShapeOwner, IRenderableItem
	{
		private C1GaugeBase _owner;
		private long _viewTag;
		private string _name = string.Empty;
		private bool _visible = true;
		private bool _hitTestable = true;
		private double _value = GaugeConst.Gauge_DefaultValue;
		private double _tempValue = GaugeConst.Gauge_DefaultValue;
		private double _sweepTime = GaugeConst.Pointer_DefaultSweepTime;
		private double _sweepStartTime = double.NaN;
		private double _sweepStartValue;
		private double _length = double.NaN;
		private double _length2 = double.NaN;
		private double _offset = double.NaN;
		private double _offset2 = double.NaN;
		private double _width = GaugeConst.Pointer_DefaultWidth;
		private double _shapeAngle = GaugeConst.Pointer_DefaultShapeAngle;
		private double _orthogonalOffset = GaugeConst.Pointer_DefaultOrthogonalOffset;
		private bool _flipShape;
		private C1GaugeAlignment _alignment = C1GaugeAlignment.Out;
		private C1GaugePointerShape _shape = C1GaugePointerShape.Rectangle;
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private C1GaugeShadow _shadow;
		private C1GaugeCustomImage _customImage;
		private C1GaugeCustomShape _customShape;
		private ClippingCollection _clippings;

		public C1GaugePointer()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_shadow = new C1GaugeShadow(this, false);
			_customImage = new C1GaugeCustomImage(this);
			_customShape = new C1GaugeCustomShape(this);
			_clippings = new ClippingCollection(this);
			_customShape.LoadPredefinedShape(_shape);
		}

		internal void Dispose()
		{
			_customImage.Dispose();
		}

		#region Loading & saving

		internal void Load(XmlNode node)
		{
			ViewTag = GaugeUtil.ReadViewTag(node);
			Name = XmlUtil.Read(node, "name", string.Empty);
			Visible = XmlUtil.Read(node, "visible", true);
			HitTestable = XmlUtil.Read(node, "hitTestable", true);
			LoadView(node);
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
			XmlNode cs = node.SelectSingleNode("customShape");
			if (cs != null)
				CustomShape.Load(cs);
			Clippings.Clear();
			foreach (XmlNode n in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clip = new C1GaugeClipping();
				Clippings.Add(clip);
				clip.Load(n);
			}
		}

		internal void LoadView(XmlNode node)
		{
			Value = XmlUtil.Read(node, "value", GaugeConst.Gauge_DefaultValue);
			SweepTime = XmlUtil.Read(node, "sweepTime", GaugeConst.Pointer_DefaultSweepTime);
			Length = XmlUtil.Read(node, "length", double.NaN);
			Length2 = XmlUtil.Read(node, "length2", double.NaN);
			Offset = XmlUtil.Read(node, "offset", double.NaN);
			Offset2 = XmlUtil.Read(node, "offset2", double.NaN);
			Width = XmlUtil.Read(node, "width", GaugeConst.Pointer_DefaultWidth);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", GaugeConst.Pointer_DefaultShapeAngle);
			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", GaugeConst.Pointer_DefaultOrthogonalOffset);
			FlipShape = XmlUtil.Read(node, "flipShape", false);
			string s = XmlUtil.Read(node, "alignment", string.Empty);
			Alignment = s.Length > 0 ? (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s) : C1GaugeAlignment.Out;
			s = XmlUtil.Read(node, "shape", string.Empty);
			Shape = s.Length > 0 ? (C1GaugePointerShape)Enum.Parse(typeof(C1GaugePointerShape), s) : C1GaugePointerShape.Rectangle;
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("pointer");
			GaugeUtil.WriteViewTag(writer, ViewTag);
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.Write(writer, "visible", Visible, true);
			XmlUtil.Write(writer, "hitTestable", HitTestable, true);
			SaveViewAttributes(writer);
			if (GaugeUtil.ShouldSerializeObject(_border)) Border.Save(writer, "border");
			if (GaugeUtil.ShouldSerializeObject(_filling)) Filling.Save(writer, "filling");
			if (GaugeUtil.ShouldSerializeObject(_gradient)) Gradient.Save(writer, "gradient");
			if (GaugeUtil.ShouldSerializeObject(_shadow)) Shadow.Save(writer, "shadow");
			if (GaugeUtil.ShouldSerializeObject(_customImage)) CustomImage.Save(writer, "customImage");
			if (_shape == C1GaugePointerShape.Custom) CustomShape.Save(writer, "customShape");
			if (_clippings.Count > 0)
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clip in _clippings)
					clip.Save(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("pointerView");
			GaugeUtil.WriteViewTag(writer, ViewTag);
			SaveViewAttributes(writer);
			writer.WriteEndElement();
		}

		private void SaveViewAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "value", Value, GaugeConst.Gauge_DefaultValue);
			XmlUtil.Write(writer, "sweepTime", SweepTime, GaugeConst.Pointer_DefaultSweepTime);
			XmlUtil.Write(writer, "length", Length, double.NaN);
			XmlUtil.Write(writer, "length2", Length2, double.NaN);
			XmlUtil.Write(writer, "offset", Offset, double.NaN);
			XmlUtil.Write(writer, "offset2", Offset2, double.NaN);
			XmlUtil.Write(writer, "width", Width, GaugeConst.Pointer_DefaultWidth);
			XmlUtil.Write(writer, "shapeAngle", ShapeAngle, GaugeConst.Pointer_DefaultShapeAngle);
			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, GaugeConst.Pointer_DefaultOrthogonalOffset);
			XmlUtil.Write(writer, "flipShape", FlipShape, false);
			if (Alignment != C1GaugeAlignment.Out)
				writer.WriteAttributeString("alignment", Alignment.ToString());
			if (Shape != C1GaugePointerShape.Rectangle)
				writer.WriteAttributeString("shape", Shape.ToString());
		}

		object ICloneable.Clone()
		{
			C1GaugePointer p = new C1GaugePointer();
			p._name = _name;
			p._visible = _visible;
			p._hitTestable = _hitTestable;
			p._value = p._tempValue = _value;
			p._sweepTime = _sweepTime;
			p._length = _length;
			p._length2 = _length2;
			p._offset = _offset;
			p._offset2 = _offset2;
			p._width = _width;
			p._shapeAngle = _shapeAngle;
			p._orthogonalOffset = _orthogonalOffset;
			p._flipShape = _flipShape;
			p._alignment = _alignment;
			p._shape = _shape;
			p._border.CopySettingsFrom(_border);
			p._filling.CopySettingsFrom(_filling);
			p._gradient.CopySettingsFrom(_gradient);
			p._shadow.CopySettingsFrom(_shadow);
			p._customImage.CopySettingsFrom(_customImage);
			p._customShape.CopySettingsFrom(_customShape);
			foreach (C1GaugeClipping clip in _clippings)
				p._clippings.Add((C1GaugeClipping)((ICloneable)clip).Clone());
			return p;
		}

		#endregion

		#region Owner

		/// <summary>
		/// Gets the gauge that owns the pointer.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1GaugeBase Owner
		{
			get { return _owner; }
		}

		internal void SetOwner(C1GaugeBase owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// True for the gauge's main Pointer, false for the pointers in MorePointers.
		/// </summary>
		[Browsable(false)]
		public bool IsMainPointer
		{
			get { return _owner != null && _owner.Pointer == this; }
		}

		internal void Redraw()
		{
			if (_owner != null && _visible)
				_owner.Redraw(false);
		}

		C1GaugeBase IGaugeElementOwner.Gauge { get { return _owner; } }

		GaugeContainer IGaugeElementOwner.GaugeContainer { get { return _owner == null ? null : _owner.GaugeContainer; } }

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}

		bool IGaugeHitTestableItem.IsHitTestable()
		{
			return IsHitTestable();
		}

		IFaceCoverOwner IGaugeHitTestableItem.GetOwner()
		{
			return _owner;
		}

		internal bool IsHitTestable()
		{
			return _hitTestable && _owner != null && _owner.InnerEnabled;
		}

		bool ICustomShapeOwner.IsCustomShape
		{
			get { return _shape == C1GaugePointerShape.Custom; }
			set { _shape = C1GaugePointerShape.Custom; }
		}

		bool ICustomShapeOwner.FlipShape
		{
			get { return FlipShape; }
		}

		void IRenderableItem.Render(Graphics g, bool shadow)
		{
			if (shadow && !_shadow.UpdateIntValues())
				return;
			if (!shadow)
				_shadow.UpdateIntValues();
			_owner.DrawPointer(g, this, shadow);
		}

		bool IRenderableItem.HasShadow()
		{
			return _shadow.UpdateIntValues();
		}

		#endregion

		#region Value

		/// <summary>
		/// Gets or sets the value the pointer shows.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugePointer.Value", "The value the pointer shows.")]
		[DefaultValue(GaugeConst.Gauge_DefaultValue)]
		public double Value
		{
			get { return _value; }
			set
			{
				if (!_value.Equals(value))
				{
					// With a sweep time the pointer moves to the new value from where it is now.
					_sweepStartValue = _tempValue;
					_sweepStartTime = double.NaN;
					_value = value;
					if (_sweepTime <= 0 || double.IsNaN(value) || double.IsNaN(_tempValue))
						_tempValue = value;
					if (_owner != null)
					{
						_owner.Redraw(false);
						_owner.RaiseValueChanged(this);
					}
				}
			}
		}

		/// <summary>
		/// Gets the value the pointer is drawn at while it sweeps to Value.
		/// </summary>
		[Browsable(false)]
		public double TempValue
		{
			get { return _tempValue; }
		}

		/// <summary>
		/// Time in seconds the pointer takes to sweep the whole scale; 0 moves it at once.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1GaugePointer.SweepTime", "Time in seconds the pointer takes to sweep the whole scale.")]
		[DefaultValue(GaugeConst.Pointer_DefaultSweepTime)]
		public double SweepTime
		{
			get { return _sweepTime; }
			set
			{
				if (_sweepTime != value && value >= 0)
				{
					_sweepTime = value;
					if (value == 0)
						_tempValue = _value;
				}
			}
		}

		/// <summary>
		/// Moves TempValue towards Value for the time now (seconds); returns true while it still sweeps.
		/// </summary>
		internal bool UpdateTempValue(double now)
		{
			if (_tempValue.Equals(_value))
				return false;
			if (double.IsNaN(now) || _sweepTime <= 0 || _owner == null)
			{
				_tempValue = _value;
				return false;
			}
			if (double.IsNaN(_sweepStartTime))
				_sweepStartTime = now;
			double range = Math.Abs(_owner.Maximum - _owner.Minimum);
			double step = range * (now - _sweepStartTime) / _sweepTime;
			double distance = _value - _sweepStartValue;
			if (Math.Abs(distance) <= step)
			{
				_tempValue = _value;
				return false;
			}
			_tempValue = _sweepStartValue + Math.Sign(distance) * step;
			return true;
		}

		/// <summary>
		/// The value at the point (x, y) of the control, as the pointer would show it there.
		/// </summary>
		internal double GetValueAt(int x, int y, bool hasBackEnd)
		{
			C1GaugeBase gauge = _owner;
			double alpha = gauge.GetAlphaAt(x, y, gauge.ValueToAlpha(_value), hasBackEnd);
			if (double.IsNaN(alpha))
				return alpha;
			return gauge.AlphaToValue(alpha);
		}

		#endregion

		#region Properties

		[C1Category("Behavior"), DefaultValue("")]
		[C1Description("C1GaugePointer.Name", "Name associated with the pointer.")]
		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}

		[Browsable(false)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("C1GaugePointer.Visible", "Indicates whether the pointer is visible.")]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					if (_owner != null)
						_owner.Redraw(false);
				}
			}
		}

		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("C1GaugePointer.HitTestable", "Indicates whether the pointer can be hit-tested.")]
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		private void Set(ref double field, double value)
		{
			if (!field.Equals(value))
			{
				field = value;
				Redraw();
			}
		}

		[C1Category("Layout"), DefaultValue(double.NaN)]
		[C1Description("C1GaugePointer.Length", "Logical length of the pointer at the scale start; NaN uses the gauge's default.")]
		public double Length
		{
			get { return double.IsNaN(_length) ? (_owner is C1LinearGauge ? GaugeConst.LinearPointer_DefaultLength : GaugeConst.RadialPointer_DefaultLength) : _length; }
			set { Set(ref _length, value); }
		}

		[C1Category("Layout"), DefaultValue(double.NaN)]
		[C1Description("C1GaugePointer.Length2", "Logical length of the pointer at the scale end; NaN keeps Length.")]
		public double Length2
		{
			get { return _length2; }
			set { Set(ref _length2, value); }
		}

		[C1Category("Layout"), DefaultValue(double.NaN)]
		[C1Description("C1GaugePointer.Offset", "Logical offset of the pointer at the scale start; NaN uses the gauge's default.")]
		public double Offset
		{
			get { return double.IsNaN(_offset) ? (_owner is C1LinearGauge ? GaugeConst.LinearPointer_DefaultOffset : GaugeConst.RadialPointer_DefaultOffset) : _offset; }
			set { Set(ref _offset, value); }
		}

		[C1Category("Layout"), DefaultValue(double.NaN)]
		[C1Description("C1GaugePointer.Offset2", "Logical offset of the pointer at the scale end; NaN keeps Offset.")]
		public double Offset2
		{
			get { return _offset2; }
			set { Set(ref _offset2, value); }
		}

		[C1Category("Layout"), DefaultValue(GaugeConst.Pointer_DefaultWidth)]
		[C1Description("C1GaugePointer.Width", "Logical width of the pointer.")]
		public double Width
		{
			get { return _width; }
			set { Set(ref _width, value); }
		}

		[C1Category("Layout"), DefaultValue(GaugeConst.Pointer_DefaultShapeAngle)]
		[C1Description("C1GaugePointer.ShapeAngle", "Rotation angle of the pointer shape.")]
		public double ShapeAngle
		{
			get { return _shapeAngle; }
			set { Set(ref _shapeAngle, value); }
		}

		[C1Category("Layout"), DefaultValue(GaugeConst.Pointer_DefaultOrthogonalOffset)]
		[C1Description("C1GaugePointer.OrthogonalOffset", "Logical offset of the pointer across the scale.")]
		public double OrthogonalOffset
		{
			get { return _orthogonalOffset; }
			set { Set(ref _orthogonalOffset, value); }
		}

		[C1Category("Appearance"), DefaultValue(false)]
		[C1Description("C1GaugePointer.FlipShape", "Indicates whether the pointer shape is flipped.")]
		public bool FlipShape
		{
			get { return _flipShape; }
			set
			{
				if (_flipShape != value)
				{
					_flipShape = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout"), DefaultValue(C1GaugeAlignment.Out)]
		[C1Description("C1GaugePointer.Alignment", "Alignment of the pointer relative to its offset.")]
		public C1GaugeAlignment Alignment
		{
			get { return _alignment; }
			set
			{
				if (_alignment != value)
				{
					_alignment = value;
					Redraw();
				}
			}
		}

		[C1Category("Appearance"), DefaultValue(C1GaugePointerShape.Rectangle)]
		[C1Description("C1GaugePointer.Shape", "Predefined shape of the pointer.")]
		public C1GaugePointerShape Shape
		{
			get { return _shape; }
			set
			{
				if (_shape != value)
				{
					_shape = value;
					if (value != C1GaugePointerShape.Custom)
						_customShape.LoadPredefinedShape(value);
					Redraw();
				}
			}
		}

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(BorderExpandableConverter))]
		public C1GaugeBorder Border { get { return _border; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(FillingExpandableConverter))]
		public C1GaugeFilling Filling { get { return _filling; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(GradientExpandableConverter))]
		public C1GaugeGradient Gradient { get { return _gradient; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ShadowExpandableConverter))]
		public C1GaugeShadow Shadow { get { return _shadow; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(CustomImageExpandableConverter))]
		public C1GaugeCustomImage CustomImage { get { return _customImage; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(CustomShapeExpandableConverter))]
		public C1GaugeCustomShape CustomShape { get { return _customShape; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClippingCollection Clippings { get { return _clippings; } }

		#endregion
	}
}
