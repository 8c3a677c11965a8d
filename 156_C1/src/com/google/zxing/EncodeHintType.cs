using System.Text;

#pragma warning disable

namespace com.google.zxing
{
	/// <summary>
	/// Encoding hint loaded by qrcode_encoder_encode_struct.
	/// </summary>
	internal enum EncodeHintType
	{
		/// <summary>
		/// Specifies what degree of error correction to use.
		/// </summary>
		ERROR_CORRECTION,

		/// <summary>
		/// Specifies what character encoding used to decode.
		/// </summary>
		CHARACTER_SET,

		/// <summary>
		/// Specifies symbol size of MicroQRCode.
		/// </summary>
		MICROQRCODE_VERSION,

		/// <summary>
		/// Specifies mask pattern used in QRCode.
		/// </summary>
		MASK
	}
}
