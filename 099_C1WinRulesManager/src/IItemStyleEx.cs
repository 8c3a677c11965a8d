using System;
using C1.Win.CoditionalFormatting;
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Represents the style that should be applied to the given set of items if the rule defined in the Conditional
    /// Formatting dialog evaluates to <see langword="true"/>.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="IItemStyleEx.Gradient"/> property to specify the background gradient style.
    /// </remarks>
    public interface IItemStyleEx : IItemStyle, INotifyPropertyChanged, ICloneable, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the background gradient style.
        /// </summary>
        GradientSettings Gradient { get; set; }
    }
}
