using System.Windows.Media;
using System.ComponentModel;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

namespace C1.BarCode
{
	/// <summary>
	/// Interface for additional drawing device.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IDrawingDevice
	{
		#region GDI
		/// <summary>
		/// Must give the same size that DrawString will later occupy, because callers lay out
		/// captions from it.
		/// </summary>
		Size MeasureString(string text);
		void FillRectangle(Rect bounds);
		void DrawRectangle(Rect bounds, int strokeThickness, Color stroke);
		void DrawString(string text, Point point);
		/// <summary>
		/// The points form one closed filled shape in the fill colour.
		/// </summary>
		void FillPolygon(Point[] bounds);
		/// <summary>
		/// rx and ry are the radii, not diameters. width is the stroke thickness.
		/// </summary>
		void DrawEllipse(Point center, double rx, double ry, double width);
		#endregion
	}
}
