namespace C1.Pdf.Reader.Font
{
    /// <summary>
    /// Font format version structure
    /// </summary>
    internal struct Version
    {
        private ushort _MajorVersion, _MinorVersion;

        /// <summary>
        /// Sentate the font format version
        /// </summary>
        /// <param name="major">the major version</param>
        /// <param name="minor">the minor version</param>
        public Version(ushort major, ushort minor)
        {
            _MajorVersion = major;
            _MinorVersion = minor;
        }

        /// <summary>
        /// The major version
        /// </summary>
        public ushort MajorVersion
        {
            get { return _MajorVersion; }
        }

        /// <summary>
        /// The minor version
        /// </summary>
        public ushort MinorVersion
        {
            get { return _MinorVersion; }
        }

        /// <summary>
        /// Minor is printed as a plain integer, so 1/5 gives "1.5" and 1/10 gives "1.10". A default
        /// struct prints "0.0".
        /// </summary>
        public override string ToString()
        {
            return this.MajorVersion.ToString() + "." + this.MinorVersion.ToString();
        }
    }
}
