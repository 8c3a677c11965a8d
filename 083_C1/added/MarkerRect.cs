// The four-value record FlexChart passes to the chart script's initMarkers (the plot rectangle's left, top,
// width and height), in no part; serialized to the script as { item1, item2, item3, item4 }.
namespace C1.Blazor.Chart
{
    internal class MarkerRect<T1, T2, T3, T4>
    {
        public MarkerRect(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
        }

        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
    }
}
