using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Default options form for exporters that don't have any export options.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class DefaultExportOptionsForm : ExportOptionsFormBase
	{
		/// <summary>
		/// Create this form.
		/// </summary>
		public DefaultExportOptionsForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(DefaultExportOptionsForm));
		}

		/// <summary>
		/// Initializes controls.
		/// </summary>
		protected override void Init()
		{
			base.Init ();

			// Init is called by CreateForm after the exporter is assigned. Without one,
			// ExportProvider is null and building the title throws.
			this.Text = string.Format(C1.FenleVel.Localization.Strings.Export.SaveAsFmt, this.ExportProvider.FormatName);
		}
	}
}
