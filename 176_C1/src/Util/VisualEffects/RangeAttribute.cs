/*
 * Attribute that gives a property a numeric Minimum and Maximum, which TrackBarValueEditor copies
 * into its slider's range.
 */
using System;

namespace C1.Util.VisualEffects
{
    internal class RangeAttribute : Attribute
    {
        private  double _min;
        public  double Minimum
        {
            get { return _min; }
            set { _min = value; }
        }
        private  double _max =1.0;
        public double Maximum
        {
            get { return _max; }
            set { _max = value; }
        }
        public RangeAttribute(double min, double max)
        {
            _min = min;
            _max = max;
        }
    }
}
