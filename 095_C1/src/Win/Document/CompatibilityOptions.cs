namespace C1.Win.Document
{
    /// <summary>
    /// Renderer behavior options to improve compatibility with different Render Engine versions.
    /// </summary>
    public class CompatibilityOptions
    {
        /// <summary>
        /// Each c_flg constant is a distinct bit in _flags, so the boolean options are stored
        /// independently in one int; a new option needs an unused bit.
        /// </summary>
        internal const int c_flgWhiteRtfBackground = 0x00000001;
        internal const int c_flgHeaderFooterWidthAsTotalColumnWidth = 0x00000002;
        internal const int c_flgTopLevelPositionRelativeToPageMargins = 0x00000004;
        internal const int c_flgDetailsAsOneRowGroup = 0x00000008;
        internal const int c_flgKeepImages = 0x00000010;
        internal const int c_flgStretchBarCodesAsImages = 0x00000020;
        internal const int c_flgUseGdiLinesInPdfExport = 0x00000040;
        internal const int c_flgClipPage = 0x00000080;
        internal const int c_flgUseGdiCompatibleTextLayout = 0x00000100;

        /// <summary>
        /// Only KeepImages is on by default, so this mask must stay equal to the c_Def* booleans
        /// (only c_DefKeepImages is true), or Reset and DefaultValue attributes will disagree.
        /// </summary>
        internal const int c_DefFlags = c_flgKeepImages;
        internal const bool c_DefWhiteRtfBackground = false;
        internal const bool c_DefHeaderFooterWidthAsTotalColumnWidth = false;
        internal const bool c_DefTopLevelPositionRelativeToPageMargins = false;
        internal const bool c_DefDetailsAsOneRowGroup = false;
        internal const bool c_DefKeepImages = true;
        internal const bool c_DefStretchBarCodesAsImages = false;
        internal const bool c_DefUseGdiLinesInPdfExport = false;
        internal const bool c_DefUseGdiCompatibleTextLayout = false;
        /// <summary>
        /// Reset uses this value, while a freshly constructed object leaves _bordersMode at the
        /// enum's zero value; the two agree only if Default is that zero value.
        /// </summary>
        internal const BordersModeEnum c_DefBordersMode = BordersModeEnum.Default;

        /// <summary>
        /// Starts from the default mask so a new instance reports KeepImages as true without
        /// calling Reset.
        /// </summary>
        int _flags = c_DefFlags;
        BordersModeEnum _bordersMode;

        /// <summary>
        /// Copies all the fields of the specified object to the current object.
        /// </summary>
        /// <param name="source">The object whose fields data will be copied.</param>
        public void AssignFrom(CompatibilityOptions source)
        {
            // Copying the whole mask copies every flag option at once, including ClipPage and
            // UseGdiCompatibleTextLayout, which have no c_Def constant.
            _flags = source._flags;
            _bordersMode = source._bordersMode;
        }

        /// <summary>
        /// Resets the value of all CompatibilityOptions members to their default values.
        /// </summary>
        public void Reset()
        {
            // Restores every flag bit together; options with no DefaultValue attribute end up off
            // because their bits are not in c_DefFlags.
            _flags = c_DefFlags;
            _bordersMode = c_DefBordersMode;
        }

        /// <summary>
        /// This option allows you to select how to render borders of cells. In some cases
        /// different render engines may show different Microsoft Word-produced cell borders,
        /// especially for lines that are thicker than one pixel.  This option is on by default
        /// due to a change introduced in the October 2009 release (where we enhanced
        /// Microsoft Word cell border rendering) but may cause borders to look too
        /// wide in some uses. In this case you can select Word2008 mode or add borders manually.
        /// If Word2008 mode is not enough you can turn this option off completely to revert
        /// to a rendering mode consistent with what had previously been produced by older
        /// versions.  When rendering in Word2008 mode or older versions horizontal
        /// lines whose width is an even number of pixels may not be centered at the correct
        /// vertical position so you may get clipping between rows.
        /// </summary>
        [System.ComponentModel.DefaultValue(BordersModeEnum.Default)]
        public BordersModeEnum BordersMode
        {
            get
            {
                return _bordersMode;
            }
            set
            {
                _bordersMode = value;
            }
        }

        /// <summary>
        /// Determines if all the images should be stored in output files (PDF, HTML, etc.).
        /// If this option is turned off, then smaller files will be generated. Default value is <b>true</b>.
        /// Images are also stored in output files with this option turned off if there are no other possibilities
        /// due to document structure (for example, with HTMLEnhanced format).
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefKeepImages)]
        public bool KeepImages
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgKeepImages);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgKeepImages, value);
            }
        }

        /// <summary>
        /// Determines if barcodes should be stretched when they are exported into PDF
        /// and fonts are embedded in a document.
        /// If this option is turned off, then barcodes are inserted as they are (according to
        /// the actual barcode control parameters) - this type of PDF export is most
        /// space-efficient. If this option is turned on, then barcode texts look better (better
        /// quality) but PDF files are significantly increased. Default this option is off.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefStretchBarCodesAsImages)]
        public bool StretchBarCodesAsImages
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgStretchBarCodesAsImages);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgStretchBarCodesAsImages, value);
            }
        }

        /// <summary>
        /// Determines if all the dashed and dotted lines should be drawn in the same way as when
        /// they are drawn on the screen when a document is exported into PDF. By default lines
        /// are exported into PDF as vectors avoiding bitmaps. This increases resource efficiency
        /// in terms of disk space and overall PDF quality. In some cases, however, lines export may
        /// cause some differences in appearance -- in this case you can select to export lines as
        /// in classic grid controls.
        /// </summary>
        [System.ComponentModel.DefaultValue(c_DefUseGdiLinesInPdfExport)]
        public bool UseGdiLinesInPdfExport
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgUseGdiLinesInPdfExport);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgUseGdiLinesInPdfExport, value);
            }
        }

        /// <summary>
        /// Determines if all the document content will be clipped by the page margins,
        /// so if some part of content falls into the margin, it will not be drawn.
        /// </summary>
        public bool ClipPage
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgClipPage);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgClipPage, value);
            }
        }

        /// <summary>
        /// Determines if Win version uses GDI+ to measure and layout the text,
        /// or this feature is implemented with the help of GrapeCity.Documents.Pdf
        /// engine. This is useful when the text is layouted with tables or viewers
        /// on different platforms, where standard text measurment does not produce
        /// accurate results, or produces results that are incompatible with Win version.
        /// </summary>
        public bool UseGdiCompatibleTextLayout
        {
            get
            {
                return Utils.GetFlag(_flags, c_flgUseGdiCompatibleTextLayout);
            }
            set
            {
                Utils.SetFlag(ref _flags, c_flgUseGdiCompatibleTextLayout, value);
            }
        }
    }
}
