/*
 * Check-box view that adds setting a CheckState to the shared check-box base view.
 */
using C1.Win.Input.Base.Views;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Input.Base;

namespace C1.Win.Input.Views
{
    internal interface ICheckBoxView : ICheckBoxBaseView
    {
        void SetCheckState( CheckState checkState );
    }
}
