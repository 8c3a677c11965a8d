/*
 * Holds a float Min and Max pair; Empty returns a new value with both set to zero.
 */
namespace C1.Win.RulesManager.Model
{
    internal struct BoundaryValue
    {
        public BoundaryValue(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Min { get; set; }

        public float Max { get; set; }

        public static BoundaryValue Empty => new BoundaryValue(0, 0);
    }
}
