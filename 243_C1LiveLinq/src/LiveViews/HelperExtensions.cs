/*
 * Converts between the two change-type enumerations used for row changes and source changes, and
 * supplies a generic swap helper. The conversions are not symmetric: Modify and Replace both
 * become SourceChangeType.Modify, so a Replace converted there and back comes back as Modify. Any
 * value outside the listed cases throws ArgumentOutOfRangeException naming changeType.
 */
namespace C1.LiveLinq.LiveViews
{
    internal static class HelperExtensions
    {
        public static SourceChangeType ToSourceChangeType(this RowChangeType changeType)
        {
            switch (changeType)
            {
                case RowChangeType.Add: return SourceChangeType.Add;
                // Replace has no separate source-level kind, so it is folded into Modify together
                // with a plain Modify.
                case RowChangeType.Modify:
                case RowChangeType.Replace:
                    return SourceChangeType.Modify;
                case RowChangeType.Remove: return SourceChangeType.Remove;
                case RowChangeType.Reset: return SourceChangeType.Reset;
                default: throw new System.ArgumentOutOfRangeException("changeType");
            }
        }

        public static RowChangeType ToRowChangeType(this SourceChangeType changeType)
        {
            switch (changeType)
            {
                case SourceChangeType.Add: return RowChangeType.Add;
                case SourceChangeType.Modify: return RowChangeType.Modify;
                case SourceChangeType.Remove: return RowChangeType.Remove;
                case SourceChangeType.Reset: return RowChangeType.Reset;
                default: throw new System.ArgumentOutOfRangeException("changeType");
            }
        }

        /// <summary>
        /// Exchanges the two variables through a temporary; both must be assignable refs of the
        /// same type.
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            var t = a;
            a = b;
            b = t;
        }
    }
}
