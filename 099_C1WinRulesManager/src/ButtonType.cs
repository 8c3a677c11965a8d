/*
 * Lists the behaviours a styled button can report: plain, toggle or radio.
 */
namespace C1.Win.RulesManager
{
    internal enum ButtonType
    {
        Default,
        Toggle,
        Radio
    }
}
