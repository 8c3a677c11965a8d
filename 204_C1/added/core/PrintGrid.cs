// C1PrintTrueDBGridNew: lays the grid out as a print document of the engine (src/TalreNex); no part holds it, it is
// written from its callers (PrintInfo, C1OwnerDrawPrint.ReplaceGridTags). The document's body is a table of the
// visible columns of the first split: a header row of the column captions (repeated at the top of every page when
// PrintInfo.RepeatColumnHeaders), then one row per record with the cells' display texts, in the columns' widths
// (pixels at 96 dpi); the page header and footer are PrintInfo.PageHeader/PageFooter in their styles, with the grid's
// tags (\p page number, \P page count, \t between the left, centre and right parts) turned into the engine's tags.
using System;
using System.Drawing;
using C1.TalreNex;

namespace C1.Win.TrueDBGrid
{
	internal class C1PrintTrueDBGridNew
	{
		private readonly PrintInfo _info;
		private readonly C1TrueDBGrid _grid;

		internal C1PrintTrueDBGridNew(PrintInfo info)
		{
			_info = info;
			_grid = info._grid;
		}

		/// <summary>Turns the grid's page tags in <paramref name="text"/> into the document's tags (\p: [PageNo], \P: [PageCount]).</summary>
		internal static string ReplaceGridTags(C1PrintDocument doc, string text)
		{
			if (string.IsNullOrEmpty(text))
				return text;
			string open = doc.TagOpenParen, close = doc.TagCloseParen;
			return text.Replace("\\p", open + "PageNo" + close).Replace("\\P", open + "PageCount" + close);
		}

		internal C1PrintDocument CreateDocument()
		{
			C1PrintDocument doc = new C1PrintDocument();
			PageLayout layout = doc.PageLayouts.Default;
			layout.PageHeader = MakeHeaderFooter(doc, _info.PageHeader, _info._pageHeaderStyle);
			layout.PageFooter = MakeHeaderFooter(doc, _info.PageFooter, _info._pageFooterStyle);
			doc.Body.Children.Add(MakeTable(doc));
			return doc;
		}

		/// <summary>The page header or footer: one text, or a row of left, centre and right texts ("\t" between them).</summary>
		private static RenderObject MakeHeaderFooter(C1PrintDocument doc, string text, Style style)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			string[] parts = ReplaceGridTags(doc, text).Split(new string[] { "\\t" }, StringSplitOptions.None);
			if (parts.Length == 1)
			{
				RenderText single = new RenderText(doc);
				single.Text = parts[0];
				ApplyStyle(single.Style, style);
				return single;
			}
			RenderTable row = new RenderTable(doc);
			C1.TalreNex.AlignHorzEnum[] aligns = { C1.TalreNex.AlignHorzEnum.Left, C1.TalreNex.AlignHorzEnum.Center, C1.TalreNex.AlignHorzEnum.Right };
			for (int i = 0; i < 3; i++)
			{
				TableCell cell = row.Cells[0, i];
				cell.Text = i < parts.Length ? parts[i] : string.Empty;
				ApplyStyle(cell.RenderObject.Style, style);
				cell.RenderObject.Style.TextAlignHorz = aligns[i];
			}
			return row;
		}

		/// <summary>The grid's style as the engine's: font, text colour, back colour, wrapping and horizontal alignment.</summary>
		private static void ApplyStyle(C1.TalreNex.Style target, Style source)
		{
			if (source == null)
				return;
			if (source.Font != null)
				target.Font = source.Font;
			// A colour the style leaves empty keeps the document's (black text).
			if (source.ForeColor.A != 0)
				target.TextColor = source.ForeColor;
			target.WordWrap = source.Wrap != TextWrapping.NoWrap;
			if (source.BackColor.A != 0 && source.BackColor != SystemColors.Window && source.BackColor != SystemColors.Control)
				target.BackColor = source.BackColor;
			switch (source.HorizontalAlignment)
			{
				case AlignHorzEnum.Center: target.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Center; break;
				case AlignHorzEnum.Far: target.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Right; break;
				case AlignHorzEnum.Justify: target.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Justify; break;
				default: target.TextAlignHorz = C1.TalreNex.AlignHorzEnum.Left; break;
			}
		}

		/// <summary>The table of the visible columns of the first split: the caption row, then a row per record.</summary>
		private RenderTable MakeTable(C1PrintDocument doc)
		{
			RenderTable table = new RenderTable(doc);
			table.Style.GridLines = new LineDef(new Unit(0.5, UnitTypeEnum.Point), Color.Gray);
			Split split = _grid.Splits[0];
			int col = 0;
			foreach (C1DisplayColumn dc in split.DisplayColumns)
			{
				if (!dc.Visible)
					continue;
				table.Cols[col].Width = new Unit(dc.Width, UnitTypeEnum.Display);
				TableCell header = table.Cells[0, col];
				header.Text = dc.DataColumn.Caption;
				ApplyStyle(header.RenderObject.Style, dc.HeadingStyle);
				int rows = _grid.RowCount;
				for (int row = 0; row < rows; row++)
				{
					TableCell cell = table.Cells[row + 1, col];
					cell.Text = dc.DataColumn.CellText(row);
					ApplyStyle(cell.RenderObject.Style, dc.Style);
				}
				col++;
			}
			if (_info.RepeatColumnHeaders && table.Rows.Count > 0)
				table.RowGroups[0, 1].Header = TableHeaderEnum.All;
			return table;
		}
	}
}
