/*
 * Pairs a numeric value with a label that serves as its text form.
 */
namespace BELVIVAN.Pivot
{
    public class ValueLabel
    {
        public double Value { get; set; }
        public string Label { get; set; }

        public override string ToString()
        {
            // A null Label gives null text.
            return Label;
        }
    }
}
