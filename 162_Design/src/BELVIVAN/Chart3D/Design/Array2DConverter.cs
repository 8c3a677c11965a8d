/*
 * Converts between a two-dimensional double array and a text form in which commas separate rows
 * and whitespace separates the values within a row, always using the invariant culture. ToString
 * writes the text and ToArray reads it back, padding short rows with zeros up to the widest row.
 * The TypeConverter overrides expose both directions to the designer for string only and hand
 * every other type to the base converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace BELVIVAN.Chart3D.Design
{
    public partial class ProvideAttributeTable : ProvideAttributeTableBase
    {
        private class Array2DConverter : TypeConverter
        {
            /// <summary>
            /// Each value is followed by a space, so {{1,2},{3,4}} becomes "1 2 ,3 4 ". A null
            /// array gives an empty string.
            /// </summary>
            internal static string ToString(double[,] arr)
            {
                StringBuilder sb = new StringBuilder();
                if (arr != null)
                {
                    for (int iX = 0; iX < arr.GetLength(0); iX++)
                    {
                        if (iX > 0) { sb.Append(','); }
                        for (int iY = 0; iY < arr.GetLength(1); iY++)
                        {
                            sb.Append(arr[iX, iY].ToString(CultureInfo.InvariantCulture));
                            sb.Append(' ');
                        }
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Returns null for null or empty text, and also when no row holds any value.
            /// </summary>
            internal static double[,] ToArray(string s)
            {
                if (string.IsNullOrEmpty(s))
                {
                    return null;
                }
                string[] rows = s.Split(',');
                int OuterDim = rows.Length;
                if (OuterDim <= 0)
                {
                    return null;
                }
                List<double>[] lists = new List<double>[OuterDim];
                for(int i=0; i < OuterDim; i++)
                {
                    // An empty row such as the middle one in "1 2,,3" leaves its list null, but it
                    // still counts in OuterDim, so it comes out as a row of zeros.
                    if (string.IsNullOrEmpty(rows[i]))
                    {
                        continue;
                    }
                    // An empty separator array splits on whitespace, and RemoveEmptyEntries drops
                    // the trailing spaces that ToString writes.
                    string[] vals = rows[i].Split(new char[0], StringSplitOptions.RemoveEmptyEntries );
                    lists[i] = new List<double>();
                    for(int j=0; j<vals.Length; j++)
                    {
                        double d = 0;
                        // A token that fails to parse becomes 0 rather than being skipped, which
                        // keeps later values in their columns.
                        if (double.TryParse(vals[j], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        {
                            lists[i].Add(d);
                        }
                        else
                        {
                            lists[i].Add(0);
                        }
                    }
                }
                // The column count is the longest row. For "1 2 3,4" it is 3, and the new array's
                // default zeros fill row 1 as 4 0 0.
                int InnerDim = 0;
                for(int i=0; i<OuterDim; i++)
                {
                    if (null != lists[i])
                    {
                        if (lists[i].Count > InnerDim)
                        {
                            InnerDim = lists[i].Count;
                        }
                    }
                }
                // A whitespace-only row gives an empty list rather than null, so text such as " ,
                // " still reaches this point with InnerDim 0 and yields null.
                if (OuterDim > 0 && InnerDim > 0)
                {
                    double[,] arr = new double[OuterDim, InnerDim];
                    for(int i=0; i<OuterDim; i++)
                    {
                        if (null != lists[i])
                        {
                            for(int j=0; j<lists[i].Count; j++)
                            {
                                arr[i, j] = lists[i][j];
                            }
                        }
                    }
                    return arr;
                }
                return null;
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                if (sourceType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertFrom(context, sourceType);
            }

            // Overrides the CanConvertTo method of TypeConverter.
            // The ITypeDescriptorContext interface provides the context for the
            // conversion. Typically, this interface is used at design time to 
            // provide information about the design-time container.
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            // Overrides the ConvertFrom method of TypeConverter.
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string sValue = value as string;
                // Empty or non-string input is left to the base converter.
                if (false == string.IsNullOrEmpty(sValue) )
                {
                    return ToArray(sValue);
                }
                return base.ConvertFrom(context, culture, value);
            }

            // Overrides the ConvertTo method of TypeConverter.
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    // A value that is not a double[,], including null, falls through to the base
                    // conversion.
                    double[,] sa = value as double[,];
                    if (null != sa)
                    {
                        return ToString(sa);
                    }
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
