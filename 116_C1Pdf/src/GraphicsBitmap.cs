/*
 * Holds a Graphics and a Bitmap together so one value can carry both.
 */
using System.Drawing;

namespace C1.Pdf
{
	internal struct GraphicsBitmap
	{
		private Graphics _g;
		private Bitmap _bmp;

		/// <summary>
		/// Stores both references as given, without null checks.
		/// </summary>
		public GraphicsBitmap(Graphics g, Bitmap bmp)
		{
			_g = g;
			_bmp = bmp;
		}

		public Graphics Graphics
		{
			get { return _g; }
		}
		public Bitmap Bitmap
		{
			get { return _bmp; }
		}
	}
}
