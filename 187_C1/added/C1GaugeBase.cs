// Written for the build: the base of the radial and linear gauges, which no part holds, worked
// out from its callers (GaugeContainer, C1Gauge, the gauges, decorators, pointers and designers).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// The base class of the gauges a C1Gauge control shows: a scale from Minimum to Maximum with
	/// pointers, decorators (ranges, marks, labels) and face and cover shapes.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public abstract class C1GaugeBase : Component, IFaceCoverOwner
	{
		private GaugeContainer _container;
		private GaugePaintInfo _paintInfo;
		private readonly BasePaintInfo _spi = new BasePaintInfo();
		private C1GaugeViewport _viewport;
		private ShapeCollection _faceShapes;
		private ShapeCollection _coverShapes;
		private DecoratorCollection _decorators;
		private C1GaugePointer _pointer;
		private PointerCollection _morePointers;
		private CommonBorderCollection _commonBorders;
		private CommonFillingCollection _commonFillings;
		private CommonFontCollection _commonFonts;
		private CommonGradientCollection _commonGradients;
		private CommonImageCollection _commonImages;
		private CommonShadowCollection _commonShadows;
		private CommonShapeCollection _commonShapes;
		private CommonColorMapCollection _colorMaps;
		private CommonImageMapCollection _imageMaps;
		private BindingContext _bindingContext;
		private string _name = string.Empty;
		private long _viewTag;
		private double _minimum = GaugeConst.Gauge_DefaultMinimum;
		private double _maximum = GaugeConst.Gauge_DefaultMaximum;
		private double _logBase = GaugeConst.Gauge_DefaultLogBase;
		private double _valueResolution;
		private bool _isReversed;
		private bool _isLogarithmic;
		private bool _slidingScale;
		private bool _faceAhead;
		private bool _visible = true;
		private bool _enabled = true;
		private bool _innerEnabled;
		private bool _isDisposed;

		// label and mark values of the scale sequences, kept while a cached or shadow layer is drawn
		private Dictionary<int, List<double>> _savedLabels, _savedMarks, _interimLabels, _interimMarks;

		protected C1GaugeBase()
		{
			_viewTag = GaugeUtil.GenerateViewTag();
			_viewport = new C1GaugeViewport(this);
			_faceShapes = new ShapeCollection(this);
			_coverShapes = new ShapeCollection(this);
			_decorators = new DecoratorCollection(this);
			_pointer = new C1GaugePointer();
			_pointer.SetOwner(this);
			_morePointers = new PointerCollection(this);
			_commonBorders = new CommonBorderCollection(this);
			_commonFillings = new CommonFillingCollection(this);
			_commonFonts = new CommonFontCollection(this);
			_commonGradients = new CommonGradientCollection(this);
			_commonImages = new CommonImageCollection(this);
			_commonShadows = new CommonShadowCollection(this);
			_commonShapes = new CommonShapeCollection(this);
			_colorMaps = new CommonColorMapCollection(this);
			_imageMaps = new CommonImageMapCollection(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && !_isDisposed)
			{
				_isDisposed = true;
				if (_container != null)
					_container.Gauges.Remove(this);
				_decorators.ClearAndDispose();
				_morePointers.ClearAndDispose();
				_pointer.Dispose();
				_commonImages.ClearAndDispose();
				_imageMaps.ClearAndDispose();
			}
			base.Dispose(disposing);
		}

		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _isDisposed; }
		}

		#region Serialization

		internal abstract string GetXmlNodeName();

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Load(XmlDocument doc)
		{
			XmlNode node = doc.SelectSingleNode(GetXmlNodeName());
			if (node != null)
			{
				LoadAttributes(node);
				LoadElements(node);
			}
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(XmlWriter writer)
		{
			writer.WriteStartElement(GetXmlNodeName());
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Saves the gauge to an XML file.
		/// </summary>
		public void Save(string fileName)
		{
			using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
			{
				writer.WriteStartDocument();
				Save(writer);
			}
		}

		/// <summary>
		/// Loads the appearance (view) of the gauge from an XML file written by SaveView.
		/// </summary>
		public void LoadView(string fileName)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);
			XmlNode node = doc.SelectSingleNode(GetXmlNodeName() + "View");
			if (node != null)
				LoadView(node);
		}

		/// <summary>
		/// Saves the appearance (view) of the gauge to an XML file.
		/// </summary>
		public void SaveView(string fileName)
		{
			using (XmlWriter writer = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
			{
				writer.WriteStartDocument();
				SaveView(writer);
			}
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
			Enabled = XmlUtil.Read(node, "enabled", true);
			FaceAhead = XmlUtil.Read(node, "faceAhead", false);
			LoadViewAttributes(node);
		}

		internal virtual void LoadElements(XmlNode node)
		{
			Viewport.Load(XmlUtil.GetSubNode(node, "viewport"));
			Pointer.Load(XmlUtil.GetSubNode(node, "pointer"));
			MorePointers.ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("morePointers/pointer"))
			{
				C1GaugePointer p = new C1GaugePointer();
				MorePointers.Add(p);
				p.Load(n);
			}
			LoadCommon(node, "commonBorders/commonBorder", _commonBorders, delegate { return new CommonBorder(); });
			LoadCommon(node, "commonFillings/commonFilling", _commonFillings, delegate { return new CommonFilling(); });
			LoadCommon(node, "commonFonts/commonFont", _commonFonts, delegate { return new CommonFont(); });
			LoadCommon(node, "commonGradients/commonGradient", _commonGradients, delegate { return new CommonGradient(); });
			LoadCommon(node, "commonImages/commonImage", _commonImages, delegate { return new CommonImage(); });
			LoadCommon(node, "commonShadows/commonShadow", _commonShadows, delegate { return new CommonShadow(); });
			LoadCommon(node, "commonShapes/commonShape", _commonShapes, delegate { return new CommonShape(); });
			LoadCommon(node, "colorMaps/colorMap", _colorMaps, delegate { return new CommonColorMap(); });
			LoadCommon(node, "imageMaps/imageMap", _imageMaps, delegate { return new CommonImageMap(); });
			Decorators.ClearAndDispose();
			GaugeUtil.LoadDecorators(node, Decorators, "decorators");
			FaceShapes.Clear();
			GaugeUtil.LoadShapes(node, FaceShapes, "faceShapes");
			CoverShapes.Clear();
			GaugeUtil.LoadShapes(node, CoverShapes, "coverShapes");
		}

		private static void LoadCommon(XmlNode node, string path, CommonItemCollection items, Func<CommonItem> create)
		{
			items.ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes(path))
			{
				CommonItem item = create();
				((System.Collections.IList)items).Add(item);
				item.Load(n);
			}
		}

		private static void SaveCommon(XmlWriter writer, string name, CommonItemCollection items)
		{
			if (items.Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (CommonItem item in items)
				item.Save(writer);
			writer.WriteEndElement();
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			GaugeUtil.WriteViewTag(writer, ViewTag);
			XmlUtil.Write(writer, "name", Name, string.Empty);
			XmlUtil.Write(writer, "visible", Visible, true);
			XmlUtil.Write(writer, "enabled", Enabled, true);
			XmlUtil.Write(writer, "faceAhead", FaceAhead, false);
			SaveViewAttributes(writer);
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			if (GaugeUtil.ShouldSerializeObject(_viewport))
				Viewport.Save(writer, "viewport");
			Pointer.Save(writer);
			if (MorePointers.Count > 0)
			{
				writer.WriteStartElement("morePointers");
				foreach (C1GaugePointer p in MorePointers)
					p.Save(writer);
				writer.WriteEndElement();
			}
			SaveCommon(writer, "commonBorders", _commonBorders);
			SaveCommon(writer, "commonFillings", _commonFillings);
			SaveCommon(writer, "commonFonts", _commonFonts);
			SaveCommon(writer, "commonGradients", _commonGradients);
			SaveCommon(writer, "commonImages", _commonImages);
			SaveCommon(writer, "commonShadows", _commonShadows);
			SaveCommon(writer, "commonShapes", _commonShapes);
			SaveCommon(writer, "colorMaps", _colorMaps);
			SaveCommon(writer, "imageMaps", _imageMaps);
			if (Decorators.Count > 0)
			{
				writer.WriteStartElement("decorators");
				foreach (C1GaugeDecorator d in Decorators)
					d.Save(writer);
				writer.WriteEndElement();
			}
			SaveShapes(writer, "faceShapes", FaceShapes);
			SaveShapes(writer, "coverShapes", CoverShapes);
		}

		private static void SaveShapes(XmlWriter writer, string name, ShapeCollection shapes)
		{
			if (shapes.Count == 0)
				return;
			writer.WriteStartElement(name);
			foreach (C1GaugeBaseShape shape in shapes)
				shape.Save(writer);
			writer.WriteEndElement();
		}

		internal virtual void LoadViewAttributes(XmlNode node)
		{
			Minimum = XmlUtil.Read(node, "minimum", GaugeConst.Gauge_DefaultMinimum);
			Maximum = XmlUtil.Read(node, "maximum", GaugeConst.Gauge_DefaultMaximum);
			IsReversed = XmlUtil.Read(node, "isReversed", false);
			IsLogarithmic = XmlUtil.Read(node, "isLogarithmic", false);
			LogarithmicBase = XmlUtil.Read(node, "logarithmicBase", GaugeConst.Gauge_DefaultLogBase);
			SlidingScale = XmlUtil.Read(node, "slidingScale", false);
			ValueResolution = XmlUtil.Read(node, "valueResolution", 0d);
		}

		internal virtual void LoadViewElements(XmlNode node)
		{
			XmlNode pv = node.SelectSingleNode("pointerView");
			if (pv != null)
				Pointer.LoadView(pv);
			foreach (XmlNode n in node.SelectNodes("morePointers/pointerView"))
			{
				long tag = GaugeUtil.ReadViewTag(n);
				foreach (C1GaugePointer p in MorePointers)
					if (p.ViewTag == tag)
						p.LoadView(n);
			}
			foreach (XmlNode n in node.SelectNodes("decorators/*"))
			{
				long tag = GaugeUtil.ReadViewTag(n);
				foreach (C1GaugeDecorator d in Decorators)
					if (d.ViewTag == tag)
						d.LoadView(n);
			}
		}

		internal virtual void SaveViewAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "minimum", Minimum, GaugeConst.Gauge_DefaultMinimum);
			XmlUtil.Write(writer, "maximum", Maximum, GaugeConst.Gauge_DefaultMaximum);
			XmlUtil.Write(writer, "isReversed", IsReversed, false);
			XmlUtil.Write(writer, "isLogarithmic", IsLogarithmic, false);
			XmlUtil.Write(writer, "logarithmicBase", LogarithmicBase, GaugeConst.Gauge_DefaultLogBase);
			XmlUtil.Write(writer, "slidingScale", SlidingScale, false);
			XmlUtil.Write(writer, "valueResolution", ValueResolution, 0d);
		}

		internal virtual void SaveViewElements(XmlWriter writer)
		{
			Pointer.SaveView(writer);
			if (MorePointers.Count > 0)
			{
				writer.WriteStartElement("morePointers");
				foreach (C1GaugePointer p in MorePointers)
					p.SaveView(writer);
				writer.WriteEndElement();
			}
			if (Decorators.Count > 0)
			{
				writer.WriteStartElement("decorators");
				foreach (C1GaugeDecorator d in Decorators)
					d.SaveView(writer);
				writer.WriteEndElement();
			}
		}

		internal abstract C1GaugeBase CreateInstance();

		internal virtual void CopySettingsFrom(C1GaugeBase gauge)
		{
			_minimum = gauge._minimum;
			_maximum = gauge._maximum;
			_logBase = gauge._logBase;
			_valueResolution = gauge._valueResolution;
			_isReversed = gauge._isReversed;
			_isLogarithmic = gauge._isLogarithmic;
			_slidingScale = gauge._slidingScale;
			_faceAhead = gauge._faceAhead;
			_visible = gauge._visible;
			_enabled = gauge._enabled;
			_viewport.CopySettingsFrom(gauge._viewport);
			System.IO.StringWriter sw = new System.IO.StringWriter();
			using (XmlWriter w = XmlWriter.Create(sw))
			{
				w.WriteStartElement("copy");
				gauge.SaveElements(w);
				w.WriteEndElement();
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(sw.ToString());
			LoadElements(doc.DocumentElement);
		}

		/// <summary>
		/// Returns the gauge to its initial state: default settings, no decorators, shapes or extra pointers.
		/// </summary>
		public void Reset()
		{
			LoadAttributes(XmlUtil.EmptyNode);
			LoadElements(XmlUtil.EmptyNode);
		}

		#endregion

		#region Owner and container

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GaugeContainer GaugeContainer
		{
			get { return _container; }
			set
			{
				if (BeforeOwnerChanged != null)
					BeforeOwnerChanged(this, EventArgs.Empty);
				_container = value;
				_paintInfo = null;
				if (AfterOwnerChanged != null)
					AfterOwnerChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>Occurs before the gauge is added to or removed from a control.</summary>
		internal event EventHandler BeforeOwnerChanged;

		/// <summary>Occurs after the gauge is added to or removed from a control.</summary>
		internal event EventHandler AfterOwnerChanged;

		/// <summary>
		/// Gets the control that shows the gauge.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Owner
		{
			get { return _container == null ? null : _container.Host; }
		}

		/// <summary>
		/// The name given in the designer (the site name wins while the gauge is sited).
		/// </summary>
		[C1Category("Design"), DefaultValue("")]
		[C1Description("C1GaugeBase.Name", "The name of the gauge.")]
		public string Name
		{
			get { return Site != null ? Site.Name : _name; }
			set { _name = value ?? string.Empty; }
		}

		internal string StoredName
		{
			get { return _name; }
		}

		[Browsable(false)]
		public long ViewTag
		{
			get { return _viewTag; }
			set { _viewTag = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BindingContext BindingContext
		{
			get { return _bindingContext ?? (_container == null ? null : _container.BindingContext); }
			set
			{
				if (_bindingContext != value)
				{
					_bindingContext = value;
					OnBindingContextChanged();
				}
			}
		}

		internal BindingContext BindingContextInner
		{
			get { return _bindingContext; }
		}

		/// <summary>
		/// Occurs when the binding context of the gauge changes.
		/// </summary>
		public event EventHandler BindingContextChanged;

		internal void OnBindingContextChanged()
		{
			if (BindingContextChanged != null)
				BindingContextChanged(this, EventArgs.Empty);
		}

		internal void Redraw(bool invalidateCache)
		{
			if (_container != null && _visible)
				_container.Redraw(invalidateCache);
		}

		internal void Redraw()
		{
			Redraw(true);
		}

		#endregion

		#region Scale

		private void SetScale(ref double field, double value)
		{
			if (!field.Equals(value) && !double.IsNaN(value))
			{
				field = value;
				Redraw(true);
			}
		}

		/// <summary>
		/// The value at the start of the scale.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(GaugeConst.Gauge_DefaultMinimum)]
		[C1Description("C1GaugeBase.Minimum", "The value at the start of the scale.")]
		public double Minimum
		{
			get { return _minimum; }
			set { SetScale(ref _minimum, value); }
		}

		/// <summary>
		/// The value at the end of the scale.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(GaugeConst.Gauge_DefaultMaximum)]
		[C1Description("C1GaugeBase.Maximum", "The value at the end of the scale.")]
		public double Maximum
		{
			get { return _maximum; }
			set { SetScale(ref _maximum, value); }
		}

		/// <summary>
		/// Gets or sets the value of the main pointer.
		/// </summary>
		[C1Category("Behavior"), DefaultValue(GaugeConst.Gauge_DefaultValue)]
		[C1Description("C1GaugeBase.Value", "The value of the main pointer.")]
		public double Value
		{
			get { return _pointer.Value; }
			set { _pointer.Value = value; }
		}

		[C1Category("Behavior"), DefaultValue(false)]
		[C1Description("C1GaugeBase.IsReversed", "Indicates whether the scale runs from Maximum to Minimum.")]
		public bool IsReversed
		{
			get { return _isReversed; }
			set
			{
				if (_isReversed != value)
				{
					_isReversed = value;
					Redraw(true);
				}
			}
		}

		[C1Category("Behavior"), DefaultValue(false)]
		[C1Description("C1GaugeBase.IsLogarithmic", "Indicates whether the scale is logarithmic.")]
		public bool IsLogarithmic
		{
			get { return _isLogarithmic; }
			set
			{
				if (_isLogarithmic != value)
				{
					_isLogarithmic = value;
					Redraw(true);
				}
			}
		}

		[C1Category("Behavior"), DefaultValue(GaugeConst.Gauge_DefaultLogBase)]
		[C1Description("C1GaugeBase.LogarithmicBase", "The base of the logarithmic scale.")]
		public double LogarithmicBase
		{
			get { return _logBase; }
			set
			{
				if (value > 1.0)
					SetScale(ref _logBase, value);
			}
		}

		[C1Category("Behavior"), DefaultValue(0d)]
		[C1Description("C1GaugeBase.ValueResolution", "Values of a scale sequence closer than this are shown once.")]
		public double ValueResolution
		{
			get { return _valueResolution; }
			set
			{
				if (value >= 0)
					SetScale(ref _valueResolution, value);
			}
		}

		[C1Category("Behavior"), DefaultValue(false)]
		[C1Description("C1GaugeBase.SlidingScale", "Indicates whether the decorators move with the values, so none are cached with the background.")]
		public bool SlidingScale
		{
			get { return _slidingScale; }
			set
			{
				if (_slidingScale != value)
				{
					_slidingScale = value;
					Redraw(true);
				}
			}
		}

		private double ToScale(double value)
		{
			return _isLogarithmic ? Math.Log(value) : value;
		}

		/// <summary>
		/// The fraction (0 at Minimum, 1 at Maximum) of value on the scale, limited to 0..1; NaN stays NaN.
		/// </summary>
		internal double ValueToAlpha(double value)
		{
			return ValueToAlpha(value, _minimum, _maximum);
		}

		internal double ValueToAlpha(double value, double from, double to)
		{
			double alpha = ValueToAlphaUnrestricted(value, from, to);
			if (alpha < 0) return 0;
			if (alpha > 1) return 1;
			return alpha;
		}

		internal double ValueToAlphaUnrestricted(double value)
		{
			return ValueToAlphaUnrestricted(value, _minimum, _maximum);
		}

		private double ValueToAlphaUnrestricted(double value, double from, double to)
		{
			if (_isLogarithmic && (value <= 0 || from <= 0 || to <= 0))
				return value <= 0 ? 0 : ValueToAlphaNoLog(value, from, to);
			double f = ToScale(from), t = ToScale(to);
			return t == f ? 0 : (ToScale(value) - f) / (t - f);
		}

		internal double ValueToAlphaNoLog(double value, double from, double to)
		{
			return to == from ? 0 : (value - from) / (to - from);
		}

		/// <summary>
		/// The value at the fraction alpha of the scale; the inverse of ValueToAlpha.
		/// </summary>
		internal double AlphaToValue(double alpha)
		{
			if (_isLogarithmic && _minimum > 0 && _maximum > 0)
				return Math.Exp(alpha * (Math.Log(_maximum) - Math.Log(_minimum)) + Math.Log(_minimum));
			return alpha * (_maximum - _minimum) + _minimum;
		}

		internal abstract bool OffBeyond();

		internal abstract double GetAlphaAt(int x, int y);

		internal abstract double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd);

		#endregion

		#region Pointers

		/// <summary>
		/// The main pointer of the gauge.
		/// </summary>
		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.Pointer", "The main pointer of the gauge.")]
		public C1GaugePointer Pointer
		{
			get { return _pointer; }
		}

		/// <summary>
		/// More pointers, drawn below the main pointer.
		/// </summary>
		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.MorePointers", "Additional pointers of the gauge.")]
		public PointerCollection MorePointers
		{
			get { return _morePointers; }
		}

		/// <summary>
		/// The value of the pointer at index in MorePointers; an index past the end is the main
		/// pointer. immediate gives the set value, otherwise the value the pointer is drawn at.
		/// </summary>
		internal double GetPointerValue(int index, bool immediate)
		{
			C1GaugePointer p = index < _morePointers.Count ? _morePointers[index] : _pointer;
			return immediate ? p.Value : p.TempValue;
		}

		internal abstract void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow);

		/// <summary>
		/// Occurs when the value of a pointer of the gauge changes.
		/// </summary>
		public event PointerValueChangedEventHandler ValueChanged;

		internal void RaiseValueChanged(C1GaugePointer pointer)
		{
			if (ValueChanged != null)
				ValueChanged(this, new PointerValueChangedEventArgs(pointer));
		}

		public event PointerDragEventHandler PointerDragBegin;
		public event PointerDragEventHandler PointerDragMove;
		public event PointerDragEventHandler PointerDragEnd;
		public event PointerDragEventHandler PointerDragCancel;

		internal void RaisePointerDragBegin(C1GaugePointer pointer, MouseEventArgs e, double value)
		{
			if (PointerDragBegin != null)
				PointerDragBegin(this, new PointerDragEventArgs(pointer, e, value));
		}

		/// <summary>
		/// Reports the value under the mouse, then moves the pointer there.
		/// </summary>
		internal void RaisePointerDragMove(C1GaugePointer pointer, MouseEventArgs e, double value)
		{
			if (PointerDragMove != null)
				PointerDragMove(this, new PointerDragEventArgs(pointer, e, value));
			if (!double.IsNaN(value))
				pointer.Value = value;
		}

		internal void RaisePointerDragEnd(C1GaugePointer pointer, MouseEventArgs e, double value)
		{
			if (PointerDragEnd != null)
				PointerDragEnd(this, new PointerDragEventArgs(pointer, e, value));
		}

		/// <summary>
		/// Reports the cancelled drag, then puts the pointer back at the value it had before.
		/// </summary>
		internal void RaisePointerDragCancel(C1GaugePointer pointer, MouseEventArgs e, double value)
		{
			if (PointerDragCancel != null)
				PointerDragCancel(this, new PointerDragEventArgs(pointer, e, value));
			pointer.Value = value;
		}

		#endregion

		#region Decorators, shapes, common items

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.Decorators", "Ranges, marks and labels of the gauge.")]
		public DecoratorCollection Decorators { get { return _decorators; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.FaceShapes", "Shapes drawn below the decorators.")]
		public ShapeCollection FaceShapes { get { return _faceShapes; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.CoverShapes", "Shapes drawn above the pointers.")]
		public ShapeCollection CoverShapes { get { return _coverShapes; } }

		[C1Category("Appearance"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("C1GaugeBase.Viewport", "The outer bounds of the gauge.")]
		[TypeConverter(typeof(GenericExpandableConverter))]
		public C1GaugeViewport Viewport { get { return _viewport; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonBorderCollection CommonBorders { get { return _commonBorders; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonFillingCollection CommonFillings { get { return _commonFillings; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonFontCollection CommonFonts { get { return _commonFonts; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonGradientCollection CommonGradients { get { return _commonGradients; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImageCollection CommonImages { get { return _commonImages; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonShadowCollection CommonShadows { get { return _commonShadows; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonShapeCollection CommonShapes { get { return _commonShapes; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonColorMapCollection ColorMaps { get { return _colorMaps; } }

		[C1Category("Templates"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommonImageMapCollection ImageMaps { get { return _imageMaps; } }

		/// <summary>
		/// The image template of that name, of this gauge or else of its container; null for none.
		/// </summary>
		internal CommonImage GetCommonImage(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			CommonImage ci = _commonImages[name];
			if (ci == null && _container != null)
				ci = _container.CommonImages[name];
			return ci;
		}

		[C1Category("Behavior"), DefaultValue(false)]
		[C1Description("C1GaugeBase.FaceAhead", "Indicates whether the face shapes are drawn after the faces of the other gauges.")]
		public bool FaceAhead
		{
			get { return _faceAhead; }
			set
			{
				if (_faceAhead != value)
				{
					_faceAhead = value;
					Redraw(true);
				}
			}
		}

		#endregion

		#region State

		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("C1GaugeBase.Visible", "Indicates whether the gauge is visible.")]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					if (_container != null)
						_container.Redraw(true);
				}
			}
		}

		[C1Category("Behavior"), DefaultValue(true)]
		[C1Description("C1GaugeBase.Enabled", "Indicates whether the gauge's items respond to the mouse.")]
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					Redraw(true);
				}
			}
		}

		/// <summary>Enabled and in an enabled control while drawn: its items can be hit.</summary>
		internal bool InnerEnabled
		{
			get { return _innerEnabled; }
			set { _innerEnabled = value; }
		}

		internal bool HasMutable { get; set; }

		internal bool ScaleInterim { get; set; }

		internal GaugePaintInfo PaintInfo
		{
			get { return _paintInfo ?? (_paintInfo = CreatePaintInfo()); }
		}

		internal abstract GaugePaintInfo CreatePaintInfo();

		/// <summary>
		/// Gets the bounds of the gauge in the control, as last drawn.
		/// </summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return _container == null ? Rectangle.Empty : PaintInfo.Bounds; }
		}

		/// <summary>
		/// Keeps the values of the scale sequences counted so far: background true is the state
		/// after the cached background, false the state before a shadow pass.
		/// </summary>
		internal void SaveLMs(bool background)
		{
			GaugePaintInfo pi = PaintInfo;
			GaugePaintInfo copy = CreatePaintInfo();
			copy.CopyFrom(pi.Labels, pi.Marks);
			if (background)
			{
				_savedLabels = copy.Labels;
				_savedMarks = copy.Marks;
			}
			else
			{
				_interimLabels = copy.Labels;
				_interimMarks = copy.Marks;
			}
		}

		internal void LoadLMs(bool background)
		{
			Dictionary<int, List<double>> labels = background ? _savedLabels : _interimLabels;
			Dictionary<int, List<double>> marks = background ? _savedMarks : _interimMarks;
			if (labels != null)
				PaintInfo.CopyFrom(labels, marks);
		}

		#endregion

		#region IFaceCoverOwner

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get { return this; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return _container; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw(invalidateCache);
		}

		bool IFaceCoverOwner.IsEnabled()
		{
			return _innerEnabled;
		}

		void IFaceCoverOwner.DrawFaceCover(Graphics g, ShapeCollection shapes)
		{
			GaugePaintInfo pi = PaintInfo;
			_spi.K = pi.K;
			foreach (C1GaugeBaseShape shape in shapes)
				if (shape.Visible)
				{
					shape.Viewport.UpdatePaintInfo(pi, _spi, shape.CenterPointX, shape.CenterPointY);
					if (!_spi.IsEmpty())
						shape.DrawShape(g, _spi);
				}
		}

		Region IFaceCoverOwner.GetRegion(C1GaugeFilledShape shape, double scaleFactor)
		{
			GaugePaintInfo pi = PaintInfo;
			BasePaintInfo spi = new BasePaintInfo();
			spi.K = pi.K;
			shape.Viewport.UpdatePaintInfo(pi, spi, shape.CenterPointX, shape.CenterPointY);
			return spi.IsEmpty() ? null : shape.GetRegion(spi, scaleFactor);
		}

		C1GaugeFilledShape IFaceCoverOwner.GetShape(string shapeName)
		{
			return GaugeUtil.GetShape(shapeName, _faceShapes, _coverShapes);
		}

		private C1Gauge Host
		{
			get { return _container == null ? null : _container.Host as C1Gauge; }
		}

		public event ItemEventHandler ItemClick;
		public event ItemEventHandler ItemDoubleClick;
		public event ItemEventHandler ItemMouseEnter;
		public event ItemEventHandler ItemMouseLeave;
		public event ItemMouseEventHandler ItemMouseMove;
		public event ItemMouseEventHandler ItemMouseDown;
		public event ItemMouseEventHandler ItemMouseUp;
		public event ItemEventHandler ItemStateChanged;
		public event MouseEventHandler MouseClick;
		public event MouseEventHandler MouseDoubleClick;

		// Item events are raised by the gauge, then by the control that shows it.
		internal void RaiseItemClick(object item)
		{
			if (ItemClick != null) ItemClick(this, new ItemEventArgs(item));
			if (Host != null) Host.RaiseItemClick(item);
		}

		internal void RaiseItemDoubleClick(object item)
		{
			if (ItemDoubleClick != null) ItemDoubleClick(this, new ItemEventArgs(item));
			if (Host != null) Host.RaiseItemDoubleClick(item);
		}

		internal void RaiseItemMouseEnter(object item)
		{
			if (ItemMouseEnter != null) ItemMouseEnter(this, new ItemEventArgs(item));
			if (Host != null) Host.RaiseItemMouseEnter(item);
		}

		internal void RaiseItemMouseLeave(object item)
		{
			if (ItemMouseLeave != null) ItemMouseLeave(this, new ItemEventArgs(item));
			if (Host != null) Host.RaiseItemMouseLeave(item);
		}

		internal void RaiseItemMouseMove(object item, MouseEventArgs e)
		{
			if (ItemMouseMove != null) ItemMouseMove(this, new ItemMouseEventArgs(item, e));
			if (Host != null) Host.RaiseItemMouseMove(item, e);
		}

		internal void RaiseItemMouseDown(object item, MouseEventArgs e)
		{
			if (ItemMouseDown != null) ItemMouseDown(this, new ItemMouseEventArgs(item, e));
			if (Host != null) Host.RaiseItemMouseDown(item, e);
		}

		internal void RaiseItemMouseUp(object item, MouseEventArgs e)
		{
			if (ItemMouseUp != null) ItemMouseUp(this, new ItemMouseEventArgs(item, e));
			if (Host != null) Host.RaiseItemMouseUp(item, e);
		}

		internal void RaiseItemStateChanged(object item)
		{
			if (ItemStateChanged != null) ItemStateChanged(this, new ItemEventArgs(item));
			if (Host != null) Host.RaiseItemStateChanged(item);
		}

		internal void RaiseMouseClick(MouseEventArgs e)
		{
			if (MouseClick != null) MouseClick(this, e);
		}

		internal void RaiseMouseDoubleClick(MouseEventArgs e)
		{
			if (MouseDoubleClick != null) MouseDoubleClick(this, e);
		}

		void IFaceCoverOwner.RaiseItemClick(object item) { RaiseItemClick(item); }
		void IFaceCoverOwner.RaiseItemDoubleClick(object item) { RaiseItemDoubleClick(item); }
		void IFaceCoverOwner.RaiseItemMouseEnter(object item) { RaiseItemMouseEnter(item); }
		void IFaceCoverOwner.RaiseItemMouseLeave(object item) { RaiseItemMouseLeave(item); }
		void IFaceCoverOwner.RaiseItemMouseMove(object item, MouseEventArgs e) { RaiseItemMouseMove(item, e); }
		void IFaceCoverOwner.RaiseItemMouseDown(object item, MouseEventArgs e) { RaiseItemMouseDown(item, e); }
		void IFaceCoverOwner.RaiseItemMouseUp(object item, MouseEventArgs e) { RaiseItemMouseUp(item, e); }
		void IFaceCoverOwner.RaiseItemStateChanged(object item) { RaiseItemStateChanged(item); }

		#endregion

		#region Labels

		/// <summary>
		/// Occurs before a label is drawn; the handler may change its text.
		/// </summary>
		public event FormatLabelEventHandler FormatLabel;

		internal void RaiseFormatLabel(FormatLabelEventArgs e)
		{
			if (FormatLabel != null)
				FormatLabel(this, e);
		}

		#endregion
	}
}
