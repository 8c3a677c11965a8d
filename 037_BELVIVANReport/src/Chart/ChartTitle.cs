/*
 * Models a report chart title: its text, a border flag, its horizontal alignment, and two
 * ChartStyle objects for the text and the border. Both styles have this title as their owner and
 * inherit from the owning chart field's font holder. Serialization goes through a static property
 * table whose writers skip default values. Content is written only when it is non-empty, and each
 * style only when its own ShouldSerialize returns true. AssignFrom copies into another report
 * title, and CopyTo copies into a document-side title, handing the styles to ChartStyle.
 */
using System;
using System.ComponentModel;
using BELVIVAN.Document.FlexChart;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.Serialization;
using HorizontalAlignment = BELVIVAN.Document.FlexChart.HorizontalAlignment;

namespace BELVIVAN.Report.Chart
{
	public class ChartTitle : ChartObject, IStyleOwner
	{
		string _content;
		const bool c_DefBorder = false;
		bool _border;
		const HorizontalAlignment c_DefHorizontalAlignment = HorizontalAlignment.Center;
		HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
		ChartStyle _style;
		ChartStyle _borderStyle;

		#region Ctors

		/// <summary>
		/// The owner must not be null, because its Font is read to seed both styles.
		/// </summary>
		internal ChartTitle(FlexChartFieldBase owner)
		{
            Owner = owner;
			_style = new ChartStyle(this, owner.Font);
			_borderStyle = new ChartStyle(this, owner.Font);
		}

		#endregion Ctors

		#region Serialization

		static readonly PropsTable s_PropsTable = new PropsTable();
		class PropsTable : C1PropsTable<ChartTitle> 
		{
			const string c_Content = "Content";
			const string c_Border = "Border";
			const string c_HorizontalAlignment = "HorizontalAlignment";
			const string c_Style = "Style";
			const string c_BorderStyle = "BorderStyle";

			public PropsTable()
			{
				// Null content and empty content are both left out of the output.
				RegisterProp(c_Content,
					(w, o) => { if (o.ShouldSerializeContent()) w.WriteString(c_Content, o._content); },
					(r, o) => o._content = r.ReadString());

				RegisterProp(c_Border,
					(w, o) => w.WriteBool(c_Border, o._border, c_DefBorder),
					(r, o) => o._border = r.ReadBool());

				RegisterProp(c_HorizontalAlignment,
					(w, o) => w.WriteEnum(c_HorizontalAlignment, o._horizontalAlignment, c_DefHorizontalAlignment),
					(r, o) => o._horizontalAlignment = r.ReadEnum<HorizontalAlignment>());

				// A style is written only when it differs from its defaults. Reading fills the
				// existing instance, so its owner and parent font link are kept.
				RegisterProp(c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style, false, false); },
					(r, o) => r.ReadObject(o._style, null));
				RegisterProp(c_BorderStyle,
					(w, o) => { if (o.ShouldSerializeBorderStyle()) w.WriteObject(c_BorderStyle, o._borderStyle, false, false); },
					(r, o) => r.ReadObject(o._borderStyle, null));
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeContent() => !string.IsNullOrEmpty(_content);
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetContent() => _content = null;

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeStyle() => _style.ShouldSerialize();
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetStyle() => _style.Reset();

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBorderStyle() => _borderStyle.ShouldSerialize();
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBorderStyle() => _borderStyle.Reset();

		/// <summary>
		/// True for example when the only setting changed is Border set to true. It is virtual, so
		/// a derived title can add settings of its own.
		/// </summary>
		internal virtual bool ShouldSerialize() => ShouldSerializeContent() || _border || _horizontalAlignment != c_DefHorizontalAlignment || _style.ShouldSerialize() || _borderStyle.ShouldSerialize();
		internal virtual void Reset()
		{
			ResetContent();
			_border = c_DefBorder;
			_horizontalAlignment = c_DefHorizontalAlignment;
			_style.Reset();
			_borderStyle.Reset();
		}
		internal override IC1PropsTable GetPropsTable() => s_PropsTable;

		public override void AssignFrom(object source)
		{
			// Unlike ChartStyle.AssignFrom, this cast throws InvalidCastException for a source of
			// another type instead of ignoring it, and a null source fails on the next line.
			var src = (ChartTitle)source;
			_content = src._content;
			_border = src._border;
			_horizontalAlignment = src._horizontalAlignment;
			_style.AssignFrom(src._style);
			_borderStyle.AssignFrom(src._borderStyle);
		}
		/// <summary>
		/// The new title belongs to the same chart field and keeps its default settings until
		/// AssignFrom is called.
		/// </summary>
		public override object CreateSame() => new ChartTitle(Field);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CopyTo(BELVIVAN.Document.FlexChart.ChartTitle dst)
		{
			dst.Border = _border;
			// The document title's style objects are filled in place through ChartStyle.CopyTo
			// rather than replaced.
			_borderStyle.CopyTo(dst.BorderStyle);
			dst.Content = _content;
			dst.HorizontalAlignment = _horizontalAlignment;
			_style.CopyTo(dst.Style);
		}
		#endregion Serialization

		#region Public API

		/// <summary>
		/// Casts the base owner, which the constructor sets to the chart field.
		/// </summary>
		public override FlexChartFieldBase Field => (FlexChartFieldBase)base.Owner;

		public string Content 
		{
			get => _content;
			set
			{
				// String equality decides here, so setting identical text raises nothing, but
				// switching between null and empty text does raise a change.
				if (_content == value) return;
				_content = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefBorder)]
		public bool Border
		{
			get => _border;
			set
			{
				if (_border == value) return;
				_border = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefHorizontalAlignment)]
		public HorizontalAlignment HorizontalAlignment
		{
			get => _horizontalAlignment;
			set
			{
				if (_horizontalAlignment == value) return;
				_horizontalAlignment = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Read-only: the style instance stays fixed for the title's lifetime and is edited in
		/// place.
		/// </summary>
		public ChartStyle Style => _style;

		public ChartStyle BorderStyle => _borderStyle;

		#endregion Public API
	}
}
