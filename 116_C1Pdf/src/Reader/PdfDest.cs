/*
 * Resolves a PDF link destination into a page and a view. Parse accepts either an explicit
 * destination array or a name. It looks a name up in the catalog's /Dests dictionary or in the
 * /Dests name tree through the parser. It then maps the first array element to a PdfPage and reads
 * the numeric view parameters by position.
 */
using System.Collections.Generic;

namespace C1.Pdf.Reader
{
    class PdfDest
    {
        /// <summary>
        /// A parameter that the view type does not use, or that is given as a non-number such as a
        /// PDF null, stays null.
        /// </summary>
        public PdfPage Page;
        public string View;
        public double? Zoom;
        public double? Left;
        public double? Top;
        public double? Right;
        public double? Bottom;

        private PdfDest() { }

        /// <summary>
        /// Returns null when the index is past the end or the element is not a number, so trailing
        /// parameters may be omitted.
        /// </summary>
        private static double? GetDouble(List<object> l, int i)
        {
            if (i >= l.Count) return null;

            double d;
            if (Util.TryParseDouble(l[i], out d)) return d;
            return null;
        }

        public static PdfDest Parse(PdfParser parser, object obj)
        {
            var po = obj as PdfObject;
            if (po != null) obj = po.Content;

            List<object> l = obj as List<object>;
            if (l == null)
            {
                // A name object loses its leading slash here, and a byte string is converted to
                // text, so both forms end up as the bare key.
                var name = obj as string;
                if (name == null)
                {
                    var b = obj as byte[];
                    if (b == null) return null;
                    name = PdfParser.GetString(b);
                }
                else
                    name = name.Substring(1);

                if (string.IsNullOrEmpty(name)) return null;

                // Without a name dictionary, the catalog /Dests dictionary is searched with the
                // slash restored; its entries must be dictionaries holding the array under /D.
                // With a name dictionary, only its /Dests name tree is searched. An entry there
                // can be the array itself, or an object whose /D or own content is the array.
                if (parser.NameDict == null)
                {
                    if (parser.Dests == null) return null;
                    object r;
                    if (!parser.Dests.TryGetValue("/" + name, out r)) return null;

                    var d = r as Dictionary<string, object>;
                    if (d == null) return null;

                    object obj2;
                    if (!d.TryGetValue("/D", out obj2)) return null;

                    l = obj2 as List<object>;
                }
                else
                {
                    var dests = parser.NameDict.GetNameTree("/Dests");
                    if (dests == null) return null;

                    object r;
                    if (!dests.TryGetValue(name, out r)) return null;

                    l = r as List<object>;
                    if (l == null)
                    {
                        po = r as PdfObject;
                        if (po == null) return null;

                        l = po.GetList("/D");
                        if (l == null)
                            l = po.Content as List<object>;
                    }
                }
            }

            if (l == null || l.Count < 2) return null;

            PdfPage pg = null;
            var pgRef = l[0] as PdfObject;
            if (pgRef != null)
            {
                // An indirect page reference must match a known page. A plain integer is taken as
                // a zero-based page index and must be in range.
                if (!parser.PagesDict.TryGetValue(pgRef, out pg)) return null;
            }
            else
            {
                int pn;
                if (Util.TryParseInt(l[0], out pn) && pn >= 0 && pn < parser.Pages.Count)
                    pg = parser.Pages[pn];
            }
            if (pg == null) return null;

            var dt = l[1] as string;
            var r2 = new PdfDest() { Page = pg, View = dt };
            // Parameters are read by position for each view type; /FitR lists left, bottom, right,
            // top. /Fit, /FitB and unrecognized types return a destination with only Page and View
            // set.
            switch (dt)
            {
                case "/XYZ":
                    r2.Left = GetDouble(l, 2);
                    r2.Top = GetDouble(l, 3);
                    r2.Zoom = GetDouble(l, 4);
                    break;
                case "/FitH":
                    r2.Top = GetDouble(l, 2);
                    break;
                case "/FitV":
                    r2.Left = GetDouble(l, 2);
                    break;
                case "/FitR":
                    r2.Left = GetDouble(l, 2);
                    r2.Bottom = GetDouble(l, 3);
                    r2.Right = GetDouble(l, 4);
                    r2.Top = GetDouble(l, 5);
                    break;
                case "/FitBH":
                    r2.Top = GetDouble(l, 2);
                    break;
                case "/FitBV":
                    r2.Left = GetDouble(l, 2);
                    break;
            }

            return r2;
        }
    }
}
