using System;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the Data Matrix format: the error correction mode (ECC200 or one of ECC000-140), the symbol
    /// size and encoding mode of each, and structured append.
    /// </summary>
    public partial class DataMatrixOptions : BarCodeOptionsBase
    {
        private const DataMatrixEccMode c_DefEccMode = DataMatrixEccMode.ECC200;
        private const DataMatrixEcc200SymbolSize c_DefEcc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        private const DataMatrixEcc200EncodingMode c_DefEcc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        private const DataMatrixEcc000_140SymbolSize c_DefEcc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;

        private DataMatrixEccMode m_EccMode = c_DefEccMode;
        private DataMatrixEcc200SymbolSize m_Ecc200SymbolSize = c_DefEcc200SymbolSize;
        private DataMatrixEcc200EncodingMode m_Ecc200EncodingMode = c_DefEcc200EncodingMode;
        private DataMatrixEcc000_140SymbolSize m_Ecc000_140SymbolSize = c_DefEcc000_140SymbolSize;
        private bool m_StructuredAppend;
        private int m_StructureNumber;
        private byte m_FileIdentifier;

        /// <summary>Gets or sets the error correction mode.</summary>
        [DefaultValue(c_DefEccMode), NotifyParentProperty(true)]
        public DataMatrixEccMode EccMode
        {
            get { return m_EccMode; }
            set { if (m_EccMode != value) { m_EccMode = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the symbol size used in ECC200 mode.</summary>
        [DefaultValue(c_DefEcc200SymbolSize), NotifyParentProperty(true)]
        public DataMatrixEcc200SymbolSize Ecc200SymbolSize
        {
            get { return m_Ecc200SymbolSize; }
            set { if (m_Ecc200SymbolSize != value) { m_Ecc200SymbolSize = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the encoding mode used in ECC200 mode.</summary>
        [DefaultValue(c_DefEcc200EncodingMode), NotifyParentProperty(true)]
        public DataMatrixEcc200EncodingMode Ecc200EncodingMode
        {
            get { return m_Ecc200EncodingMode; }
            set { if (m_Ecc200EncodingMode != value) { m_Ecc200EncodingMode = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the symbol size used in the ECC000-140 modes.</summary>
        [DefaultValue(c_DefEcc000_140SymbolSize), NotifyParentProperty(true)]
        public DataMatrixEcc000_140SymbolSize Ecc000_140SymbolSize
        {
            get { return m_Ecc000_140SymbolSize; }
            set { if (m_Ecc000_140SymbolSize != value) { m_Ecc000_140SymbolSize = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets whether the symbol is one of a structured-append series (ECC200 only).</summary>
        [DefaultValue(false), NotifyParentProperty(true)]
        public bool StructuredAppend
        {
            get { return m_StructuredAppend; }
            set { if (m_StructuredAppend != value) { m_StructuredAppend = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the position of the symbol in the structured-append series (0 to 15).</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int StructureNumber
        {
            get { return m_StructureNumber; }
            set
            {
                if (m_StructureNumber == value)
                    return;
                if (value < 0 || value > 15)
                    throw new ArgumentOutOfRangeException("value");
                m_StructureNumber = value;
                NotifyChangeValue();
            }
        }

        /// <summary>Gets or sets the file identifier shared by the symbols of a structured-append series.</summary>
        [DefaultValue((byte)0), NotifyParentProperty(true)]
        public byte FileIdentifier
        {
            get { return m_FileIdentifier; }
            set { if (m_FileIdentifier != value) { m_FileIdentifier = value; NotifyChangeValue(); } }
        }

        public override string ToString()
        {
            return string.Format("EccMode={0},Ecc200SymbolSize={1},Ecc200EncodingMode={2},Ecc000_140SymbolSize={3},StructuredAppend={4},StructureNumber={5},FileIdentifier={6}",
                m_EccMode, m_Ecc200SymbolSize, m_Ecc200EncodingMode, m_Ecc000_140SymbolSize, m_StructuredAppend, m_StructureNumber, m_FileIdentifier);
        }

        public override object Clone()
        {
            DataMatrixOptions options = new DataMatrixOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            DataMatrixOptions dmSource = source as DataMatrixOptions;
            if (dmSource == null)
            {
                return;
            }
            m_EccMode = dmSource.m_EccMode;
            m_Ecc200SymbolSize = dmSource.m_Ecc200SymbolSize;
            m_Ecc200EncodingMode = dmSource.m_Ecc200EncodingMode;
            m_Ecc000_140SymbolSize = dmSource.m_Ecc000_140SymbolSize;
            m_StructuredAppend = dmSource.m_StructuredAppend;
            m_StructureNumber = dmSource.m_StructureNumber;
            m_FileIdentifier = dmSource.m_FileIdentifier;
            NotifyChangeValue();
        }
    }
}
