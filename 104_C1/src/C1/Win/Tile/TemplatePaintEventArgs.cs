using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Tile
{
	/// <summary>
	/// Provides data for the event raised when a tile template is about to be rendered to
	/// allow user to additionally paint over the prebuilt tile's design.
	/// </summary>
	public class TemplatePaintEventArgs : PaintEventArgs
	{
		private Tile _tile;
		private Slide _slide;


		/// <summary>
		/// Initializes a new instance of the <see cref="TemplatePaintEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The graphics used to 
		/// paint the tile.</param>
		/// <param name="clipRect">A <see cref="Rectangle"/> 
		/// structure that represents the bounding rectangle within which 
		/// painting should occur.</param>
		/// <param name="tile">The tile that is about to paint.</param>
		public TemplatePaintEventArgs(Graphics graphics, Rectangle clipRect, Tile tile)
			: base(graphics, clipRect)
		{
			// Slide stays null with this constructor, so handlers must allow for a null Slide.
			_tile = tile;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TemplatePaintEventArgs"/> class.
		/// </summary>
		/// <param name="graphics">The graphics used to 
		/// paint the tile.</param>
		/// <param name="clipRect">A <see cref="Rectangle"/> 
		/// structure that represents the bounding rectangle within which 
		/// painting should occur.</param>
		/// <param name="tile">The tile that is about to paint.</param>
		/// <param name="slide">The slide whithin the tile which is about to paint.</param>
		public TemplatePaintEventArgs(Graphics graphics, Rectangle clipRect, Tile tile, Slide slide)
			: base(graphics, clipRect)
		{
			// graphics and clipRect go to PaintEventArgs and come back as Graphics and
			// ClipRectangle. Slide tells which slide of the tile is being drawn.
			_tile = tile;
			_slide = slide;
		}

		/// <summary>
		/// Gets the which tile which template is about to paint.
		/// </summary>
		public Tile Tile
		{
			// Read-only: tile and slide are fixed for the lifetime of the event data.
			get
			{
				return _tile;
			}
		}

		/// <summary>
		/// Gets the slide whithin the tile which template is about to paint.
		/// </summary>
		public Slide Slide
		{
			get
			{
				return _slide;
			}
		}
	}
}
