/*
 * Builds a fixed 32-byte password buffer from the password's leading bytes, filling any remainder
 * from a static table that subclasses also read through Padding.
 */
namespace C1.Pdf.Reader
{
    internal class Encrypt
    {
        private static readonly byte[] passwordPadding = new byte[]
        {
			0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41,
			0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
            0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80,
            0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };

        public byte[] Padding
        {
            get { return passwordPadding; }
        }

        /// <summary>
        /// Pads a password as PDF spec dictates.
        /// </summary>
        /// <param name="password">Password to pad.</param>
        /// <returns>Padded password.</returns>
        public static byte[] PadPassword(byte[] password)
        {
            // Null is treated as empty, so the result is the table's 32 bytes.
            if (password == null)
            {
                password = new byte[0];
            }

            byte[] buffer = new byte[32];//32 - 'standard' padding length from the standard.

            // Longer passwords are cut to 32 bytes with no padding added.
            var len = password.Length > buffer.Length ? buffer.Length : password.Length;
            System.Array.Copy(password, 0, buffer, 0, len);
            if (password.Length < buffer.Length)
            {
                // For a 5-byte password, table bytes 0 to 26 fill positions 5 to 31.
                System.Array.Copy(passwordPadding, 0, buffer, password.Length, buffer.Length - password.Length);
            }

            return buffer;
        }
    }
}
