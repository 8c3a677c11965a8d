using System;
using C1.BarCode;

namespace BarCodeExample
{
    /// <summary>
    /// Encodes "HELLO 123" as QR Code, PDF417 and MaxiCode and a GTIN as GS1 DataBar (RSS-14) and GS1-128 with the encoders the
    /// barcode control draws from, and prints QR Code's module matrix and the other symbols' sizes. The control and
    /// its engines take WPF types, which Mono lacks, so the encoders are used directly.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string text = args.Length > 0 ? args[0] : "HELLO 123";
            string gtin = args.Length > 1 ? args[1] : "0123456789012";
            try
            {
                InnerQRCodeCore qr = new InnerQRCodeCore { Value = text, ErrorLevel = QRCodeErrorLevel.Medium };
                qr.CodeConv();
                bool[,] modules = qr.DrawBar();
                Console.WriteLine("QR Code \"{0}\": {1} x {2} modules (version {3}, mask {4})",
                    text, modules.GetLength(1), modules.GetLength(0), qr.SymbolVersion, qr.SymbolMask);
                for (int y = 0; y < modules.GetLength(0); y++)
                {
                    char[] line = new char[modules.GetLength(1) * 2];
                    for (int x = 0; x < modules.GetLength(1); x++)
                    {
                        line[x * 2] = line[x * 2 + 1] = modules[y, x] ? '#' : ' ';
                    }
                    Console.WriteLine("  " + new string(line));
                }

                InnerRSS14Core rss = new InnerRSS14Core { Value = gtin };
                rss.CodeConv();
                bool[,] row = rss.DrawBar();
                Console.WriteLine("RSS-14 \"{0}\": {1} x {2} modules ({3} modules high), {4}",
                    gtin, row.GetLength(1), row.GetLength(0), InnerRSS14Core.SymbolHeight, rss.Label);

                // GS1-128: the leading FNC1, then application identifier (01) and the GTIN.
                InnerCode128Core gs1 = new InnerCode128Core { Fnc1Start = true };
                gs1.CodeConv(System.Text.Encoding.ASCII.GetBytes("01" + rss.Gtin));
                Console.WriteLine("GS1-128 \"(01){0}\": {1} x 1 modules", rss.Gtin, gs1.ModuleCount);

                // PDF417 at error correction level 2, columns and rows picked from the length.
                InnerPDF417Core pdf = new InnerPDF417Core { Value = text, ErrorLevel = 2 };
                pdf.CodeConv();
                bool[,] rows = pdf.DrawBar();
                Console.WriteLine("PDF417 \"{0}\": {1} x {2} modules ({3} data columns, {4} rows, each {5} modules high)",
                    text, rows.GetLength(1), rows.GetLength(0), pdf.SymbolColumn, pdf.SymbolRow, InnerPDF417Core.RowHeight);

                // MaxiCode mode 4: 33 rows of hexagonal modules, 30 and 29 a row, around the finder.
                InnerMaxiCodeCore maxi = new InnerMaxiCodeCore { Value = text, Mode = MaxiCodeMode.Mode4 };
                maxi.CodeConv();
                bool[,] hexagons = maxi.DrawBar();
                Console.WriteLine("MaxiCode \"{0}\": {1} x {2} modules (mode {3}, {4} codewords)",
                    text, hexagons.GetLength(1), hexagons.GetLength(0), (int)maxi.Mode, maxi.Codewords.Length);
                return 0;
            }
            catch (BarCodeException ex)
            {
                Console.Error.WriteLine("Cannot encode: " + ex.Message);
                return 1;
            }
        }
    }
}
