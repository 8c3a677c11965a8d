/*
 * Shows one or more theme item trees side by side as a two-column tree grid, with names on the
 * left and values on the right. Each row's UserData holds a ThemeItemEditor, which draws the row,
 * supplies its in-place value editor and maps the row back to the theme items. Setting RootItems
 * rebuilds the rows: the first root's children set the shape of the tree, and each row also
 * collects the item at the same relative path under every other root. A ThemeHandler reports theme
 * changes, and OnAfterThemeAction either patches rows or rebuilds them. The grid also keeps a
 * history of focused items, a sorted list of find-match rows and a filter that hides rows;
 * _updateCounter mutes focus tracking while rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Themes;
using C1.Win.Command;
using C1.Win.SuperTooltip;
using C1.Win.FlexGrid;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Dialogs;
using GardeRel.Utils;
using C1.Framework;
using GardeRel.Strings;

namespace GardeRel.Controls.ThemeTree
{
	/// <summary>
	/// Drawing, editing, search and hit testing look for a ThemeItemEditor in the row's UserData
	/// and skip rows that have none.
	/// </summary>
	public class ThemeFlexGrid : C1FlexGrid
	{
		/// <summary>
		/// Collects, over all the recursive RemoveLinkedItems calls for one removal, whether the
		/// history or the find list lost entries. OnItemsRemoved then adjusts positions and raises
		/// HistoryChanged once.
		/// </summary>
		private class RemoveLinkedItemsParams
		{
			public bool HistoryChanged;
			public bool FindRowsChanged;
		}

		/// <summary>
		/// Intermediate tree built before any rows exist. Items holds one theme item per root, with
		/// index 0 from the first root, all at the same relative path; Children mirrors the theme
		/// hierarchy.
		/// </summary>
		private class ThemeNode
		{
			public ThemeNodes Children { get { return _children; } }
			public List<ThemeItem> Items;

			private ThemeNodes _children = new ThemeNodes();
		}

		private class ThemeNodes : List<ThemeNode>
		{
		}

		/// <summary>
		/// Pairs a row's editor with the row index it was read from. ThemeItems is null when the
		/// editor is null.
		/// </summary>
		public class SelectedItem
		{
			private ThemeItemEditor _editor;
			private int _row;

			public SelectedItem(ThemeItemEditor editor, int row)
			{
				_editor = editor;
				_row = row;
			}

			public ThemeItemEditor Editor
			{
				get
				{
					return _editor;
				}
			}

			public List<ThemeItem> ThemeItems
			{
				get
				{
					if (_editor != null)
					{
						return _editor.ThemeItems;
					}
					else
					{
						return null;
					}
				}
			}

			public int Row
			{
				get
				{
					return _row;
				}
			}
		}

		/// <summary>
		/// Specifies which parts of the <see cref="ThemeItemEditor"/> should be invalidated.
		/// </summary>
		[Flags]
		public enum InvalidateNodeEditorFlags
		{
			/// <summary>
			/// The whole node. 
			/// </summary>
			All = 15,
			/// <summary>
			/// The value column (right). 
			/// </summary>
			AllValue = 14,
			/// <summary>
			/// The name column (left). 
			/// </summary>
			Name = 1,
			/// <summary>
			/// The value column except drop-down button (right). 
			/// </summary>
			Value = 2,
			/// <summary>
			/// The children sections if any. 
			/// </summary>
			Children = 4,
			/// <summary>
			/// The parent item. 
			/// </summary>
			Parent = 8
		}

		/// <summary>
		/// Pixel widths. c_MinNameColumnWidth is the lower clamp used while the user drags the
		/// border between the name and value columns.
		/// </summary>
		private const int c_IconColumnWidth = 22;
		private const int c_NameColumnWidth = 150;
		private const int c_MinNameColumnWidth = 60;
		/// <summary>
		/// Maximum number of history entries; OnFocusedItemChanged drops the oldest entries once
		/// this count is reached.
		/// </summary>
		private const int c_HistorySize = 100;
		private const bool c_DefExpandProductNodes = false;

		/// <summary>
		/// Last row for which OnAfterRowColChange raised FocusedItemChanged. -1 makes the next row
		/// change be reported even if it lands on the same index.
		/// </summary>
		private int _previousRow = -1;
		/// <summary>
		/// Row whose value editor is open, or -1. OnMouseDown ignores clicks on this row so that
		/// the editor keeps them.
		/// </summary>
		private int _editRow = -1;
		/// <summary>
		/// Runs deferred actions after 500 ms. UpdateFilter uses it to move focus away from a row
		/// the filter has just hidden.
		/// </summary>
		private DelayedHandler _delayedHandler;
		/// <summary>
		/// Nesting depth of ThemeBeginUpdate/ThemeEndUpdate. While it is above zero,
		/// OnAfterRowColChange ignores row changes, so rebuilds add no history entries.
		/// </summary>
		private int _updateCounter;
		private C1ContextMenu _valueTypeContextMenu;
		/// <summary>
		/// One value editor control per ThemeItemEditor runtime type, created on first edit in
		/// OnStartEdit and reused for every row of that type. It is disposed with the grid.
		/// </summary>
		private Dictionary<Type, Control> _editorsCache = new Dictionary<Type, Control>();
		private bool _readOnly;
		/// <summary>
		/// The roots shown together. Index 0 sets the tree shape and the other roots contribute
		/// matching items. Insert, edit, copy, cut and paste all require exactly one root.
		/// </summary>
		private List<ThemeItem> _rootItems;
		private ThemeHandler _themeHandler;
		private ThemeTreeHistory _history = new ThemeTreeHistory();
		/// <summary>
		/// Name-column drag state. OnMouseDown sets it over the border, OnMouseMove uses it, and
		/// mouse up or loss of capture clears it.
		/// </summary>
		private bool _resizeNameColumn;
		private int _startWidth;
		private int _startX;
		/// <summary>
		/// Blocks BeginEdit while StartEditing is running and while OnItemsRemoved rearranges rows.
		/// </summary>
		private bool _disableStartEditing;
		/// <summary>
		/// Editor control captured by OnValidateEdit or EndEdit, so OnLeaveEdit and OnAfterEdit can
		/// detach it from its row after editing ends.
		/// </summary>
		private Control _storedEditor;
		/// <summary>
		/// Index in _history of the current entry; entries after it form the forward list.
		/// </summary>
		private int _historyPosition;
		/// <summary>
		/// Indexes of visible rows matching _findParams, in ascending row order as UpdateFindInfo
		/// builds them. GetFindIndex binary-searches this list, so the order must hold.
		/// </summary>
		private List<int> _findRows = new List<int>();
		private FindParams _findParams;
		/// <summary>
		/// Index in _findRows of the current match, or -1.
		/// </summary>
		private int _findPosition;
		/// <summary>
		/// When set, rebuilds keep only items that can be referenced from this item (see
		/// CheckCanBeItemReferenced). The section field caches the item's own section.
		/// </summary>
		private ThemeItem _canBeReferencedFrom;
		private ThemeSectionPropBag _canBeReferencedFromSectionItem;
		private IReferenceFilter _referenceFilter;
		private FilterParams _filterParams;
		private bool _filterActive;
		private C1SuperTooltip _tooltip;
		/// <summary>
		/// Last hit-test result under the mouse. OnMouseMove compares against it so the tooltip is
		/// refreshed only when the target changes.
		/// </summary>
		private HitTestEx _hitTest;
		/// <summary>
		/// Set when a mouse-down targets a cell other than the current one, so OnGotFocus does not
		/// open an editor on the old cell before the click moves the cursor.
		/// </summary>
		private bool _suppressBeginEditOnGotFocus;
		private bool _expandProductNodes;
		/// <summary>
		/// Guards the SendKeys call in Tab handling against re-entry. It also keeps OnGotFocus from
		/// starting an edit while the synthetic Tab is processed.
		/// </summary>
		private bool _sendingKeys;

		private EventHandler _focusedItemChanged;
		private EventHandler _selectionChanged;
		private MouseEventHandler _itemMouseDown;
		private MouseEventHandler _itemMouseUp;
		private EventHandler _historyChanged;

		/// <summary>
		/// InitThemeGrid runs before the tooltip and delayed handler exist. With no roots set, the
		/// UpdateFilter it reaches returns early and needs neither of them.
		/// </summary>
		public ThemeFlexGrid()
		{
			InitThemeGrid();
			_tooltip = new C1SuperTooltip();
			_delayedHandler = new DelayedHandler() { Delay = 500 };
		}

		/// <summary>
		/// Releases the tooltip, unsubscribes from the theme handler, and disposes each cached
		/// value editor and the delayed handler. Each field is nulled, so a repeated call skips
		/// these branches.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (_tooltip != null)
			{
				_tooltip.Dispose();
				_tooltip = null;
			}
			if (_themeHandler != null)
			{
				_themeHandler.BeforeThemeAction -= new ThemeActionEventHandler(OnBeforeThemeAction);
				_themeHandler.AfterThemeAction -= new ThemeActionEventHandler(OnAfterThemeAction);
				_themeHandler.UndoActionAdd -= new UndoActionAddEventHandler(OnUndoActionAdd);
				_themeHandler = null;
			}
			if (_editorsCache != null)
			{
				foreach (KeyValuePair<Type, Control> pair in _editorsCache)
				{
					pair.Value.Dispose();
				}
				_editorsCache = null;
			}
			if (_delayedHandler != null)
			{
				_delayedHandler.Dispose();
				_delayedHandler = null;
			}
		}

		/// <summary>
		/// Takes only the first root's item (index 0) of each selected row, then lets
		/// Utils.SelectTopParents2 reduce the list in place. Copy, cut and paste-value all use it.
		/// </summary>
		private List<C1.Win.Themes.ThemeItem> SelectTopParents(List<SelectedItem> items)
		{
			List<ThemeItem> result = new List<ThemeItem>();
			foreach (SelectedItem item in items)
			{
				result.Add(item.ThemeItems[0]);
			}
			Utils.Utils.SelectTopParents2(result);
			return result;
		}

		/// <summary>
		/// Returns the row of the node's last direct child, or the given row when it is not a node
		/// or has no children.
		/// </summary>
		private int GetLastChildRow(int row)
		{
			if (Rows[row].IsNode && Rows[row].Node.LastChild != null)
				return Rows[row].Node.LastChild.Row.Index;
			return row;
		}

		/// <summary>
		/// Must be paired with ThemeEndUpdate; UpdateLocked reads the counter.
		/// </summary>
		private void ThemeBeginUpdate()
		{
			_updateCounter++;
		}

		private void ThemeEndUpdate()
		{
			_updateCounter--;
		}

		/// <summary>
		/// Creates the row's editor and links the two both ways: the editor knows its grid and row,
		/// and the row's UserData points back to the editor. Init runs last, after the links are
		/// set. AllowMerging lets GetMergedRange join the row's two cells.
		/// </summary>
		private ThemeItemEditor InitNode(Node gridNode, List<ThemeItem> themeItems)
		{
			ThemeItemEditor itemEditor = ThemeItemEditor.Create(themeItems);
			itemEditor.ThemeItems = themeItems;
			itemEditor.Grid = this;
			itemEditor.Row = gridNode.Row;
			((C1.Win.FlexGrid.RowCol)(gridNode.Row)).UserData = itemEditor;
			gridNode.Row.AllowMerging = true;
			itemEditor.Init();
			return itemEditor;
		}

		/// <summary>
		/// Adds nodes under an existing grid node, for items that arrive after a rebuild. Each new
		/// node is collapsed after its own children have been added.
		/// </summary>
		private void AddNodes(ThemeNodes themeNodes, Node gridNode)
		{
			foreach (ThemeNode themeSubNode in themeNodes)
			{
				Node subNode = gridNode.AddNode(NodeTypeEnum.LastChild, null);
				InitNode(subNode, themeSubNode.Items);
				if (themeSubNode.Children.Count > 0)
					AddNodes(themeSubNode.Children, subNode);
				subNode.Collapsed = true;
			}
		}

		/// <summary>
		/// Appends rows at the end of the grid during a full rebuild, depth first, so row order
		/// matches tree order. The two InsertNode flags depend on level and are shifted by one when
		/// expandProductNodes is set. With it false, level 0 gets (true, false) and level 2 gets
		/// (true, true); with it true, level 0 gets (false, false) and level 1 gets (true, false).
		/// </summary>
		private void AddNodes(ThemeNodes themeNodes, int level, bool expandProductNodes)
		{
			foreach (ThemeNode themeSubNode in themeNodes)
			{
				Node subNode;
				if (expandProductNodes)
				{
					subNode = Rows.InsertNode(Rows.Count, level >= 1, level > 1, level);
				}
				else
				{
					subNode = Rows.InsertNode(Rows.Count, level >= 0, level > 0, level);
				}
				InitNode(subNode, themeSubNode.Items);
				if (themeSubNode.Children.Count > 0)
					AddNodes(themeSubNode.Children, level + 1, expandProductNodes);
			}
		}

		/// <summary>
		/// Keeps an item only if its section is a base-properties section or the same section as
		/// _canBeReferencedFrom. Within that, the item must be referenceable itself or have a
		/// descendant that is, so parents stay as the path to a usable child. A null section
		/// rejects the item.
		/// </summary>
		private bool CheckCanBeItemReferenced(ThemeItem ti)
		{
			ThemeSectionPropBag sectionItem = ti.ThemeSection;
			if ((sectionItem == null) || ((!(sectionItem is BaseThemePropertiesPropBag)) && (sectionItem != _canBeReferencedFromSectionItem)))
				return false;
			if (_canBeReferencedFrom.CanReference(ti))
				return true;
			if (ti.HasChildren)
			{
				foreach (ThemeItem childItem in ti.Children)
				{
					if (CheckCanBeItemReferenced(childItem))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same depth-first rule with _referenceFilter: true if the item or any descendant passes.
		/// </summary>
		private bool CheckReferenceFilter(ThemeItem ti)
		{
			if (_referenceFilter.CanBeReferenced(ti))
				return true;
			if (ti.HasChildren)
			{
				foreach (ThemeItem childItem in ti.Children)
				{
					if (CheckReferenceFilter(childItem))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the items for one row, or null to leave the item and its subtree out. Hidden
		/// items and items failing the reference checks are dropped first. Each other root must
		/// then hold an item at the same relative path, and for property items the runtime type
		/// must match exactly. For example, with two roots, an item at relative path A.B yields
		/// [item, root 1's A.B] only when root 1 has A.B of the same type.
		/// </summary>
		private List<ThemeItem> MixThemeItem(ThemeItem ti)
		{
			if (Utils.Utils.IsHidden(ti))
				return null;

			if (_canBeReferencedFrom != null)
				if (!CheckCanBeItemReferenced(ti))
					return null;

			if (_referenceFilter != null)
				if (!CheckReferenceFilter(ti))
					return null;

			// The path relative to the first root; the same path is looked up under each other
			// root.
			string itemRelPath = ti.GetRelativeName(_rootItems[0]);
			// Validation pass: a root with no children, or with no matching item at the path,
			// rejects the whole item before any result list is built.
			for (int i = 1; i < _rootItems.Count; i++)
			{
				if (_rootItems[i].HasChildren == false)
					return null;
				ThemeItem childItem = _rootItems[i].Children.GetItemByPath(itemRelPath);
				if (childItem == null)
					return null;
				if (ti is ThemePropBase)
				{
					// This check sits inside the loop over the other roots, so ImageProp is
					// rejected only when two or more roots are shown. With one root the loop never
					// runs and image properties are kept.
					if (ti is ImageProp)
						return null;
					if (childItem.GetType() != ti.GetType())
						return null;
					// DoubleProps also must share DecimalPlaces, so that one row can show and edit
					// all of them together.
					if ((ti is DoubleProp) && (((DoubleProp)(childItem)).DecimalPlaces != ((DoubleProp)(ti)).DecimalPlaces))
						return null;
				}
			}

			List<ThemeItem> result = new List<ThemeItem>();
			result.Add(ti);
			for (int i = 1; i < _rootItems.Count; i++)
			{
				result.Add(_rootItems[i].Children.GetItemByPath(itemRelPath));
			}
			return result;
		}

		/// <summary>
		/// Walks the items depth first, skipping sections whose full name is listed in
		/// DesignerData.HiddenProducts. An item that MixThemeItem rejects drops its whole subtree,
		/// because its children are never visited.
		/// </summary>
		private void MixThemeItems(ThemeItemCollection themeItems, ThemeNodes themeNodes)
		{
			foreach (ThemeItem themeItem in themeItems)
			{
				if (themeItem is ThemeSectionPropBag)
				{
					if (DesignerData.HiddenProducts.IndexOf(themeItem.FullName) != -1)
					{
						continue;
					}
				}

				List<ThemeItem> mixedThemeItem = MixThemeItem(themeItem);
				if (mixedThemeItem != null)
				{
					ThemeNode themeNode = new ThemeNode();
					themeNode.Items = mixedThemeItem;
					themeNodes.Add(themeNode);
					if (themeItem.HasChildren)
						MixThemeItems(themeItem.Children, themeNode.Children);
				}
			}
		}

		private bool HasThemeProps(ThemeNode themeNode)
		{
			foreach (ThemeNode childNode in themeNode.Children)
			{
				if (childNode.Items[0] is ThemePropBase)
					return true;
				if (HasThemeProps(childNode))
					return true;
			}
			return false;
		}

		private void CheckThemeNodes(ThemeNodes themeNodes)
		{
			for (int i = themeNodes.Count - 1; i >= 0; i--)
			{
				CheckThemeNodes(themeNodes[i].Children);
				if (!(themeNodes[i].Items[0] is ThemePropBase))
				{
					if (!HasThemeProps(themeNodes[i]))
					{
						themeNodes.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Builds the intermediate tree from a collection under the first root. The result is an
		/// empty list when every item is filtered out.
		/// </summary>
		private ThemeNodes BuildTree(ThemeItemCollection themeItems)
		{
			ThemeNodes result = new ThemeNodes();
			MixThemeItems(themeItems, result);
			return result;
		}

		/// <summary>
		/// Full rebuild. It closes any editor, clears all rows, rebuilds from the first root and
		/// reapplies the filter. It then discards find results and history, whose row indexes and
		/// items may no longer match. Both update brackets wrap the work, so OnAfterRowColChange
		/// records nothing while rows change. A non-null position restores the scroll row and
		/// focus, as after undo/redo.
		/// </summary>
		private void UpdateControl(bool expandProductNodes, ThemeTreePosition position)
		{
			BeginUpdate();
			ThemeBeginUpdate();
			try
			{
				// Editing must end before Rows.Count = 0 removes the row the editor is bound to.
				FinishEditing(true);
				// Resetting to -1 makes the first row change after the rebuild raise
				// FocusedItemChanged.
				_previousRow = -1;

				ThemeNodes themeNodes = null;
				if (_rootItems != null && _rootItems.Count > 0)
				{
					if (_rootItems[0].HasChildren)
					{
						themeNodes = BuildTree(_rootItems[0].Children);
					}
				}

				Rows.Count = 0;
				if (themeNodes != null && themeNodes.Count > 0)
				{
					AddNodes(themeNodes, 0, expandProductNodes);
				}

				UpdateFilter();

				_findPosition = -1;
				_findRows.Clear();
				_findParams = null;

				// HistoryChanged is raised only when entries existed, so listeners are not
				// notified about an already empty history.
				if (_history.Count > 0)
				{
					_history.Clear();
					_historyPosition = -1;
					OnHistoryChanged();
				}

				if (position != null)
				{
					SetTreePosition(position);
				}
			}
			finally
			{
				ThemeEndUpdate();
				EndUpdate();
			}
		}

		private void UpdateControl(bool expandProductNodes)
		{
			UpdateControl(expandProductNodes, null);
		}

		private delegate void IterateChildrenNodesDelegate(Node node, object data);

		// returns the first row of the next sibling of the specified node
		private int SetChildrenVisible(Node node, bool visible)
		{
			Node siblingNode = node;
			int firstSiblingRow = -1;
			do
			{
				Node siblingNode2 = siblingNode.GetNode(NodeTypeEnum.NextSibling);
				if (siblingNode2 != null)
				{
					firstSiblingRow = siblingNode2.Row.Index;
				}
				else
				{
					siblingNode2 = siblingNode.GetNode(NodeTypeEnum.Parent);
					if (siblingNode2 == null)
					{
						firstSiblingRow = Rows.Count;
					}
					else
					{
						siblingNode = siblingNode2;
					}
				}
			} while (firstSiblingRow == -1);
			for (int row = node.Row.Index + 1; row < firstSiblingRow; row++)
			{
				Rows[row].Visible = visible;
			}
			return firstSiblingRow;
		}

		/// <summary>
		/// Applies _filterParams by showing or hiding rows. With no active filter, or parameters
		/// that match all rows, every row is shown and the filter is marked inactive. Otherwise
		/// rows are scanned top to bottom. A row in an excluded section hides its whole subtree and
		/// the scan jumps past it. A name match shows the row and all its ancestors, and with
		/// ShowChildren it also shows and skips the row's descendants.
		/// </summary>
		private void UpdateFilter()
		{
			if (_rootItems == null || _rootItems.Count < 0)
				return;
			if ((!_filterActive) || (_filterParams == null) || (_filterParams.MatchAllRows))
			{
				BeginUpdate();
				ThemeBeginUpdate();
				try
				{
					foreach (Row row in Rows)
					{
						row.Visible = true;
					}
				}
				finally
				{
					EndUpdate();
					ThemeEndUpdate();
				}
				_filterActive = false;
				return;
			}
			// Read before rows change, so the check after the loop can tell whether the focused
			// row was hidden.
			ThemeItemEditor oldFocusedEditor = FocusedItemEditor;
			Regex regex = null;
			if (!String.IsNullOrEmpty(_filterParams.NameFilter.Text))
			{
				regex = _filterParams.NameFilter.BuildRegex();
			}
			BeginUpdate();
			ThemeBeginUpdate();
			try
			{
				// row is advanced by hand, because SetChildrenVisible returns the row just after a
				// subtree and the scan continues from there.
				int row = 0;
				while (row < Rows.Count)
				{
					Row gridRow = Rows[row];
					ThemeItemEditor editor = (ThemeItemEditor)gridRow.UserData;
					if (editor != null)
					{
						ThemeSectionBase section = ThemeHandler.GetItemThemeSection(editor.ThemeItems[0]);
						if (section != null)
						{
							if (!_filterParams.VisibleSections.Contains(section))
							{
								gridRow.Visible = false;
								row = SetChildrenVisible(gridRow.Node, false);
								continue;
							}
							else
							{
								gridRow.Visible = true;
							}
						}
						if (!String.IsNullOrEmpty(_filterParams.NameFilter.Text))
						{
							// A parent that does not match is hidden here, but a matching
							// descendant scanned later walks up and shows it again. So the final
							// state of a parent depends on rows below it.
							gridRow.Visible = _filterParams.NameFilter.Math(editor, regex);
							if (gridRow.Visible)
							{
								Node parentNode = gridRow.Node.GetNode(NodeTypeEnum.Parent);
								while (parentNode != null)
								{
									parentNode.Row.Visible = true;
									parentNode = parentNode.GetNode(NodeTypeEnum.Parent);
								}
								if (_filterParams.ShowChildren)
								{
									row = SetChildrenVisible(gridRow.Node, true);
									continue;
								}
							}
						}
					}
					row++;
				}
				_filterActive = true;
			}
			finally
			{
				ThemeEndUpdate();
				EndUpdate();
			}

			// If the focused row is now hidden, focus moves after the delay to the next visible
			// sibling or ancestor, then to the previous one; if neither exists, the selection is
			// cleared.
			if ((oldFocusedEditor != null) && (!oldFocusedEditor.Row.Visible))
			{
				_delayedHandler.Execute(() =>
				{
					Node n = GetNextVisibleNode(oldFocusedEditor.Row.Node);
					if (n == null)
					{
						n = GetPrevVisibleNode(oldFocusedEditor.Row.Node);
					}
					if (n != null)
					{
						Select(n, true);
					}
					else
					{
						Select(-1, 0);
					}
				});
			}
		}

		/// <summary>
		/// Climbs the tree. It returns the next visible sibling if there is one; otherwise the
		/// parent when it is visible; otherwise it repeats from the parent. It returns null at the
		/// top level. GetPrevVisibleNode mirrors this with previous siblings.
		/// </summary>
		private Node GetNextVisibleNode(Node n)
		{
			while (true)
			{
				Node nextSibling = n.GetNode(NodeTypeEnum.NextVisibleSibling);
				if (nextSibling != null)
					return nextSibling;
				Node parent = n.Parent;
				if (parent == null)
					return null;
				if (parent.Row.Visible)
					return parent;
				n = parent;
			}
		}

		private Node GetPrevVisibleNode(Node n)
		{
			while (true)
			{
				Node prevSibling = n.GetNode(NodeTypeEnum.PreviousVisibleSibling);
				if (prevSibling != null)
					return prevSibling;
				Node parent = n.Parent;
				if (parent == null)
					return null;
				if (parent.Row.Visible)
					return parent;
				n = parent;
			}
		}

		/// <summary>
		/// Each finder is a linear scan of all rows, hidden ones included, and returns the first
		/// hit.
		/// </summary>
		private Row FindRowByThemeItemEditor(ThemeItemEditor tie)
		{
			foreach (Row row in Rows)
			{
				if (row.UserData == tie)
					return row;
			}
			return null;
		}

		private ThemeItemEditor FindEditorByThemeItem(ThemeItem themeItem)
		{
			foreach (Row row in Rows)
			{
				ThemeItemEditor editor = row.UserData as ThemeItemEditor;
				if ((editor != null) && (editor.IndexOfThemeItem(themeItem) != -1))
				{
					return editor;
				}
			}
			return null;
		}

		private Row FindRowByThemeItem(ThemeItem themeItem)
		{
			foreach (Row row in Rows)
			{
				ThemeItemEditor editor = row.UserData as ThemeItemEditor;
				if ((editor != null) && (editor.IndexOfThemeItem(themeItem) != -1))
				{
					return row;
				}
			}
			return null;
		}

		private Row FindRowByThemeItemName(string themeItemName)
		{
			foreach (Row row in Rows)
			{
				ThemeItemEditor editor = row.UserData as ThemeItemEditor;
				if ((editor != null) && (editor.ThemeItems[0].GetRelativeName(_rootItems[0]) == themeItemName))
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// Clears every row's selection and focuses row 0 while the update counter is raised, so
		/// OnAfterRowColChange stays silent. FocusedItemChanged is then raised once and records a
		/// history entry.
		/// </summary>
		private void SelectFirstRow()
		{
			ThemeBeginUpdate();
			foreach (Row row in Rows)
			{
				row.Selected = false;
			}
			if (Rows.Count > 0)
			{
				Select(0, 0);
			}
			ThemeEndUpdate();
			OnFocusedItemChanged(true);
		}

		private bool IsMouseOverResizableArea()
		{
			return IsMouseOverResizableArea(HitTest());
		}

		/// <summary>
		/// The grab zone is 3 pixels at the right edge of the name cell or at the left edge of the
		/// value cell. For example, if the name cell ends at x=150, x from 147 to 150 in column 0
		/// and from 150 to 153 in column 1 both count.
		/// </summary>
		private bool IsMouseOverResizableArea(HitTestInfo hti)
		{
			if ((hti.Column != 0 && hti.Column != 1) || hti.Row < 0)
			{
				return false;
			}

			Rectangle rc = GetCellRectDisplay(hti.Row, hti.Column);
			if (hti.Column == 0)
			{
				return hti.X >= rc.Right - 3 && hti.X <= rc.Right;
			}

			// Right bound of the name column is the left bound of the value column:
			return hti.X >= rc.Left && hti.X <= rc.Left + 3;
		}

		// returns true if item found
		private bool SetTreePosition(ThemeTreePosition position)
		{
			ThemeItem item = ((ThemeItem)ThemeHandler.Theme).Children.GetItemByPath(position.FocusedItemName);
			if (item == null)
				return false;
			Row row = FindRowByThemeItem(item);
			if (row == null)
				return false;
			// When the row is already focused nothing moves, and the method still reports success.
			if (Row < 0 || row != Rows[Row])
			{
				BeginUpdate();
				ThemeBeginUpdate();
				try
				{
					TopRow = position.TopRow;
					row.Node.EnsureVisible();
					Select(row.Index, 0);
				}
				finally
				{
					ThemeEndUpdate();
					EndUpdate();
				}
				// addToHistory is false, so moving through history or undo does not itself add
				// entries.
				OnFocusedItemChanged(false);
			}
			return true;
		}

		// binary search
		private int GetFindIndex(int rowIndex)
		{
			if (_findRows.Count == 0)
			{
				return 0;
			}
			int min = 0;
			int max = _findRows.Count - 1;
			do
			{
				int half = (max - min) / 2 + min;
				int row = _findRows[half];
				if (row == rowIndex)
				{
					return half;
				}
				if (row < rowIndex)
				{
					min = half + 1;
				}
				else
				{
					max = half - 1;
				}
			} while (min <= max);
			return min;
		}

		/// <summary>
		/// Rebuilds the matches from visible rows only, in row order, so _findRows stays sorted and
		/// rows hidden by the filter never become results. _findPosition is left for the caller to
		/// set.
		/// </summary>
		private void UpdateFindInfo(FindParams findParams)
		{
			_findParams = findParams;
			_findRows.Clear();
			Regex regex = _findParams.BuildRegex();
			foreach (Row row in Rows)
			{
				if (!row.Visible)
					continue;
				ThemeItemEditor editor = row.UserData as ThemeItemEditor;
				if ((editor != null) && (_findParams.Math(editor, regex)))
				{
					_findRows.Add(row.Index);
				}
			}
		}

		private delegate bool CheckThemeItemDelegate(ThemeItem themeItem, object data);

		/// <summary>
		/// Collects items from every root of every selected row, skipping duplicates and any item
		/// the callback rejects. It returns null rather than an empty list when nothing qualifies,
		/// and the *Enabled methods test for that.
		/// </summary>
		private List<ThemeItem> GetSelectedItems(CheckThemeItemDelegate checkThemeItemDelegate, object data)
		{
			if (SelectedItemCount <= 0)
			{
				return null;
			}
			List<SelectedItem> selectedEditors = GetSelectedItems();
			if (selectedEditors == null || selectedEditors.Count <= 0)
			{
				return null;
			}
			List<ThemeItem> selectedItems = new List<ThemeItem>();
			foreach (SelectedItem editorItem in selectedEditors)
			{
				foreach (ThemeItem selectedItem in editorItem.Editor.ThemeItems)
				{
					if ((!selectedItems.Contains(selectedItem)) && (checkThemeItemDelegate(selectedItem, data)))
					{
						selectedItems.Add(selectedItem);
					}
				}
			}
			if (selectedItems.Count <= 0)
			{
				return null;
			}
			return selectedItems;
		}

		private bool UpdateLocked
		{
			get
			{
				return _updateCounter > 0;
			}
		}

		protected virtual void OnItemMouseUp(MouseEventArgs e)
		{
			if (_itemMouseUp != null)
			{
				_itemMouseUp(this, e);
			}
		}

		protected virtual void OnItemMouseDown(MouseEventArgs e)
		{
			if (_itemMouseDown != null)
			{
				_itemMouseDown(this, e);
			}
		}

		/// <summary>
		/// Captures the editor before FinishEditing, so the leave and after-edit handlers can still
		/// detach it.
		/// </summary>
		private void EndEdit()
		{
			_storedEditor = Editor;
			FinishEditing(true);
		}

		/// <summary>
		/// Opens the value editor in column 1 of the focused row when the grid has focus, is
		/// writable, and the row's editor is value-editable and enabled. The flag blocks re-entry
		/// through OnRowColChange, which calls this method and can fire while StartEditing moves to
		/// column 1.
		/// </summary>
		private void BeginEdit()
		{
			if ((!_disableStartEditing) && (Row >= 0) && (Row < Rows.Count) && (!_readOnly) && (this.Focused))
			{
				ThemeItemEditor editor = Rows[Row].UserData as ThemeItemEditor;
				if ((editor != null) && (editor.ValueEditable) && (!editor.Disabled))
				{
					_disableStartEditing = true;
					StartEditing(Row, 1);
					_disableStartEditing = false;
				}
			}
		}

		/// <summary>
		/// Each cursor move tries to open the editor on the new row before the base handler runs.
		/// </summary>
		protected override void OnRowColChange(EventArgs e)
		{
			BeginEdit();
			base.OnRowColChange(e);
		}

		protected virtual void OnHistoryChanged()
		{
			if (_historyChanged != null)
			{
				_historyChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// When recording, entries after _historyPosition are discarded, the oldest entries are
		/// dropped to stay below c_HistorySize, and the new entry becomes current. For example,
		/// with 5 entries at position 2, entries 4 and 3 are removed, the new entry is added and
		/// the position becomes 3. FocusedItemChanged fires whether or not anything was recorded.
		/// </summary>
		protected virtual void OnFocusedItemChanged(bool addToHistory)
		{
			if (addToHistory && TopRow >= 0 && TopRow < Rows.Count && Row >= 0 && Row < Rows.Count)
			{
				ThemeItemEditor editor = Rows[Row].UserData as ThemeItemEditor;
				if (editor != null)
				{
					for (int i = _history.Count - 1; i > _historyPosition; i--)
					{
						_history.RemoveAt(i);
					}
					while (_history.Count >= c_HistorySize)
					{
						_history.RemoveAt(0);
					}
					_history.Add(new ThemeTreeHistoryItem(TopRow, editor.ThemeItems[0].FullName, editor.Caption));
					_historyPosition = _history.Count - 1;
					OnHistoryChanged();
				}
			}
			if (_focusedItemChanged != null)
			{
				_focusedItemChanged(this, EventArgs.Empty);
			}
		}

		protected virtual void OnSelectionChanged()
		{
			if (_selectionChanged != null)
			{
				_selectionChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Ignored during rebuilds, and then the base handler is skipped too. Otherwise only a
		/// change of row, not of column, records history and raises FocusedItemChanged.
		/// </summary>
		protected override void OnAfterRowColChange(RangeEventArgs e)
		{
			if (UpdateLocked)
				return;
			if (Row != _previousRow)
			{
				OnFocusedItemChanged(true);
				_previousRow = Row;
			}
			base.OnAfterRowColChange(e);
		}

		private void SelectChildrenRows(Row row)
		{
			Node parent = row.Node;
			while (true)
			{
				Node lastChild = parent.GetNode(NodeTypeEnum.LastChild);
				if (lastChild == null)
					break;
				parent = lastChild;
			}
			for (int i = row.Index; i <= parent.Row.Index; i++)
			{
				Rows[i].Selected = true;
			}
		}

		/// <summary>
		/// SelectionChanged fires only when the selection's first or last row changes; column-only
		/// changes do not raise it.
		/// </summary>
		protected override void OnAfterSelChange(RangeEventArgs e)
		{
			if ((e.NewRange.r1 != e.OldRange.r1) || (e.NewRange.r2 != e.OldRange.r2))
			{
				OnSelectionChanged();
			}
			base.OnAfterSelChange(e);
		}

		/// <summary>
		/// Each cell of a row with an editor is drawn entirely by that editor; rows without one use
		/// the default drawing.
		/// </summary>
		protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
		{
			ThemeItemEditor editor = Rows[e.Row].UserData as ThemeItemEditor;
			if (editor == null)
			{
				return;
			}
			editor.Draw(e);
			e.Handled = true;
		}

		/// <summary>
		/// Cells hold no data; what appears on screen comes from the row's ThemeItemEditor in
		/// OnOwnerDrawCell.
		/// </summary>
		public override object GetData(int row, int col)
		{
			return null;
		}

		/// <summary>
		/// Sets the data for the specified cell, if supported.
		/// </summary>
		/// <param name="row">Row-index of the cell.</param>
		/// <param name="col">Column-index of the cell.</param>
		/// <param name="data">value to assign.</param>
		/// <param name="coerce">If true C1FlexGrid will attempt to convert data to the cell's type.</param>
		/// <returns>True if value was successfully set.</returns>
		protected override bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			return true;
		}

		protected override Rectangle GetCellRectEditor(int row, int col)
		{
			// Moves the in-place editor one pixel right of the cell's left edge.
			Rectangle cr = base.GetCellRectEditor(row, col);
			cr.X += 1;
			return cr;
		}

		/// <summary>
		/// Allows editing only in column 1 of an enabled, value-editable row in a writable grid.
		/// Value editors are cached by the ThemeItemEditor's runtime type, so all rows of one kind
		/// share one control. A new control receives the current designer theme once, when it is
		/// created. A null control cancels the edit.
		/// </summary>
		protected override void OnStartEdit(RowColEventArgs e)
		{
			ThemeItemEditor editor = Rows[e.Row].UserData as ThemeItemEditor;
			if (editor == null)
			{
				return;
			}
			e.Cancel = editor.Disabled || ReadOnly;
			if (e.Cancel)
			{
				return;
			}
			Control control = null;
			e.Cancel = !editor.ValueEditable || (e.Col != 1);
			if (e.Cancel)
			{
				return;
			}
			if (!_editorsCache.TryGetValue(editor.GetType(), out control))
			{
				control = editor.CreateValueEditor();
				_editorsCache.Add(editor.GetType(), control);
				ThemeTreeEditor themeEditControl = control as ThemeTreeEditor;
				if (themeEditControl != null)
				{
					themeEditControl.ThemeChanged(DesignerData.DesignerTheme);
				}
			}
			if (control == null)
			{
				e.Cancel = true;
				return;
			}
			// The control is hidden here; _editRow records the row so that OnMouseDown ignores
			// clicks on it.
			control.Visible = false;
			Editor = control;
			_editRow = e.Row;
		}

		/// <summary>
		/// After the base handler prepares the control, the link connects the shared control to
		/// this row's editor. OnLeaveEdit and OnAfterEdit remove the link again.
		/// </summary>
		protected override void OnSetupEditor(RowColEventArgs e)
		{
			base.OnSetupEditor(e);
			ThemeItemEditor editor = Rows[e.Row].UserData as ThemeItemEditor;
			if (editor == null)
			{
				return;
			}
			ThemeTreeEditor themeEditControl = Editor as ThemeTreeEditor;
			if (themeEditControl != null)
			{
				themeEditControl.Link = new ThemeItemEditorLink(editor);
			}
		}

		/// <summary>
		/// Only records the current editor; it does no validation and does not call the base
		/// handler.
		/// </summary>
		protected override void OnValidateEdit(ValidateEditEventArgs e)
		{
			_storedEditor = Editor;
		}

		/// <summary>
		/// Detaches the shared control from the row and clears its value, so the next row it serves
		/// starts empty. OnAfterEdit does the same, and whichever runs second finds _storedEditor
		/// null.
		/// </summary>
		protected override void OnLeaveEdit(RowColEventArgs e)
		{
			ThemeTreeEditor themeEditControl = _storedEditor as ThemeTreeEditor;
			if (themeEditControl != null)
			{
				themeEditControl.Link = null;
				themeEditControl.Value = null;
			}
			_editRow = -1;
			_storedEditor = null;
			base.OnLeaveEdit(e);
		}

		protected override void OnAfterEdit(RowColEventArgs e)
		{
			ThemeTreeEditor themeEditControl = _storedEditor as ThemeTreeEditor;
			if (themeEditControl != null)
			{
				themeEditControl.Link = null;
				themeEditControl.Value = null;
			}
			_editRow = -1;
			_storedEditor = null;
			Invalidate();
			base.OnAfterEdit(e);
		}

		/// <summary>
		/// A press on the column border starts a resize, a click on the tree glyph toggles the
		/// node, and a click inside the row being edited is dropped. None of these reach the base
		/// handler or raise ItemMouseDown. All other clicks go to the base handler first and then
		/// raise ItemMouseDown.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (IsMouseOverResizableArea(hit))
			{
				_startWidth = Cols[0].WidthDisplay;
				_startX = e.X;
				_resizeNameColumn = true;
				return;
			}
			if (hit.Type == HitTestTypeEnum.OutlineTree)
			{
				Node node = Rows[hit.Row].Node;
				node.Expanded = !node.Expanded;
				return;
			}
			else if (_editRow >= 0 && hit.Type == HitTestTypeEnum.Cell && hit.Row == _editRow)
			{
				// disable keyboard selection
				return;
			}
			// Computed before base.OnMouseDown moves the cursor to the clicked cell, which would
			// make the two always equal.
			_suppressBeginEditOnGotFocus = (hit.Row != Row || hit.Column != Col);
			base.OnMouseDown(e);
			if (hit.Type != HitTestTypeEnum.OutlineTree)
			{
				OnItemMouseDown(e);
			}
		}

		/// <summary>
		/// A mouse-up that ends a column drag is consumed and restores the default cursor without
		/// raising ItemMouseUp.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_resizeNameColumn)
			{
				_resizeNameColumn = false;
				Cursor = null;
				return;
			}
			if (this.HitTest(e.X, e.Y).Type != HitTestTypeEnum.OutlineTree)
			{
				OnItemMouseUp(e);
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Returns null outside rows that have an editor and over the cell being edited, so no
		/// tooltip competes with the open editor. Otherwise the row's editor computes the hit at
		/// the current cursor position.
		/// </summary>
		private HitTestEx GetHitTest(HitTestInfo hti)
		{
			if (hti.Row < 0 || hti.Row >= Rows.Count)
			{
				return null;
			}
			ThemeItemEditor editor = Rows[hti.Row].UserData as ThemeItemEditor;
			if (editor == null)
			{
				return null;
			}
			if ((Editor != null) && (hti.Row == Row) && (hti.Column == Col))
			{
				return null;
			}
			Point pt = PointToClient(Cursor.Position);
			return editor.GetHitTest(pt, hti);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_tooltip.Images.Clear();
			_tooltip.SetToolTip(this, null);
		}

		/// <summary>
		/// While dragging, the name column width is the start width plus the horizontal mouse
		/// offset, clamped to c_MinNameColumnWidth. For example, start width 150, pressed at x=200
		/// and now at x=80 gives 150 - 120 = 30, which is clamped to 60.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_resizeNameColumn)
			{
				Cols[0].Width = Math.Max(c_MinNameColumnWidth, _startWidth + (e.X - _startX));
				return;
			}
			HitTestInfo hit = HitTest();

			if (IsMouseOverResizableArea(hit))
			{
				Cursor = Cursors.SizeWE;
			}
			else
			{
				Cursor = null;
			}

			HitTestEx hitEx = GetHitTest(hit);
			// The tooltip is rebuilt only when the hit target changes, so moving within one target
			// does not recreate it.
			if (!HitTestEx.IsEquals(_hitTest, hitEx))
			{
				_hitTest = hitEx;
				if (_hitTest == null)
				{
					_tooltip.Images.Clear();
					_tooltip.SetToolTip(this, null);
				}
				else
				{
					_hitTest.UpdateTooltip(this, _tooltip);
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			// Losing mouse capture ends any resize, so the next move does not change the width.
			if (!Capture)
			{
				_resizeNameColumn = false;
				Cursor = null;
			}
			base.OnMouseCaptureChanged(e);
		}

		/// <summary>
		/// A double-click inside a row goes first to the open value editor. If the editor does not
		/// consume it, the row toggles expansion, except on the tree glyph, where OnMouseDown has
		/// already toggled it. Only double-clicks outside all rows reach the base handler.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			HitTestInfo htInfo = this.HitTest(e.X, e.Y);
			if ((htInfo.Row >= 0) && (htInfo.Row < Rows.Count))
			{
				ThemeTreeEditor themeEditControl = Editor as ThemeTreeEditor;
				if ((themeEditControl != null) && (themeEditControl.DoMouseDoubleClick()))
				{
					return;
				}
				if (htInfo.Type != HitTestTypeEnum.OutlineTree)
				{
					Node node = Rows[htInfo.Row].Node;
					node.Expanded = !node.Expanded;
				}
			}
			else
			{
				base.OnMouseDoubleClick(e);
			}
		}

		protected virtual void OnBeforeThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			ThemeActionType action = e.ActionType;
		}

		/// <summary>
		/// Adds rows for items inserted into the theme. Each item is mapped to the first root: an
		/// item under another root is looked up at the same relative path under root 0 and skipped
		/// if absent there. Items that already have a row, or whose parent has no row, are ignored.
		/// The new node is placed before the first child whose first item's Index is at least the
		/// new item's Index, or last, so row order follows theme order.
		/// </summary>
		private void OnItemsAdded(List<ThemeItem> addedItems)
		{
			for (int i = 0; i < addedItems.Count; i++)
			{
				int j = 0;
				// j ends as the index of the root containing the item, or as _rootItems.Count when
				// no root does.
				for (j = 0; j < _rootItems.Count; j++)
				{
					if (addedItems[i].IsChildFor(_rootItems[j]))
					{
						break;
					}
				}
				if (j < _rootItems.Count)
				{
					ThemeItem newItem;
					if (j == 0)
					{
						newItem = addedItems[i];
					}
					else
					{
						newItem = _rootItems[0].Children.GetItemByPath(addedItems[i].GetRelativeName(_rootItems[j]));
						if (newItem == null)
							continue;
					}
					ThemeItemEditor editor = FindEditorByThemeItem(newItem);
					if (editor == null)
					{
						editor = FindEditorByThemeItem(newItem.Parent);
						if (editor != null)
						{
							List<ThemeItem> mixedThemeItem = MixThemeItem(newItem);
							if (mixedThemeItem != null)
							{
								Node parentNode = editor.Row.Node;
								Node node;
								if (parentNode.Children == 0)
								{
									node = parentNode.AddNode(NodeTypeEnum.FirstChild, null);
								}
								else
								{
									parentNode = parentNode.GetNode(NodeTypeEnum.FirstChild);
									node = null;
									while ((node == null) && (parentNode != null))
									{
										ThemeItemEditor parentEditor = parentNode.Row.UserData as ThemeItemEditor;
										if (parentEditor != null && parentEditor.ThemeItems[0].Index >= newItem.Index)
										{
											node = parentNode.AddNode(NodeTypeEnum.PreviousSibling, null);
											break;
										}

										parentNode = parentNode.GetNode(NodeTypeEnum.NextSibling);
									}
									if (node == null)
									{
										node = editor.Row.Node.AddNode(NodeTypeEnum.LastChild, null);
									}
								}
								// The subtree is filtered with the same MixThemeItem rules as a
								// full rebuild, and its nodes start collapsed.
								InitNode(node, mixedThemeItem);
								if (newItem.HasChildren)
								{
									ThemeNodes updateNodes = BuildTree(newItem.Children);
									if (updateNodes != null && updateNodes.Count > 0)
									{
										AddNodes(updateNodes, node);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes from the end so earlier indexes stay valid; indexes must be ascending, as
		/// GetIndexes produces them in indexes1.
		/// </summary>
		private void RemoveIndexes(List<ThemeItem> items, List<int> indexes)
		{
			for (int i = indexes.Count - 1; i >= 0; i--)
			{
				items.RemoveAt(indexes[i]);
			}
		}

		/// <summary>
		/// For each list1 item also found in list2, records its position in both lists. indexes1
		/// comes out ascending; indexes2 follows list1's order.
		/// </summary>
		private void GetIndexes(List<ThemeItem> list1, List<ThemeItem> list2,
			List<int> indexes1, List<int> indexes2)
		{
			indexes1.Clear();
			indexes2.Clear();
			for (int i = 0; i < list1.Count; i++)
			{
				int j = Utils.Utils.IndexOfThemeItem(list2, list1[i]);
				if (j != -1)
				{
					indexes1.Add(i);
					indexes2.Add(j);
				}
			}
		}

		/// <summary>
		/// Visits every descendant of node in pre-order, excluding node itself.
		/// </summary>
		private void IterateChildrenNodes(Node node, IterateChildrenNodesDelegate action, object data)
		{
			Node n = node.GetNode(NodeTypeEnum.FirstChild);
			if (n == null)
				return;

			do
			{
				action(n, data);
				IterateChildrenNodes(n, action, data);
				n = n.GetNode(NodeTypeEnum.NextSibling);
			} while (n != null);
		}

		/// <summary>
		/// Drops the history entries and find rows that point at a node about to be removed,
		/// shifting the current positions so they keep pointing at the same surviving entry. For
		/// example, at history position 4, removing entry 2 moves the position to 3, and removing
		/// entry 6 leaves it at 4.
		/// </summary>
		private void RemoveLinkedItems(Node node, object data)
		{
			ThemeItemEditor editor = node.Row.UserData as ThemeItemEditor;
			if (editor == null)
				return;
			string fullName = editor.ThemeItems[0].FullName;
			for (int j = _history.Count - 1; j >= 0; j--)
			{
				if (_history[j].Position.FocusedItemName == fullName)
				{
					// Removing the current entry itself (j equal to the position) also moves the
					// position back by one.
					if (j <= _historyPosition)
					{
						_historyPosition--;
					}
					_history.RemoveAt(j);
					((RemoveLinkedItemsParams)data).HistoryChanged = true;
				}
			}
			for (int j = _findRows.Count - 1; j >= 0; j--)
			{
				if (Rows[_findRows[j]] == editor.Row)
				{
					if (j < _findPosition)
					{
						_findPosition--;
					}
					_findRows.RemoveAt(j);
					((RemoveLinkedItemsParams)data).FindRowsChanged = true;
				}
			}
		}

		/// <summary>
		/// Closes editing first, then handles removed roots and removed descendants. If every root
		/// was removed, the grid is emptied. Otherwise removed roots are dropped from _rootItems,
		/// and the same indexes are removed from every row's item list, keeping each row aligned
		/// with the roots. Each remaining removed item loses its row and subtree after its history
		/// and find entries are discarded.
		/// </summary>
		private void OnItemsRemoved(List<ThemeItem> removedItems)
		{
			_disableStartEditing = true;
			EndEdit();
			List<int> rootIndexes = new List<int>();
			List<int> removedIndexes = new List<int>();
			GetIndexes(_rootItems, removedItems, rootIndexes, removedIndexes);
			// Only matches listed in rootIndexes are counted, so this means every root appears in
			// the removed list.
			if (rootIndexes.Count >= _rootItems.Count)
			{
				_rootItems = null;
				Rows.Count = 0;
				if (_history.Count > 0)
				{
					_history.Clear();
					_historyPosition = -1;
					OnHistoryChanged();
				}
				if (_findRows.Count > 0)
				{
					_findRows.Clear();
					_findPosition = -1;
				}
				_disableStartEditing = false;
				return;
			}

			if (rootIndexes.Count > 0)
			{
				RemoveIndexes(_rootItems, rootIndexes);

				foreach (Row row in Rows)
				{
					ThemeItemEditor editor = row.UserData as ThemeItemEditor;
					if (editor != null)
					{
						RemoveIndexes(editor.ThemeItems, rootIndexes);
					}
				}
			}
			
			RemoveLinkedItemsParams data = new RemoveLinkedItemsParams();
			for (int i = 0; i < removedItems.Count; i++)
			{
				// Removed roots are already handled above and have no row of their own, because
				// rows are built from the roots' children.
				if (removedIndexes.Contains(i))
					continue;
				ThemeItemEditor editor = FindEditorByThemeItem(removedItems[i]);
				if (editor != null)
				{
					Node node = editor.Row.Node;

					RemoveLinkedItems(node, data);
					IterateChildrenNodes(node, RemoveLinkedItems, data);		
					// Rows below the removed block move up by the number of rows removed. For
					// example, a node at row 5 with 3 descendants removes 4 rows, so find row 12
					// becomes 8.
					int firstRow = node.Row.Index;
					int rowCount = Rows.Count;
					editor.Row.Node.RemoveNode();
					for (int j = 0; j < _findRows.Count; j++)
					{
						if (_findRows[j] > firstRow)
							_findRows[j] -= rowCount - Rows.Count;
					}
				}
			}

			// If the current entry was removed, the position is set to 0, or to -1 when the list
			// is now empty.
			if (data.HistoryChanged)
			{
				if (_historyPosition < 0)
				{
					_historyPosition = Math.Min(0, _history.Count - 1);
				}
				OnHistoryChanged();
			}
			if (data.FindRowsChanged)
			{
				if (_findPosition < 0)
				{
					_findPosition = Math.Min(0, _findRows.Count - 1);
				}
			}
			_disableStartEditing = false;
			// Editing is reopened on whichever row has focus after the removal.
			BeginEdit();
		}

		/// <summary>
		/// Rebinds the roots to the theme the handler now holds. A single theme root is replaced by
		/// the current theme. Other roots are looked up again by full name and dropped if gone. The
		/// result is null when none remain or there is no theme.
		/// </summary>
		private void UpdateRootItems()
		{
			if ((_rootItems.Count == 1) && (_rootItems[0] is C1Theme))
			{
				if (ThemeHandler.Theme == null)
				{
					_rootItems = null;
					return;
				}
				_rootItems[0] = (ThemeItem)ThemeHandler.Theme;
				return;
			}
			if (ThemeHandler.Theme == null)
			{
				_rootItems = null;
				return;
			}
			List<ThemeItem> newRootItems = new List<ThemeItem>();
			foreach (ThemeItem item in _rootItems)
			{
				ThemeItem newItem = ((ThemeItem)ThemeHandler.Theme).Children.GetItemByPath(item.FullName);
				if (newItem != null)
				{
					newRootItems.Add(newItem);
				}
			}
			if (newRootItems.Count <= 0)
			{
				_rootItems = null;
				return;
			}
			_rootItems = newRootItems;
		}

		/// <summary>
		/// Keeps the rows in step with theme changes. Value changes only repaint and refresh the
		/// open editor. Structural changes patch rows inside update brackets. Opening, creating or
		/// closing a theme rebinds the roots and rebuilds. With no roots, every action is ignored.
		/// </summary>
		protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
		{
			if (_rootItems == null || _rootItems.Count <= 0)
				return;
			switch (e.ActionType)
			{
				case ThemeActionType.ItemsChanged:
					Invalidate();
					ThemeItemEditor editor = FocusedItemEditor;
					// A value that has become disabled cannot stay open for editing.
					if (editor != null && editor.Disabled)
					{
						EndEdit();
					}

					ThemeTreeEditor themeEditControl = Editor as ThemeTreeEditor;
					if (themeEditControl != null)
					{
						themeEditControl.UpdateValueFromLink();
					}
					break;
				case ThemeActionType.ItemsAdded:
					BeginUpdate();
					ThemeBeginUpdate();
					OnItemsAdded(e.Items);
					ThemeEndUpdate();
					EndUpdate();
					break;
				case ThemeActionType.ItemsRemoved:
					// Focus is compared before and after removal, so that a focus shift caused by
					// removed rows is recorded once, outside the update brackets.
					ThemeItemEditor itemEditor = FocusedItemEditor;
					BeginUpdate();
					ThemeBeginUpdate();
					OnItemsRemoved(e.Items);
					ThemeEndUpdate();
					EndUpdate();
					if (itemEditor != FocusedItemEditor)
					{
						OnFocusedItemChanged(true);
						_previousRow = Row;
					}
					break;
				case ThemeActionType.ItemsPasted:
					ThemeItemEditor itemEditor2 = FocusedItemEditor;
					BeginUpdate();
					ThemeBeginUpdate();
					// Replaced items (Items2) are removed before the pasted items are added.
					if (e.Items2 != null && e.Items2.Count > 0)
					{
						OnItemsRemoved(e.Items2);
					}
					OnItemsAdded(e.Items);
					ThemeEndUpdate();
					EndUpdate();
					if (itemEditor2 != FocusedItemEditor)
					{
						OnFocusedItemChanged(true);
						_previousRow = Row;
					}
					break;
				case ThemeActionType.ThemeCreated:
				case ThemeActionType.ThemeOpened:
				case ThemeActionType.ThemeClosed:
					UpdateRootItems();
					// Filter parameters are dropped and the tree is rebuilt from the rebound
					// roots, then the first row is focused.
					_filterParams = null;
					_filterActive = false;
					UpdateControl(_expandProductNodes);
					SelectFirstRow();
					break;
				case ThemeActionType.ThemeSaved:
				case ThemeActionType.ThemePropertiesChanged:
					Invalidate();
					break;
				case ThemeActionType.UndoRedo:
					UpdateRootItems();
					ThemeTreePosition position = null;
					object obj;
					if (e.UndoAction.Data.TryGetValue(this, out obj))
					{
						position = obj as ThemeTreePosition;
					}
					// Undo and redo always rebuild with product nodes expanded and restore the
					// position that OnUndoActionAdd stored.
					UpdateControl(true, position);
					break;
			}
		}

		/// <summary>
		/// Stores the current scroll row and the focused item's full path in the undo action, keyed
		/// by this grid, so undo/redo can restore the view. Nothing is stored when no row has
		/// focus.
		/// </summary>
		protected virtual void OnUndoActionAdd(ThemeHandler themeHandler, UndoActionAddEventArgs e)
		{
			ThemeItemEditor itemEditor = FocusedItemEditor;
			if (itemEditor == null)
				return;
			e.Action.Data.Add(this, new ThemeTreePosition(TopRow, itemEditor.ThemeItems[0].FullName));
		}

		protected virtual void OnCutOutItemsChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void DoExpand()
		{
			if (Row < 0 || Row >= Rows.Count)
				return;
			Rows[Row].Node.Expanded = true;
		}

		private void DoCollapse()
		{
			if (Row < 0 || Row >= Rows.Count)
				return;
			Rows[Row].Node.Expanded = false;
		}

		/// <summary>
		/// Toggles the focused node and sets every descendant to the same new state, so a second
		/// call reverses the first.
		/// </summary>
		private void DoExpandCollapseFull()
		{
			if (Row < 0 || Row >= Rows.Count)
				return;
			BeginUpdate();
			Node node = Rows[Row].Node;
			if (node.Expanded)
			{
				node.Expanded = false;
				IterateChildrenNodes(node, delegate (Node node1, object data)
				{
					node1.Expanded = false;
				}, null);
			}
			else
			{
				node.Expanded = true;
				IterateChildrenNodes(node, delegate (Node node1, object data)
				{
					node1.Expanded = true;
				}, null);
			}
			EndUpdate();
		}

		/// <summary>
		/// Maps keys to commands and returns true when one was handled. editorActive blocks Ctrl+C
		/// and Ctrl+V so the value editor keeps its own clipboard keys. editorReadOnly, which is
		/// true for the bare grid or an editor that suppresses text input, enables undo/redo and
		/// the plain keys +, -, *, Insert and Delete; otherwise those keys go to the editor.
		/// </summary>
		private bool DoKeyDown(Keys keyData, bool editorActive, bool editorReadOnly)
		{
			if (keyData == Keys.BrowserBack || keyData == (Keys.Alt | Keys.Left))
			{
				GoBack();
				return true;
			}
			if (keyData == Keys.BrowserForward || keyData == (Keys.Alt | Keys.Right))
			{
				GoForward();
				return true;
			}
			if (keyData == (Keys.Control | Keys.Add))
			{
				DoExpand();
				return true;
			}
			if (keyData == (Keys.Control | Keys.Subtract))
			{
				DoCollapse();
				return true;
			}
			if (keyData == (Keys.Control | Keys.Multiply))
			{
				DoExpandCollapseFull();
				return true;
			}
			if (keyData == (Keys.Control | Keys.R) && ResetValueEnabled())
			{
				ResetValue();
				return true;
			}
			if (keyData == (Keys.Control | Keys.L) && ClearValueEnabled())
			{
				ClearValue();
				return true;
			}
			if (keyData == Keys.F3 && FindNextEnabled())
			{
				FindNext();
				return true;
			}
			if (keyData == (Keys.Control | Keys.F3) && FindPrevEnabled())
			{
				FindPrev();
				return true;
			}
			if (keyData == (Keys.Control | Keys.E) && EditReferenceEnabled())
			{
				EditReference();
				return true;
			}
			if (keyData == (Keys.Alt | Keys.Enter) && EditItemEnabled())
			{
				EditItem();
				return true;
			}
			if (keyData == (Keys.Control | Keys.C) && !editorActive)
			{
				CopyToClipboard();
				return true;
			}
			if (keyData == (Keys.Control | Keys.V) && !editorActive)
			{
				PasteFromClipboard(PasteActions.After | PasteActions.Before | PasteActions.Child);
				return true;
			}
			// With grid Tab handling off, Tab closes the editor and re-sends Tab so focus moves to
			// the next control. Ctrl or Alt combinations, a Tab that arrives while one is already
			// being sent, and an unfocused grid return false without sending.
			if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
			{
				if (KeyActionTab == KeyActionEnum.None)
				{
					FinishEditing(false);
					if (this.Focused && Application.MessageLoop
						&& (Control.ModifierKeys & Keys.Control) == 0
						&& (Control.ModifierKeys & Keys.Alt) == 0
						&& !_sendingKeys)
					{
						_sendingKeys = true;
						SendKeys.SendWait((Control.ModifierKeys & Keys.Shift) != 0 ? "+{tab}" : "{tab}");
						_sendingKeys = false;
						return true;
					}
				}
				return false;
			}
			if (editorReadOnly)
			{
				if (keyData == (Keys.Control | Keys.Z) && ThemeHandler.UndoStack.CanUndo(1))
				{
					ThemeHandler.UndoStack.Undo(1);
					return true;
				}
				if (keyData == (Keys.Control | Keys.Y) && ThemeHandler.UndoStack.CanRedo(1))
				{
					ThemeHandler.UndoStack.Redo(1);
					return true;
				}
				if (keyData == Keys.Add)
				{
					DoExpand();
					return true;
				}
				if (keyData == Keys.Subtract)
				{
					DoCollapse();
					return true;
				}
				if (keyData == Keys.Multiply)
				{
					DoExpandCollapseFull();
					return true;
				}
				if (keyData == Keys.Insert && GetAllowedInsertActions() != InsertActions.None)
				{
					InsertItem(InsertActions.Any);
					return true;
				}
				if (keyData == Keys.Delete && RemoveItemsEnabled())
				{
					RemoveItems();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// These control characters arrive as key presses for the Ctrl shortcuts that DoKeyDown
		/// handles; marking them handled keeps them out of the editor's text.
		/// </summary>
		protected override void OnKeyPressEdit(KeyPressEditEventArgs e)
		{
			// Ctrl+R
			if (e.KeyChar == '\u0012')
			{
				e.Handled = true;
			}
			// Ctrl+L
			if (e.KeyChar == '\u000C')
			{
				e.Handled = true;
			}
			// Ctrl+E
			if (e.KeyChar == '\u0005')
			{
				e.Handled = true;
			}
			base.OnKeyPressEdit(e);
		}

		protected override void OnKeyDownEdit(KeyEditEventArgs e)
		{
			ThemeTreeEditor themeEditControl = Editor as ThemeTreeEditor;
			// An open editor that suppresses text input counts as read-only, so the plain-key
			// commands stay available.
			e.Handled = DoKeyDown(e.KeyData, themeEditControl != null, themeEditControl != null && themeEditControl.SuppressTextInput);
			base.OnKeyDownEdit(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// With no editor open, every command in DoKeyDown is available.
			e.Handled = DoKeyDown(e.KeyData, false, true);
			base.OnKeyDown(e);
		}

		/// <summary>
		/// Opens the editor when focus arrives without a click on another cell and not from a
		/// synthetic Tab. The suppression flag lasts only for this one focus event.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (Editor == null && !_suppressBeginEditOnGotFocus && !_sendingKeys)
			{
				BeginEdit();
			}
			_suppressBeginEditOnGotFocus = false;
		}

		/// <summary>
		/// An empty grid paints the empty-area background and a centred caption instead of the base
		/// rendering.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (Rows.Count == 0 || Cols.Count == 0)
			{
				CellStyle style = Styles[CellStyleEnum.EmptyArea];
				Rectangle rc = ClientRectangle;
				using (SolidBrush brush = new SolidBrush(style.BackColor))
				{
					e.Graphics.FillRectangle(brush, rc);
				}
				TextRenderer.DrawText(e.Graphics, Strings.ThemeTreeControl.NoDataCaption, style.Font, rc, style.ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
				return;
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Insertion needs a writable grid, a handler, exactly one root and a focused row. The
		/// focused editor decides whether children, siblings or both may be added.
		/// </summary>
		public InsertActions GetAllowedInsertActions()
		{
			if (_readOnly)
			{
				return InsertActions.None;
			}
			if (ThemeHandler == null)
			{
				return InsertActions.None;
			}
			if (_rootItems == null || _rootItems.Count != 1)
			{
				return InsertActions.None;
			}
			ThemeItemEditor itemEditor = FocusedItemEditor;
			if (itemEditor == null)
			{
				return InsertActions.None;
			}
			InsertActions result = InsertActions.None;
			if (itemEditor.ChildCanBeAdded)
			{
				result |= InsertActions.Child;
			}
			if (itemEditor.SiblingCanBeAdded)
			{
				result |= InsertActions.After | InsertActions.Before;
			}
			return result;
		}

		/// <summary>
		/// Shows an error when nothing can be inserted. Otherwise the dialog inserts relative to
		/// the focused item, and the new item's row is focused if one exists for it by then.
		/// </summary>
		public ThemeItem InsertItem(InsertActions prefferedActions)
		{
			if (GetAllowedInsertActions() == InsertActions.None)
			{
				Utils.Utils.MError(this, Strings.ThemeTreeControl.NewPropertiesCanNotBeAdded);
				return null;
			}
			ThemeItem item = AddThemeItemDialog.DoInsertItem(ThemeHandler, FocusedItemEditor.ThemeItems[0], prefferedActions);
			if (item != null)
			{
				SetFocusedItem(item);
			}
			return item;
		}

		/// <summary>
		/// Needs a writable grid, a handler, exactly one root and a focused item that is not Fixed.
		/// </summary>
		public bool EditItemEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			if (ThemeHandler == null)
			{
				return false;
			}
			if (_rootItems == null || _rootItems.Count != 1)
			{
				return false;
			}
			ThemeItemEditor editor = FocusedItemEditor;
			if (editor == null || editor.Fixed)
			{
				return false;
			}
			return true;
		}

		public bool EditItem()
		{
			if (!EditItemEnabled())
			{
				Utils.Utils.MError(this, Strings.ThemeTreeControl.PropertiesCanNotBeChanged);
				return false;
			}
			return EditThemeItemDialog.DoEditItem(ThemeHandler, FocusedItemEditor.ThemeItems[0]);
		}

		public bool EditReferenceEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			if (ThemeHandler == null)
			{
				return false;
			}
			ThemeItemEditor editor = FocusedItemEditor;
			if (editor == null || !editor.ReferenceEditable)
			{
				return false;
			}
			return true;
		}

		public bool EditReference()
		{
			if (!EditReferenceEnabled())
			{
				return false;
			}
			return EditReferenceDialog.DoEditReference(FocusedItemEditor);
		}

		/// <summary>
		/// Sections never qualify, an item holding a value does, and an empty item without children
		/// does not. For an empty parent, the answer comes from iterating its children with the
		/// IsEmpty test.
		/// </summary>
		private bool ClearValueCallback(ThemeItem themeItem, object data)
		{
			if (themeItem is ThemeSectionPropBag)
			{
				return false;
			}
			if (!themeItem.IsEmpty)
			{
				return true;
			}
			if (!themeItem.HasChildren)
			{
				return false;
			}
			return !themeItem.Children.IterateItems<bool>(delegate (ThemeItem item, bool callbackData)
			{
				return item.IsEmpty;
			}, false);
		}

		/// <summary>
		/// Enabled when at least one item of the selected rows passes ClearValueCallback.
		/// </summary>
		public bool ClearValueEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			return GetSelectedItems(ClearValueCallback, null) != null;
		}

		public bool ClearValue()
		{
			if (_readOnly)
			{
				return false;
			}
			List<ThemeItem> selectedItems = GetSelectedItems(ClearValueCallback, null);
			if (selectedItems == null || selectedItems.Count == 0)
			{
				return false;
			}
			return ThemeHandler.MakeItemsEmpty(selectedItems, true);
		}


		/// <summary>
		/// Delegates to the handler, which decides whether each item can return to its default
		/// state.
		/// </summary>
		private bool ResetValueCallback(ThemeItem themeItem, object data)
		{
			return ThemeHandler.CanResetItemToDefaultState(themeItem);
		}

		public bool ResetValueEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			return GetSelectedItems(ResetValueCallback, null) != null;
		}

		public bool ResetValue()
		{
			if (_readOnly)
			{
				return false;
			}
			List<ThemeItem> selectedItems = GetSelectedItems(ResetValueCallback, null);
			if (selectedItems == null)
			{
				return false;
			}
			return ThemeHandler.ResetItems(this, selectedItems);
		}

		/// <summary>
		/// Only items that carry a reference qualify; the handler receives them with a null
		/// reference.
		/// </summary>
		private bool RemoveReferenceCallback(ThemeItem themeItem, object data)
		{
			return themeItem.Ref != null;
		}

		public bool RemoveReferenceEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			return GetSelectedItems(RemoveReferenceCallback, null) != null;
		}

		public bool RemoveReference()
		{
			if (_readOnly)
			{
				return false;
			}
			List<ThemeItem> selectedItems = GetSelectedItems(RemoveReferenceCallback, null);
			if (selectedItems == null)
			{
				return false;
			}
			return ThemeHandler.ChangeItemsReference(selectedItems, null);
		}

		public bool RemoveItemsEnabled()
		{
			if (_readOnly)
			{
				return false;
			}
			return (SelectedItemCount > 0);
		}

		/// <summary>
		/// Every item of every selected row is passed on, from all roots alike.
		/// </summary>
		public bool RemoveItems()
		{
			if (!RemoveItemsEnabled())
			{
				return false;
			}
			List<ThemeItem> selectedItems = GetSelectedItems(delegate (ThemeItem themeItem, object data)
			{
				return true;
			}, null);
			if (selectedItems == null)
			{
				return false;
			}
			return ThemeHandler.RemoveItems(this, selectedItems);
		}

		/// <summary>
		/// An entry is usable only if its item still exists in the theme and has a visible row, so
		/// GoBack and GoForward skip deleted or filtered targets. The index is not range-checked.
		/// </summary>
		public bool IsHistoryPositionValid(int historyPosition)
		{
			ThemeTreeHistoryItem item = _history[historyPosition];
			ThemeItem themeItem = ((ThemeItem)ThemeHandler.Theme).Children.GetItemByPath(item.Position.FocusedItemName);
			if (themeItem == null)
				return false;
			Row row = FindRowByThemeItem(themeItem);
			return row != null && row.Visible;
		}

		/// <summary>
		/// The position changes even when the item cannot be found; the return value only reports
		/// whether the view moved.
		/// </summary>
		public bool GoHistory(int historyPosition)
		{
			ThemeTreeHistoryItem item = _history[historyPosition];
			bool result = SetTreePosition(item.Position);
			if (_historyPosition != historyPosition)
			{
				_historyPosition = historyPosition;
				OnHistoryChanged();
			}
			return result;
		}

		public bool GoForwardEnabled()
		{
			return (_historyPosition < (_history.Count - 1));
		}

		/// <summary>
		/// Skips unusable entries. For example, at position 1 with entry 2 deleted and entry 3
		/// valid, it moves to 3. It returns false when no later entry is valid.
		/// </summary>
		public bool GoForward()
		{
			if (!GoForwardEnabled())
			{
				return false;
			}
			int pos = _historyPosition + 1;
			for (; pos < _history.Count; pos++)
			{
				if (IsHistoryPositionValid(pos))
				{
					return GoHistory(pos);
				}
			}
			return false;
		}

		public bool GoBackEnabled()
		{
			return (_historyPosition > 0);
		}

		/// <summary>
		/// Mirror of GoForward, scanning backwards from the previous entry.
		/// </summary>
		public bool GoBack()
		{
			if (!GoBackEnabled())
			{
				return false;
			}
			int pos = _historyPosition - 1;
			for (; pos >= 0; pos--)
			{
				if (IsHistoryPositionValid(pos))
				{
					return GoHistory(pos);
				}
			}
			return false;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HistoryPosition
		{
			get
			{
				return _historyPosition;
			}
			// Goes through GoHistory, so the view moves and HistoryChanged is raised.
			set
			{
				if (_historyPosition == value)
				{
					return;
				}
				GoHistory(value);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FindCount
		{
			get
			{
				return _findRows.Count;
			}
		}

		/// <summary>
		/// Ignores empty text and returns true for unchanged parameters. Otherwise it rebuilds the
		/// matches and selects the first match at or after the focused row, or the last match when
		/// focus is past all of them. It returns false when nothing matched. For example, with
		/// matches [2, 5, 9] and focus on 6, row 9 is selected; with focus on 10, index 3 is
		/// clamped to 2, again row 9.
		/// </summary>
		public bool SetFindParams(FindParams findParams)
		{
			if (_rootItems == null || _rootItems.Count <= 0)
			{
				return false;
			}
			if (String.IsNullOrEmpty(findParams.Text))
			{
				return false;
			}
			if (FindParams.Same(_findParams, findParams))
			{
				return true;
			}
			UpdateFindInfo(findParams);
			if (_findRows.Count <= 0)
			{
				return false;
			}
			int rowIndex = Row;
			_findPosition = GetFindIndex(rowIndex);
			if (_findPosition >= _findRows.Count)
			{
				_findPosition = _findRows.Count - 1;
			}
			if (rowIndex == _findRows[_findPosition])
			{
				return true;
			}
			Select(Rows[_findRows[_findPosition]].Node, true);
			return true;
		}

		/// <summary>
		/// Disabled when there are no matches or when the only match is already focused.
		/// </summary>
		public bool FindNextEnabled()
		{
			if (_findRows.Count <= 0)
			{
				return false;
			}
			if ((_findRows.Count == 1) && (_findRows[0] == Row))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Wraps to the first match when focus is on or after the last. Otherwise GetFindIndex
		/// returns the focused row's own index or the next larger one, and steps once more when
		/// that match is the focused row itself. For example, with [2, 5, 9]: focus 5 gives index
		/// 1, which equals focus, so index 2 (row 9); focus 6 gives index 2 directly.
		/// </summary>
		public bool FindNext()
		{
			if (!FindNextEnabled())
			{
				return false;
			}
			int rowIndex = Row;
			if (rowIndex >= _findRows[_findRows.Count - 1])
			{
				_findPosition = 0;
			}
			else
			{
				_findPosition = GetFindIndex(rowIndex);
				if (_findRows[_findPosition] <= rowIndex)
				{
					_findPosition++;
					if (_findPosition >= _findRows.Count)
					{
						_findPosition = 0;
					}
				}
			}
			Select(Rows[_findRows[_findPosition]].Node, true);
			return true;
		}

		public bool FindPrevEnabled()
		{
			if (_findRows.Count <= 0)
			{
				return false;
			}
			if ((_findRows.Count == 1) && (_findRows[0] == Row))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Wraps to the last match when focus is on or before the first. Otherwise it takes the
		/// insertion index and steps back once when that match is at or after focus. For example,
		/// with [2, 5, 9] and focus 6, index 2 (row 9) steps back to 1, so row 5 is selected.
		/// </summary>
		public bool FindPrev()
		{
			if (!FindPrevEnabled())
			{
				return false;
			}
			int rowIndex = Row;
			if (rowIndex <= _findRows[0])
			{
				_findPosition = _findRows.Count - 1;
			}
			else
			{
				_findPosition = GetFindIndex(rowIndex);
				if (_findRows[_findPosition] >= rowIndex)
				{
					_findPosition--;
					if (_findPosition < 0)
					{
						_findPosition = _findRows[_findPosition];
					}
				}
			}
			Select(Rows[_findRows[_findPosition]].Node, true);
			return true;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeItem CanBeReferencedFrom
		{
			get
			{
				return _canBeReferencedFrom;
			}
			// Takes effect at the next rebuild; setting it does not refresh the rows.
			// ReferenceFilter below behaves the same way.
			set
			{
				_canBeReferencedFrom = value;
				if (_canBeReferencedFrom == null)
				{
					_canBeReferencedFromSectionItem = null;
				}
				else
				{
					_canBeReferencedFromSectionItem = _canBeReferencedFrom.ThemeSection;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IReferenceFilter ReferenceFilter
		{
			get
			{
				return _referenceFilter;
			}
			set
			{
				_referenceFilter = value;
			}
		}

		/// <summary>
		/// Unchanged parameters leave the rows as they are. Otherwise the filter is switched on and
		/// applied, and UpdateFilter switches it off again if the parameters match every row.
		/// </summary>
		public bool SetFilter(FilterParams filterParams)
		{
			if (_rootItems == null || _rootItems.Count <= 0)
			{
				return false;
			}
			if (FilterParams.Same(_filterParams, filterParams))
			{
				return true;
			}
			_filterParams = filterParams;
			_filterActive = true;
			UpdateFilter();
			return true;
		}

		public bool CopyToClipboardEnabled()
		{
			if (ThemeHandler == null)
			{
				return false;
			}
			if (_rootItems == null || _rootItems.Count != 1)
			{
				return false;
			}
			if (DesignerData.ClipboardFormat == null)
			{
				return false;
			}
			return (SelectedItemCount > 0);
		}

		/// <summary>
		/// Only the first root's items are copied, reduced by SelectTopParents.
		/// </summary>
		public bool CopyToClipboard()
		{
			if (!CopyToClipboardEnabled())
			{
				return false;
			}
			List<SelectedItem> selectedEditors = GetSelectedItems();
			if (selectedEditors == null || selectedEditors.Count <= 0)
			{
				return false;
			}
			List<ThemeItem> selectedItems = SelectTopParents(selectedEditors);
			return ThemeHandler.CopyToClipboard(selectedItems);
		}

		/// <summary>
		/// Structural paste depends on the focused editor, as insertion does; pasting a value only
		/// needs a selection.
		/// </summary>
		public PasteActions GetAllowedPasteActions()
		{
			if (_readOnly)
			{
				return PasteActions.None;
			}
			if (ThemeHandler == null)
			{
				return PasteActions.None;
			}
			if ((_rootItems == null) || (_rootItems.Count != 1))
			{
				return PasteActions.None;
			}
			if (DesignerData.ClipboardFormat == null)
			{
				return PasteActions.None;
			}
			PasteActions result = PasteActions.None;
			ThemeItemEditor itemEditor = FocusedItemEditor;
			if (itemEditor != null)
			{
				if (itemEditor.ChildCanBeAdded)
				{
					result |= PasteActions.Child;
				}
				if (itemEditor.SiblingCanBeAdded)
				{
					result |= PasteActions.After | PasteActions.Before;
				}
			}
			if (SelectedItemCount > 0)
			{
				result |= PasteActions.Value;
			}
			return result;
		}

		/// <summary>
		/// The destination comes from the first flag set, checked in the order Before, After,
		/// Child, so the Ctrl+V combination of all three pastes before the focused item. Before
		/// inserts at the item's own index under its parent, After at that index plus one, and
		/// Child at the end of the item's children. For example, a focused item at index 3 gives 3
		/// for Before and 4 for After.
		/// </summary>
		public List<ThemeItem> PasteFromClipboard(PasteActions action)
		{
			if ((GetAllowedPasteActions() & (PasteActions.After | PasteActions.Before | PasteActions.Child)) == PasteActions.None)
			{
				Utils.Utils.MError(this, Strings.ThemeTreeControl.NewPropertiesCanNotBeAdded);
				return null;
			}
			if (!Clipboard.ContainsData(DesignerData.ClipboardFormat.Name))
			{
				return null;
			}
			ThemeItemEditor editor = FocusedItemEditor;
			ThemeItem destItem;
			int destItemIndex;
			if ((action & PasteActions.Before) != 0)
			{
				if (!editor.SiblingCanBeAdded)
				{
					return null;
				}
				destItem = editor.ThemeItems[0].Parent;
				destItemIndex = editor.ThemeItems[0].Index;
			}
			else if ((action & PasteActions.After) != 0)
			{
				if (!editor.SiblingCanBeAdded)
				{
					return null;
				}
				destItem = editor.ThemeItems[0].Parent;
				destItemIndex = editor.ThemeItems[0].Index + 1;
			}
			else if ((action & PasteActions.Child) != 0)
			{
				if (!editor.ChildCanBeAdded)
				{
					return null;
				}
				destItem = editor.ThemeItems[0];
				destItemIndex = destItem.Children.Count;
			}
			else
			{
				return null;
			}
			List<ThemeItem> result = ThemeHandler.PasteFromClipboard(destItem, destItemIndex);
			if (result != null && result.Count > 0)
			{
				SetFocusedItem(result[0]);
			}
			return result;
		}

		public bool PasteValueFromClipboard()
		{
			if ((GetAllowedPasteActions() & PasteActions.Value) == PasteActions.None)
			{
				return false;
			}
			List<SelectedItem> selectedEditors = GetSelectedItems();
			if (selectedEditors == null || selectedEditors.Count <= 0)
			{
				return false;
			}
			List<ThemeItem> selectedItems = SelectTopParents(selectedEditors);
			return ThemeHandler.PasteValueFromClipboard(this, selectedItems);
		}

		public bool CutToClipboardEnabled()
		{
			if (ThemeHandler == null)
			{
				return false;
			}
			if (_rootItems == null || _rootItems.Count != 1)
			{
				return false;
			}
			if (DesignerData.ClipboardFormat == null)
			{
				return false;
			}
			return (SelectedItemCount > 0);
		}

		public bool CutToClipboard()
		{
			if (!CutToClipboardEnabled())
			{
				return false;
			}
			List<SelectedItem> selectedEditors = GetSelectedItems();
			if (selectedEditors == null || selectedEditors.Count <= 0)
			{
				return false;
			}
			List<ThemeItem> selectedItems = SelectTopParents(selectedEditors);
			return ThemeHandler.CutToClipboard(this, selectedItems);
		}

		/// <summary>
		/// ListBox selection mode allows the multi-row selection that GetSelectedItems reads, and
		/// node merging lets GetMergedRange join the name and value cells. KeyActionTab is None, so
		/// DoKeyDown handles Tab itself.
		/// </summary>
		public void InitThemeGrid()
		{
			BeginUpdate();
			EditOptions |= EditFlags.TreeControlEditing;
			AllowDragging = AllowDraggingEnum.None;
			AllowFiltering = false;
			AllowMerging = AllowMergingEnum.Nodes;
			AllowSorting = AllowSortingEnum.None;
			SelectionMode = SelectionModeEnum.ListBox;
			ExtendLastCol = true;
			FocusRect = FocusRectEnum.None;
			Tree.NodeImageExpanded = new C1BitmapIcon() { Source = DesignerData.ExpandedImage };
			Tree.NodeImageCollapsed = new C1BitmapIcon() { Source = DesignerData.CollapsedImage };
			Tree.LineColor = Color.Transparent;
			Cols.Fixed = 0;
			Cols.Count = 2;
			Rows.Fixed = 0;
			// UpdateControl, which sets Rows.Count to 0 and rebuilds from the roots (none yet),
			// discards these rows straight away.
			Rows.Count = 50;
			Rows.DefaultSize = 20;
			Cols[0].Name = "Name";
			Cols[0].Width = c_NameColumnWidth;
			Cols[1].Name = "Value";
			Cols[1].AllowResizing = false;
			Styles.Editor.Font = Styles.Normal.Font;
			Styles.Editor.ForeColor = Styles.Normal.ForeColor;
			Styles.Editor.BackColor = Styles.Normal.BackColor;
			Styles.EmptyArea.BackColor = Styles.Normal.BackColor;
			Styles.EmptyArea.Border.Style = BorderStyleEnum.None;
			Styles.Alternate.Font = new Font(Styles.Normal.Font, FontStyle.Bold);
			KeyActionEnter = KeyActionEnum.None;
			UpdateControl(true);
			EndUpdate();
			KeyActionTab = KeyActionEnum.None;
		}

		public Rectangle GetCellRectDisplay(int row, int col)
		{
			return base.GetCellRectDisplay(row, col);
		}

		/// <summary>
		/// A row whose value is not editable spans both columns as one cell; an editable row keeps
		/// name and value separate so the value cell can host the editor.
		/// </summary>
		public override CellRange GetMergedRange(int row, int col, bool clip)
		{
			ThemeItemEditor editor = Rows[row].UserData as ThemeItemEditor;
			if (editor == null)
			{
				return GetCellRange(row, col);
			}
			if (editor.ValueEditable) // if either column editable
			{
				return GetCellRange(row, col); // our two rectangles
			}
			CellRange result = GetCellRange(row, col);
			result.c1 = 0; // merge entire row
			result.c2 = 1;
			return result;
		}

		/// <summary>
		/// In ListBox mode, explicitly selected rows are returned, and the focused row stands in
		/// when none are selected. Rows without an editor are skipped, so the list can be shorter
		/// than SelectedItemCount.
		/// </summary>
		public List<SelectedItem> GetSelectedItems()
		{
			if (SelectedItemCount <= 0)
			{
				return null;
			}
			List<SelectedItem> result = new List<SelectedItem>();
			switch (SelectionMode)
			{
				case SelectionModeEnum.Row:
					{
						if (Row >= 0 && Row < Rows.Count)
						{
							ThemeItemEditor editor = Rows[Row].UserData as ThemeItemEditor;
							if (editor != null)
							{
								result.Add(new SelectedItem(editor, Row));
							}
						}
						break;
					}
				case SelectionModeEnum.ListBox:
					{
						if (Rows.Selected.Count > 0)
						{
							foreach (Row row in Rows.Selected)
							{
								ThemeItemEditor editor = row.UserData as ThemeItemEditor;
								if (editor != null)
								{
									result.Add(new SelectedItem(editor, row.Index));
								}
							}
						}
						else if (Row >= 0 && Row < Rows.Count)
						{
							ThemeItemEditor editor = Rows[Row].UserData as ThemeItemEditor;
							if (editor != null)
							{
								result.Add(new SelectedItem(editor, Row));
							}
						}
						break;
					}
			}
			return result;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ExpandProductNodes
		{
			get
			{
				return _expandProductNodes;
			}
			set
			{
				_expandProductNodes = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dictionary<Type, Control> EditorsCache
		{
			get
			{
				return _editorsCache;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterActive
		{
			get
			{
				return _filterActive;
			}
			// Turning the filter off shows all rows. Turning it on reapplies the stored
			// parameters, and leaves it off if there are none.
			set
			{
				if (_filterActive == value)
				{
					return;
				}
				_filterActive = value;
				UpdateFilter();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int FindPosition
		{
			get
			{
				return _findPosition;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}
			// Does not close an editor that is already open; it stops new edits through BeginEdit
			// and OnStartEdit.
			set
			{
				if (_readOnly == value)
				{
					return;
				}
				_readOnly = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeHandler ThemeHandler
		{
			get
			{
				return _themeHandler;
			}
			// Moves the event subscriptions from the old handler to the new one. It does not
			// rebuild rows; that happens on a theme action or when RootItems is set.
			set
			{
				if (_themeHandler == value)
				{
					return;
				}
				if (_themeHandler != null)
				{
					_themeHandler.BeforeThemeAction -= new ThemeActionEventHandler(OnBeforeThemeAction);
					_themeHandler.AfterThemeAction -= new ThemeActionEventHandler(OnAfterThemeAction);
					_themeHandler.UndoActionAdd -= new UndoActionAddEventHandler(OnUndoActionAdd);
					_themeHandler.CutOutItemsChanged -= new EventHandler(OnCutOutItemsChanged);
				}
				_themeHandler = value;
				if (_themeHandler != null)
				{
					_themeHandler.BeforeThemeAction += new ThemeActionEventHandler(OnBeforeThemeAction);
					_themeHandler.AfterThemeAction += new ThemeActionEventHandler(OnAfterThemeAction);
					_themeHandler.UndoActionAdd += new UndoActionAddEventHandler(OnUndoActionAdd);
					_themeHandler.CutOutItemsChanged += new EventHandler(OnCutOutItemsChanged);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ContextMenu ValueTypeContextMenu
		{
			get
			{
				return _valueTypeContextMenu;
			}
			set
			{
				_valueTypeContextMenu = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<C1.Win.Themes.ThemeItem> RootItems
		{
			get
			{
				return _rootItems;
			}
			// A different list rebuilds the grid and focuses the first row. Assigning the same
			// list instance is ignored, even if its contents have changed.
			set
			{
				if (_rootItems == value)
				{
					return;
				}
				_rootItems = value;
				UpdateControl(_expandProductNodes);
				SelectFirstRow();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeItem RootItem
		{
			// Returns the root only when exactly one is shown. The setter wraps the item in a new
			// one-element list, so a rebuild runs unless it is already the single root.
			get
			{
				if (_rootItems != null && _rootItems.Count == 1)
				{
					return _rootItems[0];
				}
				return null;
			}
			set
			{
				if (value == null)
				{
					if (_rootItems == null || _rootItems.Count == 0)
					{
						return;
					}
					RootItems = null;
					return;
				}
				if (_rootItems != null && _rootItems.Count == 1 && _rootItems[0] == value)
				{
					return;
				}
				List<ThemeItem> newRootItems = new List<ThemeItem>();
				newRootItems.Add(value);
				RootItems = newRootItems;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeItemEditor FocusedItemEditor
		{
			get
			{
				if ((_rootItems == null) || (_rootItems.Count <= 0) || (Row < 0) || (Row >= Rows.Count))
				{
					return null;
				}
				return Rows[Row].UserData as ThemeItemEditor;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FocusedItemName
		{
			get
			{
				ThemeItemEditor itemEditor = FocusedItemEditor;
				if (itemEditor != null)
				{
					return itemEditor.RelativeName;
				}
				return null;
			}
			set
			{
				Row row = FindRowByThemeItemName(value);
				if (row != null)
				{
					Select(row.Node, true);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedItemCount
		{
			// Counts rows, not theme items. In ListBox mode the focused row counts as one when
			// nothing is explicitly selected.
			get
			{
				if ((_rootItems == null) || (_rootItems.Count <= 0))
				{
					return 0;
				}
				switch (SelectionMode)
				{
					case SelectionModeEnum.Row:
						{
							if (Row < 0 || Row >= Rows.Count)
							{
								return 0;
							}
							return 1;
						}
					case SelectionModeEnum.ListBox:
						{
							if (Rows.Selected.Count > 0)
							{
								return Rows.Selected.Count;
							}
							else if (Row < 0 || Row >= Rows.Count)
							{
								return 0;
							}
							return 1;
						}
				}
				return 0;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ThemeTreeHistory History
		{
			get
			{
				return _history;
			}
		}

		/// <summary>
		/// Checks that the row lies in the visible window. It walks from TopRow, subtracting the
		/// heights of visible rows from the client height, until it reaches the row or runs out of
		/// space. For example, with client height 100, 20-pixel rows and TopRow 0, rows 0–5 return
		/// true, row 5 being only partly shown.
		/// </summary>
		public bool IsNodeReallyVisible(Node node)
		{
			if (!node.Row.IsVisible)
			{
				return false;
			}
			if (node.Row.Index < TopRow)
			{
				return false;
			}
			int topBound = ClientSize.Height;
			for (int i = Math.Max(0, TopRow); i < Rows.Count; i++)
			{
				if (i == node.Row.Index)
				{
					return true;
				}
				if (Rows[i].IsVisible)
				{
					topBound -= Rows[i].HeightDisplay;
				}
				if (topBound < 0)
				{
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Scrolls first, then selects the row in column 0.
		/// </summary>
		public void Select(Node node, bool center)
		{
			EnsureVisible(node, center);
			Select(node.Row.Index, 0, true);
		}

		/// <summary>
		/// Centring makes the row visible even if the filter hid it and expands every collapsed
		/// ancestor. If the row is then off screen, TopRow is set so that about half the client
		/// height lies above it. For example, with height 200 and 20-pixel rows, rHeight starts at
		/// 90 and drops by 20 per row from the node upward, giving TopRow = row - 5.
		/// </summary>
		public void EnsureVisible(Node node, bool center)
		{
			if (!center)
			{
				node.EnsureVisible();
				return;
			}
			BeginUpdate();
			node.Row.Visible = true;
			Node parent = node.GetNode(NodeTypeEnum.Parent);
			while (parent != null)
			{
				if (parent.Collapsed)
				{
					parent.Collapsed = false;
				}
				parent = parent.GetNode(NodeTypeEnum.Parent);
			}
			if (!(IsNodeReallyVisible(node)))
			{
				int rHeight = (ClientSize.Height - node.Row.HeightDisplay) / 2;
				int i = node.Row.Index;
				while (i > 0 && rHeight > 0)
				{
					if (Rows[i].IsVisible)
					{
						rHeight -= Rows[i].HeightDisplay;
					}
					i--;
				}
				TopRow = i;
			}
			EndUpdate();
		}

		/// <summary>
		/// Does nothing when the item has no row, for instance when MixThemeItem filtered it out.
		/// </summary>
		public void SetFocusedItem(ThemeItem item)
		{
			Row row = FindRowByThemeItem(item);
			if (row != null)
			{
				Select(row.Node, true);
			}
		}

		/// <summary>
		/// Passes the new theme to every cached value editor, each cast to ThemeTreeEditor.
		/// </summary>
		public override void ThemeChanged(object newTheme)
		{
			base.ThemeChanged(newTheme);
			if (!base.IsDisposed)
			{
				foreach (KeyValuePair<Type, Control> editor in _editorsCache)
				{
					((ThemeTreeEditor)editor.Value).ThemeChanged(newTheme);
				}
			}
		}

		public bool CenterRow()
		{
			return false;
		}

		public event EventHandler SelectionChanged
		{
			add
			{
				_selectionChanged += value;
			}
			remove
			{
				_selectionChanged -= value;
			}
		}

		public event EventHandler FocusedItemChanged
		{
			add
			{
				_focusedItemChanged += value;
			}
			remove
			{
				_focusedItemChanged -= value;
			}
		}

		public event MouseEventHandler ItemMouseDown
		{
			add
			{
				_itemMouseDown += value;
			}
			remove
			{
				_itemMouseDown -= value;
			}
		}

		public event MouseEventHandler ItemMouseUp
		{
			add
			{
				_itemMouseUp += value;
			}
			remove
			{
				_itemMouseUp -= value;
			}
		}

		public event EventHandler HistoryChanged
		{
			add
			{
				_historyChanged += value;
			}
			remove
			{
				_historyChanged -= value;
			}
		}
	}
}
