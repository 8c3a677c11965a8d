/*
 * Draws a bitmap at 80% opacity onto a parent control's surface while something is dragged. The
 * stored location is the bitmap's centre. Drag moves that centre and invalidates the old and new
 * areas, and the parent's paint handler must call OnPaint for the image to appear. EndDrag
 * invalidates the image and hides it again, and Dispose releases the bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using C1.Util.Win;
		
namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// 	<para>Semi-transparent image drawn on a parent control while dragging.</para>
	/// </summary>
	internal class DragImage : IDisposable
	{
		#region Public Properties
		internal int Width
		{
			get
			{
				return m_bmp.Width;
			}
		}
		
		internal int Height
		{
			get
			{
				return m_bmp.Height;
			}
		}
		
		internal Size Size
		{
			get
			{
				return new Size(Width, Height);
			}
		}
		
		#endregion

		#region Internal Methods
		internal bool Contains(Point pt)
		{
			Rectangle r = new Rectangle(xPos(), yPos(), Width, Height);
			return r.Contains(pt);
		}
		#endregion
			
		#region Public Constructors
	
		/// <summary>
		/// The image starts hidden, so nothing is drawn until the first Drag to a new point;
		/// setTransparency is virtual and runs here, before any derived constructor body.
		/// </summary>
		public DragImage(Bitmap bmp, Point p, System.Windows.Forms.Control parent)
		{
			_parent = parent;
			m_bmp = bmp;
			m_height = bmp.Height;
			m_width = bmp.Width;
			m_location = p;
			m_hidden = true;
			setTransparency();
		}
		#endregion Public Constructors		
		#region Public Properties
		
		internal bool isHidden
		{
			get
			{
				return m_hidden;
			}
		}
		#endregion Public Properties
		#region Public Methods
		
		public void Dispose()
		{
			Dispose(true);
		}
		public virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing && m_bmp != null)
					m_bmp.Dispose();
			}
			disposed = true;
		}
		
		public void Drag(Point p)
		{
			// An unchanged point causes no repaint and does not unhide the image.
			if (p.X == m_location.X && p.Y == m_location.Y)
				return;
			else
			{
				// Invalidating before and after the move repaints both the area the image leaves
				// and the area it enters.
				Invalidate();
				m_location = p;
				Invalidate();
				m_hidden = false;
			}
			return;
		}
		
		public void EndDrag(Point p)
		{	
			// Only a visible image has drawn pixels to erase; the location then resets to
			// Point.Empty, so a later Drag to any other point shows the image again.
			if (!m_hidden)
				Invalidate();
			m_location = Point.Empty;
			m_hidden = true;
		}

		public void EndDrag()
		{	
			EndDrag(m_location);
		}
		#endregion
		#region Private/Protected Methods
		private void Invalidate()
		{
			// Passing false keeps child controls of the parent from being invalidated.
			if (this._parent != null)
				_parent.Invalidate(new Rectangle(xPos(), yPos(), Width, Height), false);
				
		}
		
		public void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if (!m_hidden)
			{
				int x = xPos();
				int y = yPos();
				e.Graphics.DrawImage(m_bmp, new Rectangle(x, y, m_bmp.Width, m_bmp.Height), 0,0, m_bmp.Width, m_bmp.Height, GraphicsUnit.Pixel, m_imageAtt);
			}
		}

		internal virtual void setTransparency()
		{
			// This is an identity matrix except for the alpha scale of 0.8, so the bitmap is drawn
			// at 80% of its own opacity.
			ColorMatrix cm = new ColorMatrix(new float[][]{
								new float[]{1, 0, 0, 0, 0},
								new float[]{0, 1, 0, 0, 0},
								new float[]{0, 0, 1, 0, 0},
								new float[]{0, 0, 0, 0.8f, 0},
								new float[]{0, 0, 0, 0, 1}});		
			m_imageAtt = new ImageAttributes();
			m_imageAtt.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);		
		}		
		
		
		internal virtual int xPos()
		{
			// Centres the bitmap on the location: a 40 x 20 bitmap at (100, 50) has its top-left
			// at (80, 40). The size used here is the one captured in the constructor.
			return m_location.X - m_width / 2;
		}
		
		internal virtual int yPos()
		{
			return m_location.Y - m_height / 2;
		}
			
		private void _saveBackground()
		{
			int x = xPos();
			int y = yPos();
			C1.Util.Win.Win32.BitBlt(m_hdcMem, 0, 0, m_bmp.Width, m_bmp.Height, m_hdc, x, y, SRCCOPY);
		}

		private void _createBackgroundBMP() 
		{
			m_hdcMem = C1.Util.Win.Win32.CreateCompatibleDC(m_hdc);
			m_hbmBack = C1.Util.Win.Win32.CreateCompatibleBitmap(m_hdc, m_bmp.Width, m_bmp.Height);
			m_hbmPrev = C1.Util.Win.Win32.SelectObject(m_hdcMem, m_hbmBack);
		}


		private void _displayBackground()
		{
			int x = xPos();
			int y = yPos();
			C1.Util.Win.Win32.BitBlt(m_hdc, x, y, m_bmp.Width, m_bmp.Height, m_hdcMem, 0, 0, SRCCOPY);
		}

		private void _displayBMP()
		{
			m_hidden = false;
			int x = xPos();
			int y = yPos();
			m_screen.DrawImage(m_bmp, new Rectangle(x, y, m_bmp.Width, m_bmp.Height),0,0, m_bmp.Width, m_bmp.Height, GraphicsUnit.Pixel, m_imageAtt);			
		}
		#endregion
			
		#region Private Variables
		private const uint SRCCOPY = 0x00CC0020;
		internal Point m_location; 
		private IntPtr m_hdcMem;
		private IntPtr m_hbmBack;
		private IntPtr m_hbmPrev;
		private System.Drawing.Graphics m_screen;
		protected Bitmap m_bmp;
		private ImageAttributes m_imageAtt;
		private bool m_hidden;
		private IntPtr m_hdc = IntPtr.Zero;
		private int m_height;
		private int m_width;
		private bool disposed;
		private System.Windows.Forms.Control _parent;
		#endregion Private Variables
	}
}
