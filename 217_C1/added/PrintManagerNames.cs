// Names 217's own print manager (src/FenleVel/C1PrintManager.cs, built with -p:OwnPrintManagerTrial=true) calls and no
// built file holds, written from its callers: the document's usage information (when and on which printer it
// was last printed; the full document keeps it from its constructor and serializes it), a multi-document's resolved
// page, and the print manager's texts.
using System;

namespace C1.FenleVel
{
	/// <summary>How a document was used: when and on which printer it was last printed.</summary>
	public partial class UsageInfo
	{
		/// <summary>When the document was last printed (DateTime.MinValue: never).</summary>
		public DateTime PrintedDateTime { get; set; }

		/// <summary>The printer the document was last printed on (null: never printed).</summary>
		public string LastPrinterName { get; set; }
	}

	public partial class C1PrintDocument
	{
		private UsageInfo _usageInfo;

		/// <summary>The document's usage information (made with the document's first use of it).</summary>
		public UsageInfo UsageInfo
		{
			get
			{
				if (_usageInfo == null)
					_usageInfo = new UsageInfo();
				return _usageInfo;
			}
		}
	}

	public partial class C1MultiDocument
	{
		/// <summary>The resolved page (its page settings) at <paramref name="pageIndex"/> among the pages of all documents.</summary>
		public ResolvedPage GetResolvedPage(int pageIndex)
		{
			return GetPages()[pageIndex].ResolvedPage;
		}
	}
}

namespace C1.FenleVel.Localization
{
	public partial class Strings
	{
		/// <summary>The print job's name when the document has none.</summary>
		public const string DefaultPrintJobName = @"Document";
		/// <summary>Printing without a document.</summary>
		public const string PrintErrorNullDocument = @"There is no document to print.";
		/// <summary>Printing a document of a type that cannot be printed ({0}: the type).</summary>
		public const string PrintErrorUnsupportedDocumentTypeFmt = @"Documents of type {0} cannot be printed.";
	}
}
