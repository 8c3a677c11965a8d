/*
 * Builds a WinUI ContentDialog that reports a product's license state. The constructor stores the
 * product, the license data and two optional callbacks, then builds a LicenseInfoPanel at once.
 * Every license value is therefore read a single time, when the dialog is constructed. The dialog
 * kind, derived from the activation state, picks the header icon and colours. Whether the license
 * is runtime decides between a detail block and a set of activation, web and about links. Closing
 * the panel hides the dialog and then runs the close callback, while clicks on links and buttons
 * go to the activation tool, a started process or the about callback.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Diagnostics;
using System.IO;

namespace GrapeCity.Common
{
    /// <summary>
	/// ダイアログ
	/// </summary>
	/// <typeparam name="T">Product型</typeparam>
	internal class WinUILicenseDialog<T> : Microsoft.UI.Xaml.Controls.ContentDialog
        where T : Product, new()
    {
        private T _product;
        private ILicenseData<T> _license;
        /// <summary>
        /// Optional. When null, the about button is collapsed and ShowAboutBox does nothing.
        /// </summary>
        private Action _showAboutBox;
        /// <summary>
        /// Optional callback that Panel_Close runs after the dialog hides.
        /// </summary>
        private Action _closeButtonClick;

        /// <summary>
        /// ダイアログを初期化します
        /// </summary>
        /// <param name="product"></param>
        /// <param name="license"></param>
        /// <param name="showAboutBox"></param>
        /// <param name="closeButtonClick"></param>
        public WinUILicenseDialog(T product, ILicenseData<T> license, Action showAboutBox, Action closeButtonClick)
        {
            this._product = product;
            this._license = license;
            this._showAboutBox = showAboutBox;
            this._closeButtonClick = closeButtonClick;

            this.Title = GrapeCity.Common.Resources.LicenseResource.GetDialogTitle();
            // The content is built here, so later changes to the license data do not show in an
            // open dialog.
            this.Content = this.CreateContent();
        }

        private LicenseInfoPanel CreateContent()
        {
            T product = _product;
            bool isRuntime = _license.IsRuntime;
            ActivationState alaunchInfo = _license.State;
            // The remaining days only feed the header, body and detail texts and are not checked
            // here.
            int leftDays = _license.GetLeftDays();

            var panel = new LicenseInfoPanel();

            // Only Info, Warning and Error are handled. Any other kind throws
            // InvalidOperationException, so no dialog can be built for it.
            GrapeCity.Common.Resources.LicenseDialogKind dialogKind = GrapeCity.Common.Resources.LicenseResource.GetDialogKind(alaunchInfo);

            BitmapImage headerIconUri;
            Brush headerColor;
            Brush textColor;
            switch (dialogKind)
            {
                // Info gets a green header with white text. Warning and Error share orange with
                // black text and differ only in their icon.
                case GrapeCity.Common.Resources.LicenseDialogKind.Info:
                    headerIconUri = new BitmapImage();
                    headerIconUri.SetSourceAsync(GrapeCity.Common.Resources.LicenseResource.InfoIcon.AsRandomAccessStream());
                    headerColor = new SolidColorBrush(Colors.Green);
                    textColor = new SolidColorBrush(Colors.White);
                    break;
                case GrapeCity.Common.Resources.LicenseDialogKind.Warning:
                    headerIconUri = new BitmapImage();
                    headerIconUri.SetSourceAsync(GrapeCity.Common.Resources.LicenseResource.WarningIcon.AsRandomAccessStream());
                    headerColor = new SolidColorBrush(Colors.Orange);
                    textColor = new SolidColorBrush(Colors.Black);
                    break;
                case GrapeCity.Common.Resources.LicenseDialogKind.Error:
                    headerIconUri = new BitmapImage();
                    headerIconUri.SetSourceAsync(GrapeCity.Common.Resources.LicenseResource.ErrorIcon.AsRandomAccessStream());
                    headerColor = new SolidColorBrush(Colors.Orange);
                    textColor = new SolidColorBrush(Colors.Black);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            panel.headerIcon.Source = headerIconUri;
            panel.headerPanel.Background = headerColor;
            panel.headerText.Foreground = textColor;
            panel.headerText.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogHeaderText(product, isRuntime, alaunchInfo, leftDays);
            // The header is two units larger than the dialog's own FontSize, so a FontSize of 14
            // gives a header of 16.
            panel.headerText.FontSize = this.FontSize + 2;

            GrapeCity.Common.Resources.LicenseDialogWebLinkTarget webLinkTarget;
            // Besides the body text, this call chooses through webLinkTarget which web link, if
            // any, to offer.
            panel.bodyText.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogBodyText(product, isRuntime, alaunchInfo, leftDays, out webLinkTarget);

            // A non-runtime license hides the detail block and shows the activation link, an
            // optional web link and the about button.
            if (isRuntime == false)
            {
                panel.bodyDetailHeader.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                panel.bodyDetail.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;

                panel.bodyActivateLinkBlock.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                panel.bodyActivateLinkText.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogActivateLinkText();
                panel.bodyActivateLink.Click += this.RunActivateTool;

                // With None, no web link text, click handler or address is set.
                if (webLinkTarget != GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.None)
                {
                    panel.bodyWebLinkBlock.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                    panel.bodyWebLinkText.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogWebLinkText(webLinkTarget);

                    panel.bodyWebLink.Click += this.bodyWebLink_Click;
                    // Each listed target maps to a fixed address. A target not listed here keeps
                    // the link visible but without a NavigateUri.
                    switch (webLinkTarget)
                    {
                        case GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.GotoWebFAQ:
                            panel.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/product/get-started/");
                            break;
                        case GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.GotoWebActivation:
                            panel.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/product/get-started/");
                            break;
                        case GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.GotoWebShop:
                            panel.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/product/pricing");
                            break;
                        case GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.GotoHowToActivate:
                            panel.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/product/docs/license/online-license/overview.html");
                            break;
                        case GrapeCity.Common.Resources.LicenseDialogWebLinkTarget.GotoLicenseRenewal:
                            panel.bodyWebLink.NavigateUri = new Uri("https://www.vendor.example/sales/product-faq/");
                            break;
                    }
                }

                // The button text is set even when the button is collapsed just below.
                panel.aboutButton.Content = GrapeCity.Common.Resources.LicenseResource.GetDialogAboutButtonText('_');
                if (_showAboutBox == null)
                {
                    panel.aboutButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                }
                else
                {
                    panel.aboutButton.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                    panel.aboutButton.Click += this.ShowAboutBox;
                }
            }
            else
            {
                // A runtime license collapses all links and the about button and shows only the
                // detail block with the base date, machine name and serial key.
                panel.bodyLinkPanel.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                panel.aboutButton.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;
                panel.bodyWebLinkBlock.Visibility = Microsoft.UI.Xaml.Visibility.Collapsed;

                panel.bodyDetailHeader.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                panel.bodyDetailHeader.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogDetailHeaderText();
                panel.bodyDetail.Visibility = Microsoft.UI.Xaml.Visibility.Visible;
                panel.bodyDetail.Text = GrapeCity.Common.Resources.LicenseResource.GetDialogDetailInfo(product, isRuntime, alaunchInfo, _license.BaseDate, _license.MachineName, _license.SerialKey);
            }

            panel.okButton.Content = GrapeCity.Common.Resources.LicenseResource.GetDialogOKButtonText();
            // This subscription routes the panel's OK click into Panel_Close.
            panel.Close += this.Panel_Close;

            return panel;
        }

        private void Panel_Close(object sender, EventArgs e)
        {
            // The dialog is hidden before the callback runs, so the callback sees it already
            // closed.
            this.Hide();

            if (_closeButtonClick != null)
            {
                _closeButtonClick();
            }
        }

        /// <summary>
        /// Starts a process with the clicked link's address. Any exception, for instance when
        /// nothing can open that address, is swallowed so the dialog stays usable.
        /// </summary>
        private void bodyWebLink_Click(Hyperlink sender, Microsoft.UI.Xaml.Documents.HyperlinkClickEventArgs e)
        {
            try
            {
                Process.Start((e.OriginalSource as Hyperlink).NavigateUri.ToString());
            }
            catch
            {
                // Ignore
            }
        }

        private void RunActivateTool(Hyperlink sender, Microsoft.UI.Xaml.Documents.HyperlinkClickEventArgs e)
        {
            // Hands off to the shared activation tool launcher for the same product type T.
            DralaRia<T>.RunActivateTool();
        }

        private void ShowAboutBox(object sender, Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            // The button is wired only when the callback exists, but the callback is still checked
            // for null here.
            if (_showAboutBox != null)
            {
                _showAboutBox();
            }
        }
    }
}
