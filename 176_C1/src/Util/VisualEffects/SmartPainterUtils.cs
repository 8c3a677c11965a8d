using System;
using System.Drawing;

namespace C1.Util.VisualEffects
{
	/// <summary>
	/// Light shape.
	/// </summary>
	public enum LightShape
	{
		/// <summary>
		/// Absent.
		/// </summary>
		None,
		/// <summary>
		/// Rectangular shape.
		/// </summary>
		Rectangle,
		/// <summary>
		/// Ellipsoid shape.
		/// </summary>
		Ellipse,
		/// <summary>
		/// Shape drawn on object edge.
		/// </summary>
		Edge
	}

	/// <summary>
	/// Light gradient.
	/// </summary>
	public enum LightGradient
	{
		/// <summary>
		/// Triangular gradient.
		/// </summary>
		Triangle,
		/// <summary>
		/// Normal Sigma-bell gradient.
		/// </summary>
		SigmeBell
	}

	/// <summary>
	/// Draw graph options.
	/// </summary>
	[Flags]
	internal enum DrawOptions
	{
		/// <summary>
		/// Flags may be combined; DisableShadow skips the shadow pass in DrawCollection.
		/// </summary>
		Default = 0,
		DisableShadow = 1,
	}
}
