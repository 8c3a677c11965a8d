/*
 * A plain holder for a progress line's settings, copied value by value from a live ProgressLine.
 * It keeps no link to the source and no cached image, so later changes to the ProgressLine are not
 * reflected here.
 */
using System;
using System.Drawing;

namespace C1.Win.GanttView
{
	internal class ProgressLineState
	{
		#region Ctors
		public ProgressLineState() { }

		/// <summary>
		/// Copies the seven settings as they stand. PointShape has already been limited to the
		/// source's 0 to 25 range.
		/// </summary>
		public ProgressLineState(ProgressLine pl)
		{
			_statusDate = pl.StatusDate;
			_visible = pl.Visible;
			_lineStyle = pl.LineStyle;
			_lineColor = pl.LineColor;
			_useAntialiasing = pl.UseAntialiasing;
			_pointShape = pl.PointShape;
			_pointColor = pl.PointColor;
		}
		#endregion

		#region Properties
		public DateTime? StatusDate
		{
			get { return _statusDate; }
			set { _statusDate = value; }
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public ProgressLineStyle LineStyle
		{
			get { return _lineStyle; }
			set { _lineStyle = value; }
		}

		public Color LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}

		public bool UseAntialiasing
		{
			get { return _useAntialiasing; }
			set { _useAntialiasing = value; }
		}

		public int PointShape
		{
			get { return _pointShape; }
			set { _pointShape = value; }
		}

		public Color PointColor
		{
			get { return _pointColor; }
			set { _pointColor = value; }
		}
		#endregion

		#region Fields
		private DateTime? _statusDate;
		private bool _visible;
		private ProgressLineStyle _lineStyle;
		private Color _lineColor;
		private bool _useAntialiasing;
		private int _pointShape;
		private Color _pointColor;
		#endregion
	}
}
