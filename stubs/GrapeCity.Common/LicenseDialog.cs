// Stand-in for the licensing framework's Windows Forms licence dialog (the maker's library is not
// available here). It opens no window: ShowDialog writes the notice to the trace output and returns.
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace GrapeCity.Common
{
  internal class LicenseDialog<T> where T : Product, new()
  {
    private readonly T _product;
    private readonly ILicenseData<T> _license;

    public LicenseDialog(T product, ILicenseData<T> license, Action showAboutBox = null)
    {
      _product = product;
      _license = license;
    }

    public DialogResult ShowDialog()
    {
      Trace.WriteLine(string.Format("License dialog: {0}: {1}", _product?.Name, _license?.State));
      return DialogResult.OK;
    }
  }
}
