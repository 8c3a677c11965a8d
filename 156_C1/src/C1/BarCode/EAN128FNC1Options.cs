using System;
using System.Globalization;

namespace C1.BarCode
{
    /// <summary>
    /// Reserve the settings of EAN128.
    /// </summary>
    public class Ean128Fnc1Options : BarCodeOptionsBase
    {
        #region Fileds

        private int m_Dpi;
        private int m_BarAdjust;
        private int m_ModuleSize;

        #endregion // Fileds
        internal const string CODE128 = "CODE128";
        /// <summary>
        /// These match the U+2000 to U+2003 range that StringToByteArray maps to single bytes.
        /// </summary>
        internal const char FUNC1 = '\u2000';
        internal const char FUNC2 = '\u2001';
        internal const char FUNC3 = '\u2002';
        internal const char FUNC4 = '\u2003';

        #region Constructors
        /// <summary>
        /// Initializes a new instance the <see cref="C1.BarCode.Ean128Fnc1Options"/> class.
        /// </summary>
        public Ean128Fnc1Options()
        {
            // All zeros mean no explicit sizing. EAN128FNC1 then uses 96 dpi and an automatic
            // module size.
            m_Dpi = 0;
            m_BarAdjust = 0;
            m_ModuleSize = 0;
        }

        /// <summary>
        /// Initializes a new instance the <see cref="C1.BarCode.Ean128Fnc1Options"/> class.
        /// </summary>
        /// <param name="options">Option</param>
        public Ean128Fnc1Options(string options)
            : this()
        {
            PopulateOptions(options);
        }
        #endregion // Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the dpi to draw the barcode.
        /// </summary>
        /// <value>The dpi.</value>
        public int Dpi
        {
            get
            {
                return m_Dpi;
            }
            set
            {
                if (m_Dpi == value)
                {
                    return;
                }

                m_Dpi = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the bar code's adjust.
        /// </summary>
        /// <value>The bar's adjust</value>
        public int BarAdjust
        {
            get
            {
                return m_BarAdjust;
            }
            set
            {
                if (m_BarAdjust == value)
                {
                    return;
                }

                m_BarAdjust = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the bar code's module size.
        /// </summary>
        /// <value>Bar's module size</value>
        public int ModuleSize
        {
            get
            {
                return m_ModuleSize;
            }
            set
            {
                if (m_ModuleSize == value)
                {
                    return;
                }

                m_ModuleSize = value;
                NotifyChangeValue();
            }
        }
        #endregion // Public properties

        #region Private methods
        /// <summary>
        /// Populates the options.
        /// </summary>
        /// <param name="options">The options.</param>
        private void PopulateOptions(string options)
        {
            if (string.IsNullOrEmpty(options))
            {
                return;
            }

            // The expected form is "dpi;barAdjust;moduleSize", the same format ToString writes.
            string[] tokens = options.Split(';');
            try
            {
                m_Dpi = int.Parse(tokens[0], CultureInfo.InvariantCulture);
                m_BarAdjust = int.Parse(tokens[1], CultureInfo.InvariantCulture);
                // Fields are set one at a time, so a bad or missing token keeps the values already
                // parsed and leaves the rest at 0.
                m_ModuleSize = int.Parse(tokens[2], CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                //exception ignored
            }
        }
        #endregion // Private methods

        #region Public methods
        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Uses the invariant culture, so PopulateOptions reads it back the same way on any
            // locale.
            return string.Empty + m_Dpi.ToString(CultureInfo.InvariantCulture) +
                   ";" + m_BarAdjust.ToString(CultureInfo.InvariantCulture) +
                   ";" + m_ModuleSize.ToString(CultureInfo.InvariantCulture);
        }
        #endregion // Public methods

        #region ICloneable member
        /// <summary>
        /// Creates a new object that is a copy of the current <see cref="ICloneable"/> instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            Ean128Fnc1Options ean128 = new Ean128Fnc1Options();
            ean128.AssignFrom(this);
            return ean128;
        }
        #endregion // ICloneable

        #region IAssignable member
        /// <summary>
        /// Asssigns the new value.
        /// </summary>
        /// <param name="source">The source value.</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            Ean128Fnc1Options ean128Source = source as Ean128Fnc1Options;
            if (ean128Source == null)
            {
                return;
            }

            // Copied in one go with a single notification, so the barcode rebuilds once, not three
            // times.
            m_BarAdjust = ean128Source.m_BarAdjust;
            m_Dpi = ean128Source.m_Dpi;
            m_ModuleSize = ean128Source.m_ModuleSize;
            NotifyChangeValue();
        }
        #endregion // IAssignable member

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null)
            {
                return;
            }

            // Copied with no check. The zero-means-default rule is applied where EAN128FNC1 builds
            // its engine.
            engine.Code128BarAdjust = BarAdjust;
            engine.Code128Dpi = Dpi;
            engine.Code128ModuleSize = ModuleSize;
        }
    }
}
