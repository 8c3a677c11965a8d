/*
 * A WPF control that lets users lay out an OLAP engine's fields by dragging them between lists or
 * using a context menu. The panel owns one engine and one drag-drop manager for its whole life.
 * Its five ListBoxes and the cube tree view bind straight to the engine's field collections, so
 * editing a collection moves the field on screen. Dependency properties forward each change to the
 * engine, and the engine's Updating, Updated and LoadedFields events are raised again as panel
 * events. Every edit made through a drop or a menu command sits between BeginUpdate and EndUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Olap;
using C1.Util.Licensing;

namespace BELVIVAN.Olap
{
	/// <summary>
	/// Represents a drag-and-drop UI that allows end users to manipulate an <see cref="C1.Olap.C1OlapEngine"/> object.
	/// </summary>
	[System.ComponentModel.LicenseProvider()]
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = CubeFieldsElementName, Type = typeof(C1TreeView))]
	[TemplatePart(Name = FieldsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = FilterElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = RowsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = ColumnsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = ValuesElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = CtxMenuElementName, Type = typeof(ContextMenu))]
	[TemplatePart(Name = CmdMoveUpElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveDownElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToBegElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToEndElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToRowsElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToColsElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToValsElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdMoveToFilterElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdRemoveFieldElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdFieldSettingsElementName, Type = typeof(MenuItem))]
	[TemplatePart(Name = CmdTopSeparatorElementName, Type = typeof(Separator))]
	public partial class C1OlapPanel : Control
	{
		// double-click time (ms)
		private const int DBLCLICK_TIME = 500;

		#region Private Members

		/// <summary>
		/// Holds the definition string seen by the last OnViewDefinitionChanged call. It starts out
		/// null, so the first non-null definition raises ViewDefinitionChanged.
		/// </summary>
		private string _lastViewDefinition;
		private DateTime _lastMouseDown = DateTime.MinValue;
		/// <summary>
		/// Created together with the panel and never replaced in this class. All ItemsSource
		/// bindings and property forwarders point at this instance.
		/// </summary>
		private C1OlapEngine _olap = new C1OlapEngine();
		/// <summary>
		/// Handles dragging fields between lists. Drop targets are registered in
		/// OnAfterApplyTemplate, and drag sources in RegisterOlapFieldPresenter.
		/// </summary>
		private C1DragDropManager _dd = new C1DragDropManager();

		/// <summary>
		/// Called from the constructor. The lambdas that touch template parts run only when events
		/// fire later, by which point the template has normally been applied.
		/// </summary>
		void SetCustomDefaultValues()
		{
			_olap.Updating += new EventHandler(_olap_Updating);
			_olap.Updated += new EventHandler(_olap_Updated);
			_olap.LoadedFields += new EventHandler(_olap_LoadedFields);
			C1.Util.Licensing.LicenseHelper.License(typeof(C1OlapPanel), this);
			// Any right press on the panel hides the context menu. item_MouseRightButtonUp shows
			// it again only when the press was on a field.
			MouseRightButtonDown += (s, e) => { _elementCtxMenu.Visibility = System.Windows.Visibility.Hidden; };

			// The panel is disabled from the first progress report until Updated fires, which
			// blocks drags and menu commands while the engine recalculates.
			_olap.UpdateProgressChanged += (c, d) =>
			{
				this.IsEnabled = false;
			};
			// This is subscribed after _olap_Updated, and a multicast event calls handlers in
			// subscription order. Handlers of the panel's own Updated event therefore run while
			// the panel is still disabled.
			_olap.Updated += (c, d) => { this.IsEnabled = true; };
		}
		#endregion

		#region Initialization

		/// <summary>
		/// Binds each list to its engine collection and hooks up menu and drag-drop handlers. The
		/// flat Fields list and the cube tree share the same _olap.Fields collection; ConnectCube
		/// decides which of the two is visible.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			// initialize DataSource for each of the ListBoxes:
			_elementFields.ItemsSource = _olap.Fields;
			_elementFilter.ItemsSource = _olap.FilterFields;
			_elementRows.ItemsSource = _olap.RowFields;
			_elementColumns.ItemsSource = _olap.ColumnFields;
			_elementValues.ItemsSource = _olap.ValueFields;
			_elementCubeFields.ItemsSource = _olap.Fields;

			// initialize ContextMenu click handlers
			foreach (var item in _elementCtxMenu.Items)
			{
				// Only MenuItem entries get the shared click handler, so separators and other
				// entries are skipped. _ctxMenu_ItemClick works out the command by comparing the
				// source against the cached part fields.
				if (item is MenuItem)
				{
					(item as MenuItem).Click += new RoutedEventHandler(_ctxMenu_ItemClick);
				}
			}

			// register drop targets
			foreach (var itemsControl in new ItemsControl[] { 
				_elementFields, _elementFilter, _elementRows, _elementColumns, _elementValues})
			{
				// All five lists and the cube tree accept drops. The drop handlers read the
				// target's ItemsSource to find the engine collection to edit.
				this._dd.RegisterDropTarget(itemsControl, true);
			}
			this._dd.RegisterDropTarget(this._elementCubeFields, true);
			this._dd.DragLeave += new DragDropEventHandler(_dd_DragLeave);
			this._dd.DragEnter += new DragDropEventHandler(_dd_DragEnter);
			this._dd.DragDrop += new DragDropEventHandler(_dd_DragDrop);

			this._dd.AutoScroll = false;
			// handle defer updates checkbox
			var chkDeferUpdates = GetTemplateChild("_chkDeferUpdates") as CheckBox;
			// This checkbox is not declared as a template part, so a template without it is
			// accepted silently.
			if (chkDeferUpdates != null)
				chkDeferUpdates.Click += new RoutedEventHandler(_chkDeferUpdates_Click);
		}
		public DataTable OlapTable
		{
			get
			{
				return this._olap.OlapTable;
			}
		}
		public C1OlapEngine OlapEngine
		{
			get
			{
				return _olap;
			}
		}
		/// <summary>
		/// Occurs before the OLAP engine is updated with the new parameters.
		/// </summary>
		public event EventHandler Updating;
		/// <summary>
		/// Raises the <see cref="Updating"/> event.
		/// </summary>
		protected virtual void OnUpdating(EventArgs e)
		{
			// The view-definition check runs before the cancellation test. ViewDefinitionChanged
			// can therefore fire even for a cancelled update, and cancellation only suppresses
			// Updating itself.
			this.OnViewDefinitionChanged(e);
			if(e is System.ComponentModel.AsyncCompletedEventArgs && (e as AsyncCompletedEventArgs).Cancelled)
			{
				return;
			}
			if (this.Updating != null)
			{
				this.Updating(this, e);
			}
		}
		/// <summary>
		/// Occurs after the OLAP engine is updated with the new parameters.
		/// </summary>
		public event EventHandler Updated;
		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		protected virtual void OnUpdated(EventArgs e)
		{
			// When the engine reports a cancelled asynchronous update, Updated is not raised to
			// subscribers of the panel.
			if (e is System.ComponentModel.AsyncCompletedEventArgs && (e as AsyncCompletedEventArgs).Cancelled)
			{
				return;
			}
			if (this.Updated != null)
			{
				this.Updated(this, e);
			}
		}
		/// <summary>
		/// Occurs after field is loaded.
		/// </summary>
		public event EventHandler LoadedFields;

		/// <summary>
		/// Raises the <see cref="LoadedFields"/> event.
		/// </summary>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (this.LoadedFields != null)
			{
				this.LoadedFields(this, e);
			}
		}

		/// <summary>
		/// Binding to the <see cref="C1OlapEngine.ViewDefinition"/> property.
		/// </summary>
		public string ViewDefinition
		{
			// Reads and writes go straight to the engine's property.
			get { return _olap.ViewDefinition; }
			set { _olap.ViewDefinition = value; }
		}
		/// <summary>
		/// Occurs after the value of the <see cref="ViewDefinition"/> property has changed.
		/// </summary>
		public event EventHandler ViewDefinitionChanged;
		#endregion

		#region Public

		/// <summary>
		/// Fallback item template for the Values list, parsed from XAML at run time. Each item is a
		/// DraggableItem that shows the field's Caption. A symbol in the second column is visible
		/// only while Filter.IsActive, through the visibility converter.
		/// </summary>
		private DataTemplate GetDefaultDataTemplate()
		{
			return PlatformIndependent.C1LoadXaml<DataTemplate>(
@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"" xmlns:local=""http://schemas.veltenor.com/winfx/2006/xaml"">
				<local:DraggableItem Background=""Transparent"" HorizontalAlignment=""Stretch"">
					<Grid>
						<Grid.Resources>
							<local:SubtotalConverter x:Key=""SubtotalConverter"" />
							<local:VisibilityConverter x:Key=""visibilityConverter"" />
						</Grid.Resources>
						<Grid.ColumnDefinitions>
							<ColumnDefinition Width=""*"" />
							<ColumnDefinition Width=""auto"" />
						</Grid.ColumnDefinitions>
						<StackPanel Orientation=""Horizontal"">
							<TextBlock Text=""{Binding Caption}"" HorizontalAlignment=""Stretch"" />
						</StackPanel>
						<TextBlock Grid.Column=""1"" HorizontalAlignment=""Right"" Visibility=""{Binding Filter.IsActive,Converter={StaticResource visibilityConverter}}"" Text=""&#xE16E;"" VerticalAlignment=""Center"" FontFamily=""Segoe UI Symbol"" />
					</Grid>
				</local:DraggableItem>
			</DataTemplate>");

		}
		/// <summary>
		/// Connects to a given cube in the OLAP server specified by the connection string.
		/// </summary>
		/// <param name="cubeName">Name of the cube.</param>
		/// <param name="connectionString">Connection string.</param>
		public void ConnectCube(string cubeName, string connectionString)
		{
			// Cube mode hides the flat list and shows the tree. Both are bound to the same Fields
			// collection, so only the presentation changes.
			this._elementFields.Visibility = System.Windows.Visibility.Hidden;
			this._elementCubeFields.Visibility = System.Windows.Visibility.Visible;

			// resource for active-only value fields:
			DataTemplate subtotalFieldTemplateActiveOnly = this._elementRoot.TryFindResource("cubeSubtotalFieldActive") as DataTemplate;
			if (subtotalFieldTemplateActiveOnly == null)
			{
				subtotalFieldTemplateActiveOnly = GetDefaultDataTemplate();
			}
			// The item template is set before connecting, so items created during the connection
			// already use it.
			this._elementValues.ItemTemplate = subtotalFieldTemplateActiveOnly;

			this.OlapEngine.ConnectCube(cubeName, connectionString);

			// DataSourceChanged is raised even though the DataSource property itself has not
			// changed, so listeners can treat a cube connection as a new source.
			OnDataSourceChanged(EventArgs.Empty);
		}
		#endregion

		#region Implementation

		/// <summary>
		/// The event fires only when the string actually differs from the last one. For example,
		/// the sequence "A", "A", "B" raises it twice, and two nulls in a row raise it none.
		/// </summary>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			string newDef = ViewDefinition;
			if (newDef != _lastViewDefinition)
			{
				_lastViewDefinition = newDef;
				if (this.ViewDefinitionChanged != null)
				{
					this.ViewDefinitionChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Occurs after the value of the <see cref="DataSource"/> property has changed.
		/// </summary>
		public event EventHandler DataSourceChanged;

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (this.DataSourceChanged != null)
			{
				this.DataSourceChanged(this, e);
			}
		}
		/// <summary>
		/// Turns a field presenter into a drag source and gives it click handlers. Items whose
		/// DataContext is not a C1CubeField are always draggable, while cube fields are draggable
		/// only when CanDrag is set.
		/// </summary>
		internal void RegisterOlapFieldPresenter(FrameworkElement item)
		{
			// enable drag/drop for draggable fields
			var fld = item.DataContext as C1CubeField;
			if (fld == null || fld.CanDrag)
			{
				this._dd.RegisterDragSource(item, DragDropEffect.Move);
			}

			// enable field editing with double-click:
			item.MouseLeftButtonDown -= new MouseButtonEventHandler(item_MouseLeftButtonDown);
			// Removing the handler before adding it means an element registered more than once
			// still gets a single handler.
			item.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);

			// enable context menu:
			item.MouseRightButtonUp -= new MouseButtonEventHandler(item_MouseRightButtonUp);
			item.MouseRightButtonUp += new MouseButtonEventHandler(item_MouseRightButtonUp);
			item.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseLeftButtonUp);
		}

		void item_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (_elementCtxMenu != null)
			{
				_elementCtxMenu.PlacementTarget = sender as FrameworkElement;
				_elementCtxMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
				// Closing and reopening moves a menu that is already open to the new mouse point.
				_elementCtxMenu.IsOpen = false;
				_elementCtxMenu.IsOpen = true;
				// This undoes the hide done by the panel-level MouseRightButtonDown handler in
				// SetCustomDefaultValues.
				this._elementCtxMenu.Visibility = System.Windows.Visibility.Visible;
				e.Handled = true;

				// check which context menu items are visible:
				var fld = (sender as FrameworkElement).DataContext as C1OlapField;
				var flds = fld.ParentList;
				int ndx = flds != null ? flds.IndexOf(fld) : -1;
				// Reordering is offered only inside the Filter, Rows, Columns and Values lists,
				// and only when the list holds at least two fields. For example, with ndx 0 of 3,
				// Move Up and Move To Beginning are hidden, while Move Down and Move To End are
				// shown.
				bool canMove = flds != this._olap.Fields && flds != null && flds.Count > 1;

				this._elementCmdMoveUp.Visibility = (canMove && ndx > 0)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveDown.Visibility = (canMove && ndx < flds.Count - 1)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveToBeg.Visibility = (canMove && ndx > 0)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveToEnd.Visibility = (canMove && ndx < flds.Count - 1)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdTopSeparator.Visibility = canMove ? Visibility.Visible : Visibility.Collapsed;

				// Each "move to" command is hidden for the list that already holds the field. All
				// four are shown when the field has no ParentList.
				this._elementCmdMoveToRows.Visibility = (flds == null || flds != this._olap.RowFields)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveToCols.Visibility = (flds == null || flds != this._olap.ColumnFields)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveToVals.Visibility = (flds == null || flds != this._olap.ValueFields)
					? Visibility.Visible : Visibility.Collapsed;
				this._elementCmdMoveToFilter.Visibility = (flds == null || flds != this._olap.FilterFields)
					? Visibility.Visible : Visibility.Collapsed;

				// Remove is offered only for fields that sit in a list.
				this._elementCmdRemoveField.Visibility = (flds != null) ? Visibility.Visible : Visibility.Collapsed;

				// check which context menu items are enabled:
				this._elementCmdMoveToRows.IsEnabled = IsFieldValid(fld, this._elementRows);
				this._elementCmdMoveToCols.IsEnabled = IsFieldValid(fld, this._elementColumns);
				this._elementCmdMoveToVals.IsEnabled = IsFieldValid(fld, this._elementValues);
				this._elementCmdMoveToFilter.IsEnabled = IsFieldValid(fld, this._elementFilter);

				// Menu items that are C1MenuItem take the panel's FontSize so the menu matches the
				// panel text.
				foreach(var item in _elementCtxMenu.Items)
				{
					C1MenuItem mi = item as C1MenuItem;
					if (mi != null)
						mi.FontSize = this.FontSize;
				}

				// store field in data context so it is available to the command handlers:
				this._elementCtxMenu.DataContext = fld;
			}
		}
		void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// The sender's visual parent is taken to be the ContentPresenter that holds the field.
			// Each ListBox among that presenter's ancestors is focused and selects the field.
			var _cp = VisualTreeHelper.GetParent(((FrameworkElement)sender)) as ContentPresenter;
			var fld = _cp.Content as C1OlapField;
			foreach (var parent in ((FrameworkElement)_cp).GetAllParents())
			{
				if (parent is ListBox)
				{
					parent.Focus();
					(parent as ListBox).SelectedItem = fld;
				}
			}
		}
		/// <summary>
		/// A second click opens the field editor. Every left press is marked handled so ancestors
		/// do not act on it, and item_MouseLeftButtonUp does the list selection instead.
		/// </summary>
		void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				var fld = ((FrameworkElement)sender).DataContext as C1OlapField;
				ShowFieldEditor(fld);
			}
			e.Handled = true;
		}

		void _chkDeferUpdates_Click(object sender, EventArgs e)
		{
			var cb = sender as CheckBox;
			if (cb != null && this._olap != null)
			{
				// While the box is checked the engine stays inside BeginUpdate, deferring
				// recalculation. Unchecking calls EndUpdate, which pairs with it.
				if (cb.IsChecked.Value)
				{
					this._olap.BeginUpdate();
				}
				else
				{
					this._olap.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Applies the chosen command to the field stored in the menu's DataContext. For Move Up
		/// with ndx 2, the field is removed and reinserted at 1. For Move To End, the removal
		/// leaves Count one smaller, so Insert(Count) appends it last.
		/// </summary>
		void _ctxMenu_ItemClick(object sender, RoutedEventArgs e)
		{
			var fld = this._elementCtxMenu.DataContext as C1OlapField;
			if (fld == null)
				return;
			try
			{
				// Batching the edits keeps the engine from recalculating after the Remove and then
				// again after the Insert.
				this._olap.BeginUpdate();
				var flds = fld.ParentList;
				var mi = e.Source as MenuItem;
				int ndx = flds != null ? flds.IndexOf(fld) : -1;
				if (mi == _elementCmdMoveUp && flds != null)
				{
					flds.Remove(fld);
					flds.Insert(ndx - 1, fld);
				}
				else if (mi == _elementCmdMoveDown && flds != null)
				{
					flds.Remove(fld);
					flds.Insert(ndx + 1, fld);
				}
				else if (mi == _elementCmdMoveToBeg && flds != null)
				{
					flds.Remove(fld);
					flds.Insert(0, fld);
				}
				else if (mi == _elementCmdMoveToEnd && flds != null)
				{
					flds.Remove(fld);
					flds.Insert(flds.Count, fld);
				}
				else if (mi == _elementCmdMoveToRows)
				{
					// The field is only added to the target collection here; no removal from its
					// current list happens in this method.
					this._olap.RowFields.Add(fld);
				}
				else if (mi == _elementCmdMoveToCols)
				{
					this._olap.ColumnFields.Add(fld);
				}
				else if (mi == _elementCmdMoveToVals)
				{
					this._olap.ValueFields.Add(fld);
				}
				else if (mi == _elementCmdMoveToFilter)
				{
					this._olap.FilterFields.Add(fld);
				}
				else if (mi == _elementCmdRemoveField && flds != null)
				{
					flds.Remove(fld);
				}
				else if (mi == _elementCmdFieldSettings)
				{
					ShowFieldEditor(fld);
				}
			}
			finally
			{
				// The finally block clears the stored field and always pairs EndUpdate with
				// BeginUpdate, even when an edit throws.
				this._elementCtxMenu.DataContext = null;
				this._olap.EndUpdate();
			}
		}
		/// <summary>
		/// Opens a modal 600 by 350 window that hosts the field editor. The header is formatted
		/// from a resource string with the field's caption, and the window uses the panel's font.
		/// </summary>
		private void ShowFieldEditor(C1.Olap.C1OlapField f)
		{
			var fe = new C1OlapFieldEditor(f);
			var win = new C1Window();
			win.Header = string.Format(global::BELVIVAN.Olap.Resources.Resources.FieldSettingsParam, f.Caption);
			win.FontFamily = this.FontFamily;
			win.FontSize = this.FontSize; ;
			win.Content = fe;
			win.Width = 600;
			win.Height = 350;
			win.CenterOnScreen();
			win.ModalBackground = Extended.Util.ModalBackground;
			win.ShowModal();
		}

		/// <summary>
		/// These three handlers forward engine events to the panel's virtual On* methods, so
		/// derived classes can intercept them.
		/// </summary>
		void _olap_Updating(object sender, EventArgs e)
		{
			this.OnUpdating(e);
		}

		void _olap_Updated(object sender, EventArgs e)
		{
			this.OnUpdated(e);
		}
		void _olap_LoadedFields(object sender, EventArgs e)
		{
			this.OnLoadedFields(e);
		}

		/// <summary>
		/// The dragged element sits inside a ContentPresenter whose Content is the field. The drop
		/// target's ItemsSource is the engine collection to edit. ndxTo is the index of the field
		/// under the pointer when that field is in the target list, and otherwise the end of the
		/// list.
		/// </summary>
		private void _dd_DragDrop(object source, DragDropEventArgs e)
		{
			var drg = ((ContentPresenter)VisualTreeHelper.GetParent(e.DragSource)).Content as C1OlapField;
			var itc = e.DropTarget as ItemsControl;
			var flds = itc.ItemsSource as C1OlapFieldList;
			if (!IsFieldValid(drg, itc))
				return;
			var dst = GetItemAtPoint(e.GetPosition(this)) as C1OlapField;
			int ndxTo = dst != null && flds.Contains(dst) ? flds.IndexOf(dst) : flds.Count;
			// fields listbox?
			if (flds == this._olap.Fields)
			{
				// When a field dragged from another list is dropped on Fields, it is switched
				// inactive. Drags that start in Fields or the cube tree and end there change
				// nothing.
				if (!this.ContainsElement(this._elementFields, e.DragSource) &&
					!this.ContainsElement(this._elementCubeFields, e.DragSource))
				{
					drg.IsActive = false;
				}
				return;
			}
			// same listbox?
			int ndxFrom = flds.IndexOf(drg);
			if (ndxFrom != ndxTo)
			{
				try
				{
					this._olap.BeginUpdate();
					if (ndxFrom > -1)
					{
						flds.RemoveAt(ndxFrom);
						// Removing the field first shifts later items left. In [A,B,C,D], dropping
						// B on D gives ndxFrom 1 and ndxTo 3, which becomes 2, so the result is
						// [A,C,B,D] with B just before D. A field from another list (ndxFrom -1)
						// is inserted at ndxTo directly.
						if (ndxTo > ndxFrom)
						{
							ndxTo--;
						}
					}
					flds.Insert(ndxTo, drg);
				}
				finally
				{
					this._olap.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Restores the default cursor and removes the handler that DragEnter may have added for an
		/// invalid target.
		/// </summary>
		private void _dd_DragLeave(object source, DragDropEventArgs e)
		{
			this._dd.Canvas.Cursor = null;
			this._dd.Canvas.MouseMove -= new MouseEventHandler(MouseMove);
		}

		private void _dd_DragEnter(object source, DragDropEventArgs e)
		{
			// get the field that is being dragged
			var drg = ((ContentPresenter)VisualTreeHelper.GetParent(e.DragSource)).Content as C1OlapField;
			var itc = e.DropTarget as ItemsControl;
			var flds = itc.ItemsSource as C1OlapFieldList;
			// Over a target that would reject this field, every mouse move forces the No cursor
			// until DragLeave unsubscribes the handler.
			if (!IsFieldValid(drg, itc))
			{
				this._dd.Canvas.MouseMove += new MouseEventHandler(MouseMove);
			}
		}

		private void MouseMove(object source, MouseEventArgs e)
		{
			this._dd.Canvas.Cursor = Cursors.No;
		}
		/// <summary>
		/// Only cube fields are restricted. Measures and KPIs cannot go to Filter, Rows or Columns,
		/// and dimensions and hierarchies cannot go to Values. Other fields, and targets such as
		/// Fields or the cube tree, always pass.
		/// </summary>
		private bool IsFieldValid(C1OlapField field, ItemsControl listbox)
		{
			if (field is C1CubeField)
			{
				if (listbox.Name == FilterElementName || listbox.Name == RowsElementName || listbox.Name == ColumnsElementName)
				{
					if ((field as C1CubeField).DimensionType == DimensionType.Measure ||
						(field as C1CubeField).DimensionType == DimensionType.Kpi)
					{
						return false;
					}
				}
				if (listbox.Name == ValuesElementName)
				{
					if ((field as C1CubeField).DimensionType == DimensionType.Dimension ||
						(field as C1CubeField).DimensionType == DimensionType.Hierarchy)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Hit-tests at a point in panel coordinates and walks up the visual tree to the nearest
		/// ContentPresenter, returning its Content. It returns null when no presenter lies above
		/// the hit element.
		/// </summary>
		private object GetItemAtPoint(Point point)
		{
			for (Visual visual = InputHitTest(point) as Visual; visual != null; visual = VisualTreeHelper.GetParent(visual) as Visual)
			{
				ContentPresenter item = visual as ContentPresenter;
				if (item != null)
					return item.Content;
			}
			return null;
		}

		/// <summary>
		/// Returns true when child is parent itself or any of its visual descendants, by walking up
		/// from child to the root.
		/// </summary>
		private bool ContainsElement(UIElement parent, UIElement child)
		{
			for (DependencyObject o = child; o != null; o = VisualTreeHelper.GetParent(o))
			{
				if (object.Equals(o, parent))
					return true;
			}
			return false;
		}

		private void OnDataSourceChanged(object oldValue)
		{
			// A DataSource that is not IEnumerable reaches the engine as null.
			this._olap.DataSource = this.DataSource as IEnumerable;
			this.OnDataSourceChanged(EventArgs.Empty);
		}

		private void OnShowTotalsRowsChanged(ShowTotals oldValue)
		{
			// The property-changed handlers below push the new value into the engine and ignore
			// the old value.
			this._olap.ShowTotalsRows = this.ShowTotalsRows;
		}

		private void OnShowTotalsColumnsChanged(ShowTotals oldValue)
		{
			this._olap.ShowTotalsColumns = this.ShowTotalsColumns;
		}

		private void OnViewDefinitionChanged(string oldValue)
		{
			this._olap.ViewDefinition = ViewDefinition;
		}

		private void OnShowZerosChanged(bool oldValue)
		{
			this._olap.ShowZeros = ShowZeros;
		}

		/// <summary>
		/// Identifies the <see cref="DataSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty =
				   DependencyProperty.Register("DataSource", typeof(Object), typeof(C1OlapPanel),
				   new PropertyMetadata(OnDataSourcePropertyChanged));

		/// <summary>
		/// Gets or sets the collection used to generate the content of the control.
		/// </summary>
		public Object DataSource
		{
			get { return GetValue(C1OlapPanel.DataSourceProperty); }
			set { SetValue(C1OlapPanel.DataSourceProperty, value); }
		}

		/// <summary>
		/// The static callbacks cast the sender to the panel and hand off to instance methods. The
		/// properties are registered only for this owner type.
		/// </summary>
		private static void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c1op = d as C1OlapPanel;
			Object oldValue = e.OldValue;
			c1op.OnDataSourceChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="ShowTotalsRows"/> dependency property.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsRowsProperty =
				   DependencyProperty.Register("ShowTotalsRows", typeof(ShowTotals), typeof(C1OlapPanel),
				   new PropertyMetadata(ShowTotals.GrandTotals,
				   OnShowTotalsRowsPropertyChanged));

		/// <summary>
		/// Gets or sets a value that determines how to show totals for row fields.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsRows
		{
			// Defaults to GrandTotals. The DefaultValue attribute repeats the default set in the
			// property metadata.
			get { return (ShowTotals)GetValue(C1OlapPanel.ShowTotalsRowsProperty); }
			set { SetValue(C1OlapPanel.ShowTotalsRowsProperty, value); }
		}

		private static void OnShowTotalsRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c1op = d as C1OlapPanel;
			ShowTotals oldValue = (ShowTotals)e.OldValue;
			c1op.OnShowTotalsRowsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="ShowTotalsColumns"/> dependency property.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsColumnsProperty =
				   DependencyProperty.Register("ShowTotalsColumns", typeof(ShowTotals), typeof(C1OlapPanel),
				   new PropertyMetadata(ShowTotals.GrandTotals,
				   OnShowTotalsColumnsPropertyChanged));

		/// <summary>
		/// Gets or sets a value that determines how to show totals for column fields.
		/// </summary>
		[DefaultValue(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsColumns
		{
			get { return (ShowTotals)GetValue(C1OlapPanel.ShowTotalsColumnsProperty); }
			set { SetValue(C1OlapPanel.ShowTotalsColumnsProperty, value); }
		}

		private static void OnShowTotalsColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c1op = d as C1OlapPanel;
			ShowTotals oldValue = (ShowTotals)e.OldValue;
			c1op.OnShowTotalsColumnsChanged(oldValue);
		}

		/// <summary>
		/// Identifies the <see cref="ShowZeros"/> dependency property.
		/// </summary>
		[DefaultValue(true)]
		public static readonly DependencyProperty ShowZerosProperty =
				   DependencyProperty.Register("ShowZeros", typeof(bool), typeof(C1OlapPanel),
				   new PropertyMetadata(true,
				   OnShowZerosPropertyChanged));

		/// <summary>
		/// Determines whether the aggregated table should contain zeros.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowZeros
	   {
			// Defaults to true, both in the metadata and in the DefaultValue attribute.
			get { return (bool)GetValue(C1OlapPanel.ShowZerosProperty); }
			set { SetValue(C1OlapPanel.ShowZerosProperty, value); }
		}

		private static void OnShowZerosPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c1op = d as C1OlapPanel;
			bool oldValue = (bool)e.OldValue;
			c1op.OnShowZerosChanged(oldValue);
		}


		#endregion
	}
}
