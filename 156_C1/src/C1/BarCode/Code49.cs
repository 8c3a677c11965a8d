/*
 * Code 49 barcode whose options feed grouping and group number into each new engine, which always
 * encodes with ASCII.
 */
using System.Text;

namespace C1.BarCode
{
    internal class Code49 : BarCodeBase
    {
        public Code49()
        {
            Code49Options options = new Code49Options();
            // Registers this barcode so option changes mark its engine for rebuild.
            options.SetNotify(this);
            m_Options = options;
        }
        protected override InnerBarCodeBase OnCreateBarCode()
        {
            InnerCode49 barCode = new InnerCode49();

            Code49Options options = (Code49Options)Options;
            barCode.Grouping = options.Grouping;
            barCode.GroupNo = options.Group;
            barCode.Encoding = Encoding.ASCII;

            return barCode;
        }
    }
}
