using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;
using System.Drawing;
using C1.ElbeLio.Objects;
using System.Web;
using System.Globalization;

#if WPF
using GdiDrawingContext = C1.FenleVel.GdiDrawingContext;
#if GRAPECITY
using System.Xml.Schema;
using GrapeCity.Documents.Word;
#else
using C1.FenleVel; 
#endif
#endif

namespace C1.ElbeLio
{
    partial class OpenXmlWriter
    {
        private void SaveStyles(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "styles", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            writer.WriteStartElement("docDefaults", _nsMain);

            writer.WriteStartElement("rPrDefault", _nsMain);
            writer.WriteStartElement("rPr", _nsMain);

            var font = _document.DefaultFont;
            writer.WriteStartElement("rFonts", _nsMain);
            writer.WriteAttributeString("w", "ascii", _nsMain, font.Name);
            writer.WriteAttributeString("w", "eastAsia", _nsMain, "SimSun");
            writer.WriteAttributeString("w", "hAnsi", _nsMain, font.Name);
            writer.WriteAttributeString("w", "cs", _nsMain, font.Name);
            writer.WriteEndElement();

            var ci = CultureInfo.CurrentUICulture;
            writer.WriteStartElement("lang", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "en-US");
            writer.WriteAttributeString("w", "eastAsia", _nsMain, ci.Name);
            writer.WriteAttributeString("w", "bidi", _nsMain, "ar-SA");
            writer.WriteEndElement();

            var fs = ((int)(font.Size * 2)).ToString();
            writer.WriteStartElement("sz", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, fs);
            writer.WriteEndElement();

            writer.WriteStartElement("szCs", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, fs);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("pPrDefault", _nsMain);

            writer.WriteStartElement("pPr", _nsMain);

            writer.WriteStartElement("spacing", _nsMain);
            writer.WriteAttributeString("w", "lineRule", _nsMain, "auto");
            writer.WriteAttributeString("w", "line", _nsMain, "240");
            writer.WriteAttributeString("w", "after", _nsMain, "0");
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("versionOfBuiltInStylenames", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "7");
            writer.WriteEndElement();

            var styles = new object[,]
            {
                {"Normal", false, 0, false, true},
                {"heading 1", false, 9, false, true},
                {"heading 2", false, 9, false, true},
                {"heading 3", false, 9, false, true},
                {"heading 4", true, 9, true, true},
                {"heading 5", true, 9, true, true},
                {"heading 6", true, 9, true, true},
                {"heading 7", true, 9, true, true},
                {"heading 8", true, 9, true, true},
                {"heading 9", true, 9, true, true},
                {"toc 1", true, 39, true, true},
                {"toc 2", true, 39, true, true},
                {"toc 3", true, 39, true, true},
                {"toc 4", true, 39, true, true},
                {"toc 5", true, 39, true, true},
                {"toc 6", true, 39, true, true},
                {"toc 7", true, 39, true, true},
                {"toc 8", true, 39, true, true},
                {"toc 9", true, 39, true, true},
                {"caption", false, 35, false, true},
                {"Title", false, 10, false, true},
                {"Default Paragraph Font", true, -1, false, false},
                {"Subtitle", false, 11, false, true},
                {"Strong", false, 22, false, true},
                {"Emphasis", false, 20, false, true},
                {"Table Grid", false, 40, false, false},
                {"Placeholder Text", true, -1, false, false},
                {"No Spacing", false, 1, false, true},
                {"B2 Light Shading", false, 40, false, false},
                {"B2 Light List", false, 40, false, false},
                {"B2 Light Grid", false, 40, false, false},
                {"B2 Medium Shading 1", false, 40, false, false},
                {"B2 Medium Shading 2", false, 40, false, false},
                {"B2 Medium List 1", false, 40, false, false},
                {"B2 Medium List 2", false, 40, false, false},
                {"B2 Medium Grid 1", false, 40, false, false},
                {"B2 Medium Grid 2", false, 40, false, false},
                {"B2 Medium Grid 3", false, 40, false, false},
                {"B2 Dark List", false, 40, false, false},
                {"B2 Colorful Shading", false, 40, false, false},
                {"B2 Colorful List", false, 40, false, false},
                {"B2 Colorful Grid", false, 40, false, false},
                {"B2 Light Shading Accent 1", false, 41, false, false},
                {"B2 Light List Accent 1", false, 41, false, false},
                {"B2 Light Grid Accent 1", false, 41, false, false},
                {"B2 Medium Shading 1 Accent 1", false, 41, false, false},
                {"B2 Medium Shading 2 Accent 1", false, 41, false, false},
                {"B2 Medium List 1 Accent 1", false, 41, false, false},
                {"Revision", true, -1, false, false},
                {"List Paragraph", false, 34, false, true},
                {"Quote", false, 29, false, true},
                {"Intense Quote", false, 30, false, true},
                {"B2 Medium List 2 Accent 1", false, 41, false, false},
                {"B2 Medium Grid 1 Accent 1", false, 41, false, false},
                {"B2 Medium Grid 2 Accent 1", false, 41, false, false},
                {"B2 Medium Grid 3 Accent 1", false, 41, false, false},
                {"B2 Dark List Accent 1", false, 41, false, false},
                {"B2 Colorful Shading Accent 1", false, 41, false, false},
                {"B2 Colorful List Accent 1", false, 41, false, false},
                {"B2 Colorful Grid Accent 1", false, 41, false, false},
                {"B2 Light Shading Accent 2", false, 42, false, false},
                {"B2 Light List Accent 2", false, 42, false, false},
                {"B2 Light Grid Accent 2", false, 42, false, false},
                {"B2 Medium Shading 1 Accent 2", false, 42, false, false},
                {"B2 Medium Shading 2 Accent 2", false, 42, false, false},
                {"B2 Medium List 1 Accent 2", false, 42, false, false},
                {"B2 Medium List 2 Accent 2", false, 42, false, false},
                {"B2 Medium Grid 1 Accent 2", false, 42, false, false},
                {"B2 Medium Grid 2 Accent 2", false, 42, false, false},
                {"B2 Medium Grid 3 Accent 2", false, 42, false, false},
                {"B2 Dark List Accent 2", false, 42, false, false},
                {"B2 Colorful Shading Accent 2", false, 42, false, false},
                {"B2 Colorful List Accent 2", false, 42, false, false},
                {"B2 Colorful Grid Accent 2", false, 42, false, false},
                {"B2 Light Shading Accent 3", false, 43, false, false},
                {"B2 Light List Accent 3", false, 43, false, false},
                {"B2 Light Grid Accent 3", false, 43, false, false},
                {"B2 Medium Shading 1 Accent 3", false, 43, false, false},
                {"B2 Medium Shading 2 Accent 3", false, 43, false, false},
                {"B2 Medium List 1 Accent 3", false, 43, false, false},
                {"B2 Medium List 2 Accent 3", false, 43, false, false},
                {"B2 Medium Grid 1 Accent 3", false, 43, false, false},
                {"B2 Medium Grid 2 Accent 3", false, 43, false, false},
                {"B2 Medium Grid 3 Accent 3", false, 43, false, false},
                {"B2 Dark List Accent 3", false, 43, false, false},
                {"B2 Colorful Shading Accent 3", false, 43, false, false},
                {"B2 Colorful List Accent 3", false, 43, false, false},
                {"B2 Colorful Grid Accent 3", false, 43, false, false},
                {"B2 Light Shading Accent 4", false, 44, false, false},
                {"B2 Light List Accent 4", false, 44, false, false},
                {"B2 Light Grid Accent 4", false, 44, false, false},
                {"B2 Medium Shading 1 Accent 4", false, 44, false, false},
                {"B2 Medium Shading 2 Accent 4", false, 44, false, false},
                {"B2 Medium List 1 Accent 4", false, 44, false, false},
                {"B2 Medium List 2 Accent 4", false, 44, false, false},
                {"B2 Medium Grid 1 Accent 4", false, 44, false, false},
                {"B2 Medium Grid 2 Accent 4", false, 44, false, false},
                {"B2 Medium Grid 3 Accent 4", false, 44, false, false},
                {"B2 Dark List Accent 4", false, 44, false, false},
                {"B2 Colorful Shading Accent 4", false, 44, false, false},
                {"B2 Colorful List Accent 4", false, 44, false, false},
                {"B2 Colorful Grid Accent 4", false, 44, false, false},
                {"B2 Light Shading Accent 5", false, 45, false, false},
                {"B2 Light List Accent 5", false, 45, false, false},
                {"B2 Light Grid Accent 5", false, 45, false, false},
                {"B2 Medium Shading 1 Accent 5", false, 45, false, false},
                {"B2 Medium Shading 2 Accent 5", false, 45, false, false},
                {"B2 Medium List 1 Accent 5", false, 45, false, false},
                {"B2 Medium List 2 Accent 5", false, 45, false, false},
                {"B2 Medium Grid 1 Accent 5", false, 45, false, false},
                {"B2 Medium Grid 2 Accent 5", false, 45, false, false},
                {"B2 Dark List Accent 5", false, 45, false, false},
                {"B2 Colorful Shading Accent 5", false, 45, false, false},
                {"B2 Colorful List Accent 5", false, 45, false, false},
                {"B2 Colorful Grid Accent 5", false, 45, false, false},
                {"B2 Light Shading Accent 6", false, 46, false, false},
                {"B2 Light List Accent 6", false, 46, false, false},
                {"B2 Light Grid Accent 6", false, 46, false, false},
                {"B2 Medium Shading 1 Accent 6", false, 46, false, false},
                {"B2 Medium Shading 2 Accent 6", false, 46, false, false},
                {"B2 Medium List 1 Accent 6", false, 46, false, false},
                {"B2 Medium List 2 Accent 6", false, 46, false, false},
                {"B2 Medium Grid 1 Accent 6", false, 46, false, false},
                {"B2 Medium Grid 2 Accent 6", false, 46, false, false},
                {"B2 Medium Grid 3 Accent 6", false, 46, false, false},
                {"B2 Dark List Accent 6", false, 46, false, false},
                {"B2 Colorful Shading Accent 6", false, 46, false, false},
                {"B2 Colorful List Accent 6", false, 46, false, false},
                {"B2 Colorful Grid Accent 6", false, 46, false, false},
                {"Subtle Emphasis", false, 19, false, true},
                {"Intense Emphasis", false, 21, false, true},
                {"Subtle Reference", false, 31, false, true},
                {"Intense Reference", false, 32, false, true},
                {"Book Title", false, 33, false, true},
            };

            writer.WriteStartElement("latentStyles", _nsMain);
            writer.WriteAttributeString("w", "defLockedState", _nsMain, "off");
            writer.WriteAttributeString("w", "defUIPriority", _nsMain, "99");
            writer.WriteAttributeString("w", "defSemiHidden", _nsMain, "on");
            writer.WriteAttributeString("w", "defUnhideWhenUsed", _nsMain, "on");
            writer.WriteAttributeString("w", "defQFormat", _nsMain, "off");
            writer.WriteAttributeString("w", "count", _nsMain, "256");

            for (int i = 0; i < styles.GetLength(0); i++)
            {
                writer.WriteStartElement("lsdException", _nsMain);
                writer.WriteAttributeString("w", "name", _nsMain, (string)styles[i, 0]);

                if (!(bool)styles[i, 1])
                    writer.WriteAttributeString("w", "semiHidden", _nsMain, "off");

                if ((int)styles[i, 2] >= 0)
                    writer.WriteAttributeString("w", "uiPriority", _nsMain, ((int)styles[i, 2]).ToString());

                if (!(bool)styles[i, 3])
                    writer.WriteAttributeString("w", "unhideWhenUsed", _nsMain, "off");

                if ((bool)styles[i, 4])
                    writer.WriteAttributeString("w", "qFormat", _nsMain, "on");

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            int suffix = -1;
            foreach (RtfStyle style in _document.Inner.Styles)
            {
                var type = string.Empty;

                if (style is RtfListStyle)
                {
                    type = "numbering";
                    if (string.IsNullOrEmpty(style.Title))
                        style.Title = "No List";
                }
                else if (style is RtfTableStyle)
                {
                    type = "table";
                    if (string.IsNullOrEmpty(style.Title))
                        style.Title = "Normal Table";
                }
                else if (style is RtfParagraphStyle)
                {
                    type = "paragraph";
                    if (string.IsNullOrEmpty(style.Title))
                        style.Title = "Normal";
                }
                else if (style is RtfCharacterStyle)
                {
                    type = "character";
                    if (string.IsNullOrEmpty(style.Title))
                        style.Title = "Default Paragraph Font";
                }

                if (string.IsNullOrEmpty(style.Name))
                {
                    style.Name = suffix < 0 ? "a" : "a" + suffix;
                    suffix++;
                }

                writer.WriteStartElement("style", _nsMain);
                writer.WriteAttributeString("w", "type", _nsMain, type);
                if (style.BaseStyle == null)
                    writer.WriteAttributeString("w", "default", _nsMain, "1");
                writer.WriteAttributeString("w", "styleId", _nsMain, style.Name);

                writer.WriteStartElement("name", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, style.Title);
                writer.WriteEndElement();

                if (style.BaseStyle != null)
                {
                    writer.WriteStartElement("basedOn", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, style.BaseStyle.Name);
                    writer.WriteEndElement();
                }

                if (style.Priority > 0)
                {
                    writer.WriteStartElement("uiPriority", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, style.Priority.ToString());
                    writer.WriteEndElement();
                }

                switch (type)
                {
                    case "paragraph":
                        var basePStyle = style.BaseStyle as RtfParagraphStyle;
                        writer.WriteStartElement("qFormat", _nsMain);
                        writer.WriteEndElement();
                        WriteParagraphProperties(writer, ((RtfParagraphStyle)style).Paragraph, basePStyle == null ? null : basePStyle.Paragraph, true, false);
                        WriteTextProperties(writer, ((RtfParagraphStyle)style).String, basePStyle == null ? null : basePStyle.String, false, false, false);
                        break;
                    case "character":
                        writer.WriteStartElement("semiHidden", _nsMain);
                        writer.WriteEndElement();

                        writer.WriteStartElement("unhideWhenUsed", _nsMain);
                        writer.WriteEndElement();
                        break;
                    case "table":
                        var tableStyle = (RtfTableStyle)style;
                        var tableBaseStyle = (RtfTableStyle)style.BaseStyle;
                        writer.WriteStartElement("semiHidden", _nsMain);
                        writer.WriteEndElement();

                        writer.WriteStartElement("unhideWhenUsed", _nsMain);
                        writer.WriteEndElement();

                        writer.WriteStartElement("tblPr", _nsMain);

                        writer.WriteStartElement("tblInd", _nsMain);
                        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(tableStyle.Table.Indent));
                        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
                        writer.WriteEndElement();

                        if (tableStyle.Table.TopBorderWidth > 0 || tableStyle.Table.LeftBorderWidth > 0 || tableStyle.Table.BottomBorderWidth > 0 || tableStyle.Table.RightBorderWidth > 0 ||
                            tableStyle.Table.HorizontalGridWidth > 0 || tableStyle.Table.VerticalGridWidth > 0 || tableStyle.Table.ForwardDiagonalWidth > 0 || tableStyle.Table.BackwardDiagonalWidth > 0)
                        {
                            WriteBorders(writer, "tblBorders", tableStyle.Table);
                        }

                        if (tableStyle.Cell.LeftPadding > 0 || tableStyle.Cell.TopPadding > 0 || tableStyle.Cell.RightPadding > 0 || tableStyle.Cell.BottomPadding > 0)
                        {
                            WriteCellMargings(writer, "tblCellMar", tableStyle.Cell);
                        }

                        writer.WriteEndElement();

                        break;
                    case "numbering":
                        break;
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }


      

        private void SaveSettings(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "settings", _nsMain);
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

            writer.WriteEndElement();

            var rands = new List<string>();
            rands.Add("00000000");
            rands.Add("0001323F");
            rands.Add("00C96063");

            writer.WriteStartElement("rsids", _nsMain);

            writer.WriteStartElement("rsidRoot", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0001323F");
            writer.WriteEndElement();

            for (int i = 0; i < rands.Count; i++)
            {
                writer.WriteStartElement("rsid", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, rands[i].ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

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
            writer.WriteAttributeString("w", "val", _nsMain, CultureInfo.CurrentUICulture.Name);
            writer.WriteEndElement();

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

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveWebSettings(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "webSettings", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            writer.WriteStartElement("optimizeForBrowser", _nsMain);
            writer.WriteEndElement();

            writer.WriteStartElement("allowPNG", _nsMain);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveFontTable(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "fonts", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            foreach (RtfFont item in _document.Inner.Fonts)
            {
                var font = item.Font;
                var name = item.OriginalName;

                writer.WriteStartElement("font", _nsMain);
                writer.WriteAttributeString("w", "name", _nsMain, name);

                writer.WriteStartElement("panose1", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, item.RtfPanose);
                writer.WriteEndElement();

                writer.WriteStartElement("charset", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, item.CharSet.ToString("X2"));
                writer.WriteEndElement();

                writer.WriteStartElement("family", _nsMain);
                var value = item.RtfFamily;
                writer.WriteAttributeString("w", "val", _nsMain, value.Equals("nil") ? "auto" : value);
                writer.WriteEndElement();

                writer.WriteStartElement("pitch", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, item.IsFixedPitch ? "fixed" : "variable");
                writer.WriteEndElement();

                uint[] fontSings = GetFontSings(font);
                writer.WriteStartElement("sig", _nsMain);
                writer.WriteAttributeString("w", "usb0", _nsMain, fontSings[0].ToString("X8"));
                writer.WriteAttributeString("w", "usb1", _nsMain, fontSings[1].ToString("X8"));
                writer.WriteAttributeString("w", "usb2", _nsMain, fontSings[2].ToString("X8"));
                writer.WriteAttributeString("w", "usb3", _nsMain, fontSings[3].ToString("X8"));
                writer.WriteAttributeString("w", "csb0", _nsMain, fontSings[4].ToString("X8"));
                writer.WriteAttributeString("w", "csb1", _nsMain, fontSings[5].ToString("X8"));
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }


    }
}
