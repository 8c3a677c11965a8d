namespace C1.Pdf {
    using System;
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// Specifies the appearance of the attachment icon.
    /// </summary>
    public enum AttachmentIcon
        : int {
        /// <summary>
        /// Icon in the form of paper with a paper clip attached. This is the default icon appearance.
        /// </summary>
        Paperclip,

        /// <summary>
        /// Icon in the form of a pushpin (common before the invention of the paper clip).
        /// </summary>
        PushPin,

        /// <summary>
        /// Icon in the form of a tag. 
        /// </summary>
        Tag,

        /// <summary>
        /// Icon in the form of a graph.
        /// </summary>
        Graph
    }

    /// <summary>
    /// Specifies the related item of a bookmark.
    /// </summary>
    internal enum BookmarkInfo
        : int {
        /// <summary>
        /// The parent bookmark.
        /// </summary>
        Parent,

        /// <summary>
        /// The first child bookmark.
        /// </summary>
        FirstChild,

        /// <summary>
        /// The last child bookmark.
        /// </summary>
        LastChild,

        /// <summary>
        /// The previous bookmark on the same level.
        /// </summary>
        Previous,

        /// <summary>
        /// The next bookmark on the same level.
        /// </summary>
        Next,

        /// <summary>
        /// The number of child bookmarks.
        /// </summary>
        ChildCount
    }

    /// <summary>
    /// Specifies one of a set of activities that are performed by the controller in response to one or more events.
    /// </summary>
    public enum ButtonAction
        : int {
        /// <summary>
        /// Presents a menu containing icons and associated text defined by properties of field.
        /// </summary>
        CallMenu,

        /// <summary>
        /// Opens the specified URL in a Web browser.
        /// </summary>
        OpenUrl,

        /// <summary>
        /// Opens the specified document.
        /// </summary>
        OpenFile,

        /// <summary>
        /// Goes to the specified page in the current document.
        /// </summary>
        GotoPage,

        /// <summary>
        /// Resets form field to its default value.
        /// </summary>
        ClearFields,

        /// <summary>
        /// Makes the field visible.
        /// </summary>
        ShowField,

        /// <summary>
        /// Makes the field invisible.
        /// </summary>
        HideField
    }

    /// <summary>
    /// Specifies the layout of the button.
    /// </summary>
    public enum ButtonLayout
        : int {
        /// <summary>
        /// Displays only the text, only the first line is displayed.
        /// </summary>
        TextOnly,

        /// <summary>
        /// Displays the icon only.
        /// </summary>
        ImageOnly,

        /// <summary>
        /// Icon is placed above the text.
        /// </summary>
        ImageTopTextBottom,

        /// <summary>
        /// Text is placed above the icon.
        /// </summary>
        TextTopImageBottom,

        /// <summary>
        /// Icon is placed to the left of the text.
        /// </summary>
        ImageLeftTextRight,

        /// <summary>
        /// Text is placed to the left of the icon.
        /// </summary>
        TextLeftImageRight,

        /// <summary>
        /// The text overlays the icon.
        /// </summary>
        TextOverImage
    }

    /// <summary>
    /// Specifies a button state in which to update the page.
    /// </summary>
    public enum ButtonStateChange
        : int {
        /// <summary>
        /// The mouse is inside the button's active area, and no mouse button is pressed.
        /// </summary>
        Released,

        /// <summary>
        /// The mouse button is pressed inside its active area.
        /// </summary>
        Pressed,

        /// <summary>
        /// The mouse cursor enters the field's active area.
        /// </summary>
        MouseEnter,
        
        /// <summary>
        /// The mouse cursor leaves the field's active area.
        /// </summary>
        MouseLeave,
        
        /// <summary>
        /// The field gains input focus.
        /// </summary>
        GotFocus,

        /// <summary>
        /// The field loses input focus.
        /// </summary>
        LostFocus
    }

    /// <summary>
    /// Specifies the type of the checkmark.
    /// </summary>
    public enum CheckmarkType
        : int {
        /// <summary>
        /// On for a checked radio button and off for unchecked radio buttons. This is the default style.
        /// </summary>
        Default,

        /// <summary>
        /// Corresponds to a "ballot box with a check mark".
        /// </summary>
        Check,

        /// <summary>
        /// Corresponds to a "radio button".
        /// </summary>
        Circle,

        /// <summary>
        /// Corresponds to a "ballot box with an X ".
        /// </summary>
        Cross,

        /// <summary>
        /// Corresponds to a "diamond".
        /// </summary>
        Diamond,

        /// <summary>
        /// Corresponds to a "square".
        /// </summary>
        Square,

        /// <summary>
        /// Corresponds to a "star".
        /// </summary>
        Star
    }

    /// <summary>
    /// Specifies the state of the comment relative to concurrent modifications done by another user.
    /// </summary>
    internal enum CommentState
        : int {
        /// <summary>
        /// The comment wasn't reviewed.
        /// </summary>
        None,

        /// <summary>
        /// The change is accepted by other publishers.
        /// </summary>
        Accepted,

        /// <summary>
        /// The change is rejected by other publishers.
        /// </summary>
        Rejected,

        /// <summary>
        /// The change is cancelled by other publishers.
        /// </summary>
        Cancelled = Accepted,

        /// <summary>
        /// The author of the change considers the review to be complected.
        /// </summary>
        Complected = Accepted
    }

    /// <summary>
    /// Specifies the compression type.
    /// </summary>
    public enum CompressionLevel
        : int {
        /// <summary>
        /// No compression.
        /// </summary>
        NoCompression = 0,

        /// <summary>
        /// Best speed.
        /// </summary>
        BestSpeed = 1,

        /// <summary>
        /// Best compression.
        /// </summary>
        BestCompression = 9,

        /// <summary>
        /// Default compression. 
        /// </summary>
        DefaultCompression = -1
	}

    /// <summary>
    /// Specifies the border style for the form field.
    /// </summary>
    public enum FieldBorderStyle
        : int {
        /// <summary>
        /// A solid rectangle surrounding the field.
        /// </summary>
        Solid,

        /// <summary>
        /// A dashed rectangle surrounding the field.
        /// </summary>
        Dashed,

        /// <summary>
        /// A simulated embossed rectangle (appears three-dimensional).
        /// </summary>
        Beveled,

        /// <summary>
        /// A simulated engraved rectangle (appears three-dimensional).
        /// </summary>
        Inset,

        /// <summary>
        /// A single line drawn along the bottom of the field.
        /// </summary>
        Underline
    }

    /// <summary>
    /// Specifies the border width for the form field.
    /// </summary>
    public enum FieldBorderWidth
        : int {
        /// <summary>
        /// No border.
        /// </summary>
        None,

        /// <summary>
        /// No border (the name the field writer, PdfAcrofield, gives it).
        /// </summary>
        Zero = None,

        /// <summary>
        /// One pixel.
        /// </summary>
        Thin,

        /// <summary>
        /// Two pixels.
        /// </summary>
        Medium,

        /// <summary>
        /// Three pixels.
        /// </summary>
        Thick
    }

    /// <summary>
    /// Specifies the appearance of the field.
    /// </summary>
    internal enum FieldViewType
        : int {
        /// <summary>
        /// The appearance is default.
        /// </summary>
        Default,

        /// <summary>
        /// The appearance defined for the normal (rollover) state.
        /// </summary>
        PushUp,

        /// <summary>
        ///  The appearance defined for the "push" state which appears when the user moves the mouse over the field.
        /// </summary>
        PushRoll,

        /// <summary>
        /// The appearance defined for the "push" state which appears when the user clicks a control.
        /// </summary>
        PushDown,

        /// <summary>
        /// The appearance defined for the checked state.
        /// </summary>
        Checked,

        /// <summary>
        /// The appearance defined for the unchecked state.
        /// </summary>
        Empty
    }

    /// <summary>
    /// Specifies the settings for form field visibility.
    /// </summary>
    public enum FieldVisibility
        : int {
        /// <summary>
        /// The field is visible, printable and processed.
        /// </summary>
        Visible,

        /// <summary>
        /// The field is hidden, not displayed, not printed, not processed.
        /// </summary>
        Hidden,

        /// <summary>
        /// The field is visible, can be viewed, but not printed or processed.
        /// </summary>
        VisibleNotPrintable,

        /// <summary>
        /// The field is hidden, can be processed, but not viewed or printed.
        /// </summary>
        HiddenPrintable
    }

    /// <summary>
    /// Specifies the quality of the image stored in the PDF document.
    /// </summary>
    public enum ImageQuality
        : int {
        /// <summary>
        /// The low image quality. The image resolution will be 72 dpi. This is default setting.
        /// </summary>
        Low,
        
        /// <summary>
        /// The medium image quality. The image resolution will be 200 dpi.
        /// </summary>
        Medium,

        /// <summary>
        /// The current image quality.
        /// </summary>
        Default,

        /// <summary>
        /// The high image quality. If image resolution is higher than 300 dpi, it will be set to 300 dpi. For other values, it stays unchanged.
        /// </summary>
        High
    }

    /// <summary>
    /// Specifies how an image is placed in the rectangle.
    /// </summary>
    public enum ImageSizeMode
        : int {
        /// <summary>
        /// The image is cut in the rectangle.
        /// </summary>
        Clip,

        /// <summary>
        /// The image is stretched to fit the rectangle.
        /// </summary>
        Stretch,

        /// <summary>
        /// The image is scaled to fit the rectangle.
        /// </summary>
        Scale
    }

    /// <summary>
    /// Specifies the page layout to be used when the document is opened.
    /// </summary>
    public enum PageLayout
        : int {
        /// <summary>
        /// Uses the document viewer's default layout. Default design setting.
        /// </summary>
        ViewerDefault,

        /// <summary>
        /// Displays one page at a time.
        /// </summary>
        SinglePage,

        /// <summary>
        /// Displays the pages in one column. 
        /// </summary>
        OneColumn,

        /// <summary>
        /// Displays the pages in two columns, with odd-numbered pages on the left.
        /// </summary>
        TwoColumnLeft,

        /// <summary>
        /// Displays the pages in two columns, with odd-numbered pages on the right.
        /// </summary>
        TwoColumnRight,

        /// <summary>
        /// Displays the odd-numbered pages on the left side, the even-numbered pages on the right side. This setting isn't supported by Adobe Reader 6.
        /// </summary>
        TwoPageLeft,

        /// <summary>
        /// Displays the odd-numbered pages on the right side, the even-numbered pages on the left side. This setting isn't supported by Adobe Reader 6.
        /// </summary>
        TwoPageRight
    }

    /// <summary>
    /// Specifies how to display the document when the file is opened.
    /// </summary>
    public enum PageMode
        : int {
        /// <summary>
        /// Neither document outline nor thumbnail images visible. Default design setting.
        /// </summary>
        Automatic,

        /// <summary>
        /// Neither document outline nor thumbnail images visible.
        /// </summary>
        UseNone,

        /// <summary>
        /// Document outline (also known as bookmarks) visible.
        /// </summary>
        UseOutlines,

        /// <summary>
        /// Thumbnail images visible.
        /// </summary>
        UseThumbs,

        /// <summary>
        /// Full-screen mode, with no menu bar, window controls or any other window visible.
        /// </summary>
        FullScreen,

        /// <summary>
        /// Optional content group panel visible
        /// </summary>
        UseOC,

        /// <summary>
        /// Attachments panel visible.
        /// </summary>
        UseAttachments
    }

    /// <summary>
    /// Specifies the conformance level of the PDF/A document.
    /// </summary>
    public enum PdfAConformanceLevel
        : int {
        /// <summary>
        /// Document doesnt need to be conformed PDF/A.
        /// </summary>
        None,

        /// <summary>
        /// PDF/A-1 level A conformance.
        /// </summary>
        PdfA1a,

        /// <summary>
        /// PDF/A-1 level B conformance.
        /// </summary>
        PdfA1b,
        
        /// <summary>
        /// PDF/A-2 level A conformance.
        /// </summary>
        PdfA2a,
        
        /// <summary>
        /// PDF/A-2 level B conformance.
        /// </summary>
        PdfA2b,

        /// <summary>
        /// PDF/A-2 level U conformance.
        /// </summary>
        PdfA2u,
        
        /// <summary>
        /// PDF/A-3 level A conformance.
        /// </summary>
        PdfA3a,
        
        /// <summary>
        /// PDF/A-3 level B conformance.
        /// </summary>
        PdfA3b,

        /// <summary>
        /// PDF/A-3 level U conformance.
        /// </summary>
        PdfA3u
    }

    /// <summary>
    /// Describes the flags that are applied to the acrofield instance being created.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags]
    public enum PdfAcrofieldFlags
        : int {
        /// <summary>
        /// Read only flag.
        /// </summary>
        ReadOnly = 1 << 0,
        /// <summary>
        /// Required flag.
        /// </summary>
        Required = 1 << 1,
        /// <summary>
        /// No export flag.
        /// </summary>
        NoExport = 1 << 2,
        /// <summary>
        /// Multiline text flag.
        /// </summary>
        Multiline = 1 << 12,
        /// <summary>
        /// Password field flag.
        /// </summary>
        Password = 1 << 13,
        /// <summary>
        /// No toggle to off flag.
        /// </summary>
        NoToggleToOff = 1 << 14,
        /// <summary>
        /// Radio button group flag.
        /// </summary>
        Radio = 1 << 15,
        /// <summary>
        /// Push button flag.
        /// </summary>
        PushButton = 1 << 16,
        /// <summary>
        /// The text field is a combo box flag.
        /// </summary>
        Combo = 1 << 17,
        /// <summary>
        /// The text of the field should be spell checked flag.
        /// </summary>
        Edit = 1 << 18,
        /// <summary>
        /// The field text is to be sorted flag.
        /// </summary>
        Sort = 1 << 19,
        /// <summary>
        /// Enables the user to select files as the value for the field flag.
        /// </summary>
        FileSelect = 1 << 20,
        /// <summary>
        /// Enables the user to select multiple values for the field flag.
        /// </summary>
        Multiselect = 1 << 21,
        /// <summary>
        /// Don't do spell checking.
        /// </summary>
        DoNotSpellCheck = 1 << 22,
        /// <summary>
        /// Disable field scrolling.
        /// </summary>
        DoNotScroll = 1 << 23,
        /// <summary>
        /// Divide field into fixed number of positions.
        /// </summary>
        Comb = 1 << 24,
        /// <summary>
        /// Allow only one radio button on.
        /// </summary>
        RadioSinUnison = 1 << 25,
        /// <summary>
        /// Accept selection of another value.
        /// </summary>
        CommitOnSelChange = 1 << 26,
        /// <summary>
        /// Allow rich text format in the field.
        /// </summary>
        RichText = 1 << 25
    }

    /// <summary>
    /// Specifies PDF encryption types.
    /// </summary>
    public enum PdfEncryptionType
        : int {
        /// <summary>
        /// Document shouldn't be encrypted. This type also specified if the password not in use.
        /// </summary>
        NotPermit = 0,

        /// <summary>
        /// Standard 40-bit RC4 encryption.
        /// </summary>
        Standard40 = 2,

        /// <summary>
        /// Standard 128-bit RC4 encryption.
        /// </summary>
        Standard128 = 3,

        /// <summary>
        /// Standard 128-bit AES encryption.
        /// </summary>
        Aes128 = 4
    }

    /// <summary>
    /// Defines field type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum PdfFieldType
        : int {
        /// <summary>
        /// Field type is undefined.
        /// </summary>
        None,

        /// <summary>
        /// PushButton field.
        /// </summary>
        PushButton,

        /// <summary>
        /// CheckBox field.
        /// </summary>
        CheckBox,

        /// <summary>
        /// RadioButton field.
        /// </summary>
        RadioButton,

        /// <summary>
        /// TextBox field.
        /// </summary>
        Text,

        /// <summary>
        /// ListBox field.
        /// </summary>
        List,

        /// <summary>
        /// ComboBox field.
        /// </summary>
        Combo,

        /// <summary>
        /// Signature field.
        /// </summary>
        Signature
    }

    /// <summary>
    /// Defines the font type.
    /// </summary>
    public enum PdfFontType
        : int {
        /// <summary>
        /// Standard font.
        /// </summary>
        Standard,

        /// <summary>
        /// TrueType font.
        /// </summary>
        TrueType,

        /// <summary>
        /// Embedded font.
        /// </summary>
        Embedded
     }

    /// <summary>
    /// Specifies valid path building states.
    /// </summary>
    internal enum PdfPathState
        : int {
        /// <summary>
        /// No operations performed.
        /// </summary>
        None,

        /// <summary>
        /// Last operation is to perform the start operation.
        /// </summary>
        Started,

        /// <summary>
        /// Last operation is to perform the building operations.
        /// </summary>
        Building,
        Constructing = Building, // the metafile converter's name of the state

        /// <summary>
        /// Last operation is to perform the end operation.
        /// </summary>
        Ended
    }

    /// <summary>
    /// Specifies the handler which will be used to add digital signature.
    /// </summary>
    public enum SignatureHandler
        : int {
        /// <summary>
        /// Default PPKMS signature handler.
        /// </summary>
        PPKMS,

        /// <summary>
        /// Signature dealer that implements the PPKLite.
        /// </summary>
        PPKLite
    }
}
