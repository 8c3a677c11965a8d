using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win.C1Document.FlexChart;
using C1.Win.C1Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
	/// <summary>
	/// This class is used to specify how the title should be represented.
	/// </summary>
	public class ChartTitle : ChartObject, IStyleOwner
	{
		#region programming interface

		#region shouldSerialize/reset

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeContent()
		{
			// Null and empty strings are both treated as absent, so an empty title is never
			// written. On load it stays at whatever value it had before.
			return !string.IsNullOrEmpty(_content);
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetContent()
		{
			_content = null;
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetStyle()
		{
			_style.Reset();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBorderStyle()
		{
			return _borderStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBorderStyle()
		{
			_borderStyle.Reset();
		}

		/// <summary>
		/// This must agree with Reset: every term here stands for state that Reset returns to its
		/// default.
		/// </summary>
		internal virtual bool ShouldSerialize()
		{
			return ShouldSerializeContent()
				|| _border != c_DefBorder
				|| _horizontalAlignment != c_DefHorizontalAlignment
				|| _style.ShouldSerialize()
				|| _borderStyle.ShouldSerialize();
		}

		internal virtual void Reset()
		{
			ResetContent();
			_border = c_DefBorder;
			_horizontalAlignment = c_DefHorizontalAlignment;
			_style.Reset();
			_borderStyle.Reset();
		}
		#endregion
		#endregion

		#region internal

		internal ChartTitle(FlexChartFieldBase owner)
		{
			Owner = owner;
			// Both styles take the chart field's font as parent, so unset font values come from
			// the chart. With a null owner, no parent is set.
			_style = new ChartStyle(this, owner != null ? owner.Font : null);
			_borderStyle = new ChartStyle(this, owner != null ? owner.Font : null);
		}

		/// <summary>
		/// Gets a <see cref="FlexChartFieldBase"/> that contains the title.
		/// </summary>
		[Browsable(false)]
		public override FlexChartFieldBase Field
		{
			// This cast throws if Owner is set to anything other than a FlexChartFieldBase.
			get { return (FlexChartFieldBase)Owner; }
		}

		/// <summary>
		/// Copies the state of the object to the specified object.
		/// </summary>
		/// <param name="dst">The destination object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(C1.Win.C1Document.FlexChart.ChartTitle dst)
		{
			dst.Border = _border;
			// The styles are copied into the destination's existing style objects, which have no
			// setters.
			_borderStyle.CopyTo(dst.BorderStyle);
			dst.Content = _content;
			dst.HorizontalAlignment = _horizontalAlignment;
			_style.CopyTo(dst.Style);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region implement IC1CloneableAssignableExt

		/// <summary>
		/// Copies the value of the specified <see cref="ChartTitle"/> instance to this instance.
		/// </summary>
		/// <param name="source">Source object.</param>
		public override void AssignFrom(object source)
		{
			// This is a direct cast, unlike ChartStyle.AssignFrom, so a null source throws and a
			// source of the wrong type throws InvalidCastException. Fields are assigned without
			// PropertyChanged.
			ChartTitle src = (ChartTitle)source;
			_content = src._content;
			_border = src._border;
			_horizontalAlignment = src._horizontalAlignment;
			_style.AssignFrom(src._style);
			_borderStyle.AssignFrom(src._borderStyle);
		}

        /// <summary>
        /// Creates a new <see cref="ChartTitle"/> instance of the same type without cloning the 
		/// elements that comprise it.
        /// </summary>
        /// <returns>The new <see cref="ChartTitle"/> instance.</returns>
		public override object CreateSame()
		{
			// The copy has no owner, so Field is null and the styles have no parent font until
			// they are assigned or reattached.
			return new ChartTitle(null);
		}
		#endregion

		#region fields

		private const bool c_DefBorder = false;
		private string _content;
		/// <summary>
		/// Gets or sets the content of the title.
		/// </summary>
		public string Content
		{
			get { return _content; }
			set
			{
				if (_content == value) return;
				_content = value;
				OnPropertyChanged();
			}
		}

		private bool _border;
		/// <summary>
		/// Gets or sets a value indicating whether a border should be drawn.
		/// </summary>
		[DefaultValue(c_DefBorder)]
		public bool Border
		{
			get { return _border; }
			set
			{
				if (_border == value) return;
				_border = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Right is the default, and it is shared by Reset, ShouldSerialize, DefaultValue and the
		/// writer's omit-default argument.
		/// </summary>
		private const HorizontalAlignment c_DefHorizontalAlignment = HorizontalAlignment.Right;
		private HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
		/// <summary>
		/// Gets or sets a value indicating how object should be horizontally aligned.
		/// </summary>
		[DefaultValue(c_DefHorizontalAlignment)]
		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set
			{
				if (_horizontalAlignment == value) return;
				_horizontalAlignment = value;
				OnPropertyChanged();
			}
		}

		private ChartStyle _style;
		/// <summary>
		/// Gets a style applied to the content of the title.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}

		private ChartStyle _borderStyle;
		/// <summary>
		/// Gets a style applied to the border of the title.
		/// </summary>
		public ChartStyle BorderStyle
		{
			get { return _borderStyle; }
		}
		#endregion

		#region props table
		private class PropsTable : C1PropsTable<ChartTitle>
		{
			private const string c_Content = "Content";
			private const string c_Border = "Border";
			private const string c_HorizontalAlignment = "HorizontalAlignment";
			private const string c_Style = "Style";
			private const string c_BorderStyle = "BorderStyle";

			public PropsTable()
			{
				RegisterProp(c_Content,
				delegate(C1WriterBase w, ChartTitle o)
				{
					// Content is written only when it is non-empty. When it is skipped, the reader
					// leaves _content as it was.
					if (o.ShouldSerializeContent())
						w.WriteString(c_Content, o._content);
				},
				delegate(C1ReaderBase r, ChartTitle o)
				{
					o._content = r.ReadString();
				}
				);
				RegisterProp(c_Border,
				delegate(C1WriterBase w, ChartTitle o)
				{
					w.WriteBool(c_Border, o._border, ChartTitle.c_DefBorder);
				},
				delegate(C1ReaderBase r, ChartTitle o)
				{
					o._border = r.ReadBool();
				}
				);
				RegisterProp(c_HorizontalAlignment,
				delegate(C1WriterBase w, ChartTitle o)
				{
					w.WriteEnum(c_HorizontalAlignment, o._horizontalAlignment, ChartTitle.c_DefHorizontalAlignment);
				},
				delegate(C1ReaderBase r, ChartTitle o)
				{
					o._horizontalAlignment = r.ReadEnum<HorizontalAlignment>();
				}
				);
				RegisterProp(c_Style,
				delegate(C1WriterBase w, ChartTitle o)
				{
					// Styles whose settings are all defaults are skipped, which keeps the saved
					// output small. The reader fills the existing style object in place.
					if (o.ShouldSerializeStyle())
						w.WriteObject(c_Style, o._style, false, false);
				},
				delegate(C1ReaderBase r, ChartTitle o)
				{
					r.ReadObject(o._style, null);
				}
				);
				RegisterProp(c_BorderStyle,
				delegate(C1WriterBase w, ChartTitle o)
				{
					if (o.ShouldSerializeBorderStyle())
						w.WriteObject(c_BorderStyle, o._borderStyle, false, false);
				},
				delegate(C1ReaderBase r, ChartTitle o)
				{
					r.ReadObject(o._borderStyle, null);
				}
				);
			}
		}
		static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion
	}
}
