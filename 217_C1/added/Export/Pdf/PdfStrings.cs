// The texts 217's PDF options form (src/FenleVel/Export/PdfOptionsForm.cs) shows, in no part: compiled with it.
namespace C1.FenleVel.Localization
{
	public partial class Strings
	{
		/// <summary>The caption of warnings.</summary>
		public const string Warning = @"Warning";

		/// <summary>Texts of the PDF options form.</summary>
		public class PdfOptionsForm
		{
			public const string ErrorOwnerPwdMismatch = @"The permissions password and its confirmation do not match.";
			public const string ErrorUserPwdMismatch = @"The open password and its confirmation do not match.";
			public const string RestrictionsWarning = @"The restrictions set take effect only with a permissions password. Export without one?";
		}
	}
}
