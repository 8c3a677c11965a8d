/*
 * Radio-button view adding SetChecked to the shared check-box base view.
 */
using C1.Win.Input.Base.Views;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Input.Views
{
    internal interface IRadioButtonView : ICheckBoxBaseView
    {
        void SetChecked( bool check );
    }
}
