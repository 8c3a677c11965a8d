/*
 * Supplies placeholder text and random sample items for design-time display; every DesignTimeItem
 * constructor draws from one shared Random and a fixed phrase list.
 */
using System;

namespace C1.WinUI.Core
{
    internal static class DesignTimeEx
    {
        private static string[] DESIGN_TIME_DATA = new[]
        {
            "Lorem ipsum",
            "Sed ut perspiciatis",
            "Quis autem vel eum",
            "Duis aute irure",
            "Duis aute irure",
            "Ullam corporis suscipit",
            "Nemo enim ipsam voluptatem",
            "Adipisci velit",
            "Molestiae consequatu",
        };

        private static Random DESIGN_TIME_RANDOM = new Random();

        internal static string GetRandomString()
        {
            // The upper bound of Next is exclusive, so any of the nine entries can be picked; the
            // phrase that appears twice is twice as likely as the others.
            return DESIGN_TIME_DATA[DESIGN_TIME_RANDOM.Next(0, DESIGN_TIME_DATA.Length)];
        }

        public class DesignTimeItem
        {
            public DesignTimeItem()
            {
                Property1 = GetRandomString();
                Property2 = GetRandomString();
                Property3 = DESIGN_TIME_RANDOM.Next();
                Property4 = DESIGN_TIME_RANDOM.NextDouble();
                Property5 = GetRandomString();
            }

            public string Property1 { get; set; }

            public string Property2 { get; set; }

            public int Property3 { get; set; }

            public double Property4 { get; set; }

            public string Property5 { get; set; }

            /// <summary>
            /// Returns the first phrase, so a list bound to these items shows readable text.
            /// </summary>
            public override string ToString()
            {
                return Property1;
            }
        }
    }
}
