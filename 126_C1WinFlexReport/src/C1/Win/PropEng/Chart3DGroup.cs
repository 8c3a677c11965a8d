using System;
using System.Linq;
using C1.Chart3D;
using C1.Win.C1Chart;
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
	#region Chart3DGroup
	/// <summary>
	/// Represents the three-dimensional chart and controls its initialization and behavior by setting properties at run time.
	/// </summary>
	public class Chart3DGroup : ChartObject
	{
		#region Fields

		private const string c_ChartType = "ChartType";
		private const string c_ChartData = "ChartData";
		private const string c_Bar = "Bar";
		private const string c_Contour = "Contour";
		private const string c_Elevation = "Elevation";
		private const string c_Surface = "Surface";
		private const Chart3DType c_DefChartType = Chart3DType.Surface;

		private Chart3DData _chartData;
		private Chart3DBar _bar;
		private Chart3DContour _contour;
		private Chart3DElevation _elevation;
		private Chart3DSurface _surface;
		private Chart3DGroups _groups;

		private string _name = string.Empty;
		private Chart3DType _chartType = Chart3DType.Surface;

		#region Ctor

		internal Chart3DGroup(Chart3DGroups groups, string name)
		{
			_groups = groups;
			_name = name;
			Init();
		}

		private void Init()
		{
			_chartData = new Chart3DData(_groups.Chart, this);
			_bar = new Chart3DBar(this);
			_contour = new Chart3DContour(this);
			_elevation = new Chart3DElevation(this);
			_surface = new Chart3DSurface(this);

			_chartData.PropertyChanged += (s, e) => { OnPropertyChanged(c_ChartData); };
			_bar.PropertyChanged+= (s, e) => { OnPropertyChanged(c_Bar); };
			_contour.PropertyChanged += (s, e) => { OnPropertyChanged(c_Contour); };
			_elevation.PropertyChanged += (s, e) => { OnPropertyChanged(c_Elevation); };
			_surface.PropertyChanged += (s, e) => { OnPropertyChanged(c_Surface); };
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

		internal string Name
		{
			get
			{
				return _name;
			}
		}

		/// <summary>
		/// Gets or sets the type of chart to be displayed.
		/// </summary>
		[C1Description("Chart3DGroup.ChartType", "The type of chart to be displayed.")]
		[DefaultValue(c_DefChartType)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DType ChartType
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
				OnPropertyChanged(c_ChartType);
			}
		}


		/// <summary>
		/// Gets the data for the chart.
		/// </summary>
		[C1Description("Chart3DGroup.ChartData", "The data for the chart.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DData ChartData
		{
			get
			{
				return _chartData;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeChartData()
		{
			return !_chartData.IsDefault;
		}


		/// <summary>
		/// Gets the object that controls the appearance of a bar chart.
		/// </summary>
		[C1Description("Chart3DGroup.Bar", "The object that controls the appearance of a bar chart.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBar Bar
		{
			get
			{
				return _bar;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeBar()
		{
			return !_bar.IsDefault;
		}


		/// <summary>
		/// Gets the type of contouring to be used.
		/// </summary>
		[C1Description("Chart3DGroup.Contour", "The type of contouring to be used.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DContour Contour
		{
			get
			{
				return _contour;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeContour()
		{
			return !_contour.IsDefault;
		}


		/// <summary>
		/// Gets the object that controls the three-dimensional appearance of the chart.
		/// </summary>
		[C1Description("Chart3DGroup.Elevation", "The object that controls the three-dimensional appearance of the chart.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DElevation Elevation
		{
			get
			{
				return _elevation;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeElevation()
		{
			return !_elevation.IsDefault;
		}


		/// <summary>
		/// Gets the object that controls the appearance of a surface format chart.
		/// </summary>
		[C1Description("Chart3DGroup.Surface", "The object that controls the appearance of a surface format chart.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DSurface Surface
		{
			get
			{
				return _surface;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeSurface()
		{
			return !_surface.IsDefault;
		}

		#endregion

		#region Serialization

		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault &&
					_chartType == c_DefChartType &&
					_chartData.IsDefault &&
					_bar.IsDefault &&
					_contour.IsDefault &&
					_elevation.IsDefault &&
					_surface.IsDefault;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DGroup srcgr = source as Chart3DGroup;
			if (srcgr == null)
			{
				return;
			}
			_chartType = srcgr._chartType;
			_chartData.AssignFrom(srcgr._chartData);
			_bar.AssignFrom(srcgr._bar);
			_contour.AssignFrom(srcgr._contour);
			_elevation.AssignFrom(srcgr._elevation);
			_surface.AssignFrom(srcgr._surface);
		}

		#region props table

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DGroup>
		{
			public PropsTable()
			{
				this.RegisterProp(c_ChartType,
					(w, o) => w.WriteEnum(c_ChartType, o._chartType, c_DefChartType),
					(r, o) => o._chartType = r.ReadEnum<Chart3DType>());
				this.RegisterProp(c_ChartData,
					(w, o) => { if (o.ShouldSerializeChartData())w.WriteObject(c_ChartData, o._chartData); },
					(r, o) => r.ReadObject((object)o._chartData));
				this.RegisterProp(c_Bar,
					(w, o) => { if (o.ShouldSerializeBar())w.WriteObject(c_Bar, o._bar); },
					(r, o) => r.ReadObject((object)o._bar));
				this.RegisterProp(c_Contour,
					(w, o) => { if (o.ShouldSerializeContour())w.WriteObject(c_Contour, o._contour); },
					(r, o) => r.ReadObject((object)o._contour));
				this.RegisterProp(c_Elevation,
					(w, o) => { if (o.ShouldSerializeElevation())w.WriteObject(c_Elevation, o._elevation); },
					(r, o) => r.ReadObject((object)o._elevation));
				this.RegisterProp(c_Surface,
					(w, o) => { if (o.ShouldSerializeSurface())w.WriteObject(c_Surface, o._surface); },
					(r, o) => r.ReadObject((object)o._surface));
			}
		}

		#endregion
		#endregion
	}
	#endregion
}
