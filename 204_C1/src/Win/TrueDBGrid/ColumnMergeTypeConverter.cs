using System;
using System.Globalization;
using System.ComponentModel;


namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Type converter for the ColumnMergeEnum type.
    /// </summary>
    public class ColumnMergeTypeConverter : EnumConverter
    {
        /// <summary>
        /// Initializes a new instance of ColumnMergeTypeConverter for ColumnMergeTypeEnum type.
        /// </summary>
        public ColumnMergeTypeConverter()
            : base(typeof(ColumnMergeEnum))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            // The string "True" maps to Free; "False" and text that is not a boolean fall through
            // to the enum parse.
            if (obj is string)
            {
                string s = (string)obj;
                try
                {
                    // support <MergeType>True</MergeType>
                    if (Convert.ToBoolean(s)) return ColumnMergeEnum.Free;
                }
                catch
                {
                    // conversion error - let EnumConveter process it
                }
            }
            return base.ConvertFrom(ctx, ci, obj);
        }
    }
}
