using System;
using System.Linq;
using System.Drawing;
using C1.Chart3D;
using C1.Win.FlexChart.Utils;
using C1.Win.C1Document.Serialization;
using System.Reflection;
using System.ComponentModel;
using C1.Win.Barcode.Design;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization.Brick;

#if PROPENG
namespace C1.Win.PropEng
#else
namespace C1.Win.FlexReport.Chart
#endif
{
	#region Chart3DContourStyles
	/// <summary>
	/// Specifies colors for specific values on the highest and lowest of the Plot Area.
	/// </summary>
	public class Chart3DContourStyles : ChartObject
	{
		#region Fields

		private const string c_Colors = "Colors";
		private const string c_ColorSet = "ColorSet";
		private const ChartColorSet c_DefColorSet = ChartColorSet.Custom;

		private Chart3DColorsCollection _colors;
		private Chart3DGroups _groups;

		#region Ctor

		internal Chart3DContourStyles(Chart3DGroups groups)
		{
			_groups = groups;
			Init();
		}

		private void Init()
		{
			_colors = new Chart3DColorsCollection(this);
			_colors.ColorsChanged += (s, e) => { OnPropertyChanged(c_Colors); };
		}

		#endregion

		#endregion

		#region Object Model

		internal Chart3DGroups Groups
		{
			get
			{
				return _groups;
			}
		}

		/// <summary>
		/// Gets or sets predefined color collections for contour styles.
		/// </summary>
		[C1Description("Chart3DContourStyles.ColorSet", "Predefined color collections for contour styles.")]
		[DefaultValue(c_DefColorSet)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartColorSet ColorSet
		{
			get
			{
				return _colors.ColorSet;
			}
			set
			{
				if (_colors.ColorSet == value)
				{
					return;
				}
				_colors.ColorSet = value;
				OnPropertyChanged(c_ColorSet);
			}
		}

		/// <summary>
		/// Gets a collection of colors 
		/// which is used when Chart3DContourStyles.ColorSet property is set to Custom.
		/// </summary>
		[C1Description("Chart3DContourStyles.Colors", "The collection of colors which is used when Chart3DContourStyles.ColorSet property is set to Custom.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DColorsCollection Colors
		{
			get
			{
				return _colors;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		internal bool ShouldSerializeColors()
		{
			return ColorSet == ChartColorSet.Custom && !_colors.IsDefault();
		}
		
		#endregion

		#region Serialization

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					ColorSet == c_DefColorSet &&
					!ShouldSerializeColors();
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DContourStyles srcfr = source as Chart3DContourStyles;
			if (srcfr == null)
			{
				return;
			}
			_colors.AssignFrom(srcfr._colors);
		}

		#region props table

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DContourStyles>
		{
			public PropsTable()
			{
				this.RegisterProp(c_ColorSet,
					(w, o) => w.WriteEnum(c_ColorSet, o.ColorSet, c_DefColorSet),
					(r, o) => { o._colors.OnChanging = true; o.ColorSet = r.ReadEnum<ChartColorSet>(); o._colors.OnChanging = false; });
				this.RegisterProp(c_Colors,
					(w, o) => { if (o.ShouldSerializeColors())w.WriteString(c_Colors, o.GetColorsString()); },
					(r, o) => o.SetColorsString(r.ReadString()));
			}
		}

		#endregion
		#endregion

		#region Defaults

		/// Get color from palette string representation
		private string GetColorsString()
		{
			string paletteString = string.Join(", ", _colors.OfType<Color>().Select(C1.Win.Interop.C1Colors.ColorToString));

			return paletteString;
		}

		/// Set color colletion from string representation
		private void SetColorsString(string s)
		{
			_colors.OnChanging = true;
			_colors.Clear();

			Color c = Color.Empty;
			if (!string.IsNullOrEmpty(s))
			{
				var tokens = s.Split(new char[] { ',' });
				foreach (var token in tokens)
				{
					if (C1.Win.Interop.C1Colors.TryColorFromString(token.Trim(), ref c))
					{
						_colors.Add(c);
					}
				}
			}

			_colors.OnChanging = false;
		}

		#endregion
	}
	#endregion
}
