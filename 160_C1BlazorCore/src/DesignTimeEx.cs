/*
 * Design-time placeholder data: random picks from a fixed pool of Latin phrases, and items whose
 * properties are filled with random strings and numbers.
 */
using System;

namespace C1.Blazor.Core
{
    internal static class DesignTimeEx
    {
        // Design time helpers
        private static string[] DESIGN_TIME_DATA = new[] { "Lorem ipsum", "Sed ut perspiciatis", "Quis autem vel eum", "Duis aute irure", "Duis aute irure", "Ullam corporis suscipit", "Nemo enim ipsam voluptatem", "Adipisci velit", "Molestiae consequatu" };
        private static Random DESIGN_TIME_RANDOM = new Random();

        internal static string GetRandomString()
        {
            // The upper bound of Next is exclusive, so indexes 0 to 8 are covered. The repeated
            // phrase makes that string come up with a 2 in 9 chance.
            return DESIGN_TIME_DATA[DESIGN_TIME_RANDOM.Next(0, DESIGN_TIME_DATA.Length)];
        }

        public class DesignTimeItem
        {
            public DesignTimeItem()
            {
                Property1 = GetRandomString();
                Property2 = GetRandomString();
                // Next() gives a non-negative int, and NextDouble a value from 0 up to but not
                // including 1.
                Property3 = DESIGN_TIME_RANDOM.Next();
                Property4 = DESIGN_TIME_RANDOM.NextDouble();
                Property5 = GetRandomString();
            }

            public string Property1 { get; set; }

            public string Property2 { get; set; }

            public int Property3 { get; set; }

            public double Property4 { get; set; }

            public string Property5 { get; set; }

            public override string ToString()
            {
                return Property1;
            }
        }
    }
}
