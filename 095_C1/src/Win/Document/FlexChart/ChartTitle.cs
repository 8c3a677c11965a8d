using C1.Win.Interop;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Contains title of the <see cref="FlexChart"/>.
	/// </summary>
	public class ChartTitle
	{
		#region Constants

		private const bool c_DefBorder = false;
		private const HorizontalAlignment c_DefHorizontalAlignment = HorizontalAlignment.Center;

		#endregion

		#region Fields

		/// <summary>
		/// Null means the title has no text. There is no empty-string default.
		/// </summary>
		private string _content = null;
		private bool _border = c_DefBorder;
		private HorizontalAlignment _horizontalAlignment = c_DefHorizontalAlignment;
		/// <summary>
		/// Both styles are get-only and made once per title. Callers change them in place rather
		/// than replacing them.
		/// </summary>
		private ChartStyle _style = new ChartStyle();
		private ChartStyle _borderStyle = new ChartStyle();

		#endregion

		#region Public

		/// <summary>
		/// Text of the title.
		/// </summary>
		public string Content
		{
			get { return _content; }
			set { _content = value; }
		}
		/// <summary>
		/// Draw the border for title.
		/// </summary>
		public bool Border
		{
			get { return _border; }
			set { _border = value; }
		}
		/// <summary>
		/// Horizontal alignment of the title.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set { _horizontalAlignment = value; }
		}
		/// <summary>
		/// Gets chart title style.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}
		/// <summary>
		/// Gets title border style.
		/// </summary>
		public ChartStyle BorderStyle
		{
			get { return _borderStyle; }
		}

		#endregion
	}
}
