/*
 * GS1-128 barcode with FNC1 that maps its DPI, bar adjust and module size options onto a new
 * engine at each rebuild, encoding in ASCII.
 */
using System.Text;

namespace C1.BarCode
{
    internal class EAN128FNC1 : BarCodeBase
    {
        public EAN128FNC1()
        {
            Ean128Fnc1Options ean128Fnc1Options = new Ean128Fnc1Options();
            ean128Fnc1Options.SetNotify(this);
            m_Options = ean128Fnc1Options;
        }

        protected override InnerBarCodeBase OnCreateBarCode()
        {
            Ean128Fnc1Options ean128Fnc1Options = (Ean128Fnc1Options)Options;

            InnerEAN128FNC1 barCode = new InnerEAN128FNC1();
            // Explicit sizing needs both Dpi and ModuleSize nonzero. Otherwise it uses 96 dpi, a
            // module size of -1 (which ConvertModuleSize leaves unconverted) and no bar adjust, so
            // BarAdjust set alone has no effect.
            if (ean128Fnc1Options.Dpi != 0 && ean128Fnc1Options.ModuleSize != 0)
            {
                barCode.DpiX = barCode.DpiY = ean128Fnc1Options.Dpi;
                barCode.InnerModuleSize = ean128Fnc1Options.ModuleSize;
                barCode.BarAdjustX = ean128Fnc1Options.BarAdjust;
            }
            else
            {
                barCode.DpiX = barCode.DpiY = 96;
                barCode.InnerModuleSize = -1;
                barCode.BarAdjustX = 0;
            }

            barCode.MinHeight = -1;
            barCode.Encoding = Encoding.ASCII;

            return barCode;
        }
    }
}
