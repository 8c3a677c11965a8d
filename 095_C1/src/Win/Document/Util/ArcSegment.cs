using System.ComponentModel;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Represents an elliptical arc between two points.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct ArcSegment
	{
		/// <summary>
		/// The size of the arc.
		/// </summary>
		public ArcSize ArcSize;

		/// <summary>
		/// The end point of the arc.
		/// </summary>
		public C1.Win.Interop.Point Point;

		/// <summary>
		/// The rotation angle of the arc.
		/// </summary>
		public float RotationAngle;

		/// <summary>
		/// The radii of the arc.
		/// </summary>
		public C1.Win.Interop.Size Size;

		/// <summary>
		/// The sweep direction of the arc.
		/// </summary>
		public SweepDirection SweepDirection;
	}

	/// <summary>
	/// Specifies whether an arc is larger than 180 degrees.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ArcSize
	{
		/// <summary>
		/// Small arc.
		/// </summary>
		Small = 0,
		/// <summary>
		/// Large arc.
		/// </summary>
		Large = 1,
	}
}
