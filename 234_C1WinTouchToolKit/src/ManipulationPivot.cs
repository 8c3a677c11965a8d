using System.Drawing;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Specifies the pivot point around the user's finger for a manipulation operation.
	/// </summary>
	public sealed class ManipulationPivot
	{
		/// <summary>
		/// Initialize an instance of the ManipulationPivot class.
		/// </summary>
		public ManipulationPivot()
		{
		}

		/// <summary>
		/// Initialize an instance of the ManipulationPivot class.
		/// </summary>
		/// <param name="center">The coordinates of the pivot.</param>
		/// <param name="radius">The radius of the pivot.</param>
		public ManipulationPivot(Point center, double radius)
		{
			Center = center;
			// Radius is stored as float, so the double argument loses precision.
			Radius = (float)radius;
		}

		/// <summary>
		/// Gets or sets the point around which the ManipulationDelta event detects manipulation when the Mode has been set to Pivot.
		/// </summary>
		public Point Center
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the radius around which the ManipulationDelta event detects manipulation when the Mode has been set to Pivot.
		/// </summary>
		public float Radius
		{
			get;
			set;
		}
	}
}
