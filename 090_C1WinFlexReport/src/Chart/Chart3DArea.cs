using System;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.Document.Serialization;
using C1.Win.Document;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Defines properties of the chart plot area in 3D-space.
	/// </summary>
	public class Chart3DArea : ChartRect
	{
		/// <summary>
		/// These keys name the nested objects both in change notifications and in the saved layout,
		/// so renaming one breaks loading of saved reports.
		/// </summary>
		private const string c_Style = "Style";
		private const string c_AxisX = "AxisX";
		private const string c_AxisY = "AxisY";
		private const string c_AxisZ = "AxisZ";
		private const string c_View = "View";
		/// <summary>
		/// A single table is shared by every instance, since the registered properties are the same
		/// for all chart areas.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		
		// backing fields
		private ChartStyle _style;
		private Chart3DAxis _axisX;
		private Chart3DAxis _axisY;
		private Chart3DAxis _axisZ;
		private Chart3DView _view;

		// aggregate
		private ChartField _chart;

		/// <summary>
		/// The chart must be set before Init runs, because Init reads its default style.
		/// </summary>
		internal Chart3DArea(ChartField chart)
		{
			_chart = chart;
			Init();
		}

		private void Init()
		{
			_style = new ChartStyle();
			// The area style falls back to the chart's default style, so unset values come from
			// the chart.
			_style.SetBaseStyle(_chart.DefaultStyle);
			_axisX = new Chart3DAxis(this, ChartAxisId.X);
			_axisY = new Chart3DAxis(this, ChartAxisId.Y);
			_axisZ = new Chart3DAxis(this, ChartAxisId.Z);
			_view = new Chart3DView(this);
			// Each child reports its own change under this area's property name, so listeners see,
			// for example, "AxisX" rather than the inner property that changed.
			_style.PropertyChanged += (s, e) => { OnPropertyChanged(c_Style); };
			_axisX.PropertyChanged += (s, e) => { OnPropertyChanged(c_AxisX); };
			_axisY.PropertyChanged += (s, e) => { OnPropertyChanged(c_AxisY); };
			_axisZ.PropertyChanged += (s, e) => { OnPropertyChanged(c_AxisZ); };
			_view.PropertyChanged += (s, e) => { OnPropertyChanged(c_View); };
		}

		internal ChartField Chart
		{
			get { return _chart; }
		}

		/// <summary>
		/// The style of the chart area.
		/// The plot area inherits its default style of its underlying style chain beginning at the chart style.
		/// The properties of the plot area style are as follows:
		/// similar as the one of the chart style.
		/// </summary>
		[C1Description("Chart3DArea.Style", "The chart area style.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return _style; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			// The designer and the property table both use this check, so a style left at its
			// defaults is not written out.
			return !_style.IsDefault;
		}

		/// <summary>
		/// The X axis of the chart.
		/// </summary>
		[C1Description("Chart3DArea.AxisX", "The X-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisX
		{
			get { return _axisX; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeAxisX()
		{
			return !_axisX.IsDefault;
		}

		/// <summary>
		/// The Y axis of the chart.
		/// </summary>
		[C1Description("Chart3DArea.AxisY", "The Y-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisY
		{
			get { return _axisY; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeAxisY()
		{
			return !_axisY.IsDefault;
		}

		/// <summary>
		/// The Z axis of the chart.
		/// </summary>
		[C1Description("Chart3DArea.AxisZ", "The Z-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisZ
		{
			get { return _axisZ; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeAxisZ()
		{
			return !_axisZ.IsDefault;
		}

		/// <summary>
		/// The object controlling the appearance of plot cube in 3D-space.
		/// </summary>
		[C1Description("Chart3DArea.View", "Object controlling the appearance of plot cube in 3D-space.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DView View
		{
			get { return _view; }
		}
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeView()
		{
			return !_view.IsDefault;
		}

		/// <summary>
		/// Determines whether the chart area contains default values.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				// The area counts as default only when the base settings and all five child
				// objects are default. Any single changed axis makes the whole area non-default.
				return base.IsDefault && _style.IsDefault && _axisX.IsDefault && _axisY.IsDefault && _axisZ.IsDefault && _view.IsDefault;
			}
		}

		/// <summary>
		/// Copies attribute settings from one chart area to another.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// Base settings are copied even when the source is not a 3D area; the 3D-specific
			// parts are then left unchanged.
			base.AssignFrom(source);

			Chart3DArea cs = source as Chart3DArea;
			if (cs == null)
				return;

			// Children are copied into the existing instances rather than replaced. This keeps the
			// change handlers attached in Init and the references that callers already hold.
			_style.AssignFrom(cs._style);
			_axisX.AssignFrom(cs._axisX);
			_axisY.AssignFrom(cs._axisY);
			_axisZ.AssignFrom(cs._axisZ);
			_view.AssignFrom(cs._view);
		}

		/// <summary>
		/// Gets properties table.
		/// </summary>
		/// <returns>The per-type serialization properties table.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Each entry pairs a writer with a reader under the same key. A child is written only when
		/// it is not default, and on reading it is filled in place.
		/// </summary>
		private class PropsTable : PropsTable<Chart3DArea>
		{
			public PropsTable()
			{
				// style
				RegisterProp(c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					(r, o) => { r.ReadObject(o._style); }
				);

				// axisX
				RegisterProp(c_AxisX,
					(w, o) => { if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX); },
					(r, o) => { r.ReadObject(o._axisX); }
				);

				// axisY
				RegisterProp(c_AxisY,
					(w, o) => { if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY); },
					(r, o) => { r.ReadObject(o._axisY); }
				);

				// axisZ
				RegisterProp(c_AxisZ,
					(w, o) => { if (o.ShouldSerializeAxisZ()) w.WriteObject(c_AxisZ, o._axisZ); },
					(r, o) => { r.ReadObject(o._axisZ); }
				);

				// view
				RegisterProp(c_View,
					(w, o) => { if (o.ShouldSerializeView()) w.WriteObject(c_View, o._view); },
					(r, o) => { r.ReadObject(o._view); }
				);
			}
		}
	}
}
