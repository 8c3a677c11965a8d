using System.ComponentModel;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the PDF417 format: data columns, rows, error correction level, type (standard
    /// or compact) and text encoding.
    /// </summary>
    public class PDF417Options : BarCodeOptionsBase
    {
        /// <summary>
        /// 0 picks the number of data columns from the value's length.
        /// </summary>
        private const int c_DefColumn = 0;
        /// <summary>
        /// 0 picks the number of rows from the value's length.
        /// </summary>
        private const int c_DefRow = 0;
        /// <summary>
        /// Level 2 (8 error correction codewords), the smallest level ISO/IEC 15438 recommends.
        /// </summary>
        private const int c_DefErrorLevel = 2;
        private const PDF417Type c_DefType = PDF417Type.Normal;

        private int m_Column = c_DefColumn;
        private int m_Row = c_DefRow;
        private int m_ErrorLevel = c_DefErrorLevel;
        private PDF417Type m_Type = c_DefType;
        private Encoding m_Encoding = DEFAULT_ENCODING;

        /// <summary>
        /// Gets or sets the number of data columns (1 to 30); 0 selects it from the value's length.
        /// </summary>
        [DefaultValue(c_DefColumn), NotifyParentProperty(true)]
        public int Column
        {
            get { return m_Column; }
            set
            {
                if (m_Column == value)
                {
                    return;
                }
                if (value < 0 || value > 30)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Col);
                }
                m_Column = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the number of rows (3 to 90); 0 selects it from the value's length.
        /// </summary>
        [DefaultValue(c_DefRow), NotifyParentProperty(true)]
        public int Row
        {
            get { return m_Row; }
            set
            {
                if (m_Row == value)
                {
                    return;
                }
                if (value != 0 && (value < 3 || value > 90))
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Row);
                }
                m_Row = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the error correction level, 0 to 8 (2 to the power of level + 1 codewords).
        /// </summary>
        [DefaultValue(c_DefErrorLevel), NotifyParentProperty(true)]
        public int ErrorLevel
        {
            get { return m_ErrorLevel; }
            set
            {
                if (m_ErrorLevel == value)
                {
                    return;
                }
                if (value < 0 || value > 8)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417ErrorLevel);
                }
                m_ErrorLevel = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the type: standard PDF417, or the compact (truncated) form.
        /// </summary>
        [DefaultValue(c_DefType), NotifyParentProperty(true)]
        public PDF417Type Type
        {
            get { return m_Type; }
            set
            {
                if (m_Type == value)
                {
                    return;
                }
                m_Type = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the encoding of the text into bytes.
        /// </summary>
        public Encoding Encoding
        {
            get { return m_Encoding; }
            set
            {
                if (SetEncoding(ref m_Encoding, value))
                {
                    NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Determines whether any setting differs from its default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return m_Column != c_DefColumn || m_Row != c_DefRow || m_ErrorLevel != c_DefErrorLevel ||
                   m_Type != c_DefType || !IsDefaultEncoding(m_Encoding);
        }

        /// <summary>
        /// Restores the defaults without a change notification.
        /// </summary>
        public void Reset()
        {
            m_Column = c_DefColumn;
            m_Row = c_DefRow;
            m_ErrorLevel = c_DefErrorLevel;
            m_Type = c_DefType;
            m_Encoding = DEFAULT_ENCODING;
        }

        public override string ToString()
        {
            return ShouldSerialize()
                ? string.Format("Column={0},Row={1},ErrorLevel={2},Type={3},Encoding={4}",
                    m_Column, m_Row, m_ErrorLevel, m_Type, m_Encoding.WebName)
                : string.Empty;
        }

        public override object Clone()
        {
            PDF417Options options = new PDF417Options();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            PDF417Options pdfSource = source as PDF417Options;
            if (pdfSource == null)
            {
                return;
            }
            m_Column = pdfSource.m_Column;
            m_Row = pdfSource.m_Row;
            m_ErrorLevel = pdfSource.m_ErrorLevel;
            m_Type = pdfSource.m_Type;
            m_Encoding = pdfSource.m_Encoding;
            NotifyChangeValue();
        }
    }
}
