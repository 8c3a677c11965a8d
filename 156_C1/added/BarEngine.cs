namespace C1.BarCode
{
    /// <summary>
    /// Engine settings that option objects copy in through UpdateBarEngine (no part holds this class;
    /// the settings the options write are kept here; what the document engines call is in BarEngine.Common.cs,
    /// shared with the WinForms edition). This edition's names: the caption above the symbol, the symbologies
    /// only this edition has (Micro QR Code, Intelligent Mail Package, MaxiCode) and the engine's own symbol kinds.
    /// </summary>
    internal partial class BarEngine
    {
        public int Code128BarAdjust;

        private const BarCodeCaptionPosition CaptionAbove = BarCodeCaptionPosition.Above;

        /// <summary>The matrix symbologies besides QR Code and Data Matrix.</summary>
        private static bool IsOtherMatrixBarcode(CodeType codeType)
        {
            return codeType == CodeType.MicroQRCode;
        }

        /// <summary>The symbologies that are not one row of bars besides the matrix, stacked, 2D and postal ones both editions have.</summary>
        private static bool IsOtherNonBarBarcode(CodeType codeType)
        {
            return codeType == CodeType.IntelligentMailPackage || codeType == (CodeType)BarStyle.cbsMaxiCode;
        }

        /// <summary>The GS1-128 symbologies besides EAN128FNC1 and UCCEAN128: none in this edition.</summary>
        internal static bool IsOtherGs1Code128(CodeType codeType)
        {
            return false;
        }

        private static string SymbologyName(CodeType codeType)
        {
            switch ((BarStyle)codeType)
            {
                case BarStyle.cbsSupplement2: return "2-digit EAN/UPC add-on";
                case BarStyle.cbsSupplement5: return "5-digit EAN/UPC add-on";
                case BarStyle.cbsCCA: return "GS1 composite CC-A";
                case BarStyle.cbsCCB: return "GS1 composite CC-B";
                case BarStyle.cbsMaxiCode: return "MaxiCode";
                default: return codeType.ToString();
            }
        }
    }
}
