/*
 * Carries a serializer error message along with the XML line and column where it arose, using -1
 * for both when the position is unknown. Every constructor chains to the four-argument one, and
 * the reader-based constructors then fill in the position from the reader.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Xml;

#endregion

namespace C1.Win.C1Themes.Serialization
{
    /// <summary>
    /// Exception raised by serializer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SerializerException : Exception
    {
        private int _lineNumber;
        private int _linePosition;

        public SerializerException(string message, int lineNumber, int linePosition, Exception innerException)
            : base(message, innerException)
        {
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        public SerializerException(string message, int lineNumber, int linePosition)
            : this(message, lineNumber, linePosition, null)
        {
        }

        public SerializerException(string message)
            : this(message, -1, -1, null)
        {
        }

        /// <summary>
        /// Builds the message from the reader's position text, then hands off to the internal
        /// constructor, which records the line and column.
        /// </summary>
        public SerializerException(XmlReader reader)
            : this(string.Format(DesignStrings.Utils.InvalidXmlContent, Utils.Utils.GetXmlReaderPosition(reader)), reader)
        {
        }

        internal SerializerException(string message, XmlReader reader)
            : this(message, -1, -1, null)
        {
            // Position is read only from an XmlTextReader; any other reader leaves both values at
            // -1.
            XmlTextReader textReader = reader as XmlTextReader;
            if (textReader != null)
            {
                _lineNumber = textReader.LineNumber;
                _linePosition = textReader.LinePosition;
            }
        }

        public int LineNumber
        {
            get { return _lineNumber; }
        }

        public int LinePosition
        {
            get { return _linePosition; }
        }
    }
}
