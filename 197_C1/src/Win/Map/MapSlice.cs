using System.ComponentModel;
using C1.Win.Map.Localization;
using C1.Win.Map.Design;

namespace C1.Win.Map
{
	/// <summary>
	/// Specifies where item clustering and virtualizaton are performed.
	/// </summary>
	[TypeConverter(typeof(MapSliceConveter))]
	public class MapSlice : NotifyObject
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="MapSlice"/> class.
        /// </summary>
        /// <param name="zoom">The minimal zoom value.</param>
        /// <param name="latSlices">The number of latitude divisions.</param>
        /// <param name="longSlices">The number of longitude divisions.</param>
        public MapSlice(double zoom, int latSlices, int longSlices) 
		{
			// Zoom is the lowest zoom at which this slice applies; latSlices and longSlices set
			// how many divisions it has along each axis.
			this._zoom = zoom;
			this._latSlices = latSlices;
			this._longSlices = longSlices;
		}

		/// <summary>
		/// Gets the minimum zoom of this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.Zoom", "Gets the minimum zoom of this slice.")]
		public double Zoom
		{
			get { return _zoom; }
		}

		/// <summary>
		/// Gets the number of latitude divisions for this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.LatSlices", "Gets the number of latitude divisions for this slice.")]
		public int LatSlices
		{
			get { return _latSlices; }
		}

		/// <summary>
		/// Gets the number of longitude divisions for this slice.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("MapSlice.LongSlices", "Gets the number of longitude divisions for this slice.")]
		public int LongSlices
		{
			get { return _longSlices; }
		}

        private readonly double _zoom;
        private readonly int _latSlices;
        private readonly int _longSlices;
	}
}
