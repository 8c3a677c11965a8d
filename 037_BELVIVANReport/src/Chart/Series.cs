/*
 * Holds one chart series of a report (a data source name, an X expression, up to several Y
 * expressions, a script label, chart type, visibility, symbol settings, three styles and a
 * hyperlink) and saves and loads it by name. A static PropsTable pairs each property name with a
 * writer and a reader, and each writer skips values left at their default. Setters raise
 * OnPropertyChanged only when the value really changes. SetOwner ties the style fonts to the font
 * of the chart field that owns the series collection. CopyTo then pushes the appearance settings
 * onto a document-level FlexChart series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using C1.Chart;
using BELVIVAN.Document;
using BELVIVAN.Document.Serialization;
using BELVIVAN.Report.ScriptEngine;
using SmartAssembly.Attributes;

namespace BELVIVAN.Report.Chart
{
	public class Series : ChartNamedObject, IScriptContextProvider, IStyleOwner
	{
		#region Default object

		/// <summary>
		/// One table serves every instance; GetPropsTable hands it out, so the table must not hold
		/// anything about a single series.
		/// </summary>
		private static readonly PropsTable<Series> s_PropsTable = new PropsTable<Series>();
		/// <summary>
		/// A null chart type is the "not set" state: ShouldSerializeChartType and the ChartType
		/// writer only act when a type has been chosen.
		/// </summary>
		private static readonly ChartType? c_DefChartType = null;

		private const SeriesVisibility c_DefVisibility = SeriesVisibility.Visible;

		/// <summary>
		/// Also handed to WriteDouble as the default for SymbolSize and declared as its
		/// DefaultValue, so these three must agree.
		/// </summary>
		private const Double c_DefSymbolSize = 150.0;

		private const SymbolMarker c_DefSymbolMarker = SymbolMarker.Dot;

		#endregion Default object

		public Series()
		{
			// The label and hyperlink get this series as Owner, and the styles take it as their
			// IStyleOwner, before any property is set.
			_label = new ScriptStringValue
			{
				Owner = this
			};
			_style = new ChartStyle(this);
			_altStyle = new ChartStyle(this);
			_symbolStyle = new ChartStyle(this);
			_hyperlink = new ReportHyperlink
			{
				Owner = this
			};
		}

		#region Serializable properties

		/// <summary>
		/// Slot 0 backs YExpression and slots 1 to 3 back Y1Expression to Y3Expression; the array
		/// may have gaps holding null and may be shorter than four.
		/// </summary>
		private string[] _yExpressions;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeDataSourceName() 
		{
			return !string.IsNullOrEmpty(_dataSourceName);
		}

		private string _dataSourceName;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeXExpression()
		{
			return !string.IsNullOrEmpty(_xExpression);
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetXExpression()
		{
			_xExpression = null;
		}

		private string _xExpression;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeYExpressions()
		{
			return _yExpressions != null && _yExpressions.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetYExpressions()
		{
			_yExpressions = null;
		}

		private ScriptStringValue _label;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeChartType()
		{
			return _chartType != null;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetChartType()
		{
			_chartType = null;
		}

		private ChartType? _chartType = c_DefChartType;

		private SeriesVisibility _visibility;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetStyle()
		{
			_style.Reset();
		}

		private double _symbolSize = c_DefSymbolSize;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeAltStyle()
		{
			return _altStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetAltStyle()
		{
			_altStyle.Reset();
		}

		private SymbolMarker _symbolMarker;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeSymbolStyle()
		{
			return _symbolStyle.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetSymbolStyle()
		{
			_symbolStyle.Reset();
		}

		private ChartStyle _style;

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeHyperlink()
		{
			return _hyperlink.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetHyperlink()
		{
			_hyperlink.Reset();
		}

		private ChartStyle _altStyle;
		private ChartStyle _symbolStyle;
		private ReportHyperlink _hyperlink;

		#endregion Serializable properties

		#region Props table

		/// <summary>
		/// Generic over T so a class derived from Series can reuse these entries and add its own;
		/// each entry pairs a property name with a writer delegate and a reader delegate.
		/// </summary>
		internal class PropsTable<T> : ChartNamedObject.PropsTable<T>
						where T : Series
		{
			private const string c_YExpressions = "YExpressions";
			private const string c_DataSourceName = "DataSourceName";
			private const string c_XExpression = "XExpression";
			private const string c_Label = "Label";
			private const string c_ChartType = "ChartType";
			private const string c_Visibility = "Visibility";
			private const string c_SymbolSize = "SymbolSize";
			private const string c_SymbolMarker = "SymbolMarker";
			private const string c_Style = "Style";
			private const string c_AltStyle = "AltStyle";
			private const string c_SymbolStyle = "SymbolStyle";
			private const string c_Hyperlink = "Hyperlink";

			public PropsTable()
			{
				// Null or empty arrays are not written; on load the items are gathered in a list
				// and turned into an array, so an empty stored collection yields an empty array
				// rather than null.
				RegisterProp(c_YExpressions, delegate (C1WriterBase w, T o)
																	{
																		if (o._yExpressions != null && o._yExpressions.Length > 0)
																		{
																			w.WriteCollection(c_YExpressions, o._yExpressions, false, false, false, true);
																		}
																	}, delegate(C1ReaderBase r, T o)
																		 {
																			 var value = new List<string>();
																			 r.ReadCollection(value);
																			 o._yExpressions = value.ToArray();
																		 });

				RegisterProp(c_DataSourceName, delegate(C1WriterBase w, T o)
																			{
																				w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName);
																			}, delegate(C1ReaderBase r, T o)
																				 {
																					 o._dataSourceName = r.ReadString();
																				 });

				RegisterProp(c_XExpression, delegate(C1WriterBase w, T o)
																			{
																				w.WriteIfNotNullOrEmpty(c_XExpression, o._xExpression);
																			}, delegate(C1ReaderBase r, T o)
																				 {
																					 o._xExpression = r.ReadString();
																				 });

				// The reader fills the existing label object in place, which keeps the Owner link
				// set in the constructor; the styles and hyperlink below are read the same way.
				RegisterProp(c_Label, delegate(C1WriterBase w, T o)
																	{
																		if (o._label.ShouldSerialize())
																		{
																			w.WriteObject(c_Label, o._label);
																		}
																	}, delegate(C1ReaderBase r, T o)
																		 {
																			 r.ReadObject(o._label);
																		 });

				RegisterProp(c_ChartType, delegate(C1WriterBase w, T o)
																		{
																			if (o.ShouldSerializeChartType())
																			{
																				w.WriteNullableEnum(c_ChartType, o._chartType);
																			}
																		}, delegate(C1ReaderBase r, T o)
																			 {
																				 o._chartType = r.ReadNullableEnum<ChartType>();
																			 });

				RegisterProp(c_Visibility, delegate(C1WriterBase w, T o)
				{
					// Passes Visible as the default argument, matching c_DefVisibility; SymbolSize
					// and SymbolMarker below likewise pass their defaults.
					w.WriteEnum(c_Visibility, o._visibility, SeriesVisibility.Visible);
				}, delegate(C1ReaderBase r, T o)
				{
					o._visibility = r.ReadEnum<SeriesVisibility>();
				});

				RegisterProp(c_SymbolSize, delegate(C1WriterBase w, T o)
				{
					w.WriteDouble(c_SymbolSize, o._symbolSize, c_DefSymbolSize);
				}, delegate(C1ReaderBase r, T o)
				{
					o._symbolSize = r.ReadDouble();
				});

				RegisterProp(c_SymbolMarker, delegate(C1WriterBase w, T o)
				{
					w.WriteEnum(c_SymbolMarker, o._symbolMarker, SymbolMarker.Dot);
				}, delegate(C1ReaderBase r, T o)
				{
					o._symbolMarker = r.ReadEnum<SymbolMarker>();
				});

				RegisterProp(c_Style, delegate(C1WriterBase w, T o)
				{
					if (o.ShouldSerializeStyle())
					{
						w.WriteObject(c_Style, o._style);
					}
				}, delegate(C1ReaderBase r, T o)
				{
					r.ReadObject(o._style);
				});

				RegisterProp(c_AltStyle, delegate(C1WriterBase w, T o)
				{
					if (o.ShouldSerializeAltStyle())
					{
						w.WriteObject(c_AltStyle, o._altStyle);
					}
				}, delegate(C1ReaderBase r, T o)
				{
					r.ReadObject(o._altStyle);
				});

				RegisterProp(c_SymbolStyle, delegate(C1WriterBase w, T o)
				{
					if (o.ShouldSerializeSymbolStyle())
					{
						w.WriteObject(c_SymbolStyle, o._symbolStyle);
					}
				}, delegate(C1ReaderBase r, T o)
				{
					r.ReadObject(o._symbolStyle);
				});

				RegisterProp(c_Hyperlink, delegate(C1WriterBase w, T o)
				{
					if (o.ShouldSerializeHyperlink())
					{
						w.WriteObject(c_Hyperlink, o._hyperlink);
					}
				}, delegate(C1ReaderBase r, T o)
				{
					r.ReadObject(o._hyperlink);
				});
			}
		}

		#endregion Props table

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region Expressions

		/// <summary>
		/// Returns null both for a missing slot and for an unset one, so callers cannot tell the
		/// two apart; for example, with ["a"], index 2 gives null.
		/// </summary>
		private string GetYExpression(int index)
		{
			if (_yExpressions != null && _yExpressions.Length > index)
			{
				return _yExpressions[index];
			}

			return null;
		}

		/// <summary>
		/// Grows the array to exactly index + 1 and copies the old items; for example, ["a"] with
		/// index 2 and "c" becomes ["a", null, "c"] and raises a change. Setting null on an empty
		/// series still allocates a one-slot array before the equality check returns, so
		/// HasYExpressions turns true without any change event.
		/// </summary>
		private void SetYExpression(int index, string value)
		{
			if (_yExpressions == null)
			{
				_yExpressions = new string[index + 1];
			}
			else if (_yExpressions.Length <= index)
			{
				var newYExpressions = new string[index + 1];
				for (var i = 0; i < _yExpressions.Length; i++)
				{
					newYExpressions[i] = _yExpressions[i];
				}
				_yExpressions = newYExpressions;
			}

			if (_yExpressions[index] == value)
			{
				return;
			}

			_yExpressions[index] = value;
			OnPropertyChanged();
		}

		#endregion Expressions

		/// <summary>
		/// Clears the per-render state of the label and hyperlink after a render; ResetState below
		/// resets their values.
		/// </summary>
		internal virtual void AfterRender()
		{
			_label.Deinit();
			_hyperlink.AfterRender();
		}

		internal virtual void ResetState()
		{
			_label.ResetValue();
			_hyperlink.ResetValue();
		}

		/// <summary>
		/// base.SetOwner runs first because Field reads the new Owner. When the series is detached,
		/// Field is null and the three style fonts lose their parent.
		/// </summary>
		protected override void SetOwner(object value)
		{
			base.SetOwner(value);

			var fieldBase = Field;
			var parent = fieldBase == null ? null : fieldBase.Font;
			_style.Font.Parent = parent;
			_altStyle.Font.Parent = parent;
			_symbolStyle.Font.Parent = parent;
		}

		/// <summary>
		/// Non-null only when the series sits in a SeriesCollection that is itself owned by a
		/// FlexChartFieldBase.
		/// </summary>
		public override FlexChartFieldBase Field
		{
			get
			{
				var collection = Owner as SeriesCollection;

				return (collection == null) ? null : collection.Owner as FlexChartFieldBase;
			}
		}

		public override object CreateSame()
		{
			return new Series();
		}

		/// <summary>
		/// A source that is not a Series is ignored. The Y array is cloned so the two series do not
		/// share slots, and the child objects copy through their own AssignFrom. No change event is
		/// raised.
		/// </summary>
		public override void AssignFrom(object source)
		{
			var src = source as Series;
			if (src == null)
			{
				return;
			}

			_yExpressions = src._yExpressions == null ? null : (string[])src._yExpressions.Clone();

			_dataSourceName = src._dataSourceName;
			_xExpression = src._xExpression;
			_label.AssignFrom(src._label);
			_chartType = src._chartType;
			_visibility = src._visibility;
			_symbolSize = src._symbolSize;
			_symbolMarker = src._symbolMarker;
			_style.AssignFrom(src._style);
			_altStyle.AssignFrom(src._altStyle);
			_symbolStyle.AssignFrom(src._symbolStyle);
			_hyperlink.AssignFrom(src._hyperlink);
		}

		/// <summary>
		/// Copies only chart type, style, symbol style, marker, size and visibility; the
		/// expressions, data source, label, AltStyle and hyperlink are not passed on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CopyTo(BELVIVAN.Document.FlexChart.Series dst)
		{
			dst.ChartType = _chartType;
			_style.CopyTo(dst.Style);
			_symbolStyle.CopyTo(dst.SymbolStyle);
			dst.SymbolMarker = _symbolMarker;
			dst.SymbolSize = _symbolSize;
			dst.Visibility = _visibility;
		}

		#region Properties

		public string DataSourceName
		{
			get
			{
				return _dataSourceName;
			}
			set
			{
				if (_dataSourceName == value)
				{
					return;
				}
				_dataSourceName = value;
				OnPropertyChanged();
			}
		}

		public string XExpression
		{
			get
			{
				return _xExpression;
			}
			set
			{
				if (_xExpression == value)
				{
					return;
				}
				_xExpression = value;
				OnPropertyChanged();
			}
		}

		public bool HasYExpressions
		{
			get
			{
				return _yExpressions != null && _yExpressions.Length > 0;
			}
		}

		/// <summary>
		/// The setter keeps the caller's array as given, and the getter returns the same array.
		/// Changing its items from outside therefore alters the series without a change event, and
		/// the setter's reference check treats that same array as unchanged.
		/// </summary>
		public string[] YExpressions
		{
			get
			{
				return _yExpressions;
			}
			set
			{
				if (_yExpressions == value)
				{
					return;
				}
				_yExpressions = value;
				OnPropertyChanged();
			}
		}

		public string YExpression
		{
			get
			{
				return GetYExpression(0);
			}
			set
			{
				SetYExpression(0, value);
			}
		}

		public string Y1Expression
		{
			get
			{
				return GetYExpression(1);
			}
			set
			{
				SetYExpression(1, value);
			}
		}

		public string Y2Expression
		{
			get
			{
				return GetYExpression(2);
			}
			set
			{
				SetYExpression(2, value);
			}
		}

		public string Y3Expression
		{
			get
			{
				return GetYExpression(3);
			}
			set
			{
				SetYExpression(3, value);
			}
		}

		/// <summary>
		/// The label object itself is never replaced: SetProp copies from the given value into it,
		/// and its result decides whether a change is raised.
		/// </summary>
		public ScriptStringValue Label
		{
			get
			{
				return _label;
			}
			set
			{
				if (_label == value)
				{
					return;
				}

				if (_label.SetProp(value))
				{
					OnPropertyChanged();
				}
			}
		}

		public ChartStyle Style
		{
			get { return _style; }
		}

		public ChartStyle AltStyle
		{
			get { return _altStyle; }
		}

		public ChartType? ChartType
		{
			get
			{
				return _chartType;
			}
			set
			{
				if (_chartType == value)
				{
					return;
				}

				_chartType = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefVisibility)]
		public SeriesVisibility Visibility
		{
			get
			{
				return _visibility;
			}
			set
			{
				if (_visibility == value)
				{
					return;
				}
				_visibility = value;
				OnPropertyChanged();
			}
		}

		public ChartStyle SymbolStyle
		{
			get { return _symbolStyle; }
		}

		[DefaultValue(c_DefSymbolSize)]
		public double SymbolSize
		{
			get
			{
				return _symbolSize;
			}
			set
			{
				if (_symbolSize == value)
				{
					return;
				}
				_symbolSize = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefSymbolMarker)]
		public SymbolMarker SymbolMarker
		{
			get
			{
				return _symbolMarker;
			}
			set
			{
				if (_symbolMarker == value)
				{
					return;
				}
				_symbolMarker = value;
				OnPropertyChanged();
			}
		}

		public ReportHyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set
			{
			}
		}

		#endregion Properties

		#region IScriptContextProvider Members

		/// <summary>
		/// Turns a notice from a value that reports to this provider into a property change of the
		/// series itself.
		/// </summary>
		void IScriptContextProvider.OnChanged(Object sender)
		{
			OnPropertyChanged();
		}

		/// <summary>
		/// The script context comes from the parent report, and is null while the series is not
		/// attached to one.
		/// </summary>
		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				var report = ParentReport;
				return report == null ? null : report.ScriptContext;
			}
		}

		#endregion
	}
}
