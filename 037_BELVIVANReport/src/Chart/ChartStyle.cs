/*
 * Holds the stroke color, stroke width, fill color and font of one chart element, and raises a
 * change notification through the base object whenever a public setter actually changes a value. A
 * static property table maps each setting to a named write delegate and read delegate.
 * ShouldSerialize and Reset treat null colors, a width of 15 and a default font as the defaults.
 * The font is a FontHolder chained to a parent holder, so its changes reach listeners through
 * FontChanged. CopyTo pushes the current values into the document-side ChartStyle.
 */
using System.ComponentModel;
using System.Windows.Media;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Serialization;

namespace BELVIVAN.Report.Chart
{
	public partial class ChartStyle : ChartObject
	{
		/// <summary>
		/// Default stroke width. The StrokeWidth writer, ShouldSerialize and Reset all compare
		/// against this value, so a width equal to it is not written.
		/// </summary>
		const double c_DefStrokeWidth = 15;
		Color? _strokeColor;
		double _strokeWidth = c_DefStrokeWidth;
		Color? _fillColor;
		FontHolder _font;

		#region Ctors

		internal ChartStyle(IStyleOwner owner, FontHolder parentFontHolder)
		{
			Owner = owner;
			// The holder is created once and kept for the object's lifetime. The Font setter, the
			// reader and AssignFrom fill it in place, so this subscription stays attached.
			_font = new FontHolder(parentFontHolder);
			_font.PropertyChanged += FontChanged;
		}

		#endregion Ctors

		#region Serialization

		/// <summary>
		/// One table serves every instance, because each delegate receives the target object as a
		/// parameter.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();
		class PropsTable : C1PropsTable<ChartStyle>
		{
			const string c_StrokeColor = "StrokeColor";
			const string c_StrokeWidth = "StrokeWidth";
			const string c_FillColor = "FillColor";
			const string c_Font = "Font";

			public PropsTable()
			{
				RegisterProp(c_StrokeColor,
					(w, o) => w.WriteNullableColor(c_StrokeColor, o._strokeColor),
					(r, o) => o._strokeColor = r.ReadNullableColor());
				RegisterProp(c_StrokeWidth,
					(w, o) => w.WriteDouble(c_StrokeWidth, o._strokeWidth, c_DefStrokeWidth),
					(r, o) => o._strokeWidth = r.ReadDouble());
				RegisterProp(c_FillColor,
					(w, o) => w.WriteNullableColor(c_FillColor, o._fillColor),
					(r, o) => o._fillColor = r.ReadNullableColor());
				// Reads into the existing holder instead of creating a new one, so its parent link
				// and change subscription are kept.
				RegisterProp(c_Font,
					(w, o) => w.WriteFont(c_Font, o._font),
					(r, o) => r.ReadFont(o._font));
			}
		}

		/// <summary>
		/// True if any setting differs from its default. For example, a style whose only change is
		/// a StrokeWidth set back to 15 returns false, and ChartTitle then skips writing it.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerialize() => _strokeColor != null || _strokeWidth != c_DefStrokeWidth || _fillColor != null || _font.ShouldSerialize();

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void Reset()
		{
			_strokeColor = null;
			_strokeWidth = c_DefStrokeWidth;
			_fillColor = null;
			_font.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeFont() => _font.ShouldSerialize();
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		void ResetFont() => _font.Reset();

		internal override IC1PropsTable GetPropsTable() => s_PropsTable;

		#endregion Serialization

		#region Implementation

		/// <summary>
		/// Any property change on the font holder is reported as a change of this style.
		/// </summary>
		internal virtual void FontChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged();

		/// <summary>
		/// Only the inheritance link changes here; the local font values are not touched.
		/// </summary>
		internal void SetParentFontHolder(FontHolder value)
		{
			_font.Parent = value;
		}

		internal IStyleOwner Owner
		{
			get => (IStyleOwner)base.Owner;
			set => base.Owner = value;
		}

		public override FlexChartFieldBase Field => Owner?.Field;

		#endregion Implementation

		#region Public API

		[DefaultValue(null)]
		public Color? StrokeColor
		{
			get => _strokeColor;
			set
			{
				if (_strokeColor == value) return;
				_strokeColor = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefStrokeWidth)]
		public double StrokeWidth
		{
			get => _strokeWidth;
			set
			{
				if (_strokeWidth == value) return;
				_strokeWidth = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(null)]
		public Color? FillColor
		{
			get => _fillColor;
			set
			{
				if (_fillColor == value) return;
				_fillColor = value;
				OnPropertyChanged();
			}
		}

		public FontHolder Font
		{
			get => _font;
			set
			{
				// Copies the given holder's values into the existing one. No notification is
				// raised when AssignFrom reports no change.
				if (!_font.AssignFrom(value)) return;
				OnPropertyChanged();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(BELVIVAN.Document.FlexChart.ChartStyle dst)
		{
			dst.FillColor = FillColor;
			dst.StrokeColor = StrokeColor;
			// Passes the holder's resolved Font value rather than the holder itself.
			dst.Font = Font.Font;
			dst.StrokeWidth = StrokeWidth;
		}

        /// <summary>
        /// The copy shares this style's owner and parent font holder but starts with default values
        /// until AssignFrom fills it.
        /// </summary>
        public override object CreateSame() => new ChartStyle(Owner, _font.Parent);
		public override void AssignFrom(object source)
		{
			// A source of any other type is ignored. Fields are set directly, so the only change
			// event comes from the font holder's own notification.
			if (!(source is ChartStyle src)) return;
			_fillColor = src._fillColor;
			_font.AssignFrom(src._font);
			_strokeColor = src._strokeColor;
			_strokeWidth = src._strokeWidth;
		}

		#endregion Public
	}
}
