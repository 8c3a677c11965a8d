// ShouldSerialize and Reset of the option classes that had none, as the WPF document engine's BarcodeOptions (075)
// calls them when it writes and resets its option groups: the same rule as PDF417Options and QRCodeOptions (any
// setting off its default is written; Reset restores the defaults without a change notification). GS1CompositeOptions'
// are in its own file (GS1CompositeOptions.cs), which the WinForms edition compiles too.
namespace C1.BarCode
{
    public partial class MicroPDF417Options
    {
        /// <summary>
        /// Determines whether any setting differs from its default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return m_CompactionMode != c_DefCompactionMode || m_Version != c_DefVersion || m_FileID != 0 ||
                   m_SegmentCount != 0 || m_SegmentIndex != 0 || !IsDefaultEncoding(m_Encoding);
        }

        /// <summary>
        /// Restores the defaults without a change notification.
        /// </summary>
        public void Reset()
        {
            m_CompactionMode = c_DefCompactionMode;
            m_Version = c_DefVersion;
            m_FileID = 0;
            m_SegmentCount = 0;
            m_SegmentIndex = 0;
            m_Encoding = DEFAULT_ENCODING;
        }
    }

    public partial class RssExpandedStackedOptions
    {
        /// <summary>
        /// Determines whether the row count differs from its default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return m_RowCount != c_DefRowCount;
        }

        /// <summary>
        /// Restores the default row count without a change notification.
        /// </summary>
        public void Reset()
        {
            m_RowCount = c_DefRowCount;
        }
    }

    public partial class DataMatrixOptions
    {
        /// <summary>
        /// Determines whether any setting differs from its default.
        /// </summary>
        public bool ShouldSerialize()
        {
            return m_EccMode != c_DefEccMode || m_Ecc200SymbolSize != c_DefEcc200SymbolSize ||
                   m_Ecc200EncodingMode != c_DefEcc200EncodingMode || m_Ecc000_140SymbolSize != c_DefEcc000_140SymbolSize ||
                   m_StructuredAppend || m_StructureNumber != 0 || m_FileIdentifier != 0;
        }

        /// <summary>
        /// Restores the defaults without a change notification.
        /// </summary>
        public void Reset()
        {
            m_EccMode = c_DefEccMode;
            m_Ecc200SymbolSize = c_DefEcc200SymbolSize;
            m_Ecc200EncodingMode = c_DefEcc200EncodingMode;
            m_Ecc000_140SymbolSize = c_DefEcc000_140SymbolSize;
            m_StructuredAppend = false;
            m_StructureNumber = 0;
            m_FileIdentifier = 0;
        }
    }
}
