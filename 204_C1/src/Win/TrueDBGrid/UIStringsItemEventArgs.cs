using System;
using System.ComponentModel;

using C1.Win.TrueDBGrid.Localization;

namespace C1.Win.TrueDBGrid
{
    /// <summary>
    /// Provides data for events raised when a UI string item is added or changed.
    /// </summary>
    public class UIStringsItemEventArgs : EventArgs
    {
        private object _key;
        private string _value;
        private bool _isDefault;
        private string _description;

        /// <summary>
        /// Only this assembly creates these arguments. All values are fixed here, and every
        /// property is read-only.
        /// </summary>
        internal UIStringsItemEventArgs(object key, string value, bool isDefault, string description)
        {
            _key = key;
            _value = value;
            _isDefault = isDefault;
            _description = description;
        }

        /// <summary>
        /// The key of the item being added or changed.
        /// </summary>
        [C1Description("UIStringsItemEventArgs.Key", "The key of the item being added or changed.")]
        public object Key
        {
            // Typed as object, so handlers must cast the key to the type the raiser used.
            get { return _key; }
        }

        /// <summary>
        /// The new string value.
        /// </summary>
        [C1Description("UIStringsItemEventArgs.Value", "The new string value.")]
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// True if the value is equal to the default string.
        /// </summary>
        [C1Description("UIStringsItemEventArgs.IsDefault", "True if the value is equal to the default string.")]
        public bool IsDefault
        {
            // Reports what the raiser passed; no comparison with the default string happens here.
            get { return _isDefault; }
        }

        /// <summary>
        /// The description provided for the item 
        /// </summary>
        [C1Description("UIStringsItemEventArgs.Description", "The description provided for the item.")]
        public string Description
        {
            get { return _description; }
        }
    }
}
