using C1.FenleVel.Localization;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// This class implements C1.FenleVel.C1d export.
	/// </summary>
	public class C1dExporter : C1dExporterBase
	{
		
		/// <summary>
		/// Copies specific options to C1dOptionsForm.
		/// </summary>
		/// <param name="f">Options form to copy options to.</param>
		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			// Adds nothing; the base copies all options.
			base.CopyPropertiesToOptionsForm(f);
		}

		/// <summary>
		/// C1dExporter format is C1d.
		/// </summary>
		public override C1DocumentFormatEnum C1DocumentFormat
		{
			get
			{
				// Selects the format that the shared base exporter writes.
				return C1DocumentFormatEnum.C1d;
			}
		}
		/// <summary>
		/// Gets a ExportProvider that created this exporter.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get
			{
				// Returns the provider instance from ExportProviders rather than creating a new
				// one.
				return ExportProviders.C1dExportProvider;
			}
		}
	}
}
