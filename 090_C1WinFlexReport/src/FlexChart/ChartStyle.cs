/*
 * Holds the stroke color, stroke width, fill color and font that style one chart element, and
 * saves or loads them by property name. Each setter stores a new value and raises a
 * property-changed notification only when the value differs, and edits made inside the held
 * FontHolder reach the same notification through FontChanged. One static property table supplies
 * the read and write delegates. ShouldSerialize and Reset check against or restore the defaults
 * (no colors, width 15, untouched font), and CopyTo pushes the current values into the
 * document-side chart style.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
	using C1.Win.FlexReport.Serialization;
	using System;
	using System.Reflection;

	/// <summary>
	/// Defines an appearance of the chart's element.
	/// </summary>
	public class ChartStyle : ChartObject
	{
		/// <summary>
		/// Default stroke width, used by the field initializer, Reset, ShouldSerialize and the
		/// writer's default argument, so changing it here moves all four together.
		/// </summary>
		internal const double c_DefStrokeWidth = 15;
		/// <summary>
		/// Null means no explicit color and counts as the default for ShouldSerialize.
		/// </summary>
		private Color? _strokeColor = null;
		private double _strokeWidth = c_DefStrokeWidth;
		private Color? _fillColor = null;
		/// <summary>
		/// Created once in the constructor and chained to a parent holder; later changes mutate
		/// this holder instead of replacing it.
		/// </summary>
		private FontHolder _font;

		internal ChartStyle( IStyleOwner owner, FontHolder parentFontHolder )
		{
			Owner = owner;
			_font = new FontHolder( parentFontHolder );
			// Routes changes made directly on the Font object into this style's own change
			// notification.
			_font.PropertyChanged += FontChanged;
		}

		#region ** common

		/// <summary>
		/// Shared by every ChartStyle instance and returned by GetPropsTable.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartStyle>
		{
			private const string c_StrokeColor = "StrokeColor";
			private const string c_StrokeWidth = "StrokeWidth";
			private const string c_FillColor = "FillColor";
			private const string c_Font = "Font";

			public PropsTable()
			{
				// Each entry pairs a writer delegate (w, o) and a reader delegate (r, o) under one
				// name; the readers assign fields directly, so loading bypasses the setters'
				// change checks and notifications.
				RegisterProp( c_StrokeColor,
					( w, o ) => w.WriteNullableColor( c_StrokeColor, o._strokeColor ),
					( r, o ) => o._strokeColor = r.ReadNullableColor() );
				RegisterProp( c_StrokeWidth,
					( w, o ) => w.WriteDouble( c_StrokeWidth, o._strokeWidth, c_DefStrokeWidth ),
					( r, o ) => o._strokeWidth = r.ReadDouble() );
				RegisterProp( c_FillColor,
					( w, o ) => w.WriteNullableColor( c_FillColor, o._fillColor ),
					( r, o ) => o._fillColor = r.ReadNullableColor() );
				// The font is read into the existing holder, which keeps its parent link and the
				// FontChanged subscription.
				RegisterProp( c_Font,
					( w, o ) => w.WriteFont( c_Font, o._font ),
					( r, o ) => r.ReadFont( o._font ) );
			}
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal bool ShouldSerialize()
		{
			// True when any value departs from its default: StrokeWidth 2 with no colors and an
			// untouched font gives true, while all defaults give false.
			return _strokeColor.HasValue || _strokeWidth != c_DefStrokeWidth || _fillColor.HasValue || _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal void Reset()
		{
			_strokeColor = null;
			_strokeWidth = c_DefStrokeWidth;
			_fillColor = null;
			_font.Reset();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		private void ResetFont()
		{
			_font.Reset();
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion ** common

		#region ** object model

		internal virtual void FontChanged( object sender, PropertyChangedEventArgs e )
		{
			OnPropertyChanged();
		}

		internal void SetParentFontHolder( FontHolder value )
		{
			// Changes only the parent link of the held font; the holder object itself is kept.
			_font.Parent = value;
		}

		internal new IStyleOwner Owner
		{
			get { return (IStyleOwner)base.Owner; }
			set { base.Owner = value; }
		}

		/// <summary>
		/// Gets chart's field.
		/// </summary>
		public override FlexChartFieldBase Field
		{
			get
			{
				// A style without an owner reports no field.
				return Owner == null ? null : Owner.Field;
			}
		}

		/// <summary>
		/// Gets or sets stroke color of the <see cref="FlexChartFieldBase"/>.
		/// </summary>
		[DefaultValue( null )]
		public Color? StrokeColor
		{
			get { return _strokeColor; }
			set
			{
				if ( _strokeColor == value )
					return;
				_strokeColor = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue( c_DefStrokeWidth )]
		public double StrokeWidth
		{
			get { return _strokeWidth; }
			set
			{
				if ( _strokeWidth == value )
					return;
				_strokeWidth = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the fill color.
		/// </summary>
		[DefaultValue( null )]
		public Color? FillColor
		{
			get { return _fillColor; }
			set
			{
				if ( _fillColor == value )
					return;
				_fillColor = value;
				OnPropertyChanged();
			}
		}

		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// The held holder copies the incoming values instead of being swapped, and the
				// notification is raised only when AssignFrom returns true.
				if ( !_font.AssignFrom( value ) )
					return;
				OnPropertyChanged();
			}
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void CopyTo( C1.Win.Document.FlexChart.ChartStyle dst )
		{
			dst.FillColor = FillColor;
			dst.StrokeColor = StrokeColor;
			// The document style receives the holder's Font object, not the holder itself.
			dst.Font = Font.Font;
			dst.StrokeWidth = StrokeWidth;
		}

		#endregion
		#region ** ICloneable
		public override object CreateSame()
		{
			// Builds a style with the same owner and parent font but default values; nothing is
			// copied from this instance.
			return new ChartStyle( Owner, ( (ChartStyle)this )._font.Parent );
		}
		#endregion

		#region ** IAssignable
		public override void AssignFrom( object source )
		{
			var src = source as ChartStyle;
			// A null source or one of another type is ignored.
			if ( src == null )
				return;
			// Colors and width are set directly without notification; only the font copy can raise
			// one, through FontChanged.
			_fillColor = src._fillColor;
			_font.AssignFrom( src._font );
			_strokeColor = src._strokeColor;
			_strokeWidth = src._strokeWidth;
		}
		#endregion
	}
}
