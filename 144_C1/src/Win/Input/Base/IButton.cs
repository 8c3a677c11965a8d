/*
 * Extends the WinForms IButtonControl contract with an AutoSizeMode setting.
 */
namespace C1.Win.Input.Base
{
    using System.Windows.Forms;

    internal interface IButton : IButtonControl
    {
        AutoSizeMode AutoSizeMode { get; set; }
    }
}
