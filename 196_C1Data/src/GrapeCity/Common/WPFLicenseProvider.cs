/*
 * Shows a product's license state in WPF. Outside a browser host it builds a WpfLicenseDialog,
 * passing the about-box callback only when HasAboutBox reports one. It then shows the dialog at
 * once for runtime or license-compiler runs, or queues it on the dispatcher otherwise. In a
 * browser host it falls back to a standard message box built from the same dialog contents.
 * Subclasses supply the about box through the two abstract members.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using GrapeCity.Common.Resources;

namespace GrapeCity.Common
{
    internal abstract class WPFLicenseProvider<T> : DralaRia<T>
        where T : Product, new()
    {
        protected abstract void ShowAboutBox();
        protected abstract bool HasAboutBox();

        protected override void ShowLicenseDialogCore(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
        {
            // don't load wpf windows/pages in browser hosted environment
            if (!BrowserInteropHelper.IsBrowserHosted)
            {
                WpfLicenseDialog<T> dialog = null;
                if (HasAboutBox())
                {
                    dialog = new WpfLicenseDialog<T>(product, licenseData, ShowAboutBox);
                }
                else
                {
                    dialog = new WpfLicenseDialog<T>(product, licenseData, null);
                }

				// always show runtime dialog or license compiling dialog
                if (licenseData.IsRuntime || IsLicenseCompiling())
                {
                    dialog.ShowDialog();
                }
                else
                {
					// Design-time dialogs are queued at Render priority on the current thread's
					// dispatcher, so this method returns before the modal dialog opens.
					Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
					{
						dialog.ShowDialog();
					}), DispatcherPriority.Render);
				}
			}
            else
            {
                ShowMessageBox(product, state, licenseData);
            }
        }

        /// <summary>
        /// True only when the entry assembly's full name starts with "lc" and ends with the given
        /// public key token, both ignoring case. With no entry assembly it returns false.
        /// </summary>
        private static bool IsLicenseCompiling()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                var entryAssemblyName = entryAssembly.FullName;
                if (entryAssemblyName != null && 
                    entryAssemblyName.StartsWith("lc", StringComparison.OrdinalIgnoreCase) &&
                    entryAssemblyName.EndsWith("PublicKeyToken=b03f5f7f11d50a3a", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Item1 becomes the caption, Item3 the text, and Item2, the dialog kind, picks the image;
        /// Info and any other kind get the asterisk image.
        /// </summary>
        private void ShowMessageBox(T product, ActivationState state, ILicenseData<T> licenseData)
        {
            var title_icon_message = BuildDialogContents(product, state, licenseData);
            MessageBoxImage image;
            switch (title_icon_message.Item2)
            {
                case LicenseDialogKind.Warning:
                    image = MessageBoxImage.Exclamation;
                    break;
                case LicenseDialogKind.Error:
                    image = MessageBoxImage.Hand;
                    break;
                default:
                    image = MessageBoxImage.Asterisk;
                    break;
            }
            MessageBox.Show(title_icon_message.Item3, title_icon_message.Item1, MessageBoxButton.OK, image);
        }
    }
}
