// Written for the build: the base of the gauge decorators (ranges, marks, labels), which no part
// holds, worked out from its callers (the decorators, GaugeContainer, the collections, designers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// The base class of the items drawn on a gauge's scale: ranges, marks and labels.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class C1GaugeDecorator : ICloneable, IRenderableItem, IGaugeHitTestableItem, IGaugeElementOwner
	{
		private C1GaugeBase _owner;
		private long _viewTag;
		private string _name = string.Empty;
		private bool _visible = true;
		private bool _hitTestable = true;
		private double _location = double.NaN;
		private double _alignmentOffset;
		private C1GaugeAlignment _alignment = C1GaugeAlignment.Center;
		private string _colorMapName = string.Empty;
		private C1GaugeValueColorFalloff _valueColorFalloff = C1GaugeValueColorFalloff.Linear;
		private ValueColorCollection _valueColors;
		private ClippingCollection _clippings;
		private C1GaugeShadow _shadow;

		protected C1GaugeDecorator()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			_valueColors = new ValueColorCollection(this);
			_clippings = new ClippingCollection(this);
			_shadow = new C1GaugeShadow(this, false);
		}

		internal virtual void Dispose()
		{
		}

		#region Serialization

		internal abstract string GetXmlNodeName();

		internal void Load(XmlNode node)
		{
			LoadAttributes(node);
			LoadElements(node);
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement(GetXmlNodeName());
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal void LoadView(XmlNode node)
		{
			LoadViewAttributes(node);
			LoadViewElements(node);
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement(GetXmlNodeName() + "View");
			GaugeUtil.WriteViewTag(writer, ViewTag);
			SaveViewAttributes(writer);
			SaveViewElements(writer);
			writer.WriteEndElement();
		}

		internal virtual void LoadAttributes(XmlNode node)
		{
			ViewTag = GaugeUtil.ReadViewTag(node);
			Name = XmlUtil.Read(node, "name", string.Empty);
			Visible = XmlUtil.Read(node, "visible", true);
			HitTestable = XmlUtil.Read(node, "hitTestable", true);
			ColorMapName = XmlUtil.Read(node, "colorMapName", string.Empty);
			LoadViewAttributes(node);
		}

		internal virtual void LoadElements(XmlNode node)
		{
			Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));
			ValueColors.Clear();
			foreach (XmlNode n in node.SelectNodes("valueColors/valueColor"))
			{
				C1GaugeValueColor vc = new C1GaugeValueColor();
				ValueColors.Add(vc);
				vc.Load(n);
			}
			Clippings.Clear();
			foreach (XmlNode n in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clip = new C1GaugeClipping();
				Clippings.Add(clip);
				clip.Load(n);
			}
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			GaugeUtil.WriteViewTag(writer, ViewTag);
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.Write(writer, "visible", Visible, true);
			XmlUtil.Write(writer, "hitTestable", HitTestable, true);
			XmlUtil.Write(writer, "colorMapName", ColorMapName, string.Empty);
			SaveViewAttributes(writer);
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			if (GaugeUtil.ShouldSerializeObject(_shadow))
				Shadow.Save(writer, "shadow");
			if (_valueColors.Count > 0)
			{
				writer.WriteStartElement("valueColors");
				foreach (C1GaugeValueColor vc in _valueColors)
					vc.Save(writer);
				writer.WriteEndElement();
			}
			if (_clippings.Count > 0)
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clip in _clippings)
					clip.Save(writer);
				writer.WriteEndElement();
			}
		}

		internal virtual void LoadViewAttributes(XmlNode node)
		{
			Location = XmlUtil.Read(node, "location", double.NaN);
			AlignmentOffset = XmlUtil.Read(node, "alignmentOffset", 0d);
			string s = XmlUtil.Read(node, "alignment", string.Empty);
			Alignment = s.Length > 0 ? (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s) : C1GaugeAlignment.Center;
			s = XmlUtil.Read(node, "valueColorFalloff", string.Empty);
			ValueColorFalloff = s.Length > 0 ? (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), s) : C1GaugeValueColorFalloff.Linear;
		}

		internal virtual void LoadViewElements(XmlNode node)
		{
			foreach (XmlNode n in node.SelectNodes("valueColors/valueColorView"))
			{
				C1GaugeValueColor vc = ValueColors.SearchByViewTag(GaugeUtil.ReadViewTag(n));
				if (vc != null)
					vc.LoadView(n);
			}
		}

		internal virtual void SaveViewAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "location", Location, double.NaN);
			XmlUtil.Write(writer, "alignmentOffset", AlignmentOffset, 0d);
			if (Alignment != C1GaugeAlignment.Center)
				writer.WriteAttributeString("alignment", Alignment.ToString());
			if (ValueColorFalloff != C1GaugeValueColorFalloff.Linear)
				writer.WriteAttributeString("valueColorFalloff", ValueColorFalloff.ToString());
		}

		internal virtual void SaveViewElements(XmlWriter writer)
		{
			if (_valueColors.Count > 0)
			{
				writer.WriteStartElement("valueColors");
				foreach (C1GaugeValueColor vc in _valueColors)
					vc.SaveView(writer);
				writer.WriteEndElement();
			}
		}

		internal abstract C1GaugeDecorator CreateInstance();

		internal virtual void CopySettingsFrom(C1GaugeDecorator d)
		{
			_visible = d._visible;
			_hitTestable = d._hitTestable;
			_location = d._location;
			_alignmentOffset = d._alignmentOffset;
			_alignment = d._alignment;
			_colorMapName = d._colorMapName;
			_valueColorFalloff = d._valueColorFalloff;
			_shadow.CopySettingsFrom(d._shadow);
			foreach (C1GaugeValueColor vc in d._valueColors)
				_valueColors.Add((C1GaugeValueColor)((ICloneable)vc).Clone());
			foreach (C1GaugeClipping clip in d._clippings)
				_clippings.Add((C1GaugeClipping)((ICloneable)clip).Clone());
		}

		object ICloneable.Clone()
		{
			C1GaugeDecorator d = CreateInstance();
			d.CopySettingsFrom(this);
			return d;
		}

		/// <summary>
		/// Whether the property of that name is shown in the property grid.
		/// </summary>
		internal virtual bool IsPropertyBrowsable(string name)
		{
			if (_colorMapName.Length > 0 && (name == "ValueColors" || name == "ValueColorFalloff"))
				return false;
			return true;
		}

		#endregion

		#region Owner

		/// <summary>
		/// Gets the gauge that owns the decorator.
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

		internal void Redraw()
		{
			if (_owner != null && _visible)
				_owner.Redraw(IsBound() ? false : true);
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

		#endregion

		#region Drawing

		internal abstract double DefaultLocation { get; }

		internal abstract void Render(Graphics g, bool shadow);

		void IRenderableItem.Render(Graphics g, bool shadow)
		{
			if (!shadow)
				_shadow.UpdateIntValues();
			Render(g, shadow);
		}

		bool IRenderableItem.HasShadow()
		{
			return _shadow.UpdateIntValues();
		}

		/// <summary>True when the decorator shows pointer values, so it changes when they do.</summary>
		internal virtual bool IsBound()
		{
			foreach (C1GaugeValueColor vc in _valueColors)
				if (double.IsNaN(vc.Value) && vc.PointerIndex >= 0)
					return true;
			return false;
		}

		internal virtual bool ShouldIgnoreSweepTime()
		{
			return false;
		}

		/// <summary>True when the decorator takes part in a scale sequence (SequenceNo 0 or more).</summary>
		internal virtual bool IsInSequence()
		{
			return false;
		}

		internal virtual void CountValues()
		{
		}

		/// <summary>
		/// Adds value to the values of a sequence and returns true, unless a value within the
		/// gauge's ValueResolution is there already.
		/// </summary>
		internal bool CheckValue(List<double> values, double value)
		{
			double vres = _owner.ValueResolution;
			for (int i = 0; i < values.Count; i++)
				if (Math.Abs(values[i] - value) <= vres)
					return false;
			values.Add(value);
			return true;
		}

		/// <summary>
		/// The value colors in effect: the named color map's, or the decorator's own.
		/// </summary>
		internal C1GaugeValueColorFalloff GetInnerValueColors(out ValueColorCollection colors)
		{
			CommonColorMap map = _colorMapName.Length > 0 && _owner != null ? _owner.ColorMaps[_colorMapName] : null;
			if (map != null)
			{
				colors = map.ValueColors;
				return map.ValueColorFalloff;
			}
			colors = _valueColors;
			return _valueColorFalloff;
		}

		/// <summary>
		/// The font template of that name, of the gauge or else of its container; null for none.
		/// </summary>
		internal CommonFont GetCommonFont(string name)
		{
			if (string.IsNullOrEmpty(name) || _owner == null)
				return null;
			CommonFont cf = _owner.CommonFonts[name];
			if (cf == null && _owner.GaugeContainer != null)
				cf = _owner.GaugeContainer.CommonFonts[name];
			return cf;
		}

		internal void FillCommonFontNames(IList list)
		{
			if (_owner == null)
				return;
			_owner.CommonFonts.AddItemNames(list);
			if (_owner.GaugeContainer != null)
				_owner.GaugeContainer.CommonFonts.AddItemNames(list);
		}

		internal void FillColorMapNames(IList list)
		{
			if (_owner != null)
				_owner.ColorMaps.AddItemNames(list);
		}

		internal void FillImageMapNames(IList list)
		{
			if (_owner != null)
				_owner.ImageMaps.AddItemNames(list);
		}

		#endregion

		#region Properties

		[C1Category("Behavior"), DefaultValue("")]
		[C1Description("C1GaugeDecorator.Name", "Name associated with the decorator.")]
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
		[C1Description("C1GaugeDecorator.Visible", "Indicates whether the decorator is visible.")]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					if (_owner != null)
						_owner.Redraw(true);
				}
			}
		}

		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("C1GaugeDecorator.HitTestable", "Indicates whether the decorator can be hit-tested.")]
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		/// <summary>
		/// Logical location of the decorator across the scale; NaN uses the decorator's default.
		/// </summary>
		[C1Category("Layout"), DefaultValue(double.NaN)]
		[C1Description("C1GaugeDecorator.Location", "Logical location of the decorator; NaN uses the default.")]
		public double Location
		{
			get { return double.IsNaN(_location) ? DefaultLocation : _location; }
			set
			{
				if (!_location.Equals(value))
				{
					_location = value;
					Redraw();
				}
			}
		}

		[C1Category("Layout"), DefaultValue(C1GaugeAlignment.Center)]
		[C1Description("C1GaugeDecorator.Alignment", "Alignment of the decorator relative to its location.")]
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

		/// <summary>
		/// Offset in pixels added to the location.
		/// </summary>
		[C1Category("Layout"), DefaultValue(0d)]
		[C1Description("C1GaugeDecorator.AlignmentOffset", "Offset in pixels added to the location.")]
		public double AlignmentOffset
		{
			get { return _alignmentOffset; }
			set
			{
				if (!_alignmentOffset.Equals(value))
				{
					_alignmentOffset = value;
					Redraw();
				}
			}
		}

		[C1Category("ValueColors"), DefaultValue("")]
		[C1Description("C1GaugeDecorator.ColorMapName", "Name of the color map that gives the value colors.")]
		public string ColorMapName
		{
			get { return _colorMapName; }
			set
			{
				if (value == null) value = string.Empty;
				if (_colorMapName != value)
				{
					_colorMapName = value;
					Redraw();
				}
			}
		}

		[C1Category("ValueColors"), DefaultValue(C1GaugeValueColorFalloff.Linear)]
		[C1Description("C1GaugeDecorator.ValueColorFalloff", "Specifies the blending mode for value colors.")]
		public C1GaugeValueColorFalloff ValueColorFalloff
		{
			get { return _valueColorFalloff; }
			set
			{
				if (_valueColorFalloff != value)
				{
					_valueColorFalloff = value;
					Redraw();
				}
			}
		}

		[C1Category("ValueColors"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeDecorator.ValueColors", "Collection of values with their associated colors.")]
		public ValueColorCollection ValueColors
		{
			get { return _valueColors; }
		}

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClippingCollection Clippings
		{
			get { return _clippings; }
		}

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ShadowExpandableConverter))]
		public C1GaugeShadow Shadow
		{
			get { return _shadow; }
		}

		#endregion
	}
}
