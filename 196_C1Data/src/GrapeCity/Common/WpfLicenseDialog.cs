/*
 * Builds a fixed-size WPF window around a LicenseInfoPanel for one product and its license data.
 * The constructor sets the icon and title from LicenseResource and then fills the panel. The
 * severity picks the header icon and colors, and the runtime flag chooses between design-time
 * links and buttons or the runtime detail block. Click handlers open the chosen web page, start
 * the activation tool through DralaRia<T>, or call the about-box callback the caller supplied.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
	internal class WpfLicenseDialog<T> : Window
		where T : Product, new()
	{
		public WpfLicenseDialog(T product, ILicenseData<T> license, Action showAboutBox)
		{
			_product = product;
			_license = license;
			_showAboutBox = showAboutBox;

			// BitmapImage must be set up between BeginInit and EndInit for StreamSource to take
			// effect.
			BitmapImage icon = new BitmapImage();
			icon.BeginInit();
			icon.StreamSource = LicenseResource.GrapeCityIcon;
			icon.EndInit();
			this.Icon = icon;
			this.Title = LicenseResource.GetDialogTitle();
			this.ResizeMode = ResizeMode.NoResize;
			this.SizeToContent = SizeToContent.WidthAndHeight;
			this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			this.SnapsToDevicePixels = true;
			
			// CreateContent reads the fields, so they must be assigned above before this call.
			this.Content = CreateContent();
		}

		private LicenseInfoPanel CreateContent()
		{
			var product = _product;
			bool isRuntime = _license.IsRuntime;
			var state = _license.State;
			// The days left are read once and shared by the header and body texts.
			var leftDays = _license.GetLeftDays();

			var content = new LicenseInfoPanel();
			var dialogKind = LicenseResource.GetDialogKind(state);
			BitmapDecoder headerIconDecoder;
			Brush headerBackground;
			Brush headerForeground;
			// Error and Warning use the same orange and black header and differ only in the icon;
			// any other kind throws InvalidOperationException.
			switch (dialogKind)
			{
				case LicenseDialogKind.Info:
					headerIconDecoder = BitmapDecoder.Create(LicenseResource.InfoIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
					headerBackground = Brushes.Green;
					headerForeground = Brushes.White;
					break;
				case LicenseDialogKind.Warning:
					headerIconDecoder = BitmapDecoder.Create(LicenseResource.WarningIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
					headerBackground = Brushes.Orange;
					headerForeground = Brushes.Black;
					break;
				case LicenseDialogKind.Error:
					headerIconDecoder = BitmapDecoder.Create(LicenseResource.ErrorIcon, BitmapCreateOptions.None, BitmapCacheOption.Default);
					headerBackground = Brushes.Orange;
					headerForeground = Brushes.Black;
					break;
				default:
					throw new InvalidOperationException();
			}
			// The icon resource is decoded and only its first frame is shown.
			content.headerIcon.Source = headerIconDecoder.Frames[0];
			content.headerPanel.Background = headerBackground;
			content.headerText.Foreground = headerForeground;
			content.headerText.Text = LicenseResource.GetDialogHeaderText(product, isRuntime, state, leftDays);
			content.headerText.FontSize = SystemFonts.MessageFontSize + 2;
			LicenseDialogWebLinkTarget webLinkTarget;
			content.bodyText.Text = LicenseResource.GetDialogBodyText(product, isRuntime, state, leftDays, out webLinkTarget);
			// At design time the detail block is hidden, and the panel shows the activation link,
			// an optional web link and the about button.
			if (!isRuntime)
			{
				content.bodyDetailHeader.Visibility = Visibility.Collapsed;
				content.bodyDetail.Visibility = Visibility.Collapsed;
				content.bodyActivateLinkBlock.Visibility = Visibility.Visible;
				content.bodyActivateLinkText.Text = LicenseResource.GetDialogActivateLinkText();
				content.bodyActivateLink.Click += RunActivateTool;
				// Only states that set a link target show the web link, which keeps None away from
				// GetDialogWebLinkText and its exception.
				if (webLinkTarget != LicenseDialogWebLinkTarget.None)
				{
					content.bodyWebLinkBlock.Visibility = Visibility.Visible;
					content.bodyWebLinkText.Text = LicenseResource.GetDialogWebLinkText(webLinkTarget);
					content.bodyWebLink.Click += bodyWebLink_Click;
					// Each target maps to a fixed page address that bodyWebLink_Click later opens.
					switch (webLinkTarget)
					{
						case LicenseDialogWebLinkTarget.GotoWebFAQ:
							content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/get-started/");
							break;
						case LicenseDialogWebLinkTarget.GotoWebActivation:
							content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/get-started/");
							break;
						case LicenseDialogWebLinkTarget.GotoWebShop:
							content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/pricing");
							break;
						case LicenseDialogWebLinkTarget.GotoHowToActivate:
							content.bodyWebLink.NavigateUri = new Uri("http://www.vendor.example/docs/license/online-license/overview.html");
							break;
						case LicenseDialogWebLinkTarget.GotoLicenseRenewal:
							content.bodyWebLink.NavigateUri = new Uri("https://www.vendor.example/sales/faq/");
							break;
					}
				}
				// The '_' prefix matches AccessText, so the about button gets a keyboard access
				// key.
				content.aboutButton.Content = CreateAccessText(LicenseResource.GetDialogAboutButtonText('_'));
				if (_showAboutBox == null)
				{
					content.aboutButton.Visibility = Visibility.Collapsed;
				}
				else
				{
					content.aboutButton.Visibility = Visibility.Visible;
					content.aboutButton.Click += ShowAboutBox;
				}
			}
			else
			{
				// At runtime all links and the about button are hidden, and the detail block shows
				// assembly and license information.
				content.bodyLinkPanel.Visibility = Visibility.Collapsed;
				content.aboutButton.Visibility = Visibility.Collapsed;

				content.bodyWebLinkBlock.Visibility = Visibility.Collapsed;

				content.bodyDetailHeader.Visibility = Visibility.Visible;
				content.bodyDetailHeader.Text = LicenseResource.GetDialogDetailHeaderText();
				content.bodyDetail.Visibility = Visibility.Visible;
				content.bodyDetail.Text = LicenseResource.GetDialogDetailInfo(product, isRuntime, state, _license.BaseDate, _license.MachineName, _license.SerialKey);
			}
			content.okButton.Content = CreateAccessText(LicenseResource.GetDialogOKButtonText());

			return content;
		}

		void bodyWebLink_Click(object sender, RoutedEventArgs e)
		{
			// Opens the hyperlink's address through the shell. Any failure is swallowed, including
			// a sender that is not a Hyperlink, so clicking never ends in an unhandled exception.
			try
			{
				Process.Start(new ProcessStartInfo
				{
					FileName = (e.Source as Hyperlink).NavigateUri.ToString(),
					UseShellExecute = true,
				});
			}
			catch (Exception)
			{
			}
		}

		private static AccessText CreateAccessText(string content)
		{
			return new AccessText { Text = content };
		}

		private void RunActivateTool(object sender, RoutedEventArgs e)
		{
			DralaRia<T>.RunActivateTool();
		}

		private void ShowAboutBox(object sender, RoutedEventArgs e)
		{
			// The callback is invoked only when one was supplied; the button is hidden otherwise.
			if (_showAboutBox != null)
			{
				_showAboutBox();
			}
		}
		
		private T _product;
		private ILicenseData<T> _license;
		private Action _showAboutBox;
	}
}
