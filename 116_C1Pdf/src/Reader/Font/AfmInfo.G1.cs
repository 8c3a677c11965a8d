/*
 * Builds, once per process, a static lookup from each of the fourteen standard PDF font names to
 * an AfmInfo made by its matching Create method.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;  

 namespace C1.Pdf.Reader.Font
{
    internal partial class AfmInfo
    {

        /// <summary>
        /// Runs before the type is first used, so s_Infos is full before any member reads it.
        /// </summary>
        static AfmInfo()
        {
            // The default comparer makes lookups case-sensitive, and Add throws on a repeated key,
            // so each name must stay unique.
            s_Infos = new Dictionary<string, AfmInfo>();
            s_Infos.Add("Courier-Bold", CreateCourierBold());
            s_Infos.Add("Courier-BoldOblique", CreateCourierBoldOblique());
            s_Infos.Add("Courier-Oblique", CreateCourierOblique());
            s_Infos.Add("Courier", CreateCourier());
            s_Infos.Add("Helvetica-Bold", CreateHelveticaBold());
            s_Infos.Add("Helvetica-BoldOblique", CreateHelveticaBoldOblique());
            s_Infos.Add("Helvetica-Oblique", CreateHelveticaOblique());
            s_Infos.Add("Helvetica", CreateHelvetica());
            s_Infos.Add("Symbol", CreateSymbol());
            s_Infos.Add("Times-Bold", CreateTimesBold());
            s_Infos.Add("Times-BoldItalic", CreateTimesBoldItalic());
            s_Infos.Add("Times-Italic", CreateTimesItalic());
            s_Infos.Add("Times-Roman", CreateTimesRoman());
            s_Infos.Add("ZapfDingbats", CreateZapfDingbats());
        }
    }
}
