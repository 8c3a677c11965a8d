/*
 * Wraps a MicroPDF417 encoder for the barcode base class. The public fields hold the symbol
 * settings, and OnConvertCode copies them and the processed value into the encoder and runs its
 * conversion. The size and render overrides then read the encoder's row count, element count and
 * bar matrix, so conversion must run before sizing or drawing. Encoding is mirrored into the
 * encoder at construction and again whenever it is set.
 */
namespace C1.BarCode
{
    internal class InnerMicroPDF417 : InnerBarCodeBase
    {
        // Private Variable

        private InnerMicroPDF417Core _microPDF417Encoder;
        /// <summary>
        /// Drawn height of one row, set by OnCalculateSize and read by OnRender, so sizing must
        /// come before rendering.
        /// </summary>
        private double m_RowHeight;


        // Public Variable

        public string OptionInformation = string.Empty;

        public MicroPDF417SymbolVersion SymbolVersion;
        public MicroPDF417SymbolCompactionMode CompactionMode;

        public int SegmentIndex;
        public int SegmentCount;
        public int FileID;

        public InnerMicroPDF417Core.Linkage LinkageStatus;

        public InnerMicroPDF417()
        {
            _microPDF417Encoder = new InnerMicroPDF417Core();
            // Reads through the Encoding override, giving the encoder the base class's current
            // value from the start.
            _microPDF417Encoder.Encoding = Encoding;
        }

        internal int GetSymbolRow()
        {
            return _microPDF417Encoder.SymbolRow;
        }

        private double GetElementCount()
        {
            // Adds two to the encoder's element count; OnCalculateSize subtracts them again, so
            // only the auto module size divides by the larger figure.
            return (double)(_microPDF417Encoder.GetElementCount() + 2);
        }

        protected override void CalculateAutoModuleSize()
        {
            double dblNowElement = GetElementCount();

            InnerModuleSize = 191;

            if (DpiX != -1)
                ConvertModuleSize();

            double dblModuleSize;
            double dblLegalSize = ClipSize.Width;

            if (dblLegalSize < 0)
                dblLegalSize = 0;

            // A width of -1 means no clip width. Example: a width of 5000 over 40 elements gives
            // 125, which the clamp below raises to 191.
            if (ClipSize.Width != -1)
                dblModuleSize = ((dblLegalSize * 10) / dblNowElement) / 10;
            else
                dblModuleSize = (double)InnerModuleSize;

            if (dblModuleSize < InnerModuleSize)
                dblModuleSize = InnerModuleSize;

            InnerModuleSize = dblModuleSize;
        }

        protected override System.Windows.Size OnCalculateSize()
        {
            double
                barWidth,
                barHeight;

            double LegalSize = GetElementCount();

            m_DataWidth = (LegalSize - 2) * InnerModuleSize;

            barWidth = m_DataWidth;

            m_yModule = InnerModuleSize;

            // Scales the vertical module by DpiY/DpiX when the device resolutions differ; for
            // example, module 191 with DpiX 96 and DpiY 192 gives 382.
            if (DpiX != -1)
                m_yModule = (m_yModule * DpiY) / DpiX;

            if (m_yModule < 1)
                m_yModule = 1;

            m_RowHeight = CalcBarRatio(m_yModule * 2);

            // Each row is two vertical modules tall, matching the doubled value used for the row
            // height above.
            barHeight = _microPDF417Encoder.SymbolRow * m_yModule * 2;

            return new System.Windows.Size((int)barWidth, (int)barHeight);
        }

        protected override void OnRender(IDrawingDevice dc, System.Windows.Media.Color fillColor)
        {
            double height = m_DrawSize.Height;

            double x = 0, y = 0;

            // The matrix is indexed by row and element, and true marks a dark module.
            bool[,] tempData = _microPDF417Encoder.DrawBar();

            for (int nRow = 0; nRow < _microPDF417Encoder.SymbolRow; nRow++)
            {
                double startX = x;

                for (int l = 0, nCount = _microPDF417Encoder.GetElementCount(); l < nCount; l++)
                {
                    if (tempData[nRow, l])
                        DrawBar(
                            dc,
                            fillColor,
                            startX,
                            y,
                            startX + CalcBarRatio(InnerModuleSize),
                            y + m_RowHeight);

                    // The position also advances for light modules, so elements in every row stay
                    // in the same columns.
                    startX += CalcBarRatio(InnerModuleSize);
                }

                y += CalcBarRatio(m_RowHeight);
            }
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();

            _microPDF417Encoder.SegmentCount = SegmentCount;
            _microPDF417Encoder.SegmentIndex = SegmentIndex;
            _microPDF417Encoder.FileID = FileID;
            _microPDF417Encoder.OptionInformation = OptionInformation;
            _microPDF417Encoder.LinkageStatus = InnerMicroPDF417Core.Linkage.None;
            _microPDF417Encoder.SymbolVersion = SymbolVersion;
            _microPDF417Encoder.CompactionMode = CompactionMode;
            _microPDF417Encoder.Encoding = Encoding;
            _microPDF417Encoder.Value = OnProcessValue(Value);
            _microPDF417Encoder.CodeConv();
        }

        protected override string OnProcessValue(string value)
        {
            if (!string.IsNullOrEmpty(value))
                return value.Replace("\r", "").Replace('\n', '\u2000');
            else
                return value;
        }

        public override bool HasFnc1Support
        {
            get { return true; }
        }

        public override System.Text.Encoding Encoding
        {
            get
            {
                return base.Encoding;
            }
            set
            {
                base.Encoding = value;
                // Keeps the encoder's encoding in step with the base value, so later conversions
                // use the new setting.
                _microPDF417Encoder.Encoding = Encoding;
            }
        }
    }
}
