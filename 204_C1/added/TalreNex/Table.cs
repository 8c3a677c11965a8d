// The table of the print document engine (src/TalreNex names RenderTable, TableCol, TableRow, TableVectorGroup,
// TableCell, UserCellGroup and their messages), which no part holds, written from those names and the engine's
// messages: a grid of cells addressed Cells[row, col] (growing as cells are addressed), columns with widths (absolute,
// or auto: the width left is shared), rows with heights (auto: the tallest cell), row groups that repeat as the
// header of every page (Header = TableHeaderEnum.Page/All), cell spans, and grid lines (Style.GridLines). The layout
// (Layout.cs, RenderTableFragment) splits a table between its rows. The binary (.c1db) form writes and reads all of it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.TalreNex.NativeSerialization;

namespace C1.TalreNex
{
	internal class RenderTable : RenderObject
	{
		private readonly TableColCollection _cols;
		private readonly TableRowCollection _rows;
		private readonly TableCellCollection _cells;
		private readonly TableVectorGroupCollection _rowGroups;
		private readonly List<UserCellGroup> _userCellGroups = new List<UserCellGroup>();

		public RenderTable()
			: this((C1PrintDocument)null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderTable(C1PrintDocument document)
			: base(document)
		{
			_cols = new TableColCollection(this);
			_rows = new TableRowCollection(this);
			_cells = new TableCellCollection(this);
			_rowGroups = new TableVectorGroupCollection(this, Strings.TableVectorGroup.Errors.PageHeaderDefinedAlready);
		}

		public TableColCollection Cols { get { return _cols; } }

		public TableRowCollection Rows { get { return _rows; } }

		public TableCellCollection Cells { get { return _cells; } }

		/// <summary>The groups of rows (a group may repeat as the page header).</summary>
		public TableVectorGroupCollection RowGroups { get { return _rowGroups; } }

		public List<UserCellGroup> UserCellGroups { get { return _userCellGroups; } }

		/// <summary>The columns and the addressed cells, as the XML form stores them.</summary>
		[XmlElement("Cols")]
		private List<TableCol> SerializeCols
		{
			get { return new List<TableCol>(_cols); }
		}

		[XmlElement("Cells")]
		private List<TableCell> SerializeCells
		{
			get
			{
				List<TableCell> cells = new List<TableCell>();
				for (int r = 0; r < _rows.Count; r++)
					for (int c = 0; c < _cols.Count; c++)
					{
						TableCell cell = _cells.Find(r, c);
						if (cell != null)
							cells.Add(cell);
					}
				return cells;
			}
		}

		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override RenderObject CreateSame()
		{
			return new RenderTable(Document);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderTable table = source as RenderTable;
			if (table == null)
				return;
			for (int c = 0; c < table._cols.Count; c++)
			{
				_cols[c].Width = table._cols[c].Width;
				_cols[c].Visible = table._cols[c].Visible;
			}
			for (int r = 0; r < table._rows.Count; r++)
			{
				_rows[r].Height = table._rows[r].Height;
				_rows[r].Visible = table._rows[r].Visible;
				for (int c = 0; c < table._cols.Count; c++)
				{
					TableCell cell = table._cells.Find(r, c);
					if (cell != null)
						_cells[r, c].AssignFrom(cell);
				}
			}
			foreach (TableVectorGroup group in table._rowGroups)
				_rowGroups[group.Start, group.Count].Header = group.Header;
		}

		internal override RenderFragment InternalBuildFragment()
		{
			return new RenderTableFragment(this);
		}

		#region native serialization
		// The binary (.c1db) form: after the render object's own properties, the columns, rows, addressed cells, row groups
		// and user cell groups, each a property holding a count and its items' data in order.
		private const int c_pidCols = 3001;
		private const int c_pidRows = 3002;
		private const int c_pidCells = 3003;
		private const int c_pidRowGroups = 3004;
		private const int c_pidUserCellGroups = 3005;

		/// <summary>Writes a style that sets anything, else null (read back by ReadStyle as no style).</summary>
		internal static void WriteStyle(C1WriterBase writer, Style style)
		{
			writer.WriteObject(style != null && style.ShouldSerialize() ? style : null, false, false);
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			if (_cols.Count > 0)
			{
				writer.WriteInt(c_pidCols);
				writer.WriteInt(_cols.Count);
				foreach (TableCol col in _cols)
				{
					writer.WriteStruct(col.Width);
					writer.WriteBool(col.Visible);
					WriteStyle(writer, col.HasStyle ? col.Style : null);
				}
			}
			if (_rows.Count > 0)
			{
				writer.WriteInt(c_pidRows);
				writer.WriteInt(_rows.Count);
				foreach (TableRow row in _rows)
				{
					writer.WriteStruct(row.Height);
					writer.WriteBool(row.Visible);
					WriteStyle(writer, row.HasStyle ? row.Style : null);
				}
			}
			List<TableCell> cells = SerializeCells;
			if (cells.Count > 0)
			{
				writer.WriteInt(c_pidCells);
				writer.WriteInt(cells.Count);
				foreach (TableCell cell in cells)
				{
					writer.WriteInt(cell.Row);
					writer.WriteInt(cell.Col);
					writer.WriteInt(cell.SpanRows);
					writer.WriteInt(cell.SpanCols);
					writer.WriteObject(cell.RenderObject, true, true);
					WriteStyle(writer, cell.HasStyle ? cell.Style : null);
				}
			}
			if (_rowGroups.Count > 0)
			{
				writer.WriteInt(c_pidRowGroups);
				writer.WriteInt(_rowGroups.Count);
				foreach (TableVectorGroup group in _rowGroups)
				{
					writer.WriteInt(group.Start);
					writer.WriteInt(group.Count);
					writer.WriteEnum((int)group.Header);
					WriteStyle(writer, group.HasStyle ? group.Style : null);
				}
			}
			if (_userCellGroups.Count > 0)
			{
				writer.WriteInt(c_pidUserCellGroups);
				writer.WriteInt(_userCellGroups.Count);
				foreach (UserCellGroup group in _userCellGroups)
				{
					writer.WriteRectangle(group.Cells);
					WriteStyle(writer, group.StyleIfAny);
				}
			}
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidCols:
					_cols.Count = reader.ReadInt();
					foreach (TableCol col in _cols)
					{
						Unit width = Unit.Auto;
						reader.ReadStruct(ref width);
						col.Width = width;
						col.Visible = reader.ReadBool();
						col.ReadStyle(reader);
					}
					break;
				case c_pidRows:
					_rows.Count = reader.ReadInt();
					foreach (TableRow row in _rows)
					{
						Unit height = Unit.Auto;
						reader.ReadStruct(ref height);
						row.Height = height;
						row.Visible = reader.ReadBool();
						row.ReadStyle(reader);
					}
					break;
				case c_pidCells:
					for (int i = reader.ReadInt(); i > 0; i--)
					{
						int r = reader.ReadInt();
						TableCell cell = _cells[r, reader.ReadInt()];
						cell.SpanRows = reader.ReadInt();
						cell.SpanCols = reader.ReadInt();
						cell.RenderObject = (RenderObject)reader.ReadObject(null, null, null);
						cell.ReadStyle(reader);
					}
					break;
				case c_pidRowGroups:
					for (int i = reader.ReadInt(); i > 0; i--)
					{
						int start = reader.ReadInt();
						TableVectorGroup group = _rowGroups[start, reader.ReadInt()];
						group.Header = (TableHeaderEnum)(int)reader.ReadEnum();
						group.ReadStyle(reader);
					}
					break;
				case c_pidUserCellGroups:
					for (int i = reader.ReadInt(); i > 0; i--)
					{
						UserCellGroup group = new UserCellGroup(reader.ReadRectangle());
						group.ReadStyle(reader);
						_userCellGroups.Add(group);
					}
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		#endregion

		/// <summary>The rows of the page header group (empty when none).</summary>
		internal int[] GetHeaderRows()
		{
			foreach (TableVectorGroup group in _rowGroups)
				if (group.Header != TableHeaderEnum.None)
				{
					int[] rows = new int[group.Count];
					for (int i = 0; i < group.Count; i++)
						rows[i] = group.Start + i;
					return rows;
				}
			return new int[0];
		}
	}

	/// <summary>A column of a table: its width (auto when empty) and style.</summary>
	internal partial class TableCol
	{
		private readonly RenderTable _table;
		[XmlAttribute("Width")]
		private Unit _width = Unit.Auto;
		private bool _visible = true;
		private Style _style;

		internal TableCol(RenderTable table)
		{
			_table = table;
		}

		public RenderTable Table { get { return _table; } }

		public Unit Width { get { return _width; } set { _width = value.IsEmpty ? Unit.Auto : value; } }

		public bool Visible { get { return _visible; } set { _visible = value; } }

		public Style Style
		{
			get
			{
				if (_style == null)
					_style = new Style(_table);
				return _style;
			}
		}

		internal bool HasStyle { get { return _style != null; } }

		/// <summary>Reads the style stored by RenderTable.WriteStyle (none when null was stored).</summary>
		internal void ReadStyle(C1ReaderBase reader)
		{
			_style = (Style)reader.ReadObject(new Style(_table), null, typeof(Style));
		}
	}

	/// <summary>A row of a table: its height (auto: the tallest cell) and style.</summary>
	internal partial class TableRow
	{
		private readonly RenderTable _table;
		private Unit _height = Unit.Auto;
		private bool _visible = true;
		private Style _style;

		internal TableRow(RenderTable table)
		{
			_table = table;
		}

		public RenderTable Table { get { return _table; } }

		public Unit Height { get { return _height; } set { _height = value.IsEmpty ? Unit.Auto : value; } }

		public bool Visible { get { return _visible; } set { _visible = value; } }

		public Style Style
		{
			get
			{
				if (_style == null)
					_style = new Style(_table);
				return _style;
			}
		}

		internal bool HasStyle { get { return _style != null; } }

		/// <summary>Reads the style stored by RenderTable.WriteStyle (none when null was stored).</summary>
		internal void ReadStyle(C1ReaderBase reader)
		{
			_style = (Style)reader.ReadObject(new Style(_table), null, typeof(Style));
		}
	}

	/// <summary>The columns of a table; addressing a column past the end adds columns up to it.</summary>
	internal partial class TableColCollection : IEnumerable<TableCol>
	{
		private readonly RenderTable _table;
		private readonly List<TableCol> _items = new List<TableCol>();

		internal TableColCollection(RenderTable table)
		{
			_table = table;
		}

		public int Count
		{
			get { return _items.Count; }
			set
			{
				while (_items.Count < value)
					_items.Add(new TableCol(_table));
				if (_items.Count > value)
					_items.RemoveRange(value, _items.Count - value);
			}
		}

		public TableCol this[int index]
		{
			get
			{
				if (index >= _items.Count)
					Count = index + 1;
				return _items[index];
			}
		}

		public IEnumerator<TableCol> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}

	/// <summary>The rows of a table; addressing a row past the end adds rows up to it.</summary>
	internal partial class TableRowCollection : IEnumerable<TableRow>
	{
		private readonly RenderTable _table;
		private readonly List<TableRow> _items = new List<TableRow>();

		internal TableRowCollection(RenderTable table)
		{
			_table = table;
		}

		public int Count
		{
			get { return _items.Count; }
			set
			{
				while (_items.Count < value)
					_items.Add(new TableRow(_table));
				if (_items.Count > value)
					_items.RemoveRange(value, _items.Count - value);
			}
		}

		public TableRow this[int index]
		{
			get
			{
				if (index >= _items.Count)
					Count = index + 1;
				return _items[index];
			}
		}

		public IEnumerator<TableRow> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}

	/// <summary>A cell of a table: its content (a render object; Text makes a RenderText), style and span.</summary>
	internal partial class TableCell
	{
		private readonly RenderTable _table;
		[XmlAttribute("Row")]
		private readonly int _row;
		[XmlAttribute("Col")]
		private readonly int _col;
		[XmlElement("Content")]
		private RenderObject _renderObject;
		[XmlElement("Style")]
		private Style _style;
		[XmlAttribute("SpanRows")]
		private int _spanRows = 1;
		[XmlAttribute("SpanCols")]
		private int _spanCols = 1;

		internal TableCell(RenderTable table, int row, int col)
		{
			_table = table;
			_row = row;
			_col = col;
		}

		public RenderTable Table { get { return _table; } }

		public int Row { get { return _row; } }

		public int Col { get { return _col; } }

		/// <summary>The content of the cell.</summary>
		public RenderObject RenderObject
		{
			get { return _renderObject; }
			set
			{
				_renderObject = value;
				if (value != null && value.Document == null && _table.Document != null)
					value.SetDocument(_table.Document);
			}
		}

		/// <summary>The text of the cell (a RenderText content).</summary>
		public string Text
		{
			get
			{
				RenderText text = _renderObject as RenderText;
				return text == null ? string.Empty : text.Text;
			}
			set
			{
				RenderText text = _renderObject as RenderText;
				if (text == null)
				{
					text = new RenderText(_table.Document);
					RenderObject = text;
				}
				text.Text = value;
			}
		}

		public Style Style
		{
			get
			{
				if (_style == null)
					_style = new Style(_table);
				return _style;
			}
		}

		internal bool HasStyle { get { return _style != null; } }

		/// <summary>Reads the style stored by RenderTable.WriteStyle (none when null was stored).</summary>
		internal void ReadStyle(C1ReaderBase reader)
		{
			_style = (Style)reader.ReadObject(new Style(_table), null, typeof(Style));
		}

		public int SpanRows
		{
			get { return _spanRows; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value", string.Format(Strings.TableCell.Errors.SpanRows, value));
				_spanRows = value;
			}
		}

		public int SpanCols
		{
			get { return _spanCols; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value", string.Format(Strings.TableCell.Errors.SpanCols, value));
				_spanCols = value;
			}
		}

		internal void AssignFrom(TableCell source)
		{
			_renderObject = source._renderObject == null ? null : source._renderObject.Clone();
			if (source._style != null)
				Style.AssignNonInheritedFrom(source._style);
			_spanRows = source._spanRows;
			_spanCols = source._spanCols;
		}
	}

	/// <summary>The cells of a table, addressed [row, col]; addressing a cell adds its row and column.</summary>
	internal partial class TableCellCollection
	{
		private readonly RenderTable _table;
		private readonly Dictionary<long, TableCell> _cells = new Dictionary<long, TableCell>();

		internal TableCellCollection(RenderTable table)
		{
			_table = table;
		}

		private static long Key(int row, int col)
		{
			return ((long)row << 32) | (uint)col;
		}

		public TableCell this[int row, int col]
		{
			get
			{
				if (row < 0 || col < 0)
					throw new ArgumentOutOfRangeException(row < 0 ? "row" : "col");
				TableCell cell;
				if (!_cells.TryGetValue(Key(row, col), out cell))
				{
					cell = new TableCell(_table, row, col);
					_cells.Add(Key(row, col), cell);
					if (_table.Rows.Count <= row)
						_table.Rows.Count = row + 1;
					if (_table.Cols.Count <= col)
						_table.Cols.Count = col + 1;
				}
				return cell;
			}
		}

		/// <summary>The cell at [row, col] when it was addressed, else null (nothing is added).</summary>
		public TableCell Find(int row, int col)
		{
			TableCell cell;
			return _cells.TryGetValue(Key(row, col), out cell) ? cell : null;
		}
	}

	/// <summary>A group of consecutive rows (or columns): a page header repeats on every page the table spans.</summary>
	internal partial class TableVectorGroup
	{
		private readonly int _start;
		private readonly int _count;
		private TableHeaderEnum _header;
		private readonly TableVectorGroupCollection _owner;
		private Style _style;

		internal TableVectorGroup(TableVectorGroupCollection owner, int start, int count)
		{
			_owner = owner;
			_start = start;
			_count = count;
		}

		public int Start { get { return _start; } }

		public int Count { get { return _count; } }

		/// <summary>Where the group repeats as a header (only one group of a table can).</summary>
		public TableHeaderEnum Header
		{
			get { return _header; }
			set
			{
				if (value != TableHeaderEnum.None)
					_owner.CheckHeader(this);
				_header = value;
			}
		}

		public Style Style
		{
			get
			{
				if (_style == null)
					_style = new Style(_owner.Table);
				return _style;
			}
		}

		internal bool HasStyle { get { return _style != null; } }

		/// <summary>Reads the style stored by RenderTable.WriteStyle (none when null was stored).</summary>
		internal void ReadStyle(C1ReaderBase reader)
		{
			_style = (Style)reader.ReadObject(new Style(_owner.Table), null, typeof(Style));
		}
	}

	internal partial class TableVectorGroupCollection : IEnumerable<TableVectorGroup>
	{
		private readonly RenderTable _table;
		private readonly string _headerDefinedMessage;
		private readonly List<TableVectorGroup> _groups = new List<TableVectorGroup>();

		internal TableVectorGroupCollection(RenderTable table, string headerDefinedMessage)
		{
			_table = table;
			_headerDefinedMessage = headerDefinedMessage;
		}

		internal RenderTable Table { get { return _table; } }

		/// <summary>The group of <paramref name="count"/> vectors from <paramref name="start"/> (made on first use).</summary>
		public TableVectorGroup this[int start, int count]
		{
			get
			{
				foreach (TableVectorGroup group in _groups)
					if (group.Start == start && group.Count == count)
						return group;
				TableVectorGroup result = new TableVectorGroup(this, start, count);
				_groups.Add(result);
				return result;
			}
		}

		public int Count { get { return _groups.Count; } }

		internal void CheckHeader(TableVectorGroup group)
		{
			foreach (TableVectorGroup other in _groups)
				if (other != group && other.Header != TableHeaderEnum.None)
					throw new InvalidOperationException(_headerDefinedMessage);
		}

		public IEnumerator<TableVectorGroup> GetEnumerator()
		{
			return _groups.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _groups.GetEnumerator();
		}
	}

	/// <summary>A rectangle of cells sharing a style.</summary>
	internal class UserCellGroup
	{
		private Rectangle _cells;
		private Style _style;

		public UserCellGroup()
		{
		}

		public UserCellGroup(Rectangle cells)
		{
			_cells = cells;
		}

		/// <summary>The cells (X: first column, Y: first row, Width: columns, Height: rows).</summary>
		public Rectangle Cells { get { return _cells; } set { _cells = value; } }

		public Style Style
		{
			get
			{
				if (_style == null)
					_style = new Style();
				return _style;
			}
		}

		/// <summary>The style when one was made, else null.</summary>
		internal Style StyleIfAny { get { return _style; } }

		/// <summary>Reads the style stored by RenderTable.WriteStyle (none when null was stored).</summary>
		internal void ReadStyle(C1ReaderBase reader)
		{
			_style = (Style)reader.ReadObject(new Style(), null, typeof(Style));
		}

		internal bool Contains(int row, int col)
		{
			return _cells.Contains(col, row);
		}
	}
}
