namespace BELVIVAN.Document.Util
{
    internal static class U
    {
        /// <summary>
        /// Calculates how many uint we need to store bits for element with the count according to number of bits per uint.
        /// </summary>
        /// <param name="elementCount">The number of elements.</param>
        /// <returns>The uint count to store bits in.</returns>
        internal static int GetBitsLength(int elementCount)
        {
            // Zero or negative counts need no storage and return 0, which also makes ClearBits do
            // nothing.
            if (elementCount <= 0)
                return 0;
            else
                return ((elementCount - 1) >> Uint32Shift) + 1;
        }

        /// <summary>
        /// Clears all bits in this bit array.
        /// </summary>
        /// <param name="bits">The array of uint to store bits.</param>
        /// <param name="elementCount">The number of bits to clear.</param>
        internal static void ClearBits(uint[] bits, int elementCount)
        {
            var count = GetBitsLength(elementCount);
            // The array is cleared four uints per pass, with the remainder done one uint at a time
            // below, so 10 uints take 2 passes and then 2 single clears.
            var loops = count / Uint32BitsPerLoop;
            var index = 0;
            while (loops-- > 0)
            {
                //clear all bits in the loop
                bits[index++] = 0;
                bits[index++] = 0;
                bits[index++] = 0;
                bits[index++] = 0;
            }
            loops = count % Uint32BitsPerLoop;
            while (loops-- > 0)
                bits[index++] = 0; //clear all bits in the loop
        }
        /// <summary>
        /// Clears all bits in this bit array.
        /// </summary>
        /// <param name="bits">The array of uint to store bits.</param>
        /// <param name="nextIndex">The index after the last bit to clear.</param>
        internal static void ClearBits(uint[] bits, int startIndex, int nextIndex)
        {
            var startUint = GetBitsLength(startIndex + 1);
            // Counts the uints from the one holding startIndex through the one holding bit
            // nextIndex - 1; for bits 40 to 100 that is 4 - 1 = 3 uints.
            var count = GetBitsLength(nextIndex) - (startUint - 1);
            var loops = count / Uint32BitsPerLoop;
            // The loop starts at the uint that holds bit startIndex.
            var index = startUint - 1;
            while (loops-- > 0)
            {
                //clear all bits in the loop
                bits[index++] = 0;
                bits[index++] = 0;
                bits[index++] = 0;
                bits[index++] = 0;
            }
            loops = count % Uint32BitsPerLoop;
            while (loops-- > 0)
                bits[index++] = 0; //clear all bits in the loop
        }

        /// <summary>
        /// Gets whether a certain bit of a bit array is set 1 or not.
        /// </summary>
        /// <param name="bits">The array of bits.</param>
        /// <param name="index">The index of the bit to test.</param>
        /// <returns>true if the bit is 1, false if the bit is 0.</returns>
        internal static bool GetBit(uint[] bits, int index)
        {
            // The index shifted right by 5 picks the uint, and its low 5 bits pick the bit, so bit
            // 37 is bit 5 of bits[1].
            return (bits[index >> Uint32Shift] & (1U << (index & Uint32Mod))) != 0;
        }

        /// <summary>
        /// Sets a certain bit of a bit array to 1.
        /// </summary>
        /// <param name="bits">The array of bits.</param>
        /// <param name="index">The index of the bit to set.</param>
        internal static void SetBit(uint[] bits, int index)
        {
            bits[index >> Uint32Shift] |= 1U << (index & Uint32Mod);
        }

        /// <summary>
        /// The shift and mask match 32 bits per uint and must change together.
        /// </summary>
        const int Uint32Shift = 5;
        const int Uint32Mod = 31;
        const int Uint32BitsPerLoop = 4;
    }
}
