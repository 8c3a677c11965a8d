using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using BELVIVAN.Document.Serialization;

namespace BELVIVAN.Report.Chart
{
    /// <summary>
    /// Computes regression lines that can be added to a <see cref="FlexChart"/>.
    /// </summary>
    public class TrendLine : Series
    {
        /// <summary>
        /// All settings live in this calculator rather than in fields of the series, so the
        /// properties below only forward to it and the regression always uses their current values.
        /// </summary>
        private C1.Chart.TrendLineCalculator _calc;

        /// <summary>
        /// Initializes a new instance of the <see cref="TrendLine"/> class.
        /// </summary>
        public TrendLine()
        {
            _calc = new C1.Chart.TrendLineCalculator();
        }

        /// <summary>
		/// Gets or sets the type of fit.
        /// </summary>
        public C1.Chart.FitType FitType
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
        /// Gets or sets the order of the regression.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only if the FitType property is
        /// set to C1.Chart.FitType.Polynomial.
        /// </remarks>
        public int Order
        {
            get
            {
                return _calc.Order;
            }
            set
            {
                _calc.Order = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of points used for calculations.
        /// </summary>
        /// <remarks>
        /// This property is meaningful only if the FitType property is
        /// set to C1.Chart.FitType.Polynomial.
        /// </remarks>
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
        /// Gets or sets the minimum value for the X axis.
        /// </summary>
        [DefaultValue(Double.NaN)]
        [TypeConverter(typeof(Report.Chart.MinxMaxxDoubleConverter))]
        public double MinX
        {
            get
            {
                return _calc.MinX;
            }
            set
            {
                _calc.MinX = value;
            }
        }

        /// <summary>
        /// Gets or sets the max value for the X axis.
        /// </summary>
        [TypeConverter(typeof(Report.Chart.MinxMaxxDoubleConverter))]
        public double MaxX
        {
            get
            {
                return _calc.MaxX;
            }
            set
            {
                _calc.MaxX = value;
            }
        }

        /// <summary>
        /// Gets the coefficients for the last calculated regression.
        /// </summary>
        [Browsable(false)]
        public double[] Coefficients
        {
            get
            {
                return _calc.Coeffs;
            }
        }


        /// <summary>
        /// Copies values from the current instance to another.
        /// </summary>
        /// <param name="dst">Object to be set with the same values as this instance.</param>
        public override void CopyTo(BELVIVAN.Document.FlexChart.Series dst)
        {
            base.CopyTo(dst);
            // The destination receives this same calculator object, not a copy, so later changes
            // to FitType, Order and the other settings here also reach the chart series.
            dst.TrendLineCalculator = TrendLineCalculator;
        }


        /// <summary>
        /// Creates a new instance of this class with all the same values as this instance.
        /// </summary>
        /// <returns>A new instance of this class with all the same values as this instance.</returns>
        public override object CreateSame()
        {
            // Only a default instance is created; callers pass it to AssignFrom to get the same
            // values.
            return new TrendLine();
        }

        /// <summary>
        /// Overridden. Copies values from the specified object to the current instance.
        /// </summary>
        /// <param name="source">Object whose values are copied to this instance.</param>
        public override void AssignFrom(object source)
        {
            // Base settings are copied first; when the source is not a TrendLine only those are
            // taken and the fit settings keep their current values.
            base.AssignFrom(source);
            TrendLine fs = source as TrendLine;
            if (fs == null)
            {
                return;
            }

            // copy properties
            this.FitType = fs.FitType;
            // Order and SampleCount are copied whatever the fit type, so they survive a later
            // switch to a polynomial fit.
            this.Order = fs.Order;
            this.SampleCount = fs.SampleCount;
            // Unset bounds stay NaN after the copy, so the copy shows "(Auto)" just like the
            // source.
            this.MaxX = fs.MaxX;
            this.MinX = fs.MinX;
        }

        // Exposes the internal calculator (C1FlexChart use only).
        internal C1.Chart.TrendLineCalculator TrendLineCalculator
        {
            get
            {
                return _calc;
            }
        }

        #region Serialization

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        // FitType=0

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeFitType()
        {
            // Linear is the default fit, so only other fit types are written.
            return FitType != C1.Chart.FitType.Linear;
        }

        // Order=2

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeOrder()
        {
            // Order 2 is the default and is left out of the saved output.
            return Order != 2;
        }

        // SampleCount=200

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeSampleCount()
        {
            // A sample count of 200 is the default and is not written.
            return SampleCount != 200;
        }

        // MinX=NaN

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeMinX()
        {
            // NaN marks an unset bound, so only a real number is written; NaN never equals itself,
            // which is why IsNaN is used instead of a comparison.
            return !double.IsNaN(MinX);
        }

        // MaxX=NaN

        [System.Reflection.Obfuscation(Exclude = true)]
        [global::SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeMaxX()
        {
            // Same rule as MinX: an unset (NaN) upper bound is not written.
            return !double.IsNaN(MaxX);
        }

        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal class PropsTable : Series.PropsTable<TrendLine>
        {
            // Cache keys to avoid GC.
            const String c_FitType = "FitType";
            const String c_Order = "Order";
            const String c_SampleCount = "SampleCount";
            const String c_MinX = "MinX";
            const String c_MaxX = "MaxX";

            public PropsTable()
            {
                // The default passed to each writer must match the matching ShouldSerialize check
                // and the calculator's starting value; otherwise a default would be saved, or a
                // missing entry would load as a different value.
                RegisterProp(c_FitType,
                    (w, o) => { w.WriteEnum(c_FitType, o.FitType, C1.Chart.FitType.Linear); },
                    (r, o) => { o.FitType = r.ReadEnum<C1.Chart.FitType>(); });
                RegisterProp(c_Order,
                    (w, o) => { w.WriteInt(c_Order, o.Order, 2); },
                    (r, o) => { o.Order = r.ReadInt(); });
                RegisterProp(c_SampleCount,
                    (w, o) => { w.WriteInt(c_SampleCount, o.SampleCount, 200); },
                    (r, o) => { o.SampleCount = r.ReadInt(); });
                // Both bounds use NaN as their default, so a file without MinX or MaxX loads them
                // as unset.
                RegisterProp(c_MinX,
                    (w, o) => { w.WriteDouble(c_MinX, o.MinX, Double.NaN); },
                    (r, o) => { o.MinX = r.ReadDouble(); });
                RegisterProp(c_MaxX,
                    (w, o) => { w.WriteDouble(c_MaxX, o.MaxX, Double.NaN); },
                    (r, o) => { o.MaxX = r.ReadDouble(); });
            }
        }
        #endregion
    }
}
