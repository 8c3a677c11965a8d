namespace C1.C1Excel
{
  /// <summary>
  /// Reflects the progress of reading a BIFF stream.
  /// </summary>
  internal class BiffProgressEventArgs : System.EventArgs
  {
    /// <summary>
    /// Creates an instance of the <see cref="BiffProgressEventArgs"/> with inital values.
    /// </summary>
    /// <param name="position">The stream position being processed.</param>
    /// <param name="fileLength">The full length of the stream.</param>
    internal BiffProgressEventArgs(long position, long fileLength)
    {
      FileLength = fileLength;
      Position = position;
    }

    /// <summary>
    /// Gets the full length of the stream in bytes.
    /// </summary>
    public long FileLength { get; private set; }

    /// <summary>
    /// Gets the stream position processed.
    /// </summary>
    public long Position { get; private set; }
  }
}
