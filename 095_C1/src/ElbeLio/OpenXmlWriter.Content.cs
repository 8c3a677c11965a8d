/*
 * Writes the body of a Word-processing Open XML document: paragraphs, text runs and their run
 * properties, hyperlinks, bookmarks, breaks, content controls, fields, VML pictures and drawing
 * paths. WriteParagraph hands each object to WriteObject, which routes it to the matching writer
 * here, and WriteObjects flattens nested containers into that same path. Several members carry
 * state between calls: `_style` is set by WriteHyperlink and read by WriteTextProperties,
 * `_pageBreak` is raised by WriteBreak and cleared by WriteBookmark, `_bookmarks` maps names to
 * ids, and `_relations[_domain]` turns targets into `rId` numbers. Nesting depends on strict
 * pairing of every WriteStartElement with a WriteEndElement, including ones opened conditionally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Text;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;

namespace C1.ElbeLio
{
    internal partial class OpenXmlWriter
    {
        // paragraphs, objects

        private void WriteParagraph(XmlWriter writer, RtfParagraph paragraph)
        {
            // Writes one `p` element with properties from the paragraph and its style. An empty
            // RtfString inside a multi-object paragraph acts as a separator: objects after it are
            // moved into cloned paragraphs, which are written after this one closes. Example:
            // content [A, "", B, C] writes A in this paragraph, then adds B and C to one clone
            // that is written as the next paragraph.
            writer.WriteStartElement("p", _nsMain);
            WriteParagraphProperties(writer, paragraph, paragraph.Style != null ? paragraph.Style.Paragraph : null, true, false);
            int count = paragraph.Content.Count;
            // With no content, a run built from an empty string is still written, carrying the
            // paragraph's fore color into the run properties; the loop below then does nothing.
            if (count == 0)
            {
                RtfString str = new RtfString(paragraph);
                str.ForeColor = paragraph.ForeColor;
                WriteObject(writer, str);
            }
            // `curr` is the paragraph receiving objects: the original, a clone, or null right
            // after a separator. `next` keeps the clones in order.
            RtfParagraph curr = paragraph;
            List<RtfParagraph> next = new List<RtfParagraph>();
            for (int i = 0; i < count; i++)
            {
                RtfObject obj = paragraph.Content[i];
                // Objects reporting IsEmpty are dropped and do not end the current paragraph.
                if (obj.IsEmpty)
                {
                    continue;
                }
                // The `count > 1` test keeps a lone empty string as the paragraph's only run.
                // Several separators in a row still lead to only one new clone, because `curr` is
                // already null.
                if (count > 1 && obj is RtfString && ((RtfString)obj).Text.Equals(string.Empty))
                {
                    curr = null;
                    continue;
                }
                if (curr == null)
                {
                    // The clone gets the same Owner, so it stays in the same container as the
                    // source paragraph.
                    curr = (RtfParagraph)paragraph.Clone();
                    curr.Owner = paragraph.Owner;
                    next.Add(curr);
                }
                // Only objects before the first separator are written here; later ones are
                // collected and written when the clone is written.
                if (curr == paragraph)
                {
                    // A drawing canvas is wrapped in a run whose `rPr` contains `noProof`. The run
                    // stays open while WriteObject writes the canvas inside it and is closed just
                    // below.
                    if (obj is RtfDrawingCanvas)
                    {
                        writer.WriteStartElement("r", _nsMain);
                        writer.WriteStartElement("rPr", _nsMain);
                        writer.WriteStartElement("noProof", _nsMain);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    WriteObject(writer, obj);
                    if (obj is RtfDrawingCanvas)
                    {
                        writer.WriteEndElement();
                    }
                }
                else
                {
                    curr.Content.Add(obj);
                }
            }
            // The `p` must be closed before the clones are written, because paragraphs cannot
            // nest.
            writer.WriteEndElement();
            foreach (RtfParagraph p in next)
            {
                // Each clone goes through this same method, so its properties are written from the
                // copied paragraph settings.
                WriteParagraph(writer, p);
            }
        }

        // fonts

        private void WriteFont(XmlWriter writer, Font font, Font styleFont = null, bool eastAsia = false, bool simple = false, bool defFont = false)
        {
            // The `rFonts` element is written only when there is no style font or the name differs
            // from it. East Asian text also gets the `eastAsia` font and hint. Otherwise `defFont`
            // adds the `default` hint.
            if (styleFont == null || !font.Name.Equals(styleFont.Name))
            {
                writer.WriteStartElement("rFonts", _nsMain);
                writer.WriteAttributeString("w", "ascii", _nsMain, font.Name);
                writer.WriteAttributeString("w", "hAnsi", _nsMain, font.Name);
                if (eastAsia)
                {
                    writer.WriteAttributeString("w", "eastAsia", _nsMain, font.Name);
                }
                if (eastAsia)
                {
                    writer.WriteAttributeString("w", "hint", _nsMain, "eastAsia");
                }
                else if (defFont)
                {
                    writer.WriteAttributeString("w", "hint", _nsMain, "default");
                }
                writer.WriteEndElement();
            }
            // With `simple` set, the size is never written, even when it differs from the style.
            if (!simple)
            {
                if (styleFont == null || font.Size != styleFont.Size)
                {
                    // 2*pt
                    string size = ((int)(2f*font.Size)).ToString();
                    // The same half-point value goes to both `sz` and `szCs`, so complex-script
                    // text uses the same size.
                    writer.WriteStartElement("sz", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, size);
                    writer.WriteEndElement();
                    writer.WriteStartElement("szCs", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, size);
                    writer.WriteEndElement();
                }
            }
            // Bold, italic and strikeout are written only in the on state, and only when the style
            // font does not already have them; a font without the flag writes nothing for it.
            if (font.Bold)
            {
                if (styleFont == null || !styleFont.Bold)
                {
                    writer.WriteStartElement("b", _nsMain);
                    writer.WriteEndElement();
                    writer.WriteStartElement("bCs", _nsMain);
                    writer.WriteEndElement();
                }
            }
            if (font.Italic)
            {
                if (styleFont == null || !styleFont.Italic)
                {
                    writer.WriteStartElement("i", _nsMain);
                    writer.WriteEndElement();
                    writer.WriteStartElement("iCs", _nsMain);
                    writer.WriteEndElement();
                }
            }
            if (font.Strikeout)
            {
                if (styleFont == null || !styleFont.Strikeout)
                {
                    writer.WriteStartElement("strike", _nsMain);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Two fonts count as equal when name, style flags and size all match. The name test is
        /// ordinal and case-sensitive. WriteTextProperties uses this to skip font output for runs
        /// in the document default font.
        /// </summary>
        private bool IsFontEqual(Font f1, Font f2)
        {
            if (!f1.Name.Equals(f2.Name))
            {
                return false;
            }
            // compare style along with other properties
            if (f1.Style != f2.Style)
            {
                return false;
            }
            if (f1.Size != f2.Size)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes a run's `rPr`. Each property is written only when it differs from `styleStr`, the
        /// paragraph style's string, or from the document defaults, so inherited values are not
        /// repeated. `fromStyle` forces the font and fore color to be written. `simple` drops the
        /// size and black color, and `defFont` adds the default font hint.
        /// </summary>
        private void WriteTextProperties(XmlWriter writer, RtfString str,
                                         RtfString styleStr = null, bool simple = false, bool fromStyle = false, bool defFont = false)
        {
            Font font = str.Font;
            // Text counts as East Asian if it is flagged as such or if IsCJK finds such characters
            // in it; this controls the font hints and the language rule below.
            bool eastAsia = str.IsEastAsia || RtfString.IsCJK(str.Text);
            writer.WriteStartElement("rPr", _nsMain);
            // `_style` is non-empty only while WriteHyperlink is writing its runs, so every run in
            // a relationship hyperlink is given the `Hyperlink` character style.
            if (_style != null && _style.Length > 0)
            {
                writer.WriteStartElement("rStyle", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, _style);
                writer.WriteEndElement();
            }
            // A run in exactly the document default font (same name, style and size) writes no
            // font elements unless `fromStyle` asks for them. Otherwise differences are measured
            // against the style string's font, or the default font when there is no style string.
            if (!IsFontEqual(font, _document.DefaultFont) || fromStyle)
            {
                Font styleFont = styleStr != null ? styleStr.Font : _document.DefaultFont;
                WriteFont(writer, font, styleFont, eastAsia, simple, defFont);
            }
            if (str.Underline != UnderlineType.None)
            {
                if (styleStr == null || styleStr.Underline != str.Underline)
                {
                    writer.WriteStartElement("u", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetUnderlineText(str.Underline));
                    writer.WriteEndElement();
                }
            }
            // Subscript is checked first. Superscript is considered only when that branch is not
            // taken, which includes a subscript run whose style is already subscript.
            if (str.Subscript && (styleStr == null || styleStr.Subscript != str.Subscript))
            {
                writer.WriteStartElement("vertAlign", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, "subscript");
                writer.WriteEndElement();
            }
            else if (str.Superscript)
            {
                if (styleStr == null || styleStr.Superscript != str.Superscript)
                {
                    writer.WriteStartElement("vertAlign", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, "superscript");
                    writer.WriteEndElement();
                }
            }
            // Expand is scaled by 20 and rounded for `w:spacing`, e.g. 1.5 becomes 30 and 0.26
            // becomes 5.
            if (str.Expand != 0f)
            {
                if (styleStr == null || styleStr.Expand != str.Expand)
                {
                    writer.WriteStartElement("spacing", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, ((int)Math.Round(str.Expand * 20f)).ToString());
                    writer.WriteEndElement();
                }
            }
            // Colors equal to the document default are never written. `fromStyle` overrides only
            // the comparison with the style's color.
            if (str.ForeColor != _document.DefaultForeColor)
            {
                if ((styleStr == null || styleStr.ForeColor != str.ForeColor) || fromStyle)
                {
                    // A transparent color that is not empty hides the text with `vanish` and
                    // writes no `color` element.
                    if (!RtfColor.IsEmpty(str.ForeColor) && RtfColor.IsTransparent(str.ForeColor))
                    {
                        writer.WriteStartElement("vanish", _nsMain);
                        writer.WriteEndElement();
                    }
                    if (!RtfColor.IsTransparent(str.ForeColor))
                    {
                        // In simple mode black is left out. Every other visible color is written
                        // as color text.
                        if (!simple || !RtfColor.IsBlack(str.ForeColor))
                        {
                            writer.WriteStartElement("color", _nsMain);
                            writer.WriteAttributeString("w", "val", _nsMain, ElbeLioDocument.GetColorText(str.ForeColor));
                            writer.WriteEndElement();
                        }
                    }
                }
            }
            if ((styleStr == null || styleStr.BackColor != str.BackColor))
            {
                // White and transparent backgrounds write nothing. A color with a name (one that
                // does not start with `#`) becomes a `highlight`. Any other color becomes a clear
                // `shd` whose fill is the color text.
                if (!RtfColor.IsWhite(str.BackColor) && !RtfColor.IsTransparent(str.BackColor))
                {
                    string colorName = ElbeLioDocument.GetColorName(str.BackColor);
                    if (!colorName.StartsWith("#"))
                    {
                        writer.WriteStartElement("highlight", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, colorName);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("shd", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, "clear");
                        writer.WriteAttributeString("w", "color", _nsMain, "auto");
                        writer.WriteAttributeString("w", "fill", _nsMain, ElbeLioDocument.GetColorText(str.BackColor));
                        writer.WriteEndElement();
                    }
                }
            }
            if (str.Culture != _document.CurrentCulture)
            {
                if (styleStr == null || styleStr.Culture != str.Culture)
                {
                    string name = str.Culture.Name;
                    // A culture with an empty name writes nothing. An English (`en-`) culture
                    // writes nothing unless the run is East Asian. Example: `de-DE` is written,
                    // while `en-GB` is skipped for Latin text.
                    if (!string.IsNullOrEmpty(name) && (!name.StartsWith("en-") || eastAsia))
                    {
                        writer.WriteStartElement("lang", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, name);
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
        }

        // texts

        private void WriteText(XmlWriter writer, RtfString str)
        {
            // Writes one `r` run. Its properties are compared with the string of the owning
            // paragraph's style, if there is one.
            writer.WriteStartElement("r", _nsMain);
            RtfParagraphStyle owner = str.ParagraphOwner != null ? str.ParagraphOwner.Style : null;
            WriteTextProperties(writer, str, owner != null ? owner.String : null);
            // Text made only of NUL characters still yields a run, but with properties only and no
            // `t` element.
            if (str.Text.Trim('\0').Length > 0)
            {
                // Each tab becomes a `tab` element between text pieces. Example: "a\tb" writes
                // t(a), tab, t(b), and "\t" splits to two empty pieces, so only the tab is
                // written.
                string[] tab = str.Text.Split('\t');
                for (int i = 0; i < tab.Length; i++)
                {
                    if (i > 0)
                    {
                        // general tab
                        writer.WriteStartElement("tab", _nsMain);
                        writer.WriteEndElement();
                    }
                    string t = tab[i];
                    if (t.Length == 0)
                    {
                        continue;
                    }
                    writer.WriteStartElement("t", _nsMain);
                    // Leading or trailing spaces need `xml:space="preserve"`, or XML consumers may
                    // trim them.
                    if (t.StartsWith(" ") || t.EndsWith(" "))
                    {
                        writer.WriteAttributeString("xml", "space", null, "preserve");
                    }
                    writer.WriteValue(RtfString.GetOutside(t)); // remove ZWNJ for arab chars
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        // collections

        private void WriteObjects(XmlWriter writer, RtfObject obj)
        {
            // Walks IRtfContent containers depth first and writes only their leaf objects through
            // WriteObject; containers add no element of their own.
            IRtfContent cont = obj as IRtfContent;
            if (cont == null)
            {
                WriteObject(writer, obj);
                return;
            }
            foreach (RtfObject c in cont)
            {
                WriteObjects(writer, c);
            }
        }

        // hyperlinks

        private void WriteHyperlink(XmlWriter writer, RtfHyperlink hyperlink)
        {
            // A hyperlink without a paragraph is wrapped in its own `p`, with a `pPr` that holds
            // only a `lang` for the current culture. That `p` is closed at the end of the method.
            RtfParagraph owner = hyperlink.ParagraphOwner;
            if (owner == null)
            {
                writer.WriteStartElement("p", _nsMain);
                writer.WriteStartElement("pPr", _nsMain);
                writer.WriteStartElement("lang", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, _document.CurrentCulture.Name);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            string target = hyperlink.Target;
            RtfParagraphContent cont = hyperlink.Content;

            writer.WriteStartElement("hyperlink", _nsMain);
            writer.WriteAttributeString("w", "history", _nsMain, "1");
            // With more than one content object, the target is written as an `anchor` and the
            // contents are flattened without the Hyperlink style. With one object or none, the
            // link goes through a relationship instead.
            if (cont.Count > 1)
            {
                writer.WriteAttributeString("w", "anchor", _nsMain, target);
                WriteObjects(writer, hyperlink);
            }
            else
            {
                // Targets that name a known bookmark get a leading `#`, so the relationship target
                // refers to a location inside the document.
                if (_document.Inner.Bookmarks.Contains(target))
                {
                    target = "#" + target;
                }
                // The relationship id is the 1-based position of the target in
                // `_relations[_domain]`. A new target is appended and gets the new count. Example:
                // with 3 entries and an unseen target, `i` becomes 4 and the link uses `rId4`,
                // while a repeated target reuses its existing id.
                int i = 1 + _relations[_domain].IndexOf(target);
                if (i == 0)
                {
                    i = 1 + _relations[_domain].Count;
                    _relations[_domain].Add(target);
                }
                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", i));
                // While `_style` is set, WriteTextProperties gives every run inside the link the
                // `Hyperlink` style. The finally block clears it even when writing throws, so
                // later runs are not affected.
                _style = "Hyperlink";
                try
                {
                    // A link with no content shows its target text as a single string.
                    if (cont.Count == 0)
                    {
                        cont = new RtfParagraphContent(hyperlink);
                        cont.Add(new RtfString(hyperlink.Target));
                    }
                    foreach (RtfObject obj in cont)
                    {
                        WriteObject(writer, obj);
                    }
                }
                finally
                {
                    _style = null;
                }
            }
            writer.WriteEndElement();
            if (owner == null)
            {
                writer.WriteEndElement();
            }
        }

        // bookmarks

        private void WriteBookmark(XmlWriter writer, RtfBookmark bookmark)
        {
            // After a page break, a bookmark outside any paragraph first writes an empty paragraph
            // of the current section, and the flag is then cleared. This happens even when the
            // bookmark's name turns out to be empty.
            if (_pageBreak && bookmark.ParagraphOwner == null)
            {
                WriteParagraph(writer, new RtfParagraph(_document.CurrentSection));
                _pageBreak = false;
            }
            string name = bookmark.Name;
            // Bookmarks with an empty name write no element.
            if (name.Equals(string.Empty))
            {
                return;
            }
            // Ids are positions in `_bookmarks`, so the start and end of the same name share one
            // id. Example: the first name seen gets 0, and its later end also writes 0.
            int i = _bookmarks.IndexOf(name);
            if (i == -1)
            {
                i = _bookmarks.Count;
                _bookmarks.Add(name);
            }
            string node = null;
            if (bookmark is RtfBookmarkStart)
            {
                node = "bookmarkStart";
            }
            else if (bookmark is RtfBookmarkEnd)
            {
                node = "bookmarkEnd";
            }
            writer.WriteStartElement(node, _nsMain);
            writer.WriteAttributeString("w", "id", _nsMain, i.ToString());

            // Only the start element carries the name; the end is matched to it by id.
            if (bookmark is RtfBookmarkStart)
            {
                writer.WriteAttributeString("w", "name", _nsMain, name);
            }
            writer.WriteEndElement();
        }

        // breaks

        private void WriteBreak(XmlWriter writer, RtfBreak brk)
        {
            // Inside a paragraph, the break gets its own run whose `rPr` repeats the paragraph
            // font and a non-black fore color. That run is closed after the `br`.
            RtfParagraph paragraph = brk.ParagraphOwner;
            if (paragraph != null)
            {
                writer.WriteStartElement("r", _nsMain);
                writer.WriteStartElement("rPr", _nsMain);
                // No style font is passed, so the name, size and each set style flag are all
                // written.
                WriteFont(writer, paragraph.Font);
                // A non-black paragraph color is written as the run's color.
                if (!RtfColor.IsBlack(paragraph.ForeColor))
                {
                    writer.WriteStartElement("color", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetColorText(paragraph.ForeColor, Color.FromArgb(255, 0, 0, 0)));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            else if (brk is RtfLineBreak && brk.Owner is RtfInnerContent && brk.Owner.Owner is RtfSection)
            {
                // write paragraph instread
                paragraph = new RtfParagraph(brk.Owner);
                WriteParagraph(writer, paragraph);
                return;
            }
            writer.WriteStartElement("br", _nsMain);
            string type = null;
            // A page break raises `_pageBreak`, so a following bookmark outside a paragraph is put
            // in a fresh paragraph by WriteBookmark.
            if (brk is RtfPageBreak)
            {
                type = "page";
                _pageBreak = true;
            }
            else if (brk is RtfLineBreak)
            {
                type = string.Empty; // don't write attribute 
            }
            else if (brk is RtfColumnBreak)
            {
                type = "column";
            }
            // Only page and column breaks write a `type` attribute.
            if (!string.IsNullOrEmpty(type))
            {
                writer.WriteAttributeString("w", "type", _nsMain, type);
            }
            writer.WriteEndElement();
            if (paragraph != null)
            {
                writer.WriteEndElement();
            }
        }

        // rich content controls

        private void WriteSdtContent(XmlWriter writer, RtfSdtContent sdt)
        {
            // Writes an `sdt` content control. Its `sdtPr` holds run properties from SdtText with
            // the default font hint, an `id` only when it is non-zero, and a `docPartObj` whose
            // gallery and unique flags get a `val` only when set. `sdtEndPr` holds the run
            // properties from SdtEndText.
            writer.WriteStartElement("sdt", _nsMain);
            writer.WriteStartElement("sdtPr", _nsMain);
            WriteTextProperties(writer, sdt.SdtText, null, false, false, true);
            if (sdt.Id != 0)
            {
                writer.WriteStartElement("id", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, sdt.Id.ToString());
                writer.WriteEndElement();
            }
            writer.WriteStartElement("docPartObj", _nsMain);
            writer.WriteStartElement("docPartGallery", _nsMain);
            if (!string.IsNullOrEmpty(sdt.PartGallery))
            {
                writer.WriteAttributeString("w", "val", _nsMain, sdt.PartGallery);
            }
            writer.WriteEndElement();
            writer.WriteStartElement("docPartUnique", _nsMain);
            if (!string.IsNullOrEmpty(sdt.PartUnique))
            {
                writer.WriteAttributeString("w", "val", _nsMain, sdt.PartUnique);
            }
            writer.WriteEndElement();
            // These three end calls close `docPartObj` and then `sdtPr`; the `docPartObj` start
            // has no matching end inside the property block above.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("sdtEndPr", _nsMain);
            WriteTextProperties(writer, sdt.SdtEndText);
            writer.WriteEndElement();
            RtfTocField field = sdt.TocField;
            writer.WriteStartElement("sdtContent", _nsMain);
            // The content is written with WriteContent. When there is a TOC field, its `end` field
            // character follows in its own paragraph inside `sdtContent`.
            WriteContent(writer, sdt, false);
            if (field != null)
            {
                writer.WriteStartElement("p", _nsMain);
                WriteFieldBlock(writer, field, FieldCharType.End);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        // fields

        private void WriteFieldBlock(XmlWriter writer, RtfSimpleField field, FieldCharType type)
        {
            // Writes one field part as a run. The font comes from the owning paragraph, or the
            // document's current font when there is none, and a `lang` is added when the field
            // culture differs from the document and has a non-blank name.
            writer.WriteStartElement("r", _nsMain);
            writer.WriteStartElement("rPr", _nsMain);
            Font font = _document.CurrentFont;
            if (field.ParagraphOwner != null)
            {
                font = field.ParagraphOwner.Font;
            }
            WriteFont(writer, font);
            if (field.Culture != _document.CurrentCulture && !string.IsNullOrWhiteSpace(field.Culture.Name))
            {
                writer.WriteStartElement("lang", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, field.Culture.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            switch (type)
            {
                case FieldCharType.Begin:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "begin");
                    writer.WriteEndElement();
                    break;
                case FieldCharType.Separate:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "separate");
                    writer.WriteEndElement();
                    break;
                case FieldCharType.End:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "end");
                    writer.WriteEndElement();
                    break;
                // The code part writes UniqueName as the field instruction, with spaces preserved.
                case FieldCharType.Code:
                    writer.WriteStartElement("instrText", _nsMain);
                    writer.WriteAttributeString("xml", "space", null, "preserve");
                    writer.WriteValue(field.UniqueName);
                    writer.WriteEndElement();
                    break;
                // The text part writes the field's cached result. WriteSimpleField asks for it
                // only when Value is not null.
                case FieldCharType.Text:
                    writer.WriteStartElement("t", _nsMain);
                    writer.WriteValue(field.Value.ToString());
                    writer.WriteEndElement();
                    break;
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Emits field parts in order: begin, code, then separate and result text when a value
        /// exists, then end. Example: a simple field with a null Value writes begin, code and end
        /// only. A complex field stops after separate, so its end is not written here. A field
        /// without a paragraph is wrapped in its own `p`.
        /// </summary>
        private void WriteSimpleField(XmlWriter writer, RtfSimpleField field)
        {
            RtfParagraph paragraph = field.ParagraphOwner;
            if (paragraph == null)
            {
                writer.WriteStartElement("p", _nsMain);
            }
            bool complex = field is RtfComplexField;
            WriteFieldBlock(writer, field, FieldCharType.Begin);
            WriteFieldBlock(writer, field, FieldCharType.Code);
            if (complex)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
            }
            else if (field.Value != null)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
                WriteFieldBlock(writer, field, FieldCharType.Text);
            }
            if (!complex)
            {
                WriteFieldBlock(writer, field, FieldCharType.End);
            }
            if (paragraph == null)
            {
                writer.WriteEndElement();
            }
        }

        // images

        private void WritePicture(XmlWriter writer, RtfPicture picture, DrawingShape shape)
        {
            // Writes a VML `pict` for an image. A picture with no paragraph but a defined
            // alignment gets a new paragraph carrying that alignment, and `needToDispose` records
            // that this `p` must be closed at the end.
            bool needToDispose = false;
            RtfCell cell = picture.CellOwner;
            RtfParagraph paragraph = picture.ParagraphOwner;
            if (paragraph == null && picture.Alignment != RtfHorizontalAlignment.Undefined)
            {
                paragraph = new RtfParagraph();
                paragraph.Alignment = picture.Alignment;
                writer.WriteStartElement("p", _nsMain);
                WriteParagraphProperties(writer, paragraph, null, true, false);
                needToDispose = true;
            }
            writer.WriteStartElement("pict", _nsMain);
            Image image = picture.Image;
            ImageFormat rawFormat = image.RawFormat;
            // SaveImage returns the internal image name; its position in `_relations[_domain]`
            // gives the `rId` used for `imagedata` below.
            string imgIntName = SaveImage(image, rawFormat); // internal

            ShapeType shp = ShapeType.PictureFrame;
            // The coordinate size is 216 times the scale. Example: a scale of 100 gives 21600 on
            // each axis.
            int scaleX = 216 * picture.HorizontalScale;
            int scaleY = 216 * picture.VerticalScale;

            // The `shapetype` definition is written only for a picture outside any paragraph and
            // cell, or when a shape is given. Its formulas take scaleX and scaleY so the frame
            // matches the coordinate size.
            if ((paragraph == null && cell == null) || shape != null)
            {
                writer.WriteStartElement("shapetype", _nsVml);
                writer.WriteAttributeString("id", "_x0000_t" + ((int)shp).ToString());
                writer.WriteAttributeString("coordsize", scaleX.ToString() + "," + scaleY.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)shp).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", picture.HasFilling ? "t" : "f");
                writer.WriteAttributeString("stroked", "f");
                writer.WriteStartElement("stroke", _nsVml);
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement();
                writer.WriteStartElement("formulas", _nsVml);
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", scaleX));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", scaleY));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", scaleX));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", scaleX));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", scaleY));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", scaleY));
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("path", _nsVml);
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement();
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            // Picture width and height are rounded to whole points in the `style` attribute.
            int width = (int)Math.Round(picture.Width);
            int height = (int)Math.Round(picture.Height);

            writer.WriteStartElement("shape", _nsVml);
            writer.WriteAttributeString("id", string.Format("_x0000_s{0}", this._imgId));
            writer.WriteAttributeString("type", "#_x0000_t" + ((int)shp).ToString());
            StringBuilder style = new StringBuilder();
            // Only non-inline shapes get absolute positioning; inline shapes and bare pictures
            // keep only size and relative position rules.
            if (shape != null && shape.Wrap != ShapeWrapType.InLine)
            {
                style.Append("position:absolute;left:0;text-align:left;margin-left:-.3pt;margin-top:.3pt;");
            }
            style.AppendFormat("width:{0}pt;height:{1}pt;", width, height);
            if (shape != null)
            {
                style.AppendFormat("z-index:{0};", (int)shape.ZIndex);
            }
            style.Append("mso-position-horizontal:absolute;mso-position-horizontal-relative:text;mso-position-vertical:absolute;mso-position-vertical-relative:text");

            writer.WriteAttributeString("style", style.ToString());
            if (shape != null)
            {
                switch (shape.Wrap)
                {
                    case ShapeWrapType.Around:
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Tight:
                        // Example with both scales at 100: the coordinates become "-35 0 -35 21558
                        // 21600 21558 21600 0 -35 0".
                        string wrapcoords = string.Format("-{0} 0 -{0} {1} {2} {1} {3} 0 -{0} 0", 35, scaleX - 42, scaleX, scaleY);
                        writer.WriteAttributeString("wrapcoords", wrapcoords);
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Through:
                        writer.WriteStartElement("fill", _nsVml);
                        writer.WriteAttributeString("opacity", "1");
                        writer.WriteAttributeString("o", "opacity2", _nsOffice, "1");
                        writer.WriteAttributeString("recolor", "f");
                        writer.WriteAttributeString("rotate", "f");
                        writer.WriteEndElement();
                        break;
                }
            }
            // `_imgId` is incremented after each shape, so every `_x0000_s` id written by this
            // writer is distinct.
            this._imgId++;
            int j = 1 + _relations[_domain].IndexOf(imgIntName);
            writer.WriteStartElement("imagedata", _nsVml);
            writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", j));
            writer.WriteAttributeString("o", "title", _nsOffice, picture.Title);
            writer.WriteEndElement();
            // A separate `wrap` element is added only for Around and Tight wrapping.
            if (shape != null && (shape.Wrap == ShapeWrapType.Around || shape.Wrap == ShapeWrapType.Tight))
            {
                writer.WriteStartElement("wrap", _nsWord);
                writer.WriteAttributeString("type", GetWrapText(shape.Wrap));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Closes the alignment paragraph opened above; the last end call then closes `pict`.
            if (needToDispose)
            {
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Outlines the canvas as a rectangle in units of 20 per point, with left and top rounded
        /// and clamped to zero or more. Example: left 10.4 rounds to 10 and becomes 200, while a
        /// negative top becomes 0. Width and height of zero are passed to the general path writer.
        /// </summary>
        private void WritePath(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            int
                l = 20 * (int)Math.Max(0, Math.Round(canvas.Left)),
                t = 20 * (int)Math.Max(0, Math.Round(canvas.Top)),
                w = 20 * (int)Math.Round(canvas.Width),
                h = 20 * (int)Math.Round(canvas.Height);

            int[,] verticies = new int[,]
            {
                { l, t }, 
                { l, t + h }, 
                { l + w, t + h }, 
                { l + w, t }, 
            };
            int[] segments = new int[] { 0x4000, 0xac00, 1, 0xac00, 1, 0xac00, 0x6001, 0x8000 };
            WritePath(writer, verticies, segments, 0, 0);
        }

        /// <summary>
        /// Writes a shape's own vertices and segment data. When both are null, it builds a closed
        /// rectangle from the origin with five vertices, the last repeating the first. Width and
        /// height are rounded and scaled by 20, e.g. 12.6 becomes 260.
        /// </summary>
        private void WritePath(XmlWriter writer, RtfShape shape)
        {
            int[,] verticies = shape.Verticies;
            int[] seg = shape.SegmentInfo;
            int
                width = 20 * (int)(Math.Round(shape.Width)),
                height = 20 * (int)(Math.Round(shape.Height));
            if (verticies == null && seg == null)
            {
                int
                    l = 0,
                    r = 0,
                    w = width,
                    h = height;


                verticies = new int[,]
                {
                { l, r }, 
                { l, h }, 
                { w, h }, 
                { w, r }, 
                { l, r }, 
                };

                seg = new int[] { 0x4000, 0xac00, 1, 0xac00, 1, 0xac00, 1, 0xac00, 0x6001, 0x8000 };
            }
            WritePath(writer, verticies, seg, width, height);
        }

    }
}
