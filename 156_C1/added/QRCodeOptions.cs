using System.ComponentModel;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// Settings of the QR Code format: model, error correction level, version, mask, structured
    /// append (connection) and text encoding.
    /// </summary>
    public class QRCodeOptions : BarCodeOptionsBase
    {
        private const QRCodeModel c_DefModel = QRCodeModel.Model2;
        private const QRCodeErrorLevel c_DefErrorLevel = QRCodeErrorLevel.Low;
        /// <summary>
        /// 0 picks the smallest version that holds the value.
        /// </summary>
        private const int c_DefVersion = 0;
        private const QRCodeMask c_DefMask = QRCodeMask.Auto;

        private QRCodeModel m_Model = c_DefModel;
        private QRCodeErrorLevel m_ErrorLevel = c_DefErrorLevel;
        private int m_Version = c_DefVersion;
        private QRCodeMask m_Mask = c_DefMask;
        private bool m_Connection;
        private int m_ConnectionNumber;
        private Encoding m_Encoding = DEFAULT_ENCODING;

        /// <summary>
        /// Gets or sets the QR Code model.
        /// </summary>
        [DefaultValue(c_DefModel), NotifyParentProperty(true)]
        public QRCodeModel Model
        {
            get { return m_Model; }
            set
            {
                if (m_Model == value)
                {
                    return;
                }
                m_Model = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the error correction level.
        /// </summary>
        [DefaultValue(c_DefErrorLevel), NotifyParentProperty(true)]
        public QRCodeErrorLevel ErrorLevel
        {
            get { return m_ErrorLevel; }
            set
            {
                if (m_ErrorLevel == value)
                {
                    return;
                }
                m_ErrorLevel = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the version (1 to 40); 0 selects it from the value's length.
        /// </summary>
        [DefaultValue(c_DefVersion), NotifyParentProperty(true)]
        public int Version
        {
            get { return m_Version; }
            set
            {
                if (m_Version == value)
                {
                    return;
                }
                if (value < 0 || value > 40)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel2Version);
                }
                m_Version = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets the mask pattern.
        /// </summary>
        [DefaultValue(c_DefMask), NotifyParentProperty(true)]
        public QRCodeMask Mask
        {
            get { return m_Mask; }
            set
            {
                if (m_Mask == value)
                {
                    return;
                }
                m_Mask = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets whether the value is split over several symbols (structured append).
        /// </summary>
        [DefaultValue(false), NotifyParentProperty(true)]
        public bool Connection
        {
            get { return m_Connection; }
            set
            {
                if (m_Connection == value)
                {
                    return;
                }
                m_Connection = value;
                NotifyChangeValue();
            }
        }

        /// <summary>
        /// Gets or sets which symbol of a connected set is drawn, from 0 to 15.
        /// </summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int ConnectionNumber
        {
            get { return m_ConnectionNumber; }
            set
            {
                if (m_ConnectionNumber == value)
                {
                    return;
                }
                if (value < 0 || value > 15)
                {
                    throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeConnectionNo);
                }
                m_ConnectionNumber = value;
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
            return m_Model != c_DefModel || m_ErrorLevel != c_DefErrorLevel || m_Version != c_DefVersion ||
                   m_Mask != c_DefMask || m_Connection || m_ConnectionNumber != 0 || !IsDefaultEncoding(m_Encoding);
        }

        /// <summary>
        /// Restores the defaults without a change notification.
        /// </summary>
        public void Reset()
        {
            m_Model = c_DefModel;
            m_ErrorLevel = c_DefErrorLevel;
            m_Version = c_DefVersion;
            m_Mask = c_DefMask;
            m_Connection = false;
            m_ConnectionNumber = 0;
            m_Encoding = DEFAULT_ENCODING;
        }

        public override string ToString()
        {
            return ShouldSerialize()
                ? string.Format("Model={0},ErrorLevel={1},Version={2},Mask={3},Connection={4},ConnectionNumber={5},Encoding={6}",
                    m_Model, m_ErrorLevel, m_Version, m_Mask, m_Connection, m_ConnectionNumber, m_Encoding.WebName)
                : string.Empty;
        }

        public override object Clone()
        {
            QRCodeOptions options = new QRCodeOptions();
            options.AssignFrom(this);
            return options;
        }

        public override void AssignFrom(BarCodeOptionsBase source)
        {
            QRCodeOptions qrSource = source as QRCodeOptions;
            if (qrSource == null)
            {
                return;
            }
            m_Model = qrSource.m_Model;
            m_ErrorLevel = qrSource.m_ErrorLevel;
            m_Version = qrSource.m_Version;
            m_Mask = qrSource.m_Mask;
            m_Connection = qrSource.m_Connection;
            m_ConnectionNumber = qrSource.m_ConnectionNumber;
            m_Encoding = qrSource.m_Encoding;
            NotifyChangeValue();
        }
    }
}
