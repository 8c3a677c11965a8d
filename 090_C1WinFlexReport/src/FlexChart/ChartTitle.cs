/*
 * Models a chart title: its text, a border flag, a horizontal alignment, and two ChartStyle
 * objects for the text and the border. The title is the style owner for both, and both take the
 * chart field's font as their parent font. Setters raise a change notification only on an actual
 * change. A static property table writes each property, skipping empty content and nested styles
 * that hold only default values, and reads them back into the existing style instances.
 * ShouldSerialize and Reset apply the same default checks across the title and its styles, and
 * CopyTo transfers everything to the document-side title.
 */
using System;

using System.ComponentModel;
using C1.Win.FlexReport.Serialization;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
	/// <summary>
	/// Represents an object that defines title for <see cref="FlexChartFieldBase"/>.
	/// </summary>
	public class ChartTitle : ChartObject, IStyleOwner
	{
		/// <summary>
		/// Null and empty are both treated as no content.
		/// </summary>
		private string _content;
		private bool _border = c_DefBorder;
		private const bool c_DefBorder = false;
		private C1.Win.Document.FlexChart.HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
		private const C1.Win.Document.FlexChart.HorizontalAlignment c_DefHorizontalAlignment = C1.Win.Document.FlexChart.HorizontalAlignment.Center;
		private ChartStyle _style;
		private ChartStyle _borderStyle;

		/// <summary>
		/// The owner must not be null, because its Font is read here; passing this as the style
		/// owner makes each style's Field resolve to this title's field.
		/// </summary>
		internal ChartTitle( FlexChartFieldBase owner )
		{
			Owner = owner;
			_style = new ChartStyle( this, owner.Font );
			_borderStyle = new ChartStyle( this, owner.Font );
		}

		#region ** object model

		/// <summary>
		/// Gets chart's field.
		/// </summary>
		public override FlexChartFieldBase Field
		{
			// The cast succeeds because the constructor only ever stores a FlexChartFieldBase as
			// the owner.
			get { return (FlexChartFieldBase)Owner; }
		}

		public string Content
		{
			get { return _content; }
			set
			{
				if ( _content == value )
					return;
				_content = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue( c_DefBorder )]
		public bool Border
		{
			get { return _border; }
			set
			{
				if ( _border == value )
					return;
				_border = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue( c_DefHorizontalAlignment )]
		public C1.Win.Document.FlexChart.HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set
			{
				if ( _horizontalAlignment == value )
					return;
				_horizontalAlignment = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Only getters are exposed for the two styles, so they are edited in place and last as
		/// long as the title.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}

		public ChartStyle BorderStyle
		{
			get { return _borderStyle; }
		}

		#endregion

		#region ** serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartTitle>
		{
			private const string c_Content = "Content";
			private const string c_Border = "Border";
			private const string c_HorizontalAlignment = "HorizontalAlignment";
			private const string c_Style = "Style";
			private const string c_BorderStyle = "BorderStyle";

			public PropsTable()
			{
				RegisterProp( c_Content, ( w, o ) =>
					{
						// Nothing is written when the content is null or empty.
						if ( o.ShouldSerializeContent() )
							w.WriteString( c_Content, o._content );
					},
					( r, o ) => o._content = r.ReadString() );
				RegisterProp( c_Border,
					( w, o ) => w.WriteBool( c_Border, o._border, c_DefBorder ),
					( r, o ) => o._border = r.ReadBool() );
				RegisterProp( c_HorizontalAlignment,
					( w, o ) => w.WriteEnum( c_HorizontalAlignment, o._horizontalAlignment, c_DefHorizontalAlignment ),
					( r, o ) => o._horizontalAlignment = r.ReadEnum<C1.Win.Document.FlexChart.HorizontalAlignment>() );
				RegisterProp( c_Style, ( w, o ) =>
					{
						// The nested style is written only when at least one of its values differs
						// from its default.
						if ( o.ShouldSerializeStyle() )
							w.WriteObject( c_Style, o._style, false, false );
					},
					( r, o ) => r.ReadObject( o._style ) );
				RegisterProp( c_BorderStyle, ( w, o ) =>
				{
					if ( o.ShouldSerializeBorderStyle() )
						w.WriteObject( c_BorderStyle, o._borderStyle, false, false );
				},
				( r, o ) => r.ReadObject( o._borderStyle ) );
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}
		#endregion

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal bool ShouldSerializeContent()
		{
			// An empty string counts as unset, the same as null.
			return !string.IsNullOrEmpty( _content );
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal void ResetContent()
		{
			_content = null;
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal void ResetStyle()
		{
			_style.Reset();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal bool ShouldSerializeBorderStyle()
		{
			return _borderStyle.ShouldSerialize();
		}

		[System.Reflection.Obfuscation( Exclude = true )]
		[DoNotObfuscate]
		internal void ResetBorderStyle()
		{
			_borderStyle.Reset();
		}

		internal virtual bool ShouldSerialize()
		{
			// True if any part, including either nested style, differs from its default; for
			// example, setting only Border to true is enough.
			return ShouldSerializeContent() || _border != c_DefBorder || _horizontalAlignment != c_DefHorizontalAlignment ||
				_style.ShouldSerialize() || _borderStyle.ShouldSerialize();
		}

		internal virtual void Reset()
		{
			ResetContent();
			_border = c_DefBorder;
			_horizontalAlignment = c_DefHorizontalAlignment;
			_style.Reset();
			_borderStyle.Reset();
		}

		#region ** IAssignable

		public override void AssignFrom( object source )
		{
			// Direct cast: a source of another type throws InvalidCastException, and a null source
			// fails at the first field access.
			var srcT = (ChartTitle)source;
			_content = srcT._content;
			_border = srcT._border;
			_horizontalAlignment = srcT._horizontalAlignment;
			// Styles are copied into this title's own instances instead of being shared with the
			// source.
			_style.AssignFrom( srcT._style );
			_borderStyle.AssignFrom( srcT._borderStyle );
		}

		#endregion

		#region ** ICloneable
		public override object CreateSame()
		{
			// Returns a title bound to the same field with default values; nothing is copied from
			// this instance.
			return new ChartTitle( Field );
		}
		#endregion

		[EditorBrowsable( EditorBrowsableState.Never )]
		public void CopyTo( C1.Win.Document.FlexChart.ChartTitle dst )
		{
			dst.Border = Border;
			// Each style copies itself into the matching style already held by the destination.
			BorderStyle.CopyTo( dst.BorderStyle );
			dst.Content = Content;
			dst.HorizontalAlignment = HorizontalAlignment;
			Style.CopyTo( dst.Style );
		}
	}
}
