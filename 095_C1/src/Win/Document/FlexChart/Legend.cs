using System;
using C1.Chart;
using C1.Win.Interop;
#if DALVENO
using C1.Web.Controls;
#endif
using System.ComponentModel;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Defines legend that describes the series in the <see cref="FlexChart"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Legend : OwnedObject, ILegend
	{
		#region Constants

		private const C1.Chart.Position c_DefPosition = C1.Chart.Position.Top;
		private const C1.Chart.Orientation c_DefOrientation = C1.Chart.Orientation.Auto;

		#endregion

		#region Fields

		private C1.Chart.Position _position = c_DefPosition;
		private string _title = null;
		private C1.Chart.Orientation _orientation = c_DefOrientation;
		private ChartStyle _style = new ChartStyle();
		private ChartStyle _titleStyle = new ChartStyle();

		private LegendRenderer _renderer = null;
		#endregion

		#region Public

		/// <summary>
		/// Gets owner of Legend object.
		/// </summary>
		public ChartBase Owner
		{
			get { return (ChartBase)base.Owner; }
			internal set { base.Owner = value; }
		}
		/// <summary>
		/// Gets or sets position of the legend.
		/// </summary>
		public C1.Chart.Position Position
		{
			get { return _position; }
			set { _position = value; }
		}
		/// <summary>
		/// Gets legend style.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}
		/// <summary>
		/// Gets style used to display legend title.
		/// </summary>
		public ChartStyle TitleStyle
		{
			get { return _titleStyle; }
		}
		/// <summary>
		/// Gets or sets title in the legend.
		/// </summary>
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		/// <summary>
		/// Gets or sets orientation of items in the Legend.
		/// </summary>
		public C1.Chart.Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}
		
		#endregion

		#region Overrides

		/// <summary>
		/// Copies parameters from another instance of <see cref="Legend"/>.
		/// </summary>
		/// <param name="source">The instance from which to copy parameters from.</param>
		public override void AssignFrom(object source)
		{
			Legend newLegend = source as Legend;
			if (newLegend == null) return;
			_position = newLegend._position;
			_orientation = newLegend._orientation;
			_title = newLegend._title;
			_titleStyle.AssignFrom(newLegend._titleStyle);
			_style.AssignFrom(newLegend._style);
		}

		/// <summary>
		/// Creates a new instance of <see cref="Legend"/> object with the same parameters as this object.
		/// </summary>
		/// <returns>A new instance of <see cref="Legend"/> object.</returns>
		public override object CreateSame()
		{
			return new Legend();
		}
		#endregion

		#region Internal

		internal LegendRenderer Renderer
		{
			get
			{
				if (_renderer == null)
				{
					_renderer = Owner.CreateLegendRenderer(this);
				}
				return _renderer;
			}
		}

		#endregion

		#region ILegend interface

		bool ILegend.Reversed
		{
			get { return false; }
		}

		C1.Chart.Position ILegend.GetPosition(double w, double h)
		{
			return Renderer.GetPosition(w, h);
		}

		_Size ILegend.GetDesiredSize(IRenderEngine engine, double w, double h)
		{
			return Renderer.GetDesiredSize(engine, w, h);
		}

		void ILegend.Render(IRenderEngine engine, C1.Chart.Position pos, _Rect rect)
		{
			Renderer.Render(engine, pos, rect);
		}

		int ILegend.HitTest(double x, double y)
		{
			return Renderer.HitTest(new _Point(x, y));
		}
		#endregion

		#region IStyleProvider

		_Style IStyleProvider.GetStyle(string name)
		{
			_Style chartStyle = ((IStyleProvider)Owner).GetStyle(null);
			if (name == "Title")
				return this._titleStyle.ToStyle().Combine(this._style.ToStyle()).Combine(chartStyle);
			else
				return this._style.ToStyle().Combine(chartStyle);
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			throw new NotImplementedException();
		}


		#endregion


		C1.Chart.Position ILegend.Position { get { return _position; } set { _position = value; } }
		string ILegend.Title { get { return _title; } }
		C1.Chart.Orientation ILegend.Orientation { get { return _orientation; } }
		int ILegend.ItemMaxWidth { get { return 0; } set { } }
		C1.Chart.TextWrapping ILegend.TextWrapping { get { return C1.Chart.TextWrapping.None; } set { } }
	}
}
