/*
 * Describes one extra filled circle centered on the cap's pivot, sized in logical units and
 * painted with its own filling and gradient. A circle starts unowned; SetOwner links it to a cap,
 * and until then its redraw requests do nothing and its gauge and container lookups return null.
 * It round-trips through a capCircle XML element whose radius attribute and filling and gradient
 * children mirror those of the cap. Cloning copies the radius, filling and gradient but leaves the
 * clone without an owner.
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
	/// <para>Represents a cap circle.</para>
	/// </summary>
	public class C1GaugeCapCircle : ICloneable, IGaugeBrushOwner, IGaugeElementOwner
	{
		/// <summary>
		/// Null until SetOwner is called; every forwarding member below checks for that.
		/// </summary>
		private C1GaugeCap _owner;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private double _radius = 10d;

		/// <summary>
		/// Creates an empty instance of the C1GaugeCapCircle class.
		/// </summary>
		public C1GaugeCapCircle()
		{
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
		}

		#region Serialization
		internal virtual void Load(XmlNode node)
		{
			// The setter ignores negative values, so a negative radius in the XML keeps the
			// current one.
			Radius = XmlUtil.Read(node, "radius", 10d);

			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		internal virtual void Save(XmlWriter writer)
		{
			writer.WriteStartElement("capCircle");
			XmlUtil.Write(writer, "radius", Radius, 10d);
			if (ShouldSerializeFilling()) Filling.Save(writer, "filling");
			if (ShouldSerializeGradient()) Gradient.Save(writer, "gradient");
			writer.WriteEndElement();
		}
		#endregion

		#region Implementation: ICloneable
		object ICloneable.Clone()
		{
			// The clone gets its own filling and gradient objects with copied settings, and no
			// owner.
			C1GaugeCapCircle circle = new C1GaugeCapCircle();
			circle._radius = _radius;
			circle._filling.CopySettingsFrom(_filling);
			circle._gradient.CopySettingsFrom(_gradient);
			return circle;
		}
		#endregion

		#region Implementation: IGaugeElementOwner
		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get
			{
				if (_owner == null)
					return null;
				// Lookups are delegated to the owning cap, which answers from its radial gauge.
				return ((IGaugeElementOwner)_owner).Gauge;
			}
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get
			{
				if (_owner == null)
					return null;
				return ((IGaugeElementOwner)_owner).GaugeContainer;
			}
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}
		#endregion

		#region Implementation: IGaugeBrushOwner
		C1GaugeFilling IGaugeBrushOwner.Filling { get { return Filling; } }
		C1GaugeGradient IGaugeBrushOwner.Gradient { get { return Gradient; } }
		#endregion

		#region Properties
		/// <summary>
		/// <para>Gets the owner of this instance.</para>
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public C1GaugeCap Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// <para>Gets or sets the circle radius.</para>
		/// </summary>
		/// <remarks>
		/// Use this property to specify the circle radius in logical coordinates.
		/// </remarks>
		[
		C1Category("Layout"),
		C1Description("C1GaugeCapCircle.Radius", "Specifies the circle radius in logical coordinates."),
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
				if (_radius != value && value >= 0d)
				{
					_radius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the filling settings.</para>
		/// <remarks>
		/// Use this property to specify filling settings for the circle.
		/// </remarks>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCapCircle.Filling", "Adjusts the interior filling of the circle."),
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
		/// <para>Gets or sets the gradient settings.</para>
		/// <remarks>
		/// Use this property to encapsulate properties of the color gradient for the circle.
		/// </remarks>
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("C1GaugeCapCircle.Gradient", "Encapsulates properties of a color gradient."),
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

		#endregion

		#region Non-public methods

		internal void SetOwner(C1GaugeCap owner)
		{
			_owner = owner;
		}

		internal void DrawCircle(Graphics g, RadialGaugePaintInfo rgi)
		{
			// Scales the logical radius by rgi.K and centers the square on (PX, PY). Example:
			// Radius 10, K 2 and center (100, 50) give r 20 and a rectangle at (80, 30) of size 40
			// by 40.
			double r = Radius * rgi.K;
			RectangleD rect = new RectangleD(rgi.PX - r, rgi.PY - r, r + r, r + r);
			Brush brush = Filling.CreateBrush(rect);
			// A null brush means nothing is filled; a created brush is disposed right after use.
			if (brush != null)
			{
				g.FillEllipse(brush, rect.ToRectangleF());
				brush.Dispose();
			}
		}

		internal void Redraw()
		{
			// Requests go through the cap, so they are dropped when the circle is unowned or its
			// cap is hidden.
			if (_owner != null)
				_owner.Redraw();
		}

		#endregion
	}
}
