/*
 * A styled element carrying a typed value and a ValueChanged event.
 */
using System;

namespace C1.Win.RulesManager.View
{
    internal interface IValuableElement<T> : IStyledElement
    {
        T Value { get; set; }
        event EventHandler ValueChanged;
    }
}
