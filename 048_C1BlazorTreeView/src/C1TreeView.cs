using C1.Blazor.Core;
using C1.Blazor.TreeView.EventArgs;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Blazor.TreeView
{
	/// <summary>
	/// C1TreeView displays items in hierarchical nodes.
	/// </summary>
	[C1Control]
	public class C1TreeView : C1View, IDependencyObject
	{
		/// <summary>
		/// Bridge object for JavaScript drag-and-drop callbacks. Creating it registers the tree
		/// with the shared drag-drop manager, and every callback is forwarded there by element and
		/// tree ids.
		/// </summary>
		public class C1TreeViewReference
		{
			internal C1TreeViewReference(C1TreeView treeView)
			{
				DragDropManager.AddTree(treeView);
			}

			[JSInvokable]
			public Task OnDropAsync(string targetDragId, string targetDragTreeId, string targetDropId, string targetDropTreeId, string position)
			{
				return DragDropManager.OnDropHandlerAsync(targetDragId, targetDragTreeId, targetDropId, targetDropTreeId, position);
			}

			[JSInvokable]
			public Task<bool> OnDragOverAsync(string targetDragId, string targetDragTreeId, string targetDropId, string targetDropTreeId)
			{
				return DragDropManager.OnDragOverHandlerAsync(targetDragId, targetDragTreeId, targetDropId, targetDropTreeId);
			}

			[JSInvokable]
			public Task<bool> OnDragStartAsync(string targetDragId, string targetDragTreeId)
			{
				return DragDropManager.OnDragStartHandlerAsync(targetDragId, targetDragTreeId);
			}

			[JSInvokable]
			public Task<bool> OnCollapseAsync(string targetDragId, string targetDragTreeId)
			{
				return DragDropManager.OnCollapseHandlerAsync(targetDragId, targetDragTreeId);
			}
		}

		bool _shift;
		bool _ctrl;
		TreeViewItem _lastVisited = null;
		IEnumerable _itemsSource = null;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _allowDragDrop = false;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _expandOnClick = false;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _collapseOnClick = false;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _showLines = false;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _showCheckboxes = false;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		RenderFragment<C1Style> _expandedIconTemplate = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		C1Style _expandedIconStyle = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		RenderFragment<C1Style> _collapsedIconTemplate = null;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		C1Style _dragSourceStyle = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		C1Style _dragTargetStyle = null;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		C1Color _mouseOverBrush = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		C1Color _selectedBackground = null;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		RenderFragment<object> _itemTemplate = null;

		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		string _childItemsPaths = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		string _displayMemberPaths = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		string _isSelectedPath = null;
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		string _isExpandedPath = null;

		private TreeViewVirtualStackPanel Panel { get; set; }
		C1ScrollViewer ScrollViewer { get; set; }

		private TreeViewItem LastVisited
		{
			get 
			{
				// When nothing has been visited yet, the first visible row stands in as the
				// current item.
				if (_lastVisited == null)
                {
					return DisplayList.FirstOrDefault();
                }

				return _lastVisited;
			}
			set 
			{
				_lastVisited = value; 
			}
		}
		private TreeViewItem LastCommandVisited { get; set; } = null;



		internal Navigator Navigator { get; set; }
		internal C1TreeViewReference ComponentReference { get; set; }
		private DotNetObjectReference<C1TreeViewReference> ComponentDotNetReference { get; set; }

		/// <summary>
		/// Gets or sets the content of the TreeView.
		/// Declaratively specify the tree structure in <see cref="C1TreeView"/>
		/// and <see cref="TreeViewItem"/>, when creating unbound <see cref="C1TreeView"/>.
		/// </summary>
		[Parameter]
		public RenderFragment ChildContent { get; set; }

		/// <summary>
		/// Occurs when the user clicks a TreeViewItem.
		/// </summary>
		[Parameter]
		public EventCallback<TreeViewItem> OnItemClick { get; set; }

		/// <summary>
		/// Occurs when the Enter key is pressed in the TreeView.
		/// </summary>
		[Parameter]
		public EventCallback<TreeViewItem> OnEnter { get; set; }

		/// <summary>
		/// Occurs when the Escape key is pressed in the TreeView.
		/// </summary>
		[Parameter]
		public EventCallback<TreeViewItem> OnEscape { get; set; }

		/// <summary>
		/// Occurs when an item has been selected in the TreeView.
		/// </summary>
		[Parameter]
		public EventCallback<TreeViewItem> OnItemSelected { get; set; }

		/// <summary>
		/// Starts a drag with the drag source.
		/// </summary>
		[Parameter]
		public EventHandler<TreeViewDragDropEventArgs> OnDragStart { get; set; }


		/// <summary>
		/// Sent when the source is being dragged over this TreeView.
		/// </summary>
		[Parameter]
		public EventHandler<TreeViewDragDropEventArgs> OnDragOver { get; set; }

		/// <summary>
		/// Completes a drop and transfers the drag source to the drop
		/// </summary>
		[Parameter]
		public EventHandler<TreeViewDragDropEventArgs> OnDrop { get; set; }




		/// <summary>
		/// Gets or sets a collection used to generate the content of the TreeView.
		/// </summary>
		[Parameter]
		public IEnumerable ItemsSource
		{
			get => _itemsSource;
			set
			{
				// ItemsSource is ignored while ChildContent is set, because declared markup takes
				// priority. The tree is rebuilt only when the reference changes, so changing the
				// same collection in place does not rebuild it.
				if (ChildContent == null)
                {
					if (!ReferenceEquals(_itemsSource, value))
					{
						_itemsSource = value;
						this.CreateInternalLists();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the Style that is applied to each item .
		/// </summary>
		[Parameter]
		public C1Style ItemStyle { get; set; }

		/// <summary>
		/// Gets or sets the style that is applied to selected item.
		/// </summary>
		[Parameter]
		public C1Style SelectedItemStyle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the TreeView is laid out from right to left.
		/// </summary>
		[Parameter]
		public bool IsRTL { get; set; }

		internal string Id { get; private set; }

		/// <summary>
		/// Gets or sets the value of this instance enables user to navigate using the keyboard.
		/// </summary>
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _keyboardNavigation = true;

		/// <summary>
		/// Gets or sets the selection modes for list-type items.
		/// </summary>
		[C1.CodeGeneration.C1DependencyPropertyAttribute(OnChangedEvent = true)]
		C1.Blazor.Core.C1SelectionMode _selectionMode = C1.Blazor.Core.C1SelectionMode.Single;

		/// <summary>
		/// Gets or sets an enumerated value indicating the tree-view expanding mode.
		/// </summary>
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		TreeViewExpandMode _expandMode = TreeViewExpandMode.Multiple;

		/// <summary>
		///Gets or sets a value indicating whether the selection should cover the entire width of the TreeView, 
		///or only the items' content when the TreeView has items that are wider than the available space.
		/// </summary>
		[C1.CodeGeneration.C1DependencyPropertyAttribute]
		bool _wholeWidthSelection = true;

		internal ThemeEx Theme { get; set; }

		internal bool IsHeaderClicked { get; set; }

		internal bool IsCheckboxesClicked { get; set; }

		internal bool IsToggleBtnClicked { get; set; }

		protected override Task InitializeAsync()
		{
			// A fresh Guid is taken as the id on each initialization. The reference is created
			// after it, so the tree is registered once the id is set.
			this.Id = Guid.NewGuid().ToString();
			this.ComponentReference = new C1TreeViewReference(this);
			this.ComponentDotNetReference = DotNetObjectReference.Create(this.ComponentReference);

			// init TreeView:
			return JSRuntimeExtensions.InvokeVoidAsync(Js, "C1TreeView.init", new object[]
			{
				ScrollViewer.ScrollableReference,
				AllowDragDrop,
				this.ComponentDotNetReference
			}).AsTask();
		}

		/// <summary>
		/// Gets or sets the converter used when building the items from the ItemsSource. <see cref="IValueConverter"/>.
		/// </summary>
		[Parameter]
		public IValueConverter Converter { get; set; } = new DefaultValueConverter();

		/// <summary>
		/// <see cref="C1TreeView"/>' Items.
		/// </summary>

		public TreeViewItemsCollection Items { get; private set; } = new TreeViewItemsCollection();

		private void CreateInternalLists()
		{
			// The paths are comma-separated, one for each level of the tree. A null path becomes
			// an empty array.
			Items.CreateTree(_itemsSource,
				ChildItemsPaths?.Split(',') ?? Array.Empty<string>(),
				DisplayMemberPaths?.Split(',') ?? Array.Empty<string>(),
				IsSelectedPath,
				IsExpandedPath,
				Converter);
			this.RefreshDisplayList();
		}

		internal IDataCollection<TreeViewItem> DisplayList { get; set; }

		private static C1SelectManyDataCollection<TreeViewItem, TreeViewItem> CreateDisplayList(IReadOnlyList<TreeViewItem> tree)
		{
			// Each top-level item becomes a sequence of itself followed, only when expanded, by
			// its own flattened children, recursively. With root A expanded over children A1 and
			// A2, and root B collapsed, the list is A, A1, A2, B. Because expansion is read while
			// the list is built, every change to IsExpanded needs a new display list before it
			// shows.
			return new C1SelectManyDataCollection<TreeViewItem, TreeViewItem>(tree.AsDataCollection(), 
				delegate (int index, TreeViewItem item)
			{
				C1SequenceDataCollection<TreeViewItem> sequenceDataCollection = new C1SequenceDataCollection<TreeViewItem>(null);
				sequenceDataCollection.Collections.Add(new TreeViewItem[] { item }.ToDataCollection<TreeViewItem>());
				if (item.IsExpanded)
				{
					sequenceDataCollection.Collections.Add(C1TreeView.CreateDisplayList(item.Items));
				}
				return sequenceDataCollection;
			});
		}

		internal double ItemHeight
        {
		    get
            {
				var len = ItemStyle?.Height;
				if (len != null && len.Value.Kind == C1StyleLengthKind.Length && len.Value.Unit == C1StyleLengthUnit.PX)
                {
					return len.Value.Value;
                }
				else
                {
					// Rows fall back to 40 pixels unless ItemStyle gives a plain pixel height.
					// Scroll positions are computed from this value, so it has to match the height
					// the rows actually render at.
					return 40;
                }
            }
        }
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{

			builder.OpenComponent<C1ScrollViewer>(10);
			builder.AddAttribute(11, "Class", base.Class);
			builder.AddAttribute(12, "Style", new C1Style(base.Style)
			{
				MinWidth = 180
			});
			builder.AddAttribute(13, "HorizontalScrollBarVisibility", HorizontalScrollBarVisibility);
			builder.AddAttribute(14, "VerticalScrollBarVisibility", VerticalScrollBarVisibility);
			builder.AddAttribute(15, "SizeChanged", delegate (C1ScrollViewerSizeChangedEventArgs e)
			{
				this.UpdatePanelViewport();
			});
			builder.AddAttribute(16, "ViewportChanged", delegate (C1ScrollViewerViewChangedEventArgs e)
			{
				this.UpdatePanelViewport();
			});
			if (this.KeyboardNavigation)
			{
				builder.AddAttribute(17, "KeyDown", delegate (global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
				{
					this.OnKeyDown(e);
				});
				builder.AddAttribute(18, "KeyUp", delegate (global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
				{
					this.OnKeyUp(e);
				});
			}
			builder.AddAttribute(19, "ChildContent", delegate (RenderTreeBuilder b)
			{
				// The markup is rendered only until the display list has items. It fills Items
				// through the cascading value, after which the virtual panel takes over.
				if (this.ChildContent != null && DisplayList.IsNullOrHasNoItems())
				{
					b.OpenComponent<CascadingValue<TreeViewItemsCollection>>(1);
					b.AddAttribute(2, "Value", this.Items);
					b.AddAttribute(4, "ChildContent", this.ChildContent);
					b.CloseComponent();
				}
				if (DisplayList.IsNotNullAndHasItems())
				{
					b.OpenComponent<TreeViewVirtualStackPanel>(20);
					b.AddAttribute<TreeViewItem>(21, "OnClick", EventCallback.Factory.Create<TreeViewItem>(this, new Action<TreeViewItem>(this.HandleItemClick)));
					b.AddAttribute<TreeViewItem>(22, "OnMouseDown", EventCallback.Factory.Create<TreeViewItem>(this, new Action<TreeViewItem>(this.HandleItemMouseDown)));
					b.AddComponentReferenceCapture(24, delegate (object r)
					{
						this.UpdatePanel(r as TreeViewVirtualStackPanel);
						this.UpdatePanelViewport();
					});
					b.CloseComponent();
				}
			});
			builder.AddComponentReferenceCapture(24, delegate (object r)
			{
				ScrollViewer = r as C1ScrollViewer;
			});
			builder.CloseComponent();
			builder.OpenComponent<C1View.RenderSynchronizer>(25);
			builder.CloseComponent();
		}


		#region Item Click
		private void HandleItemClick(TreeViewItem item)
		{
			if (IsHeaderClicked)
			{
				// A header click toggles only in a direction that is enabled. ExpandOnClick works
				// only on a collapsed item, and CollapseOnClick only on an expanded one.
				if (ExpandOnClick && !item.IsExpanded || CollapseOnClick && item.IsExpanded)
				{
					IsHeaderClicked = false;

					// Expand on toggle click.
					HandleOnToggle(item);
				}
			}

			FocusAsync();
		}
		private void HandleItemMouseDown(TreeViewItem item)
		{
			this.Select(item, this._shift, this._ctrl);
		}
		#endregion

		protected override Task OnAfterRenderAsync(bool firstRender)
		{
			// With declared markup, Items are filled only during the first render. So the display
			// list is built after that render, and the view is invalidated so the panel appears.
			if (firstRender && ChildContent != null)
			{
				RefreshDisplayList();
				Invalidate();
			}

			return base.OnAfterRenderAsync(firstRender);
		}
        private void UpdatePanel(TreeViewVirtualStackPanel panel)
		{
			this.Panel = panel;
			panel.TreeView = this;
		}

		internal bool IsInServer
        {
			get
            {
				// Before the scroll viewer exists, the code assumes server hosting.
				return this.ScrollViewer?.IsInServer ?? true;
            }
        }

        private void UpdatePanelViewport()
		{
			if (this.Panel == null || this.ScrollViewer == null)
			{
				return;
			}
			var viewportWidth = this.ScrollViewer.ViewportWidth;
			var viewportHeight = this.ScrollViewer.ViewportHeight;
			var viewport = new C1Rect(this.ScrollViewer.HorizontalOffset, this.ScrollViewer.VerticalOffset, viewportWidth, viewportHeight);
			// On the server the viewport is padded so the panel renders rows beyond the visible
			// area. For a viewport 300 high at offset 1000, the pad is max(300, 500) = 500, giving
			// top 750 and height 800.
			this.Panel.Viewport = this.IsInServer ? C1TreeView.AugmentViewport(viewport, 0, Math.Max(viewportHeight, 500)) : viewport;
		}

		/// <summary>
		/// The rectangle grows by the given amounts, centred on the original, and its left and top
		/// are clamped to zero. At offset 100 with a pad of 500, top becomes max(0, 100 - 250) = 0,
		/// so all of the extra height lands below the view.
		/// </summary>
		private static C1Rect AugmentViewport(C1Rect viewport, double augmentWidth, double augmentHeight)
		{
			var x = Math.Max(0, viewport.Left - augmentWidth / 2.0);
			var y = Math.Max(0, viewport.Top - augmentHeight / 2.0);
			var width = viewport.Width + augmentWidth;
			var height = viewport.Height + augmentHeight;
			return new C1Rect(x, y, width, height);
		}

		private void RefreshDisplayList()
		{
			this.DisplayList = C1TreeView.CreateDisplayList(this.Items);
			this.Navigator = new Navigator(DisplayList);
		}


		internal Task HandleOnToggle(TreeViewItem item)
		{
			item.SetIsIsExpanded(!item.IsExpanded);
			if (item.IsExpanded)
			{
				HandleSingleExpand(item);
			}

			RefreshDisplayList();
			Refresh();

			return Task.CompletedTask;
		}

		public override async Task<bool> FocusAsync()
		{
			await AwaitInitialized();
			return await ((C1View)ScrollViewer).FocusAsync();
		}

		#region keyboard
		private void OnKeyUp(global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
		{
			string key = KeyboardEx.GetKey(e);
			bool shift = KeyboardEx.IsShiftPressed(e);
			bool ctrl = KeyboardEx.IsCtrlPressed(e);

			_shift = shift;
			_ctrl = ctrl;

			if (e.CtrlKey == false && e.ShiftKey == false)
			{
				if (LastCommandVisited != null)
				{
					LastCommandVisited = null;
				}
			}
		}

		private void OnKeyDown(global::Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e)
		{
			string key = KeyboardEx.GetKey(e);
			bool shift = KeyboardEx.IsShiftPressed(e);
			bool ctrl = KeyboardEx.IsCtrlPressed(e);

			_shift = shift;
			_ctrl = ctrl;

			// The anchor for a shift or ctrl range is fixed on the first modified key press. It is
			// held until a key is released with neither modifier down.
			if ((ctrl || shift) && LastCommandVisited == null)
			{
				LastCommandVisited = LastVisited;
			}

			if (key == "ArrowDown")
			{
				MoveDown(shift, ctrl);
				// After a move, items between the cursor and the anchor on the far side are
				// deselected. This shrinks a range when the direction reverses. Nothing happens
				// without an anchor.
				this.DeSelectBackOutOfRangeItems();
			}
			else if (key == "ArrowUp")
			{
				MoveUp(shift, ctrl);				
				this.DeSelectNextOutOfRangeItems();
			}
			else if (key == "ArrowLeft")
			{
				MoveLeft(shift, ctrl);
			}
			else if (key == "ArrowRight")
			{
				MoveRight(shift, ctrl);
			}
			else if (key == "Home")
			{
				MoveToTop(shift, ctrl);
			}
			else if (key == "End")
			{
				MoveToBottom(shift, ctrl);
			}
			else if (key == "PageUp")
			{
				MoveToBackRoot(shift, ctrl);
			}
			else if (key == "PageDown")
			{
				MoveToNextRoot(shift, ctrl);
			}
			else if (key == "Enter")
			{
				if (OnEnter.HasDelegate)
				{
					this.OnEnter.InvokeAsync(LastVisited);
				}
			}
			else if (key == "Escape")
			{
				// Escape clears every visible selected item, and also the current item. Selected
				// items hidden under collapsed parents are not touched.
				foreach (var item in (DisplayList.Where(i => i.IsSelected.HasValue && i.IsSelected.Value)))
				{
					item.SetIsIsSelected(false);
				}

				LastVisited?.SetIsIsSelected(false);

				if (OnEscape.HasDelegate)
				{
					this.OnEscape.InvokeAsync(LastVisited);
				}
				Refresh();
			}
			else if (key == "KeyA")
			{
				if (this.SelectionMode == C1.Blazor.Core.C1SelectionMode.None)
				{
					return;
				}

				if (this.SelectionMode == C1.Blazor.Core.C1SelectionMode.Single)
				{
					return;
				}

				if (ctrl)
				{
					// Ctrl+A selects only the visible rows, and only in the multiple modes.
					foreach (var item in DisplayList)
					{
						item.SetIsIsSelected(true);
					}
					this.Refresh();
				}
			}

			ScrollIntoItem(LastVisited);
		}

		private async Task MoveUp(bool shift, bool ctrl)
		{
			var backItem = this.Navigator.BackOf(LastVisited);
			if (backItem == null)
				return;

			// If a collapsed ancestor hides the item above, that ancestor is selected instead, so
			// the cursor never lands on a hidden row.
			var unexpandParent = this.Navigator.GetParentChain(backItem).FirstOrDefault(c => c.IsExpanded == false);
			Select(unexpandParent ?? backItem, shift, ctrl);
			await Task.CompletedTask;
		}

		private async Task MoveDown(bool shift, bool ctrl)
		{
			var nextItem = this.Navigator.NextOf(LastVisited);
			if (nextItem == null)
				return;

			Select(nextItem, shift, ctrl);
			await Task.CompletedTask;
		}

		private async Task MoveLeft(bool shift, bool ctrl)
		{
			if (LastVisited == null)
				return;

			if (LastVisited.IsExpanded)
			{
				if (LastVisited.HasItems())
				{
					LastVisited.SetIsIsExpanded(false);
					Refresh();
				}
				else
				{
					var parent = LastVisited.Parent;
					if (parent != null)
					{
						if (parent.IsExpanded)
						{
							parent.SetIsIsExpanded(false);
						}

						Select(parent, shift, ctrl);
					}
				}
			}
			else
			{
				var parent = LastVisited.Parent;
				if (parent != null)
				{
					if (parent.IsExpanded)
					{
						parent.SetIsIsExpanded(false);
					}

					Select(parent, shift, ctrl);
				}
			}

			// The display list has to be rebuilt after IsExpanded changes, or navigation would
			// still walk the old flattened rows.
			RefreshDisplayList();//need to refresh after modify IsExpaned
			await Task.CompletedTask;
		}

		private async Task MoveRight(bool shift, bool ctrl)
		{
			if (LastVisited == null)
				return;

			if (LastVisited.HasItems())
			{
				if (!LastVisited.IsExpanded)
				{
					LastVisited.SetIsIsExpanded(true);
					HandleSingleExpand(LastVisited);
				}
			}
			else if (GetMode() == BindingMode.Unbound)
			{
				LastVisited.SetIsIsExpanded(true);
				HandleSingleExpand(LastVisited);
			}

			RefreshDisplayList();//need to refresh after modify IsExpaned
			Refresh();
			await Task.CompletedTask;
		}

		private async Task MoveToTop(bool shift, bool ctrl)
		{
			var backItem = DisplayList.FirstOrDefault();
			if (backItem != null)
			{
				Select(backItem, shift, ctrl);
			}

			await Task.CompletedTask;
		}

		private async Task MoveToBottom(bool shift, bool ctrl)
		{
			if (DisplayList.IsNullOrHasNoItems())
				return;

			var nextItem = DisplayList.LastOrDefault();
			if (nextItem != null)
			{
				Select(nextItem, shift, ctrl);
			}

			await Task.CompletedTask;
		}

		private async Task MoveToBackRoot(bool shift, bool ctrl)
		{
			if (DisplayList.IsNullOrHasNoItems())
				return;

			// first find last visited rootItem.
			// then search TreeView.Items start from last visited rootItem.
			var lastVisitedIndex = DisplayList.IndexOf(LastVisited) - 1;

			for (int i = lastVisitedIndex; i >= 0; i--)
			{
				var item = DisplayList[i];
				if (item.IsMaster)
				{
					Select(item, shift, ctrl);
					return;
				}
			}

			await Task.CompletedTask;
		}

		private async Task MoveToNextRoot(bool shift, bool ctrl)
		{
			if (DisplayList.IsNullOrHasNoItems())
				return;

			// first find last visited rootItem.
			// then search TreeView.Items start from last visited rootItem.
			int lastVisitedIndex = DisplayList.IndexOf(LastVisited);

			// The first root after the current row is selected. IndexOf is called for every
			// candidate, which makes the scan quadratic in the number of visible rows.
			var nextRootItem = DisplayList.FirstOrDefault(f => DisplayList.IndexOf(f) > lastVisitedIndex && f.IsMaster);
			if (nextRootItem != null)
			{
				Select(nextRootItem, shift, ctrl);
			}

			await Task.CompletedTask;
		}

		private async Task DeSelectBackOutOfRangeItems()
		{
			if (LastVisited == null)
			{
				return;
			}

			if (LastCommandVisited == null)
				return;

			var outOfRangeItem = Navigator.BacksOf(LastVisited, LastCommandVisited);
			foreach(var item in outOfRangeItem)
            {
				item.SetIsIsSelected(false);
            }

			await Task.CompletedTask;
		}

		private async Task DeSelectNextOutOfRangeItems()
		{
			if (LastVisited == null)
			{
				return;
			}

			if (LastCommandVisited == null)
				return;

			var outOfRangeItem = Navigator.NextsOf(LastVisited, LastCommandVisited);
			foreach (var item in outOfRangeItem)
			{
				item.SetIsIsSelected(false);
			}

			await Task.CompletedTask;
		}

        #endregion

        //select item
        private void Select(TreeViewItem item, bool shift, bool ctrl)
		{
			// A toggle-button click also raises the mouse down that leads here. The flag makes
			// that single call skip selecting the item, and then clears itself.
			if (this.IsToggleBtnClicked)
			{
				IsToggleBtnClicked = false;

				// not select if Toggle btn clicked.
				return;
			}

			if (DisplayList.IsNullOrHasNoItems())
			{
				return;
			}

			if (SelectionMode == C1.Blazor.Core.C1SelectionMode.Single)
			{
				DisplayList.SelectOne(item);
			}
			else if (SelectionMode == C1.Blazor.Core.C1SelectionMode.Multiple)
			{
				// A checkbox click is handled as a ctrl-click, which toggles the item. The flag is
				// reset here so that it applies to this one selection only.
				if (IsCheckboxesClicked)
				{
					ctrl = true;
					IsCheckboxesClicked = false;
				}

				if (ctrl)
				{
					if (item.IsSelected != null && item.IsSelected.Value)
					{
						item.SetIsIsSelected(false);
					}
					else
					{
						item.SetIsIsSelected(true);
					}
				}
				else if (shift)
				{
					var range = Navigator.GetRange(LastCommandVisited, item);

					this.DisplayList.SelectRange(range);
				}
				else
				{
					DisplayList.SelectOne(item);
				}

				// select all sub items.
				if (item.HasItems())
				{
					// In Multiple mode a selected or deselected item passes its state on to all of
					// its descendants, so a checkbox covers the whole subtree.
					item.Items.ToDataCollection<TreeViewItem>().Scan(delegate (TreeViewItem itemData)
					{
						itemData.SetIsIsSelected(item.IsSelected);
					});
				}

				if (!item.IsMaster)
				{
					var parents = Navigator.GetParentChain(item);

					// Parents are walked from the last one in the chain back to the first, and
					// each parent's state is computed from its children. If the chain is ordered
					// nearest parent first, the walk goes from the top down. In that case an outer
					// parent is evaluated before the parents beneath it are updated.
					for (int i = parents.Count - 1; i >= 0; i--)
					{
						var parent = parents[i];

						int selectedItems = 0;
						int unDefinedItems = 0;
						int totalItems = parent.Items.Count;
						foreach (var subItem in parent.Items)
						{
							if (subItem.IsSelected == null) // if it has no value
							{
								unDefinedItems++;
							}
							else if (subItem.IsSelected != null && subItem.IsSelected.Value)
							{
								selectedItems++;
							}
						}

						// A parent becomes false only when no child is selected and none is
						// indeterminate. It becomes true only when every child is selected. Any
						// mix makes it null, which is the indeterminate state. For 3 children with
						// 2 selected, the result is null.
						if (selectedItems == 0 && unDefinedItems == 0)
						{
							parent.SetIsIsSelected(false);
						}
						else if (totalItems == selectedItems)
						{
							parent.SetIsIsSelected(true);
						}
						else
						{
							parent.SetIsIsSelected(null);
						}
					}
				}
			}
			else if (SelectionMode == C1.Blazor.Core.C1SelectionMode.Extended)
			{
				if (item.IsSelected != null && item.IsSelected.Value)
				{
					item.SetIsIsSelected(false);
				}
				else
				{
					item.SetIsIsSelected(true);
				}
			}

			if (OnItemSelected.HasDelegate)
			{
				this.OnItemSelected.InvokeAsync(item);
			}

			LastVisited = item;
			Refresh();
		}

		// Only expanding 1 item at a time.
		void HandleSingleExpand(TreeViewItem item)
		{
			IList<TreeViewItem> parents;
			if (ExpandMode == TreeViewExpandMode.Single)
			{
				parents = Navigator.GetParentChain(item);
				// In Single expand mode every visible item outside the item's ancestor chain is
				// collapsed, so only one branch stays open.
				DisplayList.Scan(
					delegate (TreeViewItem viewItem)
					{
						if (parents.Contains(viewItem))
						{
							return;
						}
						if (viewItem != item)
						{
							viewItem.SetIsIsExpanded(false);
						}
					});
			}
		}

		#region Public API
		/// <summary>
		/// Refreshes itself. (Redraws itself.)
		/// </summary>
		public void Refresh()
		{
			this.Panel?.Refresh();
		}

		/// <summary>
		/// Gets the internal flattened items collection from the items source.
		/// </summary>
		public IEnumerable<TreeViewItem> GetAllItems()
		{
			return Items.GetAllItems();
		}

		/// <summary>
		/// Gets the selected items list.
		/// </summary>
		public IList<TreeViewItem> GetSelectedItems()
		{
			return DisplayList.GetSelectedItems();
		}

		/// <summary>
		/// Expands the specified item.
		/// </summary>
		public void Expand(TreeViewItem item, bool select = true)
		{
			if (item == null)
				return;

			if (select)
			{
				// Selection happens before the parents are expanded, so it acts on the rows that
				// were visible before the expansion.
				this.Select(item, this._shift, this._ctrl);
			}

			// Every ancestor is expanded so the item becomes visible. The display list is rebuilt
			// at the end, but the view is not refreshed here.
			var parents = Navigator.GetParentChain(item);
			foreach (var parent in parents)
			{
				parent.SetIsIsExpanded(true);
			}
			item.SetIsIsExpanded(true);

			if (ExpandMode == TreeViewExpandMode.Single)
			{
				DisplayList.Scan(
					delegate (TreeViewItem viewItem)
					{
						if (parents.Contains(viewItem))
						{
							return;
						}
						if (viewItem != item)
						{
							viewItem.SetIsIsExpanded(false);
						}
					});
			}

			RefreshDisplayList();
		}

        #endregion

        #region helper
        internal BindingMode GetMode()
		{
			if (ChildContent == null)
			{
				return BindingMode.Bound;
			}
			else
			{
				return BindingMode.Unbound;
			}
		}
		#endregion
		internal Task ScrollIntoItem(TreeViewItem item)
		{
			if (DisplayList.IsNotNullAndHasItems())
			{
				var index = DisplayList.ToDataCollection<TreeViewItem>().IndexOf(item);

				return this.ScrollIntoViewAsync(index);
			}

			return Task.CompletedTask;
		}

		internal Task ScrollIntoViewAsync(int index)
		{
			if (ScrollViewer == null)
			{
				return Task.CompletedTask;
			}

			var range = new Range<int>(index, index);
			// Row i sits at i * ItemHeight. With 40-pixel rows, index 3 gives a rect from y = 120
			// with height 40. An item not in the list gives index -1 and a negative top.
			var rect = new C1Rect(0, range.LowerBound * ItemHeight, 0, (range.UpperBound - range.LowerBound + 1) * ItemHeight);
			return ScrollViewer.ScrollIntoViewAsync(rect);
		}

		private bool IsUIInitialized { get; set; }

		private void SetValue(DependencyProperty dp, object value)
		{
			dp.SetValue(this, value, true);
		}
		private object GetValue(DependencyProperty dp)
		{
			return dp.GetValue(this);
		}
		private void ClearValue(DependencyProperty dp)
		{
			dp.ClearValue(this);
		}

		public static readonly C1.Blazor.Core.DependencyProperty AllowDragDropProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("AllowDragDrop", false, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the value that defines whether to drag and drop.
		/// </summary>
		[Parameter]
		public bool AllowDragDrop
        {
			get
            {
				return (bool)this.GetValue(AllowDragDropProperty);
            }
			set
            {
				this.SetValue(AllowDragDropProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty KeyboardNavigationProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("KeyboardNavigation", true, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the value that turns on or off keyboard navigation.
		/// </summary>
		[Parameter]
		public bool KeyboardNavigation
        {
			get
            {
				return (bool)this.GetValue(KeyboardNavigationProperty);
            }
			set
            {
				this.SetValue(KeyboardNavigationProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty SelectionModeProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1SelectionMode>("SelectionMode", C1.Blazor.Core.C1SelectionMode.Single, null, delegate (C1TreeView c, C1.Blazor.Core.C1SelectionMode o, C1.Blazor.Core.C1SelectionMode n)
		{
			// The changed callback is raised with the new value, and is not awaited.
			c.SelectionModeChanged.InvokeAsync(c.SelectionMode);
		}, false);

		/// <summary>
		/// Gets or sets the selection modes for list-type items.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.C1SelectionMode SelectionMode
        {
			get
            {
				return (C1.Blazor.Core.C1SelectionMode)this.GetValue(SelectionModeProperty);
            }
			set
            {
				this.SetValue(SelectionModeProperty, value);
            }
        }


		/// <summary>
		/// Gets or sets the callback that is invoked when the selection mode changed.
		/// </summary>
		[Parameter]
		public EventCallback<C1.Blazor.Core.C1SelectionMode> SelectionModeChanged { get; set; }

		public static readonly C1.Blazor.Core.DependencyProperty ExpandOnClickProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("ExpandOnClick", false, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the value that enables users to expand the nodes by simply clicking their headers.
		/// </summary>
		[Parameter]
		public bool ExpandOnClick
        {
			get
            {
				return (bool)this.GetValue(ExpandOnClickProperty);
            }
			set
            {
				this.SetValue(ExpandOnClickProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty CollapseOnClickProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("CollapseOnClick", false, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the value that enables users to collapse the nodes by simply clicking their headers.
		/// </summary>
		[Parameter]
		public bool CollapseOnClick
        {
			get
            {
				return (bool)this.GetValue(CollapseOnClickProperty);
            }
			set
            {
				this.SetValue(CollapseOnClickProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ExpandModeProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, TreeViewExpandMode>("ExpandMode", TreeViewExpandMode.Multiple, null, delegate (C1TreeView c, TreeViewExpandMode o, TreeViewExpandMode n)
		{
		}, false);

		/// <summary>
		/// Gets or sets an enumerated value indicating the tree-view expanding mode.
		/// </summary>
		[Parameter]
		public TreeViewExpandMode ExpandMode
        {
			get
            {
				return (TreeViewExpandMode)this.GetValue(ExpandModeProperty);
            }
			set
            {
				this.SetValue(ExpandModeProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ShowLinesProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("ShowLines", false, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets a value indicating whether to render lines between items of the tree-view, 
		/// on the left side of child items.
		/// </summary>
		[Parameter]
		public bool ShowLines
        {
			get
            {
				return (bool)this.GetValue(ShowLinesProperty);
            }
			set
            {
				this.SetValue(ShowLinesProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ShowCheckboxesProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("ShowCheckboxes", false, null, delegate (C1TreeView c, bool o, bool n)
		{
		}, false);

		/// <summary>
		/// Gets or sets a value indicating whether to render check boxes of the tree-view.
		/// </summary>
		[Parameter]
		public bool ShowCheckboxes
        {
			get
            {
				return (bool)this.GetValue(ShowCheckboxesProperty);
            }
			set
            {
				this.SetValue(ShowCheckboxesProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty WholeWidthSelectionProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, bool>("WholeWidthSelection", true, null, delegate (C1TreeView c, bool o, bool n)
		{
			c.OnWholeWidthSelectionChanged();
		}, false);

		/// <summary>
		///Gets or sets a value indicating whether the selection should cover the entire width of the TreeView, 
		///or only the items' content when the TreeView has items that are wider than the available space.
		/// </summary>
		[Parameter]
		public bool WholeWidthSelection
        {
			get
            {
				return (bool)this.GetValue(WholeWidthSelectionProperty);
            }
			set
            {
				this.SetValue(WholeWidthSelectionProperty, value);
            }
        }

		private void OnWholeWidthSelectionChanged()
		{
			this.Refresh();
		}

		public static readonly C1.Blazor.Core.DependencyProperty ExpandedIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, RenderFragment<C1.Blazor.Core.C1Style>>("ExpandedIconTemplate", null, null, delegate (C1TreeView c, RenderFragment<C1.Blazor.Core.C1Style> o, RenderFragment<C1.Blazor.Core.C1Style> n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the template for the  expanded icon.
		/// </summary>
		[Parameter]
		public RenderFragment<C1.Blazor.Core.C1Style> ExpandedIconTemplate
        {
			get
            {
				return (RenderFragment<C1.Blazor.Core.C1Style>)this.GetValue(ExpandedIconTemplateProperty);
            }
			set
            {
				this.SetValue(ExpandedIconTemplateProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ExpandedIconStyleProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1Style>("ExpandedIconStyle", null, null, delegate (C1TreeView c, C1.Blazor.Core.C1Style o, C1.Blazor.Core.C1Style n)
		{
		}, false);

		/// <summary>
		/// Gets or sets Style that is applied to the  expanded icon.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.C1Style ExpandedIconStyle
        {
			get
            {
				return (C1.Blazor.Core.C1Style)this.GetValue(ExpandedIconStyleProperty);
            }
			set
            {
				this.SetValue(ExpandedIconStyleProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty CollapsedIconTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, RenderFragment<C1.Blazor.Core.C1Style>>("CollapsedIconTemplate", null, null, delegate (C1TreeView c, RenderFragment<C1.Blazor.Core.C1Style> o, RenderFragment<C1.Blazor.Core.C1Style> n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the template for the collapsed icon.
		/// </summary>
		[Parameter]
		public RenderFragment<C1.Blazor.Core.C1Style> CollapsedIconTemplate
        {
			get
            {
				return (RenderFragment<C1.Blazor.Core.C1Style>)this.GetValue(CollapsedIconTemplateProperty);
            }
			set
            {
				this.SetValue(CollapsedIconTemplateProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty DragSourceStyleProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1Style>("DragSourceStyle", null, null, delegate (C1TreeView c, C1.Blazor.Core.C1Style o, C1.Blazor.Core.C1Style n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the style for TreeViewItem drag source.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.C1Style DragSourceStyle
        {
			get
            {
				return (C1.Blazor.Core.C1Style)this.GetValue(DragSourceStyleProperty);
            }
			set
            {
				this.SetValue(DragSourceStyleProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty DragTargetStyleProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1Style>("DragTargetStyle", null, null, delegate (C1TreeView c, C1.Blazor.Core.C1Style o, C1.Blazor.Core.C1Style n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the style for TreeViewItem drag target.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.C1Style DragTargetStyle
        {
			get
            {
				return (C1.Blazor.Core.C1Style)this.GetValue(DragTargetStyleProperty);
            }
			set
            {
				this.SetValue(DragTargetStyleProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty MouseOverBrushProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1Color>("MouseOverBrush", null, null, delegate (C1TreeView c, C1.Blazor.Core.C1Color o, C1.Blazor.Core.C1Color n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the brush used to paint the background of TreeViewItem when the mouse.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.C1Color MouseOverBrush
        {
			get
            {
				return (C1.Blazor.Core.C1Color)this.GetValue(MouseOverBrushProperty);
            }
			set
            {
				this.SetValue(MouseOverBrushProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty SelectedBackgroundProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.C1Color>("SelectedBackground", null, null, delegate (C1TreeView c, C1.Blazor.Core.C1Color o, C1.Blazor.Core.C1Color n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the brush used to paint the background of the TreeViewItem when the mouse is over it and the selection mode is not FullRow.
		/// </summary>	
		[Parameter]
		public C1.Blazor.Core.C1Color SelectedBackground
        {
			get
            {
				return (C1.Blazor.Core.C1Color)this.GetValue(SelectedBackgroundProperty);
            }
			set
            {
				this.SetValue(SelectedBackgroundProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty HorizontalScrollBarVisibilityProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.ScrollBarVisibility>("HorizontalScrollBarVisibility", ScrollBarVisibility.Auto, null, delegate (C1TreeView c, C1.Blazor.Core.ScrollBarVisibility o, C1.Blazor.Core.ScrollBarVisibility n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the ScrollBarVisibility dependency object that selects the ScrollBarVisibility's horizontal scroll bar visibility <see cref="C1.Blazor.Core.ScrollBarVisibility"/>.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.ScrollBarVisibility HorizontalScrollBarVisibility
        {
			get
            {
				return (C1.Blazor.Core.ScrollBarVisibility)this.GetValue(HorizontalScrollBarVisibilityProperty);
            }
			set
            {
				this.SetValue(HorizontalScrollBarVisibilityProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty VerticalScrollBarVisibilityProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, C1.Blazor.Core.ScrollBarVisibility>("VerticalScrollBarVisibility", ScrollBarVisibility.Auto, null, delegate (C1TreeView c, C1.Blazor.Core.ScrollBarVisibility o, C1.Blazor.Core.ScrollBarVisibility n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the ScrollBarVisibility dependency object that selects the ScrollBarVisibility's vertical scroll bar visibility <see cref="C1.Blazor.Core.ScrollBarVisibility"/>.
		/// </summary>
		[Parameter]
		public C1.Blazor.Core.ScrollBarVisibility VerticalScrollBarVisibility
        {
			get
            {
				return (C1.Blazor.Core.ScrollBarVisibility)this.GetValue(VerticalScrollBarVisibilityProperty);
            }
			set
            {
				this.SetValue(VerticalScrollBarVisibilityProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ItemTemplateProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, RenderFragment<object>>("ItemTemplate", null, null, delegate (C1TreeView c, RenderFragment<object> o, RenderFragment<object> n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the RenderFragment dependency object that selects the RenderFragment's item template <see cref="RenderFragment"/>. 
		/// </summary>
		[Parameter]
		public RenderFragment<object> ItemTemplate
        {
			get
            {
				return (RenderFragment<object>)this.GetValue(ItemTemplateProperty);
            }
			set
            {
				this.SetValue(ItemTemplateProperty, value);
            }
        }

		public static readonly C1.Blazor.Core.DependencyProperty ChildItemsPathsProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, string>("ChildItemsPaths", null, null, delegate (C1TreeView c, string o, string n)
		{
			c.OnChildItemsPathsChanged();
		}, false);

		/// <summary>
		/// Gets or sets the string dependency object that selects a collection of the child items of TreeViewItem <see cref="C1.Blazor.TreeView.TreeViewItem.ChildItemsPath"/>.
		/// </summary>
		[Parameter]
		public string ChildItemsPaths
        {
			get
            {
				return (string)this.GetValue(ChildItemsPathsProperty);
            }
			set
            {
				this.SetValue(ChildItemsPathsProperty, value);
            }
        }

		private void OnChildItemsPathsChanged()
		{
			this.CreateInternalLists();
		}

		public static readonly C1.Blazor.Core.DependencyProperty DisplayMemberPathsProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, string>("DisplayMemberPaths", null, null, delegate (C1TreeView c, string o, string n)
		{
			c.OnDisplayMemberPathsChanged();
		}, false);

		/// <summary>
		/// Gets or sets  the string dependency object that selects a collection of the header to display in a TreeView <see cref="C1.Blazor.TreeView.TreeViewItem.DisplayMemberPath"/>.
		/// </summary>
		[Parameter]
		public string DisplayMemberPaths
        {
			get
            {
				return (string)this.GetValue(DisplayMemberPathsProperty);
            }
			set
            {
				this.SetValue(DisplayMemberPathsProperty, value);
            }
        }

		private void OnDisplayMemberPathsChanged()
		{
			this.CreateInternalLists();
		}

		public static readonly C1.Blazor.Core.DependencyProperty IsSelectedPathProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, string>("IsSelectedPath", null, null, delegate (C1TreeView c, string o, string n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the string dependency object that selects the binding that drives the IsSelected property.
		/// </summary>
		[Parameter]
		public string IsSelectedPath
		{
			get
			{
				return (string)this.GetValue(IsSelectedPathProperty);
			}
			set
			{
				this.SetValue(IsSelectedPathProperty, value);
			}
		}

		public static readonly C1.Blazor.Core.DependencyProperty IsExpandedPathProperty = C1.Blazor.Core.DependencyPropertyEx.Register<C1TreeView, string>("IsExpandedPath", null, null, delegate (C1TreeView c, string o, string n)
		{
		}, false);

		/// <summary>
		/// Gets or sets the string dependency object that selects the binding that drives the IsExpanded property.
		/// </summary>
		[Parameter]
		public string IsExpandedPath
		{
			get
			{
				return (string)this.GetValue(IsExpandedPathProperty);
			}
			set
			{
				this.SetValue(IsExpandedPathProperty, value);
			}
		}

		#region OverRided

		public C1TreeView()
        {
			this.Theme = C1.Blazor.Core.ThemeEx.ForContext(this);

			LicenseManager.Validate();
		}
		protected override void OnAfterRender(bool firstRender)
		{
			base.OnAfterRender(firstRender);
			if (firstRender && !this.IsUIInitialized)
			{
				this.IsUIInitialized = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (this.IsDisposed)
			{
				return;
			}
			base.Dispose(disposing);
			if (disposing)
			{
				this.ComponentDotNetReference?.Dispose();
				DragDropManager.RemoveTree(this);
			}
			if (disposing && this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}
		}
        #endregion
    }
}
