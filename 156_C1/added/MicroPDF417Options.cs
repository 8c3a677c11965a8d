using System;
using System.ComponentModel;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the MicroPDF417 format: compaction mode, symbol version, structured-append segment and
    /// file id, and text encoding.
    /// </summary>
    public partial class MicroPDF417Options : BarCodeOptionsBase
    {
        private const MicroPDF417SymbolCompactionMode c_DefCompactionMode = MicroPDF417SymbolCompactionMode.Auto;
        private const MicroPDF417SymbolVersion c_DefVersion = MicroPDF417SymbolVersion.ColumnPriorAuto;

        private MicroPDF417SymbolCompactionMode m_CompactionMode = c_DefCompactionMode;
        private MicroPDF417SymbolVersion m_Version = c_DefVersion;
        private int m_FileID;
        private int m_SegmentCount;
        private int m_SegmentIndex;
        private Encoding m_Encoding = DEFAULT_ENCODING;

        /// <summary>Gets or sets the compaction mode.</summary>
        [DefaultValue(c_DefCompactionMode), NotifyParentProperty(true)]
        public MicroPDF417SymbolCompactionMode CompactionMode
        {
            get { return m_CompactionMode; }
            set { if (m_CompactionMode != value) { m_CompactionMode = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the symbol version (columns by rows), or how it is picked automatically.</summary>
        [DefaultValue(c_DefVersion), NotifyParentProperty(true)]
        public MicroPDF417SymbolVersion Version
        {
            get { return m_Version; }
            set { if (m_Version != value) { m_Version = value; NotifyChangeValue(); } }
        }

        /// <summary>Gets or sets the file id of a structured-append series (0 to 899).</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int FileID
        {
            get { return m_FileID; }
            set
            {
                if (m_FileID == value)
                    return;
                if (value < 0 || value > 899)
                    throw new ArgumentOutOfRangeException("value");
                m_FileID = value;
                NotifyChangeValue();
            }
        }

        /// <summary>Gets or sets the number of symbols in a structured-append series (0: none).</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int SegmentCount
        {
            get { return m_SegmentCount; }
            set
            {
                if (m_SegmentCount == value)
                    return;
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                m_SegmentCount = value;
                NotifyChangeValue();
            }
        }

        /// <summary>Gets or sets the index of this symbol in its structured-append series.</summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int SegmentIndex
        {
            get { return m_SegmentIndex; }
            set
            {
                if (m_SegmentIndex == value)
                    return;
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                m_SegmentIndex = value;
                NotifyChangeValue();
            }
        }

        /// <summary>Gets or sets the text encoding; null means UTF-8.</summary>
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

        public override string ToString()
        {
            return string.Format("CompactionMode={0},Version={1},FileID={2},SegmentCount={3},SegmentIndex={4},Encoding={5}",
                m_CompactionMode, m_Version, m_FileID, m_SegmentCount, m_SegmentIndex, m_Encoding.WebName);
        }

        public override object Clone()
        {
            MicroPDF417Options options = new MicroPDF417Options();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            MicroPDF417Options mpSource = source as MicroPDF417Options;
            if (mpSource == null)
            {
                return;
            }
            m_CompactionMode = mpSource.m_CompactionMode;
            m_Version = mpSource.m_Version;
            m_FileID = mpSource.m_FileID;
            m_SegmentCount = mpSource.m_SegmentCount;
            m_SegmentIndex = mpSource.m_SegmentIndex;
            m_Encoding = mpSource.m_Encoding;
            NotifyChangeValue();
        }
    }
}
