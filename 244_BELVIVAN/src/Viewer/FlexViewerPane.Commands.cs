/*
 * Builds the pane's user commands and dependency properties, and attaches a C1DocumentSource to
 * the pane. InitCommands creates each Command once from an execute delegate and a can-execute
 * delegate. The can-execute delegates read shared fields such as _busy, _hasPages, _paginated and
 * _thumbViewActive, and the Update*Commands methods raise CanExecuteChanged so bound controls
 * re-query them after those fields change. Dependency property callbacks forward new values to
 * Internal properties that own the backing fields. Events from the attached source are marshaled
 * onto the pane's dispatcher and dropped when _docSourceID has changed since they were raised. A
 * paginated-mode request made while the source is busy or not yet attached is held in
 * _paginatedSet and applied once the source is idle.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using BELVIVAN.Document;
using System.ComponentModel.Design;
using BELVIVAN.Document.Util;
using BELVIVAN.Document.Export;
using BELVIVAN.Viewer.Resources;
using BELVIVAN.DxToolkit;
using System.Collections.Generic;
using Microsoft.Win32;
using BELVIVAN.FlexViewer.Util;
using System.Windows.Documents;
using BELVIVAN.DxToolkit.Controls;
using System.Threading;
using System.IO.Packaging;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using BELVIVAN.Core;
using System.Windows.Interop;
using System.Runtime.CompilerServices;

namespace BELVIVAN.Viewer
{
	/// <summary>
	/// Represents a control that hosts the SelbeVex custom UI.
	/// </summary>
	public partial class FlexViewerPane : DxHost, INotifyPropertyChanged, IC1HighlightingManager
	{
		#region SelbeVexPane public interface
		/// <summary>
		/// Exports the current document source.
		/// </summary>
		public void Export()
		{
			// Uses the same guard as ExportCommand's can-execute delegate, so a direct call while
			// busy or with no pages does nothing.
			if (_busy || !_hasPages)
			{
				return;
			}

			StatusText = string.Empty;

			SaveFileDialog sfd = new SaveFileDialog();
			sfd.AddExtension = true;
			sfd.CheckPathExists = true;
			sfd.OverwritePrompt = true;
			sfd.Title = BELVIVAN.Viewer.Resources.Resources.ExportTitle;
			// Slashes, colons, backslashes, dots and double quotes in the document name become
			// underscores, so "Sales 1.2/Q3" is offered as "Sales 1_2_Q3".
			if (!string.IsNullOrEmpty(_docSource.DocumentName))
			{
				sfd.FileName = Regex.Replace(_docSource.DocumentName, @"[/:\\\.""]", "_");
			}
			sfd.ValidateNames = true;
			// Each provider adds "Name (*.ext)|*.ext", joined by '|'. Two providers PDF/pdf and
			// HTML/html give "PDF (*.pdf)|*.pdf|HTML (*.html)|*.html". The filter order matches
			// expProviders, so the chosen filter index maps back to a provider.
			var sb = new StringBuilder();
			var expProviders = _docSource.SupportedExportProviders;
			for (int i = 0; i < expProviders.Length; i++)
			{
				if (i > 0)
				{
					sb.Append('|');
				}

				var exp = expProviders[i];
				sb.Append(exp.FormatName);
				sb.Append(" (*.");
				sb.Append(exp.DefaultExtension);
				sb.Append(")|*.");
				sb.Append(exp.DefaultExtension);
			}
			sfd.Filter = sb.ToString();
			Nullable<bool> result = sfd.ShowDialog();
			// FilterIndex is one-based, so subtracting one gives the provider's array index. The
			// range check rejects any index outside the array, including the case of an empty
			// provider list.
			int filterSelected = sfd.FilterIndex - 1;
			if (result.HasValue && result.Value && filterSelected >= 0 && filterSelected < expProviders.Length)
			{
				// A new exporter is created for each export and disposed in the finally block,
				// whether the export succeeds or throws.
				ExportFilter target = expProviders[filterSelected].NewExporter();
				target.FileName = sfd.FileName;
				target.Preview = OpenExportedFile;
				try
				{
					StatusText = string.Format(BELVIVAN.Viewer.Resources.Resources.ExportingFmt, _docSource.DocumentName, target.FileName);
					// Called between setting the "exporting" status and the export call, which
					// runs synchronously on this thread.
					DxTool.DoEvents();
					_docSource.Export(target);
					StatusText = string.Format(BELVIVAN.Viewer.Resources.Resources.ExportedFmt, _docSource.DocumentName, target.FileName);
				}
				catch (Exception e)
				{
					// Export failures are not rethrown. They are reported through OnOperationError
					// tagged as Export, and the status text keeps the "exporting" message.
					OnOperationError(new OperationErrorEventArgs(this, e, FlexViewerErrorOperation.Export));
				}
				finally
				{
					target.Dispose();
				}
			}
		}

		/// <summary>
		/// Sets keyboard focus on the thumbnail panel or the page panel, whichever is active.
		/// </summary>
		/// <param name="last">Not used.</param>
		/// <returns>Always returns true.</returns>
		public override bool FocusFirstElement(bool last = false)
		{
			// Every command action that changes the view calls this, so keyboard focus returns to
			// the visible panel after a button click. The last parameter is ignored.
			FocusPagePanel();
			return true;
		}

		internal void FocusPagePanel()
		{
			// Focus goes to the thumbnail panel when thumbnail view is active, otherwise to the
			// page panel.
			if (ThumbViewActiveInternal)
			{
				ThumbPanel.Focus();
			}
			else
			{
				PagePanel.Focus();
			}
		}

		protected override string WindowClassName
		{
			get { return "SelbeVexPaneWindowClass"; }
		}
		#endregion

		#region Commands
		/// <summary>
		/// Gets the command that opens the document.
		/// </summary>
		public ICommand OpenCommand
		{
			// These getters return the Command instances that InitCommands creates.
			get { return _openCommand; }
		}
		/// <summary>
		/// Gets the command that closes the document.
		/// </summary>
		public ICommand CloseCommand
		{
			get { return _closeCommand; }
		}
		/// <summary>
		/// Gets the command that prints the document.
		/// </summary>
		public ICommand PrintCommand
		{
			get { return _printCommand; }
		}
		/// <summary>
		/// Gets the command that exports the document.
		/// </summary>
		public ICommand ExportCommand
		{
			get { return _exportCommand; }
		}
		/// <summary>
		/// Gets the command that refreshes the document.
		/// </summary>
		public ICommand RefreshCommand
		{
			get { return _refreshCommand; }
		}
		/// <summary>
		/// Gets the command that stops the pending operation on the document.
		/// </summary>
		public ICommand StopOperationCommand
		{
			get { return _stopOperationCommand; }
		}
		/// <summary>
		/// Gets the command that selects all document source.
		/// </summary>
		public ICommand SelectAllCommand
		{
			get { return _selectAllCommand; }
		}
		/// <summary>
		/// Gets the command that clears the document selection.
		/// </summary>
		public ICommand DeselectAllCommand
		{
			get { return _deselectAllCommand; }
		}
		/// <summary>
		/// Gets the command that copies the selected text to the clipboard.
		/// </summary>
		public ICommand CopyTextCommand
		{
			get { return _copyTextCommand; }
		}
		/// <summary>
		/// Gets the command that displays the first page.
		/// </summary>
		public ICommand FirstPageCommand
		{
			get { return _firstPageCommand; }
		}
		/// <summary>
		/// Gets the command that displays the previous page.
		/// </summary>
		public ICommand PreviousPageCommand
		{
			get { return _previousPageCommand; }
		}
		/// <summary>
		/// Gets the command that displays the next page.
		/// </summary>
		public ICommand NextPageCommand
		{
			get { return _nextPageCommand; }
		}
		/// <summary>
		/// Gets the command that displays the last page.
		/// </summary>
		public ICommand LastPageCommand
		{
			get { return _lastPageCommand; }
		}
		/// <summary>
		/// Gets the command that steps back through page views.
		/// </summary>
		public ICommand NavigateBackwardCommand
		{
			get { return _navigateBackwardCommand; }
		}
		/// <summary>
		/// Gets the command that steps forward through page views.
		/// </summary>
		public ICommand NavigateForwardCommand
		{
			get { return _navigateForwardCommand; }
		}
		/// <summary>
		/// Gets the command that sets the zoom factor to 100%.
		/// </summary>
		public ICommand ActualSizeCommand
		{
			get { return _actualSizeCommand; }
		}
		/// <summary>
		/// Gets the command that sets the zoom factor to fit the width of the page.
		/// </summary>
		public ICommand PageWidthCommand
		{
			get { return _pageWidthCommand; }
		}
		/// <summary>
		/// Gets the command that sets the zoom factor to fit the whole page.
		/// </summary>
		public ICommand WholePageCommand
		{
			get { return _wholePageCommand; }
		}
		/// <summary>
		/// Gets the command that increases the zoom factor.
		/// </summary>
		public ICommand ZoomInCommand
		{
			get { return _zoomInCommand; }
		}
		/// <summary>
		/// Gets the command that reduces the zoom factor.
		/// </summary>
		public ICommand ZoomOutCommand
		{
			get { return _zoomOutCommand; }
		}
		/// <summary>
		/// Gets the command that rotates the page 90° clockwise.
		/// </summary>
		public ICommand RotateClockwiseCommand
		{
			get { return _rotateClockwiseCommand; }
		}
		/// <summary>
		/// Gets the command that rotates the page 90° counter-clockwise.
		/// </summary>
		public ICommand RotateCounterClockwiseCommand
		{
			get { return _rotateCounterClockwiseCommand; }
		}
		/// <summary>
		/// Gets the command that displays one page per view.
		/// </summary>
		public ICommand OnePageViewCommand
		{
			get { return _onePageViewCommand; }
		}
		/// <summary>
		/// Gets the command that displays two pages per view, unless the first page (cover page) is displayed alone.
		/// </summary>
		public ICommand FacingPagesCommand
		{
			get { return _facingPagesCommand; }
		}
		/// <summary>
		/// Gets the command that displays two pages per view.
		/// </summary>
		public ICommand TwoPagesViewCommand
		{
			get { return _twoPagesViewCommand; }
		}
		/// <summary>
		/// Gets the command that displays four pages per view.
		/// </summary>
		public ICommand FourPagesViewCommand
		{
			get { return _fourPagesViewCommand; }
		}

		/// <summary>
		/// Updates states of all commands of the FlexViewerPane instance.
		/// </summary>
		public void UpdateAllCommands()
		{
			// Open and close are not in this list. Every other command is raised here, either
			// directly or through the grouped helpers below.
			_printCommand.OnCanExecuteChanged();
			_actualSizeCommand.OnCanExecuteChanged();
			_pageWidthCommand.OnCanExecuteChanged();
			_wholePageCommand.OnCanExecuteChanged();
			_zoomInCommand.OnCanExecuteChanged();
			_zoomOutCommand.OnCanExecuteChanged();
			_rotateClockwiseCommand.OnCanExecuteChanged();
			_rotateCounterClockwiseCommand.OnCanExecuteChanged();
			_onePageViewCommand.OnCanExecuteChanged();
			_facingPagesCommand.OnCanExecuteChanged();
			_twoPagesViewCommand.OnCanExecuteChanged();
			_fourPagesViewCommand.OnCanExecuteChanged();
			// The grouped helpers also let code that changes only busy state, page position,
			// history or selection refresh just the commands that depend on it.
			UpdateBusyCommands();
			UpdatePageCommands();
			UpdateNavigationCommands();
			UpdateSelectionCommands();
		}

		// Updates states of commands of document source generation state.
		private void UpdateBusyCommands()
		{
			// Refresh, stop and export all depend on _busy.
			_refreshCommand.OnCanExecuteChanged();
			_stopOperationCommand.OnCanExecuteChanged();
			_exportCommand.OnCanExecuteChanged();
		}

		// Updates states of commands of document source page navigation.
		private void UpdatePageCommands()
		{
			// These depend on PageNumber, PageCount and _thumbViewActive.
			_firstPageCommand.OnCanExecuteChanged();
			_previousPageCommand.OnCanExecuteChanged();
			_nextPageCommand.OnCanExecuteChanged();
			_lastPageCommand.OnCanExecuteChanged();
		}
		// Updates states of commands of document source navigation.
		private void UpdateNavigationCommands()
		{
			// These depend on the navigation history flags.
			_navigateBackwardCommand.OnCanExecuteChanged();
			_navigateForwardCommand.OnCanExecuteChanged();
		}
		// Updates states of commands of document source selection.
		private void UpdateSelectionCommands()
		{
			// These depend on HasSelectionInternal and _thumbViewActive.
			_selectAllCommand.OnCanExecuteChanged();
			_deselectAllCommand.OnCanExecuteChanged();
			_copyTextCommand.OnCanExecuteChanged();
		}

		/// <summary>
		/// No delegate uses its parameter p. The can-execute delegates read fields at query time,
		/// so a new field value shows in the UI only after the matching Update* method raises
		/// CanExecuteChanged.
		/// </summary>
		private void InitCommands()
		{
			_openCommand = new Command(delegate(object p) { OnOpenAction(EventArgs.Empty); }, delegate(object p) { return _openActionEnabled; });
			_closeCommand = new Command(delegate(object p) { OnCloseAction(EventArgs.Empty); }, delegate(object p) { return _closeActionEnabled; });
			// Printing requires paginated mode with at least one page.
			_printCommand = new Command(delegate(object p) { Print(); FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated; });
			_exportCommand = new Command(delegate(object p) { Export(); FocusFirstElement(); }, delegate(object p) { return !_busy && _hasPages; });
			// Refresh requires the pane to be idle and Reflowable, meaning a source is attached
			// and allows generation.
			_refreshCommand = new Command(delegate(object p) { Reflow(); FocusFirstElement(); }, delegate(object p) { return !_busy && Reflowable; });
			// Cancels the pane's long operation first, then calls CancelAsync only if the source
			// reports an active asynchronous operation. Enabled only while _busy.
			_stopOperationCommand = new Command(delegate(object p)
			{
				CancelLongOperation();
				if (_docSource.IsAsyncOperationActive())
				{
					_docSource.CancelAsync();
				}
				FocusFirstElement();
			}, delegate(object p) { return _busy; });
			// Disabled in thumbnail view. In paginated mode it also requires the source's
			// SupportsTextSelectionInPaginatedMode feature.
			_selectAllCommand = new Command(delegate(object p) { SelectAll(); }, delegate(object p) { return _hasPages && !_thumbViewActive && (!_paginated || DocumentSourceInternal.Features.SupportsTextSelectionInPaginatedMode); });
			_deselectAllCommand = new Command(delegate(object p) { ClearSelection(); }, delegate(object p) { return !_thumbViewActive && HasSelectionInternal; });
			_copyTextCommand = new Command(delegate(object p) { CopySelectionToClipboard(); }, delegate(object p) { return !_thumbViewActive && HasSelectionInternal; });
			// First and previous are enabled only when PageNumber > 1, and next and last only when
			// PageNumber < PageCount. For example, on page 1 of 5 only next and last are enabled.
			// The increment and decrement stay within 1..PageCount only when callers respect
			// CanExecute.
			_firstPageCommand = new Command(delegate(object p) { PageNumber = 1; FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && PageNumber > 1; });
			_previousPageCommand = new Command(delegate(object p) { PageNumber--; FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && PageNumber > 1; });
			_nextPageCommand = new Command(delegate(object p) { PageNumber++; FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && PageNumber < PageCount; });
			_lastPageCommand = new Command(delegate(object p) { PageNumber = PageCount; FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && PageNumber < PageCount; });
			_navigateBackwardCommand = new Command(delegate(object p) { NavigateBackward(); FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && HasBackwardHistoryInternal; });
			_navigateForwardCommand = new Command(delegate(object p) { NavigateForward(); FocusFirstElement(); }, delegate(object p) { return !_thumbViewActive && HasForwardHistoryInternal; });
			// Zoom modes need pages and no thumbnail view. WholePage additionally requires
			// paginated mode.
			_actualSizeCommand = new Command(delegate(object p) { ZoomMode = FlexViewerZoomMode.ActualSize; FocusFirstElement(); }, delegate(object p) { return _hasPages && !_thumbViewActive; });
			_pageWidthCommand = new Command(delegate(object p) { ZoomMode = FlexViewerZoomMode.PageWidth; FocusFirstElement(); }, delegate(object p) { return _hasPages && !_thumbViewActive; });
			_wholePageCommand = new Command(delegate(object p) { ZoomMode = FlexViewerZoomMode.WholePage; FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated && !_thumbViewActive; });
			_zoomInCommand = new Command(delegate(object p) { DoZoomIn(); }, delegate(object p) { return _hasPages && !_thumbViewActive; });
			_zoomOutCommand = new Command(delegate(object p) { DoZoomOut(); }, delegate(object p) { return _hasPages && !_thumbViewActive; });
			// Steps clockwise through NoRotation, 90 clockwise, 180, 90 counter-clockwise and back
			// to NoRotation. For example, from Rotation180 one step gives
			// Rotation90CounterClockwise. It reads RotateViewInternal but writes the public
			// RotateView property.
			_rotateClockwiseCommand = new Command(delegate(object p)
			{
				switch (RotateViewInternal)
				{
					case FlexViewerRotateView.NoRotation:
						RotateView = FlexViewerRotateView.Rotation90Clockwise;
						break;
					case FlexViewerRotateView.Rotation90Clockwise:
						RotateView = FlexViewerRotateView.Rotation180;
						break;
					case FlexViewerRotateView.Rotation90CounterClockwise:
						RotateView = FlexViewerRotateView.NoRotation;
						break;
					case FlexViewerRotateView.Rotation180:
						RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
						break;
				}
				FocusFirstElement();
			}, delegate(object p) { return _hasPages && _paginated; });
			// Steps through the same four states in the reverse order. For example, from
			// NoRotation one step gives Rotation90CounterClockwise.
			_rotateCounterClockwiseCommand = new Command(delegate(object p)
			{
				switch (RotateViewInternal)
				{
					case FlexViewerRotateView.NoRotation:
						RotateView = FlexViewerRotateView.Rotation90CounterClockwise;
						break;
					case FlexViewerRotateView.Rotation90Clockwise:
						RotateView = FlexViewerRotateView.NoRotation;
						break;
					case FlexViewerRotateView.Rotation90CounterClockwise:
						RotateView = FlexViewerRotateView.Rotation180;
						break;
					case FlexViewerRotateView.Rotation180:
						RotateView = FlexViewerRotateView.Rotation90Clockwise;
						break;
				}
				FocusFirstElement();
			}, delegate(object p) { return _hasPages && _paginated; });
			// The one, two and four column commands each clear FacingPages. The facing-pages
			// command sets FacingPages and leaves PageColumns as it was.
			_onePageViewCommand = new Command(delegate(object p) { PageColumns = 1; FacingPages = false; FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated && !_thumbViewActive; });
			_facingPagesCommand = new Command(delegate(object p) { FacingPages = true; FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated && !_thumbViewActive; });
			_twoPagesViewCommand = new Command(delegate(object p) { PageColumns = 2; FacingPages = false; FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated && !_thumbViewActive; });
			_fourPagesViewCommand = new Command(delegate(object p) { PageColumns = 4; FacingPages = false; FocusFirstElement(); }, delegate(object p) { return _hasPages && _paginated && !_thumbViewActive; });
		}
		#endregion

		#region Dependency property: PageRefreshRate
		/// <summary>
		/// Gets or sets the number of generated pages after which the page display is refreshed.
		/// </summary>
		public int PageRefreshRate
		{
			get { return (int)GetValue(PageRefreshRateProperty); }
			set { SetValue(PageRefreshRateProperty, value); }
		}

		/// <summary>
		/// Forwards the dependency property's new value to PageRefreshRateInternal, which clamps
		/// it.
		/// </summary>
		private static void OnPageRefreshRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).PageRefreshRateInternal = (int)e.NewValue;
		}

		/// <summary>
		/// Gets or sets the number of generated pages after which the page display is refreshed.
		/// </summary>
		internal int PageRefreshRateInternal
		{
			get { return _pageRefreshRate; }
			set
			{
				// Clamped to at least 1, so the modulo in OnDocSourcePageCountChanged never
				// divides by zero. A value of 0 or -5 becomes 1, which refreshes after every page.
				// The dependency property itself keeps the unclamped value.
				_pageRefreshRate = Math.Max(1, value);
				OnPropertyChanged("PageRefreshRate");
			}
		}
		#endregion

		#region Dependency property: AsyncRendering
		/// <summary>
		/// Gets or sets whether asynchronous rendering enabled.
		/// </summary>
		public bool UseAsyncRendering
		{
			get { return (bool)GetValue(UseAsyncRenderingProperty); }
			set { SetValue(UseAsyncRenderingProperty, value); }
		}

		/// <summary>
		/// Forwards the new value to the field that DoGenerate reads to choose GenerateAsync or
		/// Generate.
		/// </summary>
		private static void OnUseAsyncRenderingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((FlexViewerPane)d).UseAsyncRenderingInternal = (bool)e.NewValue;
		}

		/// <summary>
		/// Gets or sets whether asynchronous rendering enabled.
		/// </summary>
		internal bool UseAsyncRenderingInternal
		{
			get { return _asyncRendering; }
			set
			{
				_asyncRendering = value;
				OnPropertyChanged("UseAsyncRendering");
			}
		}
		#endregion

		#region Dependency property: DocumentSource

		/// <summary>
		/// Source of the document displayed in FlexViewer control.
		/// </summary>
		public C1DocumentSource DocumentSource
		{
			get { return (C1DocumentSource)GetValue(DocumentSourceProperty); }
			set { SetValue(DocumentSourceProperty, value); }
		}

		/// <summary>
		/// Routes the new dependency property value through DocumentSourceInternal, which decides
		/// whether to reattach.
		/// </summary>
		private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var pane = (FlexViewerPane)d;
			pane.DocumentSourceInternal = (C1DocumentSource)e.NewValue;
		}

		/// <summary>
		/// Source of the document displayed in FlexViewer control.
		/// </summary>
		internal C1DocumentSource DocumentSourceInternal
		{
			get { return _docSource; }
			set
			{
				// Reattaches when the source changes, and also when the same instance is assigned
				// again while Dirty. Navigation history is cleared before the switch.
				if (_docSource != value || (value != null && value.Dirty))
				{
					ClearHistory();
					UpdateDocumentSource(value);
				}
			}
		}
		#endregion

		#region Dependency property: Paginated

		/// <summary>
		/// Flag indicating paginated document presentation(display mode).
		/// </summary>
		public Nullable<bool> Paginated
		{
			get { return (Nullable<bool>)GetValue(PaginatedProperty); }
			set { SetValue(PaginatedProperty, value); }
		}

		private static void OnPaginatedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var pane = (FlexViewerPane)d;
			pane.SetPaginated((Nullable<bool>)e.NewValue);
		}

		/// <summary>
		/// Applies a paginated-mode request from the dependency property and reconciles it with the
		/// attached source.
		/// </summary>
		internal void SetPaginated(Nullable<bool> value)
		{
			// Null means there is no explicit request. The pending flag is cleared and _paginated
			// keeps its current value.
			if (!value.HasValue)
			{
				_paginatedSet = false;
				return;
			}
			_paginated = value.Value;
			// Set while PaginatedInternal is syncing the dependency property to the source's mode.
			// In that case only the field changes and nothing is regenerated.
			if (_paginatedInternalChange)
			{
				return;
			}
			// Incrementing _docSourceID makes queued dispatcher callbacks from earlier source
			// events compare unequal, so they are skipped.
			Interlocked.Increment(ref _docSourceID);
			IncPresentationID();
			// With no window handle or no source, the request is only recorded in _paginatedSet
			// for InitDocumentSource to apply. Switching to non-paginated also calls
			// CleanUpThumbnails now.
			if (!IsHandleCreated || _docSource == null)
			{
				_paginatedSet = true;
				if (!_paginated)
				{
					CleanUpThumbnails(true);
				}
				return;
			}
			_paginatedSet = false;

			// Nothing more to do when the source is already in the requested mode.
			if (_docSource.Paginated == _paginated)
			{
				return;
			}
			// The && operators bind before ||, so this reads: paginated requested but unsupported,
			// or non-paginated requested but unsupported. In either case the dependency property
			// reverts to the source's mode without regenerating.
			if (_paginated && !_docSource.Features.SupportsPaginated || !_paginated && !_docSource.Features.SupportsNonPaginated)
			{
				PaginatedInternal = _docSource.Paginated;
				return;
			}

			// An idle source switches mode, the presentation is updated, and generation restarts
			// at once.
			if (!_docSource.IsBusy)
			{
				_docSource.Paginated = _paginated;
				HandlePaginatedChanged();
				DoGenerate();
				return;
			}

			// wait until async operation is completed
			_paginatedSet = true;
			// The request stays pending in _paginatedSet. OnDocSourceBusyStateChanged applies it
			// once the source's busy state returns to None.
			CancelLongOperation();
			if (_docSource.IsAsyncOperationActive())
			{
				_docSource.CancelAsync();
			}
		}

		/// <summary>
		/// Sets the dependency property while _paginatedInternalChange is true, so SetPaginated
		/// only stores the field. The previous flag value is saved and restored, so a nested call
		/// cannot clear an outer one.
		/// </summary>
		internal bool PaginatedInternal
		{
			get { return _paginated; }
			set
			{
				var oldValue = _paginatedInternalChange;
				_paginatedInternalChange = true;
				Paginated = value;
				_paginatedInternalChange = oldValue;
			}
		}
		#endregion

		#region Dependency property: HasParameters

		/// <summary>
		/// Flag indicating that the document source has parameters.
		/// </summary>
		public bool HasParameters
		{
			get { return (bool)GetValue(HasParametersProperty); }
			internal set { SetValue(HasParametersProperty, value); }
		}

		/// <summary>
		/// Each of these callbacks re-raises PropertyChanged under the property's name, so
		/// INotifyPropertyChanged listeners see dependency property changes.
		/// </summary>
		private static void OnHasParametersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (FlexViewerPane)d;
			_this.OnPropertyChanged("HasParameters");
		}
		#endregion

		#region Dependency property: HasPages

		/// <summary>
		/// Flag indicating that the document presented in paginated mode contains pages.
		/// </summary>
		public bool HasPages
		{
			get { return (bool)GetValue(HasPagesProperty); }
			internal set { SetValue(HasPagesProperty, value); }
		}

		private static void OnHasPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (FlexViewerPane)d;
			_this.OnPropertyChanged("HasPages");
		}

		/// <summary>
		/// Reads the _hasPages backing field, which the command predicates and Export also use,
		/// rather than the dependency property.
		/// </summary>
		internal bool HasPagesInternal
		{
			get { return _hasPages; }
		}
		#endregion

		#region Dependency property: HasWidePages

		/// <summary>
		/// Flag indicating that the paginated document presentation contains wide pages.
		/// </summary>
		public bool HasWidePages
		{
			get { return (bool)GetValue(HasWidePagesProperty); }
			internal set { SetValue(HasWidePagesProperty, value); }
		}

		private static void OnHasWidePagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (FlexViewerPane)d;
			_this.OnPropertyChanged("HasWidePages");
		}

		/// <summary>
		/// Writes the field and the dependency property together. OnDocSourceBusyStateChanged reads
		/// the field when deciding whether to refill pages.
		/// </summary>
		internal bool HasWidePagesInternal
		{
			get { return _hasWidePages; }
			set
			{
				_hasWidePages = value;
				HasWidePages = value;
			}
		}
		#endregion

		#region Dependency property: SsrsMode

		/// <summary>
		/// Flag indicating that the FlexViewerControl is in SSRS mode.
		/// </summary>
		public bool SsrsMode
		{
			get { return (bool)GetValue(SsrsModeProperty); }
			internal set { SetValue(SsrsModeProperty, value); }
		}

		private static void OnSsrsModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (FlexViewerPane)d;
			_this.OnPropertyChanged("SsrsMode");
		}

		/// <summary>
		/// Set in UpdateDocumentSource from whether the new source is a C1SSRSDocumentSource.
		/// </summary>
		internal bool SsrsModeInternal
		{
			get { return _ssrsMode; }
		}
		#endregion

		#region Dependency property: Generating

		/// <summary>
		/// Flag indicating the document generation is in progress.
		/// </summary>
		public bool Generating
		{
			get { return (bool)GetValue(GeneratingProperty); }
			internal set { SetValue(GeneratingProperty, value); }
		}

		private static void OnGeneratingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var _this = (FlexViewerPane)d;
			_this.OnPropertyChanged("Generating");
		}

		internal bool LoadingPageSizeUpdated
		{
			get { return _loadingPageSizeUpdated; }
			set { _loadingPageSizeUpdated = value; }
		}
		#endregion

		#region State properties
		/// <summary>
		/// InitDocumentSource creates this list if it is still null when a source is attached.
		/// </summary>
		internal List<C1PageHolder> PageHolders
		{
			get { return _pageHolders; }
		}
		internal bool ParametersValidated
		{
			get { return _paramsValidated; }
			set { _paramsValidated = value; }
		}

		/// <summary>
		/// Flag indicating if it is possible to generate the document source.
		/// </summary>
		internal bool Reflowable
		{
			// False when no source is attached. The short-circuit keeps _docSource from being used
			// in that case.
			get { return _docSourceAttached && _docSource.IsGenerateAllowed(); }
		}
		/// <summary>
		/// Starts generation of the bound document source.
		/// </summary>
		public void Reflow()
		{
			// Generation starts only when the pane is neither busy nor in the middle of setting
			// its busy state.
			if (!BusyOrSettingBusy && Reflowable)
			{
				DoGenerate();
			}
		}
		#endregion

		#region Document Source Attachment
		/// <summary>
		/// Replaces the current source. Subscription and generation for the new source happen only
		/// once a window handle exists.
		/// </summary>
		private void UpdateDocumentSource(C1DocumentSource newDocSource)
		{
			// The old source's handlers are removed before the field is replaced, so its events
			// can no longer reach the pane.
			DetachDocumentSource();

			_docSource = newDocSource;

			// SSRS sources keep their DocumentLocation and turn on SSRS mode. Any other source, or
			// null, clears both.
			var ssrsDocSource = newDocSource as C1SSRSDocumentSource;
			if (ssrsDocSource == null)
			{
				_ssrsLocation = null;
				_ssrsMode = false;
			}
			else
			{
				_ssrsLocation = ssrsDocSource.DocumentLocation;
				_ssrsMode = true;
			}

			// The current _docTarget moves into _activeTarget and _docTarget is cleared.
			_activeTarget = _docTarget;
			_docTarget = null;
			_docSourceInitialized = false;
			// Without a handle, _docSourceInitialized stays false and the source is stored but not
			// subscribed.
			if (newDocSource != null && IsHandleCreated)
			{
				_docSourceInitialized = true;
				InitDocumentSource();
			}
			// The dependency property and change notification are raised only after the fields are
			// consistent.
			SsrsMode = _ssrsMode;
			OnPropertyChanged("DocumentSource");
		}

		internal void DetachDocumentSource()
		{
			// Does nothing unless a source is attached, so repeated calls are harmless.
			if (_docSourceAttached)
			{
				// Busy and generating states are cleared and double buffering is restored, because
				// generation turns it off.
				BusyInternal = false;
				Generating = false;
				_pageViewer.DoubleBuffered = true;
				_thumbViewer.DoubleBuffered = true;
				DestroySearchManager();
				// Bumping the ID discards callbacks already queued from this source's events.
				Interlocked.Increment(ref _docSourceID);
				IncPresentationID();
				_docSource.PageCountChanged -= DocSource_PageCountChanged;
				_docSource.PagesLoaded -= DocSource_PagesLoaded;
				_docSource.BusyStateChanged -= DocSource_BusyStateChanged;
				_docSource.LongOperation -= DocSource_LongOperation;
				_docSource.GenerateCompleted -= DocSource_GenerateCompleted;
				_docSource.ExecuteActionCompleted -= DocSource_ExecuteActionCompleted;
				_docSource.ExportCompleted -= DocSource_ExportCompleted;
				// After unsubscribing, parameters and page holders are reset so nothing from the
				// old source stays visible.
				HasParameters = false;
				_docSourceAttached = false;
				ClearPages();
			}
		}

		internal void InitDocumentSource()
		{
			// The attached flag prevents a second set of event subscriptions.
			if (!_docSourceAttached)
			{
				// Parameters are prepared and validated again for every attachment.
				_paramsPrepared = false;
				_paramsValidated = false;

				if (_pageHolders == null)
				{
					_pageHolders = new List<C1PageHolder>();
				}

				_docSource.PageCountChanged += DocSource_PageCountChanged;
				_docSource.PagesLoaded += DocSource_PagesLoaded;
				_docSource.BusyStateChanged += DocSource_BusyStateChanged;
				_docSource.LongOperation += DocSource_LongOperation;
				_docSource.GenerateCompleted += DocSource_GenerateCompleted;
				_docSource.ExecuteActionCompleted += DocSource_ExecuteActionCompleted;
				_docSource.ExportCompleted += DocSource_ExportCompleted;
				CreateSearchManager();
				_docSourceAttached = true;
				// Reconciles the paginated mode. A source already in the pane's mode clears any
				// pending request. With no pending request, the pane adopts the source's mode. A
				// pending, differing request is handled below according to the busy state.
				if (_docSource.Paginated == _paginated)
				{
					_paginatedSet = false;
					PaginatedInternal = _paginated;
				}
				else if (!_paginatedSet)
				{
					PaginatedInternal = _docSource.Paginated;
					HandlePaginatedChanged();
				}
				// A source that is already generating: the pane shows the generating state with
				// double buffering off, and sets its busy state unless it is already doing so.
				if (_docSource.IsBusy)
				{
					Generating = true;
					_pageViewer.DoubleBuffered = false;
					_thumbViewer.DoubleBuffered = false;
					if (!_settingBusy)
					{
						BusyInternal = true;
					}

					// With no pending request, or with a requested mode the source cannot show,
					// the pane keeps the source's mode and shows pages already produced. Otherwise
					// the request waits for the busy state to end.
					if (!_paginatedSet || (_paginated && !_docSource.Features.SupportsPaginated || !_paginated && !_docSource.Features.SupportsNonPaginated))
					{
						_paginatedSet = false;
						PaginatedInternal = _docSource.Paginated;
						if (_docSource.PageCount > 0)
						{
							FillPages();
						}
					}
				}
				else
				{
					// An idle source with a pending, supported request switches mode now, before
					// any generation below.
					if (_paginatedSet)
					{
						_paginatedSet = false;
						if (_paginated && !_docSource.Features.SupportsPaginated || !_paginated && !_docSource.Features.SupportsNonPaginated)
						{
							PaginatedInternal = _docSource.Paginated;
						}
						else
						{
							HandlePaginatedChanged();
							_docSource.Paginated = _paginated;
						}
					}
					// Nothing is generated or shown until parameters are validated.
					PrepareParameters();
					if (_paramsValidated)
					{
						// Generates when the source has no pages or is Dirty; otherwise the
						// existing pages are reused.
						if (_docSource.PageCount == 0 || _docSource.Dirty)
						{
							DoGenerate();
						}
						else
						{
							FillPages();
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Does nothing until parameters have been validated.
		/// </summary>
		internal void DoGenerate()
		{
			if (_paramsValidated)
			{
				StatusText = string.Empty;
				// Asynchronous generation returns at once and reports progress through the
				// source's events. Synchronous errors are caught here and reported as Generate
				// operation errors.
				if (_asyncRendering)
				{
					_docSource.GenerateAsync();
				}
				else
				{
					try
					{
						_docSource.Generate();
					}
					catch (Exception ex)
					{
						OnOperationError(new OperationErrorEventArgs(this, ex, FlexViewerErrorOperation.Generate));
					}
				}
			}
		}

		#region Doc Source Event handlers
		private void DocSource_PageCountChanged(object sender, EventArgs e)
		{
			var docSource = sender as C1DocumentSource;
			// A page count of zero or less is taken as a sign of regeneration. The flag is set on
			// the raising thread before marshaling, and CheckRegenerated reads it later.
			if (docSource != null && docSource.PageCount <= 0)
			{
				_regenerated = true;
			}
			// The ID is captured when the event is raised. Dispatcher.Invoke waits for the
			// delegate, which runs the handler only if no detach or mode change has bumped the ID
			// since.
			var docSourceID = _docSourceID;
			Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
			{
				if (docSourceID == _docSourceID)
				{
					OnDocSourcePageCountChanged();
				}
			});
		}

		private void OnDocSourcePageCountChanged()
		{
			// The pane or source may have been disposed while the call was queued.
			if (IsDisposed || _docSource == null || _docSource.IsDisposed)
			{
				return;
			}
			CheckRegenerated();
			int pc = _docSource.PageCount;
			// Pages are filled only at multiples of the refresh rate. With a rate of 10, counts
			// 10, 20 and 30 trigger FillPages and 11 to 19 do not. The final partial batch is
			// filled when the busy state ends.
			if (pc > 0 && pc % _pageRefreshRate == 0)
			{
				FillPages();
			}
		}
		private void DocSource_PagesLoaded(object sender, PagesLoadedEventArgs e)
		{
			var docSourceID = _docSourceID;
			Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
			{
				if (docSourceID == _docSourceID)
				{
					OnDocSourcePagesLoaded(e.StartIndex, e.Count);
				}
			});
		}

		private void OnDocSourcePagesLoaded(int startIndex, int pageCount)
		{
			if (IsDisposed || _docSource == null || _docSource.IsDisposed)
			{
				return;
			}

			// Starts at the lower of the previous high-water mark and the reported start, then
			// updates every holder up to the current count. With _nextPageToLoad 5, start 8 and 12
			// holders, holders 5 through 11 are updated.
			int si = Math.Min(_nextPageToLoad, startIndex);
			_nextPageToLoad = _pageHolders.Count;
			for (; si < _nextPageToLoad; si++)
			{
				_pageHolders[si].UpdatePage();
			}
		}

		private void DocSource_BusyStateChanged(object sender, EventArgs e)
		{
			var docSourceID = _docSourceID;
			Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
			{
				if (docSourceID == _docSourceID)
				{
					OnDocSourceBusyStateChanged();
				}
			});
		}

		private void OnDocSourceBusyStateChanged()
		{
			// Source events are ignored while the pane is setting its own busy state.
			if (_settingBusy || _docSource == null)
			{
				return;
			}
			// A disposed pane or source is detached instead of updated.
			if (IsDisposed || _docSource.IsDisposed)
			{
				DetachDocumentSource();
				return;
			}
			CheckRegenerated();
			var newBusyState = _docSource.BusyState;
			// When generation starts, double buffering is turned off and link cursor mode is
			// stopped.
			if (newBusyState == C1DocumentSourceBusyState.Generating)
			{
				Generating = true;
				_pageViewer.DoubleBuffered = false;
				_thumbViewer.DoubleBuffered = false;
				StopLinkCursorMode();
			}
			// Any busy state other than None counts as busy.
			var newBusy = newBusyState != C1DocumentSourceBusyState.None;
			if (BusyInternal != newBusy)
			{
				BusyInternal = newBusy;
			}
			if (!newBusy)
			{
				// Once idle, parameters are prepared again and the paginated mode is reconciled in
				// the same order as InitDocumentSource.
				PrepareParameters();

				if (_docSource.Paginated == _paginated)
				{
					_paginatedSet = false;
					PaginatedInternal = _paginated;
				}
				else if (!_paginatedSet)
				{
					PaginatedInternal = _docSource.Paginated;
					HandlePaginatedChanged();
				}
				else if (_paginated && !_docSource.Features.SupportsPaginated || !_paginated && !_docSource.Features.SupportsNonPaginated)
				{
					_paginatedSet = false;
					PaginatedInternal = _docSource.Paginated;
				}
				else
				{
					// A supported pending request is applied. If parameters are valid, generation
					// restarts and this method returns early, leaving Generating set for the new
					// run.
					_paginatedSet = false;
					HandlePaginatedChanged();
					_docSource.Paginated = _paginated;
					if (_paramsValidated)
					{
						DoGenerate();
						return;
					}
				}

				// Refills when the source has more pages than the pane shows, such as the partial
				// batch under the refresh rate. It also refills when wide pages are shown in a
				// single-column, non-facing wide layout.
				if (_pageCount < _docSource.PageCount ||
					_hasWidePages && _wideLayout && !_facingPages && _cols == 1)
				{
					FillPages();
				}

				// Generation is over: double buffering is restored and only the visible panel is
				// repainted.
				Generating = false;
				_pageViewer.DoubleBuffered = true;
				_thumbViewer.DoubleBuffered = true;
				if (ThumbViewActiveInternal)
				{
					_thumbPanel.Invalidate();
				}
				else
				{
					_pagePanel.Invalidate();
				}
			}
		}
		#endregion
	}
}
