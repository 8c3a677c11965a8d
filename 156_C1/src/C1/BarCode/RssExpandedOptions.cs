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
            // Leading zeros add nothing, so they are removed; the weights run 3, 1, 3, ... from the
            // last digit, so the first digit left weighs 3 only when an odd number of digits remain.
            val = val.TrimStart('0');
            bool pos = val.Length % 2 == 1;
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
