// Written for the build: XAML page generation is off (see ../shared/BUILD.md), so the panel's named parts and
// InitializeComponent are written here in their shortest form: the page's own LicenseInfoPanel.xaml (embedded)
// is loaded with XamlReader, and the named elements and the OK button's Click are wired as the page says.
using System.IO;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Markup;

namespace GrapeCity.Common
{
    internal partial class LicenseInfoPanel
    {
        internal Border headerPanel;
        internal Image headerIcon;
        internal TextBlock headerText;
        internal TextBlock bodyText;
        internal StackPanel bodyLinkPanel;
        internal TextBlock bodyActivateLinkBlock;
        internal Hyperlink bodyActivateLink;
        internal Run bodyActivateLinkText;
        internal TextBlock bodyWebLinkBlock;
        internal Hyperlink bodyWebLink;
        internal Run bodyWebLinkText;
        internal TextBlock bodyDetailHeader;
        internal TextBox bodyDetail;
        internal Button aboutButton;
        internal Button okButton;

        private void InitializeComponent()
        {
            string xaml;
            using (var stream = typeof(LicenseInfoPanel).Assembly.GetManifestResourceStream("GrapeCity.Common.LicenseInfoPanel.xaml"))
            using (var reader = new StreamReader(stream))
                xaml = reader.ReadToEnd();
            // XamlReader builds a plain UserControl: no x:Class, and the Click handler is hooked below.
            xaml = xaml.Replace("x:Class=\"GrapeCity.Common.LicenseInfoPanel\"", "").Replace("Click=\"okButton_Click\"", "");
            var page = (UserControl)XamlReader.Load(xaml);
            var root = (FrameworkElement)page.Content;
            page.Content = null;
            this.Content = root;

            headerPanel = (Border)root.FindName("headerPanel");
            headerIcon = (Image)root.FindName("headerIcon");
            headerText = (TextBlock)root.FindName("headerText");
            bodyText = (TextBlock)root.FindName("bodyText");
            bodyLinkPanel = (StackPanel)root.FindName("bodyLinkPanel");
            bodyActivateLinkBlock = (TextBlock)root.FindName("bodyActivateLinkBlock");
            bodyActivateLink = (Hyperlink)root.FindName("bodyActivateLink");
            bodyActivateLinkText = (Run)root.FindName("bodyActivateLinkText");
            bodyWebLinkBlock = (TextBlock)root.FindName("bodyWebLinkBlock");
            bodyWebLink = (Hyperlink)root.FindName("bodyWebLink");
            bodyWebLinkText = (Run)root.FindName("bodyWebLinkText");
            bodyDetailHeader = (TextBlock)root.FindName("bodyDetailHeader");
            bodyDetail = (TextBox)root.FindName("bodyDetail");
            aboutButton = (Button)root.FindName("aboutButton");
            okButton = (Button)root.FindName("okButton");
            okButton.Click += okButton_Click;
        }
    }
}
