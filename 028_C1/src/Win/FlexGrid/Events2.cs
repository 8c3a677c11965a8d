using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.OwnerDrawCell"/> event.
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		private C1FlexGridBase _view;
		private Graphics _graphics;
		private int _row;
		private int _col;
		private CellStyle _cellStyle;
		private Rectangle _bounds;
		private string _text;
		private string _search;
		private System.Drawing.Image _image;
		private bool _measuring;
		private Sparkline _sparkline;
		private int _startSearchIndex = -1;

		/// <summary>
		/// Initializes an instance of the <see cref="OwnerDrawCellEventArgs"/> class. 
		/// </summary>
		/// <param name="view">The grid control.</param>
		/// <param name="graphics">The PaintEventArgs.Graphics</param>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="style">The style of the cell.</param>
		/// <param name="bounds">The size of the cell.</param>
		/// <param name="text">The text of the cell.</param>
		/// <param name="img">The image of the cell.</param>
		public OwnerDrawCellEventArgs(C1FlexGridBase view, Graphics graphics, int row, int col, 
			CellStyle style, Rectangle bounds, string text, System.Drawing.Image img)
		{
			_view = view;
			_graphics = graphics;
			_row = row;
			_col = col;
			_cellStyle = style;
			_bounds = bounds;
			_text = text;
			_image = img;
			// An empty bounds rectangle means the call is measuring, not painting; DrawCell then
			// does nothing.
			_measuring = (bounds.Equals(Rectangle.Empty));
			Handled = false;
		}

        /// <summary>
        /// The internal overload also carries search highlight data and a sparkline for the default
        /// drawing.
        /// </summary>
        internal OwnerDrawCellEventArgs(C1FlexGridBase view, Graphics graphics, int row, int col, 
			CellStyle style, Rectangle bounds, string text, string search, int startSearchIndex, System.Drawing.Image img, Sparkline sparkline)
		{
			_view = view;
			_graphics = graphics;
			_row = row;
			_col = col;
			_cellStyle = style;
			_bounds = bounds;
			_text = text;
			_search = search;
			_startSearchIndex = startSearchIndex;
			_image = img;
			_measuring = (bounds.Equals(Rectangle.Empty));
			_sparkline = sparkline;
			Handled = false;
		}

		/// <summary>
		/// Gets a value representing the graphic drawing surface.
		/// </summary>
		public Graphics Graphics
		{
			get
			{
				return _graphics;
			}
		}

		/// <summary>
		/// Gets a value representing the row index of the cell.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets a value representing the column index of the cell.
		/// </summary>
		public int Col
		{
			get
			{
				return _col;
			}
		}
        
		/// <summary>
		/// Gets or sets a value representing the style used to draw the cell.
		/// </summary>
		public CellStyle Style
		{
			get
			{
				return _cellStyle;
			}
			set
			{
				_cellStyle = value;
			}
		}

		/// <summary>
		/// Gets a value representing the size of the cell inside the grid.
		/// </summary>
		public Rectangle Bounds
		{
			get
			{
				return _bounds;
			}
		}

		/// <summary>
		/// Gets or sets a value representing the text inside the cell.
		/// The default text is string.Empty.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

        internal string Search
		{
			get
			{
				return _search;
			}
		}

        internal int StartSearchIndex
		{
			get
			{
				return _startSearchIndex;
			}
		}

		internal Sparkline Sparkline
		{
			get
			{
				return _sparkline; 
			}
		}

		/// <summary>
		/// Gets or sets a value representing the image that is displayed on the cell.
		/// </summary>
		public System.Drawing.Image Image
		{
			get
			{
				return _image;
			}
			set
			{
                _image = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the event was called for measurements or drawing.
		/// </summary>
		public bool Measuring
		{
			get
			{
				return _measuring;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the event was handled and the cell should not be drawn by the grid.
		/// </summary>
		public bool Handled 
		{ 
			get; 
			set;
		}

		/// <summary>
		/// Draws the default cell content.
		/// </summary>
		public void DrawCell(DrawCellFlags flags)
		{
			// Nothing is drawn when measuring or when the cell has zero width or height, and
			// Handled stays false.
			if (this.Measuring || Bounds.Width == 0 || Bounds.Height == 0)
				return;

			_view.DrawCellBase(_graphics, this.Row, this.Col, this.StyleDisplay, this.Bounds,
				this.Text, this.Search, this.StartSearchIndex, this.Image, flags, Sparkline);
			// After the default drawing runs, the grid must not draw the cell again.
			this.Handled = true;
		}
		/// <summary>
		/// Draws the content of the cell.
		/// </summary>
		public void DrawCell()
		{
			DrawCell(DrawCellFlags.All);
		}

		/// <summary>
		/// return a Style, adjusted for this style if needed
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1.Win.FlexGrid.Util.Styles.Style StyleDisplay
		{
			get
			{
				// A handler that sets Style to null makes this throw, so drawing cannot go on
				// without a style.
				if (_cellStyle == null)
					throw new NullReferenceException(RuntimeStrings.Errors.NullStyleInOwnerDraw);
	
				// base stype
				var sb = _cellStyle._style;

				// user-function style p
				var sp = sb.GetParent();

				// see if we need to adjust the style at all
				var str = _view.GetStyleDisplay(this.Row, this.Col);
				// If the display style for the cell is already this style or its parent, no extra
				// parent link is needed.
				if (str.Equals(sb) || str.Equals(sp))
					return sb;

				// is an adjusted style, return its' child
				return sb.SetParent(str, false);
			}
		}
	}

	/// <summary>
	/// Provides data for events that allow the user to assign an unbound value.
	/// </summary>
	public class UnboundValueEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnboundValueEventArgs"/> class.
		/// </summary>
		/// <param name="row">Row index of the cell where the value is being requested or stored.</param>
		/// <param name="col">Column index of the cell where the value is being requested or stored.</param>
		/// <param name="value">Unbound value.</param>
		public UnboundValueEventArgs(int row, int col, object value)
		{
			this.Row = row;
			this.Col = col;
			this.Value = value;
		}

		/// <summary>
		/// Gets the row index of the cell where the value is being requested or stored.
		/// </summary>
		public int Row { get; private set;}

		/// <summary>
		/// Gets the column index of the cell where the value is being requested or stored.
		/// </summary>
		public int Col { get; private set; }

		/// <summary>
		/// Gets or sets the unbound value.
		/// </summary>
		public object Value { get; set; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.GetSubtotal"/> event.
	/// </summary>
	public class SubtotalEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SubtotalEventArgs"/> class.
		/// </summary>
		/// <param name="function">Subtotal function.</param>
		/// <param name="level">Level.</param>
		/// <param name="groupFrom">Index of first column in the group.</param>
		/// <param name="groupTo">Index of last column in the group.</param>
		/// <param name="totalOn">Column to be aggregated.</param>
		/// <param name="caption">Row caption.</param>
		/// <param name="newRowIndex">Row index after rows are inserted into the grid.</param>
		/// <param name="isNewRow">True if subtotal or grand total row is going to be added, otherwise false.</param>
		/// <param name="top">Index of top row to be aggregated.</param>
		/// <param name="bottom">Index of bottom row to be aggregated.</param>
		/// <param name="aggregateValue">Aggregate value.</param>
		/// <param name="style">Cell style.</param>
		public SubtotalEventArgs(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn,
			string caption, int newRowIndex, bool isNewRow, int top, int bottom, object aggregateValue, CellStyle style)
		{
			this.Function = function;
			this.Level = level;
			this.GroupFrom = groupFrom;
			this.GroupTo = groupTo;
			this.TotalOn = totalOn;
			this.Caption = caption;
			this.NewRowIndex = newRowIndex;
			this.IsNewRow = isNewRow;
			this.Top = top;
			this.Bottom = bottom;
			this.AggregateValue = aggregateValue;
			this.Style = style;
		}

		/// <summary>
		/// Gets the subtotal function.
		/// </summary>
		public AggregateEnum Function { get; private set; }
		/// <summary>
		/// Gets the subtotal level.
		/// </summary>
		public int Level { get; private set; }
		/// <summary>
		/// Gets the index of the first column in the group.
		/// </summary>
		public int GroupFrom { get; private set; }
		/// <summary>
		/// Gets the index of the last column in the group.
		/// </summary>
		public int GroupTo { get; private set; }
		/// <summary>
		/// Gets the column to be aggregated.
		/// </summary>
		public int TotalOn { get; private set; }
		/// <summary>
		/// Gets or sets the row caption.
		/// </summary>
		public string Caption { get; set; }
		/// <summary>
		/// Gets the row index after rows are inserted into the grid.
		/// </summary>
		public int NewRowIndex { get; private set; }
		/// <summary>
		/// Gets a value indicating whether subtotal or grand total row is going to be added.
		/// </summary>
		public bool IsNewRow { get; private set; }
		/// <summary>
		/// Gets the index of the top row to be aggregated.
		/// </summary>
		public int Top { get; private set; }
		/// <summary>
		/// Gets the index of the bottom row to be aggregated.
		/// </summary>
		public int Bottom { get; private set; }
		/// <summary>
		/// Gets or sets the aggregate value.
		/// </summary>
		public object AggregateValue { get; set; }
		/// <summary>
		/// Gets or sets the cell style.
		/// </summary>
		public CellStyle Style { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether subtotal or grand total row should not be added.
		/// </summary>
		public bool Cancel { get; set; }
	}

    /// <summary>
    /// Localization string event arguments.
    /// </summary>
	public class GetLocalizedStringEventArgs : EventArgs
    {
        public GetLocalizedStringEventArgs(string value, string componentName,
            Control parent, System.ComponentModel.Component component)
        {
            this.Value = value;
            this.ComponentName = componentName;
            this.Parent = parent;
            this.Component = component;
        }

        /// <summary>
        /// Gets or sets the localized string.
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <remarks>Depends on the context and may be null.</remarks>
        public string ComponentName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the parent of the component.
        /// </summary>
        /// <remarks>Depends on the context and may be null.</remarks>
        public Control Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the component.
        /// </summary>
        /// <remarks>Depends on the context and may be null.</remarks>
        public System.ComponentModel.Component Component
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.CustomizeFilterEditor"/> event.
    /// </summary>
    public class CustomizeFilterEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the user control that will be used in the editor window. User can customize the control 
        /// by specifying parameters of the corresponding editor type.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Gets a value representing the column where filtering occures.
        /// </summary>
        public Column Column { get; private set; }

        /// <summary>
        /// Gets a value representing the editor type that can be created by calling <see cref="Activator.CreateInstance(Type)"/>.
        /// </summary>
        public Type EditorType { get; private set; }

        public CustomizeFilterEditorEventArgs(Column column, Type editorType)
        {
            this.Column = column;
            this.EditorType = editorType;
        }
    }

	/// <summary>
	/// Exception thrown when bad expression is assigned to the Expression property of the Aggregate class.
	/// </summary>
	public class ExpressionException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the ExpressionException class.
		/// </summary>
		/// <param name="message">Error message.</param>
		public ExpressionException(string message)
			: base(message)
		{
		}
	}
}
