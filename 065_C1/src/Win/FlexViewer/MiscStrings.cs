using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
	/// <summary>
	/// Contain miscellaneous strings used inside of the FlexViewer control.
	/// </summary>
	/// <remarks>
	/// The MiscStrings object can be gotten from FlexViewer.Services.MiscStrings property.
	/// </remarks>
	public class MiscStrings
	{
		#region ctor
		/// <summary>
		/// Every property is reset so none starts null; setters also turn null into an empty
		/// string, so the getters never return null.
		/// </summary>
		internal MiscStrings()
		{
			ResetExport();
			ResetExportingFmt();
			ResetExportedFmt();
			ResetErrorFmt();
			ResetErrorMessageTitle();
			ResetNoMatchesFound();
			ResetPageLoadingFmt();
			ResetPrintJobNameFmt();
			ResetPrintingRequiresDirect2D11();
			ResetReadyStatus();
			ResetRequiresWindows7PlatformUpdate();
			ResetSearching();
		}
		#endregion // ctor

		#region fields
		string _export;
		string _exportingFmt;
		string _exportedFmt;
		string _errorFmt;
		string _errorMessageTitle;
		string _noMatchesFound;
		string _pageLoadingFmt;
		string _printJobNameFmt;
		string _printingRequiresDirect2D11;
		string _readyStatus;
		string _requiresWindows7PlatformUpdate;
		string _searching;
		#endregion // fields

		#region public
		#region Export
		/// <summary>
		/// Gets or sets the text displayed in the Export window caption.
		/// </summary>
		[C1Description("MiscStrings.Export", "Gets or sets the text displayed in the Export window caption.")]
		public string Export 
		{
			get { return _export; }
			// Null becomes an empty string, and ShouldSerialize then persists it as long as the
			// resource string is not empty.
			set { _export = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the Export property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeExport()
		{
			return Export != Strings.Misc.Export;
		}

		/// <summary>
		/// Resets the Export property to its default value.
		/// </summary>
		protected internal void ResetExport()
		{
			this.Export = Strings.Misc.Export;
		}
		#endregion // Export

		#region ExportingFmt
		/// <summary>
		/// Gets or sets the format string used for a notification about exporting the document.
		/// </summary>
		[C1Description("MiscStrings.ExportingFmt", "Gets or sets the format string used for a notification about exporting the document.")]
		public string ExportingFmt 
		{
			get { return _exportingFmt; }
			set { _exportingFmt = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the ExportingFmt property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeExportingFmt()
		{
			return ExportingFmt != Strings.Misc.ExportingFmt;
		}

		/// <summary>
		/// Resets the ExportingFmt property to its default value.
		/// </summary>
		protected internal void ResetExportingFmt()
		{
			this.ExportingFmt = Strings.Misc.ExportingFmt;
		}
		#endregion // ExportingFmt
		
		#region ExportedFmt
		/// <summary>
		/// The format string used for a notification about the document saved to a file.
		/// </summary>
		[C1Description("MiscStrings.ExportedFmt", "The format string used for a notification about the document saved to a file.")]
		public string ExportedFmt 
		{
			get { return _exportedFmt; }
			set { _exportedFmt = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the ExportedFmt property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeExportedFmt()
		{
			return ExportedFmt != Strings.Misc.ExportedFmt;
		}

		/// <summary>
		/// Resets the ExportedFmt property to its default value.
		/// </summary>
		protected internal void ResetExportedFmt()
		{
			this.ExportedFmt = Strings.Misc.ExportedFmt;
		}
		#endregion // ExportedFmt

		#region ErrorFmt
		/// <summary>
		/// Gets or sets the format string for showing errors in the StatusBar.
		/// </summary>
		[C1Description("MiscStrings.ErrorFmt", "Gets or sets the format string for showing errors in the StatusBar.")]
		public string ErrorFmt 
		{
			get { return _errorFmt; }
			set { _errorFmt = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the ErrorFmt property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeErrorFmt()
		{
			return ErrorFmt != Strings.Misc.ErrorFmt;
		}

		/// <summary>
		/// Resets the ErrorFmt property to its default value.
		/// </summary>
		protected internal void ResetErrorFmt()
		{
			this.ErrorFmt = Strings.Misc.ErrorFmt;
		}
		#endregion // ErrorFmt

		#region ErrorMessageTitle
		/// <summary>
		/// Gets or sets the caption of the Error message box.
		/// </summary>
		[C1Description("MiscStrings.ErrorMessageTitle", "Gets or sets the caption of the Error message box.")]
		public string ErrorMessageTitle 
		{
			get { return _errorMessageTitle; }
			set { _errorMessageTitle = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the ErrorMessageTitle property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeErrorMessageTitle()
		{
			return ErrorMessageTitle != Strings.Misc.ErrorMessageTitle;
		}

		/// <summary>
		/// Resets the ErrorMessageTitle property to its default value.
		/// </summary>
		protected internal void ResetErrorMessageTitle()
		{
			this.ErrorMessageTitle = Strings.Misc.ErrorMessageTitle;
		}
		#endregion // ErrorMessageTitle

		#region NoMatchesFound
		/// <summary>
		/// Gets or sets the text displayed when no matches are found during the text search.
		/// </summary>
		[C1Description("MiscStrings.NoMatchesFound", "Gets or sets the text displayed when no matches are found during the text search.")]
		public string NoMatchesFound 
		{
			get { return _noMatchesFound; }
			set { _noMatchesFound = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the NoMatchesFound property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeNoMatchesFound()
		{
			return NoMatchesFound != Strings.Misc.NoMatchesFound;
		}

		/// <summary>
		/// Resets the NoMatchesFound property to its default value.
		/// </summary>
		protected internal void ResetNoMatchesFound()
		{
			this.NoMatchesFound = Strings.Misc.NoMatchesFound;
		}
		#endregion // NoMatchesFound

		#region PageLoadingFmt
		/// <summary>
		/// Gets or sets the format string for a text message showing on the page being loaded.
		/// </summary>
		[C1Description("MiscStrings.PageLoadingFmt", "Gets or sets the format string for a text message showing on the page being loaded.")]
		public string PageLoadingFmt 
		{
			// Formatted with a one-based page number as its first argument, so a custom value
			// should keep a {0} placeholder.
			get { return _pageLoadingFmt; }
			set { _pageLoadingFmt = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the PageLoadingFmt property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializePageLoadingFmt()
		{
			return PageLoadingFmt != Strings.Misc.PageLoadingFmt;
		}

		/// <summary>
		/// Resets the PageLoadingFmt property to its default value.
		/// </summary>
		protected internal void ResetPageLoadingFmt()
		{
			this.PageLoadingFmt = Strings.Misc.PageLoadingFmt;
		}
		#endregion // PageLoadingFmt

		#region PrintJobNameFmt
		/// <summary>
		/// Gets or sets the format string for the default print job name.
		/// </summary>
		[C1Description("MiscStrings.PrintJobNameFmt", "Gets or sets the format string for the default print job name.")]
		public string PrintJobNameFmt 
		{
			get { return _printJobNameFmt; }
			set { _printJobNameFmt = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the PrintJobNameFmt property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializePrintJobNameFmt()
		{
			return PrintJobNameFmt != Strings.Misc.PrintJobNameFmt;
		}

		/// <summary>
		/// Resets the PrintJobNameFmt property to its default value.
		/// </summary>
		protected internal void ResetPrintJobNameFmt()
		{
			this.PrintJobNameFmt = Strings.Misc.PrintJobNameFmt;
		}
		#endregion // PrintJobNameFmt

		#region PrintingRequiresDirect2D11
		/// <summary>
		/// Gets or sets the error message about not supporting printing on a machine without Direct2D 1.1.
		/// </summary>
		[C1Description("MiscStrings.PrintingRequiresDirect2D11", "Gets or sets the error message about not supporting printing on a machine without Direct2D 1.1.")]
		public string PrintingRequiresDirect2D11 
		{
			get { return _printingRequiresDirect2D11; }
			set { _printingRequiresDirect2D11 = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the PrintingRequiresDirect2D11 property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializePrintingRequiresDirect2D11()
		{
			return PrintingRequiresDirect2D11 != Strings.Misc.PrintingRequiresDirect2D11;
		}

		/// <summary>
		/// Resets the PrintingRequiresDirect2D11 property to its default value.
		/// </summary>
		protected internal void ResetPrintingRequiresDirect2D11()
		{
			this.PrintingRequiresDirect2D11 = Strings.Misc.PrintingRequiresDirect2D11;
		}
		#endregion // PrintingRequiresDirect2D11

		#region ReadyStatus
		/// <summary>
		/// Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.
		/// </summary>
		[C1Description("MiscStrings.ReadyStatus", "Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.")]
		public string ReadyStatus 
		{
			get { return _readyStatus; }
			set { _readyStatus = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the ReadyStatus property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeReadyStatus()
		{
			return ReadyStatus != Strings.Misc.ReadyStatus;
		}

		/// <summary>
		/// Resets the ReadyStatus property to its default value.
		/// </summary>
		protected internal void ResetReadyStatus()
		{
			this.ReadyStatus = Strings.Misc.ReadyStatus;
		}
		#endregion // ReadyStatus

		#region RequiresWindows7PlatformUpdate
		/// <summary>
		/// Gets or sets the error message text displayed if Direct2D 1.1 is not available.
		/// </summary>
		[C1Description("MiscStrings.RequiresWindows7PlatformUpdate", "Gets or sets the error message text displayed if Direct2D 1.1 is not available.")]
		public string RequiresWindows7PlatformUpdate 
		{
			get { return _requiresWindows7PlatformUpdate; }
			set { _requiresWindows7PlatformUpdate = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the RequiresWindows7PlatformUpdate property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeRequiresWindows7PlatformUpdate()
		{
			return RequiresWindows7PlatformUpdate != Strings.Misc.RequiresWindows7PlatformUpdate;
		}

		/// <summary>
		/// Resets the RequiresWindows7PlatformUpdate property to its default value.
		/// </summary>
		protected internal void ResetRequiresWindows7PlatformUpdate()
		{
			this.RequiresWindows7PlatformUpdate = Strings.Misc.RequiresWindows7PlatformUpdate;
		}
		#endregion // RequiresWindows7PlatformUpdate

		#region Searching
		/// <summary>
		/// Gets or sets the status text displayed in the StatusBar while searching in the document.
		/// </summary>
		[C1Description("MiscStrings.Searching", "Gets or sets the status text displayed in the StatusBar while searching in the document.")]
		public string Searching 
		{
			get { return _searching; }
			set { _searching = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets a value that indicates whether the Searching property should be persisted.
		/// </summary>
		protected internal bool ShouldSerializeSearching()
		{
			return Searching != Strings.Misc.Searching;
		}

		/// <summary>
		/// Resets the Searching property to its default value.
		/// </summary>
		protected internal void ResetSearching()
		{
			this.Searching = Strings.Misc.Searching;
		}
		#endregion // Searching
		#endregion // public
	}
}
