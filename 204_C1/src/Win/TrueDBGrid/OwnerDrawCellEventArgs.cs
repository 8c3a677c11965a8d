using System;
using System.Drawing;
using C1.Win.TrueDBGrid.Styles;

#if !OLD_NAMESPACES
namespace C1.Win.TrueDBGrid
#else
        namespace C1.Win.C1TrueDBGrid
#endif
{
	/// <summary>
	/// Provides information about the OwnerDrawCell event.
	/// </summary>
	public class OwnerDrawCellEventArgs: EventArgs
	{
		private Rectangle _cellRect;
		private int _row;
		private int _split;
		private int _col;
		private Graphics _graphics;
		private string _text;
		private Style _style;
		private bool _handled;
		private C1DisplayColumn _dc;

		private DrawCellFlags _flags;

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle r, int split, int row, int col, 
			string text, Style style, C1DisplayColumn dc)
		{
			_graphics = g;
			_cellRect = r;
			_split = split;
			_row = row;
			_col = col;
			_text = text;
			_style = style;
			_dc = dc;
		}
		/// <summary>
		/// Area in which to render the cell.
		/// </summary>
		public Rectangle CellRect 
		{
			get 
			{
				return _cellRect;
			}
		}

		/// <summary>
		/// Current row index.
		/// </summary>
		public int Row 
		{
			get 
			{
				return _row;
			}
		}

		/// <summary>
		/// Current split index.
		/// </summary>
		public int Split
		{
			get 
			{
				return _split;
			}
		}

		/// <summary>
		/// Current column index.
		/// </summary>
		public int Col 
		{
			get 
			{
				return _col;
			}
		}
		/// <summary>
		/// The graphics into which to render the cell.
		/// </summary>
		public Graphics Graphics 
		{
			get 
			{
				return _graphics;
			}
		}
		/// <summary>
		/// The text to appear in the cell.
		/// </summary>
		public string Text 
		{
			get 
			{
				return _text;
			}
		}

		/// <summary>
		/// The style in which to display the cell.
		/// </summary>
		public Style Style 
		{
			get 
			{
				return _style;
			}
			set 
			{
				_style = value;
			}
		}
		/// <summary>
		/// Set to true if no further drawing is required.
		/// </summary>
		public bool Handled 
		{
			get 
			{
				return _handled;
			}
			set 
			{
				_handled = value;
			}
		}
		/// <summary>
		/// The column being rendered.
		/// </summary>
		public C1DisplayColumn Column
		{
			get 
			{
				return _dc;
			}
		}

		/// <summary>
		/// Flags to control DrawCell () behavior.
		/// </summary>
		public DrawCellFlags DrawCellFlags
		{
			get { return _flags; }
			set { _flags = value; }
		}
	}
}
