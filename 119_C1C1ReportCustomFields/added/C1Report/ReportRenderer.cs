// Renders a report into pages: the records (sorted by the groups' keys) are walked once, printing the report
// header, group headers when a key changes, a detail per record, group footers when a group ends and the report
// footer, each section below the one before and on a new page when it does not fit; page headers and footers frame
// every page. Expressions see Page, and Pages when a second pass knows the count.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace C1.C1Report
{
	internal class ReportRenderer
	{
		readonly C1Report _report;
		readonly int _pageCount;
		readonly List<ReportPage> _pages = new List<ReportPage>();
		DataTable _table;
		List<DataRow> _rows;
		ReportPage _page;
		double _y, _bodyBottom;
		bool _breakBefore;
		DataRow _currentRow;
		SizeF _pageSize;

		public ReportRenderer(C1Report report, int pageCount)
		{
			_report = report;
			_pageCount = pageCount;
		}

		public List<ReportPage> Render()
		{
			_rows = _report.DataSource.GetRows(out _table);
			_pageSize = _report.Layout.PageSize;
			int groups = _report.Groups.Count;

			// group keys per record, then a stable sort by the keys of the sorted groups
			object[][] keys = new object[_rows.Count][];
			for (int i = 0; i < _rows.Count; i++)
			{
				keys[i] = new object[groups];
				for (int g = 0; g < groups; g++)
				{
					string by = _report.Groups[g].GroupBy;
					keys[i][g] = string.IsNullOrEmpty(by) ? null : Eval(by, _rows[i], null);
				}
			}
			int[] order = new int[_rows.Count];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (a, b) =>
			{
				for (int g = 0; g < groups; g++)
				{
					SortEnum sort = _report.Groups[g].Sort;
					if (sort == SortEnum.NoSort) continue;
					int c = ReportExpression.CompareValues(keys[a][g], keys[b][g]);
					if (c != 0) return sort == SortEnum.Descending ? -c : c;
				}
				return a.CompareTo(b);
			});
			List<DataRow> rows = new List<DataRow>();
			object[][] sortedKeys = new object[order.Length][];
			for (int i = 0; i < order.Length; i++)
			{
				rows.Add(_rows[order[i]]);
				sortedKeys[i] = keys[order[i]];
			}
			_rows = rows;

			_currentRow = _rows.Count > 0 ? _rows[0] : null;
			NewPage();
			Emit(_report.Sections.Header, _currentRow, _rows);

			int[] groupStart = new int[groups];
			for (int i = 0; i < _rows.Count; i++)
			{
				int level = i == 0 ? 0 : FirstChangedLevel(sortedKeys[i - 1], sortedKeys[i]);
				if (i > 0)
				{
					for (int g = groups - 1; g >= level; g--)
						Emit(_report.Groups[g].SectionFooter, _rows[i - 1], _rows.GetRange(groupStart[g], i - groupStart[g]));
				}
				for (int g = level; g < groups; g++)
				{
					groupStart[g] = i;
					Emit(_report.Groups[g].SectionHeader, _rows[i], _rows.GetRange(i, GroupEnd(sortedKeys, i, g) - i));
				}
				_currentRow = _rows[i];
				IList<DataRow> scope = groups == 0 ? (IList<DataRow>)_rows : _rows.GetRange(groupStart[groups - 1], GroupEnd(sortedKeys, groupStart[groups - 1], groups - 1) - groupStart[groups - 1]);
				Emit(_report.Sections.Detail, _rows[i], scope);
			}
			if (_rows.Count > 0)
			{
				for (int g = groups - 1; g >= 0; g--)
					Emit(_report.Groups[g].SectionFooter, _rows[_rows.Count - 1], _rows.GetRange(groupStart[g], _rows.Count - groupStart[g]));
			}
			Emit(_report.Sections.Footer, _currentRow, _rows);
			EndPage(true);
			return _pages;
		}

		static int FirstChangedLevel(object[] prev, object[] cur)
		{
			for (int g = 0; g < cur.Length; g++)
				if (ReportExpression.CompareValues(prev[g], cur[g]) != 0)
					return g;
			return cur.Length;
		}

		// the end (exclusive) of the group instance of level g that starts at record start
		static int GroupEnd(object[][] keys, int start, int g)
		{
			int end = start + 1;
			while (end < keys.Length && FirstChangedLevel(keys[start], keys[end]) > g)
				end++;
			return end;
		}

		object Eval(string expression, DataRow row, IList<DataRow> scope)
		{
			EvalContext ctx = new EvalContext
			{
				Table = _table,
				Row = row,
				Scope = scope,
				Page = _pages.Count + (_page != null ? 1 : 0),
				Pages = _pageCount,
				Report = _report,
			};
			return ReportExpression.Parse(expression).Evaluate(ctx);
		}

		#region pages
		void NewPage()
		{
			Layout layout = _report.Layout;
			_page = new ReportPage(_pages.Count + 1, _pageSize);
			_y = layout.MarginTop;
			_bodyBottom = _pageSize.Height - layout.MarginBottom;
			Section footer = _report.Sections.PageFooter;
			if (footer.Visible)
				_bodyBottom -= footer.Height;
			Section header = _report.Sections.PageHeader;
			bool skip = _page.PageNumber == 1 && (layout.PageHeader == HdrFtrEnum.NotWithReportHdr || layout.PageHeader == HdrFtrEnum.NotWithReportHdrFtr);
			if (header.Visible && !skip)
				Place(header, _currentRow, _rows);
		}

		void EndPage(bool last)
		{
			Layout layout = _report.Layout;
			Section footer = _report.Sections.PageFooter;
			bool skip = (last && (layout.PageFooter == HdrFtrEnum.NotWithReportFtr || layout.PageFooter == HdrFtrEnum.NotWithReportHdrFtr))
				|| (_page.PageNumber == 1 && (layout.PageFooter == HdrFtrEnum.NotWithReportHdr || layout.PageFooter == HdrFtrEnum.NotWithReportHdrFtr));
			if (footer.Visible && !skip)
			{
				_y = _pageSize.Height - layout.MarginBottom - footer.Height;
				Place(footer, _currentRow, _rows);
			}
			_pages.Add(_page);
			_page = null;
		}
		#endregion

		#region sections
		void Emit(Section section, DataRow row, IList<DataRow> scope)
		{
			if (!section.Visible)
				return;
			bool breakBefore = _breakBefore || section.ForcePageBreak == ForcePageBreakEnum.Before || section.ForcePageBreak == ForcePageBreakEnum.BeforeAndAfter;
			_breakBefore = false;
			double height = section.Height + Growth(section, row, scope);
			bool pageHasBody = false;
			foreach (PageItem i in _page.Items)
				pageHasBody |= i.Section != SectionTypeEnum.PageHeader;
			if (pageHasBody && (breakBefore || _y + height > _bodyBottom))
			{
				EndPage(false);
				NewPage();
			}
			Place(section, row, scope);
			if (section.ForcePageBreak == ForcePageBreakEnum.After || section.ForcePageBreak == ForcePageBreakEnum.BeforeAndAfter)
				_breakBefore = true;
		}

		// how much taller than its height the section gets for its growing fields
		double Growth(Section section, DataRow row, IList<DataRow> scope)
		{
			if (!section.CanGrow)
				return 0;
			double grow = 0;
			Graphics g = _report.CreationGraphics;
			foreach (Field f in section.Fields)
			{
				if (!f.Visible || !f.CanGrow) continue;
				string text = FieldText(f, row, scope);
				if (string.IsNullOrEmpty(text)) continue;
				float widthPx = (float)((f.Width - f.MarginLeft - f.MarginRight) / 1440 * g.DpiX);
				SizeF sz = g.MeasureString(text, f.Font, Math.Max(1, (int)widthPx));
				double needed = sz.Height / g.DpiY * 1440 + f.MarginTop + f.MarginBottom;
				grow = Math.Max(grow, f.Top + needed - section.Height);
			}
			return grow;
		}

		void Place(Section section, DataRow row, IList<DataRow> scope)
		{
			double left = _report.Layout.MarginLeft;
			double height = section.Height + Growth(section, row, scope);
			if (section.BackColor.A > 0 && !(section.BackColor.R == 255 && section.BackColor.G == 255 && section.BackColor.B == 255))
			{
				_page.Add(new PageItem
				{
					Kind = PageItemKind.Rectangle,
					Section = section.Type,
					Bounds = new RectangleF((float)left, (float)_y, (float)_report.Layout.Width, (float)height),
					BackColor = section.BackColor,
				});
			}
			List<Field> fields = new List<Field>();
			foreach (Field f in section.Fields)
				if (f.Visible) fields.Add(f);
			// stable by z-order
			fields.Sort((a, b) => a.ZOrder != b.ZOrder ? a.ZOrder.CompareTo(b.ZOrder) : _report.Fields.IndexOf(a).CompareTo(_report.Fields.IndexOf(b)));
			foreach (Field f in fields)
			{
				object value;
				string text = FieldText(f, row, scope, out value);
				Image img = null;
				// custom fields read the records of the section being rendered through the report
				_report.RenderContext = new EvalContext { Table = _table, Row = row, Scope = scope, Page = _page.PageNumber, Pages = _pageCount, Report = _report };
				try { f.GetContent(ref text, ref img, false); }
				finally { _report.RenderContext = null; }
				double fieldHeight = f.Height;
				if (f.CanGrow && section.CanGrow)
					fieldHeight += height - section.Height;
				PageItem item = new PageItem
				{
					Field = f,
					Section = section.Type,
					Bounds = new RectangleF((float)(left + f.Left), (float)(_y + f.Top), (float)f.Width, (float)fieldHeight),
					Text = img == null ? text : string.Empty,
					Value = value,
					Image = img,
					Font = f.Font,
					ForeColor = f.ForeColor,
					BackColor = f.BackColor,
					BorderColor = f.BorderColor,
					BorderStyle = f.BorderStyle,
					LineWidth = f.LineWidth,
					Align = f.Align,
					WordWrap = f.WordWrap,
					LineSlant = f.LineSlant,
					MarginLeft = f.MarginLeft,
					MarginTop = f.MarginTop,
					MarginRight = f.MarginRight,
					MarginBottom = f.MarginBottom,
				};
				if (f.LineSlant != LineSlantEnum.NoSlant && f.LineSlant != LineSlantEnum.NoLine)
				{
					item.Kind = PageItemKind.Line;
					if (item.BorderStyle == BorderStyleEnum.Transparent) item.BorderStyle = BorderStyleEnum.Solid;
				}
				else
					item.Kind = img != null ? PageItemKind.Image : PageItemKind.Text;
				_page.Add(item);
			}
			_y += height;
		}

		string FieldText(Field f, DataRow row, IList<DataRow> scope)
		{
			object value;
			return FieldText(f, row, scope, out value);
		}

		string FieldText(Field f, DataRow row, IList<DataRow> scope, out object value)
		{
			if (!f.Calculated)
			{
				value = f.Text;
				f.Value = value;
				return f.Text;
			}
			value = Eval(f.Text, row, scope);
			f.Value = value;
			return ReportExpression.FormatValue(value, f.Format);
		}
		#endregion
	}
}
