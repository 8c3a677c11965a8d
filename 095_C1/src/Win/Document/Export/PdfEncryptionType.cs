using System;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// Type of PDF encryption.
	/// </summary>
	public enum PdfEncryptionType
	{
		/// <summary>
		/// No encryption.
		/// </summary>
		NotPermit,

		/// <summary>
		/// RC4 encryption with a 40 bit key. (Compatible with Acrobat 3.x or later).
		/// </summary>
		Standard40 = 2,
		/// <summary>
		/// RC4 encryption with a 128 bit key. (Compatible with Acrobat 5.x or later).
		/// </summary>
		Standard128,
		/// <summary>
		/// AES encryption with a 128 bit key. (Compatible with Acrobat 7.x or later).
		/// </summary>
		Aes128,
	}
}
