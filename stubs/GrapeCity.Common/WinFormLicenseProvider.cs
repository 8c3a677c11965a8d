// Stand-in for the licensing framework's Windows Forms licence provider (the maker's library is not
// available here): the framework's provider base with its notice shown through the LicenseDialog stand-in.
namespace GrapeCity.Common
{
  internal abstract class WinFormLicenseProvider<T> : DralaRia<T> where T : Product, new()
  {
    protected abstract bool HasAboutBox();
    protected abstract void ShowAboutBox();

    protected override void ShowLicenseDialogCore(T product, ActivationState state, ILicenseData<T> licenseData, object instance)
    {
      new LicenseDialog<T>(product, licenseData, HasAboutBox() ? ShowAboutBox : (System.Action)null).ShowDialog();
    }
  }
}
