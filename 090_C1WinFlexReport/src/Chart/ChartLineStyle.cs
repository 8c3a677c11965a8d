/*
 * Holds the stroke settings of a chart line: color, pattern, thickness in twips, join style and
 * miter limit. Each setter raises OnPropertyChanged with the property's name when it actually
 * changes a value. Color and pattern are compared against per-instance defaults that an owner
 * installs through SetDefColor and SetDefPattern, while thickness, join and miter limit use fixed
 * constants. IsDefault and the ShouldSerialize methods consult those same defaults. AssignFrom and
 * the PropsTable readers write the fields directly and raise no change notification.
 */
using System.ComponentModel;
using System.Reflection;
using System.Drawing;
using C1.Win.Document.Serialization;
using C1.Win.Interop;

using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	[Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	public class ChartLineStyle : ChartObject
	{
		#region Fields

		private const string c_Color = "Color";
		private const string c_LineJoin = "LineJoin";
		private const string c_MiterLimit = "MiterLimit";
		private const string c_Pattern = "Pattern";
		private const string c_Thickness = "Thickness";
		/// <summary>
		/// 15 twips is 0.75 point at 20 twips per point. The field initializer, the DefaultValue
		/// attribute, IsDefault and the Thickness writer all use this constant, so changing it
		/// moves all four together.
		/// </summary>
		private const double c_DefThickness = 15;
		private const float c_DefMiterLimit = 10;
		/// <summary>
		/// Used by the DefaultValue attribute, by IsDefault and by the LineJoin writer.
		/// </summary>
		private const ChartLineJoin c_DefLineJoin = ChartLineJoin.Miter;

		private Color _color = C1Colors.Transparent;
		private ChartLinePattern _pattern;
		private double _thickness = c_DefThickness; // in twips
		private ChartLineJoin _lineJoin;
		private float _miterLimit = c_DefMiterLimit;
		#endregion end of ' Fields '

		#region Default values

		/// <summary>
		/// Per-instance default for Color. It starts transparent and changes only through
		/// SetDefColor, so ShouldSerializeColor and ResetColor measure against whatever the owner
		/// last installed.
		/// </summary>
		private Color _defColor = C1Colors.Transparent;
		private ChartLinePattern _defPattern;

		/// <summary>
		/// Sets the current color and the default together without raising OnPropertyChanged, so
		/// the new value is at once the default. Right after this call, ShouldSerializeColor
		/// returns false.
		/// </summary>
		internal void SetDefColor(Color color)
		{
			_color = this._defColor = color;
		}
		/// <summary>
		/// Works like SetDefColor for the pattern. Afterwards ShouldSerializePattern returns false
		/// until Pattern is changed.
		/// </summary>
		internal void SetDefPattern(ChartLinePattern pattern)
		{
			_pattern = this._defPattern = pattern;
		}

		#endregion end of ' Default values '

		#region Public Properties

		[
		C1Description("ChartLineStyle.Color", "The line color."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				// Returning early keeps OnPropertyChanged from firing when the assigned color
				// matches the current one.
				if (C1Colors.AreColorsEqual(_color, value))
					return;
				_color = value;

				OnPropertyChanged(c_Color);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
		]
		internal bool ShouldSerializeColor()
		{
			// Compares against the instance default from SetDefColor, not a constant. A style
			// whose owner installed red as the default and left it red is therefore not written.
			return !C1Colors.AreColorsEqual(_color, _defColor);
		}
		[
		EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
		]
		internal void ResetColor()
		{
			// Writes the field directly and raises OnPropertyChanged even when the color already
			// equals the default.
			_color = _defColor;

			OnPropertyChanged(c_Color);
		}

		[
		C1Description("ChartLineStyle.Pattern", "The line pattern."),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartLinePattern Pattern
		{
			get { return _pattern; }
			set
			{
				if (_pattern == value)
					return;
				_pattern = value;

				OnPropertyChanged(c_Pattern);
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
		]
		internal bool ShouldSerializePattern()
		{
			return (_pattern != _defPattern);
		}
		[
		EditorBrowsable(EditorBrowsableState.Never), Reflection.Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate,
		]
		private void ResetPattern()
		{
			// Goes through the Pattern setter, so a notification is raised only when the pattern
			// actually differs from the default.
			Pattern = _defPattern;
		}

		/// <summary>
		/// The stroking line thickness, in twips.
		/// </summary>
		[
		C1Description("ChartLineStyle.Thickness", "The line thickness, in twips."),
		DefaultValue(c_DefThickness),
		NotifyParentProperty(true),
		TypeConverter(typeof(PageUnitConverter)),
		RefreshProperties(RefreshProperties.All)
		]
		public double Thickness
		{
			get { return _thickness; }
			set
			{
				if (_thickness == value)
					return;
				_thickness = value;

				OnPropertyChanged(c_Thickness);
			}
		}

		[
		C1Description("ChartLineStyle.LineJoin", "The line join style."),
		DefaultValue(c_DefLineJoin),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public ChartLineJoin LineJoin
		{
			get { return _lineJoin; }
			set
			{
				if (_lineJoin == value)
					return;
				_lineJoin = value;

				OnPropertyChanged(c_LineJoin);
			}
		}

		[
		C1Description("ChartLineStyle.MiterLimit", "The miter limit of line joins."),
		DefaultValue(c_DefMiterLimit),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.All)
		]
		public float MiterLimit
		{
			get { return _miterLimit; }
			set
			{
				if (_miterLimit == value)
					return;
				_miterLimit = value;

				OnPropertyChanged(c_MiterLimit);
			}
		}

		#endregion end of ' Public Properties '

		#region Serialization

		internal override bool IsDefault
		{
			get
			{
				// All five values must equal their defaults and the base test must pass. Thickness
				// and miter limit use exact floating-point equality, so a thickness of 15.0001
				// twips makes the style non-default.
				return base.IsDefault
					&& !ShouldSerializeColor()
					&& _pattern == _defPattern
					&& _thickness == c_DefThickness
					&& _lineJoin == c_DefLineJoin
					&& _miterLimit == c_DefMiterLimit;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// A source of another ChartObject type contributes only base-class state, and the line
			// fields stay as they were. The fields are copied without OnPropertyChanged, and
			// _defColor and _defPattern are not taken from the source.
			ChartLineStyle ls = source as ChartLineStyle;
			if (ls == null)
				return;
			
			_color = ls._color;
			_pattern = ls._pattern;
			_thickness = ls._thickness;
			_lineJoin = ls._lineJoin;
			_miterLimit = ls._miterLimit;
		}

		/// <summary>
		/// One table, built when the type is initialized, is shared by every instance and returned
		/// by GetPropsTable.
		/// </summary>
		private static readonly PropsTable<ChartLineStyle> s_PropsTable = new PropsTable<ChartLineStyle>();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Generic over T so a subclass of ChartLineStyle can derive a table that inherits these
		/// five registrations. Each RegisterProp call pairs a property name with a writer lambda
		/// (w, o) and a reader lambda (r, o).
		/// </summary>
		internal class PropsTable<T> : C1PropsTable<T> where T : ChartLineStyle
		{
			public PropsTable()
			{
				RegisterProp(c_Color,
					(w, o) => {
						// Color is skipped entirely when it equals the instance default, rather
						// than being handed to the writer with a default value as the numeric
						// properties are.
						if (o.ShouldSerializeColor())
							w.WriteColor(c_Color, o._color);
					},
					(r, o) => {
						o._color = r.ReadColor();
					});

				RegisterProp(c_Pattern, 
					(w, o) => {
						if (o.ShouldSerializePattern())
							w.WriteEnum(c_Pattern, o._pattern);
					}, 
					(r, o) => {
						o._pattern = r.ReadEnum<ChartLinePattern>();
					});

				RegisterProp(c_Thickness, 
					(w, o) => {
						// The default is passed to the writer together with the current value.
						w.WriteDouble(c_Thickness, o._thickness, c_DefThickness);
					}, 
					(r, o) => {
						o._thickness = r.ReadDouble();
					});

				RegisterProp(c_LineJoin,
					(w, o) => {
						w.WriteEnum(c_LineJoin, o._lineJoin, c_DefLineJoin);
					},
					(r, o) => {
						o._lineJoin = r.ReadEnum<ChartLineJoin>();
					}); 

				RegisterProp(c_MiterLimit,
					(w, o) => {
						w.WriteFloat(c_MiterLimit, o._miterLimit, c_DefMiterLimit);
					},
					(r, o) => {
						o._miterLimit = r.ReadFloat();
					}); 
			}
		}

		#endregion end ' Serialization '
	}
}
