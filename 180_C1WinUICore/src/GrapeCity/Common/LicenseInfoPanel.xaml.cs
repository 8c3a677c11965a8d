/*
 * User control that holds the license dialog's content, whose child elements the hosting dialog
 * fills in after construction. Its OK button raises Close so that the host can react.
 */
using System;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media.Imaging;

namespace GrapeCity.Common
{
    /// <summary>
    /// ライセンスダイアログの内容
    /// </summary>
    internal partial class LicenseInfoPanel : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LicenseInfoPanel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 閉じるとき
        /// </summary>
        public event EventHandler Close;

        void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Close stays null while no handler is attached, and clicking OK then does nothing.
            if (this.Close != null)
            {
                this.Close(this, EventArgs.Empty);
            }
        }
    }
}
