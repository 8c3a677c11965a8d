/*
 * Holds the state behind a tree view control: root nodes, columns, selection, styles, image lists,
 * data binding, theme and search, and routes their change notifications to the control as events.
 * Nearly every structural change goes through OnTreeChanged, which pushes the change to a two-way
 * data connector, rebuilds the selected-node list, refreshes the header check box and then raises
 * TreeChanged. BeginUpdate and EndUpdate mute that path while nodes are rebuilt in bulk. EndUpdate
 * then sends a single Reset. Selection changes are counted so that a batch opened by
 * BeginMultiSelection raises MultipleSelectionChanged only once, at its end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.GaldaZo;
using C1.Win.C1Themes.Shared;
using C1.Win.TreeView.ExpressionEditor;
using C1.Win.TreeView.Util;

namespace C1.Win.TreeView
{
	#region " " + TreeModel
	/// <summary>
	/// Owns the two generated image lists and the binding provider, and releases them in Dispose.
	/// An image list assigned from outside is only unhooked, never disposed.
	/// </summary>
	internal class TreeModel : IDisposable
	{
		/// <summary>
		/// Changed only through the SelectionMode setter, which first trims the current selection
		/// to fit the new mode.
		/// </summary>
		private C1TreeViewSelectionMode _selectionMode;
		private C1TreeNodeCollection _nodes;
		private C1TreeColumnCollection _columns;
		/// <summary>
		/// Mirror of the nodes whose Selected flag is true. OnSelectionChanged keeps it current,
		/// and ResetSelectedNodes rebuilds it after structural changes.
		/// </summary>
		private List<C1TreeNode> _selectedNodes;
		/// <summary>
		/// While true, OnTreeChanged returns at once: no data-connector sync, no selection rebuild
		/// and no TreeChanged event. It is a plain flag, so nested BeginUpdate calls are ended by
		/// the first EndUpdate.
		/// </summary>
		private bool _stopTreeChange;
		private TreeDataConnetorProvider _dataProvider;
		private TreeViewStyles _styles;
		private TreeStyleProvider _styleProvider;
		private ImageList _imageList;
		private ImageList _checkImageList;
		private ImageList _buttonImageList;
		private bool _checkBoxes;
		private ImageWorkerService _imageWorkerService;
		private bool _rightToLeft;
		/// <summary>
		/// A null value means no theme is applied, which is what UseTheme reports.
		/// </summary>
		private object _theme;
		/// <summary>
		/// True only while ResetThemedStyles runs, so that UpdateStyles resets column styles
		/// instead of merging the tree styles into them.
		/// </summary>
		private bool _applyTheme;
		private AutoSearchService _autoSearchService;
		private AllSearchService _allSearchService;
		private bool _canSelectHeader;
		/// <summary>
		/// Nesting depth of BeginMultiSelection. MultipleSelectionChanged is raised right away only
		/// while this is zero.
		/// </summary>
		private int _stopMultipleSelectionChanged;
		/// <summary>
		/// Records that a selection change happened, so EndMultiSelection knows whether to raise
		/// MultipleSelectionChanged.
		/// </summary>
		private bool _selectionWasChanged;

		/// <summary>
		/// The order matters. BindingInfo must exist before the data provider that receives it.
		/// Styles must be assigned through its setter, which binds it and subscribes to it, before
		/// ResetStyles and the image loads read CheckBoxStyle and ExpandButtonStyle.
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
			// The provider raises ConnectorChanged when its connector is swapped, and
			// DataProvider_ConnectorChanged rebuilds the nodes in response.
			_dataProvider = new TreeDataConnetorProvider(BindingInfo);
			_dataProvider.ConnectorChanged += DataProvider_ConnectorChanged;
			_styleProvider = new TreeStyleProvider();
			_checkImageList = new ImageList();
			_checkImageList.ImageSize = C1.Win.TreeView.Util.Consts.CheckImageListDefaultSize;
			_checkImageList.RecreateHandle += ImageList_RecreateHandle;
			_checkImageList.Disposed += CheckImageList_Disposed;

			_buttonImageList = new ImageList();
			_buttonImageList.ImageSize = C1.Win.TreeView.Util.Consts.ButtonImageListDefaultSize;
			_buttonImageList.RecreateHandle += ImageList_RecreateHandle;
			_buttonImageList.Disposed += ButtonImageList_Disposed;

			this.Styles = new TreeViewStyles();
			ResetStyles();
			_imageWorkerService.LoadCheckBoxImages(this.Styles.CheckBoxStyle);
			_imageWorkerService.LoadExpandButtonImages(this.Styles.ExpandButtonStyle, _rightToLeft);
			// Placeholder column so a new tree shows something. EndInit removes the first column
			// flagged IsDefault once real columns have been loaded.
			_columns.Add(new C1TreeColumn(true)
			{
				Name = "Column1",
				HeaderText = "Column1"
			});
			// Created last because the helper is given this model.
			Expressions = new TreeViewExpressionsHelper(this);
		}

		#region IDisposable realization

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		public void Dispose()
		{
			// remove connectors
			if (BindingInfo != null)
			{
               // Unsubscribed before DataSource is cleared further down, so that clearing it does
               // not re-enter SetDataSource during disposal.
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
				// Assigning through the setter unhooks the handlers and raises UpdateImages. The
				// caller's list is not disposed.
				ImageList = null;
			}
			if (CheckImageList != null)
			{
				// The Disposed handler is removed before disposing, so CheckImageList_Disposed
				// does not run and null the field here.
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

			
			// BindingInfo_PropertyChanged is already detached at this point, so this only drops
			// the reference to the data source.
			BindingInfo.DataSource = null;

			Expressions?.Dispose();

		}

		#endregion


		public TreeViewExpressionsHelper Expressions { get; private set; }

		public bool RightClickSelect { get; set; } = true;

		public bool MoveDownByEnter { get; set; } = true;

		public SelectionModifier SelectionModifier { get; set; } = SelectionModifier.Ctrl;

		public bool AllowUserToResizeColumns { get; set; } = true;
		public bool CanSelectHeader
		{
			get
			{
				return _canSelectHeader;
			}
			set
			{
				if (value != _canSelectHeader)
				{
					_canSelectHeader = value;
					OnCanSelectHeaderChanged(EventArgs.Empty);
				}
			}
		}

		public CheckBoxInfo HeaderCheckBox { get; set; }

		public BindingInfo BindingInfo { get; set; }

		public bool IsFocusSynchronizedWithSelection { get; set; } = true;

		public bool AutoCheckChildNodes { get; set; }

		public bool UseTheme
		{
			get { return _theme != null; }
		}

		public bool EnableDragDrop { get; set; }

		public C1TreeViewEditMode EditMode { get; set; }

		public bool AllowEditing { get; set; }

		public bool CheckBoxes
		{
			get
			{
				return _checkBoxes;
			}
			set
			{
				if (_checkBoxes != value)
				{
					_checkBoxes = value;
					OnTreeChanged(new C1TreeViewChangedEventArgs()
					{
						Action = C1TreeViewChangedAction.UpdateCheckBoxes
					});
				}
			}
		}


		public ImageList ImageList
		{
			get
			{
				return _imageList;
			}
			set
			{

				if (_imageList == value)
				{
					return;
				}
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
				OnTreeChanged(new C1TreeViewChangedEventArgs()
				{
					Action = C1TreeViewChangedAction.UpdateImages
				});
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


		public C1TreeViewSelectionMode SelectionMode
		{
			get
			{
				return _selectionMode;
			}
			set
			{
				if (_selectionMode == value)
				{
					return;
				}
				// The selection is trimmed before _selectionMode is assigned, so code that reads
				// SelectionMode while nodes are deselected still sees the old mode.
				switch (value)
				{
					case C1TreeViewSelectionMode.None:
						ClearSelectedNodes();
						break;
					case C1TreeViewSelectionMode.Single:
						// Picks the one node to keep. From the shallowest selected nodes, it takes
						// those whose grandparent key is lowest (-1 when the parent has no parent,
						// else the index of the parent's parent among its siblings), then the one
						// with the lowest index in its parent. With nothing selected this is null
						// and everything stays cleared.
						C1TreeNode firstNode = _selectedNodes
						.GroupBy(node => node.Level)
						.OrderBy(x => x.Key)
						.FirstOrDefault()?.GroupBy(node => node.Parent.Parent == null ? -1 : node.Parent.Parent.Parent.IndexOf(node.Parent.Parent))
						.OrderBy(x => x.Key)
						.FirstOrDefault()?.OrderBy(node => node.Parent.IndexOf(node)).FirstOrDefault();
						ClearSelectedNodes(firstNode);
						break;
					case C1TreeViewSelectionMode.Multi:
						// Multi allows any selection, so nothing has to be dropped.
						break;
					case C1TreeViewSelectionMode.MultiSibling:
						// Coming from Multi, a selection spread over more than one Level is
						// cleared entirely. The grouping here is by Level only.
						if (_selectionMode == C1TreeViewSelectionMode.Multi)
						{
							int count = _selectedNodes.GroupBy(n => n.Level).Count();
							if (count > 1)
							{
								ClearSelectedNodes();
							}
						}
						break;
				}
				_selectionMode = value;
			}
		}


		public C1TreeNode[] SelectedNodes
		{
			get
			{
				// Returns a copy, so callers such as ClearSelectedNodes can loop over it while
				// deselecting changes _selectedNodes.
				return _selectedNodes.ToArray();
			}
		}

		public TreeViewStyles Styles
		{
			get
			{
				return _styles;
			}
			internal set
			{
				// A null assignment is ignored, so Styles is never null after construction.
				if (value == null)
				{
					return;
				}
				if (_styles != null)
				{
					_styles.PropertyChanged -= Styles_PropertyChanged;
					_styles.UnbindStyles();
				}
				_styles = value;
				_styles.BindStyles();
				var style = _styleProvider.GetDefaultTreeViewStyles();
				_styles.SetDefaultStyles(style, false);
               // Subscribed last, so any PropertyChanged raised while binding and applying
               // defaults does not reach Styles_PropertyChanged.
               _styles.PropertyChanged += Styles_PropertyChanged;
			}
		}

		public bool ShouldSerializeStyles()
		{
			return _styles.ShouldSerialize();
		}

		public void ResetStyles()
		{
			var style = _styleProvider.GetDefaultTreeViewStyles();
			// Defaults are reapplied and the styles reset only when the provider's defaults differ
			// from the current Styles.
			if (!style.Equals(this.Styles))
			{
				this.Styles.SetDefaultStyles(style, false);
				this.Styles.ResetStyles();
			}
		}

		public bool IsBoundMode
		{
			get
			{
				// The tree counts as bound as soon as the provider holds a connector, whichever
				// source it came from.
				return _dataProvider?.DataConnector != null;
			}
		}

		public event EventHandler<C1TreeViewColumnMouseEventArgs> ColumnHeaderMouseClick;
		protected void OnColumnHeaderMouseClick(C1TreeViewColumnMouseEventArgs e)
		{
			ColumnHeaderMouseClick?.Invoke(this, e);
		}

		public event EventHandler MultipleSelectionChanged;
		public void OnMultipleSelectionChanged(EventArgs e)
		{

			MultipleSelectionChanged?.Invoke(this, e);
		}

		public event EventHandler CanSelectHeaderChanged;
		public void OnCanSelectHeaderChanged(EventArgs e)
		{
			CanSelectHeaderChanged?.Invoke(this, e);
		}

		public event C1TreeViewEventHandler NodeEnabledChanged;
		public void OnNodeEnabledChanged(C1TreeViewEventArgs e)
		{
			NodeEnabledChanged?.Invoke(this, e);
		}


		public event C1TreeViewNodeCellCancelEventHandler CellBeginEdit;
		public void OnCellBeginEdit(C1TreeViewNodeCellCancelEventArgs e)
		{
			CellBeginEdit?.Invoke(this, e);
		}


		public event C1TreeViewNodeCellEventHandler CellEndEdit;
		public void OnCellEndEdit(C1TreeViewNodeCellEventArgs e)
		{
			CellEndEdit?.Invoke(this, e);
		}


		public event C1TreeViewToolTipTextEventHandler ApplyNodeCellToolTipText;
		public void OnApplyNodeCellToolTipText(C1TreeViewToolTipTextEventArgs e)
		{
			ApplyNodeCellToolTipText?.Invoke(this, e);
		}


		public event C1TreeViewItemDragEventHandler ItemDrag;
		public void OnItemDrag(C1TreeViewItemDragEventArgs e)
		{
			ItemDrag?.Invoke(this, e);
		}


		public event C1TreeViewNodeCellStylesEventHandler ApplyNodeCellStyles;
		public void OnApplyNodeCellStyles(C1TreeViewNodeCellStylesEventArgs e)
		{
			ApplyNodeCellStyles?.Invoke(this, e);
		}


		/// <summary>
		/// If the node already has its own cell styles, the handler edits them directly. Otherwise
		/// it gets a fresh bound object seeded from the tree Styles. Both receive the tree Styles
		/// as their defaults. The fresh object is stored on the node, with an UpdateStyleNode
		/// notice, only if ShouldSerialize shows the handler changed something.
		/// </summary>
		public void RaiseApplyNodeCellStyles(C1TreeNode node, int columnIndex)
		{
			var e = new C1TreeViewNodeCellStylesEventArgs();
			e.Node = node;
			e.ColumnIndex = columnIndex;
			bool b_internal = node.HasInternalCellStyles(columnIndex);
			if (b_internal)
			{
				e.NodeCellStyles = node.GetNodeCellStyles(columnIndex);
			}
			else
			{
				e.NodeCellStyles = new TreeNodeCellStyles();
				e.NodeCellStyles.BindStyles();
				e.NodeCellStyles.Merge(this.Styles);
			}
			e.NodeCellStyles.SetDefaultStyles(this.Styles, false);
			OnApplyNodeCellStyles(e);
			// set to internal dictionary if it's empty
			if (!b_internal && e.NodeCellStyles.ShouldSerialize())
			{
				node.SetCellStyles(e.NodeCellStyles, columnIndex);
				OnTreeChanged(new C1TreeViewChangedEventArgs()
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
		/// Same flow as RaiseApplyNodeCellStyles, but for styles that cover the whole node instead
		/// of one column.
		/// </summary>
		public void RaiseApplyNodeStyles(C1TreeNode node)
		{
			var e = new C1TreeViewNodeStylesEventArgs();
			e.Node = node;
			bool b_internal = node.HasInternalStyles;
			if (b_internal)
			{
				e.NodeStyles = node.GetNodeStyles();
			}
			else
			{
				e.NodeStyles = new TreeNodeCellStyles();
				e.NodeStyles.BindStyles();
				e.NodeStyles.Merge(this.Styles);
			}
			e.NodeStyles.SetDefaultStyles(this.Styles, false);
			OnApplyNodeStyles(e);
			// set to internal dictionary if it's empty
			if (!b_internal && e.NodeStyles.ShouldSerialize())
			{
				node.SetStyles(e.NodeStyles);
				OnTreeChanged(new C1TreeViewChangedEventArgs()
				{
					Action = C1TreeViewChangedAction.UpdateStyleNode,
					Node = node
				});
			}
		}


		public event C1TreeViewCancelEventHandler Expanding;
		public void OnExpanding(C1TreeViewCancelEventArgs e)
		{
			Expanding?.Invoke(this, e);
		}


		public event C1TreeViewEventHandler Expanded;
		public void OnExpanded(C1TreeViewEventArgs e)
		{
			Expanded?.Invoke(this, e);
		}


		public event C1TreeViewCancelEventHandler Collapsing;
		public void OnCollapsing(C1TreeViewCancelEventArgs e)
		{
			Collapsing?.Invoke(this, e);
		}


		public event C1TreeViewEventHandler Collapsed;
		public void OnCollapsed(C1TreeViewEventArgs e)
		{
			Collapsed?.Invoke(this, e);
		}


		public event C1TreeViewCancelEventHandler CheckStateChanging;
		public void OnCheckStateChanging(C1TreeViewCancelEventArgs e)
		{
			CheckStateChanging?.Invoke(this, e);
		}


		public event C1TreeViewEventHandler CheckStateChanged;
		public void OnCheckStateChanged(C1TreeViewEventArgs e)
		{
			CheckStateChanged?.Invoke(this, e);
		}


		public event C1TreeViewCancelEventHandler SelectionChanging;
		public void OnSelectionChanging(C1TreeViewCancelEventArgs e)
		{
			SelectionChanging?.Invoke(this, e);
		}


		public event C1TreeViewEventHandler SelectionChanged;
		protected void OnSelectionChanged(C1TreeViewEventArgs e)
		{
			// The Contains checks keep the list free of duplicates when the same node is reported
			// more than once.
			if (e.Node.Selected && !_selectedNodes.Contains(e.Node))
			{
				_selectedNodes.Add(e.Node);
			}
			if (!e.Node.Selected && _selectedNodes.Contains(e.Node))
			{
				_selectedNodes.Remove(e.Node);
			}
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		public event EventHandler DataBindingComplete;
		public void OnDataBindingComplete(EventArgs e)
		{
			DataBindingComplete?.Invoke(this, e);
		}


		public event C1TreeViewChangedEventHandler TreeChanged;
		public void OnTreeChanged(C1TreeViewChangedEventArgs e)
		{
			// Muted between BeginUpdate and EndUpdate. EndUpdate's Reset rebuilds whatever was
			// skipped.
			if (_stopTreeChange)
			{
				return;
			}
			switch (e.Action)
			{
				case C1TreeViewChangedAction.AddedColunm:
				case C1TreeViewChangedAction.InsertColumn:
					// set treeview editor to _theme object if it's c1 control
					if (UseTheme && e.Column.GetDefaultEditor() != null)
					{
						((IC1ThemeControl)e.Column.GetDefaultEditor()).ThemeChanged(_theme);
					}
					break;
				case C1TreeViewChangedAction.AddedNode:
					// In two-way binding, node edits made in the tree are written back to the data
					// connector. Changes made during BeginUpdate skip this because of the early
					// return above.
					if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
					{
						_dataProvider.DataConnector.AddNode(e.Node);
					}
					// Adding, inserting, removing or clearing nodes can bring in or drop selected
					// nodes, so the list is rebuilt from the tree instead of patched. The same
					// holds for the cases below that clear and reset.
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
				// A move keeps the same nodes in the tree, so the selection list and the header
				// check box stay as they are.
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
				case C1TreeViewChangedAction.Reset:
					_selectedNodes.Clear();
					ResetSelectedNodes();
					CheckHeaderCheckbox();
					break;
				case C1TreeViewChangedAction.NodeChanged:
					// Actions not listed here, such as UpdateImages or Invalidate, are forwarded
					// to TreeChanged without any model-side work.
					e.Node.UpdateBinding();
					CheckHeaderCheckbox();
					break;
			}

			TreeChanged?.Invoke(this, e);
		}


		public event EventHandler StylesChanged;
		public void OnStylesChanged(EventArgs e)
		{
			StylesChanged?.Invoke(this, e);
		}


		public event EventHandler<C1TreeViewCheckBoxEventArgs> NodeCheckBoxClick;
		protected void OnNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
		{
			NodeCheckBoxClick?.Invoke(this, e);
		}

		public void RaiseNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
		{
			OnNodeCheckBoxClick(e);
		}

		/// <summary>
		/// Calls may nest. Each call must be matched by EndMultiSelection, as ClearSelectedNodes
		/// does.
		/// </summary>
		public void BeginMultiSelection()
		{
			_stopMultipleSelectionChanged++;
		}	

		public void EndMultiSelection()
		{
			_stopMultipleSelectionChanged--;
			// Fires once, at the outermost end, and only if RaiseSelectionChanged ran during the
			// batch. For example, clearing three selected nodes inside a batch raises one
			// MultipleSelectionChanged, not three.
			if(_stopMultipleSelectionChanged <= 0 && _selectionWasChanged)
			{
				_stopMultipleSelectionChanged = 0;
				_selectionWasChanged = false;
				OnMultipleSelectionChanged(EventArgs.Empty);
			}
		}


		public void RaiseSelectionChanged(C1TreeViewEventArgs args)
		{
			// The flag is set even outside a batch, and the event then fires immediately because
			// the counter is zero.
			_selectionWasChanged = true;
			OnSelectionChanged(args);
			if(_stopMultipleSelectionChanged == 0)
			{
				OnMultipleSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The excluded node is set Selected afterwards even if it was not selected before, so this
		/// also works as "select only this node". Wrapping the loop in a batch yields one
		/// MultipleSelectionChanged.
		/// </summary>
		public void ClearSelectedNodes(C1TreeNode excludeNode = null)
		{
			BeginMultiSelection();
			foreach (C1TreeNode n in this.SelectedNodes)
			{
				if (excludeNode == null || !excludeNode.Equals(n))
				{
					n.Selected = false;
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

		public bool Search(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, bool dfs = true, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
		{
			// The search services are shared, so these settings stay in effect until the next call
			// changes them.
			_autoSearchService.DFS = dfs;
			_autoSearchService.ComparisonType = comparisonType;
			_autoSearchService.StringComparison = stringComparison;
			return _autoSearchService.Search(value, columnIndex);
		}

		/// <summary>
		/// Unlike Search, this has no DFS option. Only the comparison settings are passed on.
		/// </summary>
		public bool SearchAll(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
		{
			_allSearchService.ComparisonType = comparisonType;
			_allSearchService.StringComparison = stringComparison;
			return _allSearchService.Search(value, columnIndex);
		}

		/// <summary>
		/// Checks all the check boxed in the treeview.
		/// </summary>
		public void CheckAll()
		{
			// Only the top-level nodes are visited here. Each receives true, which is left to
			// C1TreeNode to handle for its descendants.
			foreach (C1TreeNode node in this.Nodes)
			{
				node.Check(true);
			}
		}

		/// <summary>
		/// Unchecks all the check boxed in the treeview.
		/// </summary>
		public void UncheckAll()
		{
			foreach (C1TreeNode n in this.Nodes)
			{
				n.Uncheck(true);
			}
		}

		/// <summary>
		/// Expands all the nodes in the treeview.
		/// </summary>
		public void ExpandAll()
		{
			foreach (C1TreeNode n in this.Nodes)
			{
				n.Expand(true);
			}
		}

		/// <summary>
		/// Collapses all the nodes in the treeview.
		/// </summary>
		public void CollapseAll()
		{
			foreach (C1TreeNode n in this.Nodes)
			{
				n.Collapse(true);
			}
		}

		public void OnRightToLeftChanged(bool rightToLeft)
		{
			_rightToLeft = rightToLeft;
			// The cached images are flipped on every call, whatever value is passed, so this must
			// only be called when the direction really changes.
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

		public void BeginUpdate()
		{
			_stopTreeChange = true;
		}

		/// <summary>
		/// Also called by SetDataSource and DataProvider_ConnectorChanged. It always raises Reset,
		/// even if nothing changed, so the selection list and header check box are rebuilt once.
		/// </summary>
		public void EndUpdate()
		{
			_stopTreeChange = false;
			OnTreeChanged(new C1TreeViewChangedEventArgs() { Action = C1TreeViewChangedAction.Reset });
		}

		internal void RaiseColumnHeaderMouseClick(C1TreeViewColumnMouseEventArgs e)
		{
			this.OnColumnHeaderMouseClick(e);
		}

		internal void ResetThemedStyles()
		{
			// The true argument and the _applyTheme flag are the only differences from
			// ResetStyles. While the flag is set, UpdateStyles resets column styles instead of
			// merging.
			_applyTheme = true;
			TreeViewStyles style = _styleProvider.GetDefaultTreeViewStyles();
			if (!style.Equals(this.Styles))
			{
				this.Styles.SetDefaultStyles(style, true);
			}
			_applyTheme = false;
		}

		/// <summary>
		/// Applies theme to grid-specific editor.
		/// </summary>
		internal void ApplyThemeToCustomEditor(Control control)
		{
			// Looked up by reflection, so any control with a public ThemeChanged method works. A
			// control without one is left unchanged. _theme may be null here.
			System.Reflection.MethodInfo method = control?.GetType()?.GetMethod("ThemeChanged");
			method?.Invoke(control, new object[] { _theme });
		}

		/// <summary>
		/// Applies theme to control.
		/// </summary>
		internal void ApplyThemeToEditor(IC1TreeEditor defaultEditor)
		{
			// Unlike ApplyThemeToCustomEditor, this casts directly, so the editor must implement
			// IC1ThemeControl.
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

		internal void EndInit()
		{
			// Removes only the first default column. By this point, columns loaded during
			// initialization have been added alongside it.
			if (Columns.Where(x => x.IsDefault).Count() > 0)
			{
				Columns.Remove(Columns.First(x => x.IsDefault));
			}

			if (!IsDesignMode)
			{
				// make editors visible = false if it isn't design time
				foreach (Control control in Columns.Where(x => x.Editor != null).Select(x => x.Editor))
				{
					control.Visible = false;
				}
			}
		}

		/// <summary>
		/// Lookup order: an image keyed by the exact state name, then a Normal-state key for the
		/// state's group, then an image by position if no image has a key, and finally the
		/// generated image. CheckImageList becomes null once it has been disposed, which skips
		/// straight to the generated image.
		/// </summary>
		internal Image GetCurrentImageCheckBox(CheckBoxState state)
		{
			if (CheckImageList != null)
			{

				// custom check box image, preference to the image from image list
				if (CheckImageList.Images.ContainsKey(state.ToString()))
				{
					return CheckImageList.Images[state.ToString()];
				}
				// CheckBoxState runs from 1 to 12 in groups of four (Unchecked, Checked, Mixed),
				// so this maps to the CheckState values 0, 1 and 2. For example, CheckedHot = 6
				// gives (6 - 1) / 4 = 1, which is Checked.
				int index = ((int)state - 1) / 4;

				// if image's key isn't "UncheckedNormal", "CheckedNormal" or "MixedNormal" but collection has only 3 items
				// then image should be taken by index
				if (CheckImageList.Images.Keys.Contains("UncheckedNormal") && index == (int)CheckState.Unchecked)
				{
					return CheckImageList.Images["UncheckedNormal"];
				}
				else if (CheckImageList.Images.Keys.Contains("CheckedNormal") && index == (int)CheckState.Checked)
				{
					return CheckImageList.Images["CheckedNormal"];
				}
				else if (CheckImageList.Images.Keys.Contains("MixedNormal") && index == (int)CheckState.Indeterminate)
				{
					return CheckImageList.Images["MixedNormal"];
				}

				// Positional lookup is used only when no image in the list has a key. For example,
				// three unnamed images serve Unchecked, Checked and Indeterminate in that order.
				int count = ((List<string>)CheckImageList.Images.Keys.Cast<string>().ToList<string>()).Count((string x) => !string.IsNullOrEmpty(x));
				if (index < CheckImageList.Images.Count && count == 0)
				{
					return CheckImageList.Images[index];
				}
			}

			// return default imaage
			return _imageWorkerService.GetCheckBoxStateImage(state);
		}


		/// <summary>
		/// Mirrors GetCurrentImageCheckBox. Unchecked stands for collapsed and Checked for
		/// expanded, using ButtonImageList.
		/// </summary>
		internal Image GetCurrentImageExpandButton(CheckBoxState state)
		{
			if (ButtonImageList != null)
			{
				// Unchecked == Collapsed
				// Checked = Expanded

				// custom check box image, preference to the image from image list
				string stringState = state.ToString().Replace("Unchecked", "Collapsed").Replace("Checked", "Expanded");
				// "Unchecked" is replaced first because it contains "Checked". UncheckedPressed
				// becomes CollapsedPressed and not UnExpandedPressed. Mixed names keep their
				// original text.
				if (ButtonImageList.Images.ContainsKey(stringState))
				{
					return ButtonImageList.Images[stringState];
				}
				int index = ((int)state - 1) / 4;

				// if image's key isn't "CollapsedNormal" or "ExpandedNormal" but collection has only 2 items
				// then image should be taken by index
				if (ButtonImageList.Images.Keys.Contains("CollapsedNormal") && index == (int)CheckState.Unchecked)
				{
					return ButtonImageList.Images["CollapsedNormal"];
				}
				else if (ButtonImageList.Images.Keys.Contains("ExpandedNormal") && index == (int)CheckState.Checked)
				{
					return ButtonImageList.Images["ExpandedNormal"];
				}

				int count = ((List<string>)ButtonImageList.Images.Keys.Cast<string>().ToList<string>()).Count((string x) => !string.IsNullOrEmpty(x));
				if (index < ButtonImageList.Images.Count && count == 0)
				{
					return ButtonImageList.Images[index];
				}
			}

			// return default image
			return _imageWorkerService.GetExpandButtonStateImage(state);
		}

		/// <summary>
		/// Prepares the selection before a node is selected, and reports whether selection is
		/// allowed at all. Single clears everything, and MultiSibling clears when the node's parent
		/// differs from that of the first selected node. None returns false.
		/// </summary>
		internal bool CheckSelectedMode(C1TreeNode node)
		{
			switch (SelectionMode)
			{
				case C1TreeViewSelectionMode.Multi:
					return true;
				case C1TreeViewSelectionMode.Single:
					ClearSelectedNodes(null);
					break;
				case C1TreeViewSelectionMode.MultiSibling:
					if (_selectedNodes.Count > 0)
					{
						if (!node.Parent.Equals(_selectedNodes[0].Parent))
						{
							ClearSelectedNodes();
						}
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

		internal string GetParentKeyFieldByLevel(int level)
		{
			// With no parent-key paths configured, the key path for the level is used for both
			// keys.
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
		///  Sets theme to column defaut editors.
		/// </summary>
		internal void SetTheme(C1ThemeProxy themeProxy, object theme)
		{
			// Stored first so that columns added later get this theme from OnTreeChanged. Each
			// default editor must implement IC1ThemeControl.
			_theme = theme;
			foreach (C1TreeColumn column in Columns)
			{
				IC1TreeEditor defaultEditor = column.GetDefaultEditor();
				if (defaultEditor != null)
				{
					((IC1ThemeControl)defaultEditor).ThemeChanged(_theme);
				}
			}
			_styleProvider.SetThemeProxy(themeProxy);
		}

		internal void BeginUpdateData()
		{
			// No-op when unbound. It is a single flag, not a counter, so nested calls end at the
			// first EndUpdateData.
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
			// Clearing and rebinding run muted, so removing the old nodes does not write removals
			// back through a two-way connector. A single Reset follows in EndUpdate.
			BeginUpdate();
			bool b_succes = false;
			_dataProvider.SetDataConnetor(dataSource);
			if (_dataProvider.DataConnector != null)
			{
				if (_dataProvider.IsSelfReferencing && BindingInfo.AutoGenerateColumns)
				{
					Columns.Clear();
				}
				Nodes.Clear();
				_dataProvider.DataConnector.BindDataSource(dataSource, this);
				b_succes = true;
			}
			EndUpdate();
			// DataBindingComplete is raised only when a connector was created, and after the Reset
			// from EndUpdate.
			if (b_succes)
			{
				OnDataBindingComplete(EventArgs.Empty);
			}
		}

		/// <summary>
		/// A checked node sets its parent to Indeterminate and its whole subtree to Checked. An
		/// unchecked node passes the work down to its children. For example, with an unchecked root
		/// A whose child B is checked, the call on A reaches B, which marks A Indeterminate and
		/// checks B's subtree.
		/// </summary>
		private void ApplyAutoCheckChildNodes(C1TreeNode node)
		{
			if (node.Checked)
			{
				if (node.ParentCollection.Parent != null)
				{
					node.ParentCollection.Parent.CheckState = System.Windows.Forms.CheckState.Indeterminate;
				}
				node.SetHierarchicalCheckState(System.Windows.Forms.CheckState.Checked);
			}
			else
			{
				foreach (C1TreeNode child in node.Nodes)
				{
					ApplyAutoCheckChildNodes(child);
				}
			}
		}

		/// <summary>
		/// Returns C1TreeNode that has the specified value.
		/// </summary>
		/// <param name="value">Value of node.</param>
		/// <param name="nodes">Node collection.</param>
		/// <returns>C1TreeNode which value equals value.</returns>
		private C1TreeNode GetNodeByValue(object value, C1TreeNodeCollection nodes)
		{
			Stack<C1TreeNodeCollection> _stack = new Stack<C1TreeNodeCollection>();
			C1TreeNodeCollection nc = nodes;
			do
			{
				foreach (C1TreeNode nod in nc)
				{
					if (nod.GetValue().Equals(value))
					{
						return nod;
					}
					else if (nod.HasChildren)
					{
						_stack.Push(nod.Nodes);
					}
				}
				if (_stack.Count > 0)
				{
					nc = _stack.Pop();
				}
				else
				{
					nc = null;
				}
			} while (nc != null);
			return null;
		}

		/// <summary>
		/// Pre-order walk that appends every selected node. It does not clear the list, so callers
		/// must clear _selectedNodes first or entries are duplicated.
		/// </summary>
		private void ResetSelectedNodes()
		{
			foreach (C1TreeNode n in Nodes)
			{
				if (n.Selected)
				{
					_selectedNodes.Add(n);
				}
				ResetSelectedNodes(n);
			}
		}

		private void ResetSelectedNodes(C1TreeNode parentNode)
		{
			foreach (C1TreeNode n in parentNode.Nodes)
			{
				if (n.Selected)
				{
					_selectedNodes.Add(n);
				}
				ResetSelectedNodes(n);
			}
		}

		/// <summary>
		/// Only active with AutoCheckChildNodes, and only top-level nodes are considered. For
		/// example, roots that are Checked, Unchecked and Checked give Indeterminate, and an empty
		/// tree gives Unchecked. A resulting change of CheckState is handled by
		/// HeaderCheckBox_PropertyChanged.
		/// </summary>
		private void CheckHeaderCheckbox()
		{
			if (!AutoCheckChildNodes)
			{
				return;
			}
			if (Nodes.Count == 0)
			{
				HeaderCheckBox.CheckState = CheckState.Unchecked;
			}
			else
			{
				if (Nodes.Count((C1TreeNode x) => x.CheckState == CheckState.Unchecked) != this.Nodes.Count)
				{
					if (Nodes.Count((C1TreeNode x) => x.CheckState == CheckState.Checked) == this.Nodes.Count)
					{
						HeaderCheckBox.CheckState = CheckState.Checked;
					}
					else
					{
						HeaderCheckBox.CheckState = CheckState.Indeterminate;
					}
				}
				else
				{
					HeaderCheckBox.CheckState = CheckState.Unchecked;
				}
			}
		}

		private void UpdateStyles()
		{
			// If the tree styles hold non-default values and no theme is being applied, they are
			// merged into every column. Otherwise every column falls back to its own defaults.
			if (this.Styles.ShouldSerialize() && !_applyTheme)
            {
				foreach (C1TreeColumn column in this.Columns)
                {
					column.Styles.Merge(this.Styles);
                }
			}
			else
            {
				foreach(C1TreeColumn column in this.Columns)
                {
					column.ResetStyles();
                }
            }
			// Images are regenerated only when the style they were built from has changed.
			if (this.Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
			{
				_imageWorkerService.LoadCheckBoxImages(this.Styles.CheckBoxStyle);
			}
			if (this.Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
			{
				_imageWorkerService.LoadExpandButtonImages(this.Styles.ExpandButtonStyle, _rightToLeft);
			}
		}

		private void Styles_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "CheckBoxStyle":
					if (this.Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
					{
						_imageWorkerService.LoadCheckBoxImages(this.Styles.CheckBoxStyle);
					}
					break;
				case "ExpandButtonStyle":
					if (this.Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
					{
						_imageWorkerService.LoadExpandButtonImages(this.Styles.ExpandButtonStyle, _rightToLeft);
					}
					break;
				// Border and line properties do not affect column or image styles, so they only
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
			// Raised for every property, including those that needed no model-side work.
			OnStylesChanged(e);
		}


		private void CheckImageList_Disposed(object sender, EventArgs e)
		{
			_checkImageList.RecreateHandle -= ImageList_RecreateHandle;
			_checkImageList.Disposed -= CheckImageList_Disposed;
			// Nulling the field makes the image getters fall back to the generated images, and
			// makes Dispose skip this list.
			_checkImageList = null;
		}

		private void ButtonImageList_Disposed(object sender, EventArgs e)
		{
			_buttonImageList.RecreateHandle -= ImageList_RecreateHandle;
			_buttonImageList.Disposed -= ButtonImageList_Disposed;
			_buttonImageList = null;
		}

		/// <summary>
		/// Called when a list supplied from outside is disposed. The model drops it and asks the
		/// view to redraw without it.
		/// </summary>
		private void ImageList_Disposed(object sender, EventArgs e)
		{
			if (_imageList != null)
			{
				_imageList.Disposed -= ImageList_Disposed;
			}
			_imageList = null;
			OnTreeChanged(new C1TreeViewChangedEventArgs()
			{
				Action = C1TreeViewChangedAction.UpdateImages
			});
		}

		/// <summary>
		/// Shared by all three image lists. It refreshes node images, check boxes and the header of
		/// the first visible column, where the header check box is drawn.
		/// </summary>
		private void ImageList_RecreateHandle(object sender, EventArgs e)
		{
			 OnTreeChanged(new C1TreeViewChangedEventArgs()
			{
				Action = C1TreeViewChangedAction.UpdateImages
			});
			OnTreeChanged(new C1TreeViewChangedEventArgs()
			{
				Action = C1TreeViewChangedAction.UpdateCheckBoxes
			});
			C1TreeColumn column = Columns.FirstOrDefault(x => x.Visible);
			if (column != null)
			{
				OnTreeChanged(new C1TreeViewChangedEventArgs()
				{
					Action = C1TreeViewChangedAction.UpdateColumnHeader,
					Column = column
				});
			}
		}

		private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "DataSource":
				case "DataMember":
					// Rebinds from scratch. The expressions are recomputed only if the helper
					// reports that the data member changed.
					SetDataSource(this.BindingInfo.DataSource);
					if (Expressions.UpdateDataMember())
                    {
						Expressions.UpdateExpressions();
                    }
					break;
				case "ParentKeyField":
				case "KeyField":
					SetDataSource(this.BindingInfo.DataSource);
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
					// After the checked field changes, the header check box is recomputed from the
					// newly bound root states.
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

		/// <summary>
		/// Visible redraws the header of the first visible column. CheckState pushes a Checked or
		/// Unchecked header state down to every root and its subtree.
		/// </summary>
		private void HeaderCheckBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "Visible":
					C1TreeColumn column = Columns.FirstOrDefault(x => x.Visible);
					if (column != null)
					{
						OnTreeChanged(new C1TreeViewChangedEventArgs()
						{
							Action = C1TreeViewChangedAction.UpdateColumnHeader,
							Column = column
						});
					}
					break;
				case "CheckState":
					// Indeterminate is never pushed down. This guard also stops the nested call
					// caused by assigning Indeterminate below.
					if (AutoCheckChildNodes && HeaderCheckBox.CheckState != CheckState.Indeterminate)
					{
						// The variable checkstate is true when the tree is empty or at least one
						// root took the header state. The variable diff is true when some root
						// kept a different state.
						bool diff = false, checkstate = this.Nodes.Count == 0;
						CheckState state = CheckState.Indeterminate;
						foreach (C1TreeNode node in this.Nodes)
						{
							node.CheckState = HeaderCheckBox.CheckState;
							node.SetHierarchicalCheckState(HeaderCheckBox.CheckState);

							if (node.CheckState != HeaderCheckBox.CheckState)
							{
								diff = true;
								state = node.CheckState;
							}
							else
							{
								checkstate = true;
							}
						}
						// For example, with three roots and the header set to Checked, if one root
						// stays Unchecked then both flags are true and the header becomes
						// Indeterminate. If no root took the state, the header adopts the state of
						// the last differing root.
						if (checkstate && diff)
						{
							HeaderCheckBox.CheckState = CheckState.Indeterminate;
						}
						else if (!checkstate)
						{
							HeaderCheckBox.CheckState = state;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Runs when the provider switches connectors. Old nodes are always cleared while muted,
		/// and DataBindingComplete is raised even with no connector, before EndUpdate sends Reset.
		/// </summary>
		private void DataProvider_ConnectorChanged(object sender, EventArgs e)
		{
			BeginUpdate();
			Nodes.Clear();
			if (_dataProvider.DataConnector != null)
			{
				// binded as view source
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
	#endregion
}
