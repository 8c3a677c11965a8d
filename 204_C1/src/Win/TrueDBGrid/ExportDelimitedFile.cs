/*
 * Writes grid rows to a text file, one line per row, with each exported cell wrapped in a prefix
 * and suffix and joined by a delimiter. OpenFile must be called first: it creates or truncates the
 * file without the base class's default writers, then attaches only a stream writer, which every
 * WriteLine call needs. GeneralExport can write a caption line first, then picks a row range from
 * the selector, and closes the file at the end, so each open allows one export.
 */
using System.Text;
namespace C1.Win.TrueDBGrid
{
	/// <summary>
	/// 使文件操作实现具体的单个文件的输入/输出功能
	/// </summary>
	internal class ExportDelimitedFile : BaseIOFile
	{
		//默认字符串间隔符
		private const string _defaultDelim = " ";

		/// <summary>
		/// 实例化类并指向文件路径
		/// </summary>
		/// <param name="filePath">导出文件的绝对文件名</param>
		internal ExportDelimitedFile(string filePath) : base(filePath)
		{

		}

		internal ExportDelimitedFile(string filePath, Encoding enc) : base(filePath, enc)
		{
			
		}

		/// <summary>
		/// 打开文件,以写覆盖的方式打开
		/// </summary>
		/// <returns>true/false表示实行成功/失败</returns>
		///<see cref="ExportToDelimitedFile(C1TrueDBGrid,RowSelectorEnum,string,string,string,bool)"/>
		internal bool OpenFile()
		{
			// 打开文件 全部覆盖,输出器为流输出器
			if (this.OpenOrCreateForWriteFile(false) != FileOpenResult.Success)
			{
				// No writer is attached on this path, so a later export throws on its first
				// WriteLine.
				return false;
			}
			// Uses the encoding passed to the constructor when one was given, otherwise the stream
			// writer's default.
			this.InitStreamWriter();
			return true;
		}

		/// <summary>
		/// 具体的导出方式及实现过程
		/// </summary>
		/// <param name="grid">TrueDBGrid网格控件.</param>
		/// <param name="Selector">导出的方式.</param>
		/// <param name="Delim">导出时加入的分割符.</param>
		/// <param name="Prefix">每一个字段的前缀.</param>
		/// <param name="Suffix">每一个字符的后缀.</param>
		/// <param name="Headers">是否导出列头信息.</param>
		///<see cref="ExportToDelimitedFile(C1TrueDBGrid,RowSelectorEnum,string,string,string,bool)"/>
		private void GeneralExport(
			C1TrueDBGrid grid,
			RowSelectorEnum Selector,
			string Delim,
			string Prefix,
			string Suffix,
			bool Headers)
		{
			int iSplit = (int)grid.Splits.Count;

			grid.getMaxRows();

			if (Headers)
			{
				string sHeaders = "";
				for (int s = 0; s < iSplit; s++)
				{
					// A split adds captions only if it has visible columns and its column headers
					// are on.
					if (grid.Splits[s].VisibleCols > 0 && grid.Splits[s].m_colHeaders == true)
					{
						int iCols = (int)grid.Splits[s].m_columns.Count;
						for (int c = 0; c < iCols; c++)
						{
							if (grid.Splits[s].m_columns[c].Visible == true)
							{
								// The delimiter goes before every caption but the first: with
								// delimiter "," and prefix and suffix "\"", two captions A and B
								// give "A","B".
								if (sHeaders.Length > 0)
									sHeaders += Delim;
								string caption =
									grid.Splits[s].m_columns[c].m_dataCol.Caption;
								sHeaders = sHeaders + Prefix + caption + Suffix;
							}
						}
					}
				}
				// The caption line is written only when the joined text is non-empty.
				if (sHeaders != "")
					this.WriteLine(sHeaders);
			}

			int I; //counter
			int loop_start;
			int loop_end;

			loop_start = 0;
			loop_end = 0;

			switch (Selector)
			{
				case RowSelectorEnum.AllRows:
					loop_start = 0;
					loop_end = grid.getMaxViewRows() - 1;
					break;
				case RowSelectorEnum.SelectedRows:
					loop_start = 0;
					// With nothing selected, loop_end is -1 and the row loop never runs.
					if (grid.SelectedRows.Count == 0)
						loop_end = -1;
					else
						loop_end = grid.SelectedRows.Count - 1;
					break;
				case RowSelectorEnum.CurrentRow:
					loop_start = grid.Row;
					loop_end = grid.Row;
					break;
			}

			string oneValue;
			for (I = loop_start; I <= loop_end; I++)
			{
				int row = Selector == RowSelectorEnum.SelectedRows ? grid.SelectedRows[I] : I;
				string onerow = "";
				bool firstcol = true;
				for (int s = 0; s < iSplit; s++)
				{
					// A split adds cells only while the counter is below its MaxRows and it has
					// visible columns.
					if (I < grid.Splits[s].MaxRows && grid.Splits[s].VisibleCols > 0)
					{
						int iCols = (int)grid.Splits[s].m_columns.Count;
						for (int c = 0; c < iCols; c++)
						{
							C1DisplayColumn col = grid.Splits[s].m_columns[c];
							if (col.Visible == true)
							{
								// A visible cell that ShouldExport rejects still adds Prefix + " "
								// + Suffix, with no delimiter before it.
								oneValue = " ";

								if (grid.Splits[s].ShouldExport(row, c))
								{
									if (firstcol == false)
										onerow += Delim;
									firstcol = false;
									oneValue =
										grid.Splits[s].GetData(row, col, -1).ToString();

									ValueItems match = col.DataColumn.ValueItems;

									// A value is replaced by the matching item's display value; if
									// TranslateValue finds no match, the raw text is kept.
									if (match.Translate)
									{
										ValueItem vi = match.TranslateValue(oneValue);
										if (vi != null)
										{
											oneValue = vi.DisplayValue.ToString();
										}
									}
								}

								onerow = onerow + Prefix + oneValue + Suffix;
							}
						}
					}
				}
				// A line is written for every row in the range, even if no cell was added.
				this.WriteLine(onerow);
			}
			// Closes the writer and the file, so a second export on this instance throws until
			// OpenFile is called again.
			this.Close();
		}

		/// <summary>
		/// 将数据控件的内容导出到文件
		/// </summary>
		/// <param name="grid">TrueDBGrid控件的名称</param>
		/// <param name="Selector">所选输出行的选项</param>
		/// <param name="Delim">输出文件字段之间的分隔符</param>
		/// <param name="Prefix">输出文件每个字段的前缀</param>
		/// <param name="Suffix">输出文件每个字段的后缀</param>
		/// <param name="Headers">是否输出TrueDBGrid的标题行</param>
		/// <remarks>导出数据到文本文件</remarks>
		/// <see cref="GeneralExport(C1TrueDBGrid,RowSelectorEnum,string,string,string,bool)"/>
		internal void ExportToDelimitedFile(
				C1TrueDBGrid grid,
				RowSelectorEnum Selector,
				string Delim = _defaultDelim,
				string Prefix = "",
				string Suffix = "",
				bool Headers = false)
		{
			this.GeneralExport(grid, Selector, Delim, Prefix, Suffix, Headers);
		}

	}
}
