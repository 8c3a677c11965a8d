/*
 * Holds an RTF table as a collection of rows of cells, plus table-level settings such as style,
 * alignment, header row and widths. Reading fills the rows through the collection and then
 * AfterRead normalizes the grid: it derives column boundaries, pads short rows, turns horizontal
 * and vertical merges into spans and sets widths that stand out. Writing wraps the rows in an RTF
 * group, switching to the nested-table form when the table sits inside a cell. BeforeWrite runs
 * ahead of writing so a named style gets registered in the document's style list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BELVIVAN.Word.Objects
{
	internal class RtfTable : RtfDiagonalObject, IDocumentContent, IContent
	{
		#region Fields

		private RtfRowCollection _rows;
		private RtfTableStyle _style;
		private ContentAlignment _align;
		private bool _cellsFitPage;
		private bool _contentMerge;
		/// <summary>
		/// Starts at -1 after Init and Reset.
		/// </summary>
		private int _lastHeaderRow;
		private int _columnCount;

		private float _indent;
		private float _width;
		private List<float> _widths;

		#endregion

		#region Constructors and Destructor
		/// <summary>
		/// Builds a rows-by-cols grid; the collection must exist before the loop because each
		/// RtfRow is built on Rows. Zero rows gives an empty table whose ColumnCount is still cols.
		/// </summary>
		public RtfTable(int rows, int cols)
		{
			Init();
			_rows = new RtfRowCollection(this);
			for (var i = 0; i < rows; i++)
				_rows.Add(new RtfRow(Rows, cols));
			_columnCount = cols;
		}

		/// <summary>
		/// Rows start empty and ColumnCount stays 0 until AfterRead sets it from the read cells.
		/// </summary>
		internal RtfTable(RtfObject owner)
			: base(owner)
		{
			_rows = new RtfRowCollection(this);
			Init();
		}

		/// <summary>
		/// Resets the widths list, the fit-page flag and the header row to -1; other fields such as
		/// ColumnCount and Style keep their values across Reset.
		/// </summary>
		void Init()
		{
			_widths = new List<float>();
			_cellsFitPage = false;
			_lastHeaderRow = -1;
		}
		#endregion

		#region Properties

		public bool IsCellsFitPage
		{
			get { return _cellsFitPage; }
			set { _cellsFitPage = value; }
		}

		public bool IsContentMerge
		{
			get { return _contentMerge; }
			set { _contentMerge = value; }
		}

		public int LastHeaderRow
		{
			get { return _lastHeaderRow; }
			set { _lastHeaderRow = value; }
		}

		public int ColumnCount
		{
			get { return _columnCount; }
			internal set { _columnCount = value; }
		}

		public RtfRowCollection Rows
		{
			get { return _rows; }
		}

		public RtfCell this[int row, int col]
		{
			get
			{
				// Indices past the last row or past that row's cells give null instead of
				// throwing.
				if (row < _rows.Count && col < _rows[row].Cells.Count)
					return _rows[row].Cells[col];
				return null;
			}
		}

		public RtfTableStyle Style
		{
			get { return _style; }
			set { _style = value; }
		}

		public ContentAlignment Alignment
		{
			get { return _align; }
			set { _align = value; }
		}

		internal float Width
		{
			get { return _width; }
			set { _width = value; }
		}

		internal List<float> Widths
		{
			get { return _widths; }
		}

		internal float Indent
		{
			get { return _indent; }
			set { _indent = value; }
		}

		internal int NestedLevel
		{
			// One plus what GetCountOwners returns for RtfTable, so a table with no table owners
			// is level 1.
			get { return 1 + GetCountOwners(typeof(RtfTable)); }
		}

		#endregion

		#region Reader & Writer
		internal override void Read(RtfReader reader)
		{
			_rows.Read(reader);
			AfterRead();
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			// A table owned by a cell is written in nested form; otherwise the rows write
			// themselves inside the group.
			if (CellOwner != null)
				NestedWrite(writer);
			else
				_rows.Write(writer);
			writer.WriteEndGroup();
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			_rows.Write(writer);
		}
		#endregion

		public override bool IsEmpty
		{
			get { return _rows == null || _rows.Count == 0; }
		}

		internal override void Reset()
		{
			base.Reset();
			_rows.Clear();
			Init();
		}

		internal override void BeforeWrite(ElbeLioDocument document)
		{
			// A named style is prepared and added to the document's styles once; a style already
			// present or without a name is left out. Rows are prepared before the base class.
			if (_style != null && !string.IsNullOrEmpty(_style.Name) && !document.Inner.Styles.Contains(_style))
			{
				_style.BeforeWrite(document);
				document.Inner.Styles.Add(_style);
			}
			_rows.BeforeWrite(document);
			base.BeforeWrite(document);
		}

		internal void AfterRead()
		{
			/* Vertical and horizontal merged cells
			** Visible similar columns - aligned to maximum value
			*/
			var columns = new List<float>();
			// Right boundaries within 0.25 of each other count as one column.
			const float delta = 0.25f;
			var rowCount = _rows.Count;
			var maxCount = 0;
			for (var row = 0; row < rowCount; row++)
			{
				var cellCount = _rows[row].Cells.Count;
				maxCount = Math.Max(maxCount, cellCount);
				for (var cell = 0; cell < cellCount; cell++)
				{
					var c = _rows[row].Cells[cell];
					// Cells starting a horizontal merge contribute no boundary of their own.
					if (c.ReadMerge != RtfMergeCellType.HorizontalFirst)
					{
						var find = false;
						foreach (var value in columns)
							if (Math.Abs(value - c.RightInternal) < delta)
							{
								find = true;
								break;
							}
						if (!find)
							columns.Add(c.RightInternal);
					}
				}
			}
			columns.Sort();
			// Column count is the larger of the widest row and the number of distinct boundaries;
			// the boundary list is then padded by repeating its last value.
			_columnCount = maxCount = Math.Max(maxCount, columns.Count);
			while (columns.Count < maxCount)
				columns.Add(columns[columns.Count - 1]);
			for (var row = 0; row < rowCount; row++)
			{
				var r = _rows[row];
				// Short rows get new cells whose width is the gap between neighbouring boundaries,
				// e.g. boundaries 100 and 250 give a 150-wide cell ending at 250.
				for (var i = _rows[row].Cells.Count; i < maxCount; i++)
				{
					var c = new RtfCell(r.Cells);
					c.RightInternal = columns[i];
					c.WidthInternal = c.RightInternal - columns[i - 1];
					r.Cells.Add(c);
				}
				for (var cell = 0; cell < maxCount; cell++)
				{
					var c = r.Cells[cell];
					var merge = c.ReadMerge;
					if (c.IsVisible)
					{
						// Find span
						var n = cell;
						// Walks from this cell's index to the boundary matching its right edge.
						// With boundaries 100, 200, 300 and a first cell ending at 300, n reaches
						// 2, two placeholder cells are inserted and the span is 3.
						while (n < columns.Count && Math.Abs(columns[n] - c.RightInternal) >= delta)
						{
							//  If the test fails, it requires attention!!!
							ElbeLioDocument.RtfTest(n < maxCount);
							n++;
						}
						for (var i = cell; i < n; i++)
							r.Cells.Insert(cell + 1, new RtfCell(r.Cells));
						var span = n - cell + 1;
						c.SetMerged(1, span);

						// fit cells fixedWidth to max Width
						if (span > 1)
						{
							var spacing = (r.LeftCellSpacing + r.RightCellSpacing);
							// Splits the width evenly after taking out the spacing between spanned
							// cells: width 300, spacing 10, span 3 gives (300 - 20) / 3 ≈ 93.3 for
							// each, the first cell included.
							var columnWidth = (c.WidthInternal - spacing * (span - 1)) / span;
							for (var j = 0; j < span; j++)
							{
								var cc = r.Cells[cell + j];
								cc.WidthInternal = columnWidth;
							}
						}
					}

					// Climbs to the nearest visible cell above in this column and extends its row
					// span: if the row above is hidden and the one above that is visible, previous
					// is 2 and that cell spans 3 rows.
					if (merge == RtfMergeCellType.VerticalPrevious)
					{
						int previous = 1;
						while (!_rows[row - previous].Cells[cell].IsVisible)
						{
							//  If the test fails, it requires attention!!!
							ElbeLioDocument.RtfTest(previous < row);
							++previous;
						}
						var pc = _rows[row - previous].Cells[cell];
						//If the test fails, it requires attention!!!
						ElbeLioDocument.RtfTest(c.MergedColumns == pc.MergedColumns);
						pc.SetMerged(previous + 1, pc.MergedColumns);
					}
				}

				// Analyze and validate similar columns
				var _index = 0;
				// _index ends as the most other cells any one cell shares its width with.
				for (var i = 0; i < maxCount; i++)
				{
					var width = r.Cells[i].WidthInternal;
					var similar = 0;
					for (var j = 0; j < maxCount; j++)
					{
						if (j == i)
							continue;
						if (Math.Abs(width - r.Cells[j].WidthInternal) < delta)
							similar++;
					}
					_index = Math.Max(similar, _index);
				}

				for (var cell = 0; cell < maxCount; cell++)
				{
					var c = r.Cells[cell];
					var width = c.WidthInternal;
					int similar = 0, fixedcount = 0;
					for (var i = 0; i < maxCount; i++)
					{
						if (i != cell)
						{
							if (r.Cells[i].IsFixedWidth)
								fixedcount++;
							else if (Math.Abs(width - r.Cells[i].WidthInternal) < delta)
								similar++;
						}
					}
					// A width is set explicitly only when at most half the others match it, not
					// every other cell is fixed, and it is unique or rarer than the commonest
					// width. With widths 50, 50, 50, 120 and no fixed cells, _index is 2, so only
					// the 120 cell is set.
					if (similar <= maxCount / 2 && fixedcount != maxCount - 1)
						if (similar == 0 || similar < _index)
							c.Width = width;
				}
			}
		}

		/// <summary>
		/// Reads nested-table rows from the cell text until the nested table ends; cells end at
		/// nestcell, rows at nesttableprops, row or trowd.
		/// </summary>
		internal void NestedRead(RtfReader reader)
		{
			var startLevel = reader.Depth;
			do
			{
				var row = new RtfRow(_rows);
				var next = true;
				var tableOwner = int.MaxValue;
				while (next)
				{
					// nestrow markers, groups, spaces and anything inside a nonesttables group are
					// skipped; running out of input ends the read.
					if (reader.Name == "nestrow" || reader.Depth >= tableOwner || reader.IsGroupOrSpace)
					{
						if (reader.Read())
							continue;
						return;
					}
					if (reader.Name == "nonesttables")
					{
						tableOwner = reader.Depth;
						if (reader.Read())
							continue;
						return;
					}

					var rdrPos = reader.Position;
					tableOwner = int.MaxValue;
					var cell = new RtfCell(row.Cells);
					cell.ReadContent(reader);
					if (reader.ElementType == RtfElementType.NameAttribure)
					{
						switch (reader.Name)
						{
							// appears if cells without a nestcell
							case "row":
							case "trowd":
								next = false;
								continue;

							// nested row - end properties or this's table
							// no any next cell
							case "nesttableprops":
								reader.Read();
								while (reader.Name == "nesttableprops" || reader.Name == "trowd")
									reader.Read();
								// Hands the first token after the properties back to the next
								// read.
								reader.Repeat();
								next = false;
								continue;
							case "nestcell":
								row.Cells.Add(cell);
								reader.Read();
								continue;
							case "cell":
								// An outer cell end means the nested table is over, so the reader
								// rewinds to where this cell began and leaves its content to the
								// outer cell.
								reader.SetPosition(rdrPos);
								return;
							default:
								// something goes wrong
								if (reader.Depth >= startLevel)
									continue;
								return;
						}
					}
				}

				// Counted before the row reads its properties; a row with no complete cells is
				// dropped.
				var completeCells = row.CompleteCells;
				row.Read(reader);
				if (completeCells > 0)
					_rows.Add(row);
				// and end of table as RTF which created from excelRange may be incorrect!
				if (!reader.Read())
					return;
			}
			while (reader.IsSpace || reader.IsClosedGroup || reader.Name == "trowd" || reader.Name == "nestrow");
			// The token that stopped the loop is handed back to the caller.
			reader.Repeat();
		}

		/// <summary>
		/// Writes each row's cells, then the row properties as nesttableprops, then a nonesttables
		/// group holding a par for readers that skip nested tables.
		/// </summary>
		private void NestedWrite(RtfWriter writer)
		{
			for (int row = 0; row < _rows.Count; row++)
			{
				var rw = _rows[row];
				for (int cell = 0; cell < rw.Cells.Count;)
				{
					var cl = rw.Cells[cell];
					cl.WriteContent(writer);
					if (!cl.IsVisible)
						cl = cl.MergedCell;
					// Steps by the merged column count, taken from the merged cell for hidden
					// cells, and by at least 1 so the loop always advances.
					cell += Math.Max(cl.MergedColumns, 1);
				}
				writer.WriteStartSpecificGroup();
				writer.WriteName("nesttableprops");
				rw.Write(writer);
				writer.WriteEndGroup();

				writer.WriteStartGroup();
				writer.WriteName("nonesttables");
				// write paragraph based on next content/
				writer.WriteName("par");
				writer.WriteEndGroup();
			}

			var cellOwner = Owner as RtfInnerContent;
			if (cellOwner != null)
			{
				// After the last content of its cell, the table writes pard and intbl, plus itap
				// with the cell depth when it exceeds 1, so following text is marked as in-table
				// at that depth.
				if (cellOwner.GetNext(this) == null)
				{
					writer.WriteName("pard");
					writer.WriteName("intbl");
					// lower level
					var level = Owner.GetCountOwners(typeof(RtfCell));
					if (level > 1)
						writer.WriteNumber("itap", level);
					// For correct text display in some viewers
					writer.WriteSpace();
				}
			}
		}
	}
}
