using System;

namespace C1.Util.VisualEffects
{
    /// <summary>
    /// Represents class with properties names of <see cref="VisualFilter"/>
    /// which can not be used in actual case.
    /// </summary>
    internal class FilterPropertiesEventArgs : EventArgs
    {
        /// <summary>
        /// Names of unused properties.
        /// </summary>
        private string[] _unused;
        /// <summary>
        /// Gets or sets names of unused properties.
        /// </summary>
        public string[] Unused
        {
            // Returns the array reference as stored, possibly null; callers see any later changes
            // made to it.
            get
            {
                return this._unused;
            }
            set
            {
                this._unused = value;
            }
        }
    }
}
