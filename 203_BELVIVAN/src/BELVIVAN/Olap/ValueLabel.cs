/*
 * Pairs a number with a label, and ToString returns only the label.
 */
namespace BELVIVAN.Olap
{
    public class ValueLabel
    {
        public double Value { get; set; }
        public string Label { get; set; }

        public override string ToString()
        {
            return Label;
        }
    }
}
