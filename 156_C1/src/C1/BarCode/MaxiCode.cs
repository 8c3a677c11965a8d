/*
 * MaxiCode barcode whose options supply only the mode to each new engine; the encoding stays at
 * the engine's own default.
 */
namespace C1.BarCode
{
    internal class MaxiCode : BarCodeBase
    {
        public MaxiCode()
        {
            MaxiCodeOptions options = new MaxiCodeOptions();
            options.SetNotify(this);
            m_Options = options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            MaxiCodeOptions options = (MaxiCodeOptions)Options;

            InnerMaxiCode barCode = new InnerMaxiCode { Mode = options.Mode };
            return barCode;
        }
    }
}
