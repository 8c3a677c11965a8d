/*
 * Describes a styled button with a ButtonType, pressed state and click event.
 */
using System;

namespace C1.Win.RulesManager.View
{
    internal interface IStyledButtonElement : IStyledElement
    {
        ButtonType Type { get; }
        bool IsPressed { get; set; }

        event EventHandler Click;
    }
}
