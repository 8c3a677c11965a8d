/*
 * Chart series that draws a fitted trend line. Its fitting settings (fit type, order, sample count
 * and x range) live in a TrendLineCalculator owned by the series, and the coefficients are read
 * back from it. Defaults of Linear, order 2, 200 samples and NaN limits appear both in the
 * ShouldSerialize methods used by the designer and in the defaults passed to the writer in
 * PropsTable, and the two sets must stay equal. MinxMaxxDoubleConverter shows a NaN limit as
 * "(Auto)" and turns that text, blank or unparsable input back into NaN.
 */
using System;
using System.Reflection;
using C1.Chart;
using C1.Win.Document.FlexChart;
using C1.Win.Document.Serialization;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// Represents chart's trend line.
    /// </summary>
    public class TrendLine : Series
    {
        /// <summary>
        /// Backs every fitting property; it is only assigned in the constructor, so
        /// TrendLineCalculator returns the same object for the life of the series.
        /// </summary>
        TrendLineCalculator _calc;
        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        public TrendLine()
        {
            _calc = new TrendLineCalculator();
        }

        /// <summary>
        /// Gets or sets the fit type of trend line.
        /// </summary>
        [
        C1Description("TrendLine.FitType", "Gets or sets the fit type of trend line."),
        C1Category("TrendLine")
        ]
        public FitType FitType
        {
            get
            {
                return _calc.FitType;
            }
            set
            {
                _calc.FitType = value;
            }
        }

        /// <summary>
        /// Gets or sets the order of trend line. The order defines number of terms in polynom equation.
        /// </summary>
        [
        C1Description("TrendLine.Order", "Gets or sets the order of trend line. The order defines number of terms in polynom equation."),
        C1Category("TrendLine")
        ]
        public int Order
        {
            get
            {
                // Order 2 is the default that neither ShouldSerializeOrder nor the writer saves.
                return _calc.Order;
            }
            set
            {
                _calc.Order = value;
            }
        }

        /// <summary>
        /// Gets or sets the sample count for function calculation.
        /// </summary>
        [
        C1Description("TrendLine.SampleCount", "Gets or sets the sample count for function calculation."),
        C1Category("TrendLine")
        ]
        public int SampleCount
        {
            get
            {
                return _calc.SampleCount;
            }
            set
            {
                _calc.SampleCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimal x-value.
        /// </summary>
        [
        C1Description("TrendLine.MinX", "Gets or sets the minimal x-value."),
        C1Category("TrendLine"),
        System.ComponentModel.DefaultValue(Double.NaN),
        System.ComponentModel.TypeConverter(typeof(MinxMaxxDoubleConverter))
        ]
        public double MinX
        {
            get
            {
                // NaN is the declared default and is shown as "(Auto)" by the converter.
                return _calc.MinX;
            }
            set
            {
                _calc.MinX = value;
            }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMinX()
        {
            // NaN never equals itself, so the default test must use IsNaN; any real number is
            // saved.
            return !double.IsNaN(MinX);
        }

        /// <summary>
        /// Gets or sets the maximal x-value.
        /// </summary>
        [
        C1Description("TrendLine.MaxX", "Gets or sets the maximal x-value."),
        C1Category("TrendLine"),
        System.ComponentModel.TypeConverter(typeof(MinxMaxxDoubleConverter))
        ]
        public double MaxX
        {
            get
            {
                // Unlike MinX it carries no DefaultValue attribute, so ShouldSerializeMaxX alone
                // marks NaN as its default.
                return _calc.MaxX;
            }
            set
            {
                _calc.MaxX = value;
            }
        }
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeMaxX()
        {
            return !double.IsNaN(MaxX);
        }

        /// <summary>
        /// Gets the coefficients of equation.
        /// </summary>
        [
        C1Description("TrendLine.Coefficients", "Gets the coefficients of equation.")
        ]
        [System.ComponentModel.Browsable(false)]
        public double[] Coefficients
        {
            get
            {
                // Hidden from the property grid and read-only; the values come from the
                // calculator.
                return _calc.Coeffs;
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeFitType()
        {
            // Linear must match the default passed to WriteEnum in PropsTable.
            return FitType != FitType.Linear;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeOrder()
        {
            // 2 must match the default passed to WriteInt for Order.
            return Order != 2;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeSampleCount()
        {
            // 200 must match the default passed to WriteInt for SampleCount.
            return SampleCount != 200;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        /// <returns>The newly created instance of the <see cref="TrendLine"/> class</returns>
        public override object CreateSame()
        {
            return new TrendLine();
        }

        /// <summary>
        /// After the base copy, the target's TrendLineCalculator is set from this series'
        /// calculator, which carries the fit settings, instead of copying each property as
        /// AssignFrom does.
        /// </summary>
        public override void CopyTo(Document.FlexChart.Series dst)
        {
            base.CopyTo(dst);

            dst.TrendLineCalculator = TrendLineCalculator;
        }

        internal TrendLineCalculator TrendLineCalculator
        {
            get { return _calc; }
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        /// <summary>
        /// Report serialization table in which each entry pairs a writer with a reader. The writer
        /// gets the current value and the default, and the reader sets the property from the
        /// stream.
        /// </summary>
        internal class PropsTable : PropsTable<TrendLine>
        {
            private const string c_FitType = "FitType";
            private const string c_Order = "Order";
            private const string c_SampleCount = "SampleCount";
            private const string c_MinX = "MinX";
            private const string c_MaxX = "MaxX";

            public PropsTable()
            {
                RegisterProp(c_FitType,
                    delegate (C1WriterBase w, TrendLine o)
                    {
                        w.WriteEnum(c_FitType, o.FitType, FitType.Linear);
                    },
                    delegate (C1ReaderBase r, TrendLine o)
                    {
                        o.FitType = r.ReadEnum<FitType>();
                    });
                RegisterProp(c_Order,
                    delegate (C1WriterBase w, TrendLine o)
                    {
                        w.WriteInt(c_Order, o.Order, 2);
                    },
                    delegate (C1ReaderBase r, TrendLine o)
                    {
                        o.Order = r.ReadInt();
                    });
                RegisterProp(c_SampleCount,
                    delegate (C1WriterBase w, TrendLine o)
                    {
                        w.WriteInt(c_SampleCount, o.SampleCount, 200);
                    },
                    delegate (C1ReaderBase r, TrendLine o)
                    {
                        o.SampleCount = r.ReadInt();
                    });
                RegisterProp(c_MinX,
                    delegate (C1WriterBase w, TrendLine o)
                    {
                        w.WriteDouble(c_MinX, o.MinX, double.NaN);
                    },
                    delegate (C1ReaderBase r, TrendLine o)
                    {
                        o.MinX = r.ReadDouble();
                    });
                RegisterProp(c_MaxX,
                    delegate (C1WriterBase w, TrendLine o)
                    {
                        w.WriteDouble(c_MaxX, o.MaxX, double.NaN);
                    },
                    delegate (C1ReaderBase r, TrendLine o)
                    {
                        o.MaxX = r.ReadDouble();
                    });
            }
        }

        /// <summary>
        /// One table serves every TrendLine and is returned by GetPropsTable.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);

            // base.AssignFrom runs for any source, but the fit settings are copied only from
            // another TrendLine; other series types leave them as they are.
            TrendLine o = source as TrendLine;
            if (o == null)
            {
                return;
            }

            this.FitType = o.FitType;
            this.Order = o.Order;
            this.SampleCount = o.SampleCount;
            this.MaxX = o.MaxX;
            this.MinX = o.MinX;
        }
    }

    /// <summary>
    /// Designer converter for the x limits, where NaN means automatic. NaN is its only standard
    /// value, so the drop-down offers just "(Auto)".
    /// </summary>
    internal class MinxMaxxDoubleConverter : System.ComponentModel.DoubleConverter
    {
        const string AutoString = "(Auto)";

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value == null)
            {
                return double.NaN;
            }

            // Strings give NaN when they are exactly "(Auto)", empty, or fail to parse, e.g. "abc"
            // yields NaN instead of an error, while "12.5" parses with the given culture.
            // Non-string values go to DoubleConverter and may throw.
            if (value is string)
            {
                string s = value as string;
                if (s == AutoString)
                {
                    return double.NaN;
                }

                try
                {
                    return string.IsNullOrEmpty(s) ? double.NaN : base.ConvertFrom(context, culture, value);
                }
                catch
                {
                    return double.NaN;
                }
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only NaN converted to a string gets the special text; every other value or target
            // type uses the base formatting.
            if (value is double && destinationType == typeof(string) && Double.IsNaN((double)value))
            {
                return AutoString;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext ctx)
        {
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(new double[] { double.NaN });
        }
    }
}
