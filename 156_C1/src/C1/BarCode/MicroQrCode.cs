/*
 * Micro QR barcode that copies error level, version, mask and encoding code page from its options
 * into every rebuilt engine.
 */
namespace C1.BarCode
{
    internal class MicroQRCode : BarCodeBase
    {
        public MicroQRCode()
        {
            MicroQRCodeOptions options = new MicroQRCodeOptions();
            options.SetNotify(this);
            m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            MicroQRCodeOptions options = (MicroQRCodeOptions)Options;

            // The encoding is passed as a code page number rather than as an Encoding object.
            MicroQrCode barCode = new MicroQrCode
            {
                ErrorLevel = options.ErrorLevel, 
                Version = options.Version, 
                Mask = options.Mask,
                EncodingCodePage = options.EncodingCodePage
            };
            return barCode;
        }
    }
}
