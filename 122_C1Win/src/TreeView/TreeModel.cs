/*
 * Keeps a tree's nodes, columns, selection, styles, image lists and data binding in one place, and
 * turns changes to them into events. Node and column changes arrive through OnTreeChanged. Unless
 * BeginUpdate has suppressed it, OnTreeChanged forwards node edits to the data connector in
 * two-way bound mode, rebuilds the selected-node cache, recomputes the header checkbox and then
 * raises TreeChanged. Selection changes go through RaiseSelectionChanged, and
 * BeginMultiSelection/EndMultiSelection can merge them into one MultipleSelectionChanged. Changes
 * to BindingInfo, Styles and HeaderCheckBox reach private handlers that rebind data, reload
 * checkbox and expand-button images, or push check states down the tree.
 */
using C1.Win.C1TreeView.Search;
using C1.Win.Themes.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.TreeView
{
	internal class TreeModel : IDisposable
	{
		/// <summary>
		/// Starts as Single. The SelectionMode setter trims the current selection before it stores
		/// a new value here.
		/// </summary>
		private C1TreeViewSelectionMode _selectionMode;

		/// <summary>
		/// Top-level node collection, created with this model and a null parent.
		/// </summary>
		private C1TreeNodeCollection _nodes;

		private C1TreeColumnCollection _columns;

		/// <summary>
		/// Cache of selected nodes. OnSelectionChanged updates it, and ResetSelectedNodes rebuilds
		/// it by walking the whole tree after structural changes.
		/// </summary>
		private List<C1TreeNode> _selectedNodes;

		/// <summary>
		/// Set by BeginUpdate and cleared by EndUpdate. While it is true, OnTreeChanged returns at
		/// once: no connector writes, no bookkeeping and no TreeChanged event.
		/// </summary>
		private bool _stopTreeChange;

		/// <summary>
		/// Holds the current data connector. IsBoundMode is true whenever it has one.
		/// </summary>
		private TreeDataConnetorProvider _dataProvider;

		private TreeViewStyles _styles;

		private TreeStyleProvider _styleProvider;

		/// <summary>
		/// Image list supplied by the user; may be null. The ImageList setter moves this model's
		/// handlers onto whichever list is current.
		/// </summary>
		private ImageList _imageList;

		/// <summary>
		/// Check-box image list created by the model. It is set to null when the list is disposed
		/// elsewhere, and GetCurrentImageCheckBox then falls back to built-in images.
		/// </summary>
		private ImageList _checkImageList;

		/// <summary>
		/// Expand-button image list created by the model, handled the same way as _checkImageList.
		/// </summary>
		private ImageList _buttonImageList;

		private bool _checkBoxes;

		/// <summary>
		/// Produces the built-in checkbox and expand-button images. It records which styles it last
		/// loaded, so reloads happen only when a style really changes.
		/// </summary>
		private ImageWorkerService _imageWorkerService;

		/// <summary>
		/// Passed when expand-button images are loaded. OnRightToLeftChanged flips the images that
		/// are already loaded.
		/// </summary>
		private bool _rightToLeft;

		/// <summary>
		/// Current theme object. Any non-null value makes UseTheme true and is handed to column
		/// editors.
		/// </summary>
		private object _theme;

		/// <summary>
		/// True only inside ResetThemedStyles. During that time UpdateStyles resets column styles
		/// instead of merging the tree styles into them.
		/// </summary>
		private bool _applyTheme;

		private AutoSearchService _autoSearchService;

		private AllSearchService _allSearchService;

		private bool _canSelectHeader;

		/// <summary>
		/// Nesting depth of BeginMultiSelection calls. MultipleSelectionChanged is held back while
		/// it is above zero.
		/// </summary>
		private int _stopMultipleSelectionChanged;

		/// <summary>
		/// Marks that a selection change occurred, so the outermost EndMultiSelection raises
		/// MultipleSelectionChanged once.
		/// </summary>
		private bool _selectionWasChanged;

		public bool RightClickSelect { get; set; } = true;


		public bool MoveDownByEnter { get; set; } = true;


		public SelectionModifier SelectionModifier { get; set; } = SelectionModifier.Ctrl;


		public bool AllowUserToResizeColumns { get; set; } = true;


		public bool IsFocusSynchronizedWithSelection { get; set; } = true;


		/// <summary>
		/// The order of these steps matters. BindingInfo must exist before the data provider that
		/// is built from it. _styleProvider must exist before the Styles setter asks it for
		/// defaults. Styles must be assigned before ResetStyles and the image loading read from it.
		/// </summary>
		public TreeModel()
		{
			_canSelectHeader = false;
			HeaderCheckBox = new CheckBoxInfo();
			HeaderCheckBox.PropertyChanged += HeaderCheckBox_PropertyChanged;
			BindingInfo = new BindingInfo();
			BindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
			_imageWorkerService = new ImageWorkerService();
			_autoSearchService = new AutoSearchService(this);
			_allSearchService = new AllSearchService(this);
			_stopTreeChange = false;
			_selectionMode = C1TreeViewSelectionMode.Single;
			_nodes = new C1TreeNodeCollection(this, null);
			_columns = new C1TreeColumnCollection(this);
			_selectedNodes = new List<C1TreeNode>();
			// The provider keeps the BindingInfo created just above. Its ConnectorChanged handler
			// rebinds the nodes when the connector is replaced.
			_dataProvider = new TreeDataConnetorProvider(BindingInfo);
			_dataProvider.ConnectorChanged += DataProvider_ConnectorChanged;
			_styleProvider = new TreeStyleProvider();
			_checkImageList = new ImageList();
			_checkImageList.ImageSize = Util.Consts.CheckImageListDefaultSize;
			_checkImageList.RecreateHandle += ImageList_RecreateHandle;
			_checkImageList.Disposed += CheckImageList_Disposed;
			_buttonImageList = new ImageList();
			_buttonImageList.ImageSize = Util.Consts.ButtonImageListDefaultSize;
			_buttonImageList.RecreateHandle += ImageList_RecreateHandle;
			_buttonImageList.Disposed += ButtonImageList_Disposed;
			// Assigning through the setter binds the styles, applies the provider's defaults and
			// subscribes Styles_PropertyChanged.
			Styles = new TreeViewStyles();
			ResetStyles();
			// Loads images that match the starting styles, so later comparisons against
			// CurrentCheckBoxStyle and CurrentExpandButtonStyle start out equal.
			_imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
			_imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
			// Placeholder column named Column1. EndInit removes the first column whose IsDefault
			// is set.
			_columns.Add(new C1TreeColumn(true)
			{
				Name = "Column1",
				HeaderText = "Column1"
			});
			// Created last because it is given this fully built model.
			Expressions = new C1.Win.TreeView.ExpressionEditor.TreeViewExpressionsHelper(this);
		}

		/// <summary>
		/// Detaches every handler the model attached, then disposes the data provider and the two
		/// image lists it created. The user's ImageList is only detached, not disposed.
		/// </summary>
		public void Dispose()
		{
			if (BindingInfo != null)
			{
				BindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
			}
			if (HeaderCheckBox != null)
			{
				HeaderCheckBox.PropertyChanged -= HeaderCheckBox_PropertyChanged;
			}
			if (_styles != null)
			{
				_styles.UnbindStyles();
				_styles.PropertyChanged -= Styles_PropertyChanged;
			}
			if (_dataProvider != null)
			{
				_dataProvider.ConnectorChanged -= DataProvider_ConnectorChanged;
				_dataProvider.Dispose();
			}
			if (ImageList != null)
			{
				// Assigning null goes through the setter, which unhooks RecreateHandle and
				// Disposed and raises an UpdateImages TreeChanged.
				ImageList = null;
			}
			// CheckImageList may already be null if CheckImageList_Disposed ran earlier.
			if (CheckImageList != null)
			{
				_checkImageList.RecreateHandle -= ImageList_RecreateHandle;
				_checkImageList.Disposed -= CheckImageList_Disposed;
				_checkImageList.Dispose();
			}
			if (ButtonImageList != null)
			{
				_buttonImageList.RecreateHandle -= ImageList_RecreateHandle;
				_buttonImageList.Disposed -= ButtonImageList_Disposed;
				_buttonImageList.Dispose();
			}
			// The BindingInfo handler was removed above, so clearing the source here does not
			// rebind through SetDataSource.
			BindingInfo.DataSource = null;
			Expressions?.Dispose();
		}

		public ExpressionEditor.TreeViewExpressionsHelper Expressions { get; private set; }

		/// <summary>
		/// Gets or sets whether nodes can be selected by clicking node header
		/// </summary>
		public bool CanSelectHeader
		{
			get
			{
				return _canSelectHeader;
			}
			// Raises CanSelectHeaderChanged only when the value actually changes.
			set
			{
				if (value != _canSelectHeader)
				{
					_canSelectHeader = value;
					OnCanSelectHeaderChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets properties of the header checkbox.
		/// </summary>
		public CheckBoxInfo HeaderCheckBox { get; set; }

		/// <summary>
		/// Bind to data source.
		/// </summary>
		public BindingInfo BindingInfo { get; set; }

		/// <summary>
		/// Gets or sets whether to automatically change child checkboxes when the checkbox in specified node is changed. 
		/// </summary>
		public bool AutoCheckChildNodes { get; set; }

		/// <summary>
		/// Gets wether the theme is applied to treeview.
		/// </summary>
		public bool UseTheme { get { return _theme != null; } }

		/// <summary>
		/// Gets or sets a value indicating whether the drag and drop is allowed.
		/// </summary>
		public bool EnableDragDrop { get; set; }

		/// <summary>
		/// Gets or sets whether the single click or double click the cells opens the cell editor.
		/// </summary>
		public C1TreeViewEditMode EditMode { get; set; }

		/// <summary>
		/// Gets or sets whether operation editing is allowed for TreeView.
		/// </summary>
		public bool AllowEditing { get; set; }

		/// <summary>
		/// Gets or sets whether checkboxes are visible.
		/// </summary>
		public bool CheckBoxes
		{
			get
			{
				return _checkBoxes;
			}
			// An unchanged value raises nothing. A change raises UpdateCheckBoxes, which
			// BeginUpdate can suppress.
			set
			{
				if (_checkBoxes != value)
				{
					_checkBoxes = value;
					OnTreeChanged(new C1TreeViewChangedEventArgs
					{
						Action = C1TreeViewChangedAction.UpdateCheckBoxes
					});
				}
			}
		}

		/// <summary>
		/// Gets or sets ImageList.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			// Handlers move from the old list to the new one, so the model reacts only to the
			// current list. Any change, including to null, raises UpdateImages.
			set
			{
				if (_imageList != value)
				{
					if (_imageList != null)
					{
						_imageList.RecreateHandle -= ImageList_RecreateHandle;
						_imageList.Disposed -= ImageList_Disposed;
					}
					_imageList = value;
					if (_imageList != null)
					{
						_imageList.RecreateHandle += ImageList_RecreateHandle;
						_imageList.Disposed += ImageList_Disposed;
					}
					OnTreeChanged(new C1TreeViewChangedEventArgs
					{
						Action = C1TreeViewChangedAction.UpdateImages
					});
				}
			}
		}

		public ImageList CheckImageList
		{
			get
			{
				return _checkImageList;
			}
		}

		public ImageList ButtonImageList
		{
			get
			{
				return _buttonImageList;
			}
		}

		public TreeStyleProvider TreeStyleProvider
		{
			get
			{
				return _styleProvider;
			}
		}

		public C1TreeNodeCollection Nodes
		{
			get
			{
				return _nodes;
			}
		}

		public C1TreeColumnCollection Columns
		{
			get
			{
				return _columns;
			}
		}

		/// <summary>
		/// Gets or setsthe selection mode of the TreeView.
		/// </summary>
		public C1TreeViewSelectionMode SelectionMode
		{
			get
			{
				return _selectionMode;
			}
			// Switching modes trims the existing selection to fit the new mode before the new
			// value is stored.
			set
			{
				if (_selectionMode != value)
				{
					switch (value)
					{
						case C1TreeViewSelectionMode.None:
							ClearSelectedNodes();
							break;
						case C1TreeViewSelectionMode.Single:
							{
								// Groups the selected nodes by Level and takes the group with the
								// lowest level, or null when nothing is selected.
								IGrouping<int, C1TreeNode> iGrouping = (from node in _selectedNodes
																		group node by node.Level into x
																		orderby x.Key
																		select x).FirstOrDefault();
								// Inside that level, groups by the position of node.Parent.Parent
								// within its own Parent (key -1 when node.Parent.Parent is null)
								// and takes the lowest key. It then takes the node with the
								// smallest index in node.Parent. Example: selected nodes at levels
								// 2, 1 and 1 give the level-1 group, and the earliest of those two
								// is kept.
								C1TreeNode excludeNode = (((iGrouping != null) ? (from node in iGrouping
																				  group node by ((node.Parent.Parent != null) ? node.Parent.Parent.Parent.IndexOf(node.Parent.Parent) : (-1)) into x
																				  orderby x.Key
																				  select x).FirstOrDefault() : null) != null) ? (from node in (from node in iGrouping
																																			   group node by ((node.Parent.Parent != null) ? node.Parent.Parent.Parent.IndexOf(node.Parent.Parent) : (-1)) into x
																																			   orderby x.Key
																																			   select x).FirstOrDefault()
																							 orderby node.Parent.IndexOf(node)
																							 select node).FirstOrDefault() : null;
								// Deselects every node except excludeNode. With null, the whole
								// selection is cleared.
								ClearSelectedNodes(excludeNode);
								break;
							}
						case C1TreeViewSelectionMode.MultiSibling:
							// Clears only when the previous mode is Multi and the selection spans
							// more than one level. It checks levels, not parents.
							if (_selectionMode == C1TreeViewSelectionMode.Multi && _selectedNodes.GroupBy((C1TreeNode n) => n.Level).Count() > 1)
							{
								ClearSelectedNodes();
							}
							break;
					}
					_selectionMode = value;
				}
			}
		}

		/// <summary>
		/// Returns a copy, so callers cannot change the internal cache.
		/// </summary>
		public C1TreeNode[] SelectedNodes
		{
			get
			{
				return _selectedNodes.ToArray();
			}
		}

		public TreeViewStyles Styles
		{
			get
			{
				return _styles;
			}
			// A null value is ignored. The old styles are detached before they are unbound, so
			// their unbinding does not reach Styles_PropertyChanged.
			internal set
			{
				if (value != null)
				{
					if (_styles != null)
					{
						_styles.PropertyChanged -= Styles_PropertyChanged;
						_styles.UnbindStyles();
					}
					_styles = value;
					_styles.BindStyles();
					TreeViewStyles defaultTreeViewStyles = _styleProvider.GetDefaultTreeViewStyles();
					_styles.SetDefaultStyles(defaultTreeViewStyles, false);
					_styles.PropertyChanged += Styles_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// ShouldSerializeStyles and ResetStyles follow the WinForms designer naming pattern for
		/// the Styles property.
		/// </summary>
		public bool ShouldSerializeStyles()
		{
			return _styles.ShouldSerialize();
		}

		/// <summary>
		/// Does nothing when the current styles already equal the provider's defaults. Otherwise it
		/// applies those defaults and resets local values.
		/// </summary>
		public void ResetStyles()
		{
			TreeViewStyles defaultTreeViewStyles = _styleProvider.GetDefaultTreeViewStyles();
			if (!defaultTreeViewStyles.Equals(Styles))
			{
				Styles.SetDefaultStyles(defaultTreeViewStyles, false);
				Styles.ResetStyles();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the TreeView is in bound mode.
		/// </summary>
		public bool IsBoundMode
		{
			get
			{
				return _dataProvider?.DataConnector != null;
			}
		}

		public event EventHandler<C1TreeViewColumnMouseEventArgs> ColumnHeaderMouseClick;

		protected void OnColumnHeaderMouseClick(C1TreeViewColumnMouseEventArgs e)
		{
			this.ColumnHeaderMouseClick?.Invoke(this, e);
		}

		public event EventHandler MultipleSelectionChanged;

		public void OnMultipleSelectionChanged(EventArgs e)
		{
			this.MultipleSelectionChanged?.Invoke(this, e);
		}

		public event EventHandler CanSelectHeaderChanged;

		public void OnCanSelectHeaderChanged(EventArgs e)
		{
			this.CanSelectHeaderChanged?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler NodeEnabledChanged;

		public void OnNodeEnabledChanged(C1TreeViewEventArgs e)
		{
			this.NodeEnabledChanged?.Invoke(this, e);
		}

		public event C1TreeViewNodeCellCancelEventHandler CellBeginEdit;

		public void OnCellBeginEdit(C1TreeViewNodeCellCancelEventArgs e)
		{
			this.CellBeginEdit?.Invoke(this, e);
		}

		public event C1TreeViewNodeCellEventHandler CellEndEdit;

		public void OnCellEndEdit(C1TreeViewNodeCellEventArgs e)
		{
			this.CellEndEdit?.Invoke(this, e);
		}

		public event C1TreeViewToolTipTextEventHandler ApplyNodeCellToolTipText;

		public void OnApplyNodeCellToolTipText(C1TreeViewToolTipTextEventArgs e)
		{
			this.ApplyNodeCellToolTipText?.Invoke(this, e);
		}

		public event C1TreeViewItemDragEventHandler ItemDrag;

		public void OnItemDrag(C1TreeViewItemDragEventArgs e)
		{
			this.ItemDrag?.Invoke(this, e);
		}

		public event C1TreeViewNodeCellStylesEventHandler ApplyNodeCellStyles;

		public void OnApplyNodeCellStyles(C1TreeViewNodeCellStylesEventArgs e)
		{
			ApplyNodeCellStyles?.Invoke(this, e);
		}

		/// <summary>
		/// If the node already has its own cell styles, the handler edits them directly. Otherwise
		/// it gets a temporary set built from the tree Styles, and that set is stored on the node
		/// only when ShouldSerialize reports values worth keeping. Only then is UpdateStyleNode
		/// raised.
		/// </summary>
		public void RaiseApplyNodeCellStyles(C1TreeNode node, int columnIndex)
		{
			C1TreeViewNodeCellStylesEventArgs e = new C1TreeViewNodeCellStylesEventArgs
			{
				Node = node,
				ColumnIndex = columnIndex
			};
			bool hasInternalCellStyles = node.HasInternalCellStyles(columnIndex);
			if (hasInternalCellStyles)
			{
				e.NodeCellStyles = node.GetNodeCellStyles(columnIndex);
			}
			else
			{
				e.NodeCellStyles = new TreeNodeCellStyles();
				e.NodeCellStyles.BindStyles();
				e.NodeCellStyles.Merge(Styles);
			}
			// Links the styles to the tree Styles as their defaults before handlers see them.
			e.NodeCellStyles.SetDefaultStyles(Styles, false);
			OnApplyNodeCellStyles(e);
			if (!hasInternalCellStyles && e.NodeCellStyles.ShouldSerialize())
			{
				node.SetCellStyles(e.NodeCellStyles, columnIndex);
				OnTreeChanged(new C1TreeViewChangedEventArgs
				{
					Action = C1TreeViewChangedAction.UpdateStyleNode,
					Node = node
				});
			}
		}

		public event C1TreeViewNodeStylesEventHandler ApplyNodeStyles;

		public void OnApplyNodeStyles(C1TreeViewNodeStylesEventArgs e)
		{
			ApplyNodeStyles?.Invoke(this, e);
		}

		/// <summary>
		/// Whole-node version of RaiseApplyNodeCellStyles, with the same rule for keeping a
		/// temporary styles object.
		/// </summary>
		public void RaiseApplyNodeStyles(C1TreeNode node)
		{
			C1TreeViewNodeStylesEventArgs e = new C1TreeViewNodeStylesEventArgs
			{
				Node = node
			};
			bool hasInternalStyles = node.HasInternalStyles;
			if (hasInternalStyles)
			{
				e.NodeStyles = node.GetNodeStyles();
			}
			else
			{
				e.NodeStyles = new TreeNodeCellStyles();
				e.NodeStyles.BindStyles();
				e.NodeStyles.Merge(Styles);
			}
			e.NodeStyles.SetDefaultStyles(Styles, false);
			OnApplyNodeStyles(e);
			if (!hasInternalStyles && e.NodeStyles.ShouldSerialize())
			{
				node.SetStyles(e.NodeStyles);
				OnTreeChanged(new C1TreeViewChangedEventArgs
				{
					Action = C1TreeViewChangedAction.UpdateStyleNode,
					Node = node
				});
			}
		}

		public event C1TreeViewCancelEventHandler Expanding;

		public void OnExpanding(C1TreeViewCancelEventArgs e)
		{
			this.Expanding?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler Expanded;

		public void OnExpanded(C1TreeViewEventArgs e)
		{
			this.Expanded?.Invoke(this, e);
		}

		public event C1TreeViewCancelEventHandler Collapsing;

		public void OnCollapsing(C1TreeViewCancelEventArgs e)
		{
			this.Collapsing?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler Collapsed;

		public void OnCollapsed(C1TreeViewEventArgs e)
		{
			this.Collapsed?.Invoke(this, e);
		}

		public event C1TreeViewCancelEventHandler CheckStateChanging;

		public void OnCheckStateChanging(C1TreeViewCancelEventArgs e)
		{
			this.CheckStateChanging?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler CheckStateChanged;

		public void OnCheckStateChanged(C1TreeViewEventArgs e)
		{
			this.CheckStateChanged?.Invoke(this, e);
		}

		public event C1TreeViewCancelEventHandler SelectionChanging;

		public void OnSelectionChanging(C1TreeViewCancelEventArgs e)
		{
			this.SelectionChanging?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler SelectionChanged;

		/// <summary>
		/// Brings the cache in line with node.Selected before raising the event, so handlers see an
		/// up-to-date SelectedNodes. The Contains checks keep duplicates out.
		/// </summary>
		protected void OnSelectionChanged(C1TreeViewEventArgs e)
		{
			if (e.Node.Selected && !_selectedNodes.Contains(e.Node))
			{
				_selectedNodes.Add(e.Node);
			}
			if (!e.Node.Selected && _selectedNodes.Contains(e.Node))
			{
				_selectedNodes.Remove(e.Node);
			}
			this.SelectionChanged?.Invoke(this, e);
		}

		public event EventHandler DataBindingComplete;

		public void OnDataBindingComplete(EventArgs e)
		{
			this.DataBindingComplete?.Invoke(this, e);
		}

		public event C1TreeViewChangedEventHandler TreeChanged;

		/// <summary>
		/// Every action raises TreeChanged at the end, including actions with no case below. Node
		/// structure actions also rebuild the selection cache, because selected nodes may have been
		/// added or removed.
		/// </summary>
		public void OnTreeChanged(C1TreeViewChangedEventArgs e)
		{
			if (_stopTreeChange)
			{
				return;
			}
			switch (e.Action)
			{
				case C1TreeViewChangedAction.InsertColumn:
				case C1TreeViewChangedAction.AddedColunm:
					// A newly added column's default editor gets the current theme when one is
					// set.
					if (UseTheme && e.Column.GetDefaultEditor() != null)
					{
						((IC1ThemeControl)e.Column.GetDefaultEditor()).ThemeChanged(_theme);
					}
					break;
				case C1TreeViewChangedAction.AddedNode:
					// In two-way bound mode the added node is also written to the data connector.
					// One-way binding only updates the tree.
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.AddNode(e.Node);
					}
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				case C1TreeViewChangedAction.InsertedNode:
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.InsertNode(e.Node, e.NewIndex);
					}
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				case C1TreeViewChangedAction.RemovedNode:
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.RemoveNode(e.Node, e.ParentNode);
					}
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				// A move keeps the same node objects, so the selection cache and header checkbox
				// are left unchanged.
				case C1TreeViewChangedAction.MovedNode:
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.MoveNode(e.Node, e.OldIndex, e.NewIndex);
					}
					break;
				case C1TreeViewChangedAction.ClearedNode:
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.ClearNodes(e.ParentNode, e.NodeChilds);
					}
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				// Raised by EndUpdate to resynchronise once after a batch of suppressed changes.
				case C1TreeViewChangedAction.Reset:
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				case C1TreeViewChangedAction.NodeChanged:
					// Pushes the node's edited values back through its binding before the header
					// checkbox is recomputed.
					e.Node.UpdateBinding();
					CheckHeaderCheckbox();
					break;
			}
			this.TreeChanged?.Invoke(this, e);
		}

		public event EventHandler StylesChanged;

		public void OnStylesChanged(EventArgs e)
		{
			this.StylesChanged?.Invoke(this, e);
		}

		public event EventHandler<C1TreeViewCheckBoxEventArgs> NodeCheckBoxClick;

		protected void OnNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
		{
			this.NodeCheckBoxClick?.Invoke(this, e);
		}

		public void RaiseNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
		{
			OnNodeCheckBoxClick(e);
		}

		/// <summary>
		/// Calls can nest. Each one must be paired with EndMultiSelection.
		/// </summary>
		public void BeginMultiSelection()
		{
			_stopMultipleSelectionChanged++;
		}

		/// <summary>
		/// Only the outermost call raises, and only if a change was recorded. Example: Begin,
		/// Begin, two RaiseSelectionChanged calls, End (depth 1, nothing) and End (depth 0) raise a
		/// single MultipleSelectionChanged. The counter is set back to 0 when a pending change is
		/// released.
		/// </summary>
		public void EndMultiSelection()
		{
			_stopMultipleSelectionChanged--;
			if (_stopMultipleSelectionChanged <= 0 && _selectionWasChanged)
			{
				_stopMultipleSelectionChanged = 0;
				_selectionWasChanged = false;
				OnMultipleSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Outside a batch, MultipleSelectionChanged follows each SelectionChanged at once.
		/// </summary>
		public void RaiseSelectionChanged(C1TreeViewEventArgs args)
		{
			_selectionWasChanged = true;
			OnSelectionChanged(args);
			if (_stopMultipleSelectionChanged == 0)
			{
				OnMultipleSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Batched, so clearing many nodes raises at most one MultipleSelectionChanged. It loops
		/// over a copy, so changes to _selectedNodes during the loop do not disturb it. excludeNode
		/// is selected even if it was not selected before.
		/// </summary>
		public void ClearSelectedNodes(C1TreeNode excludeNode = null)
		{
			BeginMultiSelection();
			C1TreeNode[] selectedNodes = SelectedNodes;
			foreach (C1TreeNode c1TreeNode in selectedNodes)
			{
				if (excludeNode == null || !excludeNode.Equals(c1TreeNode))
				{
					c1TreeNode.Selected = false;
				}
			}
			if (excludeNode != null)
			{
				excludeNode.Selected = true;
			}
			EndMultiSelection();
		}

		public void SetDefaultStyles(TreeViewStyles styles)
		{
			_styleProvider.SetDefaultStyles(styles);
		}

		/// <summary>
		/// The options are stored on the shared auto-search service on every call, so they stay set
		/// for its later use.
		/// </summary>
		public bool Search(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, bool dfs = true, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
		{
			_autoSearchService.DFS = dfs;
			_autoSearchService.ComparisonType = comparisonType;
			_autoSearchService.StringComparison = stringComparison;
			return _autoSearchService.Search(value, columnIndex);
		}

		public bool SearchAll(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
		{
			_allSearchService.ComparisonType = comparisonType;
			_allSearchService.StringComparison = stringComparison;
			return _allSearchService.Search(value, columnIndex);
		}

		/// <summary>
		/// Loops over top-level nodes only and passes true to each. CheckAll, UncheckAll, ExpandAll
		/// and CollapseAll all work this way.
		/// </summary>
		public void CheckAll()
		{
			foreach (C1TreeNode node in Nodes)
			{
				node.Check(true);
			}
		}

		public void UncheckAll()
		{
			foreach (C1TreeNode node in Nodes)
			{
				node.Uncheck(true);
			}
		}

		public void ExpandAll()
		{
			foreach (C1TreeNode node in Nodes)
			{
				node.Expand(true);
			}
		}

		public void CollapseAll()
		{
			foreach (C1TreeNode node in Nodes)
			{
				node.Collapse(true);
			}
		}

		/// <summary>
		/// Flips the loaded images instead of reloading them, so it should be called only when the
		/// value changes. Two calls with the same value flip twice.
		/// </summary>
		public void OnRightToLeftChanged(bool rightToLeft)
		{
			_rightToLeft = rightToLeft;
			_imageWorkerService.Rotate180FlipY();
		}

		public void ResetNodeStyles(C1TreeNode node)
		{
			node.ResetStyles();
		}

		public void ResetNodeCellStyles(C1TreeNode node, int columnIndex)
		{
			node.ResetCellStyles(columnIndex);
		}

		/// <summary>
		/// Stops data changes for processing multiple insertions and deletions.
		/// </summary>
		public void BeginUpdate()
		{
			_stopTreeChange = true;
		}

		/// <summary>
		/// Enables data changes after the processing multiple insertions and deletions.
		/// </summary>
		public void EndUpdate()
		{
			_stopTreeChange = false;
			OnTreeChanged(new C1TreeViewChangedEventArgs
			{
				Action = C1TreeViewChangedAction.Reset
			});
		}

		internal void RaiseColumnHeaderMouseClick(C1TreeViewColumnMouseEventArgs e)
		{
			OnColumnHeaderMouseClick(e);
		}

		/// <summary>
		/// While _applyTheme is set, any Styles change raised by applying themed defaults makes
		/// UpdateStyles reset column styles instead of merging.
		/// </summary>
		internal void ResetThemedStyles()
		{
			_applyTheme = true;
			TreeViewStyles defaultTreeViewStyles = _styleProvider.GetDefaultTreeViewStyles();
			if (!defaultTreeViewStyles.Equals(Styles))
			{
				Styles.SetDefaultStyles(defaultTreeViewStyles, true);
			}
			_applyTheme = false;
		}

		/// <summary>
		/// Uses reflection so any control with a public ThemeChanged method can receive the current
		/// theme as its single argument.
		/// </summary>
		internal void ApplyThemeToCustomEditor(Control control)
		{
			MethodInfo method = control?.GetType()?.GetMethod("ThemeChanged");
			if (method != null)
			{
				method.Invoke(control, new object[1] { _theme });
			}
		}

		internal void ApplyThemeToEditor(Input.IInputEditor defaultEditor)
		{
			if (defaultEditor != null)
			{
				((IC1ThemeControl)defaultEditor).ThemeChanged(_theme);
			}
		}

		internal bool IsDesignMode { get; set; }

		internal void BeginInit(bool designMode)
		{
			IsDesignMode = designMode;
		}

		/// <summary>
		/// Once initialisation finishes, the placeholder column is removed. At run time, column
		/// editor controls are hidden.
		/// </summary>
		internal void EndInit()
		{
			if (Columns.Where((C1TreeColumn x) => x.IsDefault).Count() > 0)
			{
				Columns.Remove(Columns.First((C1TreeColumn x) => x.IsDefault));
			}
			if (!IsDesignMode)
			{
				foreach (Control item in from x in Columns
										 where x.Editor != null
										 select x.Editor)
				{
					item.Visible = false;
				}
			}
		}

		/// <summary>
		/// Search order: a key equal to the state's name, then the Normal image for its group,
		/// then, for a list with no named keys, the image at the group index. Otherwise built-in
		/// images are used.
		/// </summary>
		internal Image GetCurrentImageCheckBox(CheckBoxState state)
		{
			if (CheckImageList != null)
			{
				if (CheckImageList.Images.ContainsKey(state.ToString()))
				{
					return CheckImageList.Images[state.ToString()];
				}
				// Groups the VisualStyles CheckBoxState values four at a time (1-4 unchecked, 5-8
				// checked, 9-12 mixed). Example: CheckedHot is 6, and (6-1)/4 = 1 picks
				// CheckedNormal.
				int num = (int)(state - 1) / 4;
				if (CheckImageList.Images.Keys.Contains("UncheckedNormal") && num == 0)
				{
					return CheckImageList.Images["UncheckedNormal"];
				}
				if (CheckImageList.Images.Keys.Contains("CheckedNormal") && num == 1)
				{
					return CheckImageList.Images["CheckedNormal"];
				}
				if (CheckImageList.Images.Keys.Contains("MixedNormal") && num == 2)
				{
					return CheckImageList.Images["MixedNormal"];
				}
				// Counts named keys. Falling back to an index is allowed only when the list has no
				// names at all, so images 0, 1 and 2 serve as unchecked, checked and mixed.
				int num2 = (from x in CheckImageList.Images.Keys.Cast<string>().ToList()
							where !string.IsNullOrEmpty(x)
							select x).Count();
				if (num < CheckImageList.Images.Count && num2 == 0)
				{
					return CheckImageList.Images[num];
				}
			}
			return _imageWorkerService.GetCheckBoxStateImage(state);
		}

		/// <summary>
		/// Uses the same lookup as checkbox images, but keys are renamed so unchecked means
		/// collapsed and checked means expanded. Example: CheckedPressed looks up ExpandedPressed.
		/// Mixed states map to group 2, which has no named fallback.
		/// </summary>
		internal Image GetCurrentImageExpandButton(CheckBoxState state)
		{
			if (ButtonImageList != null)
			{
				string key = state.ToString().Replace("Unchecked", "Collapsed").Replace("Checked", "Expanded");
				if (ButtonImageList.Images.ContainsKey(key))
				{
					return ButtonImageList.Images[key];
				}
				int num = (int)(state - 1) / 4;
				if (ButtonImageList.Images.Keys.Contains("CollapsedNormal") && num == 0)
				{
					return ButtonImageList.Images["CollapsedNormal"];
				}
				if (ButtonImageList.Images.Keys.Contains("ExpandedNormal") && num == 1)
				{
					return ButtonImageList.Images["ExpandedNormal"];
				}
				int num2 = (from x in ButtonImageList.Images.Keys.Cast<string>().ToList()
							where !string.IsNullOrEmpty(x)
							select x).Count();
				if (num < ButtonImageList.Images.Count && num2 == 0)
				{
					return ButtonImageList.Images[num];
				}
			}
			return _imageWorkerService.GetExpandButtonStateImage(state);
		}

		/// <summary>
		/// Decides whether the node may be selected, and first clears any selection the mode
		/// forbids. Multi keeps everything. Single clears all. MultiSibling clears only when the
		/// node's Parent differs from the first selected node's. None and any other mode refuse.
		/// </summary>
		internal bool CheckSelectedMode(C1TreeNode node)
		{
			switch (SelectionMode)
			{
				case C1TreeViewSelectionMode.Multi:
					return true;
				case C1TreeViewSelectionMode.Single:
					ClearSelectedNodes();
					break;
				case C1TreeViewSelectionMode.MultiSibling:
					if (_selectedNodes.Count > 0 && !node.Parent.Equals(_selectedNodes[0].Parent))
					{
						ClearSelectedNodes();
					}
					break;
				default:
					return false;
			}
			return true;
		}

		internal string GetCheckedFieldByLevel(int level)
		{
			return BindingInfo.CheckedMemberPath.GetValue(level);
		}

		internal string GetDisabledFieldByLevel(int level)
		{
			return BindingInfo.DisabledMemberPath.GetValue(level);
		}

		internal string GetKeyFieldByLevel(int level)
		{
			return BindingInfo.KeyMemberPath.GetValue(level);
		}

		/// <summary>
		/// Uses the key paths when no parent-key paths are configured.
		/// </summary>
		internal string GetParentKeyFieldByLevel(int level)
		{
			if (BindingInfo.ParentKeyMemberPath.Count > 0)
			{
				return BindingInfo.ParentKeyMemberPath.GetValue(level);
			}
			return BindingInfo.KeyMemberPath.GetValue(level);
		}

		internal string GetDataMemberByLevel(int level)
		{
			return BindingInfo.DataMemberPath.GetValue(level);
		}

		internal C1TreeNode GetNodeByValue(object value)
		{
			return GetNodeByValue(value, Nodes);
		}

		/// <summary>
		/// Stores the theme, sends it to each column's default editor, and lets the style provider
		/// theme the default styles.
		/// </summary>
		internal void SetTheme(C1ThemeProxy themeProxy, object theme)
		{
			_theme = theme;
			foreach (C1TreeColumn column in Columns)
			{
				Input.IInputEditor defaultEditor = column.GetDefaultEditor();
				if (defaultEditor != null)
				{
					((IC1ThemeControl)defaultEditor).ThemeChanged(_theme);
				}
			}
			_styleProvider.SetThemeProxy(themeProxy);
		}

		/// <summary>
		/// Sets the connector's EventsLook flag. Without a connector, it and EndUpdateData do
		/// nothing.
		/// </summary>
		internal void BeginUpdateData()
		{
			if (_dataProvider.DataConnector != null)
			{
				_dataProvider.DataConnector.EventsLook = true;
			}
		}

		internal void EndUpdateData()
		{
			if (_dataProvider.DataConnector != null)
			{
				_dataProvider.DataConnector.EventsLook = false;
			}
		}

		internal void SetDataSource(object dataSource)
		{
			BeginUpdate();
			bool flag = false;
			_dataProvider.SetDataConnetor(dataSource);
			if (_dataProvider.DataConnector != null)
			{
				if (_dataProvider.IsSelfReferencing && BindingInfo.AutoGenerateColumns)
				{
					Columns.Clear();
				}
				Nodes.Clear();
				_dataProvider.DataConnector.BindDataSource(dataSource, this);
				flag = true;
			}
			EndUpdate();
			if (flag)
			{
				OnDataBindingComplete(EventArgs.Empty);
			}
		}

		/// <summary>
		/// For a checked node, marks the owning parent Indeterminate and pushes Checked down its
		/// subtree. For an unchecked node, recurses into its children to look for checked ones.
		/// </summary>
		private void ApplyAutoCheckChildNodes(C1TreeNode node)
		{
			if (node.Checked)
			{
				if (node.ParentCollection.Parent != null)
				{
					node.ParentCollection.Parent.CheckState = CheckState.Indeterminate;
				}
				node.SetHierarchicalCheckState(CheckState.Checked);
				return;
			}
			foreach (C1TreeNode node2 in node.Nodes)
			{
				ApplyAutoCheckChildNodes(node2);
			}
		}

		/// <summary>
		/// Scans one whole collection at a time, pushing child collections on a stack and popping
		/// the last one pushed. The first node whose GetValue equals value is returned, or null if
		/// none does.
		/// </summary>
		private C1TreeNode GetNodeByValue(object value, C1TreeNodeCollection nodes)
		{
			Stack<C1TreeNodeCollection> stack = new Stack<C1TreeNodeCollection>();
			C1TreeNodeCollection c1TreeNodeCollection = nodes;
			do
			{
				foreach (C1TreeNode item in c1TreeNodeCollection)
				{
					if (item.GetValue().Equals(value))
					{
						return item;
					}
					if (item.HasChildren)
					{
						stack.Push(item.Nodes);
					}
				}
				if (stack.Count > 0)
				{
					c1TreeNodeCollection = stack.Pop();
				}
				else
				{
					c1TreeNodeCollection = null;
				}
			}
			while (c1TreeNodeCollection != null);
			return null;
		}

		/// <summary>
		/// Appends in pre-order over the whole tree. Callers clear _selectedNodes first to avoid
		/// duplicates.
		/// </summary>
		private void ResetSelectedNodes()
		{
			foreach (C1TreeNode node in Nodes)
			{
				if (node.Selected)
				{
					_selectedNodes.Add(node);
				}
				ResetSelectedNodes(node);
			}
		}

		private void ResetSelectedNodes(C1TreeNode parentNode)
		{
			foreach (C1TreeNode node in parentNode.Nodes)
			{
				if (node.Selected)
				{
					_selectedNodes.Add(node);
				}
				ResetSelectedNodes(node);
			}
		}

		/// <summary>
		/// Only with AutoCheckChildNodes, and only top-level nodes are counted. An empty tree or
		/// all nodes unchecked gives Unchecked, all checked gives Checked, anything else
		/// Indeterminate. Example: Checked, Checked, Indeterminate gives Indeterminate.
		/// </summary>
		private void CheckHeaderCheckbox()
		{
			if (AutoCheckChildNodes)
			{
				if (Nodes.Count == 0)
				{
					HeaderCheckBox.CheckState = CheckState.Unchecked;
				}
				else if (Nodes.Count((C1TreeNode x) => x.CheckState == CheckState.Unchecked) == Nodes.Count)
				{
					HeaderCheckBox.CheckState = CheckState.Unchecked;
				}
				else if (Nodes.Count((C1TreeNode x) => x.CheckState == CheckState.Checked) == Nodes.Count)
				{
					HeaderCheckBox.CheckState = CheckState.Checked;
				}
				else
				{
					HeaderCheckBox.CheckState = CheckState.Indeterminate;
				}
			}
		}

		private void UpdateStyles()
		{
			// Styles with serializable values are merged into every column. Otherwise, or while
			// theming, columns fall back to their own reset styles. Images are then reloaded only
			// for styles that changed.
			if (Styles.ShouldSerialize() && !_applyTheme)
			{
				foreach (C1TreeColumn column in Columns)
				{
					column.Styles.Merge(Styles);
				}
			}
			else
			{
				foreach (C1TreeColumn column2 in Columns)
				{
					column2.ResetStyles();
				}
			}
			if (Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
			{
				_imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
			}
			if (Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
			{
				_imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
			}
		}

		private void Styles_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "CheckBoxStyle":
					if (Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
					{
						_imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
					}
					break;
				case "ExpandButtonStyle":
					if (Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
					{
						_imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
					}
					break;
				// Border and line properties skip the column updates in UpdateStyles, but still
				// raise StylesChanged below.
				case "BorderStyle":
				case "Border":
				case "BorderColor":
				case "LinesWidth":
				case "LinesStyle":
				case "ShowLines":
				case "LinesColor":
					break;
				default:
					UpdateStyles();
					break;
			}
			OnStylesChanged(e);
		}

		/// <summary>
		/// Drops the reference, so CheckImageList returns null and built-in images are used from
		/// then on.
		/// </summary>
		private void CheckImageList_Disposed(object sender, EventArgs e)
		{
			_checkImageList.RecreateHandle -= ImageList_RecreateHandle;
			_checkImageList.Disposed -= CheckImageList_Disposed;
			_checkImageList = null;
		}

		private void ButtonImageList_Disposed(object sender, EventArgs e)
		{
			_buttonImageList.RecreateHandle -= ImageList_RecreateHandle;
			_buttonImageList.Disposed -= ButtonImageList_Disposed;
			_buttonImageList = null;
		}

		/// <summary>
		/// Forgets the user list and asks the view to redraw images.
		/// </summary>
		private void ImageList_Disposed(object sender, EventArgs e)
		{
			if (_imageList != null)
			{
				_imageList.Disposed -= ImageList_Disposed;
			}
			_imageList = null;
			OnTreeChanged(new C1TreeViewChangedEventArgs
			{
				Action = C1TreeViewChangedAction.UpdateImages
			});
		}

		/// <summary>
		/// Shared by all three image lists. Images and checkboxes are refreshed, and so is the
		/// header of the first visible column, which ImageList_RecreateHandle and the Visible case
		/// of HeaderCheckBox_PropertyChanged both pick.
		/// </summary>
		private void ImageList_RecreateHandle(object sender, EventArgs e)
		{
			OnTreeChanged(new C1TreeViewChangedEventArgs
			{
				Action = C1TreeViewChangedAction.UpdateImages
			});
			OnTreeChanged(new C1TreeViewChangedEventArgs
			{
				Action = C1TreeViewChangedAction.UpdateCheckBoxes
			});
			C1TreeColumn c1TreeColumn = Columns.FirstOrDefault((C1TreeColumn x) => x.Visible);
			if (c1TreeColumn != null)
			{
				OnTreeChanged(new C1TreeViewChangedEventArgs
				{
					Action = C1TreeViewChangedAction.UpdateColumnHeader,
					Column = c1TreeColumn
				});
			}
		}

		private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// A new source or member rebinds the tree. Expressions are refreshed only when
				// UpdateDataMember reports a change.
				case "DataSource":
				case "DataMember":
					SetDataSource(BindingInfo.DataSource);
					if (Expressions.UpdateDataMember())
					{
						Expressions.UpdateExpressions();
					}
					break;
				// Key field changes also rebind. Here the refresh depends on UpdateDataSource
				// instead.
				case "ParentKeyField":
				case "KeyField":
					SetDataSource(BindingInfo.DataSource);
					if (Expressions.UpdateDataSource())
					{
						Expressions.UpdateExpressions();
					}
					break;
				case "CheckedFieldName":
					OnTreeChanged(new C1TreeViewChangedEventArgs
					{
						Action = C1TreeViewChangedAction.UpdateCheckBoxes
					});
					CheckHeaderCheckbox();
					break;
				case "DisabledFieldName":
					OnTreeChanged(new C1TreeViewChangedEventArgs
					{
						Action = C1TreeViewChangedAction.Invalidate
					});
					break;
			}
		}

		private void HeaderCheckBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Visible":
					{
						C1TreeColumn c1TreeColumn = Columns.FirstOrDefault((C1TreeColumn x) => x.Visible);
						if (c1TreeColumn != null)
						{
							OnTreeChanged(new C1TreeViewChangedEventArgs
							{
								Action = C1TreeViewChangedAction.UpdateColumnHeader,
								Column = c1TreeColumn
							});
						}
						break;
					}
				// Indeterminate is never pushed down. Each top-level node and its descendants get
				// the header state. Afterwards, if some nodes took the state and others did not,
				// the header becomes Indeterminate. If none took it, the header takes the state of
				// the last node that differed. Example: header Checked, three nodes, one stays
				// Unchecked, giving Indeterminate.
				case "CheckState":
					if (AutoCheckChildNodes && HeaderCheckBox.CheckState != CheckState.Indeterminate)
					{
						bool flag = false;
						// Starts true for an empty tree, so with no nodes the header keeps the
						// state just set.
						bool flag2 = Nodes.Count == 0;
						CheckState checkState = CheckState.Indeterminate;
						foreach (C1TreeNode node in Nodes)
						{
							node.CheckState = HeaderCheckBox.CheckState;
							node.SetHierarchicalCheckState(HeaderCheckBox.CheckState);
							if (node.CheckState != HeaderCheckBox.CheckState)
							{
								flag = true;
								checkState = node.CheckState;
							}
							else
							{
								flag2 = true;
							}
						}
						if (flag2 && flag)
						{
							HeaderCheckBox.CheckState = CheckState.Indeterminate;
						}
						else if (!flag2)
						{
							HeaderCheckBox.CheckState = checkState;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Unlike SetDataSource, this raises DataBindingComplete even without a connector, and
		/// raises it before EndUpdate, while TreeChanged is still suppressed.
		/// </summary>
		private void DataProvider_ConnectorChanged(object sender, EventArgs e)
		{
			BeginUpdate();
			Nodes.Clear();
			if (_dataProvider.DataConnector != null)
			{
				if (_dataProvider.DataConnector is BaseSelfReferencingDataConnector && BindingInfo.AutoGenerateColumns)
				{
					Columns.Clear();
				}
				_dataProvider.DataConnector.BindDataSource(BindingInfo.DataSource, this);
			}
			OnDataBindingComplete(EventArgs.Empty);
			EndUpdate();
		}
	}
}
