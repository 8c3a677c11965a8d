using System.Security;
using System.Windows.Forms;

namespace GrapeCity.Common.Resources {
  /// <summary>
  /// The kind of the license dialog.
  /// </summary>
  internal enum LicenseDialogKind {
    /// <summary>
    /// Normal info/about.
    /// </summary>
    Info,
    /// <summary>
    /// Something was wrong with the license state.
    /// </summary>
    Warning,
    /// <summary>
    /// An error to be announced in a message box.
    /// </summary>
    Error,
  }
}
