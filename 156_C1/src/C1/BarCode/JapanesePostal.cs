/*
 * Japanese postal barcode without options; its engine encodes in ASCII.
 */
using System.Text;

namespace C1.BarCode
{
    internal class JapanesePostal : BarCodeBase
    {
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            return new InnerYubin { Encoding = Encoding.ASCII };
        }
    }
}
