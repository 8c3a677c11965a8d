// Names of the zip library that 217's full print document (src/FenleVel/C1PrintDocument.PublicMembers.cs) reads:
// the compression levels of its cached images (the levels of a deflate stream, as 204's C1.Zip stand-in has them) and
// the exception a damaged zip archive gives while it is read.
using System;

namespace C1.C1Zip
{
    public enum CompressionLevelEnum
    {
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
        DefaultCompression = -1,
    }

    /// <summary>A zip archive could not be read (its structure is damaged or it is not a zip archive).</summary>
    public class ZipFileException : Exception
    {
        public ZipFileException(string message)
            : base(message)
        {
        }

        public ZipFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
