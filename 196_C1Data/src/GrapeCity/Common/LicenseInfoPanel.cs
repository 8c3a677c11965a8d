/*
 * Code-behind for the license panel: the constructor builds its generated UI, and the OK button
 * raises Close so the hosting window can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
    partial class LicenseInfoPanel
    {
        public LicenseInfoPanel()
        {
            // Set before InitializeComponent so property and resource lookup skips straight to the
            // theme instead of inheriting from the host.
            this.InheritanceBehavior = InheritanceBehavior.SkipToThemeNow;
            InitializeComponent();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking OK does nothing when no handler is attached.
            if (Close != null)
            {
                Close(this, EventArgs.Empty);
            }
        }

        public event EventHandler Close;
    }
}
