/*
 * Attribute read by TrackBarValueEditor: Factor true scales a 0–100 slider onto the property's
 * range, and false steps through whole numbers directly.
 */
using System;

namespace C1.Util.VisualEffects
{
    internal class TrackBarEditorAttribute:Attribute
    {
        private bool _factor = true;
        public TrackBarEditorAttribute(bool factor)
        {
            _factor = factor;
        }
        public bool Factor
        {
            get { return _factor; }
            set { _factor = value; }
        }
    }
}
