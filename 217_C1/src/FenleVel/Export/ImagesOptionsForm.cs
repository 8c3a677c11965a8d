using C1.FenleVel.Localization;
using C1.Win.Localization;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Options form for <see cref="ImagesExporter"/>.
  /// </summary>
  [EndUserLocalizeOptions]
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  public partial class ImagesOptionsForm : ExportOptionsFormBase
  {
    ///<summary>
    /// Creates new form instance.
    ///</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public ImagesOptionsForm()
    {
      // Only the options inherited from ExportOptionsFormBase are offered; this form adds no
      // controls of its own.
      InitializeComponent();

      // Localization:
      StringsManager.LocalizeControl(typeof(Strings), this, typeof(ImagesOptionsForm));
    }
  }
}
