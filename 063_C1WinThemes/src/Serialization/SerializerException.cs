namespace C1.Win.Themes.Serialization
{
	using System;
	using System.Xml;
	using System.ComponentModel;

	/// <summary>
	/// Represents exception during document deserialization.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SerializerException : Exception
	{
		#region Fields (2)

		/// <summary>
		/// Holds -1 when the position is unknown, as set by the message-only and reader-based
		/// constructors; otherwise the line number as given by the caller or the reader.
		/// </summary>
		private int _lineNumber;
		private int _linePosition;

		#endregion Fields

		#region Constructors (4)

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializerException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="lineNumber">The line number in XML source, where exception has occurred.</param>
		/// <param name="linePosition">The line position in XML source, where exception has occurred.</param>
		/// <param name="innerException">The exception that is the cause for this occurrence.</param>
		public SerializerException(string message, int lineNumber, int linePosition, Exception innerException)
			: base(message, innerException)
		{
			// Stored without validation; callers may pass any value, including -1 for unknown.
			_lineNumber = lineNumber;
			_linePosition = linePosition;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializerException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="lineNumber">The line number in XML source, where exception has occurred.</param>
		/// <param name="linePosition">The line position in XML source, where exception has occurred.</param>
		public SerializerException(string message, int lineNumber, int linePosition)
			: this(message, lineNumber, linePosition, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializerException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public SerializerException(string message)
			: this(message, -1, -1, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SerializerException"/> class.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> which content can't be read.</param>
		public SerializerException(XmlReader reader)
			: this(
				string.Format(DesignStrings.Utils.InvalidXmlContent, Utils.Utils.GetXmlReaderPosition(reader)),
				reader
			)
		{
		}

		/// <summary>
		/// Chains to the -1 defaults first, so the fields stay at -1 unless the reader can report a
		/// position.
		/// </summary>
		internal SerializerException(string message, XmlReader reader)
			: this(message, -1, -1, null)
		{
			// Only an XmlTextReader exposes line info here; any other reader type leaves both
			// values at -1, so callers must treat -1 as "position unknown" rather than as a real
			// location.
			var xmlReader = reader as XmlTextReader;
			if (xmlReader != null)
			{
				// Captured at construction, so the position reflects where the reader stopped when
				// the error was raised, not any later reads.
				_lineNumber = xmlReader.LineNumber;
				_linePosition = xmlReader.LinePosition;
			}
		}

		#endregion Constructors

		#region Properties (2)

		/// <summary>
		/// Gets the line number in XML source, where exception has occurred.
		/// </summary>
		public int LineNumber
		{
			get { return _lineNumber; }
		}

		/// <summary>
		/// Gets the line position in XML source, where exception has occurred.
		/// </summary>
		public int LinePosition
		{
			get { return _linePosition; }
		}

		#endregion Properties
	}
}
