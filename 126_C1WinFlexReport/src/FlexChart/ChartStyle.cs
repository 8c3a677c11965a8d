using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
	/// <summary>
	/// This class is used to specify how a chart element should be drawn.
	/// </summary>
	public class ChartStyle : ChartObject
	{
		#region programming interface

		/// <summary>
		/// Owner is stored before the font holder is created, so Field resolves through the owner
		/// from the start; the holder falls back to parentFontHolder for anything it does not set
		/// itself.
		/// </summary>
		internal ChartStyle(IStyleOwner owner, FontHolder parentFontHolder)
		{
			Owner = owner;
			_font = new FontHolder(parentFontHolder);
			// Changes made inside the font holder, including through Font.AssignFrom, reach
			// listeners only through this handler.
			_font.PropertyChanged += new PropertyChangedEventHandler(FontChanged);
		}

		#region shouldSerialize/reset

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// Each term matches one field that Reset restores. A style with both colours null,
			// width 15 and a default font is left out of saved output.
			return _strokeColor != null
				|| _strokeWidth != c_DefStrokeWidth
				|| _fillColor != null
				|| _font.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void Reset()
		{
			_strokeColor = null;
			_strokeWidth = c_DefStrokeWidth;
			_fillColor = null;
			_font.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}
		#endregion
		#endregion

		#region internal

		internal IStyleOwner Owner
		{
			get { return (IStyleOwner)base.Owner; }
			set { base.Owner = value; }
		}

		/// <summary>
		/// Gets a <see cref="FlexChartFieldBase"/> that contains the style.
		/// </summary>
		[Browsable(false)]
		public override FlexChartFieldBase Field
		{
			get { return Owner != null ? Owner.Field : null; }
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

        /// <summary>
        /// The change is reported for the style as a whole, so the font property name in e is not
        /// passed on.
        /// </summary>
        internal virtual void FontChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged();
		}

		internal void SetParentFontHolder(FontHolder value)
		{
			_font.Parent = value;
		}
		#endregion

		#region fields

		/// <summary>
		/// The same value serves as the field initializer, the DefaultValue attribute and the
		/// default passed to WriteDouble. If one copy changes, the others must change with it, or
		/// saved files and the designer will disagree.
		/// </summary>
		private const double c_DefStrokeWidth = 15;
		private Color? _strokeColor;
		/// <summary>
		/// Gets or sets the color to use when drawing an object.
		/// </summary>
		[DefaultValue(null)]
		public Color? StrokeColor
		{
			get { return _strokeColor; }
			set
			{
				// Null-aware comparison: two nulls count as equal, and null versus a colour counts
				// as a change, so setting the current value raises no event.
				if (_strokeColor == value) return;
				_strokeColor = value;
				OnPropertyChanged();
			}
		}

		private double _strokeWidth = c_DefStrokeWidth;
		/// <summary>
		/// Gets or sets the width of the stroke.
		/// </summary>
		[DefaultValue(c_DefStrokeWidth)]
		public double StrokeWidth
		{
			get { return _strokeWidth; }
			set
			{
				if (_strokeWidth == value) return;
				_strokeWidth = value;
				OnPropertyChanged();
			}
		}

		private Color? _fillColor;
		/// <summary>
		/// Gets or sets the color to use when filling an object.
		/// </summary>
		[DefaultValue(null)]
		public Color? FillColor
		{
			get { return _fillColor; }
			set
			{
				if (_fillColor == value) return;
				_fillColor = value;
				OnPropertyChanged();
			}
		}

		private FontHolder _font;
		/// <summary>
		/// Gets or sets the font to use when drawing text.
		/// </summary>
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// The font is copied into the existing holder rather than the reference being
				// replaced, so the parent link and the change handler stay attached. No event is
				// raised when the copy reports no difference.
				if (!_font.AssignFrom(value)) return;
				OnPropertyChanged();
			}
		}
		#endregion
		#region copy

		/// <summary>
		/// Copies the value of this instance to the specified destination style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(C1.Win.C1Document.FlexChart.ChartStyle dst)
		{
			dst.FillColor = FillColor;
			dst.StrokeColor = StrokeColor;
			// The destination receives the resolved Font value, not this holder, so parent
			// fallback is flattened at the moment of copying.
			dst.Font = Font.Font;
			dst.StrokeWidth = StrokeWidth;
		}
		#endregion

		#region implement ICloneable

        /// <summary>
        /// Creates a new <see cref="ChartStyle"/> instance of the same type without cloning the 
		/// elements that comprise it.
        /// </summary>
        /// <returns>The new <see cref="ChartStyle"/> instance.</returns>
		public override object CreateSame()
		{
			// The new style keeps the same owner and font parent, so it resolves inherited font
			// values the same way this one does.
			return new ChartStyle(Owner, _font.Parent);
		}
		/// <summary>
		/// Copies the value of the specified <see cref="ChartStyle"/> instance to this instance.
		/// </summary>
		/// <param name="source">Source object.</param>
		public override void AssignFrom(object source)
		{
			ChartStyle src = source as ChartStyle;
			// Sources that are not ChartStyle are ignored silently.
			if (src == null)
				return;
			// Fields are written directly, so no PropertyChanged is raised for colours or width.
			// Any notification comes only from the font holder.
			_fillColor = src._fillColor;
			_font.AssignFrom(src._font);
			_strokeColor = src._strokeColor;
			_strokeWidth = src._strokeWidth;
		}
		#endregion

		#region props table
		private class PropsTable : C1PropsTable<ChartStyle>
		{
			private const string c_StrokeColor = "StrokeColor";
			private const string c_StrokeWidth = "StrokeWidth";
			private const string c_FillColor = "FillColor";
			private const string c_Font = "Font";

			public PropsTable()
			{
				RegisterProp(c_StrokeColor,
				delegate(C1WriterBase w, ChartStyle o)
				{
					// null is the omit-default value, matching the null that Reset sets.
					w.WriteNullableColor(c_StrokeColor, o._strokeColor, null);
				},
				delegate(C1ReaderBase r, ChartStyle o)
				{
					o._strokeColor = r.ReadNullableColor();
				}
				);
				RegisterProp(c_StrokeWidth,
				delegate(C1WriterBase w, ChartStyle o)
				{
					w.WriteDouble(c_StrokeWidth, o._strokeWidth, ChartStyle.c_DefStrokeWidth);
				},
				delegate(C1ReaderBase r, ChartStyle o)
				{
					// A stored width replaces the current value as read; no range is enforced
					// here.
					o._strokeWidth = r.ReadDouble();
				}
				);
				RegisterProp(c_FillColor,
				delegate(C1WriterBase w, ChartStyle o)
				{
					w.WriteNullableColor(c_FillColor, o._fillColor, null);
				},
				delegate(C1ReaderBase r, ChartStyle o)
				{
					o._fillColor = r.ReadNullableColor();
				}
				);
				RegisterProp(c_Font,
				delegate(C1WriterBase w, ChartStyle o)
				{
					w.WriteFont(c_Font, o._font);
				},
				delegate(C1ReaderBase r, ChartStyle o)
				{
					// Reads into the existing holder so that its parent and event wiring are kept.
					r.ReadFont(o._font);
				}
				);
			}
		}
		/// <summary>
		/// One shared table serves all instances and is returned by GetPropsTable.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion
	}
}
