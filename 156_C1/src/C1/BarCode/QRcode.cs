/*
 * QR Code barcode that picks its engine by model, then copies error level, version, mask, the
 * connection settings and the text encoding onto it.
 */
using System.Text;

namespace C1.BarCode
{
    internal class QRCode : BarCodeBase
    {
        public QRCode()
        {
            QRCodeOptions options = new QRCodeOptions();
            options.SetNotify(this);
            m_Options = options;
        }
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            QRCodeOptions options = (QRCodeOptions)Options;
            InnerQRCode barCode;

            // Model1 gets the Model 1 engine; every other model value falls through to the Model 2
            // engine.
            if (options.Model == QRCodeModel.Model1)
            {
                barCode = new InnerQRCodeMode1();
            }
            else
            {
                barCode = new InnerQRCodeMode2();
            }

            barCode.ErrorLevel = options.ErrorLevel;
            barCode.Version = options.Version;
            barCode.Mask = options.Mask;
            barCode.Connection = options.Connection;
            barCode.ConnectionNo = options.ConnectionNumber;
            barCode.Encoding = options.Encoding;

            return barCode;
        }
    }
}
