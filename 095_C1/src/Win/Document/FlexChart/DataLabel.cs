using System;
using C1.Chart;
using C1.Win.Interop;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Displays data labels attached to data points.
	/// </summary>
	public class DataLabel : DataLabelBase, IDataLabel
	{
		#region Constants

		private const C1.Chart.LabelPosition c_DefPosition = C1.Chart.LabelPosition.Center;

		#endregion

		#region Fields

		private C1.Chart.LabelPosition _position = c_DefPosition;
		/// <summary>
		/// This setting is reachable only through IDataLabel.OverlappingOptions. The public API
		/// never changes it.
		/// </summary>
		private C1.Chart.LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.Resize;

		#endregion

		#region Overrides

		/// <summary>
		/// Creates a new instance of <see cref="DataLabel"/> object with the same parameters as this object.
		/// </summary>
		/// <returns>A new instance of <see cref="DataLabel"/> object.</returns>
		public override object CreateSame()
		{
			// This returns a label with default settings only. Parameters are copied separately
			// through AssignFrom.
			return new DataLabel();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets position of the label.
		/// </summary>
		public C1.Chart.LabelPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}
		#endregion

		#region IDataLabel interface
		string IDataLabel.Content
		{
			get { return this.Content; }
			set { this.Content = value; }
		}
		C1.Chart.LabelPosition IDataLabel.Position
		{
			get { return this.Position; }
			set { this.Position = value; }
		}
		bool IDataLabel.Border
		{
			get { return this.Border; }
			set { this.Border = value; }
		}
		bool IDataLabel.ConnectingLine
		{
			get { return this.ConnectingLine; }
			set { this.ConnectingLine = value; }
		}
		int IDataLabel.Offset
		{
			// Offset is stored in document units and handed to the engine as rounded chart units.
			// Setting and reading back through this interface can therefore lose the fraction.
			get { return (int)Math.Round(ChartBase.ToChartUnits(this.Offset)); }
			set { this.Offset = ChartBase.FromChartUnits(value); }
		}
		/// <summary>
		/// These auto-properties only hold what the engine assigns. They affect no public property
		/// of the label.
		/// </summary>
		C1.Chart.LabelOverlapping IDataLabel.Overlapping { get; set; }
		C1.Chart.LabelOverlappingOptions IDataLabel.OverlappingOptions
		{
			get { return _overlappingOptions; }
			set { _overlappingOptions = value; }
		}
		C1.Chart.ContentOptions IDataLabel.ContentOptions { get; set; }
		int IDataLabel.Angle { get; set; }
		int IDataLabel.MaxWidth { get; set; }
		int IDataLabel.MaxLines { get; set; }
		int IDataLabel.MaxAutoLabels { get; set; }
		#endregion


	}

}
