namespace zxing.microqrcode.common
{
    /// <summary>
    /// Module matrix of a Micro QR symbol, Array[row][column]: 1 for a dark module, 0 for a light one.
    /// </summary>
    internal class ByteMatrix
    {
        private readonly sbyte[][] _array;

        public ByteMatrix(int width, int height)
        {
            _array = new sbyte[height][];
            for (int y = 0; y < height; y++)
            {
                _array[y] = new sbyte[width];
            }
        }

        public sbyte[][] Array
        {
            get { return _array; }
        }

        public int Width
        {
            get { return _array.Length == 0 ? 0 : _array[0].Length; }
        }

        public int Height
        {
            get { return _array.Length; }
        }
    }
}
