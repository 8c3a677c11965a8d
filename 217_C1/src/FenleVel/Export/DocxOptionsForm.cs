/*
 * Reuses the RTF options form unchanged and differs only in its own layout, a 416 by 187 client
 * size, and localization. Localization runs after InitializeComponent so the controls it renames
 * already exist.
 */
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Options form for Docx exporter.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public partial class DocxOptionsForm : RtfOptionsForm
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		public DocxOptionsForm()
		{
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(DocxOptionsForm));
		}
    }
}
