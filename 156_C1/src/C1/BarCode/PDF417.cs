/*
 * PDF417 barcode whose options supply error level, columns, rows, type and text encoding to each
 * newly built engine.
 */
using System.Text;

namespace C1.BarCode
{
    internal class PDF417 : BarCodeBase
    {
        public PDF417()
        {
            PDF417Options options = new PDF417Options();
            // Option changes reach this barcode through SetNotify and force a rebuild before the
            // next sizing or render.
            options.SetNotify(this);
            m_Options = options;
        }
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            InnerPDF417 barCode = new InnerPDF417();

            PDF417Options options = (PDF417Options)Options;
            barCode.ErrorLevel = options.ErrorLevel;
            barCode.Col = options.Column;
            barCode.Row = options.Row;
            barCode.Type = options.Type;
            barCode.Encoding = options.Encoding;

            return barCode;
        }
    }
}
