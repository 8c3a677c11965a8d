/*
 * Writes the WordprocessingML parts of a package from the RTF object model: the numbering part,
 * header and footer parts, the main document body, namespace declarations on root elements, and
 * paragraph properties. SaveDocument and WriteHeaderFooter open a root element, declare namespaces
 * through WriteAttributes, and pass content to WriteObject, which routes each RTF object by type
 * to writers in other parts of this partial class. SaveHeaderFooter temporarily changes the shared
 * _domain field so that relationships recorded while writing a header or footer go into that
 * part's own list, then adds the finished XML to the zip archive. SaveNumbering and ordinary
 * paragraphs both use WriteParagraphProperties. GetFontSings maps a font name to a fixed table of
 * six unsigned values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.IO;
using System.Xml;
using BELVIVAN.Word.Objects;
using System.Linq;
using C1.Zip;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Returns a new six-element array chosen by an exact, case-sensitive match on font.Name.
        /// Names grouped in one case get identical values. Slot 3 is never assigned, so it stays
        /// zero, and slot 5 is set only in the default branch. Any unlisted name, including a null
        /// Name (a string switch sends null to default), yields {3, 0, 0, 0, 0, 1}.
        /// </summary>
        private static uint[] GetFontSings(Font font)
        {
            // Every slot that a case leaves untouched keeps the array default of zero.
            uint[] csb = new uint[6];
            switch (font.Name)
            {
                case "Arial":
                    csb[0] = 536881799u;
                    csb[1] = 0x80000000;
                    csb[2] = 8;

                    csb[4] = 511;
                    break;
                case "Arial Black":
                case "Arial Narrow":
                case "Book Antiqua":
                case "Bookman Old Style":
                case "Century":
                case "Century Gothic":
                case "Century Schoolbook":
                case "Comic Sans MS":
                case "Franklin Gothic Book":
                case "Franklin Gothic Demi":
                case "Franklin Gothic Demi Cond":
                case "Franklin Gothic Heavy":
                case "Franklin Gothic Medium":
                case "Franklin Gothic Medium Cond":
                case "Garamond":
                case "Georgia":
                case "Haettenschweiler":
                case "Impact":
                case "Mistral":
                case "Monotype Corsiva":
                case "Nina":
                case "Trebuchet MS":
                    csb[0] = 647;

                    csb[4] = 159;
                    break;
                case "Arial Unicode MS":
                    csb[0] = 4160729087u;
                    csb[1] = 3923771391u;
                    csb[2] = 8;

                    csb[4] = 4129279;
                    break;
                case "Batang":
                    csb[0] = 2952790703u;
                    csb[1] = 1775729915u;
                    csb[2] = 48;

                    csb[4] = 524447;
                    break;
                case "Bodoni MT Poster Compressed":
                    csb[0] = 7;

                    csb[4] = 17;
                    break;
                case "Bookshelf Symbol 7":
                    csb[0] = 268435456u;

                    csb[4] = 0x80000000;
                    break;
                case "Calibri":
                case "Candara":
                case "Consolas":
                case "Constantia":
                case "Corbel":
                    csb[0] = 2684355311u;
                    csb[1] = 1073750091u;

                    csb[4] = 524447;
                    break;
                case "Cambria":
                    csb[0] = 2684355311u;
                    csb[1] = 1073741899u;

                    csb[4] = 524447;
                    break;
                case "Cambria Math":
                    csb[0] = 2684355311u;
                    csb[1] = 1107304683u;

                    csb[4] = 524447;
                    break;
                case "Courier New":
                    csb[0] = 536881799u;
                    csb[1] = 0x80000000;
                    csb[2] = 8;

                    csb[4] = 511;
                    break;
                case "Estrangelo Edessa":
                    csb[0] = 2147491907u;
                    csb[2] = 128;

                    csb[4] = 1;
                    break;
                case "Gautami":
                    csb[0] = 0x00200003;

                    csb[4] = 1;
                    break;
                case "Gill Sans MT":
                case "Gill Sans MT Condensed":
                case "Gill Sans MT Ext Condensed Bold":
                case "Gill Sans Ultra Bold":
                case "Gill Sans Ultra Bold Condensed":
                case "Rockwell":
                case "Tw Cen MT":
                case "Tw Cen MT Condensed":
                case "Tw Cen MT Condensed Extra Bold":
                    csb[0] = 7;

                    csb[4] = 3;
                    break;
                case "Kartika":
                    csb[0] = 0x00800003;

                    csb[4] = 1;
                    break;
                case "Latha":
                    csb[0] = 0x00100003;

                    csb[4] = 1;
                    break;
                case "Lucida Console":
                    csb[0] = 2147484303u;
                    csb[1] = 0x00001800;

                    csb[4] = 31;
                    break;
                case "Lucida Sans Unicode":
                    csb[0] = 2147486463u;
                    csb[1] = 14699u;

                    csb[4] = 63;
                    break;
                case "Marlett":
                    csb[1] = 0x10000000;

                    csb[4] = 0x80000000;
                    break;
                case "Microsoft Sans Serif":
                    csb[0] = 1627401183u;
                    csb[1] = 0x00000008;

                    csb[4] = 1;
                    break;
                case "MS Mincho":
                    csb[0] = unchecked((uint)0xA00002BF);
                    csb[1] = 1757936891u;
                    csb[2] = 0x00000010;

                    csb[4] = 131231;
                    break;
                case "MS Outlook":
                case "MS Reference Specialty":
                case "MT Extra":
                case "Symbol":
                    csb[1] = 0x10000000;

                    csb[4] = 0x80000000;
                    break;
                case "MS Reference Sans Serif":
                    csb[0] = 647;

                    csb[4] = 415;
                    break;
                case "MV Boli":
                    csb[0] = 3;
                    csb[2] = 0x100;

                    csb[4] = 1;
                    break;
                case "Palatino Linotype":
                    csb[0] = 3758097287u;
                    csb[1] = 1073741843u;

                    csb[4] = 415;
                    break;
                case "Segoe UI":
                    csb[0] = unchecked((uint)0xE00002FF);
                    csb[1] = 1073750107u;
                    csb[2] = 1;

                    csb[4] = 415;
                    break;
                case "Shruti":
                    csb[0] = 0x00040003;

                    csb[4] = 1;
                    break;
                case "SimSun":
                    csb[0] = 3;
                    csb[1] = 0x080E0000;
                    csb[2] = 0x010;

                    csb[4] = 0x00040001;
                    break;
                case "Sylfaen":
                    csb[0] = 67110535u;

                    csb[4] = 159;
                    break;
                case "Tahoma":
                    csb[0] = 1627400839u;
                    csb[1] = 0x80000000;
                    csb[2] = 0x8;

                    csb[4] = 66047;
                    break;
                case "Times New Roman":
                    csb[0] = 536881799u;
                    csb[1] = 0x80000000;
                    csb[2] = 8;

                    csb[4] = 511;
                    break;
                case "Tunga":
                    csb[0] = 0x00400003;

                    csb[4] = 1;
                    break;
                case "Verdana":
                    csb[0] = 536871559u;

                    csb[4] = 1;
                    break;
                case "Vrinda":
                    csb[0] = 0x00010003;

                    csb[4] = 415;
                    break;
                case "Webdings":
                case "Webdings 2":
                case "Webdings 3":
                    csb[1] = 0x10000000;

                    csb[4] = 0x80000000;
                    break;
                // Fallback for names not listed above; it is the only branch that writes slot 5.
                default:
                    csb[0] = 3;
                    csb[5] = 1;
                    break;
            }
            return csb;
        }

        #region SaveNumbering
        /// <summary>
        /// Builds the numbering part in two passes. It first writes one abstractNum per template
        /// returned by GetActual, then one num per entry that GetActual placed in instances. Each
        /// num refers back to a template through the NumId value that was written as abstractNumId
        /// in the first pass.
        /// </summary>
        private void SaveNumbering(XmlWriter writer, RtfListTable listTable)
        {
            // GetActual returns the templates to write and fills instances through the out
            // parameter; instances is read as key/value pairs, and only the values are used.
            var templates = listTable.GetActual(out var instances);

            // Passing true writes an XML declaration with standalone="yes"; the raw newline puts
            // the root element on its own line.
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("w", "numbering", _nsMain);
            WriteAttributes(writer, AtributePart.Document);
            #region Templates
            // Counts templates from 1 and formats the count with eight digits for tmpl, so the
            // third template gets "00000003". This counter is independent of the template's NumId.
            int number = 0;
            foreach (var template in templates)
            {
                number++;
                writer.WriteStartElement("abstractNum", _nsMain);
                writer.WriteAttributeString("w", "abstractNumId", _nsMain, template.NumId.ToString());

                writer.WriteStartElement("multiLevelType", _nsMain);
                // Every level count is written as the table's hybrid or multilevel type.
                writer.WriteAttributeString("w", "val", _nsMain, listTable.IsHybrid ? "hybridMultilevel" : "multilevel");
                writer.WriteEndElement();

                writer.WriteStartElement("tmpl", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, number.ToString("D8"));
                writer.WriteEndElement();

                // Copies the template's levels and pads the copy to nine with default levels built
                // from the template. A template with 3 levels gets 6 blank levels appended, so
                // ilvl runs from 0 to 8. A template with more than nine levels has all of them
                // written.
                List<RtfListLevel> levels = new List<RtfListLevel>();

                foreach (RtfListLevel lr in template)
                {
                    levels.Add(lr);
                }

                while (levels.Count < 9)
                {
                    levels.Add(new RtfListLevel(template));
                }

                int i = 0;
                foreach (RtfListLevel level in levels)
                {
                    // ilvl is the position in the padded list, not a value stored on the level.
                    writer.WriteStartElement("lvl", _nsMain);
                    writer.WriteAttributeString("w", "ilvl", _nsMain, i.ToString());

                    // A StartAt of zero or less writes no start element.
                    if (level.StartAt > 0)
                    {
                        writer.WriteStartElement("start", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, level.StartAt.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("numFmt", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetListTypeText(level.ListType));
                    writer.WriteEndElement();

                    writer.WriteStartElement("lvlText", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, level.LevelText);
                    writer.WriteEndElement();

                    writer.WriteStartElement("lvlJc", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetAlignmentText(level.Alignment));
                    writer.WriteEndElement();

                    // No style baseline is passed, so every nonzero spacing and indent of the
                    // level's paragraph is written. withText is false, so run properties stay out
                    // of pPr unless the paragraph reports list text; the following call writes the
                    // level's run properties.
                    WriteParagraphProperties(writer, level.Paragraph, null, false, true);

                    WriteTextProperties(writer, level.Text, null, false, false, true);

                    writer.WriteEndElement();
                    i++;
                }

                writer.WriteEndElement();
            }
            #endregion

            #region Numbering
            // Each instance becomes a num: its ListId becomes the numId that paragraphs reference,
            // and its NumId selects the abstractNum written above.
            foreach (var instance in instances)
            {
                writer.WriteStartElement("num", _nsMain);
                writer.WriteAttributeString("w", "numId", _nsMain, instance.Value.ListId.ToString());

                writer.WriteStartElement("abstractNumId", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, instance.Value.NumId.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            #endregion

            // WriteEndDocument closes any elements that are still open, including the root.
            writer.WriteEndDocument();
        }
        #endregion

        #region SaveHeaderFooter
        /// <summary>
        /// Picks the next free part name by counting the names in the current domain's relationship
        /// list that start with "header" or "footer", matching the kind of hf. For example, if the
        /// list holds "header1.xml", "footer1.xml" and "header2.xml" and hf is a header, the count
        /// is 2 and the part becomes "header3.xml". Returns that target name to the caller.
        /// </summary>
        private string SaveHeaderFooter(RtfHeaderFooter hf)
        {
            int count = 0;
            foreach (var name in _relations[_domain])
            {
                if (hf is RtfHeader && name.StartsWith("header"))
                {
                    count++;
                }

                if (hf is RtfFooter && name.StartsWith("footer"))
                {
                    count++;
                }
            }

            string filename = (hf is RtfHeader ? "header" : "footer") + (1 + count);
            string target = filename + ".xml";
            // Records the new part in the current domain's list before writing it, and starts an
            // empty relationship list keyed by the part name without extension.
            _relations[_domain].Add(target);
            _relations.Add(filename, new List<string>());

            // Switches the shared domain so that any relationship added while the header or footer
            // is written goes into the new part's list. The finally block restores the previous
            // domain even if writing throws.
            string current = _domain;
            _domain = filename;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    WriteHeaderFooter(writer, hf);
                    // Flushes so the buffered XML reaches the memory stream before AddEntry reads
                    // it; the entry is stored under the "word\" folder.
                    writer.Flush();
                    AddEntry(_zip, ms, @"word\" + target, 3);
                }
            }
            finally
            {
                _domain = current;
            }
            return target;
        }
        #endregion

        #region WriteHeaderFooter
        /// <summary>
        /// Writes a hdr or ftr root and groups consecutive inline objects (those reporting
        /// IsParContent) into a temporary paragraph, so that inline content is written inside a
        /// paragraph rather than directly under the root. A non-inline object first flushes the
        /// pending paragraph. For example, content [string, picture, table] is written as one
        /// paragraph holding the string and the picture, followed by the table.
        /// </summary>
        private void WriteHeaderFooter(XmlWriter writer, RtfHeaderFooter hf)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("w", hf is RtfHeader ? "hdr" : "ftr", _nsMain);
            WriteAttributes(writer, AtributePart.Document);

            RtfParagraph temp = null;
            foreach (RtfObject obj in hf.Content)
            {
                // Empty objects are skipped without ending the current group.
                if (obj.IsEmpty)
                {
                    continue;
                }

                if (obj.IsParContent)
                {
                    if (temp == null)
                    {
                        temp = new RtfParagraph(hf);
                    }

                    // A picture's alignment is copied to the temporary paragraph, so when several
                    // pictures share a group, the last one's alignment wins.
                    if (obj is RtfPicture)
                    {
                        temp.Alignment = ((RtfPicture)obj).Alignment;
                    }

                    temp.Add(obj);
                    continue;
                }

                if (temp != null)
                {
                    WriteObject(writer, temp);
                    temp = null;

                    // A line break that directly follows grouped inline content only ends that
                    // paragraph and is not written itself. A line break with no pending group
                    // falls through and is written.
                    if (obj is RtfLineBreak)
                        continue;
                }

                // Passing true makes WriteObject drop bookmarks, breaks and nested sections in
                // header and footer content.
                WriteObject(writer, obj, true);
            }

            // Flushes inline content left at the end, which would otherwise be lost.
            if (temp != null)
            {
                WriteObject(writer, temp);
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        /// <summary>
        /// The whole body comes from the document's main section; the root element and body are
        /// closed after WriteSection returns.
        /// </summary>
        private void SaveDocument(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("w", "document", _nsMain);
            WriteAttributes(writer, AtributePart.Document);

            writer.WriteStartElement("body", _nsMain);

            WriteSection(writer, _document.MainSection, true);

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        #region AtributePart

        /// <summary>
        /// Adds xmlns declarations to the current element. Each bit set in part adds its own group
        /// of prefixes. ShapesWord2007Compatible selects between two sets: the default set declares
        /// many more prefixes and writes mc:Ignorable, while the compatible set declares only the
        /// core namespaces. In the default set, the Drawing bit contributes in two places. In both
        /// sets, w10 is declared only when the Word and Office bits are both set.
        /// </summary>
        private void WriteAttributes(XmlWriter writer, AtributePart part)
        {
            if (!_document.ShapesWord2007Compatible)
            {
                if ((part & AtributePart.Canvas) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wpc", null, _nsCanvas);
                }

                if ((part & AtributePart.Markup) != 0)
                {
                    writer.WriteAttributeString("xmlns", "mc", null, _nsMarkup);
                }

                if ((part & AtributePart.Drawing) != 0)
                {
                    // These namespaces are given as literal URIs instead of fields and are
                    // declared only for parts that request Drawing.
                    writer.WriteAttributeString("xmlns", "cx", null, "http://schemas.microsoft.com/office/drawing/2014/chartex");
                    writer.WriteAttributeString("xmlns", "cx1", null, "http://schemas.microsoft.com/office/drawing/2015/9/8/chartex");
                    writer.WriteAttributeString("xmlns", "cx2", null, "http://schemas.microsoft.com/office/drawing/2015/10/21/chartex");
                    writer.WriteAttributeString("xmlns", "cx3", null, "http://schemas.microsoft.com/office/drawing/2016/5/9/chartex");
                    writer.WriteAttributeString("xmlns", "cx4", null, "http://schemas.microsoft.com/office/drawing/2016/5/10/chartex");
                    writer.WriteAttributeString("xmlns", "cx5", null, "http://schemas.microsoft.com/office/drawing/2016/5/11/chartex");
                    writer.WriteAttributeString("xmlns", "cx6", null, "http://schemas.microsoft.com/office/drawing/2016/5/12/chartex");
                    writer.WriteAttributeString("xmlns", "cx7", null, "http://schemas.microsoft.com/office/drawing/2016/5/13/chartex");
                    writer.WriteAttributeString("xmlns", "cx8", null, "http://schemas.microsoft.com/office/drawing/2016/5/14/chartex");
                    writer.WriteAttributeString("xmlns", "aink", null, "http://schemas.microsoft.com/office/drawing/2016/ink");
                    writer.WriteAttributeString("xmlns", "am3d", null, "http://schemas.microsoft.com/office/drawing/2017/model3d");
                }

                if ((part & AtributePart.Office) != 0)
                {
                    writer.WriteAttributeString("xmlns", "o", null, _nsOffice);
                }

                if ((part & AtributePart.Relationships) != 0)
                {
                    writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
                }

                if ((part & AtributePart.Math) != 0)
                {
                    writer.WriteAttributeString("xmlns", "m", null, _nsMath);
                }

                if ((part & AtributePart.Vml) != 0)
                {
                    writer.WriteAttributeString("xmlns", "v", null, _nsVml);
                }

                if ((part & AtributePart.Drawing) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wp14", null, _nsDrawing2010);
                    writer.WriteAttributeString("xmlns", "wp", null, _nsDrawing2006);
                }

                if ((part & AtributePart.Word) != 0)
                {
                    if ((part & AtributePart.Office) != 0)
                    {
                        writer.WriteAttributeString("xmlns", "w10", null, _nsWord);
                    }

                    writer.WriteAttributeString("xmlns", "w", null, _nsMain);
                    writer.WriteAttributeString("xmlns", "w14", null, _nsMl2010);
                    writer.WriteAttributeString("xmlns", "w15", null, _nsMl2012);
                    writer.WriteAttributeString("xmlns", "w16cex", null, "http://schemas.microsoft.com/office/word/2018/wordml/cex");
                    writer.WriteAttributeString("xmlns", "w16cid", null, "http://schemas.microsoft.com/office/word/2016/wordml/cid");
                    writer.WriteAttributeString("xmlns", "w16", null, _nsMl2018);
                    writer.WriteAttributeString("xmlns", "w16se", null, "http://schemas.microsoft.com/office/word/2015/wordml/symex");
                }

                if ((part & AtributePart.Group) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wpg", null, _nsGroup2010);
                }

                if ((part & AtributePart.Ink) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wpi", null, _nsInk2010);
                }

                if ((part & AtributePart.ML) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wne", null, _nsMl2006);
                }

                if ((part & AtributePart.Shape) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wps", null, _nsShape2010);
                }

                if ((part & AtributePart.SchemaLibrary) != 0)
                {
                    writer.WriteAttributeString("xmlns", "sl", null, _nsSchemaLibrary);
                }

                // Lists the prefixes declared by the Word bit that consumers may skip if they do
                // not understand them. wp14 is appended only when the Drawing bit has declared it;
                // for Word plus Drawing, the value is "w14 w15 w16se w16cid w16 w16cex wp14".
                if ((part & AtributePart.Word) != 0)
                {
                    string markup = "w14 w15 w16se w16cid w16 w16cex";

                    if ((part & AtributePart.Drawing) != 0)
                    {
                        markup += " wp14";
                    }

                    writer.WriteAttributeString("mc", "Ignorable", _nsMarkup, markup);
                }
            }
            else
            {
                // Word 2007 style
                if ((part & AtributePart.Markup) != 0)
                {
                    // In this branch, the same markup-compatibility namespace is bound to the
                    // prefix "ve" instead of "mc", and no Ignorable attribute is written.
                    writer.WriteAttributeString("xmlns", "ve", null, _nsMarkup);
                }

                if ((part & AtributePart.Office) != 0)
                {
                    writer.WriteAttributeString("xmlns", "o", null, _nsOffice);
                }

                if ((part & AtributePart.Relationships) != 0)
                {
                    writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
                }

                if ((part & AtributePart.Math) != 0)
                {
                    writer.WriteAttributeString("xmlns", "m", null, _nsMath);
                }

                if ((part & AtributePart.Vml) != 0)
                {
                    writer.WriteAttributeString("xmlns", "v", null, _nsVml);
                }

                if ((part & AtributePart.Drawing) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wp", null, _nsDrawing2006);
                }

                if ((part & AtributePart.Word) != 0)
                {
                    if ((part & AtributePart.Office) != 0)
                    {
                        writer.WriteAttributeString("xmlns", "w10", null, _nsWord);
                    }

                    writer.WriteAttributeString("xmlns", "w", null, _nsMain);
                }

                if ((part & AtributePart.ML) != 0)
                {
                    writer.WriteAttributeString("xmlns", "wne", null, _nsMl2006);
                }

                if ((part & AtributePart.SchemaLibrary) != 0)
                {
                    writer.WriteAttributeString("xmlns", "sl", null, _nsSchemaLibrary);
                }
            }
        }

        #endregion

        /// <summary>
        /// Body overload: headerFooter is false, so bookmarks, breaks and nested sections are
        /// written.
        /// </summary>
        private void WriteObject(XmlWriter writer, RtfObject obj)
        {
            WriteObject(writer, obj, false);
        }

        /// <summary>
        /// Routes an object to its writer through a chain of type tests. Earlier tests win, so an
        /// object of a specific type is handled by its own writer even if it also implements
        /// IRtfContent, which is only a fallback at the end. An object that matches no test
        /// produces no output. List text objects also produce nothing here; a paragraph's list
        /// membership is written as numPr by WriteParagraphProperties.
        /// </summary>
        private void WriteObject(XmlWriter writer, RtfObject obj, bool headerFooter)
        {
            if (obj is RtfListText)
            {
                return;
            }

            if (obj is RtfParagraph)
            {
                WriteParagraph(writer, (RtfParagraph)obj);
                return;
            }

            if (obj is RtfString)
            {
                WriteText(writer, (RtfString)obj);
                return;
            }

            if (obj is RtfPicture)
            {
                WritePicture(writer, (RtfPicture)obj, null);
                return;
            }

            if (obj is RtfPictureShape)
            {
                WritePicture(writer, ((RtfPictureShape)obj).Picture, ((RtfPictureShape)obj).DrawingShape);
                return;
            }

            if (obj is RtfTable)
            {
                WriteTable(writer, (RtfTable)obj);
                return;
            }

            if (obj is RtfSimpleField)
            {
                WriteSimpleField(writer, (RtfSimpleField)obj);
                return;
            }

            // Bookmarks, breaks and nested sections are skipped in header and footer content but
            // still return, so they never reach the container fallback.
            if (obj is RtfBookmark)
            {
                if (!headerFooter)
                {
                    WriteBookmark(writer, (RtfBookmark)obj);
                }

                return;
            }

            if (obj is RtfHyperlink)
            {
                WriteHyperlink(writer, (RtfHyperlink)obj);
                return;
            }

            if (obj is RtfBreak)
            {
                if (!headerFooter)
                {
                    WriteBreak(writer, (RtfBreak)obj);
                }

                return;
            }

            if (obj is RtfSection)
            {
                if (!headerFooter)
                {
                    WriteSection(writer, (RtfSection)obj, true);
                }

                return;
            }

            // When the _pageBreak flag is set and the canvas has no owning paragraph, the canvas
            // is wrapped in a temporary paragraph of the current section and the flag is cleared.
            // In every other case the canvas is written directly.
            if (obj is RtfDrawingCanvas)
            {
                if (_pageBreak && obj.ParagraphOwner == null)
                {
                    var temp = new RtfParagraph(_document.CurrentSection);
                    temp.Add(obj);

                    WriteParagraph(writer, temp);
                    _pageBreak = false;
                    return;
                }

                WriteCanvas(writer, (RtfDrawingCanvas)obj);
                return;
            }

            if (obj is RtfSdtContent)
            {
                WriteSdtContent(writer, (RtfSdtContent)obj);
                return;
            }

            // Generic containers are walked recursively with the same headerFooter value, so the
            // header and footer skipping also applies to nested children.
            if (obj is IRtfContent)
            {
                foreach (RtfObject ro in obj as IRtfContent)
                {
                    WriteObject(writer, ro, headerFooter);
                }

                return;
            }
        }

        /// <summary>
        /// Writes a paragraph's pPr. When stylePr is given, it acts as a baseline: the spacing and
        /// ind blocks are written only if at least one of their values differs from it, and within
        /// spacing only the differing values are written. Borders, style, numbering, shading, tabs,
        /// spacing, indents, run properties and justification are written in that order.
        /// </summary>
        private void WriteParagraphProperties(XmlWriter writer, RtfParagraph paragraph, RtfParagraph stylePr = null, bool withText = true, bool withNum = false)
        {
            writer.WriteStartElement("pPr", _nsMain);

            WriteBorders(writer, "bBdr", paragraph);

            // A named style turns withText off, so pPr gets no run properties unless the paragraph
            // is list text.
            RtfParagraphStyle localStyle = paragraph.Style;
            if (localStyle != null && !string.IsNullOrEmpty(localStyle.Name))
            {
                writer.WriteStartElement("pStyle", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, localStyle.Name);
                writer.WriteEndElement();

                withText = false; // a style owns its text properties
            }

            // IsListText reports whether the paragraph belongs to a list and, if so, its numId and
            // level.
            bool isListText = paragraph.IsListText(out int numId, out int ilvl);

            // Numbering and shading are written only for paragraphs in a table cell, paragraphs
            // with no owning paragraph, or list-text paragraphs. A paragraph nested in another
            // paragraph outside a cell gets neither.
            if (paragraph.CellOwner != null || paragraph.ParagraphOwner == null || isListText)
            {
                if (isListText)
                {
                    writer.WriteStartElement("numPr", _nsMain);

                    writer.WriteStartElement("ilvl", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, ilvl.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("numId", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, numId.ToString());
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                #region Shading
                // Shading is written only when the background is not transparent. The second
                // argument to each GetColorText call is the color passed for that attribute,
                // opaque black for color and transparent white for fill.
                if (!RtfColor.IsTransparent(paragraph.BackFilling))
                {
                    writer.WriteStartElement("shd", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetPatternText(paragraph.Pattern));
                    writer.WriteAttributeString("w", "color", _nsMain, GetColorText(paragraph.ForeFilling, Color.FromArgb(255, 0, 0, 0)));
                    writer.WriteAttributeString("w", "fill", _nsMain, GetColorText(paragraph.BackFilling, Color.FromArgb(0, 255, 255, 255)));
                    writer.WriteEndElement();
                }
                #endregion
            }

            // firstLineIndent stays 0 unless the paragraph has tab indents. In that case it is
            // Hanging if nonzero, otherwise the document's ListLevelIndent, and it offsets every
            // tab position and the left indent. With Hanging 18 and indents [36], the tab is
            // placed at PointToTwips(54); a LeftIndent of 10 then gives left = PointToTwips(28).
            float firstLineIndent = 0;
            var indents = paragraph.TabIndents;

            if (indents != null && indents.Length > 0)
            {
                firstLineIndent = paragraph.Hanging != 0 ? paragraph.Hanging : _document.ListLevelIndent;

                writer.WriteStartElement("tabs", _nsMain);
                for (int i = 0; i < indents.Length; i++)
                {
                    writer.WriteStartElement("tab", _nsMain);
                    // Tabs of list-level paragraphs use the "num" kind; all other tabs are left
                    // tabs.
                    writer.WriteAttributeString("w", "val", _nsMain, paragraph.Owner is RtfListLevel ? "num" : "left");
                    writer.WriteAttributeString("w", "pos", _nsMain, PointToTwips(firstLineIndent + indents[i]));
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            if (stylePr == null
                || stylePr.SpacesBefore != paragraph.SpacesBefore
                || stylePr.SpacesAfter != paragraph.SpacesAfter
                || stylePr.SpaceBetweenLines != paragraph.SpaceBetweenLines)
            {
                if (paragraph.SpacesAfter > 0 || paragraph.SpacesBefore > 0 || paragraph.SpaceBetweenLines != 12f)
                {
                    writer.WriteStartElement("spacing", _nsMain);

                    if (paragraph.SpacesBefore > 0)
                    {
                        if (stylePr == null || stylePr.SpacesBefore != paragraph.SpacesBefore)
                        {
                            writer.WriteAttributeString("w", "before", _nsMain, PointToTwips(paragraph.SpacesBefore));
                        }
                    }

                    if (paragraph.SpacesAfter > 0)
                    {
                        if (stylePr == null || stylePr.SpacesAfter != paragraph.SpacesAfter)
                        {
                            writer.WriteAttributeString("w", "after", _nsMain, PointToTwips(Math.Max(0, paragraph.SpacesAfter)));
                        }
                    }

                    if (paragraph.SpaceBetweenLines != 12f)
                    {
                        if (stylePr == null || stylePr.SpaceBetweenLines != paragraph.SpaceBetweenLines)
                        {
                            writer.WriteAttributeString("w", "line", _nsMain, PointToTwips(paragraph.SpaceBetweenLines));
                            // Line spacing is written as a minimum, so taller content can still
                            // enlarge the line.
                            writer.WriteAttributeString("w", "lineRule", _nsMain, "atLeast"); // atLeast
                        }
                    }

                    writer.WriteEndElement();
                }
            }

            // The ind element is written only if some indent is nonzero and, with a baseline, at
            // least one of first-line, left or right indent differs from it. Its attributes are
            // then written unconditionally, without being compared to the baseline again.
            if (stylePr == null
                || stylePr.FirstLineIndent != paragraph.FirstLineIndent
                || stylePr.LeftIndent != paragraph.LeftIndent
                || stylePr.RightIndent != paragraph.RightIndent)
            {
                if (paragraph.FirstLineIndent != 0 || paragraph.LeftIndent != 0 || paragraph.RightIndent != 0)
                {
                    writer.WriteStartElement("ind", _nsMain);

                    // leftChars is written whenever it is zero or more, independent of the other
                    // indent values.
                    if (paragraph.LeftChars >= 0)
                    {
                        writer.WriteAttributeString("w", "leftChars", _nsMain, ToText(paragraph.LeftChars));
                    }

                    if (paragraph.LeftIndent != 0)
                    {
                        writer.WriteAttributeString("w", "left", _nsMain, PointToTwips(firstLineIndent + paragraph.LeftIndent));
                    }

                    if (paragraph.RightIndent != 0)
                    {
                        writer.WriteAttributeString("w", "right", _nsMain, PointToTwips(paragraph.RightIndent));
                    }

                    if (paragraph.FirstLineIndent != 0)
                    {
                        writer.WriteAttributeString("w", "firstLine", _nsMain, PointToTwips(paragraph.FirstLineIndent));
                    }

                    // An explicit Hanging takes precedence. Otherwise a list-level paragraph takes
                    // the document's ListLevelIndent as its hanging indent, if that indent is
                    // nonzero.
                    if (paragraph.Hanging != 0)
                    {
                        writer.WriteAttributeString("w", "hanging", _nsMain, PointToTwips(paragraph.Hanging));
                    }
                    else if (_document.ListLevelIndent != 0 && paragraph.Owner is RtfListLevel)
                    {
                        writer.WriteAttributeString("w", "hanging", _nsMain, PointToTwips(_document.ListLevelIndent));
                    }

                    writer.WriteEndElement();
                }
            }

            // Run properties are built from a string that carries the paragraph's text, resolved
            // font, culture and colors, and are written inside pPr.
            if (withText || isListText)
            {
                var temp = new RtfString(paragraph);
                temp.Font = _document.DefaultFont;

                var str = new RtfString(paragraph);
                str.Text = paragraph.Text;
                str.Font = paragraph.GetFont();
                str.Culture = paragraph.Culture;
                str.ForeColor = paragraph.GetForeColor();
                str.BackColor = paragraph.GetBackColor();

                WriteTextProperties(writer, str, null, false, false, false);
            }

            // A paragraph with undefined alignment whose only content is a picture takes the
            // picture's alignment. If the alignment is still undefined, no jc element is written.
            RtfHorizontalAlignment horizontalAlignment = paragraph.Alignment;
            if (paragraph.Content.Count == 1 && horizontalAlignment == RtfHorizontalAlignment.Undefined)
            {
                RtfObject obj = paragraph.Content[0];
                if (obj is RtfPicture)
                {
                    horizontalAlignment = ((RtfPicture)obj).Alignment;
                }
            }

            if (horizontalAlignment != RtfHorizontalAlignment.Undefined)
            {
                writer.WriteStartElement("jc", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, GetAlignmentText(horizontalAlignment));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }
    }
}
