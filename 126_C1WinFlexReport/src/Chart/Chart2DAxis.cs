/*
 * Holds the settings of one axis of a 2D chart area (placement side, origin, annotation,
 * logarithmic scale, ticks, grids, value labels and a text style) and reports each change through
 * OnPropertyChanged under the property's name. The constructor takes the owning area, the axis id
 * and a default compass, and Init then builds a per-axis text style on top of the area's style.
 * Invert and AdjustCartesianCompass move the compass between sides when the area's inversion
 * changes. AutoOrigin and Origin are stored on the perpendicular axis that OppositeAxis picks. A
 * single shared PropsTable pairs each property name with a writer and a reader for the report
 * serializer, and AssignFrom and IsDefault cover the same fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using SmartAssembly.Attributes;
using C1.Win.Interop;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.Design;

//------------------------------------------------------------------------

namespace C1.Win.FlexReport.Chart {
	/// <summary>
	/// For internal use only
	/// </summary>
	public class Chart2DAxis : ChartAxis {

		// Constants
		private const string c_Compass = "Compass";
		/// <summary>
		/// These name strings serve two purposes: they are passed to OnPropertyChanged, and
		/// PropsTable uses them as the stored names of the properties. Changing one alters both the
		/// notification and the serialized name, so files written with the old name would no longer
		/// map onto the property.
		/// </summary>
		private const string c_Alignment = "Alignment";
		private const string c_AnnoVerticalText = "AnnoVerticatText";
		private const string c_AnnoMethod = "AnnoMethod";
		private const string c_AnnoRotation = "AnnoRotation";
		private const string c_AutoOrigin = "AutoOrigin";
		private const string c_IsLogarithmic = "IsLogarithmic";
		private const string c_Font = "Font";
		private const string c_ForeColor = "ForeColor";
		private const string c_GridMajor = "GridMajor";
		private const string c_GridMinor = "GridMinor";
		private const string c_LogarithmicBase = "LogarithmicBase";
		private const string c_NoAnnoOverlap = "NoAnnoOverlap";
		private const string c_OnTop = "OnTop";
		private const string c_Origin = "Origin";
		private const string c_Reversed = "Reversed";
		private const string c_Rotation = "Rotation";
		private const string c_Thickness = "Thickness";
		private const string c_TickFactorMajor = "TickFactorMajor";
		private const string c_TickFactorMinor = "TickFactorMinor";
		private const string c_TickGauge = "TickGauge";
		private const string c_TickLabels = "TickLabels";
		private const string c_TickMajor = "TickMajor";
		private const string c_TickMinor = "TickMinor";
		private const string c_ValueLabels = "ValueLabels";
		private const string c_VerticalText = "VerticalText";

		/// <summary>
		/// Set once from the constructor's compass argument, so each axis has its own default side.
		/// ShouldSerializeCompass, ResetCompass, IsDefault and the Compass writer all compare
		/// against this value instead of a constant.
		/// </summary>
		private readonly ChartCompass _defCompass;
		/// <summary>
		/// These defaults are repeated in the DefaultValue attributes, in IsDefault and as the
		/// default arguments to the writers in PropsTable. A change here has to be made in all of
		/// those places to stay consistent.
		/// </summary>
		private const bool c_DefAnnoVerticalText = false;
		private const Chart2DAnnotationMethod c_DefAnnoMethod = Chart2DAnnotationMethod.Values;
		private const int c_DefAnnoRotation = 0;
		private const bool c_DefAutoOrigin = true;
		private const bool c_DefIsLogarithmic = false;
		private const double c_DefLogarithmicBase = 10;
		private const bool c_DefNoAnnoOverlap = false;
		private const bool c_DefOnTop = false;
		private const double c_DefOrigin = 0;
		private const bool c_DefReversed = false;
		private const double c_DefThickness = 30;
		private const int c_DefTickFactorMajor = 1;
		private const int c_DefTickFactorMinor = 1;
		private const int c_DefTickGauge = 0;
		private const Chart2DTickLabels c_DefTickLabels = Chart2DTickLabels.NextToAxis;
		private const Chart2DTickMarks c_DefTickMajor = Chart2DTickMarks.Outside;
		private const Chart2DTickMarks c_DefTickMinor = Chart2DTickMarks.Outside;

		// Fields
		private ChartCompass _compass;
		private bool _annoVerticalText;
		private Chart2DAnnotationMethod _annoMethod;
		private int _annoRotation;
		private bool _isLogarithmic;
		private bool _noAnnoOverlap;
		private bool _onTop;
		private double _origin;
		private bool _reversed;
		private int _tickGauge;
		private Chart2DGridStyle _gridMajor;
		private Chart2DGridStyle _gridMinor;
		private Chart2DValueLabelsCollection _valueLabels;
		/// <summary>
		/// Set to true only for Y and Y2 in Init. It decides whether Alignment reads and writes the
		/// style's vertical or horizontal alignment.
		/// </summary>
		private bool _isVertical;
		/// <summary>
		/// Text style of the axis caption and labels. Rotation, alignment, font, fore color and
		/// vertical text are all delegated to it, and it gets its base style from the area in Init.
		/// </summary>
		private ChartStyle _style;
		/// <summary>
		/// Owning area. It supplies the base style, the Inverted flag, the sibling axes and,
		/// through Chart, the groups that OppositeAxis inspects.
		/// </summary>
		private Chart2DArea _area;
		private bool _autoOrigin = c_DefAutoOrigin;
		private double _logarithmicBase = c_DefLogarithmicBase;
		private double _thickness = c_DefThickness;
		private int _tickFactorMajor = c_DefTickFactorMajor;
		private int _tickFactorMinor = c_DefTickFactorMinor;
		private Chart2DTickLabels _tickLabels = c_DefTickLabels;
		private Chart2DTickMarks _tickMajor = c_DefTickMajor;
		private Chart2DTickMarks _tickMinor = c_DefTickMinor;

		// Constructors

		internal Chart2DAxis(Chart2DArea area, ChartAxisId axisId, ChartCompass compass)
			: base(area.Chart, axisId) {
			// _area must be set before Init runs, because Init reads _area.Style.
			_area = area;
			_compass = _defCompass = compass;
			Init();
		}

		/// <summary>
		/// Creates the grid styles, the value label collection and the axis style. It then
		/// subscribes to their change events so that edits made inside them surface as property
		/// changes of this axis.
		/// </summary>
		private void Init() {
			_gridMajor = new Chart2DGridStyle();
			_gridMinor = new Chart2DGridStyle();
			_valueLabels = new Chart2DValueLabelsCollection();

			// axis style
			_style = new ChartStyle();
			// The axis style is linked to the area's style as its base. The values set below are
			// the axis's own starting values.
			_style.SetBaseStyle(_area.Style);
			// Per-axis starting orientation. X keeps unrotated text aligned to the bottom, Y turns
			// its text 270 degrees and aligns near, and Y2 turns it 90 degrees and aligns far. Any
			// other axis id keeps the base values and stays non-vertical.
			switch (AxisID) {
				case ChartAxisId.X:
					_style.Rotation = ChartRotation.Rotate0;
					_style.VerticalAlignment = ChartAlignVert.Bottom;
					break;
				case ChartAxisId.Y:
					_style.Rotation = ChartRotation.Rotate270;
					_style.HorizontalAlignment = ChartAlignHorz.Near;
					_isVertical = true;
					break;
				case ChartAxisId.Y2:
					_style.Rotation = ChartRotation.Rotate90;
					_style.HorizontalAlignment = ChartAlignHorz.Far;
					_isVertical = true;
					break;
			}
			// Changes made inside the font are reported as a Font change of this axis.
			_style.Font.PropertyChanged += delegate { OnPropertyChanged(c_Font); };

			// grid style
			_gridMajor.PropertyChanged += delegate { OnPropertyChanged(c_GridMajor); };
			_gridMinor.PropertyChanged += delegate { OnPropertyChanged(c_GridMinor); };

			// value labels
			_valueLabels.CollectionChanged += delegate { OnPropertyChanged(c_ValueLabels); };
		}

		// Methods 

		internal void Invert(bool isInverted) {
			// Moves the axis to the perpendicular side when the area's inversion state is applied.
			// The test isInverted == isX is true for X when inverting and for Y or Y2 when
			// un-inverting; in those cases North/South become East/West, and otherwise East/West
			// become North/South. Example: an X axis at South with isInverted true becomes West
			// and its rotation steps down one value. A compass already on the target pair is left
			// alone. The field is written directly, so no Compass change is raised.
			ChartCompass compass = Compass;
			bool isX = AxisID == ChartAxisId.X;
			if (isInverted == isX) {
				// Each side switch is paired with a one-step rotation of the caption, so the text
				// turns with the axis. North and South turn in opposite directions.
				if (compass == ChartCompass.North) {
					// N -> E 
					compass = ChartCompass.East;
					RotateUp();
				} else if (compass == ChartCompass.South) {
					// S -> W 
					compass = ChartCompass.West;
					RotateDown();
				}
			} else {
				if (compass == ChartCompass.East) {
					// E -> N 
					compass = ChartCompass.North;
					RotateDown();
				} else if (compass == ChartCompass.West) {
					// W -> S 
					compass = ChartCompass.South;
					RotateUp();
				}
			}
			if (_compass != compass) {
				_compass = compass;
			}
		}
		
		/// <summary>
		/// Advances the style rotation to the next declared ChartRotation value, wrapping at the
		/// end. The numeric value of Rotation is used as its position in the Enum.GetValues array,
		/// so this relies on the values running 0 to n-1 in declaration order. For example, with c
		/// = 4, index 3 becomes (3 + 1) % 4 = 0.
		/// </summary>
		private void RotateUp() {
			ChartRotation[] vs = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
			int index = (int)Rotation;
			int c = vs.Length;
			index = (index + 1) % c;
			// Writes the style directly instead of using the Rotation property, so no Rotation
			// change is raised here.
			_style.Rotation = vs[index];
		}

		/// <summary>
		/// Steps the rotation back one declared value, wrapping at the start. Adding c before
		/// taking the remainder keeps the dividend non-negative, because C#'s % returns a negative
		/// result for a negative dividend. Example: index 0 with c = 4 gives (0 - 1 + 4) % 4 = 3.
		/// </summary>
		private void RotateDown() {
			ChartRotation[] vs = (ChartRotation[])Enum.GetValues(typeof(ChartRotation));
			int index = (int)Rotation;
			int c = vs.Length;
			index = (index - 1 + c) % c;
			_style.Rotation = vs[index];
		}

		/// <summary>
		/// Forces the compass onto a side that fits the current inversion, moving it only when it
		/// sits on the wrong pair. Not inverted: X goes to South, Y to West and Y2 to East.
		/// Inverted: X goes to West, Y to South and Y2 to North. Example: a non-inverted Y axis set
		/// to North becomes West, while one set to East is kept. The field is written directly,
		/// without a change notification.
		/// </summary>
		internal void AdjustCartesianCompass() {
			bool inverted = _area.Inverted;
			switch (AxisID) {
				case ChartAxisId.X:
					if (inverted) {
						if (_compass == ChartCompass.North || _compass == ChartCompass.South) {
							_compass = ChartCompass.West;
						}
					} else {
						if (_compass == ChartCompass.West || _compass == ChartCompass.East) {
							_compass = ChartCompass.South;
						}
					}
					break;
				case ChartAxisId.Y:
					if (inverted) {
						if (_compass == ChartCompass.West || _compass == ChartCompass.East) {
							_compass = ChartCompass.South;
						}
					} else {
						if (_compass == ChartCompass.North || _compass == ChartCompass.South) {
							_compass = ChartCompass.West;
						}
					}
					break;
				case ChartAxisId.Y2:
					if (inverted) {
						if (_compass == ChartCompass.West || _compass == ChartCompass.East) {
							_compass = ChartCompass.North;
						}
					} else {
						if (_compass == ChartCompass.North || _compass == ChartCompass.South) {
							_compass = ChartCompass.East;
						}
					}
					break;
			}
		}

		[C1Description("Chart2DAxis.Compass", "The general positioning of the axis. X may be set to North/South, Y and Y2 may be set to East/West.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartCompass Compass {
			get { return _compass; }
			set {
				// Assigning the current value returns early, so no notification is raised for a
				// no-op set.
				if (_compass == value) {
					return;
				}
				_compass = value;
				OnPropertyChanged(c_Compass);
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCompass() {
			// Compared with this axis's own constructor default, not a shared constant.
			return _compass != _defCompass;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetCompass() {
			// Goes through the Compass setter, so resetting raises a Compass change when the value
			// actually differs.
			Compass = _defCompass;
		}

		/// <summary>
		/// Picks the perpendicular axis that holds this axis's AutoOrigin and Origin. For X, it is
		/// Y2 only when group 0 is hidden or has no series and group 1 is visible and has at least
		/// one series; otherwise it is Y. For Y and Y2 it is always X. The result for X can
		/// therefore change when group visibility or data changes.
		/// </summary>
		internal Chart2DAxis OppositeAxis {
			get {
				if (AxisID == ChartAxisId.X) {
					Chart2DGroups groups = _area.Chart.ChartGroups2D;
					if (!groups.Group0.Visible || groups.Group0.ChartData.SeriesValues.Count == 0) {
						if (groups.Group1.Visible && groups.Group1.ChartData.SeriesValues.Count > 0) {
							return _area.AxisY2;
						}
					}
					return _area.AxisY;
				} else {
					return _area.AxisX;
				}
			}
		}

		[C1Description("Chart2DAxis.AutoOrigin", "Specifies whether the axis origin is caculated automatically.")]
		[DefaultValue(true)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool AutoOrigin {
			// The value lives on the opposite axis. Reading X.AutoOrigin returns a field of Y or
			// Y2, and setting it raises the change notification on that axis, not on this one.
			get { return OppositeAxis.AutoOriginInternal; }
			set { OppositeAxis.AutoOriginInternal = value; }
		}

		/// <summary>
		/// Backing store for the AutoOrigin of the perpendicular axis. Only the opposite axis's
		/// public AutoOrigin and Origin reach it through this path; AssignFrom and the reader write
		/// the field directly.
		/// </summary>
		internal bool AutoOriginInternal {
			get { return _autoOrigin; }
			set {
				if (_autoOrigin == value) {
					return;
				}
				_autoOrigin = value;
				OnPropertyChanged(c_AutoOrigin);
			}
		}

		[C1Description("Chart2DAxis.Origin", "The axis origin, the value on axis where the perpendicular axis is rendered.")]
		[DefaultValue(0d)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double Origin {
			// Like AutoOrigin, the origin is stored on the opposite axis, so X.Origin and Y.Origin
			// read each other's fields. The notification fires on the axis that owns the field.
			get { return OppositeAxis.OriginInternal; }
			set { OppositeAxis.OriginInternal = value; }
		}

		internal double OriginInternal {
			get { return _origin; }
			set {
				// Uses exact floating-point equality, so any value that differs by any amount
				// counts as a change.
				if (_origin == value) {
					return;
				}
				_origin = value;
				OnPropertyChanged(c_Origin);
			}
		}

		[C1Description("Chart2DAxis.AnnoVerticalText", "Specifies whether annotation text is displayed vertically.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool AnnoVerticalText {
			get { return _annoVerticalText; }
			set {
				if (_annoVerticalText == value) {
					return;
				}
				_annoVerticalText = value;
				OnPropertyChanged(c_AnnoVerticalText);
			}
		}

		[C1Description("Chart2DAxis.AnnoMethod", "Specifies the method of annotation.")]
		[DefaultValue(Chart2DAnnotationMethod.Values)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DAnnotationMethod AnnoMethod {
			get { return _annoMethod; }
			set {
				if (_annoMethod == value) {
					return;
				}
				_annoMethod = value;
				OnPropertyChanged(c_AnnoMethod);
			}
		}

		[C1Description("Chart2DAxis.AnnoRotation", "The clockwise angle of rotation for the axis annotations, in degrees.")]
		[DefaultValue(0)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int AnnoRotation {
			get { return _annoRotation; }
			set {
				if (_annoRotation == value) {
					return;
				}
				_annoRotation = value;
				OnPropertyChanged(c_AnnoRotation);
			}
		}

		[C1Description("Chart2DAxis.IsLogarithmic", "Specifies whether the axis is scaled logarithmically.")]
		[DefaultValue(false)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool IsLogarithmic {
			get { return _isLogarithmic; }
			set {
				if (_isLogarithmic == value) {
					return;
				}
				_isLogarithmic = value;
				OnPropertyChanged(c_IsLogarithmic);
			}
		}

		[C1Description("Chart2DAxis.GridMajor", "The major grid lines object.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DGridStyle GridMajor {
			// Read-only reference. Callers edit the grid style in place, and its PropertyChanged
			// event reports the edit as a GridMajor change.
			get { return _gridMajor; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeGridMajor() {
			// Written only when the grid style differs from its own defaults.
			return !_gridMajor.IsDefault;
		}

		[C1Description("Chart2DAxis.GridMinor", "The minor grid lines object.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DGridStyle GridMinor {
			get { return _gridMinor; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeGridMinor() {
			return !_gridMinor.IsDefault;
		}

		[C1Description("Chart2DAxis.LogarithmicBase", "The base of the logarithmic scale used. Less than or equal to 1 specifies natural logs.")]
		[DefaultValue(c_DefLogarithmicBase)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double LogarithmicBase {
			// Stored without range checks. Any double is accepted.
			get { return _logarithmicBase; }
			set {
				if (_logarithmicBase == value) {
					return;
				}
				_logarithmicBase = value;
				OnPropertyChanged(c_LogarithmicBase);
			}
		}

		[C1Description("Chart2DAxis.NoAnnoOverlap", "Specifies whether axis annotations are permitted to overlap.")]
		[DefaultValue(c_DefNoAnnoOverlap)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool NoAnnoOverlap {
			get { return _noAnnoOverlap; }
			set {
				if (_noAnnoOverlap == value) {
					return;
				}
				_noAnnoOverlap = value;
				OnPropertyChanged(c_NoAnnoOverlap);
			}
		}

		[C1Description("Chart2DAxis.OnTop", "Specifies whether axis and gridlines appear on top of the chart image.")]
		[DefaultValue(c_DefOnTop)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool OnTop {
			get { return _onTop; }
			set {
				if (_onTop == value) {
					return;
				}
				_onTop = value;
				OnPropertyChanged(c_OnTop);
			}
		}

		[C1Description("Chart2DAxis.Reversed", "Specifies whether the axis is normal or reversed (ascending or descending).")]
		[DefaultValue(c_DefReversed)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool Reversed {
			get { return _reversed; }
			set {
				if (_reversed == value) {
					return;
				}
				_reversed = value;
				OnPropertyChanged(c_Reversed);
			}
		}

		[C1Description("Chart2DAxis.Thickness", "The line thickness of the axis, in twips.")]
		[DefaultValue(c_DefThickness)]
		[TypeConverter(typeof(PageUnitConverter))]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public double Thickness {
			// Marked with PageUnitConverter for designer display. The stored value is compared and
			// serialized as a plain double.
			get { return _thickness; }
			set {
				if (_thickness == value) {
					return;
				}
				_thickness = value;
				OnPropertyChanged(c_Thickness);
			}
		}

		[C1Description("Chart2DAxis.TickFactorMajor", "An integral factor for major tick mark length.")]
		[DefaultValue(c_DefTickFactorMajor)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int TickFactorMajor {
			get { return _tickFactorMajor; }
			set {
				if (_tickFactorMajor == value) {
					return;
				}
				_tickFactorMajor = value;
				OnPropertyChanged(c_TickFactorMajor);
			}
		}

		[C1Description("Chart2DAxis.TickFactorMinor", "An integral factor for minor tick mark length.")]
		[DefaultValue(c_DefTickFactorMinor)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int TickFactorMinor {
			get { return _tickFactorMinor; }
			set {
				if (_tickFactorMinor == value) {
					return;
				}
				_tickFactorMinor = value;
				OnPropertyChanged(c_TickFactorMinor);
			}
		}

		[C1Description("Chart2DAxis.TickGauge", "The approximate number of intervals delineated by gauge marks between major tick marks.")]
		[DefaultValue(c_DefTickGauge)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public int TickGauge {
			get { return _tickGauge; }
			set {
				if (_tickGauge == value) {
					return;
				}
				_tickGauge = value;
				OnPropertyChanged(c_TickGauge);
			}
		}

		[C1Description("Chart2DAxis.TickLabels", "The placement of the annotation labels relative to the axis.")]
		[DefaultValue(c_DefTickLabels)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DTickLabels TickLabels {
			get { return _tickLabels; }
			set {
				if (_tickLabels == value) {
					return;
				}
				_tickLabels = value;
				OnPropertyChanged(c_TickLabels);
			}
		}

		[C1Description("Chart2DAxis.TickMajor", "The type of major tick mark.")]
		[DefaultValue(c_DefTickMajor)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DTickMarks TickMajor {
			get { return _tickMajor; }
			set {
				if (_tickMajor == value) {
					return;
				}
				_tickMajor = value;
				OnPropertyChanged(c_TickMajor);
			}
		}

		[C1Description("Chart2DAxis.TickMinor", "The type of minor tick mark.")]
		[DefaultValue(c_DefTickMinor)]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DTickMarks TickMinor {
			get { return _tickMinor; }
			set {
				if (_tickMinor == value) {
					return;
				}
				_tickMinor = value;
				OnPropertyChanged(c_TickMinor);
			}
		}

		[C1Description("Chart2DAxis.ValueLabels", "The Chart2DValueLabels collection for this axis.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Chart2DValueLabelsCollection ValueLabels {
			// Read-only reference. Edits go through the collection, whose CollectionChanged event
			// is forwarded as a ValueLabels change.
			get { return _valueLabels; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeValueLabels() {
			// Any label at all makes the collection count as non-default. Both IsDefault and the
			// writer use this check.
			return _valueLabels.Count > 0;
		}

		// style properties

		[C1Description("Chart2DAxis.VerticalText", "Specifies whether the label text is displayed vertically.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public bool VerticalText {
			// The style properties below forward to _style and follow one pattern. The setter
			// skips only when the style already holds an explicit value equal to the new one. If
			// the value is only inherited from the base style, assigning the same value still
			// stores it locally and raises a change, which makes it explicit.
			get { return _style.VerticalText; }
			set {
				if (_style.ShouldSerializeVerticalText() && _style.VerticalText == value) {
					return;
				}
				_style.VerticalText = value;
				OnPropertyChanged(c_VerticalText);
			}
		}

		/// <summary>
		/// Public and named so the component model's designer serialization can find it by
		/// reflection. It reports whether the style holds its own VerticalText value.
		/// </summary>
		public bool ShouldSerializeVerticalText() {
			return _style.ShouldSerializeVerticalText();
		}

		public void ResetVerticalText() {
			// Clears the style's own value, so the inherited one applies again. A change is raised
			// even if the visible value stays the same.
			_style.ResetVerticalText();
			OnPropertyChanged(c_VerticalText);
		}

		[C1Description("Chart2DAxis.Rotation", "The rotational orientation of the textual caption of the axis.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartRotation Rotation {
			// Invert changes this value through RotateUp and RotateDown, which write the style
			// directly.
			get { return _style.Rotation; }
			set {
				if (_style.ShouldSerializeRotation() && _style.Rotation == value) {
					return;
				}
				_style.Rotation = value;
				OnPropertyChanged(c_Rotation);
			}
		}

		public bool ShouldSerializeRotation() {
			return _style.ShouldSerializeRotation();
		}

		public void ResetRotation() {
			_style.ResetRotation();
			OnPropertyChanged(c_Rotation);
		}

		[C1Description("Chart2DAxis.ForeColor", "The foreground color. Used to set the color of the axis line and annotations.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color ForeColor {
			get { return _style.ForeColor; }
			set {
				// Colors are compared with C1Colors.AreColorsEqual rather than ==. Color's own ==
				// also compares how a color was specified, such as by name or by value, not only
				// its channel values.
				if (_style.ShouldSerializeForeColor() && C1Colors.AreColorsEqual(_style.ForeColor, value)) {
					return;
				}
				_style.ForeColor = value;
				OnPropertyChanged(c_ForeColor);
			}
		}

		public bool ShouldSerializeForeColor() {
			return _style.ShouldSerializeForeColor();
		}

		public void ResetForeColor() {
			_style.ResetForeColor();
			OnPropertyChanged(c_ForeColor);
		}

		[C1Description("Chart2DAxis.Font", "The FontHolder object.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public FontHolder Font {
			get { return _style.Font; }
			set {
				// Unlike the other style setters, there is no equality check, so every assignment
				// raises a Font change.
				_style.Font = value;
				OnPropertyChanged(c_Font);
			}
		}

		public bool ShouldSerializeFont() {
			return _style.ShouldSerializeFont();
		}

		public void ResetFont() {
			_style.ResetFont();
			OnPropertyChanged(c_Font);
		}

		// pseudo-combined property

		[C1Description("Chart2DAxis.Alignment", "The text alignment within the axis display.")]
		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartAxisAlignment Alignment {
			// Maps the style's alignment onto a single axis-level value. Vertical axes read the
			// vertical alignment (Bottom is Near, Top is Far) and horizontal axes read the
			// horizontal one (Near and Far map directly). Any other value is reported as Center.
			get { return _isVertical ? VertToAlignment() : HorzToAlignment(); }
			set {
				// Same skip rule as the style properties. An equal value that is only inherited is
				// still written so that it becomes explicit.
				if (ShouldSerializeAlignment() && Alignment == value) {
					return;
				}
				if (_isVertical) {
					VertFromAlignment(value);
				} else {
					HorzFromAlignment(value);
				}
				OnPropertyChanged(c_Alignment);
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeAlignment() {
			// Checks only the alignment component this axis uses. Both the designer and the
			// Alignment writer in PropsTable use it.
			return _isVertical ? _style.ShouldSerializeVerticalAlignment() : _style.ShouldSerializeHorizontalAlignment();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetAlignment() {
			// Resets only the component that Alignment maps to. The other alignment component on
			// the style is left as it is.
			if (_isVertical) {
				_style.ResetVerticalAlignment();
			} else {
				_style.ResetHorizontalAlignment();
			}
			OnPropertyChanged(c_Alignment);
		}

		/// <summary>
		/// Example: with VerticalAlignment set to Top, Alignment reads Far. Center and any other
		/// vertical value read Center.
		/// </summary>
		private ChartAxisAlignment VertToAlignment() {
			switch (_style.VerticalAlignment) {
				case ChartAlignVert.Bottom:
					return ChartAxisAlignment.Near;
				case ChartAlignVert.Top:
					return ChartAxisAlignment.Far;
				default:
					return ChartAxisAlignment.Center;
			}
		}

		private ChartAxisAlignment HorzToAlignment() {
			switch (_style.HorizontalAlignment) {
				case ChartAlignHorz.Near:
					return ChartAxisAlignment.Near;
				case ChartAlignHorz.Far:
					return ChartAxisAlignment.Far;
				default:
					return ChartAxisAlignment.Center;
			}
		}

		/// <summary>
		/// Inverse of VertToAlignment. Any value other than Near or Far, including Center, sets
		/// Center.
		/// </summary>
		private void VertFromAlignment(ChartAxisAlignment sa) {
			switch (sa) {
				case ChartAxisAlignment.Near:
					_style.VerticalAlignment = ChartAlignVert.Bottom;
					break;
				case ChartAxisAlignment.Far:
					_style.VerticalAlignment = ChartAlignVert.Top;
					break;
				default:
					_style.VerticalAlignment = ChartAlignVert.Center;
					break;
			}
		}

		/// <summary>
		/// Inverse of HorzToAlignment, with the same Center fallback.
		/// </summary>
		private void HorzFromAlignment(ChartAxisAlignment sa) {
			switch (sa) {
				case ChartAxisAlignment.Near:
					_style.HorizontalAlignment = ChartAlignHorz.Near;
					break;
				case ChartAxisAlignment.Far:
					_style.HorizontalAlignment = ChartAlignHorz.Far;
					break;
				default:
					_style.HorizontalAlignment = ChartAlignHorz.Center;
					break;
			}
		}

		/// <summary>
		/// True only when the base part, this axis's own fields, the style, both grids and the
		/// value labels all match their defaults. AutoOrigin and Origin are read through
		/// OppositeAxis, so the result for one axis depends on fields stored on the perpendicular
		/// axis. Origin is compared with literal 0, while the writer uses c_DefOrigin.
		/// </summary>
		internal override bool IsDefault {
			get {
				return
					base.IsDefault &&
					_compass == _defCompass &&
					AutoOrigin &&
					Origin == 0 &&
					_style.IsDefault &&
					_annoVerticalText == c_DefAnnoVerticalText &&
					_annoMethod == c_DefAnnoMethod &&
					_annoRotation == c_DefAnnoRotation &&
					_isLogarithmic == c_DefIsLogarithmic &&
					_logarithmicBase == c_DefLogarithmicBase &&
					_noAnnoOverlap == c_DefNoAnnoOverlap &&
					_onTop == c_DefOnTop &&
					_reversed == c_DefReversed &&
					_thickness == c_DefThickness &&
					_tickFactorMajor == c_DefTickFactorMajor &&
					_tickFactorMinor == c_DefTickFactorMinor &&
					_tickGauge == c_DefTickGauge &&
					_tickLabels == c_DefTickLabels &&
					_tickMajor == c_DefTickMajor &&
					_tickMinor == c_DefTickMinor &&
					_gridMajor.IsDefault &&
					_gridMinor.IsDefault &&
					!ShouldSerializeValueLabels();
			}
		}

		public override void AssignFrom(ChartObject source) {
			// The base part is copied first. A source that is not a Chart2DAxis stops after that,
			// leaving the axis-specific state unchanged.
			base.AssignFrom(source);
			Chart2DAxis s = source as Chart2DAxis;
			if (s == null) {
				return;
			}
			// The source's AutoOrigin and Origin, which come from its own opposite axis, are
			// written into this axis's opposite axis, so the pairing is kept across the copy.
			OppositeAxis._autoOrigin = s.AutoOrigin;
			OppositeAxis._origin = s.Origin;
			_style.AssignFrom(s._style);
			// Fields are assigned directly, so copying raises no change notifications. The nested
			// grids, labels and style are copied into the existing objects, not replaced, which
			// keeps the event subscriptions made in Init.
			_compass = s._compass;
			_annoVerticalText = s._annoVerticalText;
			_annoMethod = s._annoMethod;
			_annoRotation = s._annoRotation;
			_isLogarithmic = s._isLogarithmic;
			_logarithmicBase = s._logarithmicBase;
			_noAnnoOverlap = s._noAnnoOverlap;
			_onTop = s._onTop;
			_reversed = s._reversed;
			_thickness = s._thickness;
			_tickFactorMajor = s._tickFactorMajor;
			_tickFactorMinor = s._tickFactorMinor;
			_tickGauge = s._tickGauge;
			_tickLabels = s._tickLabels;
			_tickMajor = s._tickMajor;
			_tickMinor = s._tickMinor;
			_gridMajor.AssignFrom(s._gridMajor);
			_gridMinor.AssignFrom(s._gridMinor);
			_valueLabels.AssignFrom(s._valueLabels);
		}

		/// <summary>
		/// Every instance returns the same static table. The table holds only delegates that take
		/// the target axis as a parameter, so it keeps no per-instance state.
		/// </summary>
		internal override IC1PropsTable GetPropsTable() {
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<Chart2DAxis> {
			/// <summary>
			/// Registers a writer and a reader for each stored name. Writers of plain values pass
			/// the default constant along with the current value. Readers assign fields directly,
			/// so loading raises no change notifications except for Alignment.
			/// </summary>
			public PropsTable() {
				// Chart2DAxis props
				RegisterProp(c_AutoOrigin,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_AutoOrigin, o.AutoOrigin, c_DefAutoOrigin); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o.OppositeAxis._autoOrigin = r.ReadBool(); }
				);
				RegisterProp(c_Origin,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteDouble(c_Origin, o.Origin, c_DefOrigin); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o.OppositeAxis._origin = r.ReadDouble(); }
				);
				// The default passed to the writer is this axis's constructor compass, not a
				// shared constant.
				RegisterProp(c_Compass,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteEnum<ChartCompass>(c_Compass, o._compass, o._defCompass); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._compass = r.ReadEnum<ChartCompass>(); }
				);
				RegisterProp(c_AnnoVerticalText,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_AnnoVerticalText, o._annoVerticalText, c_DefAnnoVerticalText); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._annoVerticalText = r.ReadBool(); }
				);
				RegisterProp(c_AnnoMethod,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteEnum<Chart2DAnnotationMethod>(c_AnnoMethod, o._annoMethod, c_DefAnnoMethod); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._annoMethod = r.ReadEnum<Chart2DAnnotationMethod>(); }
				);
				RegisterProp(c_IsLogarithmic,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_IsLogarithmic, o._isLogarithmic, c_DefIsLogarithmic); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._isLogarithmic = r.ReadBool(); }
				);
				RegisterProp(c_LogarithmicBase,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteDouble(c_LogarithmicBase, o._logarithmicBase, c_DefLogarithmicBase); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._logarithmicBase = r.ReadDouble(); }
				);
				RegisterProp(c_TickLabels,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteEnum<Chart2DTickLabels>(c_TickLabels, o._tickLabels, c_DefTickLabels); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickLabels = r.ReadEnum<Chart2DTickLabels>(); }
				);
				RegisterProp(c_TickMajor,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteEnum<Chart2DTickMarks>(c_TickMajor, o._tickMajor, c_DefTickMajor); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickMajor = r.ReadEnum<Chart2DTickMarks>(); }
				);
				RegisterProp(c_TickMinor,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteEnum<Chart2DTickMarks>(c_TickMinor, o._tickMinor, c_DefTickMinor); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickMinor = r.ReadEnum<Chart2DTickMarks>(); }
				);
				RegisterProp(c_NoAnnoOverlap,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_NoAnnoOverlap, o._noAnnoOverlap, c_DefNoAnnoOverlap); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._noAnnoOverlap = r.ReadBool(); }
				);
				RegisterProp(c_OnTop,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_OnTop, o._onTop, c_DefOnTop); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._onTop = r.ReadBool(); }
				);
				RegisterProp(c_Reversed,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteBool(c_Reversed, o._reversed, c_DefReversed); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._reversed = r.ReadBool(); }
				);
				RegisterProp(c_AnnoRotation,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteInt(c_AnnoRotation, o._annoRotation, c_DefAnnoRotation); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._annoRotation = r.ReadInt(); }
				);
				RegisterProp(c_Thickness,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteDouble(c_Thickness, o._thickness, c_DefThickness); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._thickness = r.ReadDouble(); }
				);
				RegisterProp(c_TickFactorMajor,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteInt(c_TickFactorMajor, o._tickFactorMajor, c_DefTickFactorMajor); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickFactorMajor = r.ReadInt(); }
				);
				RegisterProp(c_TickFactorMinor,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteInt(c_TickFactorMinor, o._tickFactorMinor, c_DefTickFactorMinor); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickFactorMinor = r.ReadInt(); }
				);
				RegisterProp(c_TickGauge,
					delegate(C1WriterBase w, Chart2DAxis o) { w.WriteInt(c_TickGauge, o._tickGauge, c_DefTickGauge); },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._tickGauge = r.ReadInt(); }
				);

				// style props
				RegisterProp(c_Alignment,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeAlignment()) { w.WriteEnum<ChartAxisAlignment>(c_Alignment, o.Alignment); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { o.Alignment = r.ReadEnum<ChartAxisAlignment>(); }
				);
				// The rotation reader assigns the style directly, with no equality check and no
				// notification.
				RegisterProp(c_Rotation,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeRotation()) { w.WriteEnum<ChartRotation>(c_Rotation, o.Rotation); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._style.Rotation = r.ReadEnum<ChartRotation>(); }
				);
				RegisterProp(c_ForeColor,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeForeColor()) { w.WriteColor(c_ForeColor, o.ForeColor); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._style.ForeColor = r.ReadColor(); }
				);
				RegisterProp(c_VerticalText,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeVerticalText()) { w.WriteBool(c_VerticalText, o.VerticalText); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { o._style.VerticalText = r.ReadBool(); }
				);
				// The reader fills the existing font holder instead of assigning a new one, so the
				// Font subscription made in Init remains attached to the object in use.
				RegisterProp(c_Font,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeFont()) { w.WriteFont(c_Font, o.Font); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { r.ReadFont(o._style.Font); }
				);

				// grids
				RegisterProp(c_GridMajor,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeGridMajor()) { w.WriteObject(c_GridMajor, o._gridMajor, false, false); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { r.ReadObject(o._gridMajor, null); }
				);
				RegisterProp(c_GridMinor,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeGridMinor()) { w.WriteObject(c_GridMinor, o._gridMinor, false, false); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { r.ReadObject(o._gridMinor, null); }
				);

				// value labels
				RegisterProp(c_ValueLabels,
					delegate(C1WriterBase w, Chart2DAxis o) { if (o.ShouldSerializeValueLabels()) { w.WriteCollection(c_ValueLabels, o._valueLabels, false, false, false, true); } },
					delegate(C1ReaderBase r, Chart2DAxis o) { r.ReadCollection(o._valueLabels, null); }
				);
			}
		}

		/// <summary>
		/// Built once per type when the class initializes, then shared by all axes through
		/// GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
	}
}
