using System.Drawing.Text;
using System.ComponentModel;
using C1.Util;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Contains compatibility layout options which can be used to achieve compatibility in layout during export to different file formats.
    /// </summary>
    public class CompatibilityOptions
    {
        // flags:

        internal const int c_flgWhiteRtfBackground = 0x1;
        internal const int c_flgHeaderFooterWidthAsTotalColumnWidth = 0x2;
        internal const int c_flgTopLevelPositionRelativeToPageMargins = 0x4;
        internal const int c_flgDetailsAsOneRowGroup = 0x8;
        internal const int c_flgKeepImages = 0x10;
        internal const int c_flgStretchBarCodesAsImages = 0x20;
        internal const int c_flgUseGdiLinesInPdfExport = 0x40;
        internal const int c_flgClipPage = 0x80;
        internal const int c_flgUseGdiCompatibleTextLayout = 0x100;

        /// <summary>
        /// Only KeepImages is on by default, which matches c_DefKeepImages being true and every
        /// other default being false.
        /// </summary>
        internal const int c_DefFlags = c_flgKeepImages;
        internal const BordersModeEnum c_DefBordersMode = BordersModeEnum.Default;
        internal const bool c_DefWhiteRtfBackground = false;
        internal const bool c_DefHeaderFooterWidthAsTotalColumnWidth = false;
        internal const bool c_DefTopLevelPositionRelativeToPageMargins = false;
        internal const bool c_DefDetailsAsOneRowGroup = false;
        internal const bool c_DefKeepImages = true;
        internal const bool c_DefStretchBarCodesAsImages = false;
        internal const bool c_DefUseGdiLinesInPdfExport = false;
        internal const bool c_DefUseGdiCompatibleTextLayout = false;

        int _flags = c_DefFlags;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value. Reset sets it to Default
        /// explicitly.
        /// </summary>
        BordersModeEnum _bordersMode;

        /// <summary>
        /// Copies the specified source.
        /// </summary>
        public void AssignFrom(CompatibilityOptions source)
        {
            _flags = source._flags;
            _bordersMode = source._bordersMode;
        }

        /// <summary>
        /// Resets all settings to default values.
        /// </summary>
        public void Reset()
        {
            _flags = c_DefFlags;
            _bordersMode = BordersModeEnum.Default;
        }

        /// <summary>
        /// Gets/sets borders drawing mode.
        /// </summary>
        /// <remarks>
        /// This property can be used to workaround "borders in wrong places" issue, which sometimes happen in Word if the document contains tables.
        /// </remarks>
        [DefaultValue(c_DefBordersMode)]
        public BordersModeEnum BordersMode
        {
            get { return _bordersMode; }
            set
            {
                _bordersMode = value;
            }
        }

        /// <summary>
        /// Indicates whether images in RtfExport, WordExport and HtmlExport should be placed in the export file or be contained in a separated folder.
        /// If false, all images are placed in Pictures folder.
        /// If true, images are placed in the export file.
        /// </summary>
        [DefaultValue(c_DefKeepImages)]
        public bool KeepImages
        {
            get { return (_flags & c_flgKeepImages) != 0; }
            set { Utils.SetFlag(ref _flags, c_flgKeepImages, value); }
        }

        /// <summary>
        /// This flag indicates whether barcode should be converted into image before saving into a file in the following formats: Excel, RTF, Word, Pdf
        /// When this flag is set to false, barcodes is saved appropriately (text or vector objects).  If it is set to true, we generated code as an metafile and saves the metafile into a file, stretching the image.
        /// </summary>
        [DefaultValue(c_DefStretchBarCodesAsImages)]
        public bool StretchBarCodesAsImages
        {
            get { return (_flags & c_flgStretchBarCodesAsImages) != 0; }
            set { Utils.SetFlag(ref _flags, c_flgStretchBarCodesAsImages, value); }
        }

        /// <summary>
        /// This flag indicates whether we should use gdi-based objects to draw lines on the PdfGraphics.
        /// The generated pdf file is a little bit more compact if this flag is set to false.
        /// However, the lines drawn in some pdf readers is less smooth then gdi-lines.
        /// </summary>
        [DefaultValue(c_DefUseGdiLinesInPdfExport)]
        public bool UseGdiLinesInPdfExport
        {
            get { return (_flags & c_flgUseGdiLinesInPdfExport) != 0; }
            set { Utils.SetFlag(ref _flags, c_flgUseGdiLinesInPdfExport, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a page is clipped in HTML export mode so that it does not contain any space outside
        /// the main diagonal of the outermost shapes or does not contain any space below text, when the page contains only text.
        /// </summary>
        /// <remarks>
        /// In contrast with the other properties of <see cref="CompatibilityOptions"/>, the <see cref="ClipPage"/> property does not comply with 
        /// the main purpose of providing compatibility among different presentation layers, supported by Document Explorer, but extends
        /// the C1FlexReport capabilities and is experimental.
        /// The main reason for such an extension is that the document developers may not want to be bound by a kind of "fat borders"
        /// represented by empty space, when the content of the page resides near its left top corner.
        /// In such a case, c1-html markup of the page allows browsers to effectively clip the embedding viewport,
        /// cutting the extended borders of the outermost shapes drawn on the page. 
        /// </remarks>
        public bool ClipPage
        {
            get { return (_flags & c_flgClipPage) != 0; }
            set { Utils.SetFlag(ref _flags, c_flgClipPage, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether during rendering and text measurement emulation mode for <see cref="TextRenderingHint"/> should be turned on.
        /// Which means all looks like GDI+, if <see cref="TextRenderingHint.ClearTypeGridFit"/> is choosen otherwise, if
        /// <see cref="TextRenderingHint.AntiAliasGridFit"/> is current, results in GDI+ will be different (but will be mostly the same)
        /// It''s suitable when text rendering or layout should be pixel precise familiar with "GDI+"
        /// </summary>
        public bool UseGdiCompatibleTextLayout
        {
            get { return (_flags & c_flgUseGdiCompatibleTextLayout) != 0; }
            set { Utils.SetFlag(ref _flags, c_flgUseGdiCompatibleTextLayout, value); }
        }
    }
}
