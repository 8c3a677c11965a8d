using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.RulesManager.Model;
using C1.Win.CoditionalFormatting;

namespace C1.Win.RulesManager
{
    /// <summary>
    /// Represents a rule that can be added to the <see cref="C1RulesManager.Rules"/> collection.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="C1.Win.RulesManager.Rule"/> class that implements this interface to add rules to the underlying object
    /// through the <see cref="C1RulesManager.Rules"/> property. <see cref="C1.Win.RulesManager.Rule"/> class allows you to specify
    /// the first and last items in the rule target range using the <see cref="IRule.AppliesTo"/> property.
    /// You can also set the <see cref="IRule.Style"/> property to specify the style that should be applied if the rule evaluates to <see langword="true"/>.
    /// It is also possible to specify the priority of the rule or to stop processing other rules after this rule evaluates to <see langword="true"/>.
    /// You can do this using the <see cref="IRule.StopIfTrue"/> property.
    /// </remarks>
    public interface IRule : ICloneable, INotifyPropertyChanged, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the rule's name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the collection of items that defines the range to which this rule should apply.
        /// </summary>
        ItemRangeCollection AppliesTo { get; }

        /// <summary>
        /// Gets or sets the style that should be applied to the target range defined by the 
        /// <see cref="IRule.AppliesTo"/> property if the expression defined in the <see cref="IRule.Expression"/>
        /// property evaluates to <see langword="true"/>.
        /// </summary>
        IItemStyleEx Style { get; set; }

        /// <summary>
        /// Gets or sets the conditional formatting rule expression.
        /// </summary>
        /// <remarks>
        /// The expression should evaluate to either <see langword="true"/> or <see langword="false"/>. It can use a number
        /// of operators and built-in functions.
        /// <para>Use the <see cref="RulesManager.ShowExpressionDialog"/> method to display the
        /// expression builder dialog to the end user.</para>
        /// </remarks>
        string Expression { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether to stop processing other rules after this rule evaluates to <see langword="true"/>.
        /// </summary>
        bool StopIfTrue { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether this rule is enabled. Disabled rule is not processed.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets <see langword="true"/> if this instance of <see cref="Rule"/> can be evaluated (correct).
        /// </summary>
        bool IsValid { get; }
    }
}
