using System;

namespace C1.BarCode
{
    internal struct RssExpandedOptions
    {
        public const char FUNC1 = '\x2000';
        public const char CDC = '\x2001';
        public const char LINKAGE = '\x2004';
        public const char PLANE = '\x2005';

        public static char GetCheckDigit(string val)
        {
            // Leading zeros are removed first, so the 3 and 1 weights start from the first nonzero
            // digit.
            val = val.TrimStart('0');
            bool pos = true;
            int parity = 0;
            foreach (char digit in val)
            {
                parity += (pos ? 3 : 1) * (digit - '0');
                pos = !pos;
            }
            // The check digit brings the weighted sum up to a multiple of 10; for example, a sum
            // of 47 gives 3.
            int checkDigit = parity % 10;
            if (checkDigit != 0)
                checkDigit = 10 - checkDigit;
            return (char)('0' + checkDigit);
        }
    }
}
