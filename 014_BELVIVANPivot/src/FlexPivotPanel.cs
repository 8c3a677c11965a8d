/*
 * Forms the public face of the pivot panel, layered on a single pivot engine. It exposes the
 * engine and its output table, and relays the engine's update and field-load events, adding
 * ViewDefinition change detection on each update. It connects to a cube or to a data-engine table.
 * It also handles user gestures on field items: right-click opens a context menu whose commands
 * depend on the field's current list, a double-click opens a modal settings dialog, and drag-drop
 * reorders or moves fields between zones. Cube measures and dimensions are checked for where they
 * may go. Every field change is wrapped in BeginUpdate and EndUpdate, so the engine recomputes
 * once per gesture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using C1.CodeGeneration;
using C1.DataEngine;
using C1.FlexPivot;
using C1.PivotEngine;
using C1.PivotEngine.Internal;
using BELVIVAN.Core;
using BELVIVAN.Menu;

namespace BELVIVAN.Pivot
{
    // Both attribute sets list the same part names and types that OnApplyTemplate fetches. A
    // renamed template part must change here and in OnApplyTemplate together.
    [C1Control]
    [C1TemplatePart(Name = "Root", Type = typeof(Grid))]
    [C1TemplatePart(Name = "CubeFields", Type = typeof(BELVIVAN.TreeView.C1TreeView))]
    [C1TemplatePart(Name = "Fields", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "Filter", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "Rows", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "Columns", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "Values", Type = typeof(ListBox))]
    [C1TemplatePart(Name = "CtxMenu", Type = typeof(ContextMenu))]
    [C1TemplatePart(Name = "CmdMoveUp", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveDown", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToBeg", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToEnd", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToRows", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToCols", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToVals", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdMoveToFilter", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdRemoveField", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdFieldSettings", Type = typeof(MenuItem))]
    [C1TemplatePart(Name = "CmdTopSeparator", Type = typeof(Separator))]
    [C1TemplatePart(Name = "BtnUpdate", Type = typeof(C1Button))]
    [C1TemplatePart(Name = "ChkDeferUpdates", Type = typeof(CheckBox))]
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "CubeFields", Type = typeof(BELVIVAN.TreeView.C1TreeView))]
    [TemplatePart(Name = "Fields", Type = typeof(ListBox))]
    [TemplatePart(Name = "Filter", Type = typeof(ListBox))]
    [TemplatePart(Name = "Rows", Type = typeof(ListBox))]
    [TemplatePart(Name = "Columns", Type = typeof(ListBox))]
    [TemplatePart(Name = "Values", Type = typeof(ListBox))]
    [TemplatePart(Name = "CtxMenu", Type = typeof(ContextMenu))]
    [TemplatePart(Name = "CmdMoveUp", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveDown", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToBeg", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToEnd", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToRows", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToCols", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToVals", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdMoveToFilter", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdRemoveField", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdFieldSettings", Type = typeof(MenuItem))]
    [TemplatePart(Name = "CmdTopSeparator", Type = typeof(Separator))]
    [TemplatePart(Name = "BtnUpdate", Type = typeof(C1Button))]
    [TemplatePart(Name = "ChkDeferUpdates", Type = typeof(CheckBox))]
    public partial class FlexPivotPanel
    {
        /// <summary>
        /// Gets the PivotTable.
        /// </summary>
        /// <remarks>
        /// This method generate and returns a DataTable with all Aggregation, totals and rows
        /// of the pivot. All items sort and filter is already applied.
        /// </remarks>
        public DataTable FlexPivotTable
        {
            get
            {
                return _fpEngine.PivotTable;
            }
        }

        /// <summary>
        /// Gets a reference to the current FlexPivotEngine used in the FlexPivotGrid.
        /// </summary>
        [Obsolete("Use C1PivotEngine instead")]
        public C1FlexPivotEngine FlexPivotEngine
        {
            get
            {
                return (C1FlexPivotEngine) _fpEngine;
            }
        }

        /// <summary>
        /// Gets a reference to the current C1PivotEngine used in the FlexPivotGrid.
        /// </summary>
        public C1PivotEngine C1PivotEngine
        {
            get
            {
                return _fpEngine;
            }
        }

        /// <summary>
        /// Occurs before an update starts.
        /// </summary>
        /// <order internal="true">5</order>
        public event EventHandler Updating;

        /// <summary>
        /// Raises the Updating event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnUpdating(EventArgs e)
        {
            // The view definition check runs before the cancellation test. ViewDefinitionChanged
            // can therefore fire even when Updating itself is suppressed.
            OnViewDefinitionChanged(e);

            // Only AsyncCompletedEventArgs carries a Cancelled flag. Plain EventArgs always pass
            // through to the event.
            if (e is System.ComponentModel.AsyncCompletedEventArgs && ((System.ComponentModel.AsyncCompletedEventArgs) e).Cancelled)
            {
                return;
            }

            if (Updating != null)
                Updating(this, e);
        }

        /// <summary>
        /// Occurs after the pivot updates.
        /// </summary>
        /// <order internal="true">6</order>
        public event EventHandler Updated;

        /// <summary>
        /// Raises the Updated event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
            // A cancelled update raises no Updated event, matching the same check in OnUpdating.
            if (e is System.ComponentModel.AsyncCompletedEventArgs && ((System.ComponentModel.AsyncCompletedEventArgs) e).Cancelled)
            {
                return;
            }

            if (Updated != null)
                Updated(this, e);
        }

        /// <summary>
        /// Occurs after the fields load.
        /// </summary>
        /// <order internal="true">7</order>
        public event EventHandler LoadedFields;

        /// <summary>
        /// Raises the LoadedFields event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null)
                LoadedFields(this, e);
        }

        /// <summary>
        /// Gets or sets the ViewDefinition XML.
        /// </summary>
        public string ViewDefinition
        {
            get
            {
                // There is no local copy: reads and writes go straight to the engine. Setting this
                // does not raise ViewDefinitionChanged at once; it fires at the next engine
                // Updating, when OnViewDefinitionChanged sees a different string.
                return _fpEngine.ViewDefinition;
            }
            set
            {
                _fpEngine.ViewDefinition = value;
            }
        }

        /// <summary>
        /// Occurs when <see cref="ViewDefinition"/> property value is changed.
        /// </summary>
        public event EventHandler ViewDefinitionChanged;

        /// <summary>
        /// Parses an inline XAML string into a template that shows the field Caption, plus a symbol
        /// whose visibility follows Filter.IsActive through a converter. Each call parses the
        /// string again. ConnectCube uses it only when no "cubeSubtotalFieldActive" resource is
        /// found.
        /// </summary>
        private DataTemplate GetDefaultDataTemplate()
        {
            const string sXaml = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:local=""http://schemas.veltenor.com/winfx/2006/xaml"">" +
                        @"<local:DraggableItem Background=""Transparent"" HorizontalAlignment=""Stretch"">" +
                        @"<Grid>" +
                        @"<Grid.Resources>" +
                        @"<local:SubtotalConverter x:Key=""SubtotalConverter"" />" +
                        @"<local:VisibilityConverter x:Key=""visibilityConverter"" />" +
                        @"</Grid.Resources>" +
                        @"<Grid.ColumnDefinitions>" +
                        @"<ColumnDefinition Width=""*"" />" +
                        @"<ColumnDefinition Width=""auto"" />" +
                        @"</Grid.ColumnDefinitions>" +
                        @"<StackPanel Orientation=""Horizontal"">" +
                        @"<TextBlock Text=""{Binding Caption}"" HorizontalAlignment=""Stretch"" />" +
                        @"</StackPanel>" +
                        @"<TextBlock Grid.Column=""1"" HorizontalAlignment=""Right"" Visibility=""{Binding Filter.IsActive,Converter={StaticResource visibilityConverter}}"" Text=""&#xE16E;"" VerticalAlignment=""Center"" FontFamily=""Segoe UI Symbol"" />" +
                        @"</Grid>" +
                        @"</local:DraggableItem>" +
                        @"</DataTemplate>";
            DataTemplate defaultDataTemplate = (DataTemplate)XamlReader.Load(XmlReader.Create(new StringReader(sXaml)));
            return defaultDataTemplate;
        }

        /// <summary>
        /// Connect the FlexPivot to the given cube.
        /// </summary>
        /// <param name="cubeName">The name of the cube.</param>
        /// <param name="connectionString">The connection string.</param>
        public void ConnectCube(string cubeName, string connectionString)
        {
            // The flat list and the cube tree share the engine's Fields collection. In cube mode
            // the tree is shown instead of the list. These parts must already exist, so a template
            // must have been applied first.
            _elementFields.Visibility = Visibility.Collapsed;
            _elementCubeFields.Visibility = Visibility.Visible;
            // TryFindResource searches from the root grid outward through the resource lookup
            // chain. It returns null instead of throwing when the key is missing.
            DataTemplate dataTemplate = _elementRoot.TryFindResource("cubeSubtotalFieldActive") as DataTemplate;
            if(dataTemplate == null)
            {
                dataTemplate = GetDefaultDataTemplate();
            }

            // Only the Values list gets the cube item template; the other zones keep theirs.
            _elementValues.ItemTemplate = dataTemplate;

            C1PivotEngine.ConnectCube(cubeName, connectionString);
            // DataSourceChanged is raised even though the DataSource property itself is unchanged,
            // because the engine now reads from the cube.
            OnDataSourceChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="ViewDefinitionChanged"/> event.
        /// </summary>
        protected virtual void OnViewDefinitionChanged(EventArgs e)
        {
            string viewDefinitionXml = this.ViewDefinition;
            if (viewDefinitionXml != _lastViewDefinition)
            {
                // The cache is updated before handlers run. A handler that triggers another update
                // will not see the same change reported twice.
                _lastViewDefinition = viewDefinitionXml;
                if (ViewDefinitionChanged != null)
                {
                    ViewDefinitionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="DataSource"/> property value changes.
        /// </summary>
        public event EventHandler DataSourceChanged;

        /// <summary>
        /// Raises the <see cref="DataSourceChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the underlying workspace.
        /// </summary>
        public Workspace Workspace
        {
            get
            {
                return _fpEngine.Workspace;
            }
            set
            {
                _fpEngine.Workspace = value;
            }
        }

        /// <summary>
        /// Creates a workspace.
        /// </summary>
        /// <returns></returns>
        public static Workspace CreateWorkspace()
        {
            // The returned workspace is new and not attached to any panel. It takes effect only
            // once it is assigned through the Workspace property.
            FlexPivotPanel ctrl = new FlexPivotPanel();
            Workspace workspace = new Workspace();
            return workspace;
        }

        /// <summary>
        /// Connect to the given table.
        /// </summary>
        /// <param name="tableName">The name of the table to connect to, if null or empty use the last table name assigned.</param>
        public void ConnectDataEngine(string tableName)
        {
            // A non-empty name must exist as a table or a query in the current Workspace. For
            // example, an unknown name throws before any state changes. A null or empty name skips
            // this check.
            if (!string.IsNullOrEmpty(tableName) && !Workspace.TableExists(tableName) && !Workspace.QueryExists(tableName)) 
            {
                throw new ArgumentOutOfRangeException("tableName");
            }

            // If no table is defined in the argument and DataEngine was
            // disconnected, leave the them.
            if (string.IsNullOrEmpty(tableName) && !_fpEngine.IsDataEngineConnected)
            {
                // An empty name with no existing data-engine connection does nothing and raises no
                // event. An empty name while connected goes on to the engine unchanged.
                return;
            }

            // Clearing DataSource runs OnDataSourceChanged, which empties the engine's source and
            // raises DataSourceChanged. That happens before the engine connects and before
            // DataEngineConnectionChanged is raised.
            DataSource = null;
            _fpEngine.ConnectDataEngine(tableName);
            OnDataEngineConnectionChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Occurs when the <see cref="ConnectDataEngine(string)"/> method changes the value.
        /// </summary>
        public event EventHandler DataEngineConnectionChanged;

        /// <summary>
        /// Raises the <see cref="DataEngineConnectionChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnDataEngineConnectionChanged(EventArgs e)
        {
            if (DataEngineConnectionChanged != null)
            {
                DataEngineConnectionChanged(this, e);
            }
        }

        internal int RawViewLimit
        {
            get
            {
                return _fpEngine.DataEngineViewLimit;
            }
            set
            {
                _fpEngine.DataEngineViewLimit = value;
            }
        }

        /// <summary>
        /// Field items with a non-cube DataContext are always drag sources, and cube fields only
        /// when CanDrag is true. Removing before adding keeps a single subscription when the same
        /// element is registered again.
        /// </summary>
        internal void RegisterFlexPivotFieldPresenter(FrameworkElement item)
        {
            CubeField field = item.DataContext as CubeField;
            if (field == null || field.CanDrag)
            {
                _dd.RegisterDragSource(item);
            }
            item.MouseLeftButtonDown -= item_MouseLeftButtonDown;
            item.MouseLeftButtonDown += item_MouseLeftButtonDown;
            item.MouseRightButtonUp -= item_MouseRightButtonUp;
            item.MouseRightButtonUp += item_MouseRightButtonUp;
            item.MouseLeftButtonUp += item_MouseLeftButtonUp;
        }

        void item_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_elementCtxMenu != null)
            {
                _elementCtxMenu.PlacementTarget = sender as FrameworkElement;
                _elementCtxMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                // Closing and then reopening moves a menu that is already open to the new mouse
                // point. Setting Visibility undoes the collapse done by the panel's right-press
                // handler.
                _elementCtxMenu.IsOpen = false;
                _elementCtxMenu.IsOpen = true;
                _elementCtxMenu.Visibility = Visibility.Visible;
                // Marking the event handled stops it from bubbling to ordinary handlers above the
                // field item.
                e.Handled = true;

                PivotField field = (sender as FrameworkElement).DataContext as PivotField;

                PivotFieldList list = field.ParentList;
                // A field that is in no list gets index -1, which hides every reorder command
                // below.
                int idx = list != null ? list.IndexOf(field) : -1;
                // Reordering is offered only inside a zone list holding at least two fields, never
                // in the master Fields list. For example, the first of three row fields shows Move
                // Down and Move to End but not Move Up, and Move to Rows is hidden because the
                // field is already there.
                bool modifyList = list != _fpEngine.Fields && list != null && list.Count > 1;

                _elementCmdMoveUp.Visibility = modifyList && idx > 0 ? Visibility.Visible : Visibility.Collapsed;
                // When modifyList is false, the && short-circuits, so list.Count is never read on
                // a null list.
                _elementCmdMoveDown.Visibility = modifyList && idx < list.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToBeg.Visibility = modifyList && idx > 0 ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToEnd.Visibility = modifyList && idx < list.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdTopSeparator.Visibility = modifyList ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToRows.Visibility = list == null || list != _fpEngine.RowFields ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToCols.Visibility = list == null || list != _fpEngine.ColumnFields ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToVals.Visibility = list == null || list != _fpEngine.ValueFields ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToFilter.Visibility = list == null || list != _fpEngine.FilterFields ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdRemoveField.Visibility = list != null ? Visibility.Visible : Visibility.Collapsed;

                // Move commands stay visible but are disabled when IsFieldValid rejects the
                // target. For example, Move to Rows is disabled for a cube measure.
                _elementCmdMoveToRows.IsEnabled = IsFieldValid(field, _elementRows);
                _elementCmdMoveToCols.IsEnabled = IsFieldValid(field, _elementColumns);
                _elementCmdMoveToVals.IsEnabled = IsFieldValid(field, _elementValues);
                _elementCmdMoveToFilter.IsEnabled = IsFieldValid(field, _elementFilter);
                foreach (var itemx in _elementCtxMenu.Items)
                {
                    C1MenuItem item = itemx as C1MenuItem;
                    if (item != null)
                    {
                        item.FontSize = this.FontSize;
                    }
                }

                // The menu's DataContext carries the clicked field to _ctxMenu_ItemClick, which
                // clears it after each command.
                _elementCtxMenu.DataContext = field;
            }
        }

        void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The field is read from the item's parent ContentPresenter. Every ListBox among its
            // ancestors is then focused and has the field selected. The cast expects the item's
            // visual parent to be a ContentPresenter.
            ContentPresenter cp = VisualTreeHelper.GetParent((FrameworkElement)sender) as ContentPresenter;
            PivotField field = cp.Content as PivotField;
            var parents = (cp).GetParents().ToList();
            foreach (FrameworkElement fe in parents)
            {
                if (fe is ListBox)
                {
                    fe.Focus();
                    (fe as ListBox).SelectedItem = field;
                }
            }
        }

        void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the second click of a double-click opens the editor.
            if (e.ClickCount == 2)
            {
                PivotField field = ((FrameworkElement)sender).DataContext as PivotField;

                ShowFieldEditor(field);
            }

            // Every left press is marked handled, even single clicks. Selection is therefore
            // applied in item_MouseLeftButtonUp instead of on press.
            e.Handled = true;
        }

        void _chkDeferUpdates_Click(object sender, EventArgs e)
        {
            if (_fpEngine != null)
            {
                // Checking the box holds the engine in an update, and unchecking it ends that
                // update, which applies the changes queued meanwhile. BeginUpdate and EndUpdate
                // must stay paired, so each check has to be followed by an uncheck.
                if (_elementChkDeferUpdates.IsChecked.Value)
                {
                    _fpEngine.BeginUpdate();
                    _elementBtnUpdate.IsEnabled = true;
                }
                else
                {
                    _elementBtnUpdate.IsEnabled = false;
                    _fpEngine.EndUpdate();
                }
            }
        }

        void _elementBtnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Ending and then beginning again applies the queued changes while keeping the engine
            // deferred, in step with the still-checked box.
            _fpEngine.EndUpdate();
            _fpEngine.BeginUpdate();
        }

        void _ctxMenu_ItemClick(object sender, RoutedEventArgs e)
        {
            PivotField field = _elementCtxMenu.DataContext as PivotField;

            if(field == null)
            {
                return;
            }

            try
            {
                // Do an update here, so every modification will be
                // update on change.
                _fpEngine.BeginUpdate();

                PivotFieldList list = field.ParentList;
                MenuItem item = e.Source as MenuItem;
                // The index is read before any removal, and the branches below depend on this
                // original position.
                int idx = list != null ? list.IndexOf(field) : -1;

                if (item == _elementCmdMoveUp && list != null)
                {
                    list.Remove(field);
                    // The menu shows Move Up only when the index is above zero, so idx - 1 is a
                    // valid slot. For example, index 2 in [A,B,C] gives [A,C,B].
                    list.Insert(idx - 1, field);
                }
                else if (item == _elementCmdMoveDown && list != null)
                {
                    list.Remove(field);
                    // After removal the list is one shorter, so inserting at idx + 1 lands one
                    // past the old slot. For example, index 0 in [A,B,C] becomes [B,C], and
                    // inserting at 1 gives [B,A,C].
                    list.Insert(idx + 1, field);
                }
                else if (item == _elementCmdMoveToBeg && list != null)
                {
                    list.Remove(field);
                    list.Insert(0, field);
                }
                else if (item == _elementCmdMoveToEnd && list != null)
                {
                    list.Remove(field);
                    // Count is read after the removal, so the field goes to the last position.
                    list.Insert(list.Count, field);
                }
                else if (item == _elementCmdMoveToRows)
                {
                    _fpEngine.RowFields.Add(field);
                }
                else if (item == _elementCmdMoveToCols)
                {
                    _fpEngine.ColumnFields.Add(field);
                }
                else if (item == _elementCmdMoveToVals)
                {
                    _fpEngine.ValueFields.Add(field);
                }
                else if (item == _elementCmdMoveToFilter)
                {
                    _fpEngine.FilterFields.Add(field);
                }
                else if (item == _elementCmdRemoveField && list != null)
                {
                    list.Remove(field);
                }
                else if (item == _elementCmdFieldSettings)
                {
                    // ShowDialog blocks, so EndUpdate in the finally block waits until the dialog
                    // closes. All edits made in the dialog are applied in one recompute.
                    ShowFieldEditor(field);
                }
            }
            finally
            {
                // Avoid to miss control state
                _elementCtxMenu.DataContext = null;
                // This runs even if a list operation throws, so the engine always leaves the
                // update started above and the menu drops its reference to the field.
                _fpEngine.EndUpdate();
            }
        }

        /// <summary>
        /// Builds a modal window around a PivotFieldEditor, owned by the application's main window
        /// and using the panel's theme dictionary and font. The dialog's colors come from the theme
        /// keys "WindowBackgroundBrush" and "ForegroundBrushColor". It falls back to white and
        /// black when there is no dictionary, a key is missing, or the entry is not a Brush. Height
        /// is fixed at 390, width follows the content, and the call returns only when the window
        /// closes.
        /// </summary>
        void ShowFieldEditor(PivotField field)
        {
            PivotFieldEditor fieldEditor = new PivotFieldEditor(field);

            Window window = new Window();
            window.Owner = Application.Current.MainWindow;
            window.Resources = ThemeResources;
            window.Title = string.Format(BELVIVAN.Pivot.Resources.Resources.FieldSettingsParam, field.Caption);
            window.FontFamily = this.FontFamily;
            window.FontSize = this.FontSize;
            window.Content = fieldEditor;
            
            Brush windowBackgroundBrush = null;
            Brush foregroundBrushColor = null;

            if (ThemeResources != null)
            {
                if (ThemeResources.Contains("WindowBackgroundBrush"))
                {
                    windowBackgroundBrush = ThemeResources["WindowBackgroundBrush"] as Brush;
                }

                if (ThemeResources.Contains("ForegroundBrushColor"))
                {
                    foregroundBrushColor = ThemeResources["ForegroundBrushColor"] as Brush;
                }
            }

            window.Background = windowBackgroundBrush ?? Brushes.White;
            window.Foreground = foregroundBrushColor ?? Brushes.Black;
            
            fieldEditor.Foreground = window.Foreground;
            fieldEditor.Background = window.Background;

            window.Height = 390;
            window.SizeToContent = SizeToContent.Width;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.ShowDialog();
        }

        void FlexPivotEngine_Updating(object sender, EventArgs e)
        {
            OnUpdating(e);
        }

        void FlexPivotEngine_Updated(object sender, EventArgs e)
        {
            OnUpdated(e);
        }

        void FlexPivotEngine_LoadedFields(object sender, EventArgs e)
        {
            OnLoadedFields(e);
        }

        void _dd_DragDrop(object source, DragDropEventArgs e)
        {
            // The dragged field is read from the drag source's parent ContentPresenter, and the
            // target zone's list comes from the drop target's ItemsSource.
            PivotField field = (VisualTreeHelper.GetParent(e.DragSource) as ContentPresenter).Content as PivotField;
            ItemsControl targetControl = e.DropTarget as ItemsControl;
            PivotFieldList list = targetControl.ItemsSource as PivotFieldList;

            // Check whether the source item is allowed to drop on the target
            if (IsFieldValid(field, targetControl) == false)
                return;

            PivotField renderedElement = GetItemAtPoint(e.GetPosition((FrameworkElement)this)) as PivotField;
            // The drop point is hit-tested. Landing on a field already in the target list inserts
            // at that field's index; anything else appends. For example, with 4 fields and a drop
            // on empty space, the new position is 4.
            int nNewPosition = renderedElement != null && list.Contains(renderedElement) ? list.IndexOf(renderedElement) : list.Count;

            // check if drop inside fields and do not remove
            if (list == _fpEngine.Fields)
            {
                // Dropping onto the master Fields list clears IsActive only when the drag started
                // in a zone list. Drags that start inside the flat list or the cube tree change
                // nothing.
                if (!ContainsElement(_elementFields, e.DragSource) && !ContainsElement(_elementCubeFields, e.DragSource))
                {
                    field.IsActive = false;
                }
            }
            else
            {
                // oldPosition is -1 when the field comes from another list, in which case it is
                // only inserted.
                int oldPosition = list.IndexOf(field);
                if (oldPosition != nNewPosition)
                {
                    try
                    {
                        _fpEngine.BeginUpdate();

                        if (oldPosition > -1)
                        {
                            list.RemoveAt(oldPosition);

                            if (nNewPosition > oldPosition)
                            {
                                // The removal shifts later indices down by one. For example,
                                // dragging A from [A,B,C,D] onto D: removing A gives [B,C,D], the
                                // index drops from 3 to 2, and the insert gives [B,C,A,D].
                                nNewPosition--;
                            }
                        }

                        list.Insert(nNewPosition, field);
                    }
                    finally
                    {
                        _fpEngine.EndUpdate();
                    }
                }
            }
        }

        void _dd_DragLeave(object source, DragDropEventArgs e)
        {
            // This resets the cursor and detaches the handler that _dd_DragEnter added for an
            // invalid target.
            _dd.Canvas.Cursor = null;
            _dd.Canvas.MouseMove -= OnMouseMove;
        }

        void _dd_DragEnter(object source, DragDropEventArgs e)
        {
            PivotField field = (VisualTreeHelper.GetParent(e.DragSource) as ContentPresenter).Content as PivotField;
            ItemsControl targetControl = e.DropTarget as ItemsControl;

            // While the pointer is over a zone that rejects the field, every mouse move forces the
            // "No" cursor until DragLeave removes the handler.
            if (!IsFieldValid(field, targetControl))
            {
                _dd.Canvas.MouseMove += OnMouseMove;
            }
        }

        void OnMouseMove(object source, MouseEventArgs e)
        {
            _dd.Canvas.Cursor = Cursors.No;
        }

        /// <summary>
        /// Only cube fields are restricted, and the rules depend on the template parts' names.
        /// Measures and KPIs may not go to Filter, Rows or Columns, and attributes and named sets
        /// may not go to Values. Every other combination is accepted, including all non-cube fields
        /// and drops on Fields or CubeFields.
        /// </summary>
        bool IsFieldValid(PivotField field, ItemsControl listbox)
        {
            if (field is CubeField)
            {
                CubeField cubeField = field as CubeField;
                if ((listbox.Name == "Filter" || listbox.Name == "Rows" || listbox.Name == "Columns") 
                    && (cubeField.DimensionType == DimensionType.Measure || cubeField.DimensionType == DimensionType.KPI))
                {
                    return false;
                }
                if (listbox.Name == "Values" && (cubeField.DimensionType == DimensionType.Attribute || cubeField.DimensionType == DimensionType.NamedSet))
                {
                    return false;
                }
            }

            return true;
        }

        object GetItemAtPoint(Point point)
        {
            // The point is relative to the panel. The walk goes up from the hit element to the
            // first ContentPresenter and returns its Content, which may not be a PivotField. It
            // returns null when nothing is hit or no presenter is found.
            Visual hitTest = InputHitTest(point) as Visual;
            while (hitTest != null)
            {
                ContentPresenter cp = hitTest as ContentPresenter;
                if (cp != null)
                    return cp.Content;

                hitTest = VisualTreeHelper.GetParent(hitTest) as Visual;
            }

            return null;
        }

        bool ContainsElement(UIElement parent, UIElement child)
        {
            // Walks the visual parents from the child upward. The result is true when parent is
            // reached, and the child itself counts as a match.
            DependencyObject current = child;
            while (current != null)
            {
                if (Object.Equals(current, parent))
                    return true;

                current = VisualTreeHelper.GetParent(current);
            }
            return false;
        }

        void OnViewDefinitionChanged()
        {
            // The ViewDefinition getter reads from the engine, so this gives the engine back its
            // own current definition.
            this._fpEngine.ViewDefinition = this.ViewDefinition;
        }

        /// <summary>
        /// This is true between OnApplyTemplate and Dispose. It decides whether FinalizeUI has
        /// parts to release.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Set once in the constructor from ThemeEx.ForContext for this instance.
        /// </summary>
        internal ThemeEx Theme { get; set; }
    }
}
