using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Text;
using C1.FenleVel;
using C1.Util;
using C1.Util.Licensing;
using C1.FenleVel.Export;
using C1.Win.FenleVel.Design;
using C1.Win.FenleVel.Export;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using C1.Win.FenleVel.Forms;
using System.ComponentModel.Design.Serialization;
using System.Timers;
using System.Xml.Serialization;
using System.Security;
using System.Drawing.Design;
using StringsPreview = C1.Win.FenleVel.Strings.PreviewPane;
using System.IO.Compression;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Represents the barebones control showing the preview of the associated document.
	/// To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
	// The class attributes are in FenleVelPane.cs (repeated here, CS0579).
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, IC1WmComponentChanged, IC1ThemeControl
	{
		
		// Common properties

		// Save current documnet to file.
		public bool FileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider)
		{
			// The pane counts as busy for the whole save. Errors go to HandleException and give
			// false rather than propagating.
			using (new BusySection(this))
			{
				try
				{
					return _previewFileActions.FileSave(fileName, exportProvider);
				}
				catch (Exception e)
				{
					HandleException(e);
					return false;
				}				
			}
		}
		
		
		
		public void Reflow()
		{
			// reflow the current document (to be used with reflowable docs, e.g. after page settings changed)
			if (BusyInternal) return;
			// Returns silently while busy, but throws for a document that cannot be reflowed.
			if (!_docHandler.Reflowable)
				throw new Exception("The currently loaded document is non-reflowable.");
			using (new LayoutSection(this, HistorySavedActionsEnum.None))
			{
				// AddVisitedDocument below records the reflow as a separate history step after
				// this.
				SaveCurrentVisitedDocument();		// strictly speaking, this isn't needed, because the current doc isn't going anywhere				
				_docHandler.Reflow();
				AddVisitedDocument(HistorySavedActionsEnum.DocumentReflow);
			}
		}
		[Obsolete("Use PageSetup instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]		
		public bool PageSetupOld()
		{
			// shows the page setup dialog (regardless of ShowPageSetupDialog); returns true iff Ok clicked
			if (BusyInternal) return false;
			if (_getPrinterSettings(true) == null) return false;	// should never happen
			try
			{
				// scroll back to the same page when done (which may switch to a different document)
				PointF scroll = PreviewScrollPosition;
				// This dialog is never disposed here, unlike in PageSetup.
				PageSetupDialog psd = new PageSetupDialog();
				try
				{
					psd.PrinterSettings = PrinterSettings;
					psd.PageSettings = PageSettings;
					if (Util.ShowPageSetupDialog(psd, this.FindForm()) != DialogResult.OK)
						return false;					
				}
				catch
				{
					// If the current settings cannot be given to the dialog or it fails to show,
					// it is retried once with default-printer settings; a second failure goes to
					// HandleException.
					psd.PrinterSettings = new PrinterSettings();
					psd.PageSettings = new PageSettings(PrinterSettings);
					if (Util.ShowPageSetupDialog(psd, this.FindForm()) != DialogResult.OK)
						return false;					
				}
				using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					PrinterSettings = psd.PrinterSettings;
					PageSettings = psd.PageSettings;
					PreviewScrollPosition = scroll;		// if new doc, this sets position to 1st page
					return true;
				}
			}
			catch (Exception e)
			{
				HandleException(e);
				return false;
			}
		}

		public bool PageSetup()
		{
			// shows the page setup dialog (regardless of ShowPageSetupDialog); returns true iff Ok clicked
			if (BusyInternal) return false;
			
			try
			{
				// The cached settings may be null or refer to an invalid printer; a fresh
				// PrinterSettings takes the current default printer instead.
				PrinterSettings inPS = _getPrinterSettings(true);	// get ps for the default printer (using cache)
				if (inPS == null || !inPS.IsValid) {
					inPS = new PrinterSettings();					// get ps for the default printer (without cache)
				}
				//scroll back to the same page when done (which may switch to a different document)
				PointF scroll = PreviewScrollPosition;
				using (PrintDocument pd = _makePageSettingsPrintDocument( inPS )) {
					using (PageSetupDialog psd = new PageSetupDialog()) {
						// Binding the dialog to the document makes it edit pd.PrinterSettings and
						// pd.DefaultPageSettings, which are read back on OK.
						psd.Document = pd;
						if (Util.ShowPageSetupDialog(psd, this.FindForm()) != DialogResult.OK)
							return false;
						// Both settings are assigned in one section so the document is laid out
						// once, not once per property.
						using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
						{
							PrinterSettings = pd.PrinterSettings;
							PageSettings = pd.DefaultPageSettings;
							PreviewScrollPosition = scroll;		// if new doc, this sets position to 1st page
							return true;
						}
					}
				}
			}
			catch (Exception e)
			{
				HandleException(e);
				return false;
			}
		}

		public bool Print()
		{
			// prints all pages; returns true iff the print dialog was successfully shown and Ok was clicked
			if (ToolsIntegrator == null)
				return Print(null, null);
			// With an integrator connected, printing is delegated to it entirely.
			return ToolsIntegrator.Print();
		}

		public bool Print(string printerName, int[] selectedPageNumbers)
		{
			// prints a print preview; returns true iff the print dialog was successfully shown and Ok was clicked
			try
			{
				// Errors are handled and reported as false, so callers do not see exceptions.
				return _print(printerName, selectedPageNumbers);
			}
			catch (Exception e)
			{
				HandleException(e);
				return false;
			}
		}

		private bool _print(string printerName, int[] selectedPageNumbers)
		{
			if (BusyInternal) return false;
			if (Document == null) return false;
			if (_getPrinterSettings(true) == null) return false;	// should never happen
			PrintDocument printDocument = null;
			PrintDialog printDialog = null;
			// Snapshot taken before the dialog so a change made there can be detected by Compare
			// below.
			C1.FenleVel.C1PageSettings globalPS = new C1.FenleVel.C1PageSettings(PageSettings);
			PrintRange printRange;
			int printFirstPage, printLastPage;
			// (1) show the print dialog
			using (BusySection busy = new BusySection(this))
			{
				printDocument = new PrintDocument();
				// A clone, so edits made in the dialog do not reach the pane's PrinterSettings
				// until they are assigned below.
				printDocument.PrinterSettings = (PrinterSettings)PrinterSettings.Clone();
				printDocument.DefaultPageSettings = PageSettings;
				printDialog = new PrintDialog();
				printDialog.Document = printDocument;
				if (!string.IsNullOrEmpty(printerName))
					printDialog.PrinterSettings.PrinterName = printerName;
				printDialog.PrinterSettings.MinimumPage = 1;
				printDialog.PrinterSettings.MaximumPage = Pages.Count;	// print only the doc pages (regardless of how many shadow pages there might be)
				printDialog.PrinterSettings.FromPage = printDialog.PrinterSettings.MinimumPage;
				printDialog.PrinterSettings.ToPage = printDialog.PrinterSettings.MaximumPage;		// print all
				printDialog.AllowPrintToFile = true;
				// Selection can only be offered when page numbers were passed; Print() with no
				// integrator passes null, so only all pages or a range are possible.
				printDialog.AllowSelection = (selectedPageNumbers != null) && (selectedPageNumbers.Length > 0);
				printDialog.AllowSomePages = true;
				// IntPtr.Size 8 means a 64-bit process; the non-extended dialog is known not to
				// display there.
				if (IntPtr.Size == 8)
					printDialog.UseEXDialog = true;
				
				// OnPreviewPrint event
				PreviewPrintEventArgs e = new PreviewPrintEventArgs(printDialog);
				// Handlers can adjust the dialog before it is shown or cancel printing; cancel
				// returns false with nothing printed.
				OnPreviewPrint(e);
				if (e.Cancel)
					return false;

				if (printDialog.ShowDialog() != DialogResult.OK)
					return false;
				// Copies the chosen printer onto the page settings so the comparison and the
				// relayout below use that printer.
				printDialog.Document.DefaultPageSettings.PrinterSettings.PrinterName = printDialog.PrinterSettings.PrinterName;
			}
			// Read after the busy section ends; the dialog object is still referenced and keeps
			// the values chosen.
			printRange = printDialog.PrinterSettings.PrintRange;
			printFirstPage = printDialog.PrinterSettings.FromPage;
			printLastPage = printDialog.PrinterSettings.ToPage;
			// (2) update print preview settings
			C1.FenleVel.C1PageSettings docPS = new C1.FenleVel.C1PageSettings(printDialog.Document.DefaultPageSettings);
			// Relayout only when page settings changed; otherwise just the printer is stored and
			// the layout stays as it is.
			if (!docPS.Compare(globalPS))
			{
				PointF scroll = PreviewScrollPosition;
				using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					PrinterSettings = printDialog.PrinterSettings;
					_docHandler.PageSettings = printDialog.Document.DefaultPageSettings;				
				}
				// Restored after the section closes, so the scroll applies to the final layout.
				PreviewScrollPosition = scroll;
			}
			else PrinterSettings = printDialog.PrinterSettings;
			// (3) do printing
			using (BusySection busy = new BusySection(this))
			{
				C1.FenleVel.C1PrintManager pm = new C1.FenleVel.C1PrintManager();
				
				// Documents supported by C1PrintManager are printed directly,
				// all other documents are printed from cloned page images.
				if (C1.FenleVel.C1PrintManager.IsSupportedDocument(Document))
					pm.Document = Document;
				else
					pm.Document = Pages.ClonePageImages();		// that's a copy, which PrintManager will dispose any time
				switch (printRange)
				{
					case PrintRange.AllPages:
						pm.Range = new OutputRange(Pages.Count);
						break;
					case PrintRange.Selection:
						pm.Range = new OutputRange(selectedPageNumbers);
						break;
					case PrintRange.SomePages:
						// FromPage and ToPage are the 1-based numbers entered in the dialog,
						// bounded by MinimumPage and MaximumPage set above.
						pm.Range = new OutputRange(printFirstPage, printLastPage);	// from page and to page shown at the printdialog.
						break;
					default:
						// Any other range prints nothing and reports false.
						return false;
				}
				pm.PrintOptions = PrintOptions;
				// Handlers are detached in finally so the print manager holds no reference to the
				// pane even if printing throws. A new delegate on the same method and target
				// removes the one added.
				pm.LongOperation += new LongOperationEventHandler(_longOperationHandler);
				pm.Error += new ErrorEventHandler(_errorHandler);
				pm.AdjustPrintPage += new AdjustPrintPageEventHandler(_adjustPrintPageHandler);
				pm.QueryPageSettings += new PrintQueryPageSettingsEventHandler(_queryPageSettingsHandler);
				try
				{
					if (ShowPrintProgressDialog)
						C1.FenleVel.Forms.ProgressForm.DoPrint(pm, printDialog.PrinterSettings, PageSettings);
					else
						pm.Print(printDialog.PrinterSettings, PageSettings);
				}
				finally
				{
					pm.LongOperation -= new LongOperationEventHandler(_longOperationHandler);
					pm.Error -= new ErrorEventHandler(_errorHandler);
					pm.AdjustPrintPage -= new AdjustPrintPageEventHandler(_adjustPrintPageHandler);
					pm.QueryPageSettings -= new PrintQueryPageSettingsEventHandler(_queryPageSettingsHandler);
				}
			}
			return true;
		}

		internal static PrinterAccessEnum PrinterAccess
		{
			// Static, so one value is shared by all panes in the process.
			get { return s_printerAccess; }
			set { s_printerAccess = value; }
		}





		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool AutoScroll
		{
			// an empty facade replacing the inherited AutoScroll property
			get { return false; }
			// Always false and ignores sets; the pane scrolls with its own scrollbars, and the
			// hidden serialization keeps the designer from storing it.
			set { }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(true)]
		public bool DoEvents
		{	// should control be allowed to process Windows messages (other than OnPaint) in between page renderings or not
			get { return _doEvents; }
			set { _doEvents = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Busy
		{	// true iff LongOperation not in a BusySection
			get { return _busy; }
			set
			{
				if (value)
				{
					// Only raising the flag is guarded: a second Busy=true, or one made from a
					// PropertyChanged handler while the flag is being set, throws. Clearing never
					// throws.
					if (_busy || _busySetting)
						throw new WinPreviewException(StringsPreview.PaneIsBusy);
				}
				// While true, BusyInternal reports busy even before _busy changes, so actions
				// started from the PropertyChanged handlers return early.
				_busySetting = true;
				try
				{
					_busy = value;
					if (!this.IsDisposed)
					{
						OnPropertyChanged("Busy");
						// The cursor is restored only on clearing and only while the control is
						// alive.
						if (!value) _setCursor();
					}
				}
				finally
				{
					_busySetting = false;
				}
			}
		}

		private bool BusyInternal { get { return _busy || _busySetting; } }

		[C1Description("FenleVelPane.Continuous", "Indicates whether to show document pages continuously.")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All), DefaultValue(true)]
		public bool Continuous
		{	// show document pages continuously in a single page column or just one page at a time
			// (in the latter case Cols, MouseMode, HideMarginsState are ignored or/and inactive)?
			get { return _continuous; }
			set
			{
				// The value is set inside a layout section so the preview is relaid out when the
				// section closes. The change event fires afterwards, so listeners see the new
				// layout.
				using (new LayoutSection(this, HistorySavedActionsEnum.Continuous))
					_continuous = value;
				OnPropertyChanged("Continuous");
			}
		}

		[C1Description("FenleVelPane.RestrictScrollToPage", "Restricts scrolling with the scrollbar or mouse wheel to the current page (for non-continuous mode only).")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All), DefaultValue(false)]
		public bool RestrictScrollToPage
		{	// restrict scrolling with the scrollbar or mouse wheel to the current page (for non-continuous mode only)
			get { return _restrictScrollToPage; }
			set
			{
				// Records history under the Continuous action, as that setter does.
				using (new LayoutSection(this, HistorySavedActionsEnum.Continuous))
					_restrictScrollToPage = value;
				OnPropertyChanged("RestrictScrollToPage");
			}
		}

		[C1Description("FenleVelPane.PageLayout", "The preview layout.")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All), DefaultValue(PageLayoutEnum.Normal)]
		public PageLayoutEnum PageLayout
		{	// determines which pages are show and how large - mainly for continuous mode, but
			// to simplify things, also for non-continuous mode it's translated to a "virtual"
			// ZoomMode. Setting PageLayout while in non-continuous may lead to undesired results!
			get { return _pageLayout; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.PageLayout))
					_pageLayout = value;
				OnPropertyChanged("PageLayout");
			}
		}

		[C1Description("FenleVelPane.ZoomMode", "The preview zoom mode.")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All), DefaultValue(ZoomModeEnum.WholePage)]
		public ZoomModeEnum ZoomMode
		{
			// define zoom mode. This simplifies the API for the application, but it could also be replaced by the app using ZoomFactor only. Note that depending
			// on ZoomMode, some other variables such as MinZoomFactor will win in the computation, so setting ZoomFactor to some value will not necessarily
			// have the expected effect. The ZoomFactor value of 0 has a special meaning as that's the largest factor that allows all columns to be seen.
			get { return _zoomMode; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.ZoomMode))
					_zoomMode = value;
				OnPropertyChanged("ZoomMode");
			}
		}

		[C1Description("FenleVelPane.ZoomFactor", "The current zoom factor (1 is actual size).")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All)]
		public double ZoomFactor
		{
			// applies a certain zoom factor (1 = actual size by default, or 1/96 of an inch)
			// keep in mind that ZoomMode gets set to the closest match when changing ZoomFactor,
			// so if you set ZoomMode later, it will override any ZoomFactor should the values
			// differ...
			get { return _zoomFactor; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.ZoomFactor))
				{
					// Clamps to the current limits; with the defaults (0.05 and 10), 20 becomes 10
					// and 0.01 becomes 0.05. If MinZoomFactor exceeds MaxZoomFactor, the result is
					// always MaxZoomFactor.
					_zoomFactor = Math.Min(MaxZoomFactor, Math.Max(MinZoomFactor, value));
					// we need to correct the "original zoom factor"
					// in the history entry when changing zoom during the layout event
					if (CurrentHistoryEntry != null)
					{
						// _inPageLayout above 1 means this setter runs inside an outer layout
						// section. During a resize, the history entry's stored zoom is then
						// overwritten so that going back restores the zoom the layout produced.
						if (_inPageLayout > 1 && _inOnSizeChanged)
						{
							CurrentHistoryEntry.UpdateCurrentZoomFactor(_zoomFactor);
						}
					}
					// we modify pens based on zoom factor
					_refreshPens();
					// determine suitable ZoomMode to value, should we change it outside of a LayoutSection
					if (_inPageLayout == 1)
						ZoomMode =  _zoomFactor == 1? ZoomModeEnum.ActualSize : ZoomModeEnum.Custom;					
				}
				OnPropertyChanged("ZoomFactor");
			}
		}
		protected internal bool ShouldSerializeZoomFactor()
		{	// called at design-time
			// Only a Custom zoom is saved, since the other modes compute the factor themselves.
			return ZoomMode == ZoomModeEnum.Custom;
		}
		protected internal void ResetZoomFactor()
		{	// called at design-time
			// Resets only a Custom zoom; in other modes the factor comes from the mode.
			if (ShouldSerializeZoomFactor())
				ZoomFactor = 1;
		}

		[C1Description("FenleVelPane.MinZoomFactor", "The minimum allowed zoom factor.")]
		[C1Category("Preview"), DefaultValue(.05)]
		public double MinZoomFactor
		{
			get { return _minZoomFactor; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Zoom))
				{
					_minZoomFactor = value;
					// This runs inside this property's own layout section, so the ZoomFactor
					// setter sees a nested section and keeps ZoomMode. With min 2 and zoom 1, zoom
					// becomes 2.
					if (ZoomFactor < _minZoomFactor)
						ZoomFactor = _minZoomFactor;
				}
				OnPropertyChanged("MinZoomFactor");
			}
		}


		[C1Description("FenleVelPane.MaxZoomFactor", "The maximum allowed zoom factor.")]
		[C1Category("Preview"), DefaultValue(10.0)]
		public double MaxZoomFactor
		{
			get { return _maxZoomFactor; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Zoom))
				{
					_maxZoomFactor = value;
					// Nested in this section like the MinZoomFactor case, so ZoomMode is not
					// changed by the clamp.
					if (ZoomFactor > _maxZoomFactor)
						ZoomFactor = _maxZoomFactor;
				}
				OnPropertyChanged("MaxZoomFactor");
			}
		}

		[C1Description("FenleVelPane.TrackMousePosition", "Indicates whether the rulers should display marks showing the current cursor position.")]
		[C1Category("Preview"), DefaultValue(false)]
		public bool TrackMousePosition
		{	// Indicates whether the rueler should display markers of the current cursor location.
			get { return _trackMousePosition; }
			set
			{
				_trackMousePosition = value;
				// Only the start page's ruler areas are repainted to erase the mark; turning
				// tracking on repaints nothing.
				if (!_trackMousePosition)
				{	// repaint to clear off the currently displayed cursor position.
					Invalidate(HorzPageRulerRectangle);
					Invalidate(VertPageRulerRectangle);
				}
				OnPropertyChanged("TrackMousePosition");
			}
		}

		[C1Description("FenleVelPane.RulerUnits", "Specifies what measurement units should be used by the rulers.")]
		[C1Category("Preview"), DefaultValue(RulerUnits.Default)]
		public RulerUnits RulerUnits
		{
			get { return _rulerUnits; }
			set
			{
				_rulerUnits = value;
				Invalidate(true);
				OnPropertyChanged("RulerUnits");
			}
		}


		[C1Description("FenleVelPane.Rows", "The number of page rows shown in non-continuous mode.")]
		[C1Category("Preview"), DefaultValue(1)]
		public int Rows
		{	// number of page rows if Continuous=false
			get { return _rows; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.Rows))
					_rows = value;
				OnPropertyChanged("Rows");
			}
		}

		[C1Description("FenleVelPane.Cols", "The number of page columns shown.")]
		[C1Category("Preview"), RefreshProperties(RefreshProperties.All), DefaultValue(1)]
		public int Cols
		{	// number of page columns
			get { return _cols; }
			set
			{
				// Values below 1 are rejected before any layout starts.
				if (value < 1) throw new ArgumentOutOfRangeException();
				using (new LayoutSection(this, HistorySavedActionsEnum.Cols))
				{
					_cols = value;
					// A direct set (outer section only) marks the page layout as Custom; sets made
					// during layout keep the current PageLayout.
					if (_inPageLayout == 1)
						PageLayout = PageLayoutEnum.Custom;
				}
				OnPropertyChanged("Cols");
			}
		}

		[RefreshProperties(RefreshProperties.All), DefaultValue(0), Browsable(false)]
		public int StartPageIdx
		{
			get { return _startPageIdx; }
			set
			{
				if (_setStartPageIdx(value))
				{
					PageDesc pd = _pageDescByPageIdx(_startPageIdx);
					if (pd != null)
					{
						// History is locked so the scroll change is not recorded on its own.
						// Instead one StartPageChange entry is added, showing the 1-based page
						// number.
						LockHistory();
						// Scrolls so the page's top-left sits at the padding from the preview
						// edge, using the smaller of side padding and current page padding.
						// Offsets are negated because the scroll position moves the content.
						_updateScrollPosition(- pd.PreviewRect.X - _pagesOffset.X + Math.Min(_sidesPadding.Width, PagesPaddingCurr.Width),
							- pd.PreviewRect.Y - _pagesOffset.Y + Math.Min(_sidesPadding.Height, PagesPaddingCurr.Height), true);
						UnlockHistory(HistorySavedActionsEnum.StartPageChange, string.Format(C1.Win.FenleVel.Strings.History.StartPageChange, _startPageIdx + 1));
					}
				}
			}
		}
		private bool _setStartPageIdx(int value)
		{
			// Example: with 5 pages, 7 becomes 4 and -3 becomes 0. With no pages, Min gives -1 and
			// Max lifts it to 0.
			value = Math.Max(0, Math.Min(Pages.Count - 1, value));
			if (_startPageIdx != value)
			{
				_startPageIdx = value;
				OnPropertyChanged("StartPageIdx");
				return true;
			}
			return false;
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PointF PreviewScrollPosition
		{
			get { return _scrollPosition; }
			set { _setScrollPosition(value.X, value.Y); }
		}

		[C1Description("FenleVelPane.MouseMode", "The mouse mode (zoom, selection etc.).")]
		[C1Category("Preview"), DefaultValue(MouseModeEnum.Hand)]
		public MouseModeEnum MouseMode
		{
			get { return _mouseMode; }
			set
			{
				_mouseMode = value;
				_setCursor();
				OnPropertyChanged("MouseMode");
			}
		}

		[C1Description("FenleVelPane.HideMargins", "Indicates whether the user is allowed to hide/show margins by double-clicking the mouse in the gap between pages.")]
		[C1Category("Preview"), DefaultValue(HideMarginsFlags.All)]
		public HideMarginsFlags HideMargins
		{	// indicates whether the user is allowed to hide/show margins by double-clicking the mouse in the gap between pages
			get { return _hideMargins; }
			set
			{
				_hideMargins = value;
				_setCursor();
				OnPropertyChanged("HideMargins");
			}
		}

		[Browsable(false)]
		public HideMarginsFlags HideMarginsAvail
		{	// which margins can be hidden?
			get
			{
				// Same-size pages allow hiding both margins; a single column of mixed sizes allows
				// horizontal only; otherwise none.
				if (_allPagesSameSize) return HideMarginsFlags.All;
				if (Cols == 1) return HideMarginsFlags.Horizontal;
				return HideMarginsFlags.None;
			}
		}

		[C1Description("FenleVelPane.HideMarginsState", "Indicates whether horizontal and/or vertical margins should be hidden.")]
		[C1Category("Preview"), DefaultValue(HideMarginsFlags.None)]
		public HideMarginsFlags HideMarginsState
		{	// which margins are hidden?
			get { return _hideMarginsState; }
			set
			{
				// None is always accepted. Other values only need to share a flag with
				// HideMarginsAvail, e.g. All passes when only Horizontal is available.
				if (value != HideMarginsFlags.None && (value & HideMarginsAvail) == 0)
					throw new InvalidOperationException();
				using (new LayoutSection(this, HistorySavedActionsEnum.HideMarginsState))
					_hideMarginsState = value;
				OnPropertyChanged("HideMarginsState");
			}
		}

		[C1Description("FenleVelPane.ShowRulers", "Indicates whether to show horizontal and/or vertical rulers.")]
		[C1Category("Preview"), DefaultValue(ShowRulersFlags.All)]
		public ShowRulersFlags ShowRulers
		{	// indicates whether to show horizontal and/or vertical rulers
			get { return _showRulers; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.ShowRulers))
				{
					_showRulers = value;
					// Ruler area size is reset inside the section so the relayout uses the new
					// size.
					_resetToolsAreaSize();
				}
				OnPropertyChanged("ShowRulers");
			}
		}

		[C1Description("FenleVelPane.ShowPrintableArea", "Indicates whether to highlight the printable area of the current printer.")]
		[C1Category("Preview"), DefaultValue(true)]
		public bool ShowPrintableArea
		{	// indicates whether to highlight the printable area of the current printer
			// (it may be smaller than the printer's paper size); makes sense only for PrintingLayout
			get { return _showPrintableArea; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.ShowPrintableArea))
				{
					_showPrintableArea = value;
					// Printer settings are fetched only when both this and PrintingLayout are on,
					// since only then is the printable area shown.
					if (_showPrintableArea && PrintingLayout)
						_getPrinterSettings(false);
				}
				OnPropertyChanged("ShowPrintableArea");
			}
		}

		[C1Description("FenleVelPane.ShowPageOutline", "Indicates whether to show the original page outline (as a dashed line) when PrintingLayout is true and the printer paper does not match the original page size.")]
		[C1Category("Preview"), DefaultValue(true)]
		public bool ShowPageOutline
		{	// indicates whether to show the original page outline (as a dashed line) if PrintingLayout is true
			// and the printer paper does not match the original page size (makes little sense if it does)
			get { return _showPageOutline; }
			set
			{
				_showPageOutline = value;
				Invalidate();
				OnPropertyChanged("ShowPageOutline");
			}
		}

		[C1Description("FenleVelPane.PrintingLayout", "Indicates whether to show the physical printing layout (printer page size and the location of the document pages' on the paper).")]
		[C1Category("Preview"), DefaultValue(false)]
		public bool PrintingLayout
		{	// indicates whether to show the physical printing layout (printer page size and the location
			// of the document pages' on the paper) - note that this is for layouting, not to desplay the document itself
			get { return _printingLayout; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.PrintingLayout))
					_printingLayout = value;
				if (_printingLayout && ShowPrintableArea)
					_getPrinterSettings(false);
				OnPropertyChanged("PrintingLayout");
			}
		}

		[C1Description("FenleVelPane.ShowPrintProgressDialog", "Indicates whether to show a cancellable print progress dialog while printing a document.")]
		[C1Category("Preview"), DefaultValue(false)]
		public bool ShowPrintProgressDialog
		{	// indicates whether to show a cancellable print progress dialog while printing a document
			get { return _showPrintProgressDialog; }
			set
			{
				_showPrintProgressDialog = value;
				OnPropertyChanged("ShowPrintProgressDialog");
			}
		}
		[C1Description("FenleVelPane.PrintOptions", "The print options.")]
		[C1Category("Preview"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public C1PrintOptions PrintOptions
		{
			get { return _printOptions; }
		}

		[Browsable(false), DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrinterSettings PrinterSettings
		{
			get { return _printerSettings; }
			set
			{
				_setPrinterSettings(value);
				OnPropertyChanged("PrinterSettings");
			}
		}

		[Browsable(false), DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageSettings PageSettings
		{	// page settings from current document - be warned that at least for RTF docs changing it may result in
			// different output regardless of why it was changed
			get
			{
				PageSettings ps = _docHandler.PageSettings;
				// Paper size is adjusted to the current printer before the settings are returned.
				if (ps != null && PrinterSettings != null)
					C1.FenleVel.PrintingUtil.AdjustPaperSize(ps, PrinterSettings);
				return ps;
			}				
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					_docHandler.PageSettings = value;
					// Keeps the document's page settings tied to the pane's printer, so later
					// comparisons and printing use the same printer.
					if (PrinterSettings != null && _docHandler.PageSettings.PrinterSettings.PrinterName != PrinterSettings.PrinterName)
						_docHandler.PageSettings.PrinterSettings.PrinterName = PrinterSettings.PrinterName;
				}
				OnPropertyChanged("PageSettings");
			}
		}

		[Browsable(false)]
		public bool Reflowable
		{	// is the current doc reflowable?
			get { return _docHandler.Reflowable; }
		}

		[C1Description("FenleVelPane.PagesFillColor", "The color used to fill the document pages in the preview before drawing the content.")]
		[C1Category("Preview")]
		public Color PagesFillColor
		{	// gets/sets filling color for pages in the preview
			get { return _pagesFillColor; }
			set
			{
				_pagesFillColor = value;
				Invalidate();
				OnPropertyChanged("PagesFillColor");
			}
		}
		protected internal bool ShouldSerializePagesFillColor()
		{	// called at design-time
			// Only a non-default color is saved.
			return _pagesFillColor != def_pagesFillColor;
		}
		public void ResetPagesFillColor()
		{	// called at design-time
			_pagesFillColor = def_pagesFillColor;
		}

		[Browsable(false)]
		public PreviewPages Pages
		{	// gets the pages in the preview
			get { return _pages; }
		}

		[C1Description("FenleVelPane.PagesPadding", "The amount of padding between pages in the preview.")]
		[C1Category("Preview")]
		public Size PagesPadding
		{	// gets/sets padding between pages in the preview
			get { return _pagesPadding; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.None))
					_pagesPadding = value;
				OnPropertyChanged("PagesPadding");
			}
		}
		protected internal bool ShouldSerializePagesPadding()
		{	// called at design-time
			return _pagesPadding != def_pagesPadding;
		}
		public void ResetPagesPadding()
		{	// called at design-time
			_pagesPadding = def_pagesPadding;
		}

		[C1Description("FenleVelPane.PagesPaddingSmall", "The amount of padding between pages in the preview used when margins are hidden.")]
		[C1Category("Preview")]
		public Size PagesPaddingSmall
		{	// gets/sets padding between pages in the preview (used when margins are hidden)
			get { return _pagesPaddingSmall; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.None))
					_pagesPaddingSmall = value;
				OnPropertyChanged("PagesPaddingSmall");
			}
		}
		protected internal bool ShouldSerializePagesPaddingSmall()
		{	// called at design-time
			return _pagesPaddingSmall != def_pagesPaddingSmall;
		}
		public void ResetPagesPaddingSmall()
		{	// called at design-time
			_pagesPaddingSmall = def_pagesPaddingSmall;
		}

		[C1Description("FenleVelPane.SidesPadding", "The amount of padding between pages and the preview window edges.")]
		[C1Category("Preview")]
		public Size SidesPadding
		{	// gets/sets padding between pages and the preview window edges
			get { return _sidesPadding; }
			set
			{
				using (new LayoutSection(this, HistorySavedActionsEnum.None))
					_sidesPadding = value;
				OnPropertyChanged("SidesPadding");
			}
		}
		protected internal bool ShouldSerializeSidesPadding()
		{	// called at design-time
			return _sidesPadding != def_sidesPadding;
		}
		public void ResetSidesPadding()
		{	// called at design-time
			_sidesPadding = def_sidesPadding;
		}

		[Browsable(false)]
		public Size PagesPaddingCurr
		{	// gets current padding (based on hidden margins)
			get
			{
				// Hidden vertical margins shrink the width padding; hidden horizontal margins
				// shrink the height padding.
				int w = _hidingVertMargins ? PagesPaddingSmall.Width : PagesPadding.Width;
				int h = _hidingHorzMargins ? PagesPaddingSmall.Height : PagesPadding.Height;
				return new Size(w, h);
			}
		}

		[Browsable(false)]
		public Rectangle PreviewRectangle
		{	// calculates the rectangle of the scrollable preview area
			// The tools area at top and left and the scrollbars at right and bottom are excluded.
			// Example: width 800, tools width 20, scrollbar 17 gives width 763.
			get { return new Rectangle(_toolsArea.Width, _toolsArea.Height,
				Width - _toolsArea.Width - _vscrollbar.Width, Height - _toolsArea.Height - _hscrollbar.Height); }
		}


		[Browsable(false)]
		public Rectangle VertPageRulerRectangle
		{	// area of the start page in the vertical ruler
			get
			{
				if ((ShowRulers & ShowRulersFlags.Vertical) == 0)
					return Rectangle.Empty;
				PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
				if (pd == null) return Rectangle.Empty;
				// Page top in preview units, shifted by scroll and offset, scaled by zoom, below
				// the tools area, inset 4 px on each side. Example: tools height 20, scroll -100,
				// offset 10, page Y 10, zoom 2 gives 20 + (-80 * 2) = -140.
				return new Rectangle(4, (int)Math.Round(_toolsArea.Height + (_scrollPosition.Y + _pagesOffset.Y + pd.PreviewRect.Y) * ZoomFactor),
					_toolsArea.Width - 8, (int)Math.Round(pd.PreviewRect.Height * ZoomFactor));
			}
		}

		[Browsable(false)]
		public Rectangle HorzPageRulerRectangle
		{	// area of the start page in the horizontal ruler
			get
			{
				if ((ShowRulers & ShowRulersFlags.Horizontal) == 0)
					return Rectangle.Empty;
				PageDesc pd = _pageDescOfVisiblePage(StartPageIdx);
				if (pd == null) return Rectangle.Empty;
				// Same mapping as the vertical ruler, along X and inside the top tools area.
				return new Rectangle((int)Math.Round(_toolsArea.Width + (_scrollPosition.X + _pagesOffset.X + pd.PreviewRect.X) * ZoomFactor), 4,
					(int)Math.Round(pd.PreviewRect.Width * ZoomFactor), _toolsArea.Height - 8);
			}
		}
	}
}
