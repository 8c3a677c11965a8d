/*
 * Converts between a byte and arrays of single bits; the overloads differ in bit order.
 */
namespace C1.Pdf.Reader.Parser
{
    internal class BitParser
    {
        /// <summary>
        /// Puts the least significant bit first: 6 gives {0,1,1,0,0,0,0,0}.
        /// </summary>
        public static byte[] ToBits(byte b)
        {
            const int count = 8;
            byte[] bits = new byte[count];

            for (int i = 0; i < count; i++)
            {
                bits[i] = (byte)((int)(b >> i) & 1);
            }

            return bits;
        }

        /// <summary>
        /// Treats the first element as most significant: {1,0,1} gives 5.
        /// </summary>
        public static byte ToByte(int[] bits)
        {
            byte result = 0;

            for (int i = 0; i < bits.Length; i++)
            {
                result |= (byte)(bits[i] << (bits.Length - i - 1));
            }

            return result;
        }

        /// <summary>
        /// Reads the least significant bit first, starting at offset: {1,0,1,1} gives 13.
        /// </summary>
        internal static byte ToByte(byte[] bits, int offset, int count)
        {
            byte result = 0;
            int n = 1;
            for (int i = 0; i < count; i++)
            {
                result += (byte)(bits[offset + i] * n);
                n *= 2;
            }
            return result;
        }

        /// <summary>
        /// Counts the bit index from the least significant bit: GetBit(5, 2) is true.
        /// </summary>
        internal static bool GetBit(int n, byte bit)
        {
            return (n & (1 << bit)) != 0;
        }
    }
}
