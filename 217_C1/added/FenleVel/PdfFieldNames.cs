// The older PDF library's form-field names (namespace C1.C1Pdf and the C1PdfAcrofield* enums) that the input classes
// (ActionHandlerBase.ToPdfAction, RenderInputBase's AcrofieldInfo* members) answer with, joined by name to the form
// fields of this build's PDF library (116's C1.Pdf, added/Fields).
global using C1PdfAcrofieldType = C1.Pdf.PdfFieldType;

namespace C1.C1Pdf
{
	/// <summary>The push button of the older library: 116's push button, whose nested <c>Action</c> the link handlers
	/// build.</summary>
	internal class PdfPushButton : C1.Pdf.PdfPushButton
	{
	}

	/// <summary>The older library's names of the push button actions, as 116's <see cref="C1.Pdf.ButtonAction"/>.</summary>
	internal static class ButtonAction
	{
		/// <summary>Goes to a URL (the action's parameter).</summary>
		public const C1.Pdf.ButtonAction GoTo = C1.Pdf.ButtonAction.OpenUrl;

		/// <summary>Goes to a page of the document (the parameter: its number from 1).</summary>
		public const C1.Pdf.ButtonAction PageNo = C1.Pdf.ButtonAction.GotoPage;
	}
}

namespace C1.FenleVel
{
	/// <summary>The field flags an input field is exported with (the values of 116's <see cref="C1.Pdf.PdfAcrofieldFlags"/>;
	/// the older library also named no flags).</summary>
	[System.Flags]
	internal enum C1PdfAcrofieldFlags
	{
		None = 0,
		ReadOnly = C1.Pdf.PdfAcrofieldFlags.ReadOnly,
	}
}
