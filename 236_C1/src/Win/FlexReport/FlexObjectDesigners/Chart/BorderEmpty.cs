/*
 * Reserves space around a chart element without painting it. The insets are set directly and no
 * brush is created, so Render returns before drawing and IsOpaque is false. Color only stores a
 * value, which is Black unless a non-empty colour is given.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	/// <summary>
	/// Summary description for BorderEmpty.
	/// </summary>
	internal class BorderEmpty : Border
	{
		#region Protected members
		private System.Drawing.Color _color = System.Drawing.Color.Black;

		private void Init(System.Drawing.Color color, int left, int right, int top, int bottom)
		{
			if (!color.IsEmpty)
				_color = color;
			Insets = new System.Drawing.Printing.Margins(left, right, top, bottom);
			BorderStyle = C1.Win.FlexReport.Chart.ChartBorderStyle.Empty;
		}
		#endregion

		#region Constructors
		public BorderEmpty(int thickness)
		{
			Init(System.Drawing.Color.Empty, thickness, thickness, thickness, thickness);
			base.Thickness = thickness;
		}
		/// <summary>
		/// Leaves the thickness at 1, so a later Thickness value multiplies each inset by that
		/// value.
		/// </summary>
		public BorderEmpty(int left, int right, int top, int bottom)
		{
			Init(System.Drawing.Color.Empty, left, right, top, bottom);
		}
		public BorderEmpty(System.Drawing.Color color, int thickness)
		{
			Init(color, thickness, thickness, thickness, thickness);
			base.Thickness = thickness;
		}
		#endregion

		#region Public and Protected properties
		public override System.Drawing.Color Color
		{
			get { return _color; }
			set { _color = value; }
		}
		#endregion
	}
}
