/*
 * Ascending and descending comparers for double and int: they subtract the operands, flip the sign
 * for descending order and reduce the difference to -1, 0 or 1. The shared static instances are
 * what the aggregates pass to their sorts.
 */
using System.Collections.Generic;

namespace C1.Win.FlexReport.ScriptEngine
{
    internal class DoubleComparer : IComparer<double>
    {
        public static readonly DoubleComparer Ascending = new DoubleComparer(SortDirection.Ascending);
        public static readonly DoubleComparer Descending = new DoubleComparer(SortDirection.Descending);

        private readonly SortDirection _direction;

        public DoubleComparer(SortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(double x, double y)
        {
            double value = x - y;
            // Descending negates the difference, e.g. Compare(1, 3) gives -2, becomes 2 and
            // returns 1, so 1 sorts after 3.
            if (_direction == SortDirection.Descending)
                value *= -1;

            if (value < 0) return -1;
            if (value > 0) return 1;
            // A NaN difference is neither below nor above zero and lands here, so it compares as
            // equal.
            return 0;
        }
    }

    internal class IntComparer : IComparer<int>
    {
        public static readonly IntComparer Ascending = new IntComparer(SortDirection.Ascending);
        public static readonly IntComparer Descending = new IntComparer(SortDirection.Descending);

        private readonly SortDirection _direction;

        public IntComparer(SortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(int x, int y)
        {
            int value = x - y;
            if (_direction == SortDirection.Descending)
                value *= -1;

            if (value < 0) return -1;
            if (value > 0) return 1;
            return 0;
        }
    }
}
