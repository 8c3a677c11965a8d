using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the Micro QR Code format: error correction level, version, mask and the code
    /// page the text is encoded with.
    /// </summary>
    public class MicroQRCodeOptions : BarCodeOptionsBase
    {
        private const MicroQRCodeErrorLevel c_DefErrorLevel = MicroQRCodeErrorLevel.L;
        private const MicroQRVersion c_DefVersion = MicroQRVersion.Auto;
        private const MicroQRCodeMask c_DefMask = MicroQRCodeMask.Auto;
        /// <summary>
        /// UTF-8.
        /// </summary>
        private const int c_DefEncodingCodePage = 65001;

        private MicroQRCodeErrorLevel m_ErrorLevel = c_DefErrorLevel;
        private MicroQRVersion m_Version = c_DefVersion;
        private MicroQRCodeMask m_Mask = c_DefMask;
        private int m_EncodingCodePage = c_DefEncodingCodePage;

        /// <summary>
        /// Gets or sets the error correction level (None is error detection only, symbol M1).
        /// </summary>
        [DefaultValue(c_DefErrorLevel), NotifyParentProperty(true)]
        public MicroQRCodeErrorLevel ErrorLevel
        {
            get { return m_ErrorLevel; }
            set { if (m_ErrorLevel != value) { m_ErrorLevel = value; NotifyChangeValue(); } }
        }

        /// <summary>
        /// Gets or sets the version, M1 to M4; Auto picks the smallest that holds the value.
        /// </summary>
        [DefaultValue(c_DefVersion), NotifyParentProperty(true)]
        public MicroQRVersion Version
        {
            get { return m_Version; }
            set { if (m_Version != value) { m_Version = value; NotifyChangeValue(); } }
        }

        /// <summary>
        /// Gets or sets the mask pattern; Auto picks the best.
        /// </summary>
        [DefaultValue(c_DefMask), NotifyParentProperty(true)]
        public MicroQRCodeMask Mask
        {
            get { return m_Mask; }
            set { if (m_Mask != value) { m_Mask = value; NotifyChangeValue(); } }
        }

        /// <summary>
        /// Gets or sets the code page the value is encoded with (932, Shift_JIS, allows kanji mode).
        /// </summary>
        [DefaultValue(c_DefEncodingCodePage), NotifyParentProperty(true)]
        public int EncodingCodePage
        {
            get { return m_EncodingCodePage; }
            set { if (m_EncodingCodePage != value) { m_EncodingCodePage = value; NotifyChangeValue(); } }
        }

        public override string ToString()
        {
            return string.Format("ErrorLevel={0},Version={1},Mask={2},EncodingCodePage={3}", m_ErrorLevel, m_Version, m_Mask, m_EncodingCodePage);
        }

        public override object Clone()
        {
            MicroQRCodeOptions options = new MicroQRCodeOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            MicroQRCodeOptions microSource = source as MicroQRCodeOptions;
            if (microSource == null)
            {
                return;
            }
            m_ErrorLevel = microSource.m_ErrorLevel;
            m_Version = microSource.m_Version;
            m_Mask = microSource.m_Mask;
            m_EncodingCodePage = microSource.m_EncodingCodePage;
            NotifyChangeValue();
        }
    }
}
