// The WinForms edition of the barcode engine's symbology and layout names, as the document engine (Utils'
// BarCodeEnum map, BarcodeOptions, BarcodeExRenderer) uses them. 156 (the WPF edition) has the same
// symbologies under the same numbers; this edition adds the names Code93, EAN128_B and GS1_128, the
// direction names by side, the caption above as Top and the composite kinds as Basic/Full.
namespace C1.BarCode
{
    public enum CodeType
    {
        None = 0,
        Ansi39 = 1,
        Ansi39x = 2,
        Code_2_of_5 = 3,
        Code25intlv = 4,
        Matrix_2_of_5 = 5,
        Code39 = 6,
        Code39x = 7,
        Code_128_A = 8,
        Code_128_B = 9,
        Code_128_C = 10,
        Code_128auto = 11,
        Code93 = 12,
        Code93x = 13,
        MSI = 14,
        PostNet = 15,
        Codabar = 16,
        EAN_8 = 17,
        EAN_13 = 18,
        UPC_A = 19,
        UPC_E0 = 20,
        UPC_E1 = 21,
        RM4SCC = 22,
        UCCEAN128 = 23,
        QRCode = 24,
        Code49 = 25,
        JapanesePostal = 26,
        Pdf417 = 27,
        EAN128FNC1 = 28,
        RSS14 = 29,
        RSS14Truncated = 30,
        RSS14Stacked = 31,
        RSS14StackedOmnidirectional = 32,
        RSSExpanded = 33,
        RSSExpandedStacked = 34,
        RSSLimited = 35,
        DataMatrix = 36,
        MicroPDF417 = 37,
        IntelligentMail = 64,
        /// <summary>GS1-128 (Code 128 led by FNC1) started in code set B.</summary>
        EAN128_B = 80,
        /// <summary>GS1-128: Code 128 led by FNC1.</summary>
        GS1_128 = 81,
    }

    /// <summary>
    /// The engine's own symbol kinds beyond the symbologies a user picks: the EAN/UPC add-ons and the
    /// 2D components of GS1 composites, which the engine draws next to or above a main symbol.
    /// </summary>
    public static class BarStyle
    {
        public const CodeType SupplementBarCode2 = (CodeType)1000;
        public const CodeType SupplementBarCode5 = (CodeType)1001;
        public const CodeType GS1CompositeCCA = (CodeType)1002;
        public const CodeType GS1CompositeCCB = (CodeType)1003;
    }

    public enum BarCodeDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
        /// <summary>Not turned (LeftToRight).</summary>
        Right = LeftToRight,
        /// <summary>Turned a quarter clockwise (TopToBottom).</summary>
        Left = TopToBottom,
        /// <summary>Turned a quarter counterclockwise (BottomToTop).</summary>
        Top = BottomToTop,
        /// <summary>Turned half round (RightToLeft).</summary>
        Bottom = RightToLeft,
    }

    public enum BarCodeCaptionPosition
    {
        None,
        Below,
        Top,
    }

    public enum GS1CompositeType
    {
        None,
        /// <summary>CC-A component.</summary>
        Basic,
        /// <summary>CC-B component.</summary>
        Full,
    }
}
