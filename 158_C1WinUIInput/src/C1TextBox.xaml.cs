/*
 * Holds the base text box's UI-initialized flag and theme, plus an empty model hook that its
 * constructor calls.
 */
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI;

namespace C1.WinUI.Input
{
    public partial class C1TextBox
    {
        #region InitializeUI

        /// <summary>
        /// OnApplyTemplate sets this flag, and license validation runs only while it is false;
        /// Dispose clears it.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        private void InitializeModel()
        {
        }
        #endregion

        internal ThemeEx Theme { get; set; }
    }
}
