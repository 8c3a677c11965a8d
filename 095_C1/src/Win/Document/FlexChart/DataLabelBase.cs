using System;
using C1.Chart;
using C1.Win.Interop;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Base class for series data labels implementations.
	/// </summary>
	public abstract class DataLabelBase : OwnedObject, IStyleProvider
	{
		#region Constants

		private const bool c_DefBorder = false;
		private const bool c_DefConnectingLine = false;
		private const double c_DefOffset = 0;

		#endregion

		#region Fields

		private string _content = null;
		private bool _border = c_DefBorder;
		private bool _connectingLine = c_DefConnectingLine;
		private double _offset = c_DefOffset;

		private ChartStyle _style = new ChartStyle();
		private ChartStyle _borderStyle = new ChartStyle();

		#endregion

		#region Overrides

		/// <summary>
		/// Copies parameters from another instance of <see cref="DataLabelBase"/>.
		/// </summary>
		/// <param name="source">The instance from which to copy parameters from.</param>
		public override void AssignFrom(object source)
		{
			// A null source or one of another type is ignored without error.
			DataLabelBase newDataLabel = source as DataLabelBase;
			if (newDataLabel == null) return;
			_content = newDataLabel._content;
			_border = newDataLabel._border;
			_connectingLine = newDataLabel._connectingLine;
			_offset = newDataLabel._offset;
			// Styles are copied into the existing instances. References already handed out by
			// Style and BorderStyle stay valid.
			_style.AssignFrom(newDataLabel._style);
			_borderStyle.AssignFrom(newDataLabel._borderStyle);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets owner of the DataLabel object.
		/// </summary>
		public ChartBase Owner
		{
			// The stored owner must be a ChartBase, otherwise this getter throws
			// InvalidCastException.
			get { return (ChartBase)base.Owner; }
			internal set { base.Owner = value; }
		}
		/// <summary>
		/// Gets or sets label content template. Default value is <c>null</c>.
		/// </summary>
		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}
		/// <summary>
		/// Gets or sets whether or not a rectangular border is shown around a label.
		/// </summary>
		public bool Border
		{
			get { return _border; }
			set { _border = value; }
		}
		/// <summary>
		/// Gets or sets whether or not a borders are displayed with clipping lines to their associated positions.
		/// </summary>
		public bool ConnectingLine
		{
			get { return _connectingLine; }
			set { _connectingLine = value; }
		}
		/// <summary>
		/// Gets or sets how far away from its default position a label is shown.
		/// </summary>
		public double Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}
		/// <summary>
		/// Gets label style.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}
		/// <summary>
		/// Gets border style.
		/// </summary>
		public ChartStyle BorderStyle
		{
			get { return _borderStyle; }
		}
		#endregion

		#region IStyleProvider

		/// <summary>
		/// Only the name "Border" selects the border style. Any other name, null included, gets the
		/// label style. Both are combined with the owner's style, so Owner must be set or the call
		/// throws NullReferenceException.
		/// </summary>
		C1.Chart._Style C1.Chart.IStyleProvider.GetStyle(string name)
		{
			if (name == "Border")
				return this._borderStyle.ToStyle().Combine(((IStyleProvider)Owner).GetStyle(null));
			else
				return this._style.ToStyle().Combine(((IStyleProvider)Owner).GetStyle(null));
		}

		void C1.Chart.IStyleProvider.SetStyle(C1.Chart._Style style, string name)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
