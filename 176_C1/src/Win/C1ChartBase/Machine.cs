/*
 * Halves or doubles an integer a given number of times, standing in for right and left bit shifts.
 */
namespace C1.Win.C1ChartBase
{
    // Shift class has Left and Right methods implemented without shift operators.
    internal class Machine
    {
        internal class Shift
        {
            public static int Right(int num, int cnt)
            {
                for (; cnt > 0; cnt--)
                {
                    // Integer division truncates toward zero, so Right(-3, 1) gives -1; a count of
                    // zero or less returns num unchanged.
                    num = (num / 2);
                }
                return num;
            }

            public static int Left(int num, int cnt)
            {
                for (; cnt > 0; cnt--)
                {
                    num = (num * 2);
                }
                return num;
            }
        }
    }
}
