/*
 * A text-box holder that also supplies its culture and a separate method for raising the up-down
 * button click.
 */
namespace C1.Win.Input
{
    using System.Globalization;

    internal interface INumericEditHolder : C1.Win.Input.Base.ITextBoxHolder
    {
        CultureInfo CultureInfo { get; }

        void RaiseUpDownButtonClickBase(UpDownButtonClickEventArgs e);
    }
}
