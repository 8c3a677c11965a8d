/*
 * Holds one DICT operator: its raw bytes, the OperatorType derived from them, and the operands
 * Dict.Parser attaches. GetDefaultValue supplies the value used when a dict omits an entry.
 */
using System;
using System.Text;

namespace C1.Pdf.Reader.Font.OpenType
{
    internal class Operator
    {
        public byte[] Value { get; private set; }
        public Object DefaultValue { get; private set; }
        public OperatorType Name { get; private set; }
        public Operands Operands { get; set; }

        public Operator(byte[] value)
        {
            Value = value;
            String str = null;
            // The decimal text of each byte is concatenated, so [12, 7] gives "127" and [17] gives
            // "17".
            for (int i = 0; i < value.Length; i++)
            {
                str += value[i].ToString();
            }
            Name = (OperatorType)int.Parse(str);
        }

        /// <summary>
        /// Dict.GetInt parses the ToString text of the value returned here. Entries without a
        /// default return null, IsFixedPitch returns a bool, FontMatrix and FontBBox return
        /// objects, and the rest return integers.
        /// </summary>
        public static object GetDefaultValue(OperatorType Name)
        {
            switch (Name)
            {
                case OperatorType.Unkonwn:
                case OperatorType.Notice:
                case OperatorType.FullName:
                case OperatorType.FamilyName:
                case OperatorType.Weight:
                case OperatorType.Copyright:
                case OperatorType.PostScript:
                case OperatorType.BaseFontName:
                case OperatorType.FontName:
                    return null;
                case OperatorType.IsFixedPitch:
                    return false;
                case OperatorType.UnderlinePosition:
                    return -100;
                case OperatorType.UnderlineThickness:
                    return 50;
                case OperatorType.Charset:
                case OperatorType.Encoding:
                case OperatorType.DefaultWidthX:
                case OperatorType.NominalWidthX:
                case OperatorType.ItalicAngle:
                case OperatorType.PaintType:
                case OperatorType.StrokeWidth:
                case OperatorType.CIDFontVersion:
                case OperatorType.CIDFontRevision:
                case OperatorType.CIDFontType:
                    return 0;
                case OperatorType.CharstringType:
                    return 2;
                case OperatorType.UniqueID:
                case OperatorType.CharStrings:
                case OperatorType.SyntheticBase:
                case OperatorType.UIDBase:
                case OperatorType.FDArray:
                case OperatorType.FDSelect:
                    return null;
                case OperatorType.FontMatrix:
                    // Scales both axes by 0.001 with no translation.
                    return new C1Matrix(0.001, 0, 0, 0.001, 0, 0);
                case OperatorType.FontBBox:
                    return new C1.Win.Interop.Rect(0.0, 0.0, 0.0, 0.0);
                case OperatorType.XUID:
                    return null;
                case OperatorType.Private:
                    return null;
                case OperatorType.BaseFontBlend:
                    return null;
                case OperatorType.ROS:
                    return null;
                case OperatorType.CIDCount:
                    return 8720;
                default:
                    return null;
            }
        }
    }
}
