// The WinForms edition's part of the barcode engine: the engine itself (settings, symbology families, caption,
// measuring/drawing on an IDrawingDevice, the encoding through 156's encoders) is 156's added/BarEngine.Common.cs,
// read by the shared-source step with this edition's geometry; here are the names this edition spells otherwise
// (added/BarCode/Enums.cs): the caption above the symbol as Top, the GS1-128 names EAN128_B and GS1_128, and the
// engine's own symbol kinds as BarStyle's constants.
namespace C1.BarCode
{
    internal partial class BarEngine
    {
        private const BarCodeCaptionPosition CaptionAbove = BarCodeCaptionPosition.Top;

        /// <summary>The matrix symbologies besides QR Code and Data Matrix: none in this edition.</summary>
        private static bool IsOtherMatrixBarcode(CodeType codeType)
        {
            return false;
        }

        /// <summary>The symbologies that are not one row of bars besides the matrix, stacked, 2D and postal ones: none in this edition.</summary>
        private static bool IsOtherNonBarBarcode(CodeType codeType)
        {
            return false;
        }

        /// <summary>The GS1-128 symbologies besides EAN128FNC1 and UCCEAN128.</summary>
        internal static bool IsOtherGs1Code128(CodeType codeType)
        {
            return codeType == CodeType.GS1_128 || codeType == CodeType.EAN128_B;
        }

        private static string SymbologyName(CodeType codeType)
        {
            switch (codeType)
            {
                case BarStyle.SupplementBarCode2: return "2-digit EAN/UPC add-on";
                case BarStyle.SupplementBarCode5: return "5-digit EAN/UPC add-on";
                case BarStyle.GS1CompositeCCA: return "GS1 composite CC-A";
                case BarStyle.GS1CompositeCCB: return "GS1 composite CC-B";
                default: return codeType.ToString();
            }
        }
    }
}
