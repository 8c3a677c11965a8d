/*
 * Signals malformed PDF syntax found by AdobeStreamReader while parsing.
 */
using System;

namespace C1.Pdf.Reader
{
  internal class AdobeReaderException : Exception
  {
    public AdobeReaderException(string message)
      : base(message)
    {
    }
  }
}
