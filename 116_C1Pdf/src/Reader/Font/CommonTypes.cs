namespace C1.Pdf.Reader.Font {
    using System;
    using System.Drawing;

	/// <summary>
	/// None and Unknown are separate values, so a format that was not detected can be told apart
	/// from one that was detected but not recognized.
	/// </summary>
	internal enum EmbeddedDataFormat : int {
		None,
		Type1,
		TrueType,
		CFF,
		OpenType,
		Unknown
	}

	/// <summary>
	/// C1 Matrix State Enumeration
	/// </summary>
    /// <exclude/>
	internal enum C1MatrixTypes {
		/// <summary>
		/// The values are single bits, so states can be combined with OR. Identity is zero, meaning
		/// no bits are set.
		/// </summary>
		TRANSFORM_IS_IDENTITY	= 0x00,
		TRANSFORM_IS_TRANSLATION= 0x01,
		TRANSFORM_IS_SCALING	= 0x02, 
		TRANSFORM_IS_UNKNOWN	= 0x04
	};

	/// <summary>
	/// CID to vertical metrics mapping
	/// </summary>
    /// <exclude/>
	internal struct CIDVerticalMetrics {
		/// <summary>
		/// Wvx
		/// </summary>
        public double Vx;
		/// <summary>
		/// Wvy
		/// </summary>
        public double Vy;
		/// <summary>
		/// Wi
		/// </summary>
        public double W1;
	}

	/// <summary>
	/// structure corresponding to CMap generic Attributes
	/// Not all the attributes are supported.
	/// Stretch and Style is read as is.
	/// </summary>
    /// <exclude/>
    internal struct FontAttributes
    {
        /// <summary>
        /// Any attribute left null was not given, and the lookup should not constrain on it.
        /// </summary>
        public string FamilyName;
        /// <exclude/>
        public Nullable<PdfFontWeight> Weight;
        /// <exclude/>
        public Nullable<PdfFontStretch> Stretch;
        /// <exclude/>
        public Nullable<bool> Italic;
    };
}
