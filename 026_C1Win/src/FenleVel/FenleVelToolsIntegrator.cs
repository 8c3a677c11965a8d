/*
 * Connects a preview pane to the toolstrips, status items, thumbnail and outline views and text
 * search panel around it, so that tagged toolstrip items drive the pane and the pane's property
 * changes refresh those items. AttachTools walks the top-level control tree and registers each
 * toolstrip. Each item is keyed by the action name in its Tag. It then takes the first matching
 * thumbnail view, outline view, search panel, progress bar and status label. DetachTools unhooks
 * the toolstrips and items and clears the supplemental references. Click, key and drop-down
 * handlers pass through UserHandled so the pane's UserAction event can cancel the default
 * behaviour, and StateUpdate recomputes Enabled, Checked and Text of every registered item after
 * almost every change. Text search keeps its own state in _searchText, _searchFrags and
 * _searchPosIndex, which ResetNonRplSearch clears whenever the text or match options change.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Implements interconnection between several controls.
	/// </summary>
	public class FenleVelToolsIntegrator
	{
		#region Constants

		/// <summary>
		/// Tag of progress bar used to display preview generation progress.
		/// </summary>
		public const string c_PreviewProgressBarTag = "FenleVelProgressBar";

		/// <summary>
		/// Tag of label used to display preview generation status.
		/// </summary>
		public const string c_PreviewStatusLabelTag = "FenleVelStatusLabel";

		/// <summary>
		/// Tag of the tool strip providing search capability.
		/// </summary>
		public const string c_PreviewSearchToolStripTag = "FenleVelSearchToolStrip";

		#endregion

		#region Fields

		// printing controls
		FenleVelPane _previewPane;
		/// <summary>
		/// Search panel in use. Its VisibleChanged and DesiredVisibleChanged events are hooked and
		/// unhooked only in the PreviewTextSearchPanel setter.
		/// </summary>
		FenleVelTextSearchPanel _previewTextSearchPanel;
		FenleVelThumbnailView _previewThumbnailView;
		/// <summary>
		/// Tab page hosting the thumbnail view, or null when the view's parent is not a TabPage.
		/// UpdateNavigationPanel uses it together with _outlineViewTabPage to find a shared
		/// TabControl.
		/// </summary>
		TabPage _thumbnailViewTabPage;
		FenleVelOutlineView _previewOutlineView;
		TabPage _outlineViewTabPage;
		/// <summary>
		/// Ancestors of the preview pane whose ParentChanged events are hooked. Moving any
		/// container above the pane then triggers a rebuild. The list is unhooked and cleared
		/// before each rebuild and when the pane is replaced.
		/// </summary>
		List<Control> _parents = new List<Control>();

		/// <summary>
		/// TabControl that holds both the thumbnail and outline tab pages. It is null when either
		/// page is missing or they live in different controls.
		/// </summary>
		TabControl _navigationPane;
		/// <summary>
		/// Splitter that sits immediately before the navigation TabControl in its parent's Controls
		/// collection, if that control is a Splitter.
		/// </summary>
		Splitter _navigationSplitter;
		/// <summary>
		/// Last requested navigation panel visibility. It is stored even when there is no
		/// navigation pane to apply it to.
		/// </summary>
		bool _navPanelVisible = true;

		/// <summary>
		/// Registered toolstrips in attach order. A strip appears at most once, because
		/// AttachToolStrip checks Contains.
		/// </summary>
		List<ToolStrip> _toolstrips = new List<ToolStrip>();
		/// <summary>
		/// Items whose Tag maps to an action other than None. Each carries the handlers attached by
		/// _addItem, and duplicates are rejected there.
		/// </summary>
		List<ToolStripItem> _items = new List<ToolStripItem>();
		ToolStripProgressBar _previewProgress;
		ToolStripStatusLabel _statusText;

		/// <summary>
		/// Changed only by ShowSearchToolbar and HideSearchToolbar. The SearchToolBarVisible setter
		/// routes through them.
		/// </summary>
		bool _searchToolBarVisible;
		/// <summary>
		/// Text typed in the search box, copied only while the search toolbar is visible. Empty
		/// text disables SearchNext and SearchPrevious.
		/// </summary>
		string _searchText = string.Empty;
		ToolStripTextBox _searchTextBox;
		bool _matchWholeWord;
		bool _matchCase;
		/// <summary>
		/// Position of the current match in _searchFrags, or -1 when no search has run or nothing
		/// matched. A value of zero or more implies _searchFrags holds at least one fragment, which
		/// the stepping code relies on.
		/// </summary>
		int _searchPosIndex = -1;
		/// <summary>
		/// All fragments found by the last full search. Null after a reset.
		/// </summary>
		C1TextFragment[] _searchFrags;
		TextSearchUIStyle _textSearchUIStyle;

		/// <summary>
		/// Every action is allowed until AvailablePreviewActions is set.
		/// </summary>
		FenleVelActionFlags _availablePreviewActions = FenleVelActionFlags.All;
		bool _statusBarVisible = true;
		ImageSetEnum _imageSet = ImageSetEnum.Flat;

		/// <summary>
		/// Surrounding whitespace and a decimal point are accepted, but no sign, thousands
		/// separator or exponent. So "150.5" parses, while "-50" or "1,000" throws and
		/// _parseZoomFactor returns 0.
		/// </summary>
		NumberStyles _zoomParsingStyle = NumberStyles.AllowLeadingWhite |
			NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;

		/// <summary>
		/// True while Enter is being handled in a text box. The LostFocus raised when focus moves
		/// to the pane then does not apply the same page or zoom value a second time.
		/// </summary>
		bool _inTextBoxKeyPress = false;
		/// <summary>
		/// Extra zoom drop-down entry inserted for a factor that is not among the steps. It is
		/// removed on the next opening of the drop-down.
		/// </summary>
		ToolStripMenuItem _transientZoomItem;

		#endregion

		#region Construction

		/// <summary>
		/// Constructs <see cref="FenleVelToolsIntegrator"/> instance.
		/// </summary>
		public FenleVelToolsIntegrator()
		{
		}

		#endregion

		#region AttachTools, DetachTools, AttachToolStrip, DetachToolStrip

		/// <summary>
		/// Goes around the tree of controls containing <paramref name="control"/>,
		/// finds preview-aware toolstrips, controls and attaches them.
		/// </summary>
		/// <param name="control"></param>
		/// <remarks>
		/// <p>Search boundaries are defined as follows: parent is topmost control
		/// in the tree, that <see cref="Control.Parent"/> is null. If you are using
		/// any of the container controls (e.g. MdiContainer) for GUI - make sure to
		/// put your child UI into it.</p>
		/// <p>Context menu items can be placed anywhere.</p>
		/// </remarks>
		public void AttachTools(Control control)
		{
			// release current tools
			DetachTools();

			// nothing more to do
			if (control == null) return;

			// preview pane has prior to bear up toolstrips
			FenleVelPane pane = this.PreviewPane;
			// The passed control becomes the pane only when none is assigned yet. An already
			// assigned pane keeps priority even if control is a different FenleVelPane.
			if (pane == null && control is FenleVelPane)
			{
				pane = (FenleVelPane)control;

                // do not auto-insert attached pane during design time/initialization.
                // this may cause appearance of nested documents and endless data-binding failures.
                if (pane.Initializing) return;

				// Assigning the pane hooks its events. The zoom and state refresh in the setter
				// finds no items here, because DetachTools has just emptied the lists.
				this.PreviewPane = pane;
			}

			// attach recieves TopLevelControl - and should search the whole
			// windows extent. if control is not in form - use its parent (or itself)
			// as a search boundary
			Control limit = control.TopLevelControl;
			// TopLevelControl is null when the control is not on a form. The loop then climbs
			// Parent to the root; for example, a pane inside a panel that is not yet on a form
			// searches from that panel's outermost container.
			if (limit == null)
			{
				limit = control;
				while (limit.Parent != null)
				{
					limit = limit.Parent;
				}
			}

			// toolstrips should be attached firstly
			foreach (ToolStrip ts in Util.FindChildren(limit, typeof(ToolStrip)))
			{
				// AttachToolStrip skips strips already registered or owned by another preview
				// control, and registers only tagged items.
				AttachToolStrip(ts);
			}

			// attach the thumbnail view (supplementary wrt GoToThumbnail
			// accessibility)
			foreach (FenleVelThumbnailView ptv in
				Util.FindChildren(limit, typeof(FenleVelThumbnailView)))
			{
				// Only the first view that passes the preview-control check is taken. Any later
				// views of the same type are ignored.
				if (_isOkToAttach(ptv))
				{
					this.PreviewThumbnailView = ptv;
					break;
				}
			}

			foreach (FenleVelOutlineView pov in
				Util.FindChildren(limit, typeof(FenleVelOutlineView)))
			{
				if (_isOkToAttach(pov))
				{
					this.PreviewOutlineView = pov;
					break;
				}
			}

			foreach (FenleVelTextSearchPanel trsp in
				Util.FindChildren(limit, typeof(FenleVelTextSearchPanel)))
			{
				if (_isOkToAttach(trsp))
				{
					this.PreviewTextSearchPanel = trsp;
					break;
				}
			}

			// and finally attach the rest
			foreach (ToolStripProgressBar tsb in Util.FindToolStripItems(limit, typeof(ToolStripProgressBar)))
			{
				// A progress bar qualifies only when its Tag equals c_PreviewProgressBarTag and
				// its owning toolstrip passes the preview-control check.
				if (_isOkToAttach(tsb.Owner) && tsb.Tag as string == c_PreviewProgressBarTag)
				{
					this.PreviewProgressBar = tsb;
					break;
				}
			}

			foreach (ToolStripStatusLabel tssl in Util.FindToolStripItems(limit, typeof(ToolStripStatusLabel)))
			{
				// Same rule as the progress bar, using c_PreviewStatusLabelTag. Assigning the
				// label copies the pane's current status text into it.
				if (_isOkToAttach(tssl.Owner) && tssl.Tag as string == c_PreviewStatusLabelTag)
				{
					this.PreviewStatusText = tssl;
					break;
				}
			}
		}

		/// <summary>
		/// Detaches all previously attached controls.
		/// </summary>
		/// <remarks>Call this method as soon as you finished with UI to let all
		/// the event handlers be removed.</remarks>
		public void DetachTools()
		{
			// take off toolstrips first
			while (_toolstrips.Count > 0)
			{
				// Strips are taken from the end of the list. DetachToolStrip removes each one and
				// its items, so the count drops each pass and the loop ends.
				DetachToolStrip(_toolstrips[_toolstrips.Count - 1]);
			}

			// remove items
			while (_items.Count > 0)
			{
				// Items still registered after their strips are gone are removed one by one.
				// _removeItem drops each from the list, so this loop also ends.
				_removeItem(_items[_items.Count - 1]);
			}

			// reset all controls
			this.PreviewThumbnailView = null;
			// Clearing the views unlinks them from the pane only if they still point at it.
			// Clearing the search panel unhooks its events. The progress bar and status label are
			// plain references.
			this.PreviewOutlineView = null;
			this.PreviewTextSearchPanel = null;
			this.PreviewProgressBar = null;
			this.PreviewStatusText = null;
		}

		/// <summary>
		/// With a pane that lives inside a C1PrintPreviewControl (as found by
		/// Util.GetParentPreviewControl), only controls inside that same preview control qualify.
		/// Otherwise anything can be attached.
		/// </summary>
		bool _isOkToAttach(Control ctrl)
		{
			C1PrintPreviewControl pParent = Util.GetParentPreviewControl(this.PreviewPane);

			// preview pane's parent is not print preview -- attach anything
			if (pParent == null) return true;

			C1PrintPreviewControl cParent = Util.GetParentPreviewControl(ctrl);
			// Once the pane is inside a preview control, a control outside any preview control is
			// refused.
			if (cParent == null) return false;
			return (pParent == cParent);
		}

		/// <summary>
		/// Manually add a <see cref="ToolStrip"/> to the collection of toolstrips
		/// to be hooked.
		/// </summary>
		/// <param name="toolstrip"><see cref="ToolStrip"/> instance to
		/// attach.</param>
		public void AttachToolStrip(ToolStrip toolstrip)
		{
			// Null strips, strips already registered and strips owned by another preview control
			// are ignored. This makes repeated calls from ParentChanged harmless.
			if (toolstrip == null || _toolstrips.Contains(toolstrip) || 
				!_isOkToAttach(toolstrip))
			{
				return;
			}

			// remember
			_toolstrips.Add(toolstrip);

			// subscribe to toolstrip events
			toolstrip.ParentChanged += new EventHandler(toolstrip_ParentChanged);
			// The Disposed hook drops the strip from the list when it is destroyed.
			toolstrip.Disposed += new EventHandler(toolstrip_Disposed);

			// ItemAdded and ItemRemoved keep _items in step with items added or removed after
			// attach time.
			toolstrip.ItemAdded += new ToolStripItemEventHandler(toolstrip_ItemAdded);
			toolstrip.ItemRemoved += new ToolStripItemEventHandler(toolstrip_ItemRemoved);

			// handle current toolstrip items
			foreach (ToolStripItem item in toolstrip.Items)
			{
				// Existing items are registered now; _addItem skips any whose Tag names no action.
				_addItem(item);
			}
		}

		/// <summary>
		/// Removing a strip from its parent detaches it. Giving it a new parent calls
		/// AttachToolStrip, which ignores it if it is still registered.
		/// </summary>
		void toolstrip_ParentChanged(object sender, EventArgs e)
		{
			ToolStrip ts = sender as ToolStrip;
			if (ts != null)
			{
				if (ts.Parent == null)
				{
					DetachToolStrip(ts);
				}
				else
				{
					AttachToolStrip(ts);
				}
			}
		}

		/// <summary>
		/// Release a <see cref="ToolStrip"/> instance from operating.
		/// </summary>
		/// <param name="toolstrip"><see cref="ToolStrip"/> instance to
		/// detach.</param>
		public void DetachToolStrip(ToolStrip toolstrip)
		{
			// Only registered strips are processed, so a second call for the same strip, from
			// Disposed after ParentChanged for example, does nothing.
			if (toolstrip == null || !_toolstrips.Contains(toolstrip))
			{
				return;
			}
			_toolstrips.Remove(toolstrip);

			// unsubscribe from toolstrip events
			toolstrip.ParentChanged -= new EventHandler(toolstrip_ParentChanged);
			// Removing handlers through new delegate instances works because delegate equality
			// compares the target object and the method.
			toolstrip.Disposed -= new EventHandler(toolstrip_Disposed);

			toolstrip.ItemAdded -= new ToolStripItemEventHandler(toolstrip_ItemAdded);
			toolstrip.ItemRemoved -= new ToolStripItemEventHandler(toolstrip_ItemRemoved);

			// unbind all items
			foreach (ToolStripItem item in toolstrip.Items)
			{
				// Unhooks every item that the strip still holds.
				_removeItem(item);
			}

			// remove all "disposed items"
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				// Any disposed item still in _items is removed, whichever strip it came from. The
				// loop runs backwards because _removeItem shrinks the list.
				if (_items[i].IsDisposed)
				{
					_removeItem(_items[i]);
				}
			}
		}

		/// <summary>
		/// The sender is cast with as; a non-ToolStrip sender becomes null, which DetachToolStrip
		/// ignores.
		/// </summary>
		void toolstrip_Disposed(object sender, EventArgs e)
		{
			DetachToolStrip(sender as ToolStrip);
		}

		void _addItem(ToolStripItem item)
		{
			// An item is hooked at most once, even when it is reported both by the initial scan
			// and by ItemAdded.
			if (_items.Contains(item)) return;

			// The action is resolved from the Tag string. Items without a recognised tag are never
			// tracked, so none of the handlers below see them.
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
			if (action == FenleVelActionEnum.None)
			{
				// not a preview action
				return;
			}
			_items.Add(item);

			// Every tracked item gets Click, and item_Click dispatches by action. For a FileOpen
			// split button, item_Click leaves the work to splitButton_ButtonClick.
			item.Click += new EventHandler(item_Click);

			ToolStripSplitButton splitButton = item as ToolStripSplitButton;
			// Split buttons get separate handlers for the button part, for drop-down item clicks
			// and for drop-down opening, which rebuilds history lists.
			if (splitButton != null)
			{
				splitButton.ButtonClick +=
					new EventHandler(splitButton_ButtonClick);
				splitButton.DropDownItemClicked +=
					new ToolStripItemClickedEventHandler(splitButton_DropDownItemClicked);
				splitButton.DropDownOpening +=
					new EventHandler(splitButton_DropDownOpening);
			}

			ToolStripTextBox textBox = item as ToolStripTextBox;
			if (textBox != null)
			{
				// LostFocus commits a page number or zoom value. KeyPress handles Enter and
				// Ctrl+F. TextChanged feeds the search text.
				textBox.LostFocus += new EventHandler(textBox_LostFocus);
				textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
				textBox.TextChanged += new EventHandler(textBox_TextChanged);

				// The search box is remembered for focusing and clearing. With several tagged
				// search boxes, the last one registered is used.
				if (action == FenleVelActionEnum.SearchText)
				{
					_searchTextBox = textBox;
				}
			}

			ToolStripDropDownButton dropdownButton = item as ToolStripDropDownButton;
			if (dropdownButton != null)
			{
				dropdownButton.DropDownItemClicked +=
					new ToolStripItemClickedEventHandler(dropdownButton_DropDownItemClicked);
				dropdownButton.DropDownOpening +=
					new EventHandler(dropdownButton_DropDownOpening);

				// A zoom drop-down is filled at once from the pane's zoom steps. Without a pane it
				// is left empty.
				if (FenleVelAction.ActionFromTag(dropdownButton.Tag as string) == FenleVelActionEnum.ZoomFactor)
				{
					_zoomStripFillZoomDropDown(dropdownButton);
				}
			}
		}

		void _removeItem(ToolStripItem item)
		{
			if (!_items.Contains(item)) return;
			// The action is read before removal; it decides whether the remembered search box
			// reference is cleared.
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);

			_items.Remove(item);

			item.Click -= new EventHandler(item_Click);

			ToolStripSplitButton splitButton = item as ToolStripSplitButton;
			if (splitButton != null)
			{
				splitButton.ButtonClick -=
					new EventHandler(splitButton_ButtonClick);
				splitButton.DropDownItemClicked -=
					new ToolStripItemClickedEventHandler(splitButton_DropDownItemClicked);
				splitButton.DropDownOpening -=
					new EventHandler(splitButton_DropDownOpening);
			}

			ToolStripTextBox textBox = item as ToolStripTextBox;
			if (textBox != null)
			{
				textBox.LostFocus -= new EventHandler(textBox_LostFocus);
				textBox.KeyPress -= new KeyPressEventHandler(textBox_KeyPress);
				textBox.TextChanged -= new EventHandler(textBox_TextChanged);

				if (action == FenleVelActionEnum.SearchText)
				{
					_searchTextBox = null;
				}
			}

			ToolStripDropDownButton dropdownButton = item as ToolStripDropDownButton;
			if (dropdownButton != null)
			{
				dropdownButton.DropDownItemClicked -=
					new ToolStripItemClickedEventHandler(dropdownButton_DropDownItemClicked);
				dropdownButton.DropDownOpening -=
					new EventHandler(dropdownButton_DropDownOpening);
			}
		}

		// Not the best way to perform layout - but, evidently, it's the only one
		// that really helps here, some problem with ToolStrip class itself.
		// See: http://support.microsoft.com/kb/929706

		void _suspendLayout()
		{
			// Paired with _resumeLayout around bulk changes to items. Each registered strip gets
			// one suspend and one ResumeLayout(true), which performs pending layout.
			foreach (ToolStrip ts in _toolstrips)
			{
				ts.SuspendLayout();
			}
		}
		void _resumeLayout()
		{
			foreach (ToolStrip ts in _toolstrips)
			{
				ts.ResumeLayout(true);
			}
		}

		#endregion

		#region External controls

		/// <summary>
		/// Gets or sets <see cref="FenleVelPane"/> associated with the design.
		/// </summary>
		public FenleVelPane PreviewPane
		{
			get
			{
				return _previewPane;
			}
			set
			{
				// unsubscribe old event
				if (_previewPane != null)
				{
					// The old pane's ancestors are unhooked too, otherwise their ParentChanged
					// events would keep rebuilding tools for a pane that is no longer used.
					foreach (Control ctlTemp in _parents)
					{
						ctlTemp.ParentChanged -= new EventHandler(_previewPane_ParentChanged);
					}
					_parents.Clear();
					_previewPane.ParentChanged -= new EventHandler(_previewPane_ParentChanged);
					_previewPane.PropertyChanged -= new PropertyChangedEventHandler(_previewPane_PropertyChanged);
					_previewPane.LongOperation -= new LongOperationEventHandler(_longOperationHandler);
				}

				// remember
				_previewPane = value;

				// subscribe to new
				if (_previewPane != null)
				{
					// ParentChanged rebuilds the tools when the pane moves, PropertyChanged drives
					// StateUpdate and progress display, and LongOperation advances the progress
					// bar. The ancestors themselves are hooked only once ParentChanged first
					// fires.
					_previewPane.ParentChanged += new EventHandler(_previewPane_ParentChanged);
					_previewPane.PropertyChanged += new PropertyChangedEventHandler(_previewPane_PropertyChanged);
					_previewPane.LongOperation += new LongOperationEventHandler(_longOperationHandler);
				}

				// supplemental controls
				if (this.PreviewThumbnailView != null)
					this.PreviewThumbnailView.PreviewPane = _previewPane;
				// Both supplemental views are switched to the new pane, or to null when the pane
				// is cleared.
				if (this.PreviewOutlineView != null)
					this.PreviewOutlineView.PreviewPane = _previewPane;

				// update steps
				_updateZoomSteps();

				// update everything
				this.StateUpdate();
			}
		}

		/// <summary>
		/// Rebuilds everything: unhooks the old ancestor chain, detaches the tools, hooks every
		/// current ancestor, then reattaches starting from the pane. The pane is kept, and the
		/// search covers its new top-level control.
		/// </summary>
		void _previewPane_ParentChanged(object sender, EventArgs e)
		{
			// Any exception is discarded, so a failure part way leaves whatever was attached up to
			// that point.
			try
			{
				foreach (Control ctlTemp in _parents)
				{
					ctlTemp.ParentChanged -= new EventHandler(_previewPane_ParentChanged);
				}
				_parents.Clear();

				this.DetachTools();
				if (this.PreviewPane != null)
				{
					Control temp = this.PreviewPane.Parent;
					while (temp != null)
					{
						// For example, a pane in a panel on a form hooks both the panel and the
						// form, so moving the panel to another form also triggers a rebuild.
						temp.ParentChanged += new EventHandler(_previewPane_ParentChanged);
						_parents.Add(temp);
						temp = temp.Parent;
					}
					this.AttachTools(this.PreviewPane);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Gets or sets <see cref="FenleVelThumbnailView"/> acting as supplemental for
		/// thumbnail view capability.
		/// </summary>
		public FenleVelThumbnailView PreviewThumbnailView
		{
			get
			{
				return _previewThumbnailView;
			}
			set
			{
				// reset any previous value
				if (_previewThumbnailView != null &&
					_previewThumbnailView.PreviewPane == this.PreviewPane)
				{
					// The old view is unlinked only while it still points at this pane. A view
					// that was already given another pane is left alone.
					_previewThumbnailView.PreviewPane = null;
				}

				// remember
				_previewThumbnailView = value;

				// set control's properties
				if (_previewThumbnailView != null)
				{
					// The tab page is recorded for navigation panel detection; it is null when the
					// view's parent is not a TabPage.
					_thumbnailViewTabPage = _previewThumbnailView.Parent as TabPage;
					_previewThumbnailView.PreviewPane = this.PreviewPane;
				}
				else
				{
					_thumbnailViewTabPage = null;
				}

				// The shared TabControl and its splitter are recomputed after either view changes.
				UpdateNavigationPanel();
			}
		}

		/// <summary>
		/// Gets or sets <see cref="FenleVelOutlineView"/> acting as supplemental for
		/// Document Map capability.
		/// </summary>
		public FenleVelOutlineView PreviewOutlineView
		{
			get
			{
				return _previewOutlineView;
			}
			set
			{
				// reset any previous value
				if (_previewOutlineView != null &&
					_previewOutlineView.PreviewPane == this.PreviewPane)
				{
					// Same rule as the thumbnail view: the old outline view is unlinked only if it
					// still uses this pane.
					_previewOutlineView.PreviewPane = null;
				}

				// remember
				_previewOutlineView = value;

				// set control's properties
				if (_previewOutlineView != null)
				{
					// The outline's tab page is paired with the thumbnail's tab page in
					// UpdateNavigationPanel.
					_outlineViewTabPage = _previewOutlineView.Parent as TabPage;
					_previewOutlineView.PreviewPane = this.PreviewPane;
				}
				else
				{
					_outlineViewTabPage = null;
				}

				UpdateNavigationPanel();
			}
		}

		/// <summary>
		/// Specifies how text searching should be performed,
		/// using toolbar or a <see cref="FenleVelTextSearchPanel"/>.
		/// </summary>
		public TextSearchUIStyle TextSearchUIStyle
		{
			get
			{
				return _textSearchUIStyle;
			}
			set
			{
				// Setting the current style again does nothing, so the toolbar is not shown or
				// hidden a second time.
				if (_textSearchUIStyle != value)
				{
					_textSearchUIStyle = value;
					// Switching to panel style hands search to the panel and hides the toolbar.
					// Switching to toolbar style hides the panel and shows the toolbar only at
					// design time.
					if (value == TextSearchUIStyle.Panel)
					{
						if (_previewTextSearchPanel != null)
							_previewTextSearchPanel.UsePanelForSearch = true;
						this.HideSearchToolbar();
					}
					else
					{
						if (_previewTextSearchPanel != null)
						{
							_previewTextSearchPanel.UsePanelForSearch = false;
							// Resetting DesiredVisible raises DesiredVisibleChanged, which hides
							// or collapses the panel and refreshes item states.
							if (_previewTextSearchPanel.DesiredVisible)
								_previewTextSearchPanel.DesiredVisible = false;
						}
						FenleVelPane previewPane = this.PreviewPane;
						if (previewPane != null && previewPane.IsDesignMode)
							this.ShowSearchToolbar();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether search toolbar is visible.
		/// </summary>
		public bool SearchToolBarVisible
		{
			get
			{
				return _searchToolBarVisible;
			}
			set
			{
				// The setter works only in ToolBar style and only on a real change. In Panel style
				// it is ignored.
				if (_textSearchUIStyle == TextSearchUIStyle.ToolBar &&
					_searchToolBarVisible != value)
				{
					if (value)
						ShowSearchToolbar();
					else
						HideSearchToolbar();
				}
			}
		}

		/// <summary>
		/// Gets or sets <see cref="FenleVelTextSearchPanel"/> to use for quasi-standard text searching.
		/// </summary>
		public FenleVelTextSearchPanel PreviewTextSearchPanel
		{
			get
			{
				return _previewTextSearchPanel;
			}
			set
			{
				// reset any previous value
				if (_previewTextSearchPanel != null)
				{
					// The previous panel's handlers are removed before the reference is replaced.
					_previewTextSearchPanel.VisibleChanged -= new EventHandler(_previewTextSearchPanel_VisibleChanged);
					_previewTextSearchPanel.DesiredVisibleChanged -= new EventHandler(_previewTextSearchPanel_DesiredVisibleChanged);
				}

				// remember
				_previewTextSearchPanel = value;

				// set control's properties
				if (_previewTextSearchPanel != null)
				{
					// The panel is told whether it owns searching, according to the current style.
					_previewTextSearchPanel.UsePanelForSearch = (TextSearchUIStyle == TextSearchUIStyle.Panel);
					_previewTextSearchPanel.VisibleChanged += new EventHandler(_previewTextSearchPanel_VisibleChanged);
					_previewTextSearchPanel.DesiredVisibleChanged += new EventHandler(_previewTextSearchPanel_DesiredVisibleChanged);
				}
			}
		}

		/// <summary>
		/// Gets or sets <see cref="ToolStripProgressBar"/> used to display document
		/// generation progress.
		/// </summary>
		public ToolStripProgressBar PreviewProgressBar
		{
			get
			{
				return _previewProgress;
			}
			set
			{
				// This is only a stored reference; the Busy and LongOperation handlers read and
				// update it.
				_previewProgress = value;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="ToolStripStatusLabel"/> used to display preview
		/// generation status.
		/// </summary>
		public ToolStripStatusLabel PreviewStatusText
		{
			get
			{
				return _statusText;
			}
			set
			{
				_statusText = value;
				// A newly assigned label immediately shows the pane's current status text.
				if (_statusText != null && this.PreviewPane != null)
				{
					_statusText.Text = this.PreviewPane.StatusText;
				}
			}
		}

		#endregion

		#region Properties to control UI layout
		/// <summary>
		/// Gets or sets set of preview actions that are to be operated.
		/// </summary>
		public FenleVelActionFlags AvailablePreviewActions
		{
			get
			{
				return _availablePreviewActions;
			}
			set
			{
				// Items are shown or hidden by intersecting their action flag with the new set.
				// Untracked items are not touched.
				_availablePreviewActions = value;
				this._suspendLayout();
				foreach (ToolStripItem item in _items)
				{
					FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
					if (action != FenleVelActionEnum.None)
					{
						FenleVelActionFlags flag = FenleVelAction.ActionFlags(action);
						// For example, with a set that lacks the Print flag, every Print item gets
						// Visible false, while items whose flag is in the set become visible.
						bool visible = ((flag & _availablePreviewActions) != 0);
						item.Visible = visible;

						// since this operation can't be hidden, it should be done twice to
						// correctly update toolstrip item layout.
						item.Visible = visible;
					}
				}
				this._resumeLayout();

				// if the item belongs to toolstrip, the toolstrip should be disabled (if empty), otherwise
				// it remains empty taken a place in UI layout.
				UpdateToolStripVisibilities();
			}
		}

		/// <summary>
		/// Gets <see cref="Control"/> that represents the report navigation panel in preview UI
		/// </summary>
		public Control PreviewNavigationPanel
		{
			get
			{
				return _navigationPane;
			}
		}

		/// <summary>
		/// Gets or sets whether navigation panel is visible in preview UI
		/// </summary>
		public bool NavigationPanelVisible
		{
			get
			{
				return _navPanelVisible;
			}
			set
			{
				_navPanelVisible = value;
				// Applies the visibility right away. Nothing happens until a navigation pane has
				// been detected.
				SetNavPanelVisible(value);
			}
		}

		/// <summary>
		/// Both the TabControl and its splitter follow the value. When shown, BringToFront moves
		/// the splitter to the front of the z-order, which for docked controls changes the docking
		/// order.
		/// </summary>
		private void SetNavPanelVisible(bool value)
		{
			if (_navigationPane != null)
			{
				_navigationPane.Visible = value;
				if (_navigationSplitter != null)
				{
					_navigationSplitter.Visible = value;
					if (value)
						_navigationSplitter.BringToFront();
				}
			}
		}

		/// <summary>
		/// A navigation pane exists only when both tab pages exist and sit in the same TabControl;
		/// otherwise it stays null.
		/// </summary>
		private void UpdateNavigationPanel()
		{
			_navigationPane = null;
			if (_thumbnailViewTabPage != null && _outlineViewTabPage != null)
				_navigationPane = _thumbnailViewTabPage.Parent as TabControl;
			if (_navigationPane != null && _outlineViewTabPage.Parent != _navigationPane)
				_navigationPane = null;
			_navigationSplitter = null;
			if (_navigationPane != null && _navigationPane.Parent != null)
			{
				// The splitter must be the control just before the TabControl in its parent's
				// Controls. For example, a TabControl at index 2 checks index 1, while one at
				// index 0 has no splitter.
				int index = _navigationPane.Parent.Controls.IndexOf(_navigationPane) - 1;
				if (index >= 0)
					_navigationSplitter = _navigationPane.Parent.Controls[index] as Splitter;
			}
		}

		/// <summary>
		/// Gets control that represents the status bar in preview UI.
		/// Both <see cref="PreviewProgressBar"/> and <see cref="PreviewStatusText"/>
		/// should belong to the same toolstrip to make this property 
		/// return a not-null value.
		/// </summary>
		public Control PreviewStatusBar
		{
			get
			{
				// both ctrls should be allocated
				if (PreviewProgressBar == null || PreviewProgressBar.Owner == null)
					return null;
				// Both status items must exist and share one owning toolstrip; that toolstrip is
				// returned as the status bar.
				if (PreviewStatusText == null || PreviewStatusText.Owner != PreviewProgressBar.Owner)
					return null;
				return PreviewStatusText.Owner;
			}
		}

		/// <summary>
		/// Gets or sets whether the status bar should be visible or hidden. If there's no status
		/// bar, this property does nothing.
		/// </summary>
		public bool StatusBarVisible
		{
			get
			{
				return _statusBarVisible;
			}
			set
			{
				// The value is stored only when a status bar exists, so without one the getter
				// keeps returning the previous value.
				Control statusBar = PreviewStatusBar;
				if (statusBar != null)
				{
					_statusBarVisible = value;
					statusBar.Visible = _statusBarVisible;
				}
			}
		}

		/// <summary>
		/// Gets or sets image set for the navigation buttons.
		/// </summary>
		public ImageSetEnum ImageSet
		{
			get
			{
				return _imageSet;
			}
			set
			{
				// Setting the same image set again does nothing.
				if (_imageSet != value)
				{
					this._imageSet = value;
					this._suspendLayout();
					// invalidate toolstrip controls
					foreach (ToolStripItem item in _items)
					{
						// Every tracked item gets the image for its action from
						// FenleVelAction.GetImage with the new set.
						FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
						item.Image = FenleVelAction.GetImage(_imageSet, action);
					}
					this._resumeLayout();

					// invalidate zoom in/zoom out buttons
					_updateZoomInOutImages(value);

					// invalidate pane context menu
					if (this.PreviewPane != null)
					{
						// The pane's context menu images follow the same set.
						this.PreviewPane.UpdateContextMenuImages(value);
					}
				}
			}
		}

		/// <summary>
		/// Stores the set and updates only the pane's context menu. Toolstrip item images are left
		/// as they are.
		/// </summary>
		internal void SetImageSetInit(ImageSetEnum imageSet)
		{
			this._imageSet = imageSet;

			// invalidate pane context menu
			if (this.PreviewPane != null)
			{
				this.PreviewPane.UpdateContextMenuImages(imageSet);
			}
		}

		/// <summary>
		/// Designer path: each image change is wrapped in OnComponentChanging and
		/// OnComponentChanged so the designer records it. Nothing changes on the items when none
		/// are tracked.
		/// </summary>
		internal void SetImageSetDesign(ImageSetEnum imageSet, IComponentChangeService ccs)
		{
			// make sure component is really changed
			this._imageSet = imageSet;

			// invalidate toolstrip controls
			// there should be at least one routine bound
			if (_items.Count > 0)
			{
				// The Image property descriptor is looked up once from the first item and reused
				// for every item.
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_items[0])["Image"];
				this._suspendLayout();
				foreach (ToolStripItem item in _items)
				{
					ccs.OnComponentChanging(item, propDesc);
					FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
					item.Image = FenleVelAction.GetImage(this._imageSet, action);

					// also invalidate zoom in/zoom out buttons
					ccs.OnComponentChanged(item, propDesc, null, null);
					// For zoom tool split buttons, the drop-down entries tagged as zoom tools also
					// get new images, each with its own change notifications.
					if (action == FenleVelActionEnum.ZoomInTool || action == FenleVelActionEnum.ZoomOutTool)
					{
						if (item is ToolStripSplitButton)
						{
							foreach (ToolStripItem miz in ((ToolStripSplitButton)item).DropDownItems)
							{
								FenleVelActionEnum actionZoom = FenleVelAction.ActionFromTag(miz.Tag as string);
								if (actionZoom == FenleVelActionEnum.ZoomInTool ||
									actionZoom == FenleVelActionEnum.ZoomOutTool)
								{
									ccs.OnComponentChanging(miz, propDesc);
									miz.Image = FenleVelAction.GetImage(imageSet, actionZoom);
									ccs.OnComponentChanged(miz, propDesc, null, null);
								}
							}
						}
					}
				}
				this._resumeLayout();
			}
		}

		#endregion

		#region ToolStripItemByAction
		/// <summary>
		/// Gets first occurrence of toolstrip routine item that performs specified action.
		/// </summary>
		/// <param name="action"><see cref="FenleVelActionEnum"/> item to query.</param>
		/// <returns>First toolstrip item bound to the specified action, or null if it isn't found.</returns>
		public ToolStripItem ToolStripItemByAction(FenleVelActionEnum action)
		{
			// Items are scanned in registration order, so the earliest registered match is
			// returned.
			foreach (ToolStripItem item in _items)
			{
				if (FenleVelAction.ActionFromTag(item.Tag as string) == action)
				{
					return item;
				}
			}
			return null;
		}
		#endregion
		#region State update operation

		/// <summary>
		/// Updates the status of buttons and controls on the toolstrip
		/// according to the preview state.
		/// </summary>
		public void StateUpdate()
		{
			// In design mode every item is enabled and every button unchecked, whatever the pane's
			// state.
			FenleVelPane pane = this.PreviewPane;
			if (pane != null && pane.IsDesignMode)
			{
				foreach (ToolStripItem item in _items)
				{
					item.Enabled = true;

					ToolStripButton button = item as ToolStripButton;
					if (button != null)
					{
						button.Checked = false;
					}
				}
				return;
			}

			foreach (ToolStripItem item in _items)
			{
				FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
				// Without a pane every tracked item is disabled; all of them have a recognised
				// action, because _addItem filters the rest.
				if (pane == null && action != FenleVelActionEnum.None)
				{
					item.Enabled = false;
					continue;
				}
				ToolStripButton button = item as ToolStripButton;
				switch (action)
				{
					case FenleVelActionEnum.FileOpen:
						item.Enabled = (pane.Busy == false);
						break;
					case FenleVelActionEnum.FileSave:
						item.Enabled = !pane.Busy && pane.Document != null;
						break;
					case FenleVelActionEnum.Print:
						// Printing is unavailable when the static PrinterAccess is None or the
						// pane is busy; otherwise it needs a loaded document.
						if (FenleVelPane.PrinterAccess == PrinterAccessEnum.None || pane.Busy)
						{
							item.Enabled = false;
						}
						else
						{
							item.Enabled = pane.Document != null;
						}
						break;
					case FenleVelActionEnum.PageSetup:
						if (FenleVelPane.PrinterAccess == PrinterAccessEnum.None || pane.Busy)
						{
							item.Enabled = false;
						}
						else
						{
							// Page setup additionally needs a reflowable document and
							// CanSetPageSettings.
							item.Enabled = pane.Document != null && pane.Reflowable && pane.CanSetPageSettings;
						}
						break;
					case FenleVelActionEnum.Reflow:
						item.Enabled = !pane.Busy && pane.Document != null && pane.Reflowable;
						break;

					case FenleVelActionEnum.PageSingle:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							// The four layout buttons split the Continuous and PageLayout
							// combinations; for example, Continuous true with PageLayout Facing
							// checks only PageFacingContinuous.
							button.Checked = !pane.Continuous && pane.PageLayout == PageLayoutEnum.Normal;
						}
						break;
					case FenleVelActionEnum.PageContinuous:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = pane.Continuous && pane.PageLayout == PageLayoutEnum.Normal;
						}
						break;
					case FenleVelActionEnum.PageFacing:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = !pane.Continuous && pane.PageLayout == PageLayoutEnum.Facing;
						}
						break;
					case FenleVelActionEnum.PageFacingContinuous:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = pane.Continuous && pane.PageLayout == PageLayoutEnum.Facing;
						}
						break;

					case FenleVelActionEnum.GoFirst:
					case FenleVelActionEnum.GoPrev:
						// For example, with 5 pages and StartPageIdx 4, GoNext and GoLast are
						// disabled while GoFirst and GoPrev stay enabled. The busy state is not
						// checked for these.
						item.Enabled = (pane.StartPageIdx > 0);
						break;
					case FenleVelActionEnum.GoNext:
					case FenleVelActionEnum.GoLast:
						item.Enabled = (pane.StartPageIdx < pane.Pages.Count - 1);
						break;

					case FenleVelActionEnum.GoPageLabel:
						item.Enabled = pane.Pages.Count > 0;
						break;
					case FenleVelActionEnum.GoPageNumber:
						item.Enabled = pane.Pages.Count > 0;
						// Shows the one-based number, so index 0 displays "1".
						item.Text = (pane.StartPageIdx + 1).ToString();
						break;
					case FenleVelActionEnum.GoPageCount:
						item.Enabled = pane.Pages.Count > 0;
						// The item's current text goes through Util.StringWithNumberToFmt, and the
						// result is used as a format string for the page count.
						item.Text = string.Format(
							Util.StringWithNumberToFmt(item.Text),
							pane.Pages.Count);
						break;

					case FenleVelActionEnum.HistoryNext:
						// For example, with 4 history entries and index 3 HistoryNext is disabled,
						// and with index 0 HistoryPrev is disabled.
						item.Enabled = !pane.Busy && pane.CurrentHistoryEntryIndex < pane.ViewHistory.Count - 1;
						break;
					case FenleVelActionEnum.HistoryPrev:
						item.Enabled = !pane.Busy && pane.CurrentHistoryEntryIndex > 0;
						break;

					case FenleVelActionEnum.ZoomInTool:
					case FenleVelActionEnum.ZoomOutTool:
						item.Enabled = !pane.Busy;
						break;

					case FenleVelActionEnum.ZoomOut:
						// Both factors are rounded to hundredths, so a zoom of 0.1000001 counts as
						// equal to a minimum of 0.1 and ZoomOut is disabled.
						item.Enabled = Math.Round(pane.ZoomFactor, 2) > Math.Round(pane.MinZoomFactor, 2);
						break;
					case FenleVelActionEnum.ZoomIn:
						item.Enabled = Math.Round(pane.ZoomFactor, 2) < Math.Round(pane.MaxZoomFactor, 2);
						break;
					case FenleVelActionEnum.ZoomFactor:
						item.Enabled = !pane.Busy;
						// Only the text box variant shows the value; a zoom drop-down button keeps
						// its text.
						if (item is ToolStripTextBox)
						{
							item.Text = _formattedZoomFactor();
						}
						break;
					case FenleVelActionEnum.HandTool:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = pane.MouseMode == MouseModeEnum.Hand;
						}
						break;
					case FenleVelActionEnum.SelectTextTool:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = pane.MouseMode == MouseModeEnum.Select;
						}
						break;

					case FenleVelActionEnum.Find:
						// Find needs an attached search panel even in ToolBar style. Its checked
						// state follows the toolbar or the panel, depending on the style.
						item.Enabled = !pane.Busy && PreviewTextSearchPanel != null;
						if (button != null)
						{
							if (TextSearchUIStyle == TextSearchUIStyle.ToolBar)
								button.Checked = _searchToolBarVisible;
							else
								button.Checked = PreviewTextSearchPanel != null && PreviewTextSearchPanel.DesiredVisible;
						}
						break;
					case FenleVelActionEnum.MatchCase:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = _matchCase;
						}
						break;
					case FenleVelActionEnum.MatchWholeWord:
						item.Enabled = !pane.Busy;
						if (button != null)
						{
							button.Checked = _matchWholeWord;
						}
						break;

					case FenleVelActionEnum.SearchNext:
					case FenleVelActionEnum.SearchPrevious:
						// Stepping through results needs non-empty search text.
						item.Enabled = !string.IsNullOrEmpty(_searchText) && !pane.Busy;
						break;

					case FenleVelActionEnum.CloseSearch:
						item.Enabled = !pane.Busy;
						break;

					default:
						break;
				}
			}
		}

		#endregion

		#region Search-related routines

		internal void ShowSearchToolbar()
		{
			// Showing sets the flag, shows the tagged search strip and refreshes item states only
			// when the toolbar was hidden.
			if (!_searchToolBarVisible)
			{
				_searchToolBarVisible = true;
				UpdateSearchToolStripVisibility();
				StateUpdate();
			}
			// Outside design mode the search box gets focus even when the toolbar was already
			// visible.
			if (_searchTextBox != null && !this.PreviewPane.IsDesignMode)
			{
				_searchTextBox.Focus();
			}
		}

		internal void HideSearchToolbar()
		{
			if (_searchToolBarVisible)
			{
				_searchToolBarVisible = false;
				UpdateSearchToolStripVisibility();

				// Clearing search results, selection and status happens before the box is emptied.
				ResetNonRplSearch();

				// update UI
				if (_searchTextBox != null)
				{
					// Emptying the box raises TextChanged, but the flag is already false, so
					// textBox_TextChanged ignores it.
					_searchTextBox.Text = string.Empty;
				}
				_searchText = string.Empty;

				this.PreviewPane.Focus();
				StateUpdate();
			}
		}

		internal void HideSearch()
		{
			HideSearchToolbar();
			FenleVelTextSearchPanel panel = this.PreviewTextSearchPanel;
			if (panel != null && panel.DesiredVisible)
			{
				panel.DesiredVisible = false;
			}
			// Closing search always returns the pane to the hand mouse mode.
			this.PreviewPane.MouseMode = MouseModeEnum.Hand;
		}

		internal void SearchNext(bool forward) 
		{
			if (forward)
			{
				SearchNextNonRpl();
			}
			else
			{
				SearchPreviousNonRpl();
			}
		}

		void ResetNonRplSearch()
		{
			// Clears the collected matches, the pane's selection and its status text, and sets the
			// position back to -1, so the next step runs a fresh full search.
			_searchFrags = null;
			this.PreviewPane.SelectionClear();
			this.PreviewPane.StatusText = string.Empty;
			_searchPosIndex = -1;
		}

		void SearchNonRpl(bool gotoSelection)
		{
			C1TextSearchArgs args = new C1TextSearchArgs();
			// Each search runs forward over the whole document from the top and collects every
			// match at once; stepping then only moves through the array.
			args.FromTop = true;
			args.Text = _searchText;
			args.IgnoreCase = !_matchCase;
			args.WholeWord = _matchWholeWord;
			args.Forward = true;

			FenleVelPane p = this.PreviewPane;
			_searchFrags = p.TextSearchAll(args);
			if (_searchFrags != null && _searchFrags.Length > 0)
			{
				// The status shows the number of matches, and the position starts at the first
				// one.
				p.StatusText = string.Format(Strings.TextSearch.InstancesFoundFmt, _searchFrags.Length);
				_searchPosIndex = 0;
				if (gotoSelection)
				{
					p.SelectTextFragment(_searchFrags[0]);
					p.GoToSelection();
				}
			}
			else
			{
				// With no match the position stays -1, so the next Next or Previous runs the
				// search again.
				_searchPosIndex = -1;
				p.StatusText = Strings.TextSearch.NoInstancesFound;
			}
		}

		void SearchNextNonRpl()
		{
			// The first call searches and jumps to the first match. Later calls step forward and
			// wrap; for example, with 3 matches, index 2 moves to 0.
			if (_searchPosIndex < 0)
			{
				this.SearchNonRpl(true);
			}
			else
			{
				_searchPosIndex++;
				if (_searchPosIndex >= _searchFrags.Length)
				{
					_searchPosIndex = 0;
				}
				this.PreviewPane.SelectTextFragment(_searchFrags[_searchPosIndex]);
				this.PreviewPane.GoToSelection();
			}
		}

		void SearchPreviousNonRpl()
		{
			// On a fresh search the matches are collected without selecting, which sets index 0,
			// and the code falls through to step back. With 3 matches the first Previous therefore
			// shows index 2.
			if (_searchPosIndex < 0)
			{
				this.SearchNonRpl(false);
			}
			if (_searchPosIndex >= 0)
			{
				_searchPosIndex--;
				if (_searchPosIndex < 0)
				{
					_searchPosIndex = _searchFrags.Length - 1;
				}
				this.PreviewPane.SelectTextFragment(_searchFrags[_searchPosIndex]);
				this.PreviewPane.GoToSelection();
			}
		}

		void UpdateSearchToolStripVisibility()
		{
			foreach (ToolStrip searchStrip in _toolstrips)
			{
				// Only the first registered strip tagged c_PreviewSearchToolStripTag is shown or
				// hidden.
				if (searchStrip.Tag as string == c_PreviewSearchToolStripTag)
				{
					searchStrip.Visible = _searchToolBarVisible;
					return;
				}
			}
		}

		#endregion

		/// <summary>
		/// Toolbar becomes invisible if all the supplied items are invisible.
		/// </summary>
		internal void UpdateToolStripVisibilities()
		{
			// Status strips and the search strip are skipped; every other registered strip is
			// checked for something to show.
			var candidates = new List<ToolStrip>();

			foreach (ToolStrip ts in _toolstrips)
			{
				// skip status strip
				if (ts is StatusStrip) continue;

				// skip searching toolstrip
				if (ts.Tag as string == c_PreviewSearchToolStripTag) continue;

				bool hasVisible = false;
				foreach (ToolStripItem item in ts.Items)
				{
					if (item is ToolStripSeparator) continue;
					// An item counts as visible when its tag names no action or its action's flag
					// is in the allowed set. Separators never count, so a strip holding only
					// separators ends hidden.
					FenleVelActionEnum act = FenleVelAction.ActionFromTag(item.Tag as string);
					// if the action is not recognized, the button should be visible in all cases.
					if (act == FenleVelActionEnum.None || (FenleVelAction.ActionFlags(act) & _availablePreviewActions) != 0)
					{
						hasVisible = true;
						break;
					}
				}
				// Every checked strip is hidden first. Those with a visible item are then shown
				// again in registration order, each at location (3, 0).
				ts.Visible = false;
				if (hasVisible)
				{
					candidates.Add(ts);
				}
			}


			for (int i = 0; i < candidates.Count; i++)
			{
				ToolStrip ts = candidates[i];
				ts.Location = new Point(3, 0);
				ts.Visible = true;
			}
		}



		#region UserAction

		/// <summary>
		/// Raises the pane's UserAction and returns true when a handler set Cancel, in which case
		/// callers skip the default behaviour. Without a pane it returns false.
		/// </summary>
		bool UserHandled(FenleVelActionEnum action)
		{
			// try to allow user to handle the event
			if (this.PreviewPane == null) return false;
			UserActionEventArgs args = new UserActionEventArgs(action);
			this.PreviewPane.OnUserAction(args);
			return args.Cancel;
		}
		#endregion

		#region preview events

		void _previewPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FenleVelPane pane = this.PreviewPane;
			// Events arriving after the pane has been disposed are ignored.
			if (pane.IsDisposed) return;
			switch (e.PropertyName)
			{
				case "Document":
				case "RplGenerateCompleted":
				case "RplMode":
				case "PageCountChanged":
					this.StateUpdate();
					break;

				// busy state changed, update progress text
				case "Busy":
					if (this.PreviewProgressBar != null)
					{
						// When work starts, the bar is reset to Minimum and shown, and the wait
						// cursor is turned on.
						if (pane.Busy == true)
						{
							// prepare and show progress bar
							this.PreviewProgressBar.Value = this.PreviewProgressBar.Minimum;
							this.PreviewProgressBar.Visible = true;
							pane.UseWaitCursor = true;
						}
						else
						{
							// hide progress bar and update remaining value
							this.PreviewProgressBar.Value = this.PreviewProgressBar.Maximum;
							// When work ends the bar is set to Maximum. In design mode it stays
							// visible; otherwise it is hidden.
							if (!pane.IsDesignMode)
							{
								this.PreviewProgressBar.Visible = false;
							}
							pane.UseWaitCursor = false;
						}
					}

					// enable/disable controls
					this.StateUpdate();
					// Processing pending messages lets the UI repaint during long work, but only
					// for a visible pane outside design mode whose DoEvents is set.
					if (pane.Visible && !pane.IsDesignMode && pane.DoEvents)
						Application.DoEvents();
					break;

				case "ZoomSteps":
					// New zoom steps rebuild every zoom drop-down before states are refreshed.
					_updateZoomSteps();
					this.StateUpdate();
					break;

				// status text is to be updated
				case "StatusText":
					if (this.PreviewStatusText != null)
					{
						// The status label mirrors the pane's status text.
						this.PreviewStatusText.Text = pane.StatusText;
					}
					this.StateUpdate();
					break;

				case "Continuous":
				case "PageLayout":
				case "StartPageIdx":
				case "ZoomFactor":
				case "MinZoomFactor":
				case "MaxZoomFactor":
				case "MouseMode":
				case "CurrentVisitedDocument":
				case "CurrentHistoryEntry":
				case "PreviewScrollPosition":
					this.StateUpdate();
					break;
			}
		}

		void _longOperationHandler(object sender, LongOperationEventArgs e)
		{
			FenleVelPane pane = this.PreviewPane;
			if (pane == null || pane.IsDisposed) return;

			if (this.PreviewProgressBar != null)
			{
				// The completed fraction is scaled to a percentage, so 0.456 becomes 46. Setting
				// Value outside the bar's Minimum–Maximum range throws, so that range must cover 0
				// to 100.
				this.PreviewProgressBar.Value = (int)Math.Round(e.Complete * 100.0);
			}
			if (pane.Visible && !pane.IsDesignMode && pane.DoEvents)
			{
				Application.DoEvents();
			}
		}

		void _previewTextSearchPanel_DesiredVisibleChanged(object sender, EventArgs e)
		{
			// Ignored without a pane, and in design mode unless the pane belongs to a print
			// preview control.
			if (this.PreviewPane == null ||
				(this.PreviewPane.IsDesignMode && this.PreviewPane.PrintPreviewControl == null)) return;
			FenleVelTextSearchPanel panel = sender as FenleVelTextSearchPanel;
			if (panel == null) return;

			// dock in splitter panel if parent is the panel and panel has only 1 control
			if (panel.Parent is SplitterPanel && panel.Parent.Controls.Count == 1)
			{
				// When the panel is alone in one half of a SplitContainer, that half is collapsed
				// or expanded instead of toggling Visible.
				SplitContainer split = panel.Parent.Parent as SplitContainer;
				if (split != null)
				{
					if (panel.Parent == split.Panel2)
						split.Panel2Collapsed = !panel.DesiredVisible;
					else
						split.Panel1Collapsed = !panel.DesiredVisible;
				}
			}
			else
			{
				// panel is placed separately, show splitter and panel
				panel.Visible = panel.DesiredVisible;
					
				// find splitter relative to the panel and show it
				if (panel.Parent != null)
				{
					// Otherwise the first Splitter in the same parent with the same Dock as the
					// panel follows the panel's visibility.
					foreach (Control ctl in panel.Parent.Controls)
					{
						if (ctl is Splitter && ctl.Dock == panel.Dock)
						{
							ctl.Visible = panel.DesiredVisible;
							break;
						}
					}
				}
			}
			this.StateUpdate();
		}

		void _previewTextSearchPanel_VisibleChanged(object sender, EventArgs e)
		{
			this.StateUpdate();
		}

		#endregion

		#region ToolStrip event handlers

		#region dropDownButton events
		void dropdownButton_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripDropDownButton button = sender as ToolStripDropDownButton;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(button.Tag as string);
			FenleVelPane pane = this.PreviewPane;

			// fill dropdown zoom steps
			if (action == FenleVelActionEnum.ZoomFactor)
			{
				// Any previous transient zoom item is removed first, so at most one exists.
				int index = button.DropDownItems.IndexOf(_transientZoomItem);
				if (index >= 0)
				{
					button.DropDownItems.RemoveAt(index);
				}
				_transientZoomItem = null;

				string formattedZoomFactor = _formattedZoomFactor();
				// The current zoom is formatted and parsed back, so it compares with item values
				// at display precision.
				double dZoomText = _parseZoomFactor(formattedZoomFactor);

				bool zoomFactorItemSelected = false;
				// Custom items are checked only for the first step whose text matches the current
				// zoom. If no text matches, a transient item is inserted after the first step
				// where the zoom lies strictly between that step and the next item. For example,
				// with items parsing to 2.0, 1.5 and 1.0 and a zoom of 1.2, it lands between the
				// 1.5 and 1.0 entries.
				for (int i = 0; i < button.DropDownItems.Count; i++)
				{
					ToolStripMenuItem item = button.DropDownItems[i] as ToolStripMenuItem;
					if (item != null)
					{
						item.Checked = false;
						item.Visible = true;
						if (pane != null)
						{
							switch ((ZoomModeEnum)item.Tag)
							{
								case ZoomModeEnum.Custom:
									if (!zoomFactorItemSelected)
									{
										// compare formatted zoom factor with toolstrip item text - quick way.
										// compare double values of menu item and preview pane otherwise.
										if (item.Text == formattedZoomFactor)
										{
											item.Checked = true;
											zoomFactorItemSelected = true;
										}
										else
										{
											// insert new per-cent item in proper place
											// preparing interval compare
											double dItemVal = _parseZoomFactor(item.Text);
											// After the last step the next item is the separator
											// or nothing; its empty text parses to 0. So a zoom
											// below the smallest step is inserted after that step.
											string strNextNeighbor = (i + 1 < button.DropDownItems.Count) ?
												button.DropDownItems[i + 1].Text : string.Empty;
											double dNextNeighbor = _parseZoomFactor(strNextNeighbor);
											if (_inIntervalExclusive(dZoomText, dItemVal, dNextNeighbor)
												&& formattedZoomFactor != strNextNeighbor)
											{
												_transientZoomItem = new ToolStripMenuItem();
												_transientZoomItem.Text = formattedZoomFactor;
												_transientZoomItem.Checked = true;
												_transientZoomItem.Tag = ZoomModeEnum.Custom;
												// The pre-increment moves the index onto the
												// inserted item, so the loop continues after it.
												button.DropDownItems.Insert(++i, _transientZoomItem);
												zoomFactorItemSelected = true;
											}
										}
									}
									break;
								case ZoomModeEnum.ActualSize:
									// Each mode item is checked only when the pane's ZoomMode
									// matches it.
									item.Checked = (pane.ZoomMode == ZoomModeEnum.ActualSize);
									break;
								case ZoomModeEnum.PageWidth:
									item.Checked = (pane.ZoomMode == ZoomModeEnum.PageWidth);
									break;
								case ZoomModeEnum.TextWidth:
									item.Checked = (pane.ZoomMode == ZoomModeEnum.TextWidth);
									break;
								case ZoomModeEnum.WholePage:
									item.Checked = (pane.ZoomMode == ZoomModeEnum.WholePage);
									break;
							}
						}
					}
				}
			}
		}

		void dropdownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ToolStripDropDownButton button = sender as ToolStripDropDownButton;
			if (this.PreviewPane == null) return;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(button.Tag as string);
			// fill zoom step in preview pane
			if (action == FenleVelActionEnum.ZoomFactor)
			{
				// The UserAction check runs only for zoom drop-downs, before any change is made.
				if (this.UserHandled(action)) return;
				ToolStripMenuItem tsmi = e.ClickedItem as ToolStripMenuItem;
				if (tsmi != null)
				{
					// Custom items set the factor from their text; mode items set ZoomMode
					// directly.
					ZoomModeEnum zoomMode = (ZoomModeEnum)tsmi.Tag;
					if (zoomMode == ZoomModeEnum.Custom)
					{
						_setZoom(e.ClickedItem.Text);
					}
					else
					{
						this.PreviewPane.ZoomMode = zoomMode;
					}
				}
			}
		}
		#endregion

		#region textBox events

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.PreviewPane == null) return;
			ToolStripTextBox textBox = sender as ToolStripTextBox;
			// Handled only in the search box, where it closes the toolbar and returns focus to the
			// pane; in other boxes the key is left alone.
			if (e.KeyChar == '\x06')
			{
				// Ctrl+F - find
				if (FenleVelAction.ActionFromTag(textBox.Tag as string) == FenleVelActionEnum.SearchText)
				{
					this.HideSearchToolbar();
					this.PreviewPane.Focus();
					e.Handled = true;
				}
				return;
			}
			// Only Enter triggers an action; all other keys pass through to the box.
			if (e.KeyChar != '\r')
			{
				return;
			}
			// handle Enter-key press for several controls
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(textBox.Tag as string);
			switch (action)
			{
				case FenleVelActionEnum.GoPageNumber:
					if (this.UserHandled(action)) return;
					// The flag is raised before the pane takes focus, so the LostFocus that
					// follows does not apply the value again.
					this._inTextBoxKeyPress = true;
					try
					{
						_navigationGoToPageNo(textBox);
						this.PreviewPane.Focus();
					}
					finally
					{
						this._inTextBoxKeyPress = false;
					}
					e.Handled = true;
					break;
				case FenleVelActionEnum.ZoomFactor:
					if (this.UserHandled(action)) return;
					this._inTextBoxKeyPress = true;
					try
					{
						_setZoom(textBox.Text);
						this.PreviewPane.Focus();
					}
					finally
					{
						this._inTextBoxKeyPress = false;
					}
					e.Handled = true;
					break;
				case FenleVelActionEnum.SearchText:
					if (this.UserHandled(action)) return;
					// Enter runs a fresh full search and selects the first match. With empty text
					// nothing is searched, but the key is still consumed.
					if (!string.IsNullOrEmpty(_searchText))
					{
						this.SearchNonRpl(true);
						this.PreviewPane.Focus();
					}
					e.Handled = true;
					break;
			}
		}

		void textBox_TextChanged(object sender, EventArgs e)
		{
			// handle immediate search
			ToolStripTextBox textBox = sender as ToolStripTextBox;
			// Search text is taken only while the search toolbar is visible; each change discards
			// earlier results.
			if (FenleVelAction.ActionFromTag(textBox.Tag as string) ==
				FenleVelActionEnum.SearchText &&
				_searchToolBarVisible)
			{
				_searchText = textBox.Text;
				ResetNonRplSearch();
				this.StateUpdate();
			}
		}

		void textBox_LostFocus(object sender, EventArgs e)
		{
			ToolStripTextBox textBox = sender as ToolStripTextBox;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(textBox.Tag as string);
			switch (action)
			{
				case FenleVelActionEnum.GoPageNumber:
					if (this.UserHandled(action)) return;
					// Leaving the box commits the page number or zoom unless an Enter press is
					// already doing so.
					if (!_inTextBoxKeyPress)
					{
						_navigationGoToPageNo(textBox);
					}
					break;
				case FenleVelActionEnum.ZoomFactor:
					if (this.UserHandled(action)) return;
					if (!_inTextBoxKeyPress)
					{
						this._setZoom( textBox.Text);
					}
					break;
			}
		}

		#endregion

		void toolstrip_ItemAdded(object sender, ToolStripItemEventArgs e)
		{
			this._addItem(e.Item);
		}

		void toolstrip_ItemRemoved(object sender, ToolStripItemEventArgs e)
		{
			this._removeItem(e.Item);
		}

		void item_Click(object sender, EventArgs e)
		{
			ToolStripItem item = sender as ToolStripItem;
			FenleVelPane pane = this.PreviewPane;
			// Clicks do nothing without a pane.
			if (pane == null) return;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
			switch (action)
			{
				case FenleVelActionEnum.FileOpen:
					// Handled by splitButton_ButtonClick
					if (item is ToolStripSplitButton) break;
					if (this.UserHandled(action)) return;
					pane.FileOpen();
					break;

				case FenleVelActionEnum.FileSave:
					if (this.UserHandled(action)) return;
					pane.FileSave();
					break;

				case FenleVelActionEnum.PageSetup:
					if (this.UserHandled(action)) return;
					pane.PageSetup();
					break;

				case FenleVelActionEnum.Print:
					if (this.UserHandled(action)) return;
					// do print
					Print();
					break;

				case FenleVelActionEnum.Reflow:
					if (this.UserHandled(action)) return;
					// perform action
					if (pane.Reflowable)
					{
						pane.Reflow();
					}
					break;

				// Stop only raises UserAction; it has no default behaviour, and the Cancel result
				// is not used.
				case FenleVelActionEnum.Stop:
					// stop has no defaults
					this.UserHandled(action);
					break;

				case FenleVelActionEnum.PageSingle:
					if (this.UserHandled(action)) return;

					// Both settings change inside one LayoutSection, which is disposed when the
					// block ends.
					using (FenleVelPane.LayoutSection layout = new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
					{
						pane.Continuous = false;
						pane.PageLayout = PageLayoutEnum.Normal;
					}
					break;

				case FenleVelActionEnum.PageContinuous:
					if (this.UserHandled(action)) return;
					using (FenleVelPane.LayoutSection layout = new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
					{
						pane.Continuous = true;
						pane.PageLayout = PageLayoutEnum.Normal;
					}
					break;

				case FenleVelActionEnum.PageFacing:
					if (this.UserHandled(action)) return;
					using (FenleVelPane.LayoutSection layout = new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
					{
						pane.Continuous = false;
						pane.PageLayout = PageLayoutEnum.Facing;
					}
					break;
					case FenleVelActionEnum.PageFacingContinuous:
					if (this.UserHandled(action)) return;
					using (FenleVelPane.LayoutSection layout = new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
					{
						pane.Continuous = true;
						pane.PageLayout = PageLayoutEnum.Facing;
					}
					break;
				
				case FenleVelActionEnum.GoFirst:
					if (this.UserHandled(action)) return;
					pane.StartPageIdx = 0;
					break;

				case FenleVelActionEnum.GoPrev:
					if (this.UserHandled(action)) return;
					// GoPrev and GoNext move one page. StateUpdate disables them at the ends; for
					// example, at index 0 GoPrev is disabled.
					pane.StartPageIdx--;
					break;

				case FenleVelActionEnum.GoNext:
					if (this.UserHandled(action)) return;
					pane.StartPageIdx++;
					break;

				case FenleVelActionEnum.GoLast:
					if (this.UserHandled(action)) return;
					pane.StartPageIdx = Int32.MaxValue;
					break;

				case FenleVelActionEnum.ZoomIn:
					if (this.UserHandled(action)) return;
					pane.DoZoomIn();
					break;
				case FenleVelActionEnum.ZoomOut:
					if (this.UserHandled(action)) return;
					pane.DoZoomOut();
					break;

				case FenleVelActionEnum.HandTool:
					if (this.UserHandled(action)) return;
					// The hand tool toggles between Hand and None, while SelectTextTool always
					// sets Select.
					if (pane.MouseMode == MouseModeEnum.Hand)
						pane.MouseMode = MouseModeEnum.None;
					else
					pane.MouseMode = MouseModeEnum.Hand;
					break;
				case FenleVelActionEnum.SelectTextTool:
					if (this.UserHandled(action)) return;
					pane.MouseMode = MouseModeEnum.Select;
					break;

				case FenleVelActionEnum.Find:
					if (this.UserHandled(action)) return;
					// In ToolBar style Find toggles the search toolbar; otherwise it flips the
					// panel's DesiredVisible.
					if (TextSearchUIStyle == TextSearchUIStyle.ToolBar)
					{
						if (_searchToolBarVisible)
							HideSearchToolbar();
						else
							ShowSearchToolbar();
					}
					else
					{
					// toggle panel visibility
					if (PreviewTextSearchPanel != null)
						PreviewTextSearchPanel.DesiredVisible = !PreviewTextSearchPanel.DesiredVisible;
					}
					break;
				case FenleVelActionEnum.CloseSearch:
					if (this.UserHandled(action)) return;
					// Closing prefers the visible search toolbar, then a visible panel.
					if (_searchToolBarVisible)
						HideSearchToolbar();
					else if (PreviewTextSearchPanel != null && PreviewTextSearchPanel.DesiredVisible)
						PreviewTextSearchPanel.DesiredVisible = false;
					break;

				case FenleVelActionEnum.MatchCase:
					if (this.UserHandled(action)) return;
					// Toggling a match option discards current results, so the next search uses
					// the new option.
					_matchCase = !_matchCase;
					ResetNonRplSearch();
					this.StateUpdate();
					break;
				case FenleVelActionEnum.MatchWholeWord:
					if (this.UserHandled(action)) return;
					_matchWholeWord = !_matchWholeWord;
					ResetNonRplSearch();
					this.StateUpdate();
					break;

				case FenleVelActionEnum.SearchNext:
					if (this.UserHandled(action)) return;
					// Stepping needs non-empty search text; focus goes back to the pane
					// afterwards.
					if (!string.IsNullOrEmpty(_searchText))
					{
						this.SearchNextNonRpl();
						pane.Focus();
					}
					break;
				case FenleVelActionEnum.SearchPrevious:
					if (this.UserHandled(action)) return;
					if (!string.IsNullOrEmpty(_searchText))
					{
						this.SearchPreviousNonRpl();
						pane.Focus();
					}
					break;
			}
		}
		#endregion

		#region splitButton events

		void splitButton_DropDownOpening(object sender, EventArgs e)
		{
			ToolStripSplitButton splitButton = sender as ToolStripSplitButton;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
			// File and history lists are rebuilt on each opening, so they always reflect the
			// pane's current state.
			if (action == FenleVelActionEnum.FileOpen ||
				action == FenleVelActionEnum.HistoryPrev ||
				action == FenleVelActionEnum.HistoryNext)
			{
				splitButton.DropDownItems.Clear();
			}
			FenleVelPane pane = this.PreviewPane;
			if (pane == null) return;

			switch (action)
			{
				// fill dropdown from document history
				case FenleVelActionEnum.FileOpen:
					// Lists up to ten visited documents, newest first, with the current one
					// checked. For example, with 15 visited, indices 14 down to 5 are shown.
					int start = pane.VisitedDocuments.Count - 1;
					int count = 0;
					while (start >= 0 && count < 10)
					{
						VisitedDocument p = pane.VisitedDocuments[start];
						ToolStripMenuItem tsmi = new ToolStripMenuItem(p.GetFullDocumentCaption());
						tsmi.Checked = p == pane.CurrentVisitedDocument;
						tsmi.Tag = p;
						splitButton.DropDownItems.Add(tsmi);
						start--;
						count++;
					}
					break;
				// fill dropdown from view history
				case FenleVelActionEnum.HistoryPrev:
					// Lists up to ten entries before the current one, nearest first. For example,
					// current index 3 gives entries 2, 1 and 0.
					start = pane.CurrentHistoryEntryIndex - 1;
					count = 0;
					while  (start >= 0 && count < 10)
					{
						ViewHistoryItem p = pane.ViewHistory[start];
						ToolStripMenuItem tsmi = new ToolStripMenuItem(p.Caption);
						tsmi.Tag = p;
						splitButton.DropDownItems.Add(tsmi);
						start--;
						count++;
					}
					break;
				// fill dropdown from view history
				case FenleVelActionEnum.HistoryNext:
					// Lists up to ten entries after the current one, nearest first.
					start = pane.CurrentHistoryEntryIndex + 1;
					count = 0;
					while  (start < _previewPane.ViewHistory.Count && count < 10)
					{
						ViewHistoryItem p = pane.ViewHistory[start];
						ToolStripMenuItem tsmi = new ToolStripMenuItem(p.Caption);
						tsmi.Tag = p;
						splitButton.DropDownItems.Add(tsmi);
						start++;
						count++;
					}
					break;
				case FenleVelActionEnum.ZoomInTool:
				case FenleVelActionEnum.ZoomOutTool:
					// With a zoom mouse mode active, the drop-down item whose Tag is the same
					// object as the split button's Tag is checked; the (object) cast makes this a
					// reference comparison.
					MouseModeEnum m = PreviewPane.MouseMode;
					bool check = (m == MouseModeEnum.Zoom || m == MouseModeEnum.ZoomOut);
					foreach (ToolStripMenuItem item in (splitButton.DropDown.Items))
					{
						item.Checked = check && (item.Tag == (object)splitButton.Tag);
					}
					break;
			}
		}

		void splitButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			FenleVelPane pane = this.PreviewPane;
			// Drop-down choices are ignored while the pane is busy.
			if (pane == null || pane.Busy) return;

			ToolStripSplitButton splitButton = sender as ToolStripSplitButton;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
			switch (action)
			{
				case FenleVelActionEnum.FileOpen:
					if (this.UserHandled(action)) return;
					splitButton.HideDropDown();
					// The chosen visited document travels in the item's Tag; other items change
					// nothing.
					VisitedDocument newDoc = e.ClickedItem.Tag as VisitedDocument;
					if (newDoc != null)
					{
						pane.CurrentVisitedDocument = newDoc;
						break;
					}
					break;
				case FenleVelActionEnum.HistoryPrev:
				case FenleVelActionEnum.HistoryNext:
					if (this.UserHandled(action)) return;
					splitButton.HideDropDown();
					// The chosen history entry travels in the item's Tag and becomes current.
					ViewHistoryItem he = e.ClickedItem.Tag as ViewHistoryItem;
					if (he != null)
					{
						pane.CurrentHistoryEntry = he;
						break;
					}
					break;

				case FenleVelActionEnum.ZoomInTool:
				case FenleVelActionEnum.ZoomOutTool:
					if (this.UserHandled(action)) return;

					// be sure to update correctly both button image and zoom mode
					splitButton.Owner.SuspendLayout();
					// The split button takes the clicked item's Tag, so its action switches
					// between ZoomInTool and ZoomOutTool. The button click then applies the mouse
					// mode for the new action, with the owner's layout suspended around the
					// update.
					splitButton.Tag = e.ClickedItem.Tag;
					splitButton.Image = e.ClickedItem.Image;
					splitButton.ToolTipText = e.ClickedItem.ToolTipText;
					this.splitButton_ButtonClick(splitButton, EventArgs.Empty);
					splitButton.Owner.ResumeLayout(true);

					break;
			}
		}

		void splitButton_ButtonClick(object sender, EventArgs e)
		{
			FenleVelPane pane = this.PreviewPane;
			// The button part does nothing without a pane.
			if (pane == null) return;

			ToolStripSplitButton splitButton = sender as ToolStripSplitButton;
			FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
			switch (action)
			{
				case FenleVelActionEnum.FileOpen:
					if (this.UserHandled(action)) return;
					pane.FileOpen();
					break;

				case FenleVelActionEnum.ZoomInTool:
					if (this.UserHandled(action)) return;
					// The zoom tools only set the mouse mode; the zoom itself happens on later
					// mouse input in the pane.
					pane.MouseMode = MouseModeEnum.Zoom;
					break;
				case FenleVelActionEnum.ZoomOutTool:
					if (this.UserHandled(action)) return;
					pane.MouseMode = MouseModeEnum.ZoomOut;
					break;

				case FenleVelActionEnum.HistoryPrev:
					if (this.UserHandled(action)) return;
					pane.HistoryBack();
					break;
				case FenleVelActionEnum.HistoryNext:
					if (this.UserHandled(action)) return;
					pane.HistoryForward();
					break;
			}
		}

		#endregion

		#region ToolStrip UI helpers
		private void _updateZoomInOutImages(ImageSetEnum imageSet)
		{
			// Stops after the first zoom tool split button, so only its drop-down entries receive
			// new images.
			foreach (ToolStripItem item in _items)
			{
				if (item is ToolStripSplitButton)
				{
					FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
					if (action == FenleVelActionEnum.ZoomInTool || action == FenleVelActionEnum.ZoomOutTool)
					{
						foreach (ToolStripItem miz in ((ToolStripSplitButton)item).DropDownItems)
						{
							FenleVelActionEnum actionZoom = FenleVelAction.ActionFromTag(miz.Tag as string);
							if (actionZoom == FenleVelActionEnum.ZoomInTool || actionZoom == FenleVelActionEnum.ZoomOutTool)
							{
								miz.Image = FenleVelAction.GetImage(imageSet, actionZoom);
							}
						}
						break;
					}
				}
			}
		}

		void _updateZoomSteps()
		{
			foreach (ToolStripItem item in _items)
			{
				// Every tracked zoom drop-down button is refilled from the current zoom steps.
				if (item is ToolStripDropDownButton && FenleVelAction.ActionFromTag(item.Tag as string) == FenleVelActionEnum.ZoomFactor)
				{
					_zoomStripFillZoomDropDown((ToolStripDropDownButton)item);
				}
			}
		}

		void _zoomStripFillZoomDropDown(ToolStripDropDownButton dropZoomFactor)
		{
			// The list is cleared first; without a pane it stays empty.
			dropZoomFactor.DropDownItems.Clear();
			if (this.PreviewPane == null) return;

			// Steps are added from the last index to the first, then a separator and four zoom
			// mode items follow. Each Tag holds a ZoomModeEnum, which the opening and click
			// handlers cast.
			for (int i = this.PreviewPane.ZoomSteps.Length - 1; i >= 0; i--)
			{
				ToolStripMenuItem tsmi = new ToolStripMenuItem();
				tsmi.Tag = ZoomModeEnum.Custom;
				tsmi.Text = string.Format(_zoomPercentItemFmt, this.PreviewPane.ZoomSteps[i]);

				dropZoomFactor.DropDownItems.Add(tsmi);
			}
			dropZoomFactor.DropDownItems.Add(new ToolStripSeparator());

			ToolStripMenuItem tsmiAS = new ToolStripMenuItem();
			tsmiAS.Tag = ZoomModeEnum.ActualSize;
			tsmiAS.Text = Strings.ToolsIntegrator.ZoomItemActualSize;
			dropZoomFactor.DropDownItems.Add(tsmiAS);

			ToolStripMenuItem tsmiPW = new ToolStripMenuItem();
			tsmiPW.Tag = ZoomModeEnum.PageWidth;
			tsmiPW.Text = Strings.ToolsIntegrator.ZoomItemPageWidth;
			dropZoomFactor.DropDownItems.Add(tsmiPW);

			ToolStripMenuItem tsmiTW = new ToolStripMenuItem();
			tsmiTW.Tag = ZoomModeEnum.TextWidth;
			tsmiTW.Text = Strings.ToolsIntegrator.ZoomItemTextWidth;
			dropZoomFactor.DropDownItems.Add(tsmiTW);

			ToolStripMenuItem tsmiWP = new ToolStripMenuItem();
			tsmiWP.Tag = ZoomModeEnum.WholePage;
			tsmiWP.Text = Strings.ToolsIntegrator.ZoomItemWholePage;
			dropZoomFactor.DropDownItems.Add(tsmiWP);
		}

		double _parseZoomFactor(string text)
		{
			// Cuts the text at the first '%' and divides by 100, so " 125 %" yields 1.25. Any
			// parse failure, empty text included, returns 0. Parsing uses the current culture's
			// decimal separator.
			try
			{
				// convert to double
				int index = text.IndexOf('%');
				if (index >= 0)
				{
					text = text.Substring(0, index);
				}
				return Double.Parse(text, _zoomParsingStyle) / 100.0;
			}
			catch
			{
				return 0;
			}
		}

		void _setZoom(string text)
		{
			if (this.PreviewPane == null) return;
			// Unedited text is skipped, so committing the box does not replace the exact factor
			// with its rounded display value.
			if (text == _formattedZoomFactor())
			{
				return; // nothing changed
			}
			// Text that cannot be parsed passes 0 to the pane's ZoomFactor.
			this.PreviewPane.ZoomFactor = _parseZoomFactor(text);
		}

		string _formattedZoomFactor()
		{
			// Empty without a pane; _setZoom compares text against this value.
			return this.PreviewPane != null
				? string.Format(_zoomPercentTextFmt, this.PreviewPane.ZoomFactor)
				: string.Empty;
		}

		#region StringFormats
		/// <summary>
		/// The format strings are read once per type from the resource strings.
		/// </summary>
		static readonly string _zoomPercentItemFmt = Strings.ToolsIntegrator.ZoomPercentItemFmt;
		static readonly string _zoomPercentTextFmt = Strings.ToolsIntegrator.ZoomPercentTextFmt;
		#endregion

		#endregion

		#region Auxilary routines

		/// <summary>
		/// The bound order does not matter and the ends are excluded. For example, (1.2, 1.5, 1.0)
		/// is true, while (1.5, 1.5, 1.0) is false.
		/// </summary>
		static bool _inIntervalExclusive(double value, double val1, double val2)
		{
			double min = Math.Min(val1, val2);
			double max = Math.Max(val1, val2);
			return (value > min && value < max);
		}

		/// <summary>
		/// Given a textbox control, tries to parse its text and to go to the respective page.
		/// </summary>
		/// <param name="textBox">textBox containing edited text</param>
		void _navigationGoToPageNo(ToolStripTextBox textBox)
		{
			FenleVelPane p = this.PreviewPane;
			if (p != null && textBox != null)
			{
				try
				{
					// The typed number is one-based; for example, "3" sets index 2. A parse
					// failure is ignored.
					int text = int.Parse(textBox.Text);
					p.StartPageIdx = text - 1;
				}
				catch
				{
				}
				// The box is rewritten from the pane's actual index, so invalid text reverts to
				// the current page number.
				textBox.Text = (p.StartPageIdx + 1).ToString();
			}
		}

		#endregion

		#region Obsolete

		/// <summary>
		/// Open document specified by user. Stub for FileOpen method, that activates
		/// OpenFileDialog by default.
		/// </summary>
		/// <returns>True if something has been opened, otherwise false.</returns>
		[Obsolete("Use FenleVelPane.FileOpen() instead.")]
		public bool FileOpen()
		{
			// Passes an empty name to the overload, which forwards it to the pane.
			return FileOpen(string.Empty);
		}

		/// <summary>
		/// Open document specified by user.
		/// </summary>
		/// <param name="filename">Name of document to use in opening dialog.</param>
		/// <returns>True if something has been opened, otherwise false.</returns>
		[Obsolete("Use FenleVelPane.FileOpen() instead.")]
		public bool FileOpen(string filename)
		{
			// Returns false without a pane; otherwise the pane's own result is returned.
			if (this.PreviewPane == null) return false;
			return this.PreviewPane.FileOpen(filename);
		}

		/// <summary>
		/// Save document specified by user.
		/// </summary>
		/// <returns>True if document has been saved, otherwise false.</returns>
		[Obsolete("Use FenleVelPane.FileSave() instead.")]
		public bool FileSave()
		{
			// Returns false without a pane; otherwise the pane's own result is returned.
			if (this.PreviewPane == null) return false;
			return this.PreviewPane.FileSave();
		}
		/// <summary>
		/// Save document specified by user.
		/// </summary>
		/// <param name="fileName">Name of document to use in opening dialog.</param>
		/// <param name="exportProvider">Export provider to use for saving operation.</param>
		/// <returns>True if document has been saved, otherwise false.</returns>
		[Obsolete("Use FenleVelPane.FileSave() instead.")]
		public bool FileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider)
		{
			// Returns false without a pane; otherwise the pane's own result is returned.
			if (this.PreviewPane == null) return false;
			return this.PreviewPane.FileSave(fileName, exportProvider);
		}
		#endregion

		#region Print
		/// <summary>
		/// Prints the entire preview document, using default print settings.
		/// </summary>
		/// <returns>True if print job was submitted.</returns>
		public bool Print()
		{
			// A null printer name is passed on to the pane.
			return Print(null);
		}
		/// <summary>
		/// Prints the entire preview document, using specified printer name.
		/// </summary>
		/// <returns>True if print job was submitted.</returns>
		public bool Print(string printerName)
		{
			// Nothing is printed and false is returned when there is no pane, the pane is busy or
			// no document is loaded.
			if (this.PreviewPane == null || this.PreviewPane.Busy || this.PreviewPane.Document == null)
				return false;
			List<int> selection = new List<int>();
			if (this.PreviewThumbnailView != null)
			{
				foreach (int sel in this.PreviewThumbnailView.SelectedIndices)
				{
					// Each selected thumbnail index is raised by one, so selection 0 is passed as
					// 1.
					selection.Add(sel + 1);
				}
			}
			// With no thumbnail view or no selection the array is empty.
			return this.PreviewPane.Print(printerName, selection.ToArray());
		}
		#endregion
	}
}
