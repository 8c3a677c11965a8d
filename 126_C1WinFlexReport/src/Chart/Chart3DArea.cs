/*
 * Holds a 3D chart area's own style, its three axes and its view, and handles their change
 * notification, copying and persistence together. The constructor stores the chart, and then Init
 * builds each child and hooks its PropertyChanged, so any inner change is raised again under that
 * child's property name. IsDefault, AssignFrom and the static PropsTable each walk the same five
 * children, so a new child has to be added to all three.
 */
using System;

using C1.Win.C1Report;
using C1.Win.C1Document.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the Chart3D area object with properties like X, Y, Z axis, style, and view.
	/// </summary>
	public class Chart3DArea : ChartRect
	{
		/// <summary>
		/// A single table is shared by every instance; its delegates receive the target object as a
		/// parameter, so the table holds no per-instance state.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// These names are both the PropertyChanged names raised by this class and the keys that
		/// PropsTable writes and reads, so renaming one also changes the stored format.
		/// </summary>
		private const string c_Style = "Style";
		private const string c_AxisX = "AxisX";
		private const string c_AxisY = "AxisY";
		private const string c_AxisZ = "AxisZ";
		private const string c_View = "View";

		private ChartStyle _style;
		private Chart3DAxis _axisX;
		private Chart3DAxis _axisY;
		private Chart3DAxis _axisZ;
		private Chart3DView _view;

		private ChartField _chart;

		internal Chart3DArea(ChartField chart)
		{
			// This must be set before Init runs, because Init reads DefaultStyle from it and the
			// axes read it back through Chart; a null chart fails there.
			_chart = chart;
			Init();
		}

		private void Init()
		{
			_style = new ChartStyle();
			_style.SetBaseStyle(_chart.DefaultStyle);

			_axisX = new Chart3DAxis(this, ChartAxisId.X);
			_axisY = new Chart3DAxis(this, ChartAxisId.Y);
			_axisZ = new Chart3DAxis(this, ChartAxisId.Z);
			_view = new Chart3DView(this);

			// Inner property names are dropped: for example, setting AxisX.AnnoRotated raises this
			// area's PropertyChanged with "AxisX" rather than "AnnoRotated".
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
		/// Style of the chart area.
		/// </summary>
		[C1Description("Chart3DArea.Style", "The chart area style.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// This follows the ComponentModel ShouldSerialize naming pattern, and PropsTable uses the
		/// same check to decide whether to write Style.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}

		/// <summary>
		/// X-axis of the chart area.
		/// </summary>
		[C1Description("Chart3DArea.AxisX", "The X-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisX
		{
			get { return _axisX; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisX()
		{
			return !_axisX.IsDefault;
		}

		/// <summary>
		/// Y-axis of the chart area.
		/// </summary>
		[C1Description("Chart3DArea.AxisY", "The Y-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisY
		{
			get { return _axisY; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisY()
		{
			return !_axisY.IsDefault;
		}

		/// <summary>
		/// Z-axis of the chart area.
		/// </summary>
		[C1Description("Chart3DArea.AxisZ", "The Z-axis object.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DAxis AxisZ
		{
			get { return _axisZ; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeAxisZ()
		{
			return !_axisZ.IsDefault;
		}

		/// <summary>
		/// View of the chart area.
		/// </summary>
		[C1Description("Chart3DArea.View", "Object controlling the appearance of plot cube in 3D-space.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DView View
		{
			get { return _view; }
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeView()
		{
			return !_view.IsDefault;
		}

		internal override bool IsDefault
		{
			get
			{
				// The area is default only when the base rectangle and all five children are
				// default, so a single changed axis property makes the whole area non-default.
				return base.IsDefault && _style.IsDefault && _axisX.IsDefault && _axisY.IsDefault && _axisZ.IsDefault && _view.IsDefault;
			}
		}

		/// <summary>
		/// Unconditionally copies all the properties from the specified source 
		/// <see cref="Chart3DArea"/> object.
		/// </summary>
		/// <param name="source">The <see cref="Chart3DArea"/> object to assign from.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// When the source is some other ChartObject type, only its base properties are copied
			// and the area-specific children are left untouched.
			Chart3DArea src = source as Chart3DArea;
			if (src == null)
				return;

			// Children are copied into the existing instances instead of being replaced, so the
			// handlers wired in Init stay attached.
			_style.AssignFrom(src._style);
			_axisX.AssignFrom(src._axisX);
			_axisY.AssignFrom(src._axisY);
			_axisZ.AssignFrom(src._axisZ);
			_view.AssignFrom(src._view);
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : PropsTable<Chart3DArea>
		{
			public PropsTable()
			{
				// Each writer skips a child that is still default, and each reader fills the
				// existing child in place instead of creating a new one.
				RegisterProp(c_Style, (w, o) => {
					if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style);
				}, (r, o) => {
					r.ReadObject(o._style);
				});
				RegisterProp(c_AxisX, (w, o) => {
					if (o.ShouldSerializeAxisX()) w.WriteObject(c_AxisX, o._axisX);
				}, (r, o) => {
					r.ReadObject(o._axisX);
				});
				RegisterProp(c_AxisY, (w, o) => {
					if (o.ShouldSerializeAxisY()) w.WriteObject(c_AxisY, o._axisY);
				}, (r, o) => {
					r.ReadObject(o._axisY);
				});
				RegisterProp(c_AxisZ, (w, o) => {
					if (o.ShouldSerializeAxisZ()) w.WriteObject(c_AxisZ, o._axisZ);
				}, (r, o) => {
					r.ReadObject(o._axisZ);
				});
				RegisterProp(c_View, (w, o) => {
					if (o.ShouldSerializeView()) w.WriteObject(c_View, o._view);
				}, (r, o) => {
					r.ReadObject(o._view);
				});
			}
		}
	}
}
