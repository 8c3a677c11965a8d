/*
 * Holds the adjustable outline of a gauge pointer or mark as two caps, start and end, each with a
 * width, cap angle, corner radius and an optional swell (angle, width, length), and turns those
 * numbers into a GraphicsPath. Every public setter first calls EnsureCustomShape, which switches
 * the owner into custom-shape mode, then validates the value and asks the owner to redraw when it
 * changed. Load, Save, ResetShape and the ShouldSerialize/Reset pairs all share the same defaults:
 * widths 5, everything else 0, radius scaling on. LoadPredefinedShape fills the fields from a
 * preset while keeping the previous overall width. CreatePath may take its numbers from a named
 * common shape instead, rescales them to this shape's MaxWidth, and traces one long edge, the end
 * cap, the mirrored edge and the start cap.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	public class C1GaugeCustomShape
    {
		#region Fields

		/// <summary>
		/// EnsureCustomShape and Redraw skip their work while this is null, which is the state left
		/// by the public parameterless constructor.
		/// </summary>
		private ICustomShapeOwner _owner = null;
		/// <summary>
		/// Full widths of the two caps, never negative through the setters; CreatePath halves them
		/// because the outline is mirrored about X = 0.
		/// </summary>
		private double _startWidth = 5d;
		private double _endWidth = 5d;
		/// <summary>
		/// Cap angles in degrees; the setters only accept values strictly between -90 and 90, and
		/// the sign picks whether CreatePath shortens or lengthens the body.
		/// </summary>
		private double _startAngle = 0d;
		private double _endAngle = 0d;
		/// <summary>
		/// Corner radii; only NaN is rejected, so negative values are kept, and a negative radius
		/// with a zero cap angle becomes a circular cap in CreatePath.
		/// </summary>
		private double _startRadius = 0d;
		private double _endRadius = 0d;
		/// <summary>
		/// Swell angles in degrees, held to the same open range (-90, 90) as the cap angles.
		/// </summary>
		private double _startSwellAngle = 0d;
		private double _endSwellAngle = 0d;
		/// <summary>
		/// Swell widths and lengths are non-negative; a zero swell width disables that swell in
		/// CreatePath regardless of its length.
		/// </summary>
		private double _startSwellWidth = 0d;
		private double _endSwellWidth = 0d;
		private double _startSwellLength = 0d;
		private double _endSwellLength = 0d;
		/// <summary>
		/// Empty means the shape uses its own fields; otherwise CreatePath looks this name up among
		/// the common shapes.
		/// </summary>
		private string _commonShapeName = string.Empty;
		/// <summary>
		/// Decide whether MaxWidth scaling and preset loading also multiply the corner radius, or
		/// leave it at its stored size.
		/// </summary>
		private bool _scaleStartRadius = true;
		private bool _scaleEndRadius = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless form for designers and serializers; the instance has no owner, so the
		/// setters store values without switching mode or redrawing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeCustomShape()
		{
		}
		/// <summary>
		/// Binds the shape to the owner whose mode, redraw, flip setting and common-shape
		/// collections the other members use.
		/// </summary>
		internal C1GaugeCustomShape(ICustomShapeOwner owner)
		{
			_owner = owner;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// A missing attribute falls back to the default shown. Values go through the public
		/// setters, so an out-of-range value keeps the previous one, the owner is switched into
		/// custom mode, and each change requests a redraw.
		/// </summary>
		internal void Load(XmlNode node)
		{
			CommonShapeName = XmlUtil.Read(node, "commonShapeName", string.Empty);
			ScaleStartRadius = XmlUtil.Read(node, "scaleStartRadius", true);
			ScaleEndRadius = XmlUtil.Read(node, "scaleEndRadius", true);
			StartAngle = XmlUtil.Read(node, "startAngle", 0d);
			StartRadius = XmlUtil.Read(node, "startRadius", 0d);
			StartWidth = XmlUtil.Read(node, "startWidth", 5d);
			EndAngle = XmlUtil.Read(node, "endAngle", 0d);
			EndRadius = XmlUtil.Read(node, "endRadius", 0d);
			EndWidth = XmlUtil.Read(node, "endWidth", 5d);
			StartSwellAngle = XmlUtil.Read(node, "startSwellAngle", 0d);
			StartSwellLength = XmlUtil.Read(node, "startSwellLength", 0d);
			StartSwellWidth = XmlUtil.Read(node, "startSwellWidth", 0d);
			EndSwellAngle = XmlUtil.Read(node, "endSwellAngle", 0d);
			EndSwellLength = XmlUtil.Read(node, "endSwellLength", 0d);
			EndSwellWidth = XmlUtil.Read(node, "endSwellWidth", 0d);
		}

		/// <summary>
		/// Writes one element under the given name, passing each value with the same default that
		/// Load reads back.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			XmlUtil.Write(writer, "commonShapeName", CommonShapeName, string.Empty);
			XmlUtil.Write(writer, "scaleStartRadius", ScaleStartRadius, true);
			XmlUtil.Write(writer, "scaleEndRadius", ScaleEndRadius, true);
			XmlUtil.Write(writer, "startAngle", StartAngle, 0d);
			XmlUtil.Write(writer, "startRadius", StartRadius, 0d);
			XmlUtil.Write(writer, "startWidth", StartWidth, 5d);
			XmlUtil.Write(writer, "endAngle", EndAngle, 0d);
			XmlUtil.Write(writer, "endRadius", EndRadius, 0d);
			XmlUtil.Write(writer, "endWidth", EndWidth, 5d);
			XmlUtil.Write(writer, "startSwellAngle", StartSwellAngle, 0d);
			XmlUtil.Write(writer, "startSwellLength", StartSwellLength, 0d);
			XmlUtil.Write(writer, "startSwellWidth", StartSwellWidth, 0d);
			XmlUtil.Write(writer, "endSwellAngle", EndSwellAngle, 0d);
			XmlUtil.Write(writer, "endSwellLength", EndSwellLength, 0d);
			XmlUtil.Write(writer, "endSwellWidth", EndSwellWidth, 0d);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the fields directly, bypassing the setters, so nothing is validated, the owner's
		/// mode is left alone and no redraw is requested; cs must not be null.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeCustomShape cs)
		{
			_commonShapeName = cs._commonShapeName;
			_scaleStartRadius = cs._scaleStartRadius;
			_scaleEndRadius = cs._scaleEndRadius;
			_startAngle = cs._startAngle;
			_startRadius = cs._startRadius;
			_startWidth = cs._startWidth;
			_endAngle = cs._endAngle;
			_endRadius = cs._endRadius;
			_endWidth = cs._endWidth;
			_startSwellAngle = cs._startSwellAngle;
			_startSwellLength = cs._startSwellLength;
			_startSwellWidth = cs._startSwellWidth;
			_endSwellAngle = cs._endSwellAngle;
			_endSwellLength = cs._endSwellLength;
			_endSwellWidth = cs._endSwellWidth;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Larger of the two cap widths; swell and radius sizes are rescaled relative to it.
		/// </summary>
		internal double MaxWidth
		{
			get
			{
				return Math.Max(_startWidth, _endWidth);
			}
			// Negative or unchanged values are ignored. If the current or new width is zero no
			// ratio exists, so both widths are simply set to the value and nothing else moves;
			// otherwise every length is scaled. Example: widths 4 and 2 set to 8 gives k = 2,
			// widths 8 and 4, swells doubled and radii doubled where enabled. No EnsureCustomShape
			// call happens here.
			set
			{
				var max = MaxWidth;
				if (max != value && value >= 0)
				{
					if (max == 0 || value == 0)
					{
						_startWidth = value;	
						_endWidth = value;
					}
					else
					{
						ScaleDimensions(value / max);
					}
					Redraw();
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid; null is stored as an empty string, and a redraw happens
		/// only when the name actually changes.
		/// </summary>
		[Browsable(false)]
		[DefaultValue("")]
		public string CommonShapeName
		{ 
			get { return _commonShapeName; }
			set 
			{
				EnsureCustomShape();
				if (value == null)
					value = string.Empty;
				if (_commonShapeName != value)
				{
					_commonShapeName = value;
					Redraw();
				}
			}
		}

        [C1Description("C1GaugeCustomShape.ScaleStartRadius", "Indicates whether the value of the StartRadius property should be scaled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool ScaleStartRadius 
		{ 
			get { return _scaleStartRadius;} 
			// Stores the flag without a redraw, since the flag only matters the next time the
			// dimensions are scaled.
			set 
			{ 
				EnsureCustomShape();
				_scaleStartRadius = value;
			} 
		}

        [C1Description("C1GaugeCustomShape.ScaleEndRadius", "Indicates whether the value of the EndRadius property should be scaled.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool ScaleEndRadius 
		{ 
			get { return _scaleEndRadius; } 
			set 
			{
				EnsureCustomShape();
				_scaleEndRadius = value;
			} 
		}

		/// <summary>
		/// Follows the ComponentModel ShouldSerializeX/ResetX pattern: the value is persisted only
		/// while the owner is in custom-shape mode and differs from its default. The Reset methods
		/// go through the setters, so they also switch the owner into custom mode.
		/// </summary>
		protected bool ShouldSerializeScaleStartRadius() 
		{
			return (_owner.IsCustomShape && !ScaleStartRadius);
		}

		protected void ResetScaleStartRadius()
		{
			ScaleStartRadius = true;
		}

		protected bool ShouldSerializeScaleEndRadius()
		{
			return (_owner.IsCustomShape && !ScaleEndRadius);
		}

		protected void ResetScaleEndRadius()
		{
			ScaleEndRadius = true;
		}

        [C1Description("C1GaugeCustomShape.StartAngle", "Specifies the angle of the start cap (between -90 and 90).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartAngle 
		{ 
			get { return _startAngle; } 
			// Bounds are exclusive, so exactly 90 or -90 is dropped without any error and the old
			// angle remains.
			set 
			{
				EnsureCustomShape();
				if (_startAngle != value && value > -90 && value < 90)
				{
					_startAngle = value;
					Redraw();
				}
			} 
		}

		protected bool ShouldSerializeStartAngle()
		{
			return (_owner.IsCustomShape && StartAngle != 0);
		}

		protected void ResetStartAngle()
		{
			StartAngle = 0;
		}

        [C1Description("C1GaugeCustomShape.StartRadius", "Specifies the logical radius of the start cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartRadius 
		{ 
			get { return _startRadius; } 
			// Negative and infinite radii pass this check; only NaN is refused.
			set 
			{
				EnsureCustomShape();
				if (_startRadius != value && !double.IsNaN(value))
				{
					_startRadius = value;
					Redraw();
				}
			} 
		}

		protected bool ShouldSerializeStartRadius()
		{
			return (_owner.IsCustomShape && StartRadius != 0);
		}

		protected void ResetStartRadius()
		{
			StartRadius = 0;
		}

        [C1Description("C1GaugeCustomShape.StartWidth", "Specifies the logical width of the start cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartWidth 
		{ 
			get { return _startWidth; } 
			// A zero width is allowed and makes CreatePath drop the corner radius on that cap.
			set 
			{
				EnsureCustomShape();
				if (_startWidth != value && value >= 0)
				{
					_startWidth = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeStartWidth()
		{
			return (_owner.IsCustomShape && StartWidth != 5);
		}

		protected void ResetStartWidth()
		{
			StartWidth = 5;
		}

        /// <summary>
        /// Same range and redraw rules as StartAngle, applied to the end cap.
        /// </summary>
        [C1Description("C1GaugeCustomShape.EndAngle", "Specifies the angle of the end cap (between -90 and 90).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndAngle 
		{ 
			get { return _endAngle; } 
			set 
			{
				EnsureCustomShape();
				if (_endAngle != value && value > -90 && value < 90)
				{
					_endAngle = value; 
					Redraw();
				}
			} 
		}

		protected bool ShouldSerializeEndAngle()
		{
			return (_owner.IsCustomShape && EndAngle != 0);
		}

		protected void ResetEndAngle()
		{
			EndAngle = 0;
		}

        /// <summary>
        /// Same rules as StartRadius, applied to the end cap.
        /// </summary>
        [C1Description("C1GaugeCustomShape.EndRadius", "Specifies the logical radius of the end cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndRadius 
		{ 
			get { return _endRadius; } 
			set 
			{
				EnsureCustomShape();
				if (_endRadius != value && !double.IsNaN(value))
				{
					_endRadius = value; 
					Redraw();
				}
			} 
		}

		protected bool ShouldSerializeEndRadius()
		{
			return (_owner.IsCustomShape && EndRadius != 0);
		}

		protected void ResetEndRadius()
		{
			EndRadius = 0;
		}

        [C1Description("C1GaugeCustomShape.EndWidth", "Specifies the logical width of the end cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndWidth 
		{ 
			get { return _endWidth; } 
			set 
			{
				EnsureCustomShape();
				if (_endWidth != value && value >= 0)
				{
					_endWidth = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeEndWidth()
		{
			return (_owner.IsCustomShape && EndWidth != 5);
		}

		protected void ResetEndWidth()
		{
			EndWidth = 5;
		}

        /// <summary>
        /// Swell angles share the cap-angle range; in CreatePath a positive swell angle adds length
        /// to the working budget and a negative one consumes it.
        /// </summary>
        [C1Description("C1GaugeCustomShape.StartSwellAngle", "Specifies the angle of the swell on the start cap (between -90 and 90).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartSwellAngle 
		{ 
			get { return _startSwellAngle; } 
			set 
			{
				EnsureCustomShape();
				if (_startSwellAngle != value && value > -90 && value < 90)
				{
					_startSwellAngle = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeStartSwellAngle()
		{
			return (_owner.IsCustomShape && StartSwellAngle != 0);
		}

		protected void ResetStartSwellAngle()
		{
			StartSwellAngle = 0;
		}

        [C1Description("C1GaugeCustomShape.EndSwellAngle", "Specifies the angle of the swell on the end cap (between -90 and 90).")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndSwellAngle 
		{ 
			get { return _endSwellAngle; } 
			set 
			{
				EnsureCustomShape();
				if (_endSwellAngle != value && value > -90 && value < 90)
				{
					_endSwellAngle = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeEndSwellAngle()
		{
			return (_owner.IsCustomShape && EndSwellAngle != 0);
		}

		protected void ResetEndSwellAngle()
		{
			EndSwellAngle = 0;
		}

        /// <summary>
        /// Swell lengths are non-negative; CreatePath clamps them to whatever body length the caps
        /// and swells leave.
        /// </summary>
        [C1Description("C1GaugeCustomShape.StartSwellLength", "Specifies the logical length of the swell on the start cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartSwellLength 
		{ 
			get { return _startSwellLength; } 
			set 
			{
				EnsureCustomShape();
				if (_startSwellLength != value && value >= 0)
				{
					_startSwellLength = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeStartSwellLength()
		{
			return (_owner.IsCustomShape && StartSwellLength != 0);
		}

		protected void ResetStartSwellLength()
		{
			StartSwellLength = 0;
		}

        [C1Description("C1GaugeCustomShape.EndSwellLength", "Specifies the logical length of the swell on the end cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndSwellLength 
		{ 
			get { return _endSwellLength; } 
			set 
			{
				EnsureCustomShape();
				if (_endSwellLength != value && value >= 0)
				{
					_endSwellLength = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeEndSwellLength()
		{
			return (_owner.IsCustomShape && EndSwellLength != 0);
		}

		protected void ResetEndSwellLength()
		{
			EndSwellLength = 0;
		}

        [C1Description("C1GaugeCustomShape.StartSwellWidth", "Specifies the logical width of the swell on the start cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double StartSwellWidth 
		{ 
			get { return _startSwellWidth; } 
			set 
			{
				EnsureCustomShape();
				if (_startSwellWidth != value && value >= 0)
				{
					_startSwellWidth = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeStartSwellWidth()
		{
			return (_owner.IsCustomShape && StartSwellWidth != 0);
		}

		protected void ResetStartSwellWidth()
		{
			StartSwellWidth = 0;
		}

        [C1Description("C1GaugeCustomShape.EndSwellWidth", "Specifies the logical width of the swell on the end cap.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public double EndSwellWidth 
		{ 
			get { return _endSwellWidth; } 
			set 
			{
				EnsureCustomShape();
				if (_endSwellWidth != value && value >= 0)
				{
					_endSwellWidth = value; 
					Redraw();
				}
			} 
		} 

		protected bool ShouldSerializeEndSwellWidth()
		{
			return (_owner.IsCustomShape && EndSwellWidth != 0);
		}

		protected void ResetEndSwellWidth()
		{
			EndSwellWidth = 0;
		}

		/// <summary>
		/// The assignment compiles only because ICustomShapeOwner converts implicitly to
		/// IGaugeElementOwner.
		/// </summary>
		internal IGaugeElementOwner OwnerInner 
		{
			get { return _owner; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Runs at the top of every public setter, before the new value is compared. The first edit
		/// flips the owner into custom mode and calls ResetShape, so during initialization the
		/// fields restart from defaults before the incoming value is applied.
		/// </summary>
		internal void EnsureCustomShape()
		{
			if (_owner != null && !_owner.IsCustomShape)
			{
				_owner.IsCustomShape = true;
				ResetShape();
			}
		}

		/// <summary>
		/// Passes true to the owner's redraw; nothing happens without an owner.
		/// </summary>
		private void Redraw()
		{
			if (_owner != null)
				_owner.Redraw(true);
		}

		/// <summary>
		/// Reads the owner's container, so an owner is required. Fields return to the defaults only
		/// when no container exists or it is still initializing; at other times the current values
		/// stay and the first edit modifies them.
		/// </summary>
		internal void ResetShape()
		{
			GaugeContainer container = _owner.GaugeContainer;
			if (container == null || container.Initializing)
			{
				_scaleStartRadius = true;
				_scaleEndRadius = true;
				_startAngle = 0;
				_startRadius = 0;
				_startWidth = 5;
				_endAngle = 0;
				_endRadius = 0;
				_endWidth = 5;
				_startSwellAngle = 0;
				_startSwellLength = 0;
				_startSwellWidth = 0;
				_endSwellAngle = 0;
				_endSwellLength = 0;
				_endSwellWidth = 0;
				_commonShapeName = string.Empty;
			}
		}

		/// <summary>
		/// Remembers the current maximum width, clears every field (widths to 0, unlike
		/// ResetShape's 5), applies the preset, then rescales it to the old width. Example: old max
		/// 9 and Arrow1 (max 4) give k = 2.25, so widths become 9 and the end swell width 4.5. With
		/// an old max of 0 the preset keeps its own sizes. Fields are set directly, so no
		/// validation or redraw happens here.
		/// </summary>
		internal void LoadPredefinedShape(C1GaugePointerShape pointerShape)
		{
			double max = MaxWidth;
			_startAngle = 0;
			_startRadius = 0;
			_startWidth = 0;
			_endAngle = 0;
			_endRadius = 0;
			_endWidth = 0;
			_commonShapeName = string.Empty;
			_scaleStartRadius = true;
			_scaleEndRadius = true;
			_startSwellAngle = 0;
			_startSwellLength = 0;
			_startSwellWidth = 0;
			_endSwellAngle = 0;
			_endSwellLength = 0;
			_endSwellWidth = 0;
			switch (pointerShape)
			{
				case C1GaugePointerShape.Arrow1:
					_startWidth = 4;
					_endAngle = 70;
					_endWidth = 4;
					_endSwellWidth = 2;
					break;
				case C1GaugePointerShape.Arrow2:
					_startWidth = 4;
					_endAngle = 70;
					_endRadius = 4;
					_endWidth = 4;
					_endSwellAngle = -45;
					_endSwellWidth = 2;
					break;
				case C1GaugePointerShape.Arrow3:
					_startAngle = -55;
					_startSwellAngle = -60;
					_startSwellLength = 10;
					_startSwellWidth = 3;
					_startWidth = 4;
					_endAngle = 70;
					_endSwellAngle = 60;
					_endSwellLength = 5;
					_endSwellWidth = 3;
					_endWidth = 4;
					break;
				case C1GaugePointerShape.Rectangle:
					_startWidth = 6;
					_endWidth = 6;
					break;
				case C1GaugePointerShape.Round:
					_startRadius = 3;
					_startWidth = 6;
					_endRadius = 3;
					_endWidth = 6;
					break;
				case C1GaugePointerShape.Thumb:
					_startRadius = 2;
					_startWidth = 9;
					_endAngle = 60;
					_endWidth = 9;
					break;
				case C1GaugePointerShape.Triangle:
					_startWidth = 12;
					break;
			}
			// The radius flags were just set to true, so preset radii are scaled together with the
			// widths.
			if (max > 0 && max != MaxWidth)
				ScaleDimensions(max / MaxWidth);
		}

		/// <summary>
		/// Same procedure as the pointer overload, with mark presets whose widths are all 5.
		/// </summary>
		internal void LoadPredefinedShape(C1GaugeMarkShape pointerShape)
		{
			double max = MaxWidth;
			_startAngle = 0;
			_startRadius = 0;
			_startWidth = 0;
			_endAngle = 0;
			_endRadius = 0;
			_endWidth = 0;
			_commonShapeName = string.Empty;
			_scaleStartRadius = true;
			_scaleEndRadius = true;
			_startSwellAngle = 0;
			_startSwellLength = 0;
			_startSwellWidth = 0;
			_endSwellAngle = 0;
			_endSwellLength = 0;
			_endSwellWidth = 0;
			switch (pointerShape)
			{
				case C1GaugeMarkShape.Rectangle:
					_startWidth = 5;
					_endWidth = 5;
					break;
				case C1GaugeMarkShape.Round:
					_startRadius = 2.5;
					_startWidth = 5;
					_endRadius = 2.5;
					_endWidth = 5;
					break;
				case C1GaugeMarkShape.Triangle:
					_startWidth = 5;
					break;
			}
			if (max > 0 && max != MaxWidth)
				ScaleDimensions(max / MaxWidth);
		}

		/// <summary>
		/// Multiplies every length by k; angles are left alone because they do not change when the
		/// shape is uniformly enlarged. Rounding to 12 decimals trims the binary noise from the
		/// division that produced k, so the stored values stay tidy and compare cleanly with
		/// defaults.
		/// </summary>
		private void ScaleDimensions(double k)
		{
			const int digits = 12;

			_startWidth = Math.Round(_startWidth * k, digits);
			_startSwellLength = Math.Round(_startSwellLength * k, digits);
			_startSwellWidth = Math.Round(_startSwellWidth * k, digits);
			if (ScaleStartRadius)
				_startRadius = Math.Round(_startRadius * k, digits);

			_endWidth = Math.Round(_endWidth * k, digits);
			_endSwellLength = Math.Round(_endSwellLength * k, digits);
			_endSwellWidth = Math.Round(_endSwellWidth * k, digits);
			if (ScaleEndRadius)
				_endRadius = Math.Round(_endRadius * k, digits);
		}

		/// <summary>
		/// Working copy of either the common shape's numbers or this shape's own, so CreatePath can
		/// scale and swap them without touching the stored fields.
		/// </summary>
		private struct CustomShapeData
		{
			internal double StartWidth;
			internal double EndWidth;
			internal double StartAngle;
			internal double EndAngle;
			internal double StartRadius;
			internal double EndRadius;
			internal double StartSwellAngle;
			internal double EndSwellAngle;
			internal double StartSwellWidth;
			internal double EndSwellWidth;
			internal double StartSwellLength;
			internal double EndSwellLength;

			/// <summary>
			/// Same rule as the MaxWidth setter, but without rounding, and with the radius flags
			/// taken from the common shape. Example: common widths 10 and 6 with maxWidth 5 give k
			/// = 0.5, so widths 5 and 3.
			/// </summary>
			internal void Scale(double maxWidth, CommonShape commonShape)
			{
				var max = Math.Max(StartWidth, EndWidth);
				if (max != maxWidth)
				{
					if (max == 0 || maxWidth == 0)
					{
						StartWidth = maxWidth;	
						EndWidth = maxWidth;
					}
					else
					{
						var k = maxWidth / max;
						StartWidth *= k;
						StartSwellLength *= k;
						StartSwellWidth *= k;
						if (commonShape.ScaleStartRadius)
							StartRadius *= k;
						EndWidth *= k;
						EndSwellLength *= k;
						EndSwellWidth *= k;
						if (commonShape.ScaleEndRadius)
							EndRadius *= k;
					}
				}
			}
		}

		/// <summary>
		/// Creates path of the pointer or leading mark.
		/// The coordinate system represents physical coordinates 
		/// with the center at the center of POINTER ROTATION, or 
		/// of MARK SCALE baseline,
		/// radial direction is X.
		/// So, the length extends from 0 to negative value,
		/// Pointer depth is usually negative and Mark depth is usually positive.
		/// </summary>
		/// <param name="rect">The path bounds.</param>
		/// <param name="offset">The shape offset.</param>
		/// <param name="length">The shape length.</param>
		/// <param name="k">Determines the shape size: 100% = 1.0.</param>
		/// <returns>The path of the shape.</returns>
		internal GraphicsPath CreatePath(RectangleD rect, double offset, double length, double k)
		{
			// Logical, Negative direction = (0;-1)
			// Calculate data
			CommonShape commonShape = null;
			// The gauge's collection is searched first and the container's second; if neither has
			// the name, the shape falls back to its own fields.
			string shapeName = this.CommonShapeName;
			if (shapeName.Length > 0)
			{
				if (_owner.Gauge != null)
				{
					commonShape = _owner.Gauge.CommonShapes[shapeName];
				}
				if (commonShape == null)
				{
					commonShape = _owner.GaugeContainer.CommonShapes[shapeName];
				}
			}
			var data = new CustomShapeData();
			if (commonShape != null)
			{
				data.StartWidth = commonShape.StartWidth;
				data.EndWidth = commonShape.EndWidth;
				data.StartAngle = commonShape.StartAngle;
				data.EndAngle = commonShape.EndAngle;
				data.StartRadius = commonShape.StartRadius;
				data.EndRadius = commonShape.EndRadius;
				data.StartSwellAngle = commonShape.StartSwellAngle;
				data.EndSwellAngle =  commonShape.EndSwellAngle;
				data.StartSwellWidth = commonShape.StartSwellWidth;
				data.EndSwellWidth = commonShape.EndSwellWidth;
				data.StartSwellLength = commonShape.StartSwellLength;
				data.EndSwellLength = commonShape.EndSwellLength;
				// Scales the common shape to this shape's MaxWidth, so sharing an outline still
				// keeps each pointer's own size.
				data.Scale(MaxWidth, commonShape);
			}
			else
			{
				data.StartWidth = StartWidth;
				data.EndWidth = EndWidth;
				data.StartAngle = StartAngle;
				data.EndAngle = EndAngle;
				data.StartRadius = StartRadius;
				data.EndRadius = EndRadius;
				data.StartSwellAngle = StartSwellAngle;
				data.EndSwellAngle =  EndSwellAngle;
				data.StartSwellWidth = StartSwellWidth;
				data.EndSwellWidth = EndSwellWidth;
				data.StartSwellLength = StartSwellLength;
				data.EndSwellLength = EndSwellLength;
			}
			// Widths are halved because each side extends half a width from the axis; every length
			// is multiplied by k, and angles are turned into radians for Math.Tan and Math.Atan.
			double widthStart = data.StartWidth * k * 0.5;
			double widthEnd = data.EndWidth * k * 0.5;
			double radStart = data.StartAngle * (Math.PI / 180);
			double radEnd = data.EndAngle * (Math.PI / 180);
			double radiusStart = data.StartRadius * k;
			double radiusEnd = data.EndRadius * k;
			double swellradStart = data.StartSwellAngle * (Math.PI / 180);
			double swellradEnd = data.EndSwellAngle * (Math.PI / 180);
			double swellwidthStart = data.StartSwellWidth * k;
			double swellwidthEnd = data.EndSwellWidth * k;
			double swellheightStart = data.StartSwellLength * k;
			double swellheightEnd = data.EndSwellLength * k;
			// The swell width is added to the half-width, so a swell sticks out beyond the body
			// edge.
			widthStart += swellwidthStart;
			widthEnd += swellwidthEnd;
			// Flipping exchanges every start and end parameter, including the half-widths that
			// already include their swells.
			if (_owner.FlipShape)
			{
				GaugeUtil.Swap(ref widthStart, ref widthEnd);
				GaugeUtil.Swap(ref radEnd, ref radStart);
				GaugeUtil.Swap(ref radiusEnd, ref radiusStart);
				GaugeUtil.Swap(ref swellradEnd, ref swellradStart);
				GaugeUtil.Swap(ref swellwidthEnd, ref swellwidthStart);
				GaugeUtil.Swap(ref swellheightEnd, ref swellheightStart);
			}
			if (swellwidthEnd > widthEnd)
				swellwidthEnd = widthEnd;
			if (swellwidthStart > widthStart)
				swellwidthStart = widthStart;
			// With no swell width the swell length is meaningless. A zero-length swell whose angle
			// is not below the cap angle is folded into the tip: its width is removed from the
			// half-width and the swell is dropped.
			if (swellwidthEnd == 0)
				swellheightEnd = 0;
			else if (swellheightEnd == 0 && swellradEnd >= radEnd)
			{
				// Swell to tip
				widthEnd -= swellwidthEnd;
				swellwidthEnd = 0;
				swellradEnd = 0;
			}
			if (swellwidthStart == 0)
				swellheightStart = 0;
			else if (swellheightStart == 0 && swellradStart >= radStart)
			{
				// Swell to tip
				widthStart -= swellwidthStart;
				swellwidthStart = 0;
				swellradStart = 0;
			}
			// A cap that narrows to a point has no corner to round.
			if (widthEnd == 0)
				radiusEnd = 0;
			if (widthStart == 0)
				radiusStart = 0;

			double maxWidth = widthStart < widthEnd ? widthEnd : widthStart;
			// The start corner lies on Y = -offset and the end corner on Y = -offset - length; for
			// example offset 10 and length 50 give Y = -10 and Y = -60. tempend and tempstart are
			// the axis points where each cap meets X = 0.
			double realStart = -length - offset; // Real Y of the true start
			double realEnd = -offset;
			var start = new PointD(-widthStart, realEnd);
			var end = new PointD(-widthEnd, realStart);
			var tempend = new PointD(0, end.Y);
			var tempstart = new PointD(0, start.Y);

			// Arc or sphere - correct start point if lines are too short
			double d;
			// Circular end cap: the body grows by the sagitta d = |r| − √(r² − w²), so r = −5 and
			// w = 3 give d = 1, and the corner moves that far outward.
			if (radEnd == 0 && radiusEnd < 0 && -radiusEnd >= widthEnd)
			{
				// Arc begins later then start of the ideal figure
				d = -radiusEnd - Math.Sqrt(radiusEnd * radiusEnd - widthEnd * widthEnd);
				length += d;
				end.Y -= d;
				realStart -= d;
			}
			else if (radEnd < 0)
			{
				// Due arc
				d = Math.Abs(Math.Tan(radEnd) * widthEnd);
				length += d;
				end.Y -= d;
				realStart -= d;
			}
			if (radStart == 0 && radiusStart < 0 && -radiusStart >= widthStart)
			{
				// Arc for start point
				d = -radiusStart - Math.Sqrt(radiusStart * radiusStart - widthStart * widthStart);
				length += d;
				start.Y += d;
				realEnd += d;
			}
			else if (radStart < 0)
			{
				// Due arc
				d = Math.Abs(Math.Tan(radStart) * widthStart);
				length += d;
				start.Y += d;
				realEnd += d;
			}

			// Determine effective length of arc segments
			if (swellradEnd > 0 && swellwidthEnd > 0)
			{
				length += Math.Tan(swellradEnd) * swellwidthEnd;
			}
			if (swellradStart > 0 && swellwidthStart > 0)
			{
				length += Math.Tan(swellradStart) * swellwidthStart;
			}

			// Determine target rectangle properties
			rect.X = -maxWidth;
			rect.Width = maxWidth + maxWidth;
			rect.Y = realStart;
			rect.Height = realEnd - realStart;

			// Generate End
			if (radEnd > 0)
			{
				d = widthEnd * Math.Tan(radEnd);
				if (d > length)
				{
					d = length;
					radEnd = Math.Atan(d / widthEnd);
				}
				length -= d;
				end.Y += d;
			}

			// Generate Start
			if (radStart > 0)
			{
				d = widthStart * Math.Tan(radStart);
				if (d > length)
				{
					d = length;
					radStart = Math.Atan(d / widthStart);
				}
				length -= d;
				start.Y -= d;
			}

			// Generate end swell
			if (swellradEnd < 0 && swellwidthEnd > 0)
			{
				d = -swellwidthEnd * Math.Tan(swellradEnd);
				if (d > length)
				{
					d = length;
					swellradEnd = -Math.Atan(d / swellwidthEnd);
				}
				length -= d;
			}

			// Generate start swell
			if (swellradStart < 0 && swellwidthStart > 0)
			{
				d = -swellwidthStart * Math.Tan(swellradStart);
				if (d > length)
				{
					d = length;
					swellradStart = -Math.Atan(d / swellwidthStart);
				}
				length -= d;
			}

			// Recalculate real length of swells
			if (swellheightEnd > length)
				swellheightEnd = length;
			length -= swellheightEnd;
			if (swellheightStart > length)
				swellheightStart = length;

			// Create additional points
			var twostart = new PointD(end.X, end.Y);
			var twoend = new PointD(end.X, end.Y);
			var threestart = new PointD(end.X, end.Y);
			var threeend = new PointD(end.X, end.Y);
			var fourstart = new PointD(start.X, start.Y);
			var fourend = new PointD(start.X, start.Y);
			var fivestart = new PointD(start.X, start.Y);
			var fiveend = new PointD(start.X, start.Y);
			// Swell points: threestart sits swellLength further along the edge, and threeend sits
			// swellWidth inward with a Y shift of swellWidth·tan(swellAngle).
			if (swellwidthEnd > 0)
			{
				threestart.Y += swellheightEnd;
				threeend.X += swellwidthEnd;
				threeend.Y = (threestart.Y - swellwidthEnd * Math.Tan(swellradEnd));
			}
			if (swellwidthStart > 0)
			{
				fivestart.Y -= swellheightStart;
				fiveend.X += swellwidthStart;
				fiveend.Y = (fivestart.Y + swellwidthStart * Math.Tan(swellradStart));
			}

			// Calculate END
			double endAngle = radEnd;
			if (swellwidthEnd == 0)
			{
				d = end.DistanceFrom(fiveend);
				endAngle = (Math.PI / 2) - Math.Asin((end.X - fiveend.X) / d);
			}
			else if (swellheightEnd == 0)
			{
				// Line with slope = swellradEnd + 180
				d = threestart.DistanceFrom(threeend);
				endAngle = swellradEnd + Math.PI;
			}
			else
			{
				d = swellheightEnd;
				endAngle = Math.PI / 2;
			}
			var radCenterEnd = new PointD();
			bool wasEndRad = false;
			// Angle between that edge and the cap, which is the corner the fillet rounds.
			double dif = Math.Abs(endAngle - radEnd);
			// A circle through both end corners is emitted as one arc in GDI+ degrees. Example: r
			// = 5 and w = 3 give asin(3/5) ≈ 36.87°, a sweep of −73.74°, a start angle of 126.87°
			// and a center at end.Y − 4.
			if (radiusEnd < 0 && -radiusEnd >= widthEnd && radEnd == 0)
			{
				// Circle
				radiusEnd = -radiusEnd;
				endAngle = Math.Asin(widthEnd / radiusEnd) * (180 / Math.PI);
				radEnd = endAngle * -2 ;
				endAngle += 90;
				radCenterEnd.X = 0;
				radCenterEnd.Y = end.Y - Math.Sqrt(radiusEnd * radiusEnd - widthEnd * widthEnd);
				wasEndRad = true;
			}
			else
			{
				// No fillet when the edge is practically zero length, the corner is flat, or the
				// turn is half a circle or more.
				if (d < 1e-11 || dif == 0 || dif >= Math.PI)
				{
					radiusEnd = 0;
				}
				else if (radiusEnd > 0)
				{
					// Normal procedure 
					double tg = Math.Tan(dif * 0.5);
					double td = tempend.DistanceFrom(end);
					dif = tg * radiusEnd;
					// On a flat cap whose fillet would run past the axis, the code tries an arc
					// centered on the axis at end.Y + r, which is accepted only if its tangent
					// point t2 lies within the edge.
					if (radEnd == 0 && dif > td)
					{
						// Circle
						double t = Math.Sin(endAngle) * radiusEnd - Math.Cos(endAngle) * widthEnd;
						double t2 = t - Math.Sqrt(t * t - widthEnd * widthEnd);
						if (t2 <= d)
						{
							twostart.X -= Math.Cos(endAngle) * t2;
							t2 *= Math.Sin(endAngle);
							twostart.Y += t2;
							endAngle = Math.Acos((radiusEnd - t2) / radiusEnd) * (180 / Math.PI);
							radEnd = endAngle + endAngle;
							endAngle = 270 - endAngle;
							radCenterEnd.X = 0;
							radCenterEnd.Y = end.Y + radiusEnd;
							wasEndRad = true;
						}
					}
					if (!wasEndRad)
					{
						// Otherwise the tangent length is limited to the shorter of the edge and
						// the half cap, and the radius shrinks to match: with tg = 1 and td = 1.5
						// the radius becomes 1.5.
						if (d < td)
							td = d;
						if (dif > td)
						{
							dif = td;
							radiusEnd = dif / tg;
						}
						// Adjust points of the main shape
						twostart.X -= dif * Math.Cos(endAngle);
						twostart.Y += dif * Math.Sin(endAngle);
						twoend.X += dif * Math.Cos(radEnd);
						twoend.Y -= dif * Math.Sin(radEnd);
						tg = endAngle - radEnd;
						if (tg > 0)
						{
							radCenterEnd.X = twostart.X + radiusEnd * Math.Cos(Math.PI / 2 - endAngle);
							radCenterEnd.Y = twostart.Y + radiusEnd * Math.Sin(Math.PI / 2 - endAngle);
						}
						else 
						{
							radCenterEnd.X = twostart.X - radiusEnd * Math.Cos(Math.PI / 2 - endAngle);
							radCenterEnd.Y = twostart.Y - radiusEnd * Math.Sin(Math.PI / 2 - endAngle);
						}
						radEnd = tg * (180 / Math.PI);
						endAngle = 270 - endAngle * (180 / Math.PI);
						if (tg < 0)
							endAngle -= 180;
					}
				}
			}

			// Calculate START
			double startAngle = radStart;
			if (swellwidthStart == 0)
			{
				if (swellwidthEnd == 0)
				{
					d = start.DistanceFrom(twostart);
					startAngle = (Math.PI / 2) - Math.Asin((start.X - twostart.X) / d);
				}
				else
				{
					d = start.DistanceFrom(threeend);
					startAngle = (Math.PI / 2) - Math.Asin((start.X - threeend.X) / d);
				}
			}
			else if (swellheightStart == 0)
			{
				// Line with slope = swellradStart + 180
				d = fivestart.DistanceFrom(fiveend);
				startAngle = swellradStart + Math.PI;
			}
			else
			{
				d = swellheightStart;
				startAngle = Math.PI / 2;
			}
			// The start points are moved to the positive X side, which is why the X adjustments
			// below carry the opposite signs and the circular start angle adds 270 instead of 90.
			fourstart.X = -fourstart.X;
			fourend.X = -fourend.X;
			fivestart.X = -fivestart.X;
			fiveend.X = -fiveend.X;
			var radCenterStart = new PointD();
			bool wasStartRad = false;
			dif = Math.Abs(startAngle - radStart);
			if (radiusStart < 0 && -radiusStart >= widthStart && radStart == 0)
			{
				// Circle
				radiusStart = -radiusStart;
				startAngle = Math.Asin(widthStart / radiusStart) * (180 / Math.PI);
				radStart = startAngle * -2 ;
				startAngle += 270;
				radCenterStart.X = 0;
				radCenterStart.Y =  start.Y + Math.Sqrt(radiusStart * radiusStart - widthStart * widthStart);
				wasStartRad = true;
			}
			else
			{
				if (d < 1e-11 || dif == 0 || dif >= Math.PI)
				{
					radiusStart = 0;
				}
				else if (radiusStart > 0)
				{
					// Normal procedure 
					double tg = Math.Tan(dif * 0.5);
					double td = tempstart.DistanceFrom(start);
					dif = tg * radiusStart;
					if (radStart == 0 && dif > td)
					{
						// Circle
						double t = Math.Sin(startAngle) * radiusStart - Math.Cos(startAngle) * widthStart;
						double t2 = t - Math.Sqrt(t * t - widthStart * widthStart);
						if (t2 <= d)
						{
							fourstart.X += t2 * Math.Cos(startAngle);
							t2 *= Math.Sin(startAngle);
							fourstart.Y -= t2;
							startAngle = Math.Acos((radiusStart - t2) / radiusStart) * (180 / Math.PI);
							radStart = startAngle + startAngle;
							startAngle = 90 - startAngle;
							radCenterStart.X = 0;
							radCenterStart.Y = start.Y - radiusStart;
							wasStartRad = true;
						}
					}
					if (!wasStartRad)
					{
						if (d < td)
							td = d;
						if (dif > td)
						{
							dif = td;
							radiusStart = dif / tg;
						}
						// Adjust points of the main shape
						fourstart.X += dif * Math.Cos(startAngle);
						fourstart.Y -= dif * Math.Sin(startAngle);
						fourend.X -= dif * Math.Cos(radStart);
						fourend.Y += dif * Math.Sin(radStart);
						tg = startAngle - radStart;
						if (tg > 0)
						{
							radCenterStart.X = fourstart.X - radiusStart * Math.Cos(Math.PI / 2 - startAngle);
							radCenterStart.Y = fourstart.Y - radiusStart * Math.Sin(Math.PI / 2 - startAngle);
						}
						else
						{
							radCenterStart.X = fourstart.X + radiusStart * Math.Cos(Math.PI / 2 - startAngle);
							radCenterStart.Y = fourstart.Y + radiusStart * Math.Sin(Math.PI / 2 - startAngle);
						}					
						radStart = tg * (180 / Math.PI);
						startAngle = 90 - startAngle * (180 / Math.PI);
						if (tg < 0)
							startAngle += 180;
					}
				}
			}

			// Build the GraphicsPath of the shape
			var gp = new GraphicsPath();
			if (swellwidthStart == 0)
			{
				start.X = -fourstart.X;
				start.Y = fourstart.Y;
			}
			else
			{
				start.X = -fiveend.X;
				start.Y = fiveend.Y;
			}
			// Left edge toward the end cap, passing through the end swell points when a swell is
			// present; negating X afterward prepares those points for the right side.
			if (swellwidthEnd == 0)
			{
				gp.AddLine(start.ToPointF(), twostart.ToPointF());
			}
			else if (swellheightEnd == 0)
			{
				gp.AddLine(start.ToPointF(), threeend.ToPointF());
				gp.AddLine(threeend.ToPointF(), twostart.ToPointF());
				threeend.X = -threeend.X;
			}
			else
			{
				gp.AddLine(start.ToPointF(), threeend.ToPointF());
				gp.AddLine(threeend.ToPointF(), threestart.ToPointF());
				gp.AddLine(threestart.ToPointF(), twostart.ToPointF());
				threeend.X = -threeend.X;
				threestart.X = -threestart.X;
			}
			// End cap: the fillet arc, a line to the axis tip, the mirrored line and the mirrored
			// arc, whose start angle is reflected as 180 − start − sweep. A circular cap is
			// already complete after the first arc.
			if (widthEnd > 0)
			{
				if (radiusEnd > 0)
					gp.AddArc((float)(radCenterEnd.X - radiusEnd), (float)(radCenterEnd.Y - radiusEnd), (float)(radiusEnd + radiusEnd), (float)(radiusEnd + radiusEnd), (float)endAngle, (float)radEnd);
				if (!wasEndRad)
				{
					gp.AddLine(twoend.ToPointF(), tempend.ToPointF());
					twoend.X = -twoend.X;
					gp.AddLine(tempend.ToPointF(), twoend.ToPointF());
					if (radiusEnd > 0)
					{
						radCenterEnd.X = -radCenterEnd.X;
						endAngle = 180 - endAngle - radEnd;
						gp.AddArc((float)(radCenterEnd.X - radiusEnd), (float)(radCenterEnd.Y - radiusEnd), (float)(radiusEnd + radiusEnd), (float)(radiusEnd + radiusEnd), (float)endAngle, (float)radEnd);
					}
				}
				twostart.X = -twostart.X;
			}
			// Right edge back toward the start, visiting the swell points in reverse order.
			start.X = -start.X;
			if (swellwidthEnd == 0)
			{
				gp.AddLine(twostart.ToPointF(), start.ToPointF());
			}
			else if (swellheightEnd == 0)
			{
				gp.AddLine(twostart.ToPointF(), threeend.ToPointF());
				gp.AddLine(threeend.ToPointF(), start.ToPointF());
			}
			else 
			{
				gp.AddLine(twostart.ToPointF(), threestart.ToPointF());
				gp.AddLine(threestart.ToPointF(), threeend.ToPointF());
				gp.AddLine(threeend.ToPointF(), start.ToPointF());
			}
			// Right-side start swell, then the start cap built like the end cap, then the
			// left-side start swell segments that lead back to the first point.
			if (swellwidthStart > 0)
			{
				if (swellheightStart == 0)
				{
					gp.AddLine(fiveend.ToPointF(), fourstart.ToPointF());
					fiveend.X = -fiveend.X;
				}
				else
				{
					gp.AddLine(fiveend.ToPointF(), fivestart.ToPointF());
					gp.AddLine(fivestart.ToPointF(), fourstart.ToPointF());
					fiveend.X = -fiveend.X;
					fivestart.X = -fivestart.X;
				}
			}
			if (widthStart > 0)
			{
				if (radiusStart > 0)
					gp.AddArc((float)(radCenterStart.X - radiusStart), (float)(radCenterStart.Y - radiusStart), (float)(radiusStart + radiusStart), (float)(radiusStart + radiusStart), (float)startAngle, (float)radStart);
				if (!wasStartRad)
				{
					gp.AddLine(fourend.ToPointF(), tempstart.ToPointF());
					fourend.X = -fourend.X;
					gp.AddLine(tempstart.ToPointF(), fourend.ToPointF());
					if (radiusStart > 0)
					{
						radCenterStart.X = -radCenterStart.X;
						startAngle = 180 - startAngle - radStart;
						gp.AddArc((float)(radCenterStart.X - radiusStart), (float)(radCenterStart.Y - radiusStart), (float)(radiusStart + radiusStart), (float)(radiusStart + radiusStart), (float)startAngle, (float)radStart);
					}
				}
				fourstart.X = -fourstart.X;
			}
			if (swellwidthStart > 0)
			{
				if (swellheightStart == 0)
					gp.AddLine(fourstart.ToPointF(), fiveend.ToPointF());
				else 
				{
					gp.AddLine(fourstart.ToPointF(), fivestart.ToPointF());
					gp.AddLine(fivestart.ToPointF(), fiveend.ToPointF());
				}
			}
			// The caller receives a new GraphicsPath and is responsible for disposing it.
			return gp;
		}

		#endregion
	}
}
