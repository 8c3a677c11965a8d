/*
 * Writes the styles, settings, web settings and font table parts of a WordprocessingML package.
 * Each method emits one complete XML document into the XmlWriter it is given. It writes the XML
 * declaration, then a root element in the _nsMain namespace with attributes from WriteAttributes,
 * then its children, and finally closes the root and ends the document, so each call expects a
 * writer that has not started a document yet. SaveStyles reads the document's default font and
 * style collection, and fills in missing style titles and names on those style objects as it goes.
 * SaveFontTable walks the document's font collection, while SaveSettings and SaveWebSettings write
 * mostly fixed content.
 */
using BELVIVAN.Word.Objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Drawing;

namespace BELVIVAN.Word
{
	internal partial class OpenXmlWriter
	{
		private void SaveStyles(XmlWriter writer)
		{
			// The true argument marks the declaration as standalone, and the raw newline then puts
			// the root element on its own line; the other three parts repeat this opening.
			writer.WriteStartDocument(true); // xml heading
			writer.WriteRaw(Environment.NewLine);
			writer.WriteStartElement("w", "styles", _nsMain);
			// AtributePart.Set picks the attribute set WriteAttributes puts on the root; the web
			// settings part passes the same value, while settings passes its own.
			WriteAttributes(writer, AtributePart.Set);

			writer.WriteStartElement("docDefaults", _nsMain);
			writer.WriteStartElement("rPrDefault", _nsMain);
			writer.WriteStartElement("rPr", _nsMain);
			// The default font's name fills the ascii, hAnsi and complex-script slots, while the
			// East Asian slot is fixed to SimSun whatever the document font is.
			var font = _document.DefaultFont;
			writer.WriteStartElement("rFonts", _nsMain);
			writer.WriteAttributeString("w", "ascii", _nsMain, font.Name);
			writer.WriteAttributeString("w", "eastAsia", _nsMain, "SimSun");
			writer.WriteAttributeString("w", "hAnsi", _nsMain, font.Name);
			writer.WriteAttributeString("w", "cs", _nsMain, font.Name);
			writer.WriteEndElement();

			// Only the East Asian language follows the current UI culture, so the saved defaults
			// differ between machines with different UI cultures; the Latin and bidi languages are
			// constants.
			var ci = CultureInfo.CurrentUICulture;
			writer.WriteStartElement("lang", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "en-US");
			writer.WriteAttributeString("w", "eastAsia", _nsMain, ci.Name);
			writer.WriteAttributeString("w", "bidi", _nsMain, "ar-SA");
			writer.WriteEndElement();

			// The size is doubled and truncated toward zero before writing, e.g. 10.5 pt gives 21
			// and 11.25 pt gives 22.5, which becomes 22.
			string fsize = ((int)(2d * font.Size)).ToString();
			writer.WriteStartElement("sz", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, fsize);
			writer.WriteEndElement();
			// szCs repeats the same value, so complex-script text gets the same default size as
			// other text.
			writer.WriteStartElement("szCs", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, fsize);
			writer.WriteEndElement();
			writer.WriteEndElement(); //rPr
			writer.WriteEndElement(); //rPrDefault

			// Paragraph defaults use automatic line spacing with the fixed line value and zero
			// space after each paragraph.
			writer.WriteStartElement("pPrDefault", _nsMain);
			writer.WriteStartElement("pPr", _nsMain);
			writer.WriteStartElement("spacing", _nsMain);
			writer.WriteAttributeString("w", "lineRule", _nsMain, "auto");
			writer.WriteAttributeString("w", "line", _nsMain, "240");
			writer.WriteAttributeString("w", "after", _nsMain, "0");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Closes docDefaults; the three closes just before it end spacing, pPr and pPrDefault,
			// in that order.
			writer.WriteEndElement();

			writer.WriteStartElement("versionOfBuiltInStylenames", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "7");
			writer.WriteEndElement();

			// Each row holds name, semi-hidden flag, UI priority, unhide flag and quick-format
			// flag, and the loop below reads them by position. The cell types must stay string,
			// bool, int, bool, bool, because the loop unboxes them with direct casts, and any
			// other type throws InvalidCastException.
			object[,] latentStyles = {
				{ "Normal", false, 0, false, true },
				{ "heading 1", false, 9, false, true },
				{ "heading 2", false, 9, false, true },
				{ "heading 3", false, 9, false, true },
				{ "heading 4", true, 9, true, true },
				{ "heading 5", true, 9, true, true },
				{ "heading 6", true, 9, true, true },
				{ "heading 7", true, 9, true, true },
				{ "heading 8", true, 9, true, true },
				{ "heading 9", true, 9, true, true },
				{ "toc 1", true, 39, true, true },
				{ "toc 2", true, 39, true, true },
				{ "toc 3", true, 39, true, true },
				{ "toc 4", true, 39, true, true },
				{ "toc 5", true, 39, true, true },
				{ "toc 6", true, 39, true, true },
				{ "toc 7", true, 39, true, true },
				{ "toc 8", true, 39, true, true },
				{ "toc 9", true, 39, true, true },
				{ "caption", false, 35, false, true },
				{ "Title", false, 10, false, true },
				{ "Default Paragraph Font", true, -1, false, false },
				{ "Subtitle", false, 11, false, true },
				{ "Strong", false, 22, false, true },
				{ "Emphasis", false, 20, false, true },
				{ "Table Grid", false, 40, false, false },
				{ "Placeholder Text", true, -1, false, false },
				{ "No Spacing", false, 1, false, true },
				{ "B2 Light Shading", false, 40, false, false },
				{ "B2 Light List", false, 40, false, false },
				{ "B2 Light Grid", false, 40, false, false },
				{ "B2 Medium Shading 1", false, 40, false, false },
				{ "B2 Medium Shading 2", false, 40, false, false },
				{ "B2 Medium List 1", false, 40, false, false },
				{ "B2 Medium List 2", false, 40, false, false },
				{ "B2 Medium Grid 1", false, 40, false, false },
				{ "B2 Medium Grid 2", false, 40, false, false },
				{ "B2 Medium Grid 3", false, 40, false, false },
				{ "B2 Dark List", false, 40, false, false },
				{ "B2 Colorful Shading", false, 40, false, false },
				{ "B2 Colorful List", false, 40, false, false },
				{ "B2 Colorful Grid", false, 40, false, false },
				{ "B2 Light Shading Accent 1", false, 41, false, false },
				{ "B2 Light List Accent 1", false, 41, false, false },
				{ "B2 Light Grid Accent 1", false, 41, false, false },
				{ "B2 Medium Shading 1 Accent 1", false, 41, false, false },
				{ "B2 Medium Shading 2 Accent 1", false, 41, false, false },
				{ "B2 Medium List 1 Accent 1", false, 41, false, false },
				{ "Revision", true, -1, false, false },
				{ "List Paragraph", false, 34, false, true },
				{ "Quote", false, 29, false, true },
				{ "Intense Quote", false, 30, false, true },
				{ "B2 Medium List 2 Accent 1", false, 41, false, false },
				{ "B2 Medium Grid 1 Accent 1", false, 41, false, false },
				{ "B2 Medium Grid 2 Accent 1", false, 41, false, false },
				{ "B2 Medium Grid 3 Accent 1", false, 41, false, false },
				{ "B2 Dark List Accent 1", false, 41, false, false },
				{ "B2 Colorful Shading Accent 1", false, 41, false, false },
				{ "B2 Colorful List Accent 1", false, 41, false, false },
				{ "B2 Colorful Grid Accent 1", false, 41, false, false },
				{ "B2 Light Shading Accent 2", false, 42, false, false },
				{ "B2 Light List Accent 2", false, 42, false, false },
				{ "B2 Light Grid Accent 2", false, 42, false, false },
				{ "B2 Medium Shading 1 Accent 2", false, 42, false, false },
				{ "B2 Medium Shading 2 Accent 2", false, 42, false, false },
				{ "B2 Medium List 1 Accent 2", false, 42, false, false },
				{ "B2 Medium List 2 Accent 2", false, 42, false, false },
				{ "B2 Medium Grid 1 Accent 2", false, 42, false, false },
				{ "B2 Medium Grid 2 Accent 2", false, 42, false, false },
				{ "B2 Medium Grid 3 Accent 2", false, 42, false, false },
				{ "B2 Dark List Accent 2", false, 42, false, false },
				{ "B2 Colorful Shading Accent 2", false, 42, false, false },
				{ "B2 Colorful List Accent 2", false, 42, false, false },
				{ "B2 Colorful Grid Accent 2", false, 42, false, false },
				{ "B2 Light Shading Accent 3", false, 43, false, false },
				{ "B2 Light List Accent 3", false, 43, false, false },
				{ "B2 Light Grid Accent 3", false, 43, false, false },
				{ "B2 Medium Shading 1 Accent 3", false, 43, false, false },
				{ "B2 Medium Shading 2 Accent 3", false, 43, false, false },
				{ "B2 Medium List 1 Accent 3", false, 43, false, false },
				{ "B2 Medium List 2 Accent 3", false, 43, false, false },
				{ "B2 Medium Grid 1 Accent 3", false, 43, false, false },
				{ "B2 Medium Grid 2 Accent 3", false, 43, false, false },
				{ "B2 Medium Grid 3 Accent 3", false, 43, false, false },
				{ "B2 Dark List Accent 3", false, 43, false, false },
				{ "B2 Colorful Shading Accent 3", false, 43, false, false },
				{ "B2 Colorful List Accent 3", false, 43, false, false },
				{ "B2 Colorful Grid Accent 3", false, 43, false, false },
				{ "B2 Light Shading Accent 4", false, 44, false, false },
				{ "B2 Light List Accent 4", false, 44, false, false },
				{ "B2 Light Grid Accent 4", false, 44, false, false },
				{ "B2 Medium Shading 1 Accent 4", false, 44, false, false },
				{ "B2 Medium Shading 2 Accent 4", false, 44, false, false },
				{ "B2 Medium List 1 Accent 4", false, 44, false, false },
				{ "B2 Medium List 2 Accent 4", false, 44, false, false },
				{ "B2 Medium Grid 1 Accent 4", false, 44, false, false },
				{ "B2 Medium Grid 2 Accent 4", false, 44, false, false },
				{ "B2 Medium Grid 3 Accent 4", false, 44, false, false },
				{ "B2 Dark List Accent 4", false, 44, false, false },
				{ "B2 Colorful Shading Accent 4", false, 44, false, false },
				{ "B2 Colorful List Accent 4", false, 44, false, false },
				{ "B2 Colorful Grid Accent 4", false, 44, false, false },
				{ "B2 Light Shading Accent 5", false, 45, false, false },
				{ "B2 Light List Accent 5", false, 45, false, false },
				{ "B2 Light Grid Accent 5", false, 45, false, false },
				{ "B2 Medium Shading 1 Accent 5", false, 45, false, false },
				{ "B2 Medium Shading 2 Accent 5", false, 45, false, false },
				{ "B2 Medium List 1 Accent 5", false, 45, false, false },
				{ "B2 Medium List 2 Accent 5", false, 45, false, false },
				{ "B2 Medium Grid 1 Accent 5", false, 45, false, false },
				{ "B2 Medium Grid 2 Accent 5", false, 45, false, false },
				{ "B2 Dark List Accent 5", false, 45, false, false },
				{ "B2 Colorful Shading Accent 5", false, 45, false, false },
				{ "B2 Colorful List Accent 5", false, 45, false, false },
				{ "B2 Colorful Grid Accent 5", false, 45, false, false },
				{ "B2 Light Shading Accent 6", false, 46, false, false },
				{ "B2 Light List Accent 6", false, 46, false, false },
				{ "B2 Light Grid Accent 6", false, 46, false, false },
				{ "B2 Medium Shading 1 Accent 6", false, 46, false, false },
				{ "B2 Medium Shading 2 Accent 6", false, 46, false, false },
				{ "B2 Medium List 1 Accent 6", false, 46, false, false },
				{ "B2 Medium List 2 Accent 6", false, 46, false, false },
				{ "B2 Medium Grid 1 Accent 6", false, 46, false, false },
				{ "B2 Medium Grid 2 Accent 6", false, 46, false, false },
				{ "B2 Medium Grid 3 Accent 6", false, 46, false, false },
				{ "B2 Dark List Accent 6", false, 46, false, false },
				{ "B2 Colorful Shading Accent 6", false, 46, false, false },
				{ "B2 Colorful List Accent 6", false, 46, false, false },
				{ "B2 Colorful Grid Accent 6", false, 46, false, false },
				{ "Subtle Emphasis", false, 19, false, true },
				{ "Intense Emphasis", false, 21, false, true },
				{ "Subtle Reference", false, 31, false, true },
				{ "Intense Reference", false, 32, false, true },
				{ "Book Title", false, 33, false, true },
			};

			// These attributes set the defaults for every latent style: not locked, priority 99,
			// semi-hidden, unhidden when used, and not quick-format. Each lsdException below
			// writes only the attributes where its row departs from these defaults.
			writer.WriteStartElement("latentStyles", _nsMain);
			writer.WriteAttributeString("w", "defLockedState", _nsMain, "off");
			writer.WriteAttributeString("w", "defUIPriority", _nsMain, "99");
			writer.WriteAttributeString("w", "defSemiHidden", _nsMain, "on");
			writer.WriteAttributeString("w", "defUnhideWhenUsed", _nsMain, "on");
			writer.WriteAttributeString("w", "defQFormat", _nsMain, "off");
			writer.WriteAttributeString("w", "count", _nsMain, "256");

			// For example, the heading 1 row (false, 9, false, true) yields semiHidden off,
			// uiPriority 9, unhideWhenUsed off and qFormat on. The Default Paragraph Font row
			// (true, -1, false, false) yields only its name and unhideWhenUsed off.
			for (int i = 0; i < latentStyles.GetLength(0); i++)
			{
				writer.WriteStartElement("lsdException", _nsMain);
				writer.WriteAttributeString("w", "name", _nsMain, (string)latentStyles[i, 0]);
				if (!(bool)latentStyles[i, 1])
				{
					writer.WriteAttributeString("w", "semiHidden", _nsMain, "off");
				}
				// Rows with priority -1 omit uiPriority and so fall back to defUIPriority on the
				// enclosing element.
				if ((int)latentStyles[i, 2] >= 0)
				{
					writer.WriteAttributeString("w", "uiPriority", _nsMain, ((int)latentStyles[i, 2]).ToString());
				}
				if (!(bool)latentStyles[i, 3])
				{
					writer.WriteAttributeString("w", "unhideWhenUsed", _nsMain, "off");
				}
				if ((bool)latentStyles[i, 4])
				{
					writer.WriteAttributeString("w", "qFormat", _nsMain, "on");
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			// Counter for generated style ids. It starts at -1, so the first unnamed style gets
			// "a", the next "a0", then "a1", and so on; styles that already have a name do not
			// advance it.
			int styleLen = -1;
			// Styles are written in collection order. The titles and names filled in here are
			// assigned to the style objects themselves, so they stay set after saving.
			foreach (RtfStyle item in _document.Inner.Styles)
			{
				string styleType = string.Empty;
				// The type tests run in this order and the first match wins. A style of any other
				// class keeps the empty type string, is written with an empty w:type, and gets no
				// type-specific children from the switch below.
				if (item is RtfListStyle)
				{
					styleType = "numbering";
					if (string.IsNullOrEmpty(item.Title))
					{
						item.Title = "No List";
					}
				}
				else if (item is RtfTableStyle)
				{
					styleType = "table";
					if (string.IsNullOrEmpty(item.Title))
					{
						item.Title = "Normal Table";
					}
				}
				else if (item is RtfParagraphStyle)
				{
					styleType = "paragraph";
					if (string.IsNullOrEmpty(item.Title))
					{
						item.Title = "Normal";
					}
				}
				else if (item is RtfCharacterStyle)
				{
					styleType = "character";
					if (string.IsNullOrEmpty(item.Title))
					{
						item.Title = "Default Paragraph Font";
					}
				}

				if (string.IsNullOrEmpty(item.Name))
				{
					item.Name = (styleLen < 0) ? "a" : $"a{styleLen}";
					++styleLen;
				}
				writer.WriteStartElement("style", _nsMain);
				writer.WriteAttributeString("w", "type", _nsMain, styleType);
				// The default flag depends only on having no base style, so each base-less style
				// carries it; styles with a base get a basedOn element instead.
				if (item.BaseStyle == null)
				{
					writer.WriteAttributeString("w", "default", _nsMain, "1");
				}
				// styleId takes Name and the name element takes Title, so both must be set by this
				// point; the fallbacks above guarantee that for empty values.
				writer.WriteAttributeString("w", "styleId", _nsMain, item.Name);

				writer.WriteStartElement("name", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, item.Title);
				writer.WriteEndElement();

				if (item.BaseStyle != null)
				{
					writer.WriteStartElement("basedOn", _nsMain);
					// basedOn refers to the base by its Name, which is the same value the base
					// style writes as its styleId.
					writer.WriteAttributeString("w", "val", _nsMain, item.BaseStyle.Name);
					writer.WriteEndElement();
				}

				// A zero or negative priority leaves out uiPriority entirely.
				if (item.Priority > 0)
				{
					writer.WriteStartElement("uiPriority", _nsMain);
					writer.WriteAttributeString("w", "val", _nsMain, item.Priority.ToString());
					writer.WriteEndElement();
				}

				switch (styleType)
				{
					case "paragraph":
						// The as-cast yields null when there is no base or the base is not a
						// paragraph style, and the null-conditional accesses then pass null base
						// properties. The direct casts on item cannot fail here, because styleType
						// is "paragraph" only for RtfParagraphStyle.
						var baseStyle = item.BaseStyle as RtfParagraphStyle;
						writer.WriteStartElement("qFormat", _nsMain);
						writer.WriteEndElement();
						// Paragraph properties are written before run properties, and each writer
						// receives the style's own settings alongside its base's settings.
						WriteParagraphProperties(writer, ((RtfParagraphStyle)item).Paragraph, baseStyle?.Paragraph, true, false);
						WriteTextProperties(writer, ((RtfParagraphStyle)item).String, baseStyle?.String, false, false, false);
						break;
					case "character":
						// Character styles get only the semiHidden and unhideWhenUsed markers;
						// none of their formatting is written here.
						writer.WriteStartElement("semiHidden", _nsMain);
						writer.WriteEndElement();
						writer.WriteStartElement("unhideWhenUsed", _nsMain);
						writer.WriteEndElement();
						break;
					case "table":
						var style = (RtfTableStyle)item;
						// The base is cast directly, so a table style whose base is another style
						// type throws InvalidCastException, while a null base stays null.
						var baseTableStyle = (RtfTableStyle)item.BaseStyle;
						writer.WriteStartElement("semiHidden", _nsMain);
						writer.WriteEndElement();
						writer.WriteStartElement("unhideWhenUsed", _nsMain);
						writer.WriteEndElement();

						writer.WriteStartElement("tblPr", _nsMain);
						writer.WriteStartElement("tblInd", _nsMain);
						// The table indent is always written, converted by PointToTwips and typed
						// dxa, even when it is zero.
						writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(style.Table.Indent));
						writer.WriteAttributeString("w", "type", _nsMain, "dxa");
						writer.WriteEndElement();
						// Borders are written only when at least one of the eight widths is
						// positive. With all widths zero, tblPr holds just the indent and possibly
						// cell margins.
						if (style.Table.TopBorderWidth > 0 || style.Table.LeftBorderWidth > 0 || style.Table.BottomBorderWidth > 0
							|| style.Table.RightBorderWidth > 0 || style.Table.HorizontalGridWidth > 0 || style.Table.VerticalGridWidth > 0
							|| style.Table.ForwardDiagonalWidth > 0 || style.Table.BackwardDiagonalWidth > 0)
						{
							WriteBorders(writer, "tblBorders", style.Table);
						}
						// Cell margins follow the same rule on the four paddings; a left padding
						// of 2 with the other three at zero is enough to write tblCellMar.
						if (style.Cell.LeftPadding > 0 || style.Cell.TopPadding > 0 || style.Cell.RightPadding > 0 || style.Cell.BottomPadding > 0)
						{
							WriteCellMargings(writer, "tblCellMar", style.Cell);
						}
						writer.WriteEndElement();

						break;
				}
				// Closes this item's style element whichever switch branch ran, including none.
				writer.WriteEndElement();
			}

			// Closes the root styles element before ending the document.
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Builds the settings part from constants, except for the compatibility branch and the
		/// theme font language, which follows the current UI culture.
		/// </summary>
		private void SaveSettings(XmlWriter writer)
		{
			writer.WriteStartDocument(true); // xml heading
			writer.WriteRaw(Environment.NewLine);
			writer.WriteStartElement("w", "settings", _nsMain);
			// The settings root uses AtributePart.Settings, unlike the styles, web settings and
			// font parts, which pass AtributePart.Set.
			WriteAttributes(writer, AtributePart.Settings);

			writer.WriteStartElement("zoom", _nsMain);
			writer.WriteAttributeString("w", "percent", _nsMain, "100");
			writer.WriteEndElement();

			writer.WriteStartElement("defaultTabStop", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "720");
			writer.WriteEndElement();

			writer.WriteStartElement("characterSpacingControl", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "doNotCompress");
			writer.WriteEndElement();

			// compat always gets the eight fixed flag elements, followed by one of two tails
			// chosen by ShapesWord2007Compatible.
			writer.WriteStartElement("compat", _nsMain);
			writer.WriteStartElement("spaceForUL", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("balanceSingleByteDoubleByteWidth", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("doNotLeaveBackslashAlone", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("ulTrailSpace", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("doNotExpandShiftReturn", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("adjustLineHeightInTable", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("doNotUseHTMLParagraphAutoSpacing", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("splitPgBreakAndParaMark", _nsMain);
			writer.WriteEndElement();
			// When the flag is set, only useWord97LineBreakRules is added and no compatSetting is
			// written. Otherwise the compatibilityMode and enableOpenTypeFeatures settings are
			// written under the _word uri.
			if (_document.ShapesWord2007Compatible)
			{
				writer.WriteStartElement("useWord97LineBreakRules", _nsMain);
				writer.WriteEndElement();
			}
			else
			{
				writer.WriteStartElement("compatSetting", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, "15");
				writer.WriteAttributeString("w", "uri", _nsMain, _word);
				writer.WriteAttributeString("w", "name", _nsMain, "compatibilityMode");
				writer.WriteEndElement();

				writer.WriteStartElement("compatSetting", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, "1");
				writer.WriteAttributeString("w", "uri", _nsMain, _word);
				writer.WriteAttributeString("w", "name", _nsMain, "enableOpenTypeFeatures");
				writer.WriteEndElement();
			}
			writer.WriteEndElement(); //compat

			// The rsid values are fixed strings written in list order; rsidRoot is written before
			// them and repeats the second entry.
			List<string> rsids = new List<string>();
			rsids.Add("00000000");
			rsids.Add("0001323F");
			rsids.Add("00C96063");
			
			writer.WriteStartElement("rsids", _nsMain);
			writer.WriteStartElement("rsidRoot", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "0001323F");
			writer.WriteEndElement();
			for (int i = 0; i < rsids.Count; i++)
			{
				writer.WriteStartElement("rsid", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, rsids[i].ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Every math setting here is a constant and none of it depends on the document being
			// saved.
			writer.WriteStartElement("mathPr", _nsMain);
			writer.WriteStartElement("mathFont", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "Cambria Math");
			writer.WriteEndElement();
			writer.WriteStartElement("brkBin", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "before");
			writer.WriteEndElement();
			writer.WriteStartElement("brkBinSub", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "--");
			writer.WriteEndElement();
			writer.WriteStartElement("smallFrac", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "off");
			writer.WriteEndElement();
			writer.WriteStartElement("dispDef", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("lMargin", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "0");
			writer.WriteEndElement();
			writer.WriteStartElement("rMargin", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "0");
			writer.WriteEndElement();
			writer.WriteStartElement("defJc", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "centerGroup");
			writer.WriteEndElement();
			writer.WriteStartElement("wrapIndent", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "1440");
			writer.WriteEndElement();
			writer.WriteStartElement("intLim", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "subSup");
			writer.WriteEndElement();
			writer.WriteStartElement("naryLim", _nsMain);
			writer.WriteAttributeString("w", "val", _nsMain, "undOvr");
			writer.WriteEndElement();
			writer.WriteEndElement();

			writer.WriteStartElement("themeFontLang", _nsMain);
			// Like the East Asian language in the styles part, the theme font language comes from
			// the current UI culture.
			writer.WriteAttributeString("w", "val", _nsMain, CultureInfo.CurrentUICulture.Name);
			writer.WriteEndElement();

			// Maps each theme colour slot to itself, with the backgrounds on the light colours and
			// the text on the dark colours.
			writer.WriteStartElement("clrSchemeMapping", _nsMain);
			writer.WriteAttributeString("w", "bg1", _nsMain, "light1");
			writer.WriteAttributeString("w", "t1", _nsMain, "dark1");
			writer.WriteAttributeString("w", "bg2", _nsMain, "light2");
			writer.WriteAttributeString("w", "t2", _nsMain, "dark2");
			writer.WriteAttributeString("w", "accent1", _nsMain, "accent1");
			writer.WriteAttributeString("w", "accent2", _nsMain, "accent2");
			writer.WriteAttributeString("w", "accent3", _nsMain, "accent3");
			writer.WriteAttributeString("w", "accent4", _nsMain, "accent4");
			writer.WriteAttributeString("w", "accent5", _nsMain, "accent5");
			writer.WriteAttributeString("w", "accent6", _nsMain, "accent6");
			writer.WriteAttributeString("w", "hyperlink", _nsMain, "hyperlink");
			writer.WriteAttributeString("w", "followedHyperlink", _nsMain, "followedHyperlink");
			writer.WriteEndElement();

			// shapedefaults and shapelayout are in the _nsOffice namespace with their v:ext
			// attribute in _nsVml, while spidmax and data are written without a namespace.
			writer.WriteStartElement("shapeDefaults", _nsMain);
			writer.WriteStartElement("shapedefaults", _nsOffice);
			writer.WriteAttributeString("v", "ext", _nsVml, "edit");
			writer.WriteAttributeString("spidmax", "2050");
			writer.WriteEndElement();
			writer.WriteStartElement("shapelayout", _nsOffice);
			writer.WriteAttributeString("v", "ext", _nsVml, "edit");
			writer.WriteStartElement("idmap", _nsOffice);
			writer.WriteAttributeString("v", "ext", _nsVml, "edit");
			writer.WriteAttributeString("data", "1");
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndElement();

			// Closes the settings root before ending the document.
			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		private void SaveWebSettings(XmlWriter writer)
		{
			writer.WriteStartDocument(true); // xml heading
			writer.WriteRaw(Environment.NewLine);
			// Web settings hold only two empty flag elements and read nothing from the document.
			writer.WriteStartElement("w", "webSettings", _nsMain);
			WriteAttributes(writer, AtributePart.Set);

			writer.WriteStartElement("optimizeForBrowser", _nsMain);
			writer.WriteEndElement();
			writer.WriteStartElement("allowPNG", _nsMain);
			writer.WriteEndElement();

			writer.WriteEndElement();
			writer.WriteEndDocument();
		}

		/// <summary>
		/// Writes one font element per document font, with panose, charset, family, pitch and
		/// signature.
		/// </summary>
		private void SaveFontTable(XmlWriter writer)
		{
			writer.WriteStartDocument(true); // xml heading
			writer.WriteRaw(Environment.NewLine);
			writer.WriteStartElement("w", "fonts", _nsMain);
			WriteAttributes(writer, AtributePart.Set);
			// Fonts are written in collection order. The name comes from OriginalName rather than
			// the Font object, which is used only to compute the signature.
			foreach (RtfFont rtfFont in _document.Inner.Fonts)
			{
				Font font = rtfFont.Font;
				string fontFamily = rtfFont.OriginalName;

				writer.WriteStartElement("font", _nsMain);
				writer.WriteAttributeString("w", "name", _nsMain, fontFamily);
				writer.WriteStartElement("panose1", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, rtfFont.RtfPanose);
				writer.WriteEndElement();
				writer.WriteStartElement("charset", _nsMain);
				// The charset is written as two uppercase hex digits, e.g. 204 becomes CC and 0
				// becomes 00.
				writer.WriteAttributeString("w", "val", _nsMain, rtfFont.CharSet.ToString("X2"));
				writer.WriteEndElement();
				writer.WriteStartElement("family", _nsMain);
				var family = rtfFont.RtfFamily;
				// RtfFamily must not be null, since Equals is called on it; "nil" is written as
				// auto, and any other family text passes through unchanged.
				writer.WriteAttributeString("w", "val", _nsMain, family.Equals("nil") ? "auto" : family);
				writer.WriteEndElement();
				writer.WriteStartElement("pitch", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, rtfFont.IsFixedPitch ? "fixed" : "variable");
				writer.WriteEndElement();

				// GetFontSings must return at least six values. The first four fill usb0 to usb3
				// and the next two fill csb0 and csb1, each as eight uppercase hex digits, e.g. 1
				// becomes 00000001.
				var data = GetFontSings(font);
				writer.WriteStartElement("sig", _nsMain);
				writer.WriteAttributeString("w", "usb0", _nsMain, data[0].ToString("X8"));
				writer.WriteAttributeString("w", "usb1", _nsMain, data[1].ToString("X8"));
				writer.WriteAttributeString("w", "usb2", _nsMain, data[2].ToString("X8"));
				writer.WriteAttributeString("w", "usb3", _nsMain, data[3].ToString("X8"));
				writer.WriteAttributeString("w", "csb0", _nsMain, data[4].ToString("X8"));
				writer.WriteAttributeString("w", "csb1", _nsMain, data[5].ToString("X8"));
				writer.WriteEndElement();
				writer.WriteEndElement();	//font
			}

			writer.WriteEndElement();
			writer.WriteEndDocument();
		}
	}
}
