/*
 * Two comparers, one for doubles and one for ints, order values by the sign of x - y and flip that
 * sign for descending order; shared Ascending and Descending instances serve array sorts and LINQ
 * ordering.
 */
using System.Collections.Generic;

namespace BELVIVAN.Report.ScriptEngine
{
    internal class DoubleComparer : IComparer<double>
    {
        private readonly SortDirection _direction;

        public DoubleComparer(SortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(double x, double y)
        {
            double result = x - y;

            // Negating the difference reverses the order: with x 2 and y 5 the result becomes 3,
            // so 2 sorts after 5.
            if (_direction == SortDirection.Descending)
                result *= -1;

            // Only the sign of the difference is returned, so callers see -1, 0 or 1 whatever the
            // gap.
            if (result < 0)
                return -1;
            if (result > 0)
                return 1;

            return 0;
        }

        /// <summary>
        /// Reusable instances, since the comparer holds no state but its direction.
        /// </summary>
        public static readonly DoubleComparer Ascending = new DoubleComparer(SortDirection.Ascending);
        public static readonly DoubleComparer Descending = new DoubleComparer(SortDirection.Descending);
    }

    internal class IntComparer : IComparer<int>
    {
        private readonly SortDirection _direction;

        public IntComparer(SortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(int x, int y)
        {
            int result = x - y;

            // Same reversal as the double comparer, applied to the integer difference.
            if (_direction == SortDirection.Descending)
                result *= -1;

            if (result < 0)
                return -1;
            if (result > 0)
                return 1;

            return 0;
        }

        public static readonly IntComparer Ascending = new IntComparer(SortDirection.Ascending);
        public static readonly IntComparer Descending = new IntComparer(SortDirection.Descending);
    }
}
