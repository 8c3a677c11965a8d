using C1.Win.RulesManager.Model;
using System.ComponentModel;
using C1.Win.RulesManager.Localization;
using C1.Framework;
using C1.Win.RulesManager.Styles;
using C1.Util.Win;
using C1.Win.Resources;
using C1.Util.Win.Extensions;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Event arguments passed before a tooltip is shown.
    /// </summary>
    public class BeforeTooltipShowEventArgs: CancelEventArgs
    {
        /// <summary>
        /// The tooltip text can be replaced by handlers; setting Cancel from the base class
        /// suppresses the tooltip.
        /// </summary>
        internal BeforeTooltipShowEventArgs(string name, string text, object value = null)
        {
            Name = name;
            ToolTip = text;
            Value = value;
        }
        /// <summary>
        /// Gets the value.
        /// </summary>
        public object Value { get; private set; }
        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        public string ToolTip { get; set; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }
    }
}
