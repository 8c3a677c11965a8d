/*
 * Holds one gauge element's shadow settings in one of two modes. A root instance keeps concrete
 * values seeded from the static Default. A non-root instance uses NaN, Color.Empty and false to
 * mean "not set here". Setters enforce those modes and ask the owner to redraw, and Load and Save
 * round-trip only values that differ from the mode's defaults. UpdateIntValues then resolves the
 * values used for drawing: it prefers a named common shadow, fills unset values from the
 * container's Shadow, scales offsets by the container's K and folds opacity into the color's
 * alpha.
 */
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using C1.Win.Gauge.Localization;
using C1.Framework;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a shadow definitions.
	/// </summary>
	public class C1GaugeShadow
	{
		/// <summary>
		/// Creates a new instance of the <see cref="C1.Win.Gauge.C1GaugeShadow"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeShadow()
		{
		}

		/// <summary>
		/// For a root every field is copied from Default, so nothing starts unset; a non-root keeps
		/// the NaN and Empty field initializers and Visible false.
		/// </summary>
		internal C1GaugeShadow(IGaugeElementOwner owner, bool isRoot)
		{
			_owner = owner;

			if (isRoot)
			{
				_opacity = Default._opacity;
				_color = Default._color;
				_offsetX = Default._offsetX;
				_offsetY = Default._offsetY;
				_visible = Default._visible;
				_isRoot = true;
			}
		}

		#region Loading & saving

		internal void Load(XmlNode node)
		{
			CommonShadowName = XmlUtil.Read(node, "commonShadowName", string.Empty);
			// Missing attributes fall back to the mode's default, which is Default's values for a
			// root and NaN or false for a non-root. Values go through the setters, so a value the
			// setter refuses leaves the previous one in place.
			Opacity = XmlUtil.Read(node, "opacity", _isRoot ? Default._opacity : double.NaN);

			string colorStr = XmlUtil.Read(node, "color", string.Empty);

			if (colorStr.Length > 0)
			{
				Color = GaugeUtil.ParseColor(colorStr);
			}
			else
			{
				// An absent color resets to Default's color for a root and to Empty for a
				// non-root, so a reload never keeps the earlier color.
				ResetColor();
			}

			OffsetX = XmlUtil.Read(node, "offsetX", _isRoot ? Default._offsetX : double.NaN);
			OffsetY = XmlUtil.Read(node, "offsetY", _isRoot ? Default._offsetY : double.NaN);
			Visible = XmlUtil.Read(node, "visible", _isRoot ? Default._visible : false);
		}

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlUtil.Write(writer, "commonShadowName", CommonShadowName, string.Empty);

			// Each ShouldSerialize check skips values equal to the mode's default, which Load's
			// fallbacks restore from the shorter element.
			if (this.ShouldSerializeOpacity())
			{
				writer.WriteAttributeString("opacity", Opacity.ToString(CultureInfo.InvariantCulture));
			}

			if (this.ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtil.FormatColor(Color));
			}

			if (this.ShouldSerializeOffsetX())
			{
				writer.WriteAttributeString("offsetX", OffsetX.ToString(CultureInfo.InvariantCulture));
			}

			if (this.ShouldSerializeOffsetY())
			{
				writer.WriteAttributeString("offsetY", OffsetY.ToString(CultureInfo.InvariantCulture));
			}

			if (this.ShouldSerializeVisible())
			{
				writer.WriteAttributeString("visible", Visible.ToString());
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies raw fields with no redraw and leaves _owner and _isRoot alone, so a root can
		/// receive NaN or Empty values this way that its own setters would refuse.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeShadow shadow)
		{
			_commonShadowName = shadow._commonShadowName;
			_opacity = shadow._opacity;
			_color = shadow._color;
			_offsetX = shadow._offsetX;
			_offsetY = shadow._offsetY;
			_visible = shadow._visible;
		}

		#endregion

		#region Properties

		[Browsable(false)]
		[DefaultValue("")]
		public string CommonShadowName
		{
			get
			{
				return _commonShadowName;
			}

			set
			{
				if (value == null)
				{
					value = string.Empty;
				}

				if (_commonShadowName != value)
				{
					_commonShadowName = value;
					// A name change always redraws, because the named common shadow supplies its
					// own Visible as well as its look.
					this.Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value determining the opacity of the shadow.<br/>
		/// Allowed values are from 0.0 (transparent) to 1.0 (dark).
		/// </summary>
		[C1Description("C1GaugeShadow.Opacity")]
		[TypeConverter(typeof(OpacityWithNaNConverter))]
		[NotifyParentProperty(true)]
		public double Opacity
		{
			get
			{
				return _opacity;
			}

			set
			{
				// Accepts only 0 to 1, plus NaN on a non-root, where NaN means take the
				// container's shadow opacity; a value such as 1.5 is silently ignored. A change
				// redraws only while this shadow is visible.
				if (_opacity != value && ((value >= 0 && value <= 1) || (_isRoot == false && double.IsNaN(value))))
				{
					_opacity = value;
					RedrawIfVisible();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeOpacity()
		{
			if (_isRoot == false)
			{
				return (double.IsNaN(_opacity) == false);
			}

			return (_opacity != Default._opacity);
		}

		/// <remarks/>
		protected void ResetOpacity()
		{
			if (_isRoot)
			{
				Opacity = Default._opacity;
			}
			else
			{
				Opacity = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the color of the shadow.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Let it be C1")]
		[C1Description("C1GaugeShadow.Color")]
		[NotifyParentProperty(true)]
		public Color Color
		{
			get
			{
				return _color;
			}

			set
			{
				// A root refuses Color.Empty because it has nothing to fall back to; on a non-root
				// Empty is resolved later from the container's Shadow.
				if (_color != value && (_isRoot == false || value.IsEmpty == false))
				{
					_color = value;
					RedrawIfVisible();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeColor()
		{
			if (_isRoot == false)
			{
				return (_color != Color.Empty);
			}

			return (_color != Default._color);
		}

		/// <remarks/>
		protected void ResetColor()
		{
			if (_isRoot)
			{
				Color = Default._color;
			}
			else
			{
				Color = Color.Empty;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the X offset of the shadow.
		/// </summary>
		[C1Description("C1GaugeShadow.OffsetX")]
		[NotifyParentProperty(true)]
		public double OffsetX
		{
			get
			{
				return _offsetX;
			}

			set
			{
				// NaN is refused on a root for the same reason. Offsets are stored unscaled and
				// multiplied by the container's K only in UpdateIntValues.
				if (_offsetX != value && (_isRoot == false || double.IsNaN(value) == false))
				{
					_offsetX = value;
					RedrawIfVisible();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeOffsetX()
		{
			if (_isRoot == false)
			{
				return (double.IsNaN(_offsetX) == false);
			}

			return (_offsetX != Default._offsetX);
		}

		/// <remarks/>
		protected void ResetOffsetX()
		{
			if (_isRoot)
			{
				OffsetX = Default._offsetX;
			}
			else
			{
				OffsetX = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets a value determining the Y offset of the shadow.
		/// </summary>
		[C1Description("C1GaugeShadow.OffsetY")]
		[NotifyParentProperty(true)]
		public double OffsetY
		{
			get
			{
				return _offsetY;
			}

			set
			{
				if (_offsetY != value && (_isRoot == false || double.IsNaN(value) == false))
				{
					_offsetY = value;
					RedrawIfVisible();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeOffsetY()
		{
			if (_isRoot == false)
			{
				return (double.IsNaN(_offsetY) == false);
			}

			return (_offsetY != Default._offsetY);
		}

		/// <remarks/>
		protected void ResetOffsetY()
		{
			if (_isRoot)
			{
				OffsetY = Default._offsetY;
			}
			else
			{
				OffsetY = double.NaN;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the shadow is visible.
		/// </summary>
		[C1Description("C1GaugeShadow.Visible")]
		[NotifyParentProperty(true)]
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
					// Visibility changes redraw unconditionally, since hiding a shadow must
					// repaint too.
					this.Redraw();
				}
			}
		}

		/// <remarks/>
		protected bool ShouldSerializeVisible()
		{
			if (_isRoot == false)
			{
				// A non-root writes visible only when true, which matches Load's false default for
				// a missing attribute.
				return _visible;
			}

			return (_visible != Default._visible);
		}

		/// <remarks/>
		protected void ResetVisible()
		{
			if (_isRoot)
			{
				Visible = Default._visible;
			}
			else
			{
				Visible = false;
			}
		}

		#endregion

		#region Internals

		internal IGaugeElementOwner OwnerInner
		{
			get
			{
				return _owner;
			}
		}

		private void Redraw()
		{
			if (_owner != null)
			{
				_owner.Redraw(true);
			}
		}

		/// <summary>
		/// Settings other than Visible and CommonShadowName only change how the shadow looks, so a
		/// hidden shadow skips the repaint.
		/// </summary>
		private void RedrawIfVisible()
		{
			if (_owner != null && Visible)
			{
				_owner.Redraw(true);
			}
		}

		internal double OffsetXInt
		{
			get
			{
				return _offsetXInt;
			}
		}

		internal double OffsetYInt
		{
			get
			{
				return _offsetYInt;
			}
		}

		internal double OpacityInt
		{
			get
			{
				return _opacityInt;
			}
		}

		internal Color ColorInt
		{
			get
			{
				return _colorInt;
			}
		}

		#endregion

		#region Calculation of intermediate values

		/// <summary>
		/// Needs a non-null owner with a GaugeContainer, since both are dereferenced unchecked. It
		/// returns the effective visibility and leaves the resolved values for OffsetXInt,
		/// OffsetYInt, OpacityInt and ColorInt.
		/// </summary>
		internal bool UpdateIntValues()
		{
			CommonShadow cs = null;
			string csName = this.CommonShadowName;

			if (csName.Length > 0)
			{
				// The owning gauge's list is searched before the container's, so a gauge-level
				// name hides a container-level one.
				C1GaugeBase g = _owner.Gauge;

				if (g != null)
				{
					cs = g.CommonShadows[csName];
				}

				if (cs == null)
				{
					cs = _owner.GaugeContainer.CommonShadows[csName];
				}
			}

			bool visible;

			// A found common shadow replaces all of this instance's values, Visible included; any
			// NaN or Empty it gives still falls back below.
			if (cs != null)
			{
				_offsetXInt = cs.OffsetX;
				_offsetYInt = cs.OffsetY;
				_opacityInt = cs.Opacity;
				_colorInt = cs.Color;
				visible = cs.Visible;
			}
			else
			{
				_offsetXInt = OffsetX;
				_offsetYInt = OffsetY;
				_opacityInt = Opacity;
				_colorInt = Color;
				visible = Visible;
			}

			GaugeContainer c = _owner.GaugeContainer;

			// Fallback happens before scaling, so an inherited offset is scaled once: a container
			// OffsetX of 1 with K of 2 gives 2.
			if (double.IsNaN(_offsetXInt))
			{
				_offsetXInt = c.Shadow.OffsetX;
			}

			_offsetXInt *= c.ContainerInfo.K;

			if (double.IsNaN(_offsetYInt))
			{
				_offsetYInt = c.Shadow.OffsetY;
			}

			_offsetYInt *= c.ContainerInfo.K;

			if (_colorInt.IsEmpty)
			{
				_colorInt = c.Shadow.Color;
			}

			if (double.IsNaN(_opacityInt))
			{
				_opacityInt = c.Shadow.Opacity;
			}

			// Opacity becomes the rounded alpha byte: 0.2 gives (int)(51.0 + 0.5) = 51. At 1.0 the
			// color's own alpha is kept.
			if (_opacityInt < 1.0)
			{
				_colorInt = Color.FromArgb((int)(255.0 * _opacityInt + 0.5), _colorInt);
			}

			return visible;
		}

		#endregion

		#region Variables

		private IGaugeElementOwner _owner;
		private double _opacity = double.NaN;
		private double _offsetX = double.NaN;
		private double _offsetY = double.NaN;
		private string _commonShadowName = string.Empty;
		private Color _color = Color.Empty;

		private double _opacityInt;
		private double _offsetXInt;
		private double _offsetYInt;
		private Color _colorInt;

		private bool _visible;
		private bool _isRoot;

		private static readonly C1GaugeShadow Default;
		#endregion

		// Static constructor
		static C1GaugeShadow()
		{
			// Built as a non-root so the constructor never reads Default while it is still null.
			// Its fields are then set directly, bypassing the setters and their redraw.
			Default = new C1GaugeShadow(null, false);

			Default._opacity = 0.2;
			Default._color = Color.Black;
			Default._offsetX = 1;
			Default._offsetY = 1;
			Default._visible = true;

		}
	}

}
