/*
 * Holds the formatting and text-placement state shared by chart annotations. A value becomes text
 * by choosing a .NET format specifier from AnnoFormat, or from the manual or default strings. The
 * value is then formatted as a number, as a long in hexadecimal, or as an OLE Automation date, and
 * log axes get power notation first. CalculatedStringFormat and getAnnoExtents describe label
 * layout; the latter computes the bounding box of rotated text from the transform carried in
 * baseAnnoTextRectData.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1ChartBase
{
    /// <summary>
    /// Base class for Chart(2D,3D) Annotations
    /// 
    /// Provides support for date/numeric formatting,
    /// using custom printf style fomatting strings.
    /// </summary>
    public class baseChartAnnotation
    {
        private AnnotationFormatEnum m_annoFormat = AnnotationFormatEnum.NumericGeneral;
        private string m_annoFormatString = "";
        private string m_annoDefaultFormatString = "";
        private int m_annoRotation;
        private bool m_annoVerticalText = false;

        // displays and/or sets Annotation Rotation
        public int AnnotationRotation
        {
            get { return m_annoRotation; }
            // C#'s remainder keeps the sign, so 400 becomes 40 and -450 becomes -90. Negative
            // rotations stay negative, and getAnnoExtents treats them separately.
            set { m_annoRotation = value % 360; }
        }

        // controls if and how data values are converted to string representations (base for labels or legends).
        public virtual AnnotationFormatEnum AnnoFormat
        {
            get { return m_annoFormat; }
            set { m_annoFormat = value; }
        }
        
        // indicates the printf style formatting string to use.
        public virtual string AnnoFormatString
        {
            get { return m_annoFormatString; }
            set { m_annoFormatString = value; }
        }

        // indicates that text is written vertically.
        public virtual bool AnnoVerticalText
        {
            get { return m_annoVerticalText; }
            set { m_annoVerticalText = value; }
        }

        // indicates the printf style formatting string to use when the format is DateManual of NumericManual; but no specific string has been set.
        public virtual string DefaultAnnoFormatString
        {
            get { return m_annoDefaultFormatString; }
            set { m_annoDefaultFormatString = value; }
        }

        /// <summary>
        /// Each read builds a new StringFormat, which is IDisposable and owned by the caller.
        /// </summary>
        public virtual StringFormat CalculatedStringFormat
        {
            get
            {
                StringFormat sf =
                    new StringFormat(StringFormatFlags.NoClip);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Near;
                if (m_annoVerticalText)
                    sf.FormatFlags |= StringFormatFlags.DirectionVertical;
                return sf;
            }
        }

        /// <summary>
        /// Formats a log-axis value as a power of the base, and a negative logbase skips straight
        /// to ordinary formatting. A base of e or at most 1 uses the natural log and "e**n", and
        /// other non-integer bases give "base**n". Integer bases above 1 fall through to normal
        /// formatting unless a manual string with "{0}" is set. Example: av=100 with base e gives
        /// round(ln 100)=5, so "e**5".
        /// </summary>
        public virtual string getAnnoFormatString(double av, double logbase)
        {
            string ret = null;
            if(logbase >= 0)
            {
                String lb_fmt="e**{0}";
                bool lbok=(logbase <= 1 || logbase == Math.E);
                bool isman=(m_annoFormat == AnnotationFormatEnum.NumericManual);
                bool hasfmt=(isman && m_annoFormatString != null && m_annoFormatString.Length > 0);
                if(isman)
                {
                    if(hasfmt)
                    {
                        // A manual string containing "{0}" receives the rounded exponent. A manual
                        // string without it clears lb_fmt, so neither power form applies and the
                        // value goes through ordinary formatting with that string.
                        if(m_annoFormatString.IndexOf("{0}") >= 0)
                        {
                            int power = (int) Math.Round(lbok?(Math.Log(av)):(Math.Log(av,logbase)));
                            try 
                            {
                                ret = string.Format(m_annoFormatString,power);
                            } catch {
                                // When the manual string fails to format, a base treated as
                                // natural yields the base's text followed by "**n". For other
                                // bases, ret stays null.
                                if (lbok)
                                    ret = string.Format(logbase.ToString()+lb_fmt.Substring(1),power);
                            }
                        } else lb_fmt = null;
                    }
                }
                if(lbok && ret == null && lb_fmt != null)
                {
                    int power = (int) Math.Round(Math.Log(av));
                    ret = string.Format(lb_fmt,power);
                } else if( (! hasfmt) && logbase != Math.Round(logbase) )
                {
                    // Reached for non-integer bases such as 2.5 without a manual string. Example:
                    // av=15.625 gives log base 2.5 of 3, so "2.5**3".
                    if(ret == null)
                    {
                        int power = (int) Math.Round(Math.Log(av,logbase));
                        ret = string.Format("{0}**{1}",logbase,power);
                    }
                }
            }
            // Non-log values, and log cases that produced no text, use the ordinary format path.
            if(ret == null)
                ret = getAnnoFormatString(av);
            return ret;
        }

        public virtual string getAnnoFormatString(float av)
        {
            return getAnnoFormatString((double)av);
        }

        /// <summary>
        /// Maps AnnoFormat to a standard .NET format specifier. Manual formats use
        /// AnnoFormatString, then DefaultAnnoFormatString, then "g", and values not listed,
        /// including Default, yield "g". The specifier "r" means round-trip for numbers but RFC1123
        /// for dates.
        /// </summary>
        public virtual string getAnnoFormattingString()
        {
            AnnotationFormatEnum af = m_annoFormat;
            string s="g";
            switch(af)
            {
                case AnnotationFormatEnum.NumericManual:
                case AnnotationFormatEnum.DateManual:
                    if (m_annoFormatString.Length > 0)
                        s = m_annoFormatString;
                    else if (m_annoDefaultFormatString.Length > 0)
                        s = m_annoDefaultFormatString;
                    break;
                case AnnotationFormatEnum.NumericCurrency:
                    s = "c";
                    break;
                case AnnotationFormatEnum.NumericGeneral:
                    s = "g";
                    break;
                case AnnotationFormatEnum.NumericExponential:
                    s = "e";
                    break;
                case AnnotationFormatEnum.NumericPercentage:
                    s = "p";
                    break;
                case AnnotationFormatEnum.NumericRoundtrip:
                    s = "r";
                    break;
                case AnnotationFormatEnum.NumericHexadecimal:
                    s = "x";
                    break;
                case AnnotationFormatEnum.DateShort:
                    s = "d";
                    break;
                case AnnotationFormatEnum.DateLong:
                    s = "D";
                    break;
                case AnnotationFormatEnum.DateFullShortTime:
                    s = "f";
                    break;
                case AnnotationFormatEnum.DateFull:
                    s = "F";
                    break;
                case AnnotationFormatEnum.DateGeneralShortTime:
                    s = "g";
                    break;
                case AnnotationFormatEnum.DateGeneral:
                    s = "G";
                    break;
                case AnnotationFormatEnum.DateMonth:
                    s = "m";
                    break;
                case AnnotationFormatEnum.DateRFC1123:
                    s = "r";
                    break;
                case AnnotationFormatEnum.DateSortable:
                    s = "s";
                    break;
                case AnnotationFormatEnum.DateShortTime:
                    s = "t";
                    break;
                case AnnotationFormatEnum.DateLongTime:
                    s = "T";
                    break;
                case AnnotationFormatEnum.DateUniversalSortable:
                    s = "u";
                    break;
                case AnnotationFormatEnum.DateUniversal:
                    s = "U";
                    break;
                case AnnotationFormatEnum.DateYear:
                    s = "y";
                    break;
            }
            return s;
        }

        public virtual string getAnnoFormatString(double av)
        {
            AnnotationFormatEnum af = m_annoFormat;
            string s = getAnnoFormattingString();
            if (af == AnnotationFormatEnum.Default && "xX".IndexOf(s.Substring(0, 1)) >= 0)
            {
                af = AnnotationFormatEnum.NumericHexadecimal;
            }
            switch (af)
            {

                case AnnotationFormatEnum.Default:
				case AnnotationFormatEnum.NumericManual:
                case AnnotationFormatEnum.NumericCurrency:
                case AnnotationFormatEnum.NumericGeneral:
                case AnnotationFormatEnum.NumericExponential:
                case AnnotationFormatEnum.NumericPercentage:
                case AnnotationFormatEnum.NumericRoundtrip:
                    try
                    {
                        // Numeric formats pass the specifier to double.ToString. A specifier that
                        // throws falls back to the default ToString.
                        s = av.ToString(s);
                    }
                    catch (System.Exception)
                    {
                        s = av.ToString();
                    }
                    break;
                case AnnotationFormatEnum.NumericHexadecimal:
                    {
                        // Hexadecimal formatting needs an integer, so the value is truncated
                        // toward zero first: 255.9 becomes 255, and "x" gives "ff".
                        long lv = (long)av;
                        try
                        {
                            s = lv.ToString(s);
                        }
                        catch (System.Exception)
                        {
                            s = av.ToString();
                        }
                        break;
                    }

                case AnnotationFormatEnum.DateManual:
                case AnnotationFormatEnum.DateShort:
                case AnnotationFormatEnum.DateLong:
                case AnnotationFormatEnum.DateFullShortTime:
                case AnnotationFormatEnum.DateFull:
                case AnnotationFormatEnum.DateGeneralShortTime:
                case AnnotationFormatEnum.DateGeneral:
                case AnnotationFormatEnum.DateMonth:
                case AnnotationFormatEnum.DateRFC1123:
                case AnnotationFormatEnum.DateSortable:
                case AnnotationFormatEnum.DateShortTime:
                case AnnotationFormatEnum.DateLongTime:
                case AnnotationFormatEnum.DateUniversalSortable:
                case AnnotationFormatEnum.DateUniversal:
                case AnnotationFormatEnum.DateYear:
                    try
                    {
                        // Date formats read the double as an OLE Automation date, with the
                        // fraction as time of day; for example 1.5 is 31 Dec 1899 12:00. Values
                        // outside FromOADate's range produce the localized "InvalidDate" text.
                        s = DateTime.FromOADate(av).ToString(s);
                    }
                    catch (System.Exception)
                    {
                        s = C1.Util.Localization.C1Localizer.GetString("InvalidDate");
                    }
                    break;
            }
            return s;
        }

        /// <summary>
        /// Input to getAnnoExtents: the anchor pfRot, the unrotated text rectangle rf, the rotation
        /// matrix m, and the centering or start-anchoring flags. The constructor creates an
        /// identity Matrix that Dispose releases. Because this is a struct, copies share that
        /// Matrix, so disposing one copy disposes it for all.
        /// </summary>
        public struct baseAnnoTextRectData
        {
            public bool atStart;
            public PointF pfRot;
            public RectangleF rf;
            public Matrix m;
            public bool half;

            public baseAnnoTextRectData(bool atStart, PointF pfRot, RectangleF rf)
            {
                this.atStart = atStart;
                this.pfRot = pfRot;
                this.rf = rf;
                this.m = new Matrix();
                this.half = false;
            }
            public void Dispose()
            {
                if (m != null)
                    m.Dispose();
            }
        };


        /// <summary>
        /// Treats the first two matrix elements as cos and sin, so the rotated box is
        /// |w·cos|+|h·sin| wide and |w·sin|+|h·cos| tall. Example: w=100, h=20 at 90° (cos 0, sin
        /// 1) gives 20 by 100.
        /// </summary>
        public RectangleF getAnnoExtents(baseAnnoTextRectData atd)
        {
            float[] es = atd.m.Elements;
            SizeF sz = atd.rf.Size;
            float ide0 = sz.Width * es[0];
            float ide1 = sz.Width * es[1];
            float ide2 = sz.Height * es[0];
            float ide3 = sz.Height * es[1];
            RectangleF ret = new RectangleF(atd.pfRot.X, atd.pfRot.Y,
                Math.Abs(ide0) + Math.Abs(ide3),
                Math.Abs(ide1) + Math.Abs(ide2));
            // With half set, the box is centered on pfRot and rotation sign is ignored.
            if (atd.half)
            {
                ret.X -= 0.5f * ret.Width;
                ret.Y -= 0.5f * ret.Height;
                return ret;
            }
            // Otherwise the box is shifted so the text starts or ends at pfRot, centered across
            // the line, with separate offsets for negative rotations. Example at 0°: atStart gives
            // X unchanged and Y-h/2, while the end case gives X-w and Y-h/2.
            if (atd.atStart)
            {
                if (m_annoRotation >= 0)
                {
                    ret.X += Math.Min(0f, ide0) - Math.Abs(ide3) / 2;
                    ret.Y += Math.Min(0f, ide1) - Math.Abs(ide2) / 2;
                }
                else
                {
                    ret.X += ide3 / 2;
                    ret.Y += ide1 - ide2 / 2;
                }
            }
            else
            {
                if (m_annoRotation >= 0)
                {
                    ret.X += Math.Min(-ide0, 0f) - Math.Abs(ide3) / 2;
                    ret.Y += Math.Min(-ide1, 0f) - Math.Abs(ide2) / 2;
                }
                else
                {
                    ret.X -= ide0 - ide3 / 2;
                    ret.Y += ide2 / 2;
                }
            }
            return ret;
        }
    }
}
