using System;
using System.Runtime.Serialization;

namespace C1.BarCode
{
    /// <summary>
    /// Thrown when barcodes generation fails.
    /// </summary>
    public class BarCodeException : ApplicationException
    {
        /// <summary>
        /// Holds the localized text for code-based exceptions. It stays null for the message
        /// constructors, so Message falls back to the base text.
        /// </summary>
        internal string m_Message;

        /// <summary>
        /// Constant error code.
        /// </summary>
        public enum EnumErrorCode
        {
            /// <summary>
            /// Value of barcode for drawing has not specified.
            /// </summary>
            NotHaveValue = 1,
            /// <summary>
            /// Takes value 2, right after NotHaveValue.
            /// </summary>
            ConvertBitmapStrideError,
            /// <summary>
            /// The specified value is outside range of the sybology.
            /// </summary>
            ValueError,
            /// <summary>
            /// Convertion error for C128, EAN128FNC1 or UPCED, UPCEDext.
            /// </summary>
            BadValue = 5,
            /// <summary>
            /// Too big value for C128 or EAN128FNC1
            /// </summary>
            TooBigValue,
            /// <summary>
            /// No more group/row for GS1 DataBar Truncated.
            /// </summary>
            NoMoreGroup,
            /// <summary>
            /// Parameter error.
            /// </summary>
            ParameterError,
            /// <summary>
            /// QR_Code No more Connection
            /// </summary>
            NoMoreConnection,
            /// <summary>
            /// QR_Code Over Connection
            /// </summary>
            OverConnection,
            /// <summary>
            /// Specified number is outside the 0 - 8 ranges.
            /// </summary>
            Code49GroupNo,
            /// <summary>
            /// Specified number is outside the 0 - 8 ranges.
            /// </summary>
            PDF417ErrorLevel,
            /// <summary>
            /// Specified number is outside the 1 - 30 ranges.
            /// </summary>
            PDF417Col,
            /// <summary>
            /// PDF417 Row errors
            /// </summary>
            PDF417Row,
            /// <summary>
            /// QR_Code Model1 Version errors
            /// </summary>
            QRCodeModel1Version,
            /// <summary>
            /// QR_Code Model2  Version errors
            /// </summary>
            QRCodeModel2Version,
            /// <summary>
            /// Specified number is outside the 1 - 16 ranges.
            /// </summary>
            QRCodeConnectionNo,
            /// <summary>
            /// RSSExpandedStacked Count errors
            /// </summary>
            RSSExpandedStackedCount,
            /// <summary>
            /// DataMatrix Structure Number errors
            /// </summary>
            DataMatrixStructureNumber,
            /// <summary>
            /// DataMatrix File Identifier errors
            /// </summary>
            DataMatrixFileIdentifier,
            /// <summary>
            /// An invalid number has been specified for Structure Number of DataMatrix
            /// </summary>
            InvalidStructureNumberDM,
            /// <summary>
            /// MicroPDF417 Segment Index errors
            /// </summary>
            MicroPDF417SegmentIndex,
            /// <summary>
            /// MicroPDF417 Segment Count errors
            /// </summary>
            MicroPDF417SegmentCount,
            /// <summary>
            /// MicroPDF417 Segment Index Count errors
            /// </summary>
            MicroPDF417SegmentIndexCount,
            /// <summary>
            /// MicroPDF417 FileID errors
            /// </summary>
            MicroPDF417FileID,
            /// <summary>
            /// MicroPDF417 User Selector errors
            /// </summary>
            MicroPDF417CompactionMode,
            /// <summary>
            /// Specified BarCode does not support incorrect Code128 Selector
            /// </summary>
            IncorrectCode128Selector,
            /// <summary>
            /// Specified BarCode does not support incorrect data length
            /// </summary>
            IncorrectDataLength,
            /// <summary>
            /// Internal error at a to l
            /// </summary>
            InternalErrorAtoL = 100,
            /// <summary>
            /// Internal error at PDF417 Code Conversion
            /// </summary>
            InternalErrorPDF417CodeConv
        }

        /// <summary>
        /// Error code.
        /// </summary>
        internal EnumErrorCode m_ErrorCode;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BarCodeException()
        {
        }
        /// <summary>
        /// BarCodeException
        /// </summary>
        /// <param name="message">exception message</param>
        public BarCodeException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// BarCodeException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">inner exception</param>
        public BarCodeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BarCodeException"/> class with the specified
        /// <see cref="SerializationInfo"/> and <see cref="StreamingContext"/>.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected BarCodeException(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// BarCodeException
        /// </summary>
        /// <param name="code">error code</param>
        internal BarCodeException(EnumErrorCode code)
        {
            m_ErrorCode = code;
            // The code and the localized text are fixed at construction, so the message follows
            // the culture at the moment of the throw.
            ErrorMessage msg = new ErrorMessage(code);
            m_Message = msg.Message;
        }

        /// <summary>
        /// Gets the message of the exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Code-built exceptions report the localized text. All others report the standard
                // exception message.
                return m_Message ?? base.Message;
            }
        }

        /// <summary>
        /// Gets the error code of the exception.
        /// </summary>
        public EnumErrorCode ErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
        }

        /// <summary>
        /// Error details.
        /// </summary>
        private struct ErrorMessage
        {
            /// <summary>
            /// Error code.
            /// </summary>
            public readonly EnumErrorCode Code;
            /// <summary>
            /// Error message.
            /// </summary>
            public readonly string Message;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="cd">error code</param>
            public ErrorMessage(EnumErrorCode cd)
            {
                Code = cd;
                // This "Error_" plus enum name string is handed to Strings.GetError alongside the
                // code, as the text to fall back on.
                Message = "Error_" + cd;
                Message = BELVIVAN.BarCode.Strings.GetError(cd, Message);
            }
        }
    }
}
