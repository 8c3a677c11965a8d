/*
 * Holds the settings of the cap drawn over the pivot of a radial gauge's pointers. These settings
 * are visibility, hit-testability, whether it sits behind the pointers, radius, and nested border,
 * filling, gradient, custom image, shadow, extra circles and clipping shapes. The owning
 * C1RadialGauge creates the cap and does the real drawing through DrawPointerCap when
 * IRenderableItem.Render is called. Settings round-trip through XML: Load applies attributes and
 * then child elements, rebuilding the circle and clipping collections, while Save writes one cap
 * element and skips sub-objects whose ShouldSerialize check is false. Changes reach the owner
 * through Redraw, which repaints only while the cap is visible, so Visible itself calls the owner
 * directly.
 */
namespace C1.Win.Gauge
{
	using System;
	using System.ComponentModel;
	using System.Xml;
	using System.Drawing;
	using C1.Framework;
	using C1.Win.Gauge.Localization;

	/// <summary>
	/// <para>Represents the pointer's cap.</para>
	/// </summary>
	public class C1GaugeCap : IGaugeHitTestableItem, IGaugeBrushOwner, IGaugeElementOwner, IRenderableItem
	{
		/// <summary>
		/// The radial gauge that created this cap; it is set once in the constructor and is the
		/// target of every redraw, hit-test owner query and draw call.
		/// </summary>
		private C1RadialGauge _owner;
		private C1GaugeCustomImage _customImage;
		private C1GaugeBorder _border;
		private ClippingCollection _clippings;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private CapCircleCollection _moreCircles;
		private C1GaugeShadow _shadow;
		/// <summary>
		/// The default 10 is repeated in the DefaultValue attribute and in LoadAttributes and
		/// SaveAttributes; all four must change together or saved files and the designer will
		/// disagree.
		/// </summary>
		private double _radius = 10d;
		private bool _visible = true;
		private bool _hitTestable = true;
		private bool _behindPointers = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner"></param>
		internal C1GaugeCap(C1RadialGauge owner)
		{
			// Each sub-object is given this cap as its owner, so their change notifications come
			// back through the IGaugeElementOwner and IGaugeBrushOwner members below.
			_owner = owner;
			_customImage = new C1GaugeCustomImage(this);
			_border = new C1GaugeBorder(this);
			_clippings = new ClippingCollection(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_moreCircles = new CapCircleCollection(this);
			_shadow = new C1GaugeShadow(this, false);
		}

		/// <summary>
		/// Only the custom image is disposed here; no other child object is touched.
		/// </summary>
		internal void Dispose()
		{
			_customImage.Dispose();
		}

		/// <summary>
		/// Loads state from a XmlDocument instance.
		/// </summary>
		/// <param name="doc">document which to load state info from</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Load(XmlDocument doc)
		{
			// With the document as context, the "cap" path matches only a root element of that
			// name; when it is absent nothing is loaded and every current setting is kept.
			XmlNode node = doc.SelectSingleNode("cap");
			if (node != null)
			{
				Load(node);
			}
		}

		internal void Load(XmlNode node)
		{
			// Attributes are applied before child elements.
			LoadAttributes(node);
			LoadElements(node);
		}

		internal void LoadAttributes(XmlNode node)
		{
			// The fallback values passed here are the same defaults Save passes to XmlUtil.Write
			// and the DefaultValue attributes declare, so a value omitted on save comes back as
			// that default.
			Visible = XmlUtil.Read(node, "visible", true);
			HitTestable = XmlUtil.Read(node, "hitTestable", true);
			BehindPointers = XmlUtil.Read(node, "behindPointers", false);
			// This goes through the Radius setter, so a negative radius in the XML is ignored and
			// the previous radius stays.
			Radius = XmlUtil.Read(node, "radius", 10d);
		}

		internal void LoadElements(XmlNode node)
		{
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
			Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));
			// Clearing first makes loading replace the circles rather than append to those already
			// present.
			MoreCircles.Clear();
			foreach (XmlNode circleNode in node.SelectNodes("moreCircles/capCircle"))
			{
				// The circle is put into the collection before its settings are loaded, so it is
				// already in place when its setters raise redraw requests.
				C1GaugeCapCircle circle = new C1GaugeCapCircle();
				MoreCircles.Add(circle);
				circle.Load(circleNode);
			}

			// As with circles, clippings are cleared so the XML fully defines the set; no clipping
			// nodes leaves the collection empty.
			Clippings.Clear();
			foreach (XmlNode clippingNode in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clip = new C1GaugeClipping();
				Clippings.Add(clip);
				clip.Load(clippingNode);
			}
		}

		/// <summary>
		/// Saves state to a XmlTextWriter instance.
		/// </summary>
		/// <param name="writer">A XmlTextWriter instance which represents document which to save the state to.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(XmlWriter writer)
		{
			// Attributes must be written before any child element, because an XmlWriter cannot add
			// attributes to an element once its content has started.
			writer.WriteStartElement("cap");
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		internal void SaveAttributes(XmlWriter writer)
		{
			XmlUtil.Write(writer, "visible", Visible, true);
			XmlUtil.Write(writer, "hitTestable", HitTestable, true);
			XmlUtil.Write(writer, "behindPointers", BehindPointers, false);
			XmlUtil.Write(writer, "radius", Radius, 10d);
		}

		internal void SaveElements(XmlWriter writer)
		{
			// Each child is written only when its ShouldSerialize check is true. The two
			// collections are written only when non-empty, which LoadElements reads back as an
			// empty collection.
			if (ShouldSerializeBorder()) Border.Save(writer, "border");
			if (ShouldSerializeFilling()) Filling.Save(writer, "filling");
			if (ShouldSerializeGradient()) Gradient.Save(writer, "gradient");
			if (ShouldSerializeCustomImage()) CustomImage.Save(writer, "customImage");
			if (ShouldSerializeShadow()) Shadow.Save(writer, "shadow");
			if (ShouldSerializeMoreCircles())
			{
				writer.WriteStartElement("moreCircles");
				foreach (C1GaugeCapCircle circle in MoreCircles)
				{
					circle.Save(writer);
				}
				writer.WriteEndElement();
			}

			if (ShouldSerializeClippings())
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clip in Clippings)
				{
					clip.Save(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Fields are assigned directly, bypassing the setters, so no redraw is requested and no
		/// state-list entry is made during the copy.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeCap cap)
		{
			_visible = cap._visible;
			_hitTestable = cap._hitTestable;
			_behindPointers = cap._behindPointers;
			_radius = cap._radius;

			_border.CopySettingsFrom(cap._border);
			_filling.CopySettingsFrom(cap._filling);
			_gradient.CopySettingsFrom(cap._gradient);
			_customImage.CopySettingsFrom(cap._customImage);
			_shadow.CopySettingsFrom(cap._shadow);

			// Circles and clippings are appended as clones without clearing this cap's collections
			// first, so any existing entries stay and the two caps never share an item.
			foreach (C1GaugeCapCircle circle in cap._moreCircles)
			{
				_moreCircles.Add((C1GaugeCapCircle)((ICloneable)circle).Clone());
			}
			foreach (C1GaugeClipping clip in cap._clippings)
			{
				_clippings.Add((C1GaugeClipping)((ICloneable)clip).Clone());
			}
		}

		#region Implementation: IGaugeHitTestableItem
		/// <summary>
		/// Requires both the cap's own flag and the owner's InnerEnabled; see IsHitTestable.
		/// </summary>
		bool IGaugeHitTestableItem.IsHitTestable()
		{
			return IsHitTestable();
		}

		IFaceCoverOwner IGaugeHitTestableItem.GetOwner()
		{
			return _owner;
		}
		#endregion

		#region Implementation: IGaugeBrushOwner
		C1GaugeFilling IGaugeBrushOwner.Filling { get { return Filling; } }
		C1GaugeGradient IGaugeBrushOwner.Gradient { get { return Gradient; } }
		#endregion

		#region implementation: IGaugeElementOwner
		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get { return _owner; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get { return _owner.GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}
		#endregion

		#region Implementation: IRenderableItem
		/// <summary>
		/// In the shadow pass the cap is drawn only when the shadow's integer opacity is above
		/// zero, e.g. OpacityInt 0 skips it. The normal pass always calls the owner.
		/// </summary>
		void IRenderableItem.Render(Graphics g, bool shadow)
		{
			if (!shadow || _shadow.OpacityInt > 0)
				_owner.DrawPointerCap(g, shadow);
		}

		bool IRenderableItem.HasShadow()
		{
			return _shadow.UpdateIntValues();
		}
		#endregion

		#region Public properties

		/// <summary>
		/// <para>Gets the owner of this instance.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1RadialGauge Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// <para>Gets or sets whether the pointer cap can be hit-tested.</para>
		/// </summary>
		/// <remarks>If HitTestable is set to true, the ballistics support method 
		/// is called, and the scale value the pointer points to is calculated. 
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeCap.HitTestable", "Indicates whether the pointer cap can be hit-tested."),
		DefaultValue(true)
		]
		public bool HitTestable
		{
			get
			{
				return _hitTestable;
			}
			set
			{
				// Unchanged values return early, so repeated assignments add no state-list entries
				// or repaints.
				if (_hitTestable != value)
				{
					_hitTestable = value;
					// While the owner is enabled, the change is also recorded in the container's
					// state list before the repaint.
					if (_owner.InnerEnabled)
					{
						GaugeContainer cont = _owner.GaugeContainer;
						if (cont != null)
							cont.AppendToStateList(_owner, this, false);
					}
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the logical radius of the pointer cap.</para>
		/// </summary>
		/// <remarks>
		/// Use this property to define the logical radius of the pointer cap.
		/// </remarks>
		[
		C1Category("Layout"),
		C1Description("C1GaugeCap.Radius", "Specifies the logical radius of the pointer cap."),
		DefaultValue(10d)
		]
		public double Radius
		{
			get
			{
				return _radius;
			}
			set
			{
				// Negative or unchanged values are silently ignored; zero is accepted. For
				// example, assigning -5 leaves the radius at 10.
				if (_radius != value && value >= 0d)
				{
					_radius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the properties of the pointer cap border.</para>
		/// </summary>
		/// <remarks>
		/// The <b>Border</b> property is used to set Border settings of the pointer cap.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.Border", "The properties of the pointer cap border."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(BorderExpandableConverter))
		]
		public C1GaugeBorder Border
		{
			get { return _border; }
			set 
			{
				// A null assignment is ignored. Otherwise the settings are copied into the
				// existing border, so the Border reference never changes and the assigned object
				// stays separate from the cap.
				if (value != null)
				{
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeBorder()
		{
			// ShouldSerializeX and ResetX follow the naming pattern the .NET designer looks up by
			// reflection for the property X.
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		/// <exclude/>
		protected void ResetBorder()
		{
			// Resetting only clears the common-border name on the existing border object.
			_border.CommonBorderName = string.Empty;
		}

		/// <summary>
		/// <para>Gets or sets the clipping region for the pointer cap.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.Clippings", "Collection of shapes that form the clipping region."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ClippingCollection Clippings
		{
			get
			{
				return _clippings;
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeClippings()
		{
			// The collection is serialized only when it holds at least one clipping.
			return (_clippings.Count > 0);
		}

		/// <summary>
		/// <para>Gets or sets the filling settings of the pointer cap.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.Filling", "Adjusts the interior filling of the pointer cap."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(FillingExpandableConverter))
		]
		public C1GaugeFilling Filling
		{
			get { return _filling; }
			set
			{
				if (value != null)
				{
					// Like Border, the value is copied in rather than stored, so the Filling
					// reference stays the same.
					_filling.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeFilling()
		{
			return GaugeUtil.ShouldSerializeObject(_filling);
		}

		/// <exclude/>
		protected void ResetFilling()
		{
			_filling.CommonFillingName = string.Empty;
		}

		/// <summary>
		/// <para>Gets or sets the gradient settings of the pointer cap.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.Gradient", "Encapsulates properties of a color gradient."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GradientExpandableConverter))
		]
		public C1GaugeGradient Gradient
		{
			get { return _gradient; }
			set
			{
				if (value != null)
				{
					_gradient.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtil.ShouldSerializeObject(_gradient);
		}

		/// <exclude/>
		protected void ResetGradient()
		{
			_gradient.CommonGradientName = string.Empty;
		}

		/// <summary>
		/// <para>Gets the collection of circles for the pointer cap.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.MoreCircles", "Collection of circles for the pointer cap."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public CapCircleCollection MoreCircles
		{
			get { return _moreCircles; }
		}

		/// <exclude/>
		protected bool ShouldSerializeMoreCircles()
		{
			// The collection is serialized only when it holds at least one circle.
			return _moreCircles.Count > 0;
		}

		/// <summary>
		/// <para>Gets or sets the custom image for the pointer cap.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.CustomImage", "The custom image to draw on the pointer cap."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(CustomImageExpandableConverter))
		]
		public C1GaugeCustomImage CustomImage
		{
			get { return _customImage; }
			set
			{
				if (value != null)
				{
					// Like Border, the value is copied in rather than stored, so the CustomImage
					// reference stays the same.
					_customImage.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtil.ShouldSerializeObject(_customImage);
		}

		/// <exclude/>
		protected void ResetCustomImage()
		{
			_customImage.CommonImageName = string.Empty;
		}

		/// <summary>
		/// <para>Gets the shadow settings.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.Shadow", "Encapsulates properties of the pointer cap shadow."),
		RefreshProperties(RefreshProperties.All),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ShadowExpandableConverter))
		]
		public C1GaugeShadow Shadow
		{
			get { return _shadow; }
			set 
			{
				if( value != null)
				{
					// Like Border, the value is copied in rather than stored, so the Shadow
					// reference stays the same.
					_shadow.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeShadow()
		{
			return GaugeUtil.ShouldSerializeObject(_shadow);
		}

		/// <exclude/>
		protected void ResetShadow()
		{
			_shadow.CommonShadowName = string.Empty;
		}

		/// <summary>
		/// <para>Gets or sets whether the pointer cap should appear behind the Gauge pointers.</para>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCap.BehindPointers", "Indicates whether the pointer cap should appear behind the Gauge pointers."),
		DefaultValue(false)
		]
		public bool BehindPointers
		{
			get 
			{
				return _behindPointers; 
			}
			set
			{
				// Unchanged values return early; a real change asks for a repaint.
				if (_behindPointers != value)
				{
					_behindPointers = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets whether the pointer cap is visible.</para>
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1GaugeCap.Visible", "Indicates whether the pointer cap is visible."),
		DefaultValue(true)
		]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible = value;
					if (_owner.InnerEnabled)
					{
						GaugeContainer cont = _owner.GaugeContainer;
						if (cont != null)
							cont.AppendToStateList(_owner, this, false);
					}
					// The owner is called directly instead of Redraw(), which skips hidden caps;
					// going through Redraw() would leave a just-hidden cap on screen.
					_owner.Redraw(false);
				}
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Retrieves the String that represents this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Example: the type name "C1.Win.Gauge.C1GaugeCap" becomes "C1GaugeCap". An owner
			// named "radial1" then gives "C1GaugeCap [radial1.Cap]", and an empty owner name
			// leaves just "C1GaugeCap".
			string result = GetType().ToString();
			result = result.Substring(result.LastIndexOf('.') + 1);
			string name = _owner.Name;
			if (name.Length > 0)
				result = string.Format("{0} [{1}.Cap]", result, name);
			return result;
		}
		#endregion

		#region Non-public methods

		internal bool IsHitTestable()
		{
			// A cap is hit-testable only when its own flag is set and the owning gauge is
			// InnerEnabled.
			return _hitTestable && _owner.InnerEnabled;
		}

		/// <summary>
		/// Repaint requests from a hidden cap are dropped, since nothing of it is on screen.
		/// </summary>
		internal void Redraw()
		{
			if (Visible)
				_owner.Redraw(false);
		}

		#endregion
	}
}
