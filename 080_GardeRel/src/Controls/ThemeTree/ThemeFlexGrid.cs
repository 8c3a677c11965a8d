/*
 * Shows one or more parallel theme item hierarchies in a C1FlexGrid outline tree, one row per
 * relative path. Each row keeps a ThemeItemEditor in UserData, which draws the cells and supplies
 * the value editor. Setting RootItems or RootItem mixes the roots by relative path into a
 * ThemeNode tree, and UpdateControl inserts that tree as outline rows. ThemeHandler events then
 * patch the rows in place for adds, removes and pastes, or rebuild them after theme open, close,
 * create and undo. On top of the rows the grid keeps a navigation history, a sorted list of
 * find-hit row indexes, filter settings and a cache of value editor controls per editor type. An
 * update counter stops focus-change and history notifications while the grid moves rows or
 * selection itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1SuperTooltip;
using GardeRel.Classes;
using GardeRel.Controls.ThemeTree.Editors;
using GardeRel.Dialogs;
using C1.Win.CalviNix;
using System.Text.RegularExpressions;
using C1.Win.C1Themes;
using GardeRel.Utils;

namespace GardeRel.Controls.ThemeTree
{
  public partial class ThemeFlexGrid : C1FlexGrid
  {
    #region Private

    private const int c_IconColumnWidth  = 22;
    /// <summary>
    /// Starting width of the name column, applied in InitThemeGrid.
    /// </summary>
    private const int c_NameColumnWidth  = 150;
    /// <summary>
    /// Lower bound for the name column while it is drag-resized in OnMouseMove.
    /// </summary>
    private const int c_MinNameColumnWidth  = 60;
    /// <summary>
    /// Cap on history entries: OnFocusedItemChanged drops the oldest entries before adding, so the
    /// list never holds more than this many.
    /// </summary>
    private const int c_HistorySize = 100;
    /// <summary>
    /// Default for _expandProductNodes, which UpdateControl receives on theme open, close and
    /// create.
    /// </summary>
    private const bool c_DefExpandProductNodes = false;

    /// <summary>
    /// Predicate used by GetSelectedItems to decide which items of the selected rows take part in
    /// an action; data is passed through unchanged.
    /// </summary>
    private delegate bool CheckThemeItemDelegate( ThemeItem themeItem, object data );

    /// <summary>
    /// Runs the deferred reselection after filtering hides the focused row; the constructor sets
    /// its Delay to 500.
    /// </summary>
    private DelayedHandler _delayedHandler;
    /// <summary>
    /// Row last reported through OnFocusedItemChanged; -1 makes the next row change count as new.
    /// </summary>
    private int _previousRow = -1;
    /// <summary>
    /// Nesting depth of ThemeBeginUpdate/ThemeEndUpdate; while above zero, OnAfterRowColChange
    /// raises nothing, so rows and selection can change without history entries.
    /// </summary>
    private int _updateCounter = 0;
    /// <summary>
    /// Row whose value editor is open, or -1; OnMouseDown lets clicks on that row's cells go to the
    /// editor instead of the grid.
    /// </summary>
    private int _editRow = -1;
    private C1ContextMenu _valueTypeContextMenu;
    private bool _readOnly = false;
    /// <summary>
    /// Parallel roots; index 0 is the primary whose items make the rows, and every other root must
    /// hold an item at each shown relative path.
    /// </summary>
    private List<ThemeItem> _rootItems;
    private ThemeHandler _themeHandler;
    /// <summary>
    /// Drag-resize state: set in OnMouseDown over the column border, cleared on mouse up or capture
    /// loss; _startWidth and _startX are the values when the drag began.
    /// </summary>
    private bool _resizeNameColumn;
    private int _startWidth;
    private int _startX;
    /// <summary>
    /// Set while the grid itself ends or starts editing, so that BeginEdit does nothing until the
    /// operation finishes.
    /// </summary>
    private bool _disableStartEditing;
    /// <summary>
    /// Editor control captured before editing ends, so OnLeaveEdit and OnAfterEdit can still unlink
    /// it once the grid's Editor has changed.
    /// </summary>
    private Control _storedEditor;
    private ThemeTreeHistory _history = new ThemeTreeHistory();
    /// <summary>
    /// Index of the current history entry, or -1 when the history is empty.
    /// </summary>
    private int _historyPosition;
    private FindParams _findParams;
    /// <summary>
    /// Row indexes of find hits, in ascending order because UpdateFindInfo adds them in row order;
    /// GetFindIndex's binary search depends on this order.
    /// </summary>
    private List<int> _findRows = new List<int>();
    /// <summary>
    /// Index into _findRows of the current hit, or -1.
    /// </summary>
    private int _findPosition;
    /// <summary>
    /// When set, only items this item can reference (or containers of such items) are mixed into
    /// the tree; its section is cached in _canBeReferencedFromSectionItem.
    /// </summary>
    private ThemeItem _canBeReferencedFrom;
    private ThemeSectionPropBag _canBeReferencedFromSectionItem;
    private IReferenceFilter _referenceFilter;
    private FilterParams _filterParams;
    private bool _filterActive;
    /// <summary>
    /// One value editor control per ThemeItemEditor subtype, reused for every row of that type and
    /// disposed with the grid.
    /// </summary>
    private Dictionary<Type, Control> _editorsCache = new Dictionary<Type, Control>();
    private C1SuperTooltip _tooltip;
    /// <summary>
    /// Last tooltip target; the tooltip is rebuilt only when a new hit test differs from it.
    /// </summary>
    private HitTestEx _hitTest;
    /// <summary>
    /// Set when a mouse down lands on a cell other than the current one, so that OnGotFocus does
    /// not open an editor on the old cell.
    /// </summary>
    private bool _suppressBeginEditOnGotFocus;
    private bool _expandProductNodes = c_DefExpandProductNodes;

    /// <summary>
    /// True while DoKeyDown re-sends Tab through SendKeys, which blocks nested re-sending and stops
    /// OnGotFocus from starting an edit.
    /// </summary>
    private bool _sendingKeys;

    private EventHandler _focusedItemChanged;
    private EventHandler _selectionChanged;
    private MouseEventHandler _itemMouseDown;
    private MouseEventHandler _itemMouseUp;
    private EventHandler _historyChanged;

    /// <summary>
    /// Tree node built before rows exist: Items holds the parallel items for one path, one per
    /// root, with the primary root's item first.
    /// </summary>
    private class ThemeNode
    { 
      public List<ThemeItem> Items;
      public ThemeNodes Children { get { return _children; } }
      private ThemeNodes _children = new ThemeNodes();
    }

    private class ThemeNodes : List<ThemeNode>
    { 
    }

  /// <summary>
  /// Pairs a selected row's ThemeItemEditor with its row index.
  /// </summary>
  public class SelectedItem
  { 
    #region Private    

    private ThemeItemEditor _editor;
    private int _row;

    #endregion

    #region Public

      public SelectedItem( ThemeItemEditor editor, int row )
      {
        _editor = editor;
        _row = row;
      }

      public ThemeItemEditor Editor { get { return _editor; } }
      /// <summary>
      /// Returns the editor's parallel item list, or null when there is no editor.
      /// </summary>
      public List<ThemeItem> ThemeItems 
      { 
        get 
        { 
          if ( _editor != null )
            return _editor.ThemeItems;
          return null; 
        } 
      }

      public int Row { get { return _row; } }

    #endregion
    }

    protected virtual void OnItemMouseUp( MouseEventArgs e )
    {
      if ( _itemMouseUp != null )
        _itemMouseUp( this, e );
    }

    protected virtual void OnItemMouseDown( MouseEventArgs e )
    {
      if ( _itemMouseDown != null )
        _itemMouseDown( this, e );
    }

    /// <summary>
    /// Bit flags for invalidating parts of a node editor; AllValue sets the Value, Children and
    /// Parent bits, and All sets all four.
    /// </summary>
    [Flags]
    public enum InvalidateNodeEditorFlags
    { 
      Name     = 0x00000001,
      Value    = 0x00000002,
      AllValue = 0x00000002 | 0x00000004 | 0x00000008,
      Children = 0x00000004,
      Parent   = 0x00000008,
      All      = 0x00000001 | 0x00000002 | 0x00000004 | 0x00000008,
    }


    /// <summary>
    /// InitThemeGrid runs before the tooltip and the delayed handler are created; the delayed
    /// handler then gets a Delay of 500.
    /// </summary>
    public ThemeFlexGrid()
    {
      InitThemeGrid();
      _tooltip = new C1SuperTooltip();
      _delayedHandler = new DelayedHandler();
      _delayedHandler.Delay = 500;
    }

    /// <summary>
    /// Takes the primary-root item of each selected row and passes the list to
    /// Utils.SelectTopParents2. The same list is returned, so callers get whatever that helper
    /// leaves in it.
    /// </summary>
    private List<ThemeItem> SelectTopParents(List<SelectedItem> items)
    { 
      List<ThemeItem> themeItems = new List<ThemeItem>();

      foreach ( SelectedItem item in items )
        themeItems.Add( item.ThemeItems[0] );

      Utils.Utils.SelectTopParents2( themeItems );

      return themeItems;
    }

    /// <summary>
    /// Returns the row of the node's last direct child, or the given row when it is not a node or
    /// has no children.
    /// </summary>
    private int GetLastChildRow( int row )
    { 
      Row gridRow = this.Rows[row];

      if ( !gridRow.IsNode || gridRow.Node.LastChild == null )
        return row;

      return gridRow.Node.LastChild.Row.Index;
    }

    private void ThemeBeginUpdate()
    {
      ++_updateCounter;
    }

    private void ThemeEndUpdate()
    {
      --_updateCounter;
    }

    /// <summary>
    /// Creates the editor type that ThemeItemEditor.Create picks for these items and links it to
    /// the grid and row. It is stored in UserData, where every row lookup in this class finds it.
    /// Init is called last, after those links are set.
    /// </summary>
    private ThemeItemEditor InitNode( Node gridNode, List<ThemeItem> themeItems )
    { 
      ThemeItemEditor editor = ThemeItemEditor.Create( themeItems );
      editor.ThemeItems      = themeItems;
      editor.Grid            = this;
      editor.Row             = gridNode.Row;

      gridNode.Row.UserData = editor;
      gridNode.Row.AllowMerging = true;
      editor.Init();

      return editor;
    }

    /// <summary>
    /// Adds a subtree under an existing grid node (used by OnItemsAdded). Each new node is
    /// collapsed after its own children are added.
    /// </summary>
    private void AddNodes( ThemeNodes themeNodes, Node gridNode )
    {
      foreach ( ThemeNode themeNode in themeNodes )
      { 
        Node childNode = gridNode.AddNode( NodeTypeEnum.LastChild, null );     
        InitNode( childNode, themeNode.Items );

        if ( themeNode.Children.Count > 0 )
          AddNodes( themeNode.Children, childNode );

        childNode.Collapsed = true;
      }
    }

    /// <summary>
    /// Appends rows at the end in depth-first order, so outline order follows the tree. The two
    /// flags depend on level and mode. With expandProductNodes, level 0 passes false/false, level 1
    /// true/false and level 2 true/true. Without it, level 0 already passes true/false and level 1
    /// true/true, so each level is treated as one level deeper.
    /// </summary>
    private void AddNodes( ThemeNodes themeNodes, int level, bool expandProductNodes )
    { 
      foreach ( ThemeNode themeNode in themeNodes )
      { 
        Node gridNode;
        if ( expandProductNodes )
          gridNode = Rows.InsertNode( Rows.Count, level >= 1, level > 1, level );
        else
          gridNode = Rows.InsertNode( Rows.Count, level >= 0, level > 0, level );

        InitNode( gridNode, themeNode.Items );

        if ( themeNode.Children.Count > 0 )
          AddNodes( themeNode.Children, level + 1, expandProductNodes );
      }
    }

    /// <summary>
    /// An item qualifies when it lies in a BaseThemePropertiesPropBag section or in the source
    /// item's own section, and the source can reference it or any descendant. The recursion keeps
    /// containers of referenceable items in the tree.
    /// </summary>
    private bool CheckCanBeItemReferenced( ThemeItem ti )
    {
      ThemeSectionPropBag tsi = ti.ThemeSection;
      if ( tsi == null )
        return false;

      if ( !( ( tsi is BaseThemePropertiesPropBag ) || ( ( tsi == _canBeReferencedFromSectionItem ) ) ) )
        return false;

      if ( _canBeReferencedFrom.CanReference( ti ) )
        return true;

      if ( ti.HasChildren )
      { 
        foreach ( ThemeItem child in ti.Children )
        { 
          if ( CheckCanBeItemReferenced( child ) )
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// True when the filter accepts the item or any descendant, so parents of acceptable items stay
    /// in the tree.
    /// </summary>
    private bool CheckReferenceFilter( ThemeItem ti )
    {
      if ( _referenceFilter.CanBeReferenced( ti ) )
        return true;

      if ( ti.HasChildren )
      { 
        foreach ( ThemeItem child in ti.Children )
        { 
          if ( CheckReferenceFilter( child ) )
            return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Returns the parallel items for one primary item, or null to leave it out. Hidden items and
    /// items rejected by the reference checks are dropped. Each other root must hold an item at the
    /// same relative path, and property items must match exactly in type. For example, with roots A
    /// and B, A.X.Color is mixed only if B has X.Color of the same class. Image properties and
    /// doubles with different DecimalPlaces are rejected, but only inside the loop, so with a
    /// single root they are always kept.
    /// </summary>
    private List<ThemeItem> MixThemeItem( ThemeItem ti )
    {
      if ( Utils.Utils.IsHidden( ti ) )
        return null;

      if ( _canBeReferencedFrom != null )
      { 
        if ( !CheckCanBeItemReferenced( ti ) )
          return null;
      }

      if ( _referenceFilter != null )
      { 
        if ( !CheckReferenceFilter( ti ) )
          return null;
      }

      string relativeName = ti.GetRelativeName( _rootItems[0] );
      for ( int i = 1; i < _rootItems.Count; ++i )
      {
        if ( !_rootItems[i].HasChildren )
          return null;

        ThemeItem item = _rootItems[i].Children.GetItemByPath( relativeName );
        if ( item == null )
          return null;

        if ( ti is ThemePropBase )
        {
          if ( ti is ImageProp )
            return null;

          if ( item.GetType() != ti.GetType() )
            return null;

          if ( ti is DoubleProp )
          {
            if ( ( (DoubleProp)item ).DecimalPlaces != ( (DoubleProp)ti ).DecimalPlaces )
              return null;
          }
        }
      }

      // The path lookups are repeated here to build the result, after every root has passed the
      // checks above.
      List<ThemeItem> themeItems = new List<ThemeItem>();
      themeItems.Add( ti );
      for ( int i = 1; i < _rootItems.Count; ++i )
      { 
        themeItems.Add( _rootItems[i].Children.GetItemByPath( relativeName ) );
      }

      return themeItems;
    }

    /// <summary>
    /// Section items whose FullName is in DesignerData.HiddenProducts are skipped together with
    /// their subtrees. Children are visited only when their parent was mixed, so a rejected item
    /// also drops everything below it.
    /// </summary>
    private void MixThemeItems( ThemeItemCollection themeItems, ThemeNodes themeNodes )
    {
      foreach ( ThemeItem ti in themeItems )
      {
        if ( ti is ThemeSectionPropBag )
        { 
          if ( DesignerData.HiddenProducts.IndexOf( ti.FullName ) != -1 )
            continue;
        }

        List<ThemeItem> mixedItems = MixThemeItem( ti );
        if ( mixedItems != null )
        {
          ThemeNode themeNode = new ThemeNode();
          themeNode.Items = mixedItems;
          themeNodes.Add( themeNode );

          if ( ti.HasChildren )
            MixThemeItems( ti.Children, themeNode.Children );
        }
      }
    }

    /// <summary>
    /// True when any descendant at any depth is a property item.
    /// </summary>
    private bool HasThemeProps( ThemeNode themeNode )
    { 
      foreach ( ThemeNode child in themeNode.Children )
      {
        if ( child.Items[0] is ThemePropBase )
          return true;

        if ( HasThemeProps( child ) )
          return true;
      }

      return false;
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift nodes still to be checked. Children are pruned
    /// first, so a container left with no property descendants is removed in the same pass.
    /// </summary>
    private void CheckThemeNodes( ThemeNodes themeNodes )
    {
      for ( int i = themeNodes.Count - 1; i >= 0; --i )
      {
        CheckThemeNodes( themeNodes[i].Children );
        if ( !( themeNodes[i].Items[0] is ThemePropBase ) && !HasThemeProps( themeNodes[i] ) )
          themeNodes.RemoveAt( i );
      }
    }

    private ThemeNodes BuildTree( ThemeItemCollection themeItems )
    {
      ThemeNodes themeNodes = new ThemeNodes();

      MixThemeItems( themeItems, themeNodes );

      return themeNodes;
    }

    /// <summary>
    /// Full rebuild. Editing is finished before the rows are cleared, because the edited row is
    /// about to disappear. The filter is re-applied to the new rows. Find state is dropped because
    /// its row indexes no longer hold. History is cleared, with an event only when it had entries.
    /// The optional position is restored last, when the rows exist again.
    /// </summary>
    private void UpdateControl( bool expandProductNodes, ThemeTreePosition position )
    {
      BeginUpdate();
      ThemeBeginUpdate();
      try
      {
        FinishEditing( true );

        _previousRow = -1;

        ThemeNodes themeNodes = null;
        if ( ( _rootItems != null ) && ( _rootItems.Count > 0 ) && ( _rootItems[0].HasChildren ) )
          themeNodes = BuildTree( _rootItems[0].Children );

        Rows.Count = 0;

        if ( ( themeNodes != null ) && ( themeNodes.Count > 0 ) )
        {
          AddNodes( themeNodes, 0, expandProductNodes );
        }

        UpdateFilter();

        _findPosition = -1;
        _findRows.Clear();
        _findParams = null;

        if ( _history.Count > 0 )
        {
          _history.Clear();
          _historyPosition = -1;
          OnHistoryChanged();
        }

        if ( position != null )
          SetTreePosition( position );
      }
      finally
      {
        ThemeEndUpdate();
        EndUpdate();
      }
    }

    private void UpdateControl( bool expandProductNodes )
    { 
      UpdateControl( expandProductNodes, null );
    }

    private delegate void IterateChildrenNodesDelegate( Node node, object data );

    /// <summary>
    /// Finds the first row after the node's subtree: the next sibling's row, or the next sibling of
    /// the nearest ancestor that has one, or Rows.Count at top level. It sets every row in between
    /// to the given visibility and returns that index so the caller can skip the subtree. Example:
    /// a node on row 3 with descendants on rows 4 to 6 and its next sibling on row 7 changes rows 4
    /// to 6 and returns 7.
    /// </summary>
    private int SetChildrenVisible( Node node, bool visible )
    { 
      Node curNode = node;
      int nextRowIndex = -1;

      do
      { 
        Node nextNode = curNode.GetNode( NodeTypeEnum.NextSibling );
        if ( nextNode != null )
        {
          nextRowIndex = nextNode.Row.Index;
        }
        else
        { 
          nextNode = curNode.GetNode( NodeTypeEnum.Parent );
          if ( nextNode == null )
            nextRowIndex = Rows.Count;
          else 
            curNode = nextNode;
        }
      } while ( nextRowIndex == -1 );

      for ( int i = node.Row.Index + 1; i < nextRowIndex; ++i )
        Rows[i].Visible = visible;

      return nextRowIndex;
    }

    /// <summary>
    /// With no active filter, no params or MatchAllRows, every row is shown and the filter is
    /// marked inactive. Otherwise each editor row is tested. A section not in VisibleSections hides
    /// the row and its whole subtree. A name filter then sets the row's visibility from the match,
    /// forces every ancestor visible, and with ShowChildren also shows the subtree.
    /// </summary>
    private void UpdateFilter()
    {
      if ( _rootItems == null || _rootItems.Count < 0 )
        return;

      if ( !_filterActive || _filterParams == null || _filterParams.MatchAllRows )
      {
        BeginUpdate();
        ThemeBeginUpdate();

        try
        {
          foreach ( Row row in Rows )
            row.Visible = true;
        }
        finally
        {
          EndUpdate();
          ThemeEndUpdate();
        }

        _filterActive = false;
        return;
      }

      // Remembered so focus can be moved off the row if this filter hides it.
      ThemeItemEditor oldFocusedEditor = FocusedItemEditor;

      Regex regex = null;
      if ( !string.IsNullOrEmpty( _filterParams.NameFilter.Text ) )
        regex = _filterParams.NameFilter.BuildRegex();

      BeginUpdate();
      ThemeBeginUpdate();
      try
      { 
        int i = 0;
        while ( i < this.Rows.Count )
        { 
          Row row = this.Rows[i];
          ThemeItemEditor te = row.UserData as ThemeItemEditor;
          if ( te == null )
          {
            ++i;
            continue;
          }

          // Rows with no section skip the section test and go straight to the name test.
          ThemeSectionBase tsi = ThemeHandler.GetItemThemeSection( te.ThemeItems[0] );
          if ( tsi != null )
          { 
            if ( !_filterParams.VisibleSections.Contains( tsi ) )
            { 
              row.Visible = false;
              i = SetChildrenVisible( row.Node, false );
              continue;
            }
            else
              row.Visible = true;
          }

          if ( !string.IsNullOrEmpty( _filterParams.NameFilter.Text ) )
          { 
            row.Visible = _filterParams.NameFilter.Math( te, regex );
            if ( row.Visible )
            { 
              Node node = row.Node.GetNode( NodeTypeEnum.Parent );
              while ( node != null )
              {
                this.Rows[node.Row.Index].Visible = true;
                node = node.GetNode( NodeTypeEnum.Parent );
              }

              if ( _filterParams.ShowChildren )
              { 
                i = SetChildrenVisible( row.Node, true );
                continue;
              }
            }
          }

          ++i;
        }

        _filterActive = true;
      }
      finally
      {
        ThemeEndUpdate();
        EndUpdate();
      }

      // The focused row became hidden: after the handler's delay, select the next visible node,
      // else the previous one, else clear the selection.
      if ( ( oldFocusedEditor != null ) && ( !oldFocusedEditor.Row.Visible ) )
      { 
        _delayedHandler.Execute(
          () =>
          { 
            Node node = GetNextVisibleNode( oldFocusedEditor.Row.Node );
            if ( node == null )
              node = GetPrevVisibleNode( oldFocusedEditor.Row.Node );

            if ( node != null )
              Select( node, true );
            else
              Select( -1, 0 );
          }
          );
      }
    }

    /// <summary>
    /// Tries the next visible sibling, then a visible parent, then repeats the search from the
    /// parent; returns null at the top of the tree.
    /// </summary>
    private Node GetNextVisibleNode( Node n )
    {
      while ( true )
      {
        Node result = n.GetNode( NodeTypeEnum.NextVisibleSibling );
        if ( result != null )
          return result;

        Node parent = n.Parent;
        if ( parent == null )
          return null;

        if ( parent.Row.Visible )
          return parent;

        n = parent;
      }
    }

    /// <summary>
    /// Same walk as GetNextVisibleNode, but uses the previous visible sibling.
    /// </summary>
    private Node GetPrevVisibleNode( Node n )
    {
      while ( true )
      {
        Node result = n.GetNode( NodeTypeEnum.PreviousVisibleSibling );
        if ( result != null )
          return result;

        Node parent = n.Parent;
        if ( parent == null )
          return null;

        if ( parent.Row.Visible )
          return parent;

        n = parent;
      }
    }

    private Row FindRowByThemeItemEditor( ThemeItemEditor tie )
    { 
      foreach ( Row row in Rows )
      { 
        if ( row.UserData == tie )
          return row;
      }

      return null;
    }

    /// <summary>
    /// Matches any of a row's parallel items through IndexOfThemeItem, so an item from any root
    /// finds its shared row. This is a linear scan over all rows.
    /// </summary>
    private ThemeItemEditor FindEditorByThemeItem( ThemeItem themeItem )
    {
      foreach ( Row row in Rows )
      {
        ThemeItemEditor te = row.UserData as ThemeItemEditor;
        if ( te == null )
          continue;

        if ( te.IndexOfThemeItem( themeItem ) != -1 )
          return te;
      }

      return null;
    }
    private Row FindRowByThemeItem( ThemeItem themeItem )
    {
      foreach ( Row row in Rows )
      {
        ThemeItemEditor te = row.UserData as ThemeItemEditor;
        if ( te == null )
          continue;

        if ( te.IndexOfThemeItem( themeItem ) != -1 )
          return row;
      }

      return null;
    }

    /// <summary>
    /// Compares the primary item's name relative to root 0, the same form FocusedItemName returns.
    /// </summary>
    private Row FindRowByThemeItemName( string themeItemName )
    {
      foreach ( Row row in Rows )
      {
        ThemeItemEditor te = row.UserData as ThemeItemEditor;
        if ( te == null )
          continue;

        if ( te.ThemeItems[0].GetRelativeName( _rootItems[0] ) == themeItemName )
          return row;
      }

      return null;
    }

    /// <summary>
    /// Selection changes run under the update counter, so OnAfterRowColChange stays quiet and
    /// exactly one focus change with a history entry is raised at the end.
    /// </summary>
    private void SelectFirstRow()
    {
      ThemeBeginUpdate();
      foreach ( Row row in Rows )
        row.Selected = false;

      if ( Rows.Count > 0 )
        Select( 0, 0 );

      ThemeEndUpdate();

      OnFocusedItemChanged( true );
    }

    private bool IsMouseOverResizableArea()
    { 
      return IsMouseOverResizableArea( HitTest() );
    }

    /// <summary>
    /// The resize zone is the last 3 pixels of column 0 or the first 3 of column 1, ends included.
    /// For example, if column 0 ends at x=150, any X from 147 to 150 counts.
    /// </summary>
    private bool IsMouseOverResizableArea( HitTestInfo hti )
    {
      if ( ( hti.Column != 0 ) && ( hti.Column != 1 ) )
        return false;

      if ( hti.Row < 0 )
        return false;

      Rectangle cellRect = GetCellRectDisplay( hti.Row, hti.Column );

      if ( hti.Column == 0 )
      {
        if ( ( hti.X < cellRect.Right - 3 ) || ( hti.X > cellRect.Right ) )
          return false;
      }
      else
      { 
        if ( ( hti.X < cellRect.Left ) || ( hti.X > cellRect.Left + 3 ) )
          return false;
      }

      return true;
    }

    /// <summary>
    /// Resolves the stored full name from the theme root, not from _rootItems, and returns false if
    /// the item or its row is gone. When the row is already current it only returns true. Otherwise
    /// TopRow is restored first, the node is then made visible (which may scroll again), and the
    /// row is selected under the update counter. The focus event is raised without a history entry
    /// because history navigation calls this.
    /// </summary>
    private bool SetTreePosition( ThemeTreePosition position )
    {
      ThemeItem item = ( (ThemeItem)ThemeHandler.Theme ).Children.GetItemByPath( position.FocusedItemName );
      if ( item == null )
        return false;

      C1.Win.C1FlexGrid.Row row = FindRowByThemeItem( item );
      if ( row == null )
        return false;

      if ( ( this.Row < 0 ) || ( row != this.Rows[this.Row] ) )
      { 
        BeginUpdate();
        ThemeBeginUpdate();
        try
        {
          this.TopRow = position.TopRow;
          row.Node.EnsureVisible();
          Select( row.Index, 0 );
        }
        finally
        {
          ThemeEndUpdate();
          EndUpdate();
        }
        OnFocusedItemChanged( false );
      }

      return true;
    }

    /// <summary>
    /// Binary search in _findRows: returns the index holding rowIndex, otherwise the insertion
    /// point, which can equal Count; returns 0 for an empty list. Example: hits [2,5,9] and row 6
    /// give pos 1 (5&lt;6, a=2), then pos 2 (9&gt;6, b=1), and the result is 2.
    /// </summary>
    private int GetFindIndex( int rowIndex )
    { 
      if ( _findRows.Count == 0 )
        return 0;

      int a = 0;
      int b = _findRows.Count - 1;

      do
      { 
        int pos = (b - a) / 2 + a;
        if ( _findRows[pos] == rowIndex )
          return pos;

        if ( _findRows[pos] < rowIndex )
          a = pos + 1;
        else
          b = pos - 1;
      } while ( a <= b );

      return a;
    }

    /// <summary>
    /// Only visible rows with editors are tested, in row order, so _findRows comes out ascending.
    /// </summary>
    private void UpdateFindInfo( FindParams findParams )
    { 
      _findParams = findParams;
      _findRows.Clear();

      Regex regex = _findParams.BuildRegex();

      foreach ( Row row in Rows )
      { 
        if ( !row.Visible )
          continue;

        ThemeItemEditor te = row.UserData as ThemeItemEditor;
        if ( te == null )
          continue;

        if ( _findParams.Math( te, regex ) )
          _findRows.Add( row.Index );
      }
    }

    /// <summary>
    /// Collects all parallel items of every selected row, skipping duplicates and items the
    /// predicate rejects. It returns null instead of an empty list when nothing qualifies.
    /// </summary>
    private List<ThemeItem> GetSelectedItems( CheckThemeItemDelegate checkThemeItemDelegate, object data )
    { 
      if ( SelectedItemCount <= 0 )
        return null;

      List<SelectedItem> rows = GetSelectedItems();
      if ( ( rows == null ) || ( rows.Count <= 0 ) )
        return null;

      List<ThemeItem> themeItems = new List<ThemeItem>();
      foreach ( SelectedItem row in rows )
      { 
        foreach ( var item in row.Editor.ThemeItems )
        {
          if ( themeItems.Contains( item ) )
            continue;

          if ( !checkThemeItemDelegate( item, data ) )
            continue;

          themeItems.Add( item );
        }
      }

      if ( themeItems.Count <= 0 )
        return null;

      return themeItems;
    }

    /// <summary>
    /// True while ThemeBeginUpdate calls outnumber ThemeEndUpdate calls.
    /// </summary>
    private bool UpdateLocked { get { return _updateCounter > 0; } }

    /// <summary>
    /// The editor is stored before FinishEditing, because the leave and after-edit handlers that
    /// unlink it run during that call.
    /// </summary>
    private void EndEdit()
    {
      _storedEditor = Editor;
      this.FinishEditing( true );
    }

    /// <summary>
    /// Opens the value editor of the current row only when the grid is focused and writable and the
    /// row's editor has an enabled, editable value. The flag is set around StartEditing, so a
    /// nested call from events raised during it returns at once.
    /// </summary>
    private void BeginEdit()
    { 
      if ( _disableStartEditing )
        return;

      if ( ( this.Row < 0 ) || ( this.Row >= this.Rows.Count ) )
        return;

      if ( ReadOnly || !Focused )
        return;

      ThemeItemEditor te = this.Rows[this.Row].UserData as ThemeItemEditor;
      if ( te == null )
        return;

      if ( !te.ValueEditable || te.Disabled )
        return;

      _disableStartEditing = true;
      this.StartEditing( this.Row, 1 );
      _disableStartEditing = false;
    }

    /// <summary>
    /// Every row or column change tries to open the value editor, so a focused editable row is
    /// always in edit mode.
    /// </summary>
    protected override void OnRowColChange( EventArgs e )
    {
      BeginEdit();
      base.OnRowColChange( e );
    }

    protected virtual void OnHistoryChanged()
    {
      if ( _historyChanged != null )
        _historyChanged( this, EventArgs.Empty );
    }

    /// <summary>
    /// Entries after the current position are dropped first, as in browser history. Then the oldest
    /// entries are removed until there is room, and the new entry becomes current. Example: with 5
    /// entries at position 2, entries 3 and 4 are removed and the new one lands at index 3.
    /// </summary>
    protected virtual void OnFocusedItemChanged( bool addToHistory )
    {
      if ( ( addToHistory ) && 
           ( TopRow >= 0 ) && ( TopRow < Rows.Count ) &&
           ( Row >= 0 ) && ( Row < Rows.Count ) )
      { 
        ThemeItemEditor te = Rows[Row].UserData as ThemeItemEditor;
        if ( te != null )
        { 
          for ( int i = _history.Count - 1; i > _historyPosition; --i )
            _history.RemoveAt( i );

          while ( _history.Count >= c_HistorySize )
            _history.RemoveAt( 0 );

          _history.Add( new ThemeTreeHistoryItem( TopRow, te.ThemeItems[0].FullName, te.Caption ) );
          _historyPosition = _history.Count - 1;

          OnHistoryChanged();
        }
      }

      if ( _focusedItemChanged != null )
        _focusedItemChanged( this, EventArgs.Empty );
    }

    protected virtual void OnSelectionChanged()
    {
      if ( _selectionChanged != null )
        _selectionChanged( this, EventArgs.Empty );
    }

    /// <summary>
    /// Ignored while the update counter is raised. Only a row change counts, so moving between the
    /// two columns adds no history.
    /// </summary>
    protected override void OnAfterRowColChange( RangeEventArgs e )
    {
      if ( UpdateLocked )
        return;

      if ( Row != _previousRow )
      {
        OnFocusedItemChanged( true );
        _previousRow = Row;
      }

      base.OnAfterRowColChange( e );
    }

    /// <summary>
    /// Descends through LastChild links to the deepest last descendant, then selects the contiguous
    /// rows from this row to that one, which covers the whole subtree.
    /// </summary>
    private void SelectChildrenRows( Row row )
    {
      Node node = row.Node;

      while ( true )
      {
        Node childNode = node.GetNode( NodeTypeEnum.LastChild );
        if ( childNode == null )
          break;
        else
          node = childNode;
      }

      for ( int i = row.Index; i <= node.Row.Index; ++i )
        this.Rows[i].Selected = true;
    }

    /// <summary>
    /// Raised only when the selected row range changes, not on column-only changes.
    /// </summary>
    protected override void OnAfterSelChange( RangeEventArgs e )
    {
      if ( e.NewRange.r1 != e.OldRange.r1 || e.NewRange.r2 != e.OldRange.r2 )
        OnSelectionChanged();

      base.OnAfterSelChange( e );
    }

    /// <summary>
    /// Rows with an editor are drawn entirely by it; other rows fall back to default drawing.
    /// </summary>
    protected override void OnOwnerDrawCell( OwnerDrawCellEventArgs e )
    {
      var ti = Rows[e.Row].UserData as ThemeItemEditor;
      if ( ti == null )
        return;

      ti.Draw( e );
      e.Handled = true;
    }

    /// <summary>
    /// The grid holds no cell values: text and values come from each row's editor drawing, and
    /// edits are applied through the editor link.
    /// </summary>
    public override object GetData( int row, int col )
    {
      return null;
    }

    /// <summary>
    /// Accepts any edit without storing it in the grid.
    /// </summary>
    protected override bool SetDataEdit( int row, int col, object data, bool coerce )
    {
      return true;
    }

    /// <summary>
    /// Shifts the editor one pixel to the right of the cell's editor rectangle.
    /// </summary>
    protected override Rectangle GetCellRectEditor( int row, int col )
    {
      Rectangle rect = base.GetCellRectEditor( row, col );
      ++rect.X;

      return rect;
    }

    /// <summary>
    /// Cancels for disabled or read-only rows, non-editable values and any column but 1. The value
    /// editor control is taken from the per-type cache. A new one is created once per editor type
    /// and given the current designer theme. It is hidden until the grid shows it, and _editRow
    /// records the row.
    /// </summary>
    protected override void OnStartEdit( RowColEventArgs e )
    {
      var ti = Rows[e.Row].UserData as ThemeItemEditor;
      if ( ti == null )
        return;

      e.Cancel = ti.Disabled || ReadOnly;
      if ( e.Cancel )
        return;

      Control editor = null;

      e.Cancel = !ti.ValueEditable || ( e.Col != 1 );
      if ( e.Cancel )
        return;

      if ( !_editorsCache.TryGetValue( ti.GetType(), out editor ) )
      { 
        editor = ti.CreateValueEditor();
        _editorsCache.Add( ti.GetType(), editor );
        ThemeTreeEditor ted = editor as ThemeTreeEditor;
        if ( ted != null )
          ted.ThemeChanged( DesignerData.DesignerTheme );
      }

      if ( editor == null )
      {
        e.Cancel = true;
        return;
      }
      else
      {
        editor.Visible = false;
        Editor = editor;

        _editRow = e.Row;
      }
    }

    /// <summary>
    /// After base setup, the editor is linked to this row's ThemeItemEditor, through which it reads
    /// and writes the value.
    /// </summary>
    protected override void OnSetupEditor( RowColEventArgs e )
    {
      base.OnSetupEditor( e );

      var ti = Rows[e.Row].UserData as ThemeItemEditor;
      if ( ti == null )
        return;

      ThemeTreeEditor editor = Editor as ThemeTreeEditor;
      if ( editor != null )
        editor.Link = new ThemeItemEditorLink( ti );
    }

    /// <summary>
    /// Records the active editor so OnLeaveEdit and OnAfterEdit can unlink it after the grid's
    /// Editor has been cleared.
    /// </summary>
    protected override void OnValidateEdit( ValidateEditEventArgs e )
    {
      _storedEditor = Editor;
    }

    /// <summary>
    /// Unlinks the cached editor and clears its value so it keeps no reference to the old row when
    /// reused; both this and OnAfterEdit reset the edit state.
    /// </summary>
    protected override void OnLeaveEdit( RowColEventArgs e )
    {
      ThemeTreeEditor editor = _storedEditor as ThemeTreeEditor;
      if ( editor != null )
      { 
        editor.Link = null;
        editor.Value = null;
      }

      _editRow = -1;
      _storedEditor = null;
      base.OnLeaveEdit( e );
    }

    protected override void OnAfterEdit( RowColEventArgs e )
    {
      ThemeTreeEditor editor = _storedEditor as ThemeTreeEditor;
      if ( editor != null )
      { 
        editor.Link = null;
        editor.Value = null;
      }

      _editRow = -1;
      _storedEditor = null;

      Invalidate();

      base.OnAfterEdit( e );
    }

    /// <summary>
    /// A press in the resize zone starts a column drag and skips the base handler. A press on the
    /// outline glyph toggles the node. A click inside the row being edited is left to the editor.
    /// If a different cell was pressed, OnGotFocus will not start editing, because the row change
    /// opens the editor anyway.
    /// </summary>
    protected override void OnMouseDown( MouseEventArgs e )
    {
      HitTestInfo hti = HitTest( e.X, e.Y );
      if ( IsMouseOverResizableArea( hti ) )
      {
        _startWidth = Cols[0].WidthDisplay;
        _startX = e.X;

        _resizeNameColumn = true;
        return;
      }

      if ( hti.Type == HitTestTypeEnum.OutlineTree )
      {
        Node node = Rows[hti.Row].Node;
        node.Expanded = !node.Expanded;
        return;
      }

      if ( ( _editRow >= 0 ) && ( hti.Type == HitTestTypeEnum.Cell ) && ( hti.Row == _editRow ) )
        return;

      _suppressBeginEditOnGotFocus = ( hti.Row != Row ) || ( hti.Column != Col );

      base.OnMouseDown( e );

      if ( hti.Type != HitTestTypeEnum.OutlineTree )
        OnItemMouseDown( e );
    }

    /// <summary>
    /// The mouse up that ends a column drag is consumed here and not reported as an item event.
    /// </summary>
    protected override void OnMouseUp( MouseEventArgs e )
    {
      if ( _resizeNameColumn )
      {
        _resizeNameColumn = false;
        Cursor = null;
        return;
      }

      HitTestInfo hti = HitTest( e.X, e.Y );
      if ( hti.Type != HitTestTypeEnum.OutlineTree )
        OnItemMouseUp( e );

      base.OnMouseUp( e );
    }

    /// <summary>
    /// No tooltip target outside the rows, on rows without an editor, or on the cell covered by the
    /// open editor. The editor hit-tests the current cursor position in client coordinates.
    /// </summary>
    private HitTestEx GetHitTest( HitTestInfo hti )
    {
      if ( ( hti.Row < 0 ) || ( hti.Row >= Rows.Count ) )
        return null;

      ThemeItemEditor te = Rows[hti.Row].UserData as ThemeItemEditor;
      if ( te == null )
        return null;

      if ( ( this.Editor != null ) && ( hti.Row == Row ) && ( hti.Column == Col ) )
        return null;

      Point p = PointToClient( Cursor.Position );
      return te.GetHitTest( p, hti );
    }
    protected override void OnMouseLeave( EventArgs e )
    {
      base.OnMouseLeave( e );

      _tooltip.Images.Clear();
      _tooltip.SetToolTip( this, null );
    }

    /// <summary>
    /// During a drag the width is the start width plus the mouse delta, clamped to
    /// c_MinNameColumnWidth. Example: start 150 and a move of -120 give 30, which becomes 60.
    /// Otherwise the cursor shows the resize shape over the border, and the tooltip is rebuilt only
    /// when the hit target changes.
    /// </summary>
    protected override void OnMouseMove( MouseEventArgs e )
    {
      if ( _resizeNameColumn )
      {
        Cols[0].Width = Math.Max( c_MinNameColumnWidth, _startWidth + ( e.X - _startX ) );
        return;
      }

      HitTestInfo hti = HitTest();

      if ( IsMouseOverResizableArea( hti ) )
        Cursor = Cursors.SizeWE;
      else
        Cursor = null;

      HitTestEx hit = GetHitTest( hti );
      if ( !HitTestEx.IsEquals( _hitTest, hit ) )
      {
        _hitTest = hit;

        if ( _hitTest == null )
        {
          _tooltip.Images.Clear();
          _tooltip.SetToolTip( this, null );
        }
        else
          _hitTest.UpdateTooltip( this, _tooltip );
      }

      base.OnMouseMove( e );
    }

    /// <summary>
    /// Losing capture, such as by a window switch mid-drag, ends the resize and restores the
    /// cursor.
    /// </summary>
    protected override void OnMouseCaptureChanged( EventArgs e )
    {
      if ( !Capture )
      {
        _resizeNameColumn = false;
        Cursor = null;
      }

      base.OnMouseCaptureChanged( e );
    }

    /// <summary>
    /// An open editor may consume the double-click. Otherwise a double-click on any row area except
    /// the tree glyph toggles expansion, and the base handler is never called for clicks inside the
    /// rows.
    /// </summary>
    protected override void OnMouseDoubleClick( MouseEventArgs e )
    {
      HitTestInfo hti = HitTest( e.X, e.Y );
      if ( ( hti.Row >= 0 ) && ( hti.Row < Rows.Count ) )
      {
        ThemeTreeEditor ted = Editor as ThemeTreeEditor;
        if ( ( ted != null ) && ( ted.DoMouseDoubleClick() ) )
          return;

        if ( hti.Type != HitTestTypeEnum.OutlineTree)    // don't handle double click on tree.
        { 
          Node node = Rows[hti.Row].Node;
          node.Expanded = !node.Expanded;
        }
        return;
      }

      base.OnMouseDoubleClick( e );
    }

    protected virtual void OnBeforeThemeAction( ThemeHandler sender, ThemeActionEventArgs e )
    {
    }

    /// <summary>
    /// For each added item, finds which root contains it. Items from secondary roots are mapped to
    /// the primary item at the same relative path. Items already shown, or whose parent has no row,
    /// are skipped. A new row goes before the first sibling whose primary item Index is at least
    /// the new Index, else it becomes the last child. Example: siblings with indexes 0, 1, 3 and a
    /// new index 2 place it before 3. Its subtree is then built with BuildTree.
    /// </summary>
    private void OnItemsAdded( List<ThemeItem> addedItems )
    {
      int rootIndex;

      for ( int i = 0; i < addedItems.Count; ++i )
      {
        rootIndex = 0;
        for ( ; rootIndex < _rootItems.Count; ++rootIndex )
        {
          if ( addedItems[i].IsChildFor( _rootItems[rootIndex] ) )
            break;
        }

        if ( rootIndex >= _rootItems.Count )
          continue;

        ThemeItem ti;
        if ( rootIndex == 0 )
          ti = addedItems[i];
        else
        {
          ti = _rootItems[0].Children.GetItemByPath( addedItems[i].GetRelativeName( _rootItems[rootIndex] ) );
          if ( ti == null )
            continue;
        }

        ThemeItemEditor teItem = FindEditorByThemeItem( ti );
        if ( teItem != null )
          continue;

        ThemeItemEditor teParent = FindEditorByThemeItem( ti.Parent );
        if ( teParent == null )
          continue;

        List<ThemeItem> mixedItems = MixThemeItem( ti );
        if ( mixedItems == null )
          continue;

        Node parentNode = teParent.Row.Node;

        Node node;
        if ( parentNode.Children == 0 )
          node = parentNode.AddNode( NodeTypeEnum.FirstChild, null );
        else
        { 
          parentNode = parentNode.GetNode( NodeTypeEnum.FirstChild );
          node = null;
          while ( ( node == null ) && ( parentNode != null ) )
          { 
            ThemeItemEditor te = parentNode.Row.UserData as ThemeItemEditor;
            if ( te != null)
            { 
              if ( te.ThemeItems[0].Index >= ti.Index )
              { 
                node = parentNode.AddNode( NodeTypeEnum.PreviousSibling, null );
                break;
              }
            }
            parentNode = parentNode.GetNode( NodeTypeEnum.NextSibling );
          }

          if ( node == null )
            node = teParent.Row.Node.AddNode( NodeTypeEnum.LastChild, null );
        }

        InitNode( node, mixedItems );

        if ( ti.HasChildren )
        {
          ThemeNodes themeNodes = BuildTree( ti.Children );
          if ( ( themeNodes != null ) && ( themeNodes.Count > 0 ) )
          {
            AddNodes( themeNodes, node );
          }
        }
      }
    }

    /// <summary>
    /// Removes from the end so earlier removals do not shift later positions; indexes must be
    /// ascending, as GetIndexes produces them.
    /// </summary>
    private void RemoveIndexes( List<ThemeItem> items, List<int> indexes )
    { 
      for ( int i = indexes.Count - 1; i >= 0; --i )
        items.RemoveAt( indexes[i] );
    }

    /// <summary>
    /// For each item of list1 also found in list2, records its position in both lists, in list1
    /// order.
    /// </summary>
    private void GetIndexes( List<ThemeItem> list1, List<ThemeItem> list2, List<int> indexes1, List<int> indexes2 )
    { 
      indexes1.Clear();
      indexes2.Clear();

      for ( int i = 0; i < list1.Count; ++i )
      { 
        int j = Utils.Utils.IndexOfThemeItem( list2, list1[i] );
        if ( j != -1 )
        { 
          indexes1.Add( i );
          indexes2.Add( j );
        }
      }
    }

    /// <summary>
    /// Visits descendants depth-first in pre-order, each node before its children.
    /// </summary>
    private void IterateChildrenNodes( Node node, IterateChildrenNodesDelegate action, object data )
    { 
      Node childNode = node.GetNode( NodeTypeEnum.FirstChild );
      if ( childNode == null )
        return;

      do
      {
        action( childNode, data );

        IterateChildrenNodes( childNode, action, data );

        childNode = childNode.GetNode( NodeTypeEnum.NextSibling );
      } while ( childNode != null );
    }

    /// <summary>
    /// Collects, over a whole subtree walk, whether any history or find entry was removed.
    /// </summary>
    private class RemoveLinkedItemsParams
    { 
      public bool HistoryChanged;
      public bool FindRowsChanged;
    }

    /// <summary>
    /// Drops history entries naming this row's primary item, moving the current position back when
    /// the removed entry is at or before it. It also drops find hits on this row and moves the find
    /// position back when the removed hit lies before it.
    /// </summary>
    private void RemoveLinkedItems( Node node, object data )
    {
      ThemeItemEditor te = node.Row.UserData as ThemeItemEditor;
      if ( te == null )
        return;

      string fullName = te.ThemeItems[0].FullName;

      for ( int i = _history.Count - 1; i >= 0; --i )
      { 
        if ( _history[i].Position.FocusedItemName == fullName )
        { 
          if ( i <= _historyPosition )
            --_historyPosition;

          _history.RemoveAt( i );

          ( (RemoveLinkedItemsParams)data ).HistoryChanged = true;
        }
      }

      for ( int i = _findRows.Count - 1; i >= 0; --i )
      { 
        if ( Rows[_findRows[i]] == te.Row )
        { 
          if ( i < _findPosition )
            --_findPosition;

          _findRows.RemoveAt( i );

          ( (RemoveLinkedItemsParams)data ).FindRowsChanged = true;
        }
      }
    }

    /// <summary>
    /// Editing is closed first, and starting a new edit is blocked until the rows are consistent
    /// again. If every root was removed, all rows, history and find hits are cleared. Otherwise
    /// removed roots are dropped from _rootItems and from every editor's parallel list at the same
    /// positions. Then each other removed item's row is deleted with its subtree.
    /// </summary>
    private void OnItemsRemoved( List<ThemeItem> removedItems )
    { 
      _disableStartEditing = true;
      EndEdit();

      List<int> rootIndexes = new List<int>();
      List<int> removedIndexes = new List<int>();

      GetIndexes( _rootItems, removedItems, rootIndexes, removedIndexes );
      if ( rootIndexes.Count >= _rootItems.Count )
      {
        _rootItems = null;
        Rows.Count = 0;

        if ( _history.Count > 0 )
        { 
          _history.Clear();
          _historyPosition = -1;
          OnHistoryChanged();
        }

        if ( _findRows.Count > 0 )
        { 
          _findRows.Clear();
          _findPosition = -1;
        }

        _disableStartEditing = false;
        return;
      }
      else
      {
        if ( rootIndexes.Count > 0 )
        {
          RemoveIndexes( _rootItems, rootIndexes );

          foreach ( Row row in Rows )
          {
            ThemeItemEditor te = row.UserData as ThemeItemEditor;
            if ( te != null)
            { 
              RemoveIndexes( te.ThemeItems, rootIndexes );
            }
          }        
        }

        RemoveLinkedItemsParams removeLinkedItemParams = new RemoveLinkedItemsParams();

        for ( int i = 0; i < removedItems.Count; ++i )
        {
          if ( removedIndexes.Contains( i ) )
            continue;

          ThemeItemEditor te = FindEditorByThemeItem( removedItems[i] );
          if ( te != null )
          {
            // History and find entries for the node and all its descendants are removed while the
            // rows still exist.
            Node node = te.Row.Node;
            RemoveLinkedItems( node, removeLinkedItemParams );
            IterateChildrenNodes( node, RemoveLinkedItems, removeLinkedItemParams );

            int firstRow = node.Row.Index;
            int rowCount = Rows.Count;
            te.Row.Node.RemoveNode();
            // Find hits below the removed block shift up by the number of rows removed. Example:
            // removing rows 10 to 12 moves a hit on row 15 to row 12.
            for ( int j = 0; j < _findRows.Count; ++j )
            {
              if ( _findRows[j] > firstRow )
                _findRows[j] -= rowCount - Rows.Count;
            }
          }
        }

        if ( removeLinkedItemParams.HistoryChanged)
        {
          // Math.Min gives 0 when entries remain and -1 when the list is empty.
          if ( _historyPosition < 0 )
            _historyPosition = Math.Min( 0, _history.Count - 1 );

          OnHistoryChanged();
        }

        if ( removeLinkedItemParams.FindRowsChanged && ( _findPosition < 0 ) )
          _findPosition = Math.Min( 0, _findRows.Count - 1 );

        _disableStartEditing = false;
        BeginEdit();
      }
    }

    /// <summary>
    /// After the theme object changes, roots are re-resolved by full name in the new theme. A
    /// single root that is the theme itself is replaced by the new theme. Roots not found are
    /// dropped, and _rootItems becomes null when none remain or there is no theme.
    /// </summary>
    private void UpdateRootItems()
    { 
      if ( ( _rootItems.Count == 1 ) && ( _rootItems[0] is C1Theme ) )
      {
        if ( ThemeHandler.Theme == null )
        { 
          _rootItems = null;
          return;
        }

        _rootItems[0] = ThemeHandler.Theme;
        return;
      }

      if ( ThemeHandler.Theme == null )
      {
        _rootItems = null;
        return;
      }

      List<ThemeItem> newRootItems = new List<ThemeItem>();
      foreach ( ThemeItem ti in _rootItems )
      { 
        ThemeItem ci = ( (ThemeItem)ThemeHandler.Theme ).Children.GetItemByPath( ti.FullName );
        if ( ci != null )
          newRootItems.Add( ci );
      }

      if ( newRootItems.Count <= 0 )
      {
        _rootItems = null;
        return;
      }

      _rootItems = newRootItems;
    }

    /// <summary>
    /// Does nothing without roots. Changed items only repaint, close the editor if the focused item
    /// became disabled, and refresh the open editor. Adds, removes and pastes patch rows under both
    /// update locks, so the focus event is raised here by comparing editors before and after. For
    /// pastes, replaced items are removed before new ones are added. Theme open, close and create
    /// reset the filter, rebuild and select the first row. Undo and redo rebuild with product nodes
    /// expanded and restore the position stored by OnUndoActionAdd.
    /// </summary>
    protected virtual void OnAfterThemeAction( ThemeHandler sender, ThemeActionEventArgs e )
    {
      if ( _rootItems == null || _rootItems.Count <= 0 )
        return;

      switch ( e.ActionType )
      {
        default:
          break;
        case ThemeActionType.ItemsChanged:
          Invalidate();
          ThemeItemEditor te = FocusedItemEditor;
          if ( ( te != null ) && ( te.Disabled ) )
            EndEdit();

          ThemeTreeEditor editor = Editor as ThemeTreeEditor;
          if ( editor != null )
            editor.UpdateValueFromLink();

          break;
        case ThemeActionType.ItemsAdded:
        {
          BeginUpdate();
          ThemeBeginUpdate();

          OnItemsAdded( e.Items );

          ThemeEndUpdate();
          EndUpdate();
          break;
        }
        case ThemeActionType.ItemsRemoved:
        { 
          ThemeItemEditor focusedEditor = FocusedItemEditor;

          BeginUpdate();
          ThemeBeginUpdate();

          OnItemsRemoved( e.Items );

          ThemeEndUpdate();
          EndUpdate();

          if ( focusedEditor != FocusedItemEditor )
          { 
            OnFocusedItemChanged( true );
            _previousRow = this.Row;
          }
          break;
        }
        case ThemeActionType.ItemsPasted:
        {
          // remove old items if any...
          // add pasted items...
          ThemeItemEditor focusedEditor = FocusedItemEditor;

          BeginUpdate();
          ThemeBeginUpdate();

          if ( ( e.Items2 != null ) && ( e.Items2.Count > 0 ) )
            OnItemsRemoved( e.Items2 );
          OnItemsAdded( e.Items );

          ThemeEndUpdate();
          EndUpdate();

          if ( focusedEditor != FocusedItemEditor )
          { 
            OnFocusedItemChanged( true );
            _previousRow = this.Row;
          }
          break;
        }
        case ThemeActionType.ThemeCreated:
        case ThemeActionType.ThemeOpened:
        case ThemeActionType.ThemeClosed:
        {
          UpdateRootItems();

          _filterParams = null;
          _filterActive = false;

          UpdateControl( _expandProductNodes );
          SelectFirstRow();

          break;
        }
        case ThemeActionType.ThemeSaved:
        case ThemeActionType.ThemePropertiesChanged:
        {
          Invalidate();
          break;
        }
        case ThemeActionType.UndoRedo:
        { 
          UpdateRootItems();

          object data = null;
          ThemeTreePosition position = null;
          if ( e.UndoAction.Data.TryGetValue( this, out data ) )
            position = data as ThemeTreePosition;

          UpdateControl( true, position );

          break;
        }
      }
    }

    /// <summary>
    /// Stores the top row and the focused full name in the undo action, keyed by this grid, so undo
    /// and redo can restore where this grid was.
    /// </summary>
    protected virtual void OnUndoActionAdd( ThemeHandler themeHandler, UndoActionAddEventArgs e )
    { 
      ThemeItemEditor te = FocusedItemEditor;
      if ( te == null )
        return;

      e.Action.Data.Add( this, new ThemeTreePosition( TopRow, te.ThemeItems[0].FullName ) );
    }

    protected virtual void OnCutOutItemsChanged( object sender, EventArgs e )
    {
      Invalidate();
    }

    #endregion Private

    /// <summary>
    /// Detaches the handler events and disposes every cached value editor along with the tooltip
    /// and the delayed handler.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      base.Dispose( disposing );

      if ( _tooltip != null )
      {
        _tooltip.Dispose();
        _tooltip = null;
      }

      if ( _themeHandler != null )
      {
        _themeHandler.BeforeThemeAction -= OnBeforeThemeAction;
        _themeHandler.AfterThemeAction -= OnAfterThemeAction;
        _themeHandler.UndoActionAdd -= OnUndoActionAdd;
        _themeHandler = null;
      }

      if ( _editorsCache != null )
      {
        foreach ( var editor in _editorsCache )
          editor.Value.Dispose();

        _editorsCache = null;
      }

      if ( _delayedHandler != null )
      { 
        _delayedHandler.Dispose();
        _delayedHandler = null;
      }
    }

    private void DoExpand()
    {
      if ( ( Row < 0 ) || ( Row >= Rows.Count ) )
        return;

      this.Rows[Row].Node.Expanded = true;
    }

    private void DoCollapse()
    {
      if ( ( Row < 0 ) || ( Row >= Rows.Count ) )
        return;

      this.Rows[Row].Node.Expanded = false;
    }

    /// <summary>
    /// Toggles the current node and gives every descendant the same expanded state, under one
    /// BeginUpdate.
    /// </summary>
    private void DoExpandCollapseFull()
    {
      if ( ( Row < 0 ) || ( Row >= Rows.Count ) )
        return;

      BeginUpdate();
      Node node = this.Rows[Row].Node;
      if ( node.Expanded )
      { 
        node.Expanded = false;
        IterateChildrenNodes( node,
          ( Node curNode, object data ) =>
          {
            curNode.Expanded = false; 
          },
          null );
      }
      else
      { 
        node.Expanded = true;
        IterateChildrenNodes( node,
          ( Node curNode, object data ) =>
          {
            curNode.Expanded = true; 
          },
          null );
      }
      EndUpdate();
    }

    /// <summary>
    /// Returns true when the key was handled. History, expand and collapse with Ctrl, reset, clear,
    /// find, reference, edit, copy and paste are checked first. With KeyActionTab set to None, Tab
    /// closes the editor and is re-sent through SendKeys, and _sendingKeys stops that re-sent key
    /// from being sent again. The last group runs only when editorReadOnly is true, so plain +, -,
    /// *, Insert and Delete still reach text editors.
    /// </summary>
    private bool DoKeyDown( Keys keyData, bool editorActive, bool editorReadOnly )
    { 
      if ( ( keyData == Keys.BrowserBack ) || ( keyData == ( Keys.Alt | Keys.Left ) ) )
      { 
        GoBack();
        return true;
      }

      if ( ( keyData == Keys.BrowserForward ) || ( keyData == ( Keys.Alt | Keys.Right ) ) )
      { 
        GoForward();
        return true;
      }

      if ( keyData == ( Keys.Add | Keys.Control ) )
      { 
        DoExpand();
        return true;
      }

      if ( keyData == ( Keys.Subtract | Keys.Control ) )
      { 
        DoCollapse();
        return true;
      }

      if ( keyData == ( Keys.Multiply | Keys.Control ) )
      { 
        DoExpandCollapseFull();
        return true;
      }

      if ( ( keyData == ( Keys.R | Keys.Control ) ) && ResetValueEnabled() )
      {
        ResetValue();
        return true;
      }

      if ( ( keyData == ( Keys.L | Keys.Control ) ) && ClearValueEnabled() )
      {
        ClearValue();
        return true;
      }

      if ( ( keyData == Keys.F3 ) && FindNextEnabled() )
      { 
        FindNext();
        return true;
      }

      if ( ( keyData == ( Keys.F3 | Keys.Control ) ) && FindPrevEnabled() )
      { 
        FindPrev();
        return true;
      }

      if ( ( keyData == ( Keys.E | Keys.Control ) ) && EditReferenceEnabled() )
      { 
        EditReference();
        return true;
      }

      if ( ( keyData == ( Keys.Alt | Keys.Enter ) ) && EditItemEnabled() )
      {
        EditItem();
        return true;
      }

      if ( keyData == ( Keys.C | Keys.Control ) && !editorActive )
      { 
        CopyToClipboard();
        return true;
      }

      if ( keyData == ( Keys.V | Keys.Control ) && !editorActive )
      { 
        PasteFromClipboard( PasteActions.After | PasteActions.Before | PasteActions.Child );
        return true;
      }

      if ( keyData == Keys.Tab || keyData == ( Keys.Shift | Keys.Tab ) )
      {
        if ( KeyActionTab == KeyActionEnum.None )     // let .Net process Tab, Shift+Tab key
        { 
          FinishEditing( false );

          if ( Focused && Application.MessageLoop && ( ( Control.ModifierKeys & ( Keys.Control | Keys.Alt ) ) == 0 ) && !_sendingKeys )
          {
            _sendingKeys = true;
            SendKeys.SendWait( ( ( Control.ModifierKeys & Keys.Shift ) != 0 ) ? "+{tab}" : "{tab}" );
            _sendingKeys = false;
            return true;
          }
        }

        return false;
      }

      if ( editorReadOnly )
      {
        if ( ( keyData == ( Keys.Z | Keys.Control ) ) && ThemeHandler.UndoStack.CanUndo( 1 ) )
        {
          ThemeHandler.UndoStack.Undo( 1 );
          return true;
        }

        if ( ( keyData == ( Keys.Y | Keys.Control ) ) && ThemeHandler.UndoStack.CanRedo( 1 ) )
        {
          ThemeHandler.UndoStack.Redo( 1 );
          return true;
        }

        if ( keyData == Keys.Add )
        {
          DoExpand();
          return true;
        }

        if ( keyData == Keys.Subtract )
        {
          DoCollapse();
          return true;
        }

        if ( keyData == Keys.Multiply )
        { 
          DoExpandCollapseFull();
          return true;
        }

        if ( keyData == Keys.Insert )
        { 
          if ( GetAllowedInsertActions() != InsertActions.None )
          {
            InsertItem( InsertActions.Any );
            return true;
          }
        }

        if ( ( keyData == Keys.Delete ) && RemoveItemsEnabled() )
        { 
          RemoveItems();
          return true;
        }
      }

      return false;
    }

    protected override void OnKeyPressEdit( KeyPressEditEventArgs e )
    {
      if ( e.KeyChar == 18 )  // hacking to remove beeping with ctrl+r...
        e.Handled = true;

      if ( e.KeyChar == 12 )  // hacking to remove beeping with ctrl+l...
        e.Handled = true;

      if ( e.KeyChar == 5 )  // hacking to remove beeping with ctrl+e...
        e.Handled = true;

      base.OnKeyPressEdit( e );
    }

    /// <summary>
    /// editorActive is true when a ThemeTreeEditor is open, and editorReadOnly when it suppresses
    /// text input.
    /// </summary>
    protected override void OnKeyDownEdit( KeyEditEventArgs e )
    {
      ThemeTreeEditor ted = Editor as ThemeTreeEditor;
      e.Handled = DoKeyDown( e.KeyData, ted != null, ( ted != null ) && ted.SuppressTextInput );
      base.OnKeyDownEdit( e );
    }

    protected override void OnKeyDown( KeyEventArgs e )
    {
      // Without an open editor every shortcut in DoKeyDown applies.
      e.Handled = DoKeyDown( e.KeyData, false, true );
      base.OnKeyDown( e );
    }

    /// <summary>
    /// Getting focus opens the editor, except when a mouse down on another cell or the SendKeys Tab
    /// caused it.
    /// </summary>
    protected override void OnGotFocus( EventArgs e )
    {
      base.OnGotFocus( e );

      if ( Editor == null )
      {
        if ( !_suppressBeginEditOnGotFocus && !_sendingKeys )
          BeginEdit();
      }

      _suppressBeginEditOnGotFocus = false;
    }

    /// <summary>
    /// With no rows or columns, paints the empty-area style and a centred no-data caption instead
    /// of the grid.
    /// </summary>
    protected override void OnPaint( PaintEventArgs e )
    {
      if ( Rows.Count == 0 || Cols.Count == 0 )
      {
        CellStyle style = Styles[CellStyleEnum.EmptyArea];

        Rectangle cr = ClientRectangle;
        using ( SolidBrush brush = new SolidBrush( style.BackColor ) )
        {
          e.Graphics.FillRectangle( brush, cr );
        }

        TextRenderer.DrawText(
          e.Graphics,
          Strings.ThemeTreeControl.NoDataCaption,
          style.Font,
          cr,
          style.ForeColor,
          TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter );
      }
      else
        base.OnPaint( e );
    }

    #region Public

    /// <summary>
    /// Inserting needs a writable grid, a handler, exactly one root and a focused row. The child
    /// and sibling flags come from the focused editor.
    /// </summary>
    public InsertActions GetAllowedInsertActions()
    {
      if ( ReadOnly )
        return InsertActions.None;

      if ( ThemeHandler == null )
        return InsertActions.None;

      if ( RootItems == null || RootItems.Count != 1 )
        return InsertActions.None;

      ThemeItemEditor te = FocusedItemEditor;

      if ( te == null )
        return InsertActions.None;

      InsertActions actions = InsertActions.None;

      if ( te.ChildCanBeAdded )
        actions |= InsertActions.Child;

      if ( te.SiblingCanBeAdded )
        actions |= InsertActions.After | InsertActions.Before;

      return actions;
    }

    /// <summary>
    /// Shows the insert dialog for the focused primary item and focuses the new item's row if one
    /// was created.
    /// </summary>
    public ThemeItem InsertItem( InsertActions prefferedActions )
    {
      if ( GetAllowedInsertActions() == InsertActions.None )
      {
        Utils.Utils.MError( this, Strings.ThemeTreeControl.NewPropertiesCanNotBeAdded );
        return null;
      }

      ThemeItem newItem = AddThemeItemDialog.DoInsertItem( ThemeHandler, FocusedItemEditor.ThemeItems[0], prefferedActions );
      if ( newItem != null )
        SetFocusedItem( newItem );

      return newItem;
    }

    /// <summary>
    /// Editing an item's definition needs one root and a focused editor that is not Fixed.
    /// </summary>
    public bool EditItemEnabled()
    {
      if ( ReadOnly )
        return false;

      if ( ThemeHandler == null )
        return false;

      if ( RootItems == null || RootItems.Count != 1 )
        return false;

      ThemeItemEditor te = FocusedItemEditor;

      return ( ( te != null ) && ( !te.Fixed ) );
    }

    public bool EditItem()
    {
      if ( !EditItemEnabled() )
      {
        Utils.Utils.MError( this, Strings.ThemeTreeControl.PropertiesCanNotBeChanged );
        return false;
      }

      return EditThemeItemDialog.DoEditItem( ThemeHandler, FocusedItemEditor.ThemeItems[0] );
    }

    public bool EditReferenceEnabled()
    {
      if ( ReadOnly )
        return false;

      if ( ThemeHandler == null )
        return false;

      ThemeItemEditor te = FocusedItemEditor;

      return ( te != null ) && ( te.ReferenceEditable );
    }

    public bool EditReference()
    {
      if ( !EditReferenceEnabled() )
        return false;

      return EditReferenceDialog.DoEditReference( FocusedItemEditor );
    }

    /// <summary>
    /// Sections are never cleared. A non-empty item qualifies. Otherwise a childless item does not.
    /// For an item with children, IterateItems runs over the children with IsEmpty as the callback,
    /// and the item qualifies when it returns false.
    /// </summary>
    private bool ClearValueCallback( ThemeItem themeItem, object data )
    { 
      if ( themeItem is ThemeSectionPropBag )
        return false;

      if ( !themeItem.IsEmpty )
        return true;

      if ( !themeItem.HasChildren )
        return false;

      bool empty = themeItem.Children.IterateItems<bool>(
        ( ThemeItem item, bool callbackData ) => { return item.IsEmpty; },
        false
      );

      return !empty;
    }

    public bool ClearValueEnabled()
    {
      if ( ReadOnly )
        return false;

      return GetSelectedItems( ClearValueCallback, null ) != null;
    }

    public bool ClearValue()
    { 
      if ( ReadOnly )
        return false;

      // Only items that pass ClearValueCallback are made empty.
      List<ThemeItem> themeItems = GetSelectedItems( ClearValueCallback, null );

      if ( themeItems == null || themeItems.Count == 0 )
        return false;

      return ThemeHandler.MakeItemsEmpty( themeItems, true );
    }

    private bool ResetValueCallback( ThemeItem themeItem, object data )
    { 
      return ThemeHandler.CanResetItemToDefaultState( themeItem );
    }

    public bool ResetValueEnabled()
    {
      if ( ReadOnly )
        return false;

      return GetSelectedItems( ResetValueCallback, null ) != null;
    }

    public bool ResetValue()
    { 
      if ( ReadOnly )
        return false;

      List<ThemeItem> themeItems = GetSelectedItems( ResetValueCallback, null );

      if ( themeItems == null )
        return false;

      return ThemeHandler.ResetItems( this, themeItems );
    }

    private bool RemoveReferenceCallback( ThemeItem themeItem, object data )
    { 
      return themeItem.Ref != null;
    }

    public bool RemoveReferenceEnabled()
    {
      if ( ReadOnly )
        return false;

      return GetSelectedItems( RemoveReferenceCallback, null ) != null;
    }

    public bool RemoveReference()
    {
      if ( ReadOnly )
        return false;

      List<ThemeItem> themeItems = GetSelectedItems( RemoveReferenceCallback, null );

      if ( themeItems == null )
        return false;

      return ThemeHandler.ChangeItemsReference( themeItems, null );
    }

    public bool RemoveItemsEnabled()
    {
      if ( ReadOnly )
        return false;

      return SelectedItemCount > 0;
    }

    public bool RemoveItems()
    {
      if ( !RemoveItemsEnabled() )
        return false;

      // Every item of the selected rows is removed, including the secondary roots' parallel items.
      List<ThemeItem> themeItems = GetSelectedItems(
        ( ThemeItem themeItem, object data ) => { return true; },
        null );

      if ( themeItems == null )
        return false;

      return ThemeHandler.RemoveItems( this, themeItems );
    }

    /// <summary>
    /// An entry is usable only if its item still exists in the theme, still has a row, and that row
    /// is not hidden by the filter.
    /// </summary>
    public bool IsHistoryPositionValid( int historyPosition )
    { 
      ThemeTreeHistoryItem item = _history[historyPosition];
      
      ThemeItem themeItem = ( (ThemeItem)ThemeHandler.Theme ).Children.GetItemByPath( item.Position.FocusedItemName );
      if ( themeItem == null )
        return false;

      C1.Win.C1FlexGrid.Row row = FindRowByThemeItem( themeItem );
      if ( row == null )
        return false;

      return row.Visible;
    }

    /// <summary>
    /// The position is updated even when SetTreePosition fails, and HistoryChanged is raised only
    /// when it actually moves.
    /// </summary>
    public bool GoHistory( int historyPosition )
    {
      ThemeTreeHistoryItem item = _history[historyPosition];

      bool result = SetTreePosition( item.Position );

      if ( _historyPosition != historyPosition )
      { 
        _historyPosition = historyPosition;
        OnHistoryChanged();
      }

      return result;
    }

    public bool GoForwardEnabled()
    {
      return _historyPosition < _history.Count - 1;
    }

    /// <summary>
    /// Skips entries whose items are gone or filtered out. If none are left ahead, it returns false
    /// and keeps the position.
    /// </summary>
    public bool GoForward()
    {
      if ( !GoForwardEnabled() )
        return false;

      int pos = _historyPosition + 1;
      while ( pos < _history.Count && !IsHistoryPositionValid( pos ) )
        ++pos;

      if ( pos >= _history.Count )
        return false;

      return GoHistory( pos );
    }

    public bool GoBackEnabled()
    {
      return _historyPosition > 0;
    }

    /// <summary>
    /// Same as GoForward, but searches backwards for the nearest usable entry.
    /// </summary>
    public bool GoBack()
    {
      if ( !GoBackEnabled() )
        return false;

      int pos = _historyPosition - 1;
      while ( pos >= 0 && !IsHistoryPositionValid( pos ) )
        --pos;

      if ( pos < 0 )
        return false;

      return GoHistory( pos );
    }

    /// <summary>
    /// Empty search text is rejected, and unchanged params keep the current hits. Otherwise the
    /// first hit at or after the current row is chosen, or the last hit if none follows. Example:
    /// hits [2,5,9] with row 6 give index 2 (row 9); with row 12 the index 3 is clamped to 2.
    /// </summary>
    public bool SetFindParams( FindParams findParams )
    { 
      if ( _rootItems == null || _rootItems.Count <= 0 )
        return false;

      if ( String.IsNullOrEmpty( findParams.Text ) )
        return false;

      if ( FindParams.Same( _findParams, findParams ) )
        return true;

      UpdateFindInfo( findParams );

      if ( _findRows.Count <= 0 )
        return false;

      int rowIndex = Row;

      _findPosition = GetFindIndex( rowIndex );
      if ( _findPosition >= _findRows.Count )
        _findPosition = _findRows.Count - 1;

      if ( rowIndex == _findRows[_findPosition] )
        return true;

      Select( Rows[_findRows[_findPosition]].Node, true );

      return true;
    }

    /// <summary>
    /// Nothing to move to when the only hit is the current row.
    /// </summary>
    public bool FindNextEnabled()
    { 
      if ( _findRows.Count <= 0 )
        return false;

      if ( _findRows.Count == 1 && _findRows[0] == Row )
        return false;

      return true;
    }

    /// <summary>
    /// Moves to the first hit below the current row, wrapping to the first hit. Example: hits
    /// [2,5,9] with row 5 give index 1, which equals the row, so index 2 (row 9) is chosen; with
    /// row 9 it wraps to row 2.
    /// </summary>
    public bool FindNext()
    { 
      if ( !FindNextEnabled() )
        return false;

      int rowIndex = Row;

      if ( rowIndex >= _findRows[_findRows.Count - 1] )
      { 
        _findPosition = 0;
      }
      else
      {
        _findPosition = GetFindIndex( rowIndex );
        if ( _findRows[_findPosition] <= rowIndex )
        { 
          ++_findPosition;
          if ( _findPosition >= _findRows.Count )
            _findPosition = 0;
        }
      }

      Select( Rows[_findRows[_findPosition]].Node, true );

      return true;
    }

    public bool FindPrevEnabled()
    { 
      if ( _findRows.Count <= 0 )
        return false;

      if ( _findRows.Count == 1 && _findRows[0] == Row )
        return false;

      return true;
    }

    /// <summary>
    /// Moves to the last hit above the current row, wrapping to the last hit. Example: hits [2,5,9]
    /// with row 6 give index 2, which is at or past the row, so index 1 (row 5); with row 5 the
    /// result is row 2.
    /// </summary>
    public bool FindPrev()
    { 
      if ( !FindPrevEnabled() )
        return false;

      int rowIndex = Row;

      if ( rowIndex <= _findRows[0] )
      { 
        _findPosition = _findRows.Count - 1;
      }
      else
      {
        _findPosition = GetFindIndex( rowIndex );
        if ( _findPosition >= _findRows.Count || _findRows[_findPosition] >= rowIndex )
        { 
          --_findPosition;

          if ( _findPosition < 0 )
            _findPosition = _findRows.Count - 1;
        }
      }

      Select( Rows[_findRows[_findPosition]].Node, true );

      return true;
    }

    /// <summary>
    /// Stores and activates the params; same params leave the rows unchanged.
    /// </summary>
    public bool SetFilter( FilterParams filterParams )
    {
      if ( _rootItems == null || _rootItems.Count <= 0 )
        return false;

      if ( FilterParams.Same( _filterParams, filterParams ) )
        return true;

      _filterParams = filterParams;
      _filterActive = true;

      UpdateFilter();

      return true;
    }

    public bool CopyToClipboardEnabled()
    {
      if ( ThemeHandler == null )
        return false;

      if ( RootItems == null || RootItems.Count != 1 )
        return false;

      if ( DesignerData.ClipboardFormat == null )
        return false;

      return SelectedItemCount > 0;
    }

    public bool CopyToClipboard()
    {
      if ( !CopyToClipboardEnabled() )
        return false;

      List<SelectedItem> rows = GetSelectedItems();
      if ( ( rows == null ) || ( rows.Count <= 0 ) )
        return false;

      List<ThemeItem> themeItems = SelectTopParents( rows );

      return ThemeHandler.CopyToClipboard( themeItems );
    }

    /// <summary>
    /// Item pastes depend on the focused editor, while a value paste only needs some selected row.
    /// </summary>
    public PasteActions GetAllowedPasteActions()
    {
      if ( ReadOnly )
        return PasteActions.None;

      if ( ThemeHandler == null )
        return PasteActions.None;

      if ( RootItems == null || RootItems.Count != 1 )
        return PasteActions.None;

      if ( DesignerData.ClipboardFormat == null )
        return PasteActions.None;

      PasteActions actions = PasteActions.None;

      ThemeItemEditor te = FocusedItemEditor;
      if ( te != null )
      {
        if ( te.ChildCanBeAdded )
          actions |= PasteActions.Child;

        if ( te.SiblingCanBeAdded )
          actions |= PasteActions.After | PasteActions.Before;
      }

      if ( SelectedItemCount > 0 )
        actions |= PasteActions.Value;
      
      return actions;
    }

    /// <summary>
    /// Before is checked first, then After, then Child, so Ctrl+V, which passes all three, pastes
    /// before the focused item when siblings are allowed and otherwise returns null without trying
    /// Child. The insertion index is the item's Index for Before, Index+1 for After, and the child
    /// count for Child, which appends. The first pasted item is focused.
    /// </summary>
    public List<ThemeItem> PasteFromClipboard( PasteActions action )
    { 
      if ( ( GetAllowedPasteActions() & ( PasteActions.After | PasteActions.Before | PasteActions.Child ) ) == 0 )
      {
        Utils.Utils.MError( this, Strings.ThemeTreeControl.NewPropertiesCanNotBeAdded );
        return null;
      }

      if ( !Clipboard.ContainsData( DesignerData.ClipboardFormat.Name ) )
        return null;

      ThemeItemEditor te = FocusedItemEditor;

      ThemeItem parent;
      int index;
      if ( ( action & PasteActions.Before ) != 0 )
      {
        if ( !te.SiblingCanBeAdded )
          return null;

        parent = te.ThemeItems[0].Parent;
        index = te.ThemeItems[0].Index;
      }
      else if ( ( action & PasteActions.After ) != 0 )
      {
        if ( !te.SiblingCanBeAdded )
          return null;

        parent = te.ThemeItems[0].Parent;
        index = te.ThemeItems[0].Index + 1;
      }
      else if ( ( action & PasteActions.Child ) != 0 )
      {
        if ( !te.ChildCanBeAdded )
          return null;

        parent = te.ThemeItems[0];
        index = parent.Children.Count;
      }
      else
        return null;

      List<ThemeItem> items = ThemeHandler.PasteFromClipboard( parent, index );
      if ( ( items != null ) && ( items.Count > 0 ) )
        SetFocusedItem( items[0] );

      return items;
    }

    /// <summary>
    /// Values are pasted onto the top parents of the selected rows' primary items.
    /// </summary>
    public bool PasteValueFromClipboard()
    { 
      if ( ( GetAllowedPasteActions() & PasteActions.Value ) == 0 )
        return false;

      List<SelectedItem> rows = GetSelectedItems();
      if ( ( rows == null ) || ( rows.Count <= 0 ) )
        return false;

      List<ThemeItem> themeItems = SelectTopParents( rows );

      return ThemeHandler.PasteValueFromClipboard( this, themeItems );
    }

    public bool CutToClipboardEnabled()
    {
      if ( ThemeHandler == null )
        return false;

      if ( RootItems == null || RootItems.Count != 1 )
        return false;

      if ( DesignerData.ClipboardFormat == null )
        return false;

      return SelectedItemCount > 0;
    }

    /// <summary>
    /// Cuts the top parents of the selected rows' primary items through the handler.
    /// </summary>
    public bool CutToClipboard()
    { 
      if ( !CutToClipboardEnabled() )
        return false;

      List<SelectedItem> rows = GetSelectedItems();
      if ( ( rows == null ) || ( rows.Count <= 0 ) )
        return false;

      List<ThemeItem> themeItems = SelectTopParents( rows );

      return ThemeHandler.CutToClipboard( this, themeItems );
    }

    /// <summary>
    /// Two non-fixed columns, name and value; the 50 rows set here are cleared by the UpdateControl
    /// call below. Editing starts only on request, through BeginEdit, and ListBox mode allows
    /// multi-row selection. KeyActionTab is set to None last, and DoKeyDown checks it to pass Tab
    /// on to the next control.
    /// </summary>
    public void InitThemeGrid()
    {
      BeginUpdate();

      EditOptions |= EditFlags.EditOnRequest;

      AllowDragging = AllowDraggingEnum.None;
      AllowFiltering = false;
      AllowMerging = AllowMergingEnum.Nodes;
      AllowSorting = AllowSortingEnum.None;
      SelectionMode = SelectionModeEnum.ListBox;
      ExtendLastCol = true;
      FocusRect = FocusRectEnum.None;

      Tree.NodeImageExpanded = new C1.Framework.C1BitmapIcon() { Source = DesignerData.ExpandedImage };
      Tree.NodeImageCollapsed = new C1.Framework.C1BitmapIcon() { Source = DesignerData.CollapsedImage };
      Tree.LineColor = Color.Transparent;

      Cols.Fixed = 0;
      Cols.Count = 2;

      Rows.Fixed = 0;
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
      Styles.EmptyArea.Border.Style = C1.Win.C1FlexGrid.BorderStyleEnum.None;

      Styles.Alternate.Font = new Font( Styles.Normal.Font, FontStyle.Bold );

      VisualStyle = C1.Win.C1FlexGrid.VisualStyle.Office2007Blue;

      KeyActionEnter = KeyActionEnum.None;

      UpdateControl( true );

      EndUpdate();

      KeyActionTab = KeyActionEnum.None;
    }

    public Rectangle GetCellRectDisplay( int row, int col )
    { 
      return base.GetCellRectDisplay( row, col );
    }

    /// <summary>
    /// Rows without an editable value merge the name and value columns into one cell.
    /// </summary>
    public override CellRange GetMergedRange( int row, int col, bool clip )
    {
      ThemeItemEditor te = Rows[row].UserData as ThemeItemEditor;
      if ( te == null )
        return this.GetCellRange( row, col );

      if ( te.ValueEditable )
        return this.GetCellRange( row, col );
      else
      {
        CellRange range = this.GetCellRange( row, col );
        range.c1 = 0;
        range.c2 = 1;

        return range;
      }
    }

    /// <summary>
    /// In ListBox mode with no rows selected, the cursor row counts as the selection, matching
    /// SelectedItemCount. Rows without an editor are left out.
    /// </summary>
    public List<SelectedItem> GetSelectedItems()
    {
      if ( SelectedItemCount <= 0 )
        return null;

      List<SelectedItem> rows = new List<SelectedItem>();

      switch ( SelectionMode )
      {
        case SelectionModeEnum.Row:
          if ( Row >= 0 && Row < this.Rows.Count )
          {
            ThemeItemEditor te = this.Rows[Row].UserData as ThemeItemEditor;
            if ( te != null )
              rows.Add( new SelectedItem( te, Row ) );
          }
          break;
        case SelectionModeEnum.ListBox:
          if ( this.Rows.Selected.Count > 0 )
          {
            foreach ( Row row in this.Rows.Selected )
            {
              ThemeItemEditor te = row.UserData as ThemeItemEditor;
              if ( te != null )
                rows.Add( new SelectedItem( te, row.Index ) );
            }
          }
          else if ( Row >= 0 && Row < this.Rows.Count )
          {
            ThemeItemEditor te = this.Rows[Row].UserData as ThemeItemEditor;
            if ( te != null )
              rows.Add( new SelectedItem( te, Row ) );
          }

          break;
      }

      return rows;
    }

    /// <summary>
    /// Walks down from TopRow, subtracting the heights of visible rows, until it reaches the node
    /// or runs out of client height. The target's own height is not subtracted, so a partly shown
    /// last row still counts. Example: client 100 with rows of 20 from TopRow 0 finds row 4 but not
    /// row 5.
    /// </summary>
    public bool IsNodeReallyVisible( Node node )
    {
      if ( !node.Row.IsVisible )
        return false;

      if ( node.Row.Index < this.TopRow )
        return false;

      int height = this.ClientSize.Height;
      for ( int i = Math.Max( 0, this.TopRow ); i < this.Rows.Count; ++i )
      {
        if ( i == node.Row.Index )
          return true;

        if ( this.Rows[i].IsVisible )
          height -= this.Rows[i].HeightDisplay;

        if ( height < 0 )
          return false;
      }

      return false;
    }

    public void Select( Node node, bool center )
    { 
       EnsureVisible( node, center );
       Select( node.Row.Index, 0, true );
    }

    /// <summary>
    /// With center, the row is made visible and every collapsed ancestor expanded. If it is still
    /// off-screen, TopRow is set so about half the remaining height lies above it. Example: client
    /// 400 and row height 20 leave 190, so TopRow ends about ten visible rows above the node.
    /// </summary>
    public void EnsureVisible( Node node, bool center )
    { 
      if ( !center )
      { 
        node.EnsureVisible();
        return;
      }

      BeginUpdate();

      node.Row.Visible = true;
      for ( Node parent = node.GetNode( NodeTypeEnum.Parent ); parent != null; parent = parent.GetNode( NodeTypeEnum.Parent ) )
      { 
        if ( parent.Collapsed )
          parent.Collapsed = false;
      }

      if ( !IsNodeReallyVisible( node ) )
      { 
        int curHeight = (this.ClientSize.Height - node.Row.HeightDisplay) / 2;
        int row = node.Row.Index;
        while ( row > 0 && curHeight > 0 )
        { 
          if ( this.Rows[row].IsVisible )
            curHeight -= this.Rows[row].HeightDisplay;

          --row;
        }

        TopRow = row;
      }

      EndUpdate();
    }

    /// <summary>
    /// Does nothing when the item has no row.
    /// </summary>
    public void SetFocusedItem( ThemeItem item )
    { 
      Row gridRow = FindRowByThemeItem( item );
      if ( gridRow != null )
        Select( gridRow.Node, true );
    }

    /// <summary>
    /// Passes the new theme to every cached value editor as well as the grid.
    /// </summary>
    public override void ThemeChanged( object newTheme )
    {
      base.ThemeChanged( newTheme );

      if ( IsDisposed )
        return;

      foreach ( KeyValuePair<Type,Control> editor in _editorsCache )
      {
        ((ThemeTreeEditor)editor.Value).ThemeChanged( newTheme );
      }
    }

    public bool CenterRow()
    { 
      return false;
    }
    #endregion Public

    #region Properties

    /// <summary>
    /// The setter only stores the value; it applies at the next theme open, close or create.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ExpandProductNodes
    {
      get { return _expandProductNodes; }
      set
      {
        _expandProductNodes = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dictionary<Type, Control> EditorsCache
    {
      get { return _editorsCache; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool FilterActive
    {
      // Setting true with no params, or with MatchAllRows, makes UpdateFilter show all rows and
      // set it back to false.
      get { return _filterActive; }
      set
      { 
        if ( _filterActive == value )
          return;

        _filterActive = value;
        UpdateFilter();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FindPosition
    { 
      get { return _findPosition; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ReadOnly
    {
      get { return _readOnly; }
      set
      {
        if (_readOnly == value)
          return;

        _readOnly = value;
      }
    }

    /// <summary>
    /// Moves all four handler subscriptions from the old handler to the new one.
    /// </summary>
    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public ThemeHandler ThemeHandler
    {
      get { return _themeHandler; }
      set
      {
        if ( _themeHandler == value )
          return;

        if ( _themeHandler != null )
        {
          _themeHandler.BeforeThemeAction -= OnBeforeThemeAction;
          _themeHandler.AfterThemeAction -= OnAfterThemeAction;
          _themeHandler.UndoActionAdd -= OnUndoActionAdd;
          _themeHandler.CutOutItemsChanged -= OnCutOutItemsChanged;
        }

        _themeHandler = value;

        if ( _themeHandler != null )
        {
          _themeHandler.BeforeThemeAction += OnBeforeThemeAction;
          _themeHandler.AfterThemeAction += OnAfterThemeAction;
          _themeHandler.UndoActionAdd += OnUndoActionAdd;
          _themeHandler.CutOutItemsChanged += OnCutOutItemsChanged;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1ContextMenu ValueTypeContextMenu
    {
      get { return _valueTypeContextMenu; }
      set { _valueTypeContextMenu = value; }
    }

    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public List<ThemeItem> RootItems
    {
      // Compared by reference; a new list rebuilds the rows and selects the first one.
      get { return _rootItems; }
      set
      {
        if ( _rootItems == value )
          return;

        _rootItems = value;
        UpdateControl( _expandProductNodes );
        SelectFirstRow();
      }
    }

    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public ThemeItem RootItem
    {
      get
      {
        if ( ( _rootItems != null ) && ( _rootItems.Count == 1 ) )
          return _rootItems[0];
        else
          return null;
      }
      // Null clears the roots; any other item becomes a one-element root list unless it already is
      // the single root.
      set
      {
        if ( value == null )
        {
          if ( ( _rootItems == null ) || ( _rootItems.Count == 0 ) )
            return;

          RootItems = null;
          return;
        }

        if ( ( _rootItems != null ) && ( _rootItems.Count == 1 ) && ( _rootItems[0] == value ) )
          return;

        List<ThemeItem> rootItems = new List<ThemeItem>();
        rootItems.Add( value );
        RootItems = rootItems;
      }
    }

    /// <summary>
    /// Null without roots or a valid current row.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeItemEditor FocusedItemEditor
    {
      get
      {
        if ( ( _rootItems != null ) && ( _rootItems.Count > 0 ) &&
             ( Row >= 0 && Row < this.Rows.Count ) )
        {
          return this.Rows[Row].UserData as ThemeItemEditor;
        }

        return null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string FocusedItemName
    {
      get
      { 
        ThemeItemEditor te = FocusedItemEditor;
        if ( te != null )
          return te.RelativeName;

        return null;
      }
      set
      { 
        Row row = FindRowByThemeItemName( value );
        if ( row != null )
          Select( row.Node, true );
      }
    }

    /// <summary>
    /// In ListBox mode counts the selected rows, else 1 when the cursor is on a row; 0 without
    /// roots.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedItemCount
    {
      get
      {
        if ( ( _rootItems == null ) || ( _rootItems.Count <= 0 ) )
          return 0;

        switch ( SelectionMode )
        {
          case SelectionModeEnum.Row:
          {
            if ( ( Row < 0 ) || ( Row >= this.Rows.Count ) )
              return 0;
            return 1;
          }
          case SelectionModeEnum.ListBox:
          {
            if ( this.Rows.Selected.Count > 0 )
              return this.Rows.Selected.Count;

            if ( ( Row < 0 ) || ( Row >= this.Rows.Count ) )
              return 0;
            return 1;
          }
        }
        return 0;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeItem CanBeReferencedFrom
    {
      // Caches the source's section for CheckCanBeItemReferenced; it affects only rows built
      // afterwards.
      get { return _canBeReferencedFrom; }
      set
      {
        _canBeReferencedFrom = value;
        if ( _canBeReferencedFrom == null )
        {
          _canBeReferencedFromSectionItem = null;
          return;
        }

        _canBeReferencedFromSectionItem = _canBeReferencedFrom.ThemeSection;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IReferenceFilter ReferenceFilter
    {
      get { return _referenceFilter; }
      set
      {
        _referenceFilter = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeTreeHistory History
    {
      get { return _history; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int HistoryPosition
    {
      get { return _historyPosition; }
      // Moving goes through GoHistory, which selects the entry's row.
      set 
      {
        if ( _historyPosition == value )
          return;

        GoHistory( value );
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FindCount
    {
      get { return _findRows.Count; }
    }
    #endregion Properties

    #region Events

    /// <summary>
    /// Raised when the selected row range changes.
    /// </summary>
    public event EventHandler SelectionChanged
    {
      add { this._selectionChanged += value; }
      remove { this._selectionChanged -= value; }
    }

    public event EventHandler FocusedItemChanged
    {
      add { this._focusedItemChanged += value; }
      remove { this._focusedItemChanged -= value; }
    }

    public event MouseEventHandler ItemMouseDown
    {
      add { this._itemMouseDown += value; }
      remove { this._itemMouseDown -= value; }
    }

    public event MouseEventHandler ItemMouseUp
    {
      add { this._itemMouseUp += value; }
      remove { this._itemMouseUp -= value; }
    }

    public event EventHandler HistoryChanged
    {
      add { this._historyChanged += value; }
      remove { this._historyChanged -= value; }
    }

    #endregion
  }
}
