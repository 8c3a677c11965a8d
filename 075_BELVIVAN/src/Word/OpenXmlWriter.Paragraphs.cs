/*
 * Turns paragraph-level parts of the in-memory document model into WordprocessingML elements
 * through an XmlWriter: paragraphs, text runs with their character properties, hyperlinks,
 * bookmarks, breaks, structured document tags, fields, VML pictures and rectangular paths.
 * WriteParagraph opens a w:p, writes its properties and hands each content object to WriteObject,
 * which routes it to the type-specific writers here. These writers share writer state: _style is
 * set by WriteHyperlink and read by WriteTextProperties, _pageBreak is raised by WriteBreak and
 * consumed by WriteBookmark, _relations[_domain] gives 1-based rIdN numbers, _bookmarks gives
 * bookmark ids and _imgId numbers VML shapes. Several writers check whether an object has a
 * paragraph owner and, if it does not, open and close their own w:p.
 */
using System;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO.Compression;
using GrapeCity.Documents.Imaging;

using MediaColor = System.Windows.Media.Color;
using BELVIVAN.Word.Canvas;
using BELVIVAN.Word.Objects;

namespace BELVIVAN.Word
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Writes one w:p. An empty-text string among several content items splits the paragraph:
        /// the items after it go into a clone that is written as a sibling paragraph once this one
        /// is closed. For example, content [A, "", B, C] writes A here and B, C into one clone; [A,
        /// "", B, "", C] gives two clones, [B] and [C].
        /// </summary>
        void WriteParagraph(XmlWriter writer, RtfParagraph paragraph)
        {
            writer.WriteStartElement("p", _nsMain); // <w:p>

            // The style's paragraph properties are passed as the base for comparison, or null when
            // the paragraph has no style.
            WriteParagraphProperties(writer, paragraph, paragraph.Style != null ? paragraph.Style.Paragraph : null, true, false);
            int n = paragraph.Content.Count;
            RtfParagraph paragraph1 = paragraph;
            var extraParagraphs = new List<RtfParagraph>();
            // A paragraph with no content still gets one run, built from the paragraph and
            // carrying its fore color.
            if (n == 0)
            {
                RtfString str = new RtfString(paragraph);
                str.ForeColor = paragraph.ForeColor;
                WriteObject(writer, str);
            }
            for (int i = 0; i < n; i++)
            {
                RtfObject obj = paragraph.Content[i];
                if (!obj.IsEmpty)
                {
                    // The n > 1 test keeps a lone empty string from acting as a separator, so it
                    // is written normally. A separator itself is never written or copied.
                    if (n > 1 && obj is RtfString && ((RtfString)obj).Text.Equals(string.Empty))
                    {
                        // Clearing paragraph1 makes the next non-separator object start a new
                        // clone; consecutive separators therefore produce only one clone.
                        paragraph1 = null;
                    }
                    else
                    {
                        if (paragraph1 == null)
                        {
                            // The clone is created lazily, on the first object after a separator,
                            // and is given the same Owner as the source paragraph.
                            paragraph1 = (RtfParagraph)paragraph.Clone();
                            paragraph1.Owner = paragraph.Owner;
                            extraParagraphs.Add(paragraph1);
                        }
                        if (paragraph1 == paragraph)
                        {
                            // A drawing canvas is wrapped in its own run marked noProof; the run's
                            // closing tag is written after WriteObject below, so these two checks
                            // must stay paired.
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
                            paragraph1.Content.Add(obj);
                        }
                    }
                }
            }
            writer.WriteEndElement(); // </w:p>

            // Extra paragraphs are written only after </w:p>, so they end up as siblings of this
            // paragraph rather than nested inside it.
            foreach (RtfParagraph extraParagraph in extraParagraphs)
            {
                WriteParagraph(writer, extraParagraph);
            }
        }

        /// <summary>
        /// Writes font children of rPr, emitting only what differs from styleFont; a null styleFont
        /// means every item is written. Bold, italic and strikeout are only ever turned on: a
        /// non-bold font under a bold style writes nothing for bold.
        /// </summary>
        void WriteFont(XmlWriter writer, Font font, Font styleFont = null, bool eastAsia = false, bool simple = false, bool defFont = false)
        {
            // The name comparison is case-sensitive. When the name matches the style font, the
            // whole rFonts element is skipped.
            if (styleFont == null || !font.Name.Equals(styleFont.Name))
            {
                writer.WriteStartElement("rFonts", _nsMain); // <w:rFonts>

                writer.WriteAttributeString("w", "ascii", _nsMain, font.Name);
                writer.WriteAttributeString("w", "hAnsi", _nsMain, font.Name);
                // eastAsia adds the same font name for East Asian text and sets the eastAsia hint;
                // otherwise defFont selects the default hint, and with neither no hint is written.
                if (eastAsia) writer.WriteAttributeString("w", "eastAsia", _nsMain, font.Name);

                //10.8.3 eastAsia
                if (eastAsia)
                    writer.WriteAttributeString("w", "hint", _nsMain, "eastAsia");
                else if (defFont)
                    writer.WriteAttributeString("w", "hint", _nsMain, "default");

                writer.WriteEndElement(); // </w:rFonts>
            }

            // simple skips size output entirely. Sizes are written in half-points and the cast
            // truncates: 11 pt gives 22, and 10.75 pt gives 21 (21.5 truncated).
            if (!simple && (styleFont == null || font.Size != styleFont.Size))
            {
                // The same value goes to sz and szCs, so complex-script text uses the same size.
                string szGeneral = ((int)(2 * font.Size)).ToString();

                writer.WriteStartElement("sz", _nsMain); // <w:sz>
                writer.WriteAttributeString("w", "val", _nsMain, szGeneral);
                writer.WriteEndElement(); // </w:sz>

                writer.WriteStartElement("szCs", _nsMain); // <w:szCs>
                writer.WriteAttributeString("w", "val", _nsMain, szGeneral);
                writer.WriteEndElement(); // </w:szCs>
            }

            if (font.Bold && (styleFont == null || !styleFont.Bold))
            {
                writer.WriteStartElement("b", _nsMain); // <w:b>
                writer.WriteEndElement(); // </w:b>

                writer.WriteStartElement("bCs", _nsMain); // <w:bCs>
                writer.WriteEndElement(); // </w:bCs>
            }

            if (font.Italic && (styleFont == null || !styleFont.Italic))
            {
                writer.WriteStartElement("i", _nsMain); // <w:i>
                writer.WriteEndElement(); // </w:i>

                writer.WriteStartElement("iCs", _nsMain); // <w:iCs>
                writer.WriteEndElement(); // </w:iCs>
            }

            if (font.Strikeout && (styleFont == null || !styleFont.Strikeout))
            {
                writer.WriteStartElement("strike", _nsMain); // <w:strike>
                writer.WriteEndElement(); // </w:strike>
            }
        }

        /// <summary>
        /// Fonts count as equal when name, style flags and size all match; no other Font property
        /// is compared.
        /// </summary>
        bool IsFontEqual(Font f1, Font f2)
        {
            if (!f1.Name.Equals(f2.Name))
                return false;

            if (f1.Style != f2.Style)
                return false;

            if (f1.Size != f2.Size)
                return false;

            return true;
        }

        /// <summary>
        /// Builds one w:rPr for a run. Each property is compared with styleStr when one is given,
        /// so only overrides of the paragraph style are written. Text is treated as East Asian
        /// either by flag or when RtfString.IsCJK detects it.
        /// </summary>
        void WriteTextProperties(XmlWriter writer, RtfString str, RtfString styleStr = null, bool simple = false, bool fromStyle = false, bool defFont = false)
        {
            Font font = str.Font;
            bool isEastAsia = str.IsEastAsia || RtfString.IsCJK(str.Text);

            writer.WriteStartElement("rPr", _nsMain); // <w:rPr>

            // _style is non-null only while WriteHyperlink writes its content, so runs inside a
            // hyperlink get the Hyperlink character style.
            if (_style != null && _style.Length > 0)
            {
                writer.WriteStartElement("rStyle", _nsMain); // <w:rStyle>
                writer.WriteAttributeString("w", "val", _nsMain, _style);
                writer.WriteEndElement(); // </w:rStyle>
            }

            // The non-short-circuit | evaluates both operands; fromStyle forces font output even
            // when the font equals the document default. Without a style string, WriteFont
            // compares against the default font and writes only the differences.
            if (!IsFontEqual(font, _document.DefaultFont) | fromStyle)
            {
                Font baseFont = styleStr != null ? styleStr.Font : _document.DefaultFont;
                WriteFont(writer, font, baseFont, isEastAsia, simple, defFont);
            }

            // Underline is written only when set and different from the style's underline;
            // GetUnderlineText maps the enum value to the attribute text.
            if (str.Underline != RtfUnderlineStyle.None
                && (styleStr == null || styleStr.Underline != str.Underline))
            {
                writer.WriteStartElement("u", _nsMain); // <w:u>
                writer.WriteAttributeString("w", "val", _nsMain, GetUnderlineText(str.Underline));
                writer.WriteEndElement(); // </w:u>
            }

            // Subscript takes precedence: when both flags are set, only subscript is written.
            if (str.Subscript
                && (styleStr == null || styleStr.Subscript != str.Subscript))
            {
                writer.WriteStartElement("vertAlign", _nsMain); // <w:vertAlign>
                writer.WriteAttributeString("w", "val", _nsMain, "subscript");
                writer.WriteEndElement(); // </w:vertAlign>
            }
            else if (str.Superscript
                && (styleStr == null || styleStr.Superscript != str.Superscript))
            {
                writer.WriteStartElement("vertAlign", _nsMain); // <w:vertAlign>
                writer.WriteAttributeString("w", "val", _nsMain, "superscript");
                writer.WriteEndElement(); // </w:vertAlign>
            }

            // Expand is in points and w:spacing takes twentieths of a point, with rounding: 1.5
            // gives 30 and -0.5 gives -10.
            if (str.Expand != 0
                && (styleStr == null || styleStr.Expand != str.Expand))
            {
                writer.WriteStartElement("spacing", _nsMain); // <w:spacing>
                writer.WriteAttributeString("w", "val", _nsMain, ((int)Math.Round(str.Expand * 20)).ToString());
                writer.WriteEndElement(); // </w:spacing>
            }

            // The color block is skipped whenever the color equals the document default, even when
            // fromStyle is set; fromStyle only overrides the match against the style.
            if (str.ForeColor != _document.DefaultForeColor
                && ((styleStr == null || styleStr.ForeColor != str.ForeColor)
                    || fromStyle))
            {
                // A transparent color that is not empty marks the run hidden with vanish, and no
                // color element is written for it.
                if (!RtfColor.IsEmpty(str.ForeColor) && RtfColor.IsTransparent(str.ForeColor))
                {
                    writer.WriteStartElement("vanish", _nsMain); // <w:vanish>
                    writer.WriteEndElement(); // </w:vanish>
                }
                //10.8.3 when range is transparent we need also to hide content
                if (!RtfColor.IsTransparent(str.ForeColor))
                {
                    // In simple mode black is left out, since only a non-black color is written
                    // there.
                    if (!simple || !RtfColor.IsBlack(str.ForeColor))
                    {
                        writer.WriteStartElement("color", _nsMain); // <w:color>
                        writer.WriteAttributeString("w", "val", _nsMain, ElbeLioDocument.GetColorText(str.ForeColor));
                        writer.WriteEndElement(); // </w:color>
                    }
                }
            }

            // Back color is emitted only when it is neither white nor transparent.
            if (styleStr == null || styleStr.BackColor != str.BackColor)
            {
                if (!RtfColor.IsWhite(str.BackColor) && !RtfColor.IsTransparent(str.BackColor))
                {
                    // A named color becomes w:highlight; a name starting with "#" has no named
                    // equivalent and is written as clear shading whose fill is the color text.
                    string name = ElbeLioDocument.GetColorName(str.BackColor);
                    if (!name.StartsWith("#"))
                    {
                        writer.WriteStartElement("highlight", _nsMain); // <w:highlight>
                        writer.WriteAttributeString("w", "val", _nsMain, name);
                        writer.WriteEndElement(); // </w:highlight>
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

            if (str.Culture != _document.CurrentCulture
                && (styleStr == null || styleStr.Culture != str.Culture))
            {
                //В ворде выставление любой культуры в качестве культуры параграфа приводит к тому, что при воспроизведении содержимого вставляются символы разделяющие слова (">" или "<" означает стрелка влево/вправо в зависимости от языка параграфа), выставление культуры по умолчанию в качестве культуры параграфа оставляет текст без изменений.
                string culture = str.Culture.Name;
                // An English culture (en-*) is written only for East Asian text; an empty culture
                // name is never written.
                if (!string.IsNullOrEmpty(culture) && (!culture.StartsWith("en-") || isEastAsia))
                {
                    writer.WriteStartElement("lang", _nsMain); // <w:lang>
                    writer.WriteAttributeString("w", "val", _nsMain, culture);
                    writer.WriteEndElement(); // </w:lang>
                }
            }

            writer.WriteEndElement(); // </w:rPr>
        }

        /// <summary>
        /// Writes one w:r for a string. Its properties are compared with the string part of its
        /// paragraph's style, when the paragraph and style exist.
        /// </summary>
        void WriteText(XmlWriter writer, RtfString str)
        {
            writer.WriteStartElement("r", _nsMain); // <w:r>

            var paragraphStyle = str.ParagraphOwner != null ? str.ParagraphOwner.Style : null;
            WriteTextProperties(writer, str, paragraphStyle != null ? paragraphStyle.String : null);

            //Need to WriteAttributeString with attribute xml:space="preserve" if there is whitespace at the beginning or end,
            //so that the output text isn't trimmed of the whitespace in Word.
            if (str.Text.Trim('\0').Length > 0)
            {
                // Tabs become w:tab elements between text pieces: "a\tb" gives t(a), tab, t(b);
                // "\tx" gives tab, t(x), because the empty first piece is skipped; "x\t" gives
                // t(x), tab.
                string[] subStr = str.Text.Split('\t');
                for (int i = 0; i < subStr.Length; i++)
                {
                    if (i > 0)
                    {
                        writer.WriteStartElement("tab", _nsMain); // <w:tab>
                        writer.WriteEndElement(); // </w:tab>
                    }

                    if (subStr[i].Length == 0)
                        continue;

                    writer.WriteStartElement("t", _nsMain); // <w:t>
                    // Only a leading or trailing space character triggers the preserve attribute.
                    if (subStr[i].StartsWith(" ") || subStr[i].EndsWith(" "))
                    {
                        writer.WriteAttributeString("xml", "space", null, "preserve");
                    }
                    writer.WriteValue(RtfString.GetOutside(subStr[i]));

                    writer.WriteEndElement(); // </w:t>
                }
            }
            writer.WriteEndElement(); // </w:r>
        }

        /// <summary>
        /// Flattens nested content: containers implementing IRtfContent are walked recursively and
        /// only leaf objects reach WriteObject. The container itself produces no element.
        /// </summary>
        void WriteObjects(XmlWriter writer, RtfObject obj)
        {
            if (!(obj is IRtfContent))
            {
                WriteObject(writer, obj);
                return;
            }

            foreach (RtfObject o in (IRtfContent)obj)
            {
                WriteObjects(writer, o);
            }
        }

        /// <summary>
        /// Writes a w:hyperlink. With more than one content item the target is used as an internal
        /// anchor; otherwise it becomes a relationship reference and the content is written in the
        /// Hyperlink character style.
        /// </summary>
        void WriteHyperlink(XmlWriter writer, RtfHyperlink hyperlink)
        {
            RtfParagraph paragraph = hyperlink.ParagraphOwner;
            // A hyperlink outside any paragraph is wrapped in its own w:p whose properties carry
            // only the document's current culture; it is closed at the end of this method.
            if (paragraph == null)
            {
                writer.WriteStartElement("p", _nsMain); // <w:p>
                writer.WriteStartElement("pPr", _nsMain); // <w:pPr>
                writer.WriteStartElement("lang", _nsMain); // <w:lang>
                writer.WriteAttributeString("w", "val", _nsMain, _document.CurrentCulture.Name);
                writer.WriteEndElement(); // </w:lang>
                writer.WriteEndElement(); // </w:pPr>
            }

            string target = hyperlink.Target;
            RtfParagraphContent content = hyperlink.Content;
            writer.WriteStartElement("hyperlink", _nsMain); // <w:hyperlink>

            writer.WriteAttributeString("w", "history", _nsMain, "1");

            if (content.Count > 1)
            {
                // In the anchor case, children are written flat through WriteObjects and _style is
                // not set, so they keep their own run styles.
                writer.WriteAttributeString("w", "anchor", _nsMain, target);
                WriteObjects(writer, hyperlink);
            }
            else
            {
                // A target that names a bookmark in the document gets a "#" prefix, so the
                // relationship points inside the document.
                if (_document.Inner.Bookmarks.Contains(target))
                    target = "#" + target;

                // Relationship ids are 1-based positions in _relations[_domain]: a target found at
                // index 0 gives rId1, and a new target added to a list of three entries gives
                // rId4. Equal targets share one id.
                int num = 1 + _relations[_domain].IndexOf(target);
                if (num == 0)
                {
                    num = 1 + _relations[_domain].Count;
                    _relations[_domain].Add(target);
                }

                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", num));

                _style = "Hyperlink";

                // The finally block resets _style even if writing fails, so the Hyperlink style
                // never leaks into runs written later.
                try
                {
                    // An empty hyperlink shows its target as its text. Only the local content
                    // variable is replaced.
                    if (content.Count == 0)
                    {
                        content = new RtfParagraphContent(hyperlink);
                        content.Add(new RtfString(hyperlink.Target));
                    }
                    foreach (var obj in content)
                    {
                        WriteObject(writer, obj);
                    }
                }
                finally
                {
                    _style = null;
                }
            }
            writer.WriteEndElement(); // </w:hyperlink>

            if (paragraph == null)
            {
                writer.WriteEndElement(); // </w:p>
            }
        }

        /// <summary>
        /// Writes w:bookmarkStart or w:bookmarkEnd with a numeric id taken from the position of the
        /// name in _bookmarks.
        /// </summary>
        void WriteBookmark(XmlWriter writer, RtfBookmark bookmark)
        {
            // After a page break, a bookmark outside any paragraph first gets an empty paragraph
            // from the current section and clears the flag. This runs before the empty-name check.
            if (_pageBreak && bookmark.ParagraphOwner == null)
            {
                WriteParagraph(writer, new RtfParagraph(_document.CurrentSection));
                _pageBreak = false;
            }

            string str = bookmark.Name;
            if (str.Equals(string.Empty)) return;

            // The first name seen gets the next index, and later starts or ends with that name
            // reuse it, so a start and its end share an id; for example, the first bookmark "A"
            // gets 0 for both.
            int num = _bookmarks.IndexOf(str);
            if (num == -1)
            {
                num = _bookmarks.Count;
                _bookmarks.Add(str);
            }

            string element = null;
            if (bookmark is RtfBookmarkStart)
                element = "bookmarkStart";
            else if (bookmark is RtfBookmarkEnd)
                element = "bookmarkEnd";

            writer.WriteStartElement(element, _nsMain);
            writer.WriteAttributeString("w", "id", _nsMain, num.ToString());
            // Only the start element carries the name; the end is matched by id alone.
            if (bookmark is RtfBookmarkStart)
                writer.WriteAttributeString("w", "name", _nsMain, str);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a w:br. Inside a paragraph it is wrapped in a run that takes the paragraph's font
        /// and, when not black, its color.
        /// </summary>
        void WriteBreak(XmlWriter writer, RtfBreak brk)
        {
            RtfParagraph paragraph = brk.ParagraphOwner;
            if (paragraph != null)
            {
                writer.WriteStartElement("r", _nsMain);

                writer.WriteStartElement("rPr", _nsMain); // <w:rPr>
                WriteFont(writer, paragraph.Font);

                if (!RtfColor.IsBlack(paragraph.ForeColor))
                {
                    writer.WriteStartElement("color", _nsMain); // <w:color>
                    // The color text is produced by GetColorText, with opaque black passed as the
                    // second argument.
                    writer.WriteAttributeString("w", "val", _nsMain, GetColorText(paragraph.ForeColor, MediaColor.FromArgb(255, 0, 0, 0)));
                    writer.WriteEndElement(); // </w:color>
                }
                writer.WriteEndElement(); // </w:rPr>
            }
            else if (brk is RtfLineBreak && brk.Owner is RtfInnerContent && brk.Owner.Owner is RtfSection)
            {
                paragraph = new RtfParagraph(brk.Owner);
                WriteParagraph(writer, paragraph);
                return;
            }

            writer.WriteStartElement("br", _nsMain);

            string type = null;
            if (brk is RtfPageBreak)
            {
                type = "page";
                // Raising _pageBreak lets the next bookmark outside a paragraph open an empty
                // paragraph first.
                _pageBreak = true;
            }
            else if (brk is RtfLineBreak)
                type = string.Empty;
            else if (brk is RtfColumnBreak)
                type = "column";

            // A line break has an empty type, so no type attribute is written and the element
            // keeps its default meaning.
            if (!string.IsNullOrEmpty(type))
            {
                writer.WriteAttributeString("w", "type", _nsMain, type);
            }

            writer.WriteEndElement();

            // Closes the run opened at the top; a break with no paragraph and no special case
            // writes a bare br.
            if (paragraph != null)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a w:sdt block: sdtPr with run properties, an optional id and docPartObj, then
        /// sdtEndPr and sdtContent. When a TOC field is present, it also writes that field's
        /// closing fldChar.
        /// </summary>
        void WriteSdtContent(XmlWriter writer, RtfSdtContent sdt)
        {
            writer.WriteStartElement("sdt", _nsMain);

            writer.WriteStartElement("sdtPr", _nsMain);
            // defFont is true here, so a font element written for the tag's text carries the
            // default hint unless the text is East Asian.
            WriteTextProperties(writer, sdt.SdtText, null, false, false, true);

            // An id of zero is treated as absent and not written.
            if (sdt.Id != 0)
            {
                writer.WriteStartElement("id", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, sdt.Id.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("docPartObj", _nsMain);

            writer.WriteStartElement("docPartGallery", _nsMain);
            // docPartGallery and docPartUnique are always written; only their val attribute is
            // omitted when the value is empty.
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

            // The first call closes docPartObj and the second closes sdtPr.
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteStartElement("sdtEndPr", _nsMain);
            WriteTextProperties(writer, sdt.SdtEndText, null, false, false, false);
            writer.WriteEndElement();

            var field = sdt.TocField;

            writer.WriteStartElement("sdtContent", _nsMain);
            // WriteContent writes the tag's inner content before the closing field paragraph, so
            // the field end comes after that content.
            WriteContent(writer, sdt, false);

            // The end fldChar goes in its own paragraph; it pairs with a complex field, for which
            // WriteSimpleField leaves the end unwritten.
            if (field != null)
            {
                writer.WriteStartElement("p", _nsMain);
                WriteFieldBlock(writer, field, FieldCharType.End);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one run of a field: begin, separate or end marks, the instruction text, or the
        /// result text. Each run takes the owning paragraph's font, or the document's current font
        /// when there is no paragraph.
        /// </summary>
        void WriteFieldBlock(XmlWriter writer, RtfSimpleField field, FieldCharType type)
        {
            writer.WriteStartElement("r", _nsMain);

            writer.WriteStartElement("rPr", _nsMain);
            Font font = _document.CurrentFont;
            if (field.ParagraphOwner != null)
            {
                font = field.ParagraphOwner.Font;
            }
            WriteFont(writer, font);
            // A lang element is written only when the field's culture differs from the current one
            // and its name is not blank.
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
                case FieldCharType.Code:
                    // The instruction is the field's UniqueName, with spaces preserved.
                    writer.WriteStartElement("instrText", _nsMain);
                    writer.WriteAttributeString("xml", "space", null, "preserve");
                    writer.WriteValue(field.UniqueName);
                    writer.WriteEndElement();
                    break;
                case FieldCharType.Text:
                    writer.WriteStartElement("t", _nsMain);
                    // Field.Value must be non-null here; WriteSimpleField only requests Text when
                    // it is.
                    writer.WriteValue(field.Value.ToString());
                    writer.WriteEndElement();
                    break;
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a field as a sequence of runs: begin, code, then separate and result text when a
        /// value exists, then end. A complex field stops after separate, and its end is written
        /// elsewhere, such as in WriteSdtContent. A simple field with a null value writes begin,
        /// code and end.
        /// </summary>
        void WriteSimpleField(XmlWriter writer, RtfSimpleField field)
        {
            RtfParagraph paragraph = field.ParagraphOwner;
            // A field outside a paragraph is wrapped in its own w:p, closed at the end of the
            // method.
            if (paragraph == null)
            {
                writer.WriteStartElement("p", _nsMain);
            }

            bool complexField = field is RtfComplexField;

            WriteFieldBlock(writer, field, FieldCharType.Begin);
            WriteFieldBlock(writer, field, FieldCharType.Code);
            if (complexField)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
            }
            else if (field.Value != null)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
                WriteFieldBlock(writer, field, FieldCharType.Text);
            }
            if (!complexField)
            {
                WriteFieldBlock(writer, field, FieldCharType.End);
            }

            if (paragraph == null)
            {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes a picture as VML inside w:pict. The image is saved through SaveImage and
        /// referenced by relationship id, and a shape type definition is added for free-standing or
        /// shape-backed pictures.
        /// </summary>
        void WritePicture(XmlWriter writer, RtfPicture picture, DrawingShape shape)
        {
            bool newParagraph = false;
            RtfCell cell = picture.CellOwner;
            RtfParagraph paragraph = picture.ParagraphOwner;
            // A picture outside any paragraph but with an alignment gets its own paragraph
            // carrying that alignment.
            if (paragraph == null && picture.Alignment != RtfHorizontalAlignment.Undefined)
            {
                paragraph = new RtfParagraph();
                paragraph.Alignment = picture.Alignment;
                writer.WriteStartElement("p", _nsMain);
                WriteParagraphProperties(writer, paragraph, null, true, false);
                newParagraph = true;
            }

            writer.WriteStartElement("pict", _nsMain); // <w:pict>

            GcBitmap bitmap = picture.Image;
            ImageFormat imageFormat = picture.ImageFormat;
            // The returned href is looked up later in _relations[_domain] to build the rIdN for
            // the imagedata element.
            string hrefImg = SaveImage(bitmap, imageFormat);

            ShapeType imageShapeType = ShapeType.PictureFrame;

            // The coordinate size grows with the scale factors; for example, a HorizontalScale of
            // 2 gives 432.
            int width = 12 * 18 * picture.HorizontalScale;
            int height = 12 * 18 * picture.VerticalScale;
            // && binds tighter than ||, so this reads (paragraph == null && cell == null) || shape
            // != null: the shape type is emitted for pictures with no paragraph and no cell, or
            // for any shape-backed picture.
            bool needShape = paragraph == null && cell == null || shape != null;
            if (needShape)
            {
                writer.WriteStartElement("shapetype", _nsVml); // <v:shapetype
                // The shape type id is built from the numeric value of PictureFrame; the shape's
                // type attribute refers back to it with "#".
                writer.WriteAttributeString("id", "_x0000_t" + ((int)imageShapeType).ToString());
                writer.WriteAttributeString("coordsize", width.ToString() + "," + height.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)imageShapeType).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", picture.HasFilling ? "t" : "f");
                writer.WriteAttributeString("stroked", "f");

                writer.WriteStartElement("stroke", _nsVml); // <v:stroke
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement(); // /v:stroke>

                // Formulas refer to earlier formulas by @index, so their order must not change;
                // width and height are put into several of them.
                writer.WriteStartElement("formulas", _nsVml); // <v:formulas>
                {
                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "sum @0 1 0");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "sum 0 0 @1");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "prod @2 1 2");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", width));
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", height));
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "sum @0 0 1");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", "prod @6 1 2");
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", width));
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", width));
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", height));
                    writer.WriteEndElement(); // </v:f>

                    writer.WriteStartElement("f", _nsVml);
                    writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", height));
                    writer.WriteEndElement(); // </v:f>
                }
                writer.WriteEndElement(); // /v:formulas>

                writer.WriteStartElement("path", _nsVml); // <v:path>
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement(); // </v:path>

                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement(); // </o:lock>

                writer.WriteEndElement(); // </v:shapetype>
            }

            // The style box uses the picture's Width and Height rounded to whole points,
            // independent of the scaled coordinate size.
            int imageWidth = (int)Math.Round((double)picture.Width);
            int imageHeight = (int)Math.Round((double)picture.Height);

            writer.WriteStartElement("shape", _nsVml); // <v:shape
            // _imgId gives each shape a distinct id and is incremented once per picture below.
            writer.WriteAttributeString("id", string.Format("_x0000_s{0}", _imgId));
            writer.WriteAttributeString("type", "#_x0000_t" + ((int)imageShapeType).ToString());

            var @style = new StringBuilder();
            // Absolute positioning is added only for shape-backed pictures that wrap text.
            if (shape != null && shape.Wrap != ShapeWrapType.None)
            {
                @style.Append("position:absolute;left:0;text-align:left;margin-left:-.3pt;margin-top:.3pt;");
            }
            @style.AppendFormat("width:{0}pt;height:{1}pt;", imageWidth, imageHeight);
            if (shape != null)
            {
                @style.AppendFormat("z-index:{0};", (long)shape.ZIndex);
            }
            @style.Append("mso-position-horizontal:absolute;mso-position-horizontal-relative:text;mso-position-vertical:absolute;mso-position-vertical-relative:text");

            writer.WriteAttributeString("style", @style.ToString());
            if (shape != null)
            {
                switch (shape.Wrap)
                {
                    case ShapeWrapType.Around:
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Tight:
                        // Tight wrapping builds wrapcoords from width and height: with width 216
                        // and height 216 it gives "-35 0 -35 174 216 174 216 0 -35 0".
                        writer.WriteAttributeString("wrapcoords", string.Format("-{0} 0 -{0} {1} {2} {1} {3} 0 -{0} 0", 35, width - 42, width, height));
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Through:
                        // For Through wrapping, a v:fill child is written inside the shape, before
                        // imagedata.
                        writer.WriteStartElement("fill", _nsVml);
                        writer.WriteAttributeString("opacity", "1");
                        writer.WriteAttributeString("o", "opacity2", _nsOffice, "1");
                        writer.WriteAttributeString("recolor", "f");
                        writer.WriteAttributeString("rotate", "f");
                        writer.WriteEndElement();
                        break;
                }
            }
            _imgId++;


            // The relationship id is the 1-based position of the saved image's href in
            // _relations[_domain], the same rIdN numbering used for hyperlinks.
            int num = 1 + _relations[_domain].IndexOf(hrefImg);

            writer.WriteStartElement("imagedata", _nsVml); // <v:imagedata
            writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", num));
            writer.WriteAttributeString("o", "title", _nsOffice, picture.Title);
            writer.WriteEndElement();

            // A w10 wrap element is added only for Around and Tight; GetWrapText supplies its type
            // text.
            if (shape != null && (shape.Wrap == ShapeWrapType.Around || shape.Wrap == ShapeWrapType.Tight))
            {
                writer.WriteStartElement("wrap", _nsWord);
                writer.WriteAttributeString("type", GetWrapText(shape.Wrap));
                writer.WriteEndElement();
            }

            // Closes v:shape. When a paragraph was opened above, the next call closes w:pict and
            // the last closes w:p; otherwise the last call closes w:pict.
            writer.WriteEndElement();

            if (newParagraph)
            {
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Describes a drawing canvas's bounds as a four-vertex path. Sizes are rounded to whole
        /// points and converted to twentieths, with left and top clamped at zero: Left 10.4, Top
        /// -3, Width 100.6 and Height 50 give left 200, top 0, width 2020 and height 1000.
        /// </summary>
        void WritePath(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            int left = 20 * (int)Math.Max(0, Math.Round(canvas.Left));
            int top = 20 * (int)Math.Max(0, Math.Round(canvas.Top));
            int width = 20 * (int)Math.Round(canvas.Width);
            int height = 20 * (int)Math.Round(canvas.Height);
            var verticies = new[,]
            {
                {    left,     top},
                {    left,     top + height},
                {    left + width,     top + height},
                {    left + width,     top},
            };
            var segmentInfo = new[]
            {
                16384, 44032, 1, 44032, 1, 44032, 24577, 32768
            };
            // The fixed segment table goes with the four vertices, and zero width and height are
            // passed to the shared overload.
            WritePath(writer, verticies, segmentInfo, 0, 0);
        }

        /// <summary>
        /// Writes a shape's own vertex and segment data. When both are missing, a closed rectangle
        /// is built from the origin; if only one is missing, both are passed on as they are.
        /// </summary>
        void WritePath(XmlWriter writer, RtfShape shape)
        {
            int[,] verticies = shape.Verticies;
            int[] segmentInfo = shape.SegmentInfo;
            // Width and height are rounded points converted to twentieths: 72 by 36 points gives
            // 1440 by 720.
            int width = 20 * (int)Math.Round(shape.Width);
            int height = 20 * (int)Math.Round(shape.Height);

            if (verticies == null && segmentInfo == null)
            {
                int left = 0;
                int top = 0;
                int right = width;
                int bottom = height;

                // Five points are used here, with the first repeated at the end to close the
                // rectangle, and the segment table has one entry pair more than the canvas
                // version.
                verticies = new[,]
                {
                    {    left,     top},
                    {    left,     bottom},
                    {    right,     bottom},
                    {    right,     top},
                    {    left,     top},
                };

                segmentInfo = new[]
                {
                    16384, 44032, 1, 44032, 1, 44032, 1, 44032, 24577, 32768
                 };
            }

            WritePath(writer, verticies, segmentInfo, width, height);
        }
    }
}
