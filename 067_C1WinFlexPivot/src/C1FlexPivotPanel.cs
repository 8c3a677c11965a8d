/*
 * Hosts a pivot engine and lets the user build a pivot view by moving fields between a source list
 * (or, once a cube is connected, a field tree) and four target lists: filter, columns, rows and
 * values. The constructor binds each list to one of the engine's field collections and routes
 * every list's drag, drop and right-click events to shared handlers. Those handlers edit the
 * collections between engine BeginUpdate and EndUpdate calls. Engine events are re-raised as panel
 * events, DataSource and DataMember both pass through SetDataBinding, which waits while
 * ISupportInitialize is open, and ThemeChanged pushes a theme proxy's values into the panel and
 * its children.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using C1.PivotEngine;
using C1.Util.Licensing;
using C1.Win.Command;
using C1.Win.Input;
using C1.Win.Themes;
using StringsManager = C1.Win.Localization.StringsManager;

using System.Reflection;
using SmartAssembly.Attributes;
using GrapeCity.Common;

namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Provides a user interface for interactively transforming regular data tables into FlexPivot pivot tables.
    /// </summary>
	[Localization.C1Description("C1FlexPivotPanel", "Provides a user interface for interactively transforming regular data tables into FlexPivot pivot tables.")]
	[System.ComponentModel.DefaultProperty("DataSource")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1FlexPivotPanel), "C1FlexPivotPanel.png")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584")]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
#pragma warning disable 1591
	public partial class C1FlexPivotPanel : C1BasePanel, ISupportInitialize, C1.Win.Themes.Shared.IC1ThemeControl
	{
		/// <summary>
		/// The pivot engine that every field list binds to and every public pivot property reads or
		/// writes; created once in the constructor and disposed in Dispose.
		/// </summary>
		private C1PivotEngine _fp;
        /// <summary>
        /// Last source and member handed to SetDataBinding; both are stored even while
        /// initializing, so EndInit can bind them later.
        /// </summary>
        private object _dataSource;
        private string _dataMember;
		/// <summary>
		/// Nesting depth of ISupportInitialize.BeginInit calls; while it is above zero,
		/// SetDataBinding gives the engine a null source instead of the real one.
		/// </summary>
		private int _initializing;
		/// <summary>
		/// The list box or tree view a drag started from, set only while the blocking DoDragDrop
		/// call runs; _dragEnter and _dragDrop read it to choose between copy and move, and it is
		/// null for drags that start outside the panel.
		/// </summary>
		private Control _dragSource;
		/// <summary>
		/// Last ViewDefinition seen by OnViewDefinitionChanged; the event fires only when the
		/// current string differs from this one, and the first non-null definition always differs
		/// because this starts null.
		/// </summary>
		private string _lastViewDefinition;
        /// <summary>
        /// Theme object from ThemeChanged, kept so ShowFieldSettings can theme its dialog; null
        /// when no theme was given or building a proxy for it failed.
        /// </summary>
        private object _theme;
        /// <summary>
        /// License data shared by every instance; ValidateLicense fills it once, on the first
        /// check, and reuses it afterwards.
        /// </summary>
        private static ILicenseData<C1Product> _license;
        #region theme constants
		/// <summary>
		/// Keys read from the theme proxy in ThemeChanged: the first five style the panel itself,
		/// and the border key sets _borderColor for the splitter and cell separator lines.
		/// </summary>
		const string c_BackColor = "WinForms\\Containers\\BackColor";
		const string c_ForeColor = "WinForms\\Containers\\ForeColor";
		const string c_Font = "WinForms\\Containers\\Font";
		const string c_BackgroundImage = "WinForms\\Containers\\BackgroundImage";
		const string c_BackgroundImageLayout = "WinForms\\Containers\\BackgroundImageLayout";
		const string c_BorderColor = "BaseThemeProperties\\Styles\\Clickable\\Default\\BorderColor";
		#endregion // theme constants
		/// <summary>
		/// Win32 imports used by CreateCursor(Bitmap, Point) to turn a bitmap into a cursor with a
		/// chosen hot spot and to free the GDI objects made along the way.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr CreateIconIndirect(ref IconInfo icon);

		[DllImport("user32.dll")]
		private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// Handle of the most recent custom drag cursor. It is static, so all panels share it, and
		/// each new cursor releases the one before.
		/// </summary>
		private static IntPtr _dragCursorHandle = IntPtr.Zero;

        /// <summary>
        /// Displays the About box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox() { ProviderInfo.ShowAboutBox(this); }

        /// <summary>
        /// Color.FromArgb(ToArgb()) keeps only the ARGB value of ControlDark, giving a plain colour
        /// rather than the named system colour; ThemeChanged overwrites it.
        /// </summary>
        private Color _borderColor = Color.FromArgb(SystemColors.ControlDark.ToArgb());

        /// <summary>
        /// Constructs a new instance of the <see cref="C1FlexPivotPanel"/> class.
        /// </summary>
        public C1FlexPivotPanel()
        {
            // Runs before any child control exists; with no cached license it validates against
            // this instance and stores the result in the static field.
            ValidateLicense(this);

            // Creates the designer children; the lines below use _fields, _rows, _cubeFields and
            // the menu, so this must come first.
            InitializeComponent();

            // Replaces the designer's resource text with strings from the localization class.
            StringsManager.LocalizeControl(typeof(Localization.Strings), this, typeof(C1FlexPivotPanel));

			_dataMember = string.Empty;
			// The engine is made as its earlier-named subclass, which the obsolete FlexPivotEngine and
			// ShowTotalsRows/Columns properties cast it to (a plain C1PivotEngine failed that cast).
			_fp = new C1.FlexPivot.C1FlexPivotEngine();
			// The engine's key columns are turned off for this panel's output.
			_fp.ShowKeyColumns = false;
			// Engine events are forwarded: Updating and Updated repaint the lists and re-raise as
			// panel events, and the two workspace events keep Workspace_Initialize attached to the
			// current workspace.
			_fp.Updating += _fp_Updating;
			_fp.Updated += _fp_Updated;
			_fp.LoadedFields += _fp_LoadedFields;
			_fp.DataEngineWorkspaceCreated += _fp_WorkspaceCreated;
			_fp.DataEngineWorkspaceChanged += _fp_DataEngineWorkspaceChanged;
			
			_fields.ListBox.HideChildren = true;
			// Each panel shows one engine collection, so a drop or menu command edits that
			// collection directly; _fields shows every field, the other four the fields placed in
			// filter, rows, columns and values.
			_fields.DataSource = _fp.Fields;
			_rows.DataSource = _fp.RowFields;
			_columns.DataSource = _fp.ColumnFields;
			_values.DataSource = _fp.ValueFields;
			_filter.DataSource = _fp.FilterFields;

			// The same handlers go on all five lists, so a drag can start in any list and land in
			// any other.
			foreach (C1FlexPivotFieldListPanel panel in new[]{ _fields, _filter, _rows, _columns, _values })
			{
				C1FlexPivotFieldListBox listBox = panel.ListBox;
				listBox.DragItem += _dragItem;
				listBox.DragEnter += _dragEnter;
				listBox.DragDrop += _dragDrop;
				listBox.DragLeave += _dragLeave;
				listBox.MouseDown += listMouseDown;

				// Target lists draw bordered items, while the source list highlights the item
				// under the mouse instead.
				if (listBox != _fields.ListBox)
					listBox.BorderedItems = true;
				else
					listBox.HighlightHotItem = true;
			}

			// The tree raises ItemDrag rather than DragItem; _itemDrag starts the same kind of
			// drag with the node's PivotField, and the drop handlers are shared with the lists.
			_cubeFields.TreeView.ItemDrag += _itemDrag;
			_cubeFields.TreeView.DragEnter += _dragEnter;
			_cubeFields.TreeView.DragDrop += _dragDrop;
			_cubeFields.TreeView.DragLeave += _dragLeave;
			_cubeFields.TreeView.MouseDown += listMouseDown;

			// DoDragDrop is called on the panel itself, so its GiveFeedback fires during every
			// drag; the handler turns default cursors off so the cursor set in _dragEnter stays on
			// screen.
			GiveFeedback += _giveFeedback;

            // The whole panel is disabled while the engine reports update progress and enabled
            // again when the update completes, so no field can be moved in between.
            _fp.UpdateProgressChanged += (c, e) => {
                this.Enabled = false;
            };
            _fp.UpdateCompleted += (c, e) => {
                this.Enabled = true;
            };
            // Closing the menu clears the selected-item highlight that ShowContextMenu and
            // ShowFieldSettings turn on.
            _c1ContextMenu.Closed += (s, e) => { 
                foreach (C1FlexPivotFieldListPanel panel in new[] { _fields, _filter, _rows, _columns, _values })
                {
                    panel.ListBox.HighlightSelectedItem = false;
                }
            };
		}

		/// <summary>
		/// Counted so nested BeginInit and EndInit pairs work; every BeginInit also opens an engine
		/// update, which its EndInit closes.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing++;
			PivotEngine.BeginUpdate();
		}

		void ISupportInitialize.EndInit()
		{
			// Only the outermost EndInit binds the stored source, and it does so before EndUpdate.
			// For example, two BeginInit calls raise the count to 2; the first EndInit drops it to
			// 1 and binds nothing, and the second drops it to 0 and binds.
			_initializing--;
			if (_initializing <= 0)
			{
				SetDataBinding(DataSource, DataMember);
			}
			PivotEngine.EndUpdate();
		}

        /// <summary>
        /// Gets or sets the object that contains the data to be analyzed.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.DataSource", "Gets or sets the object that contains the data to be analyzed.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// Setting a null source also clears the member, so a later source does not pick up
				// an old member name.
				SetDataBinding(value, value == null ? string.Empty : _dataMember);
			}
		}
        /// <summary>
        /// Gets or sets the specific list in a DataSource object to be analyzed.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.DataMember", "Gets or sets the specific list in a DataSource object to be analyzed.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get
			{
				return _dataMember;
			}
			set
			{
				SetDataBinding(_dataSource, value);
			}
		}

		private void SetDataBinding(object dataSource, string dataMember)
		{
			// Source is compared by reference and member by string value; DataSourceChanged fires
			// only when one of them differs, yet the engine's source is reassigned on every call.
			bool changed = _dataSource != dataSource || _dataMember != dataMember;
			_dataSource = dataSource;
			_dataMember = dataMember;
			
			// With a null source, or during initialization, the engine gets null; EndInit later
			// calls this again with the stored values.
			if (dataSource != null && _initializing <= 0)
			{
				// BindingMemberInfo parses the member path, and BindingContext maps source plus
				// member to a CurrencyManager whose List becomes the engine input; for a DataTable
				// with an empty member that list is the table's default DataView.
				BindingMemberInfo bInfo = new BindingMemberInfo(dataMember);
				CurrencyManager cm = BindingContext[dataSource, bInfo.BindingMember] as CurrencyManager;
				_fp.DataSource = cm.List;
			}
			else
			{
				_fp.DataSource = null;
			}

			if (changed)
				OnDataSourceChanged(EventArgs.Empty);
		}

		#region FlexPivot Delegations
        /// <summary>
        /// Gets or sets an XML string that completely defines the view of the pivot table.
        /// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ViewDefinition
		{
			get
			{
				// No copy is kept here; reads and writes go straight to the engine, and only
				// OnViewDefinitionChanged remembers a value.
				return _fp.ViewDefinition;
			}
			set
			{
				_fp.ViewDefinition = value;
			}
		}
        /// <summary>
        /// Gets or sets the type of total rows to include in the output table.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.Subtotals)]
		[Obsolete("Use ShowTotalsForRows instead.")]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.FlexPivot.ShowTotals ShowTotalsRows
		{
			get
			{
				return ((C1.FlexPivot.C1FlexPivotEngine)_fp).ShowTotalsRows;
			}
			set
			{
				((C1.FlexPivot.C1FlexPivotEngine)_fp).ShowTotalsRows = value;
			}
		}
        /// <summary>
        /// Gets or sets the type of total columns to include in the output table.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		[DefaultValue(ShowTotals.Subtotals)]
		[Obsolete("Use ShowTotalsForColumns instead.")]
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.FlexPivot.ShowTotals ShowTotalsColumns
		{
			get
			{
				return ((C1.FlexPivot.C1FlexPivotEngine)_fp).ShowTotalsColumns;
			}
			set
			{
				((C1.FlexPivot.C1FlexPivotEngine)_fp).ShowTotalsColumns = value;
			}
		}
        /// <summary>
        /// Gets or sets the type of total rows to include in the output table.
        /// </summary>
        [Localization.C1Description("C1FlexPivotPanel.ShowTotalsRows", "Gets or sets the type of total rows to include in the output table.")]
		[DefaultValue(ShowTotals.Subtotals)]
		public ShowTotals ShowTotalsForRows
        {
            get
            {
                // Same engine setting as the obsolete ShowTotalsRows, reached without the cast to
                // the subclass.
                return _fp.ShowTotalsRows;
            }
            set
            {
                _fp.ShowTotalsRows = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of total columns to include in the output table.
        /// </summary>
        [Localization.C1Description("C1FlexPivotPanel.ShowTotalsColumns", "Gets or sets the type of total columns to include in the output table.")]
		[DefaultValue(ShowTotals.Subtotals)]
		public ShowTotals ShowTotalsForColumns
        {
            get
            {
                return _fp.ShowTotalsColumns;
            }
            set
            {
                _fp.ShowTotalsColumns = value;
            }
        }
        /// <summary>
        /// Whether to display zero values or leave the cells empty.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.ShowZeros", "Whether to display zero values or leave the cells empty.")]
		[DefaultValue(true)]
		public bool ShowZeros
		{
			get
			{
				return _fp.ShowZeros;

			}
			set
			{
				_fp.ShowZeros = value;
			}
		}
        /// <summary>
        /// Whether to display row and column totals before regular data rows and columns.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.TotalsBeforeData", "Whether to display row and column totals before regular data rows and columns.")]
		[DefaultValue(false)]
		public bool TotalsBeforeData
		{
			get
			{
				return _fp.TotalsBeforeData;
			}
			set
			{
				_fp.TotalsBeforeData = value;
			}
		}
        /// <summary>
        /// Gets the output pivot table, which is continuously updated as you interactively transform the data.
        /// </summary>
		[Browsable(false)]
		public DataTable FlexPivotTable
		{
			get
			{
				return _fp.PivotTable;
			}
		}
        /// <summary>
        /// Gets the DataView object containing the transformed output data.
        /// </summary>
		[Browsable(false)]
		public System.ComponentModel.IBindingList FlexPivotDefaultView
		{
			get
			{
				return _fp.PivotDefaultView;
			}
		}
        /// <summary>
        /// Gets the object that performs the pivot operations.
        /// </summary>
		[Browsable(false)]
        [Obsolete("Use the PivotEngine property instead.")]
		public C1.FlexPivot.C1FlexPivotEngine FlexPivotEngine
		{
			get
			{
				return (C1.FlexPivot.C1FlexPivotEngine)_fp;
			}
		}

		/// <summary>
		/// Gets the object that performs the pivot operations.
		/// </summary>
		[Browsable(false)]
		public C1PivotEngine PivotEngine
		{
			get
			{
				return _fp;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display check boxes in the Fields list box.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowFieldsCheckBoxes
		{
			get
			{
				// Goes to the _fields panel rather than the engine; it only changes how that list
				// is drawn.
				return _fields.ShowCheckBoxes;
			}
			set
			{
				_fields.ShowCheckBoxes = value;
			}
		}
		#endregion

		#region FlexPivot events
        /// <summary>
        /// Occurs before the output table is updated
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.Updating", "Occurs before the output table is updated")]
		public event EventHandler Updating;
        /// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
		protected virtual void OnUpdating(EventArgs e)
		{
			// The repaint and the view-definition check run before the cancelled test, so even a
			// cancelled asynchronous update can raise ViewDefinitionChanged; only Updating is held
			// back.
			Invalidate();
			OnViewDefinitionChanged(e);

			if (e is System.ComponentModel.AsyncCompletedEventArgs &&
				(e as System.ComponentModel.AsyncCompletedEventArgs).Cancelled)
				return;

			if (Updating != null)
				Updating(this, e);
		}
        /// <summary>
        /// Occurs after the output table has been updated
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.Updated", "Occurs after the output table has been updated")]
        public event EventHandler Updated;
        /// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
		protected virtual void OnUpdated(EventArgs e)
		{
			// A cancelled asynchronous update raises no Updated event; other argument types always
			// pass through.
			if (e is System.ComponentModel.AsyncCompletedEventArgs &&
				(e as System.ComponentModel.AsyncCompletedEventArgs).Cancelled)
				return;

			if (Updated != null)
				Updated(this, e);
		}
        /// <summary>
        /// Occurs after the fields have been loaded
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.OnLoadedFields", "Occurs after the fields have been loaded")]
        public event EventHandler LoadedFields;
        /// <summary>
        /// Raises the <see cref="LoadedFields"/> event.
        /// </summary>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (LoadedFields != null)
				LoadedFields(this, e);
		}

        /// <summary>
        /// Occurs when the value of the ViewDefinition property changes.
        /// </summary>
		[Localization.C1Description("C1FlexPivotPanel.ViewDefinitionChanged", "Occurs when the value of the ViewDefinition property changes.")]
        public event EventHandler ViewDefinitionChanged;
        /// <summary>
        /// Raises the <see cref="ViewDefinitionChanged"/> event.
        /// </summary>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			try
			{
				// A NullReferenceException while reading the definition is caught below, so the
				// event is just skipped and _lastViewDefinition stays as it was.
				string viewDefinition = ViewDefinition;
				if (viewDefinition != _lastViewDefinition)
				{
					_lastViewDefinition = viewDefinition;
					if (ViewDefinitionChanged != null)
						ViewDefinitionChanged(this, e);
				}
			}
			catch (NullReferenceException)
			{
			}
		}

        /// <summary>
        /// Occurs when the value of the DataSource property changes.
        /// </summary>
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Raises the DataSourceChanged event.
        /// </summary>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}
		#endregion

		#region Data Engine
		/// <summary>
		/// Gets or sets the workspace containing data to analyze.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.DataEngine.Workspace Workspace
		{
			get
			{
				// Passes straight through to the engine; the engine's workspace events then move
				// Workspace_Initialize onto the new workspace.
				return _fp.Workspace;
			}
			set
			{
				_fp.Workspace = value;
			}
		}

		/// <summary>
		/// Creates a workspace that allows working with non-relational data.
		/// </summary>
		/// <returns>An empty Workspace object.</returns>
		public static C1.DataEngine.Workspace CreateWorkspace()
		{
			// Static, so there may be no panel yet; ValidateLicense without a panel builds and
			// disposes a throwaway panel, whose constructor fills the license cache.
			ValidateLicense();
            return new C1.DataEngine.Workspace();
		}

		/// <summary>
		/// Connects C1FlexPivotPanel to a table or query in the Data Engine.
		/// </summary>
		/// <param name="tableName">The name of a table contained in <see cref="Workspace"/>, 
		/// or <see langword="null"/> to disable the Data Engine and revert back to a regular Data Source.</param>
		/// <seealso cref="CreateWorkspace()"/>
		public void ConnectDataEngine(string tableName)
		{
			// A non-empty name must exist in Workspace as a table or a query, else
			// ArgumentOutOfRangeException is thrown; this check reads Workspace, so a workspace
			// must already be set.
			if (!string.IsNullOrEmpty(tableName) && !Workspace.TableExists(tableName)
                && !Workspace.QueryExists(tableName))
                    throw new ArgumentOutOfRangeException("tableName");

			// Reverting with a null or empty name while the Data Engine is not connected does
			// nothing and raises no event.
			if (string.IsNullOrEmpty(tableName) &&!_fp.IsDataEngineConnected)
				return;
            // Clearing DataSource goes through SetDataBinding, which gives the engine a null
            // source and raises DataSourceChanged if a source was set.
            DataSource = null;
			_fp.ConnectDataEngine(tableName);
            OnDataEngineConnectionChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Occurs when the Data Engine's connection has changed.
        /// </summary>
		public event EventHandler DataEngineConnectionChanged;
        /// <summary>
        /// Raises the <see cref="DataEngineConnectionChanged"/> event.
        /// </summary>
		protected virtual void OnDataEngineConnectionChanged(EventArgs e)
		{
			if (DataEngineConnectionChanged != null)
				DataEngineConnectionChanged(this, e);
		}
		#endregion

		/// <summary>
		/// Applies the new font to the field context menu and raises the FontChanged event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
            // The null check covers font changes raised before InitializeComponent has created the
            // menu.
            if (_c1ContextMenu != null)
				_c1ContextMenu.Font = Font;
			base.OnFontChanged(e);
		}

		internal int RawViewLimit
		{
			get
			{
				// Internal pass-through to the engine's DataEngineViewLimit; nothing is stored
				// here.
				return _fp.DataEngineViewLimit;
			}
			set
			{
				_fp.DataEngineViewLimit = value;
			}
		}

        /// <summary>
        /// References the context menu for field lists.
        /// </summary>
        [Localization.C1Description("C1FlexPivotPanel.FieldsContextMenu", "References the context menu for field lists.")]
        public C1ContextMenu FieldsContextMenu
        {
            // The designer menu itself, not a copy, so changes made through this property show on
            // right-clicks.
            get { return _c1ContextMenu; }
        }

		#region Dispose & Click handlers

		/// <summary>
		/// Releases the unmanaged resources used by the C1PivotPanel and optionally releases the managed resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				// Engine handlers are detached before the engine is disposed; any exception is
				// swallowed so the component and base disposal below still run.
				_fp.Updating -= _fp_Updating;
				_fp.Updated -= _fp_Updated;
				_fp.LoadedFields -= _fp_LoadedFields;
                _fp.UpdateProgressChanged -= (c, e) => {
                    this.Enabled = false;
                };
                _fp.UpdateCompleted -= (c, e) => {
                    this.Enabled = true;
                };
                _fp.Dispose();
			}
			catch
			{
			}

			// The designer container is disposed only on the disposing path.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void _split_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Once the splitter has been dragged, focus moves to the fields list instead of
			// staying on the splitter.
			if (_split.Focused)
				_fields.Focus();
		}

		private void listMouseDown(object sender, MouseEventArgs e)
		{
			// Only a single right click opens the menu, at the mouse position relative to the list
			// or tree that was clicked.
			if (e.Button == MouseButtons.Right && e.Clicks == 1)
				ShowContextMenu((Control)sender, e.Location);
		}

		private void _dragItem(object sender, MouseEventArgs e)
		{
			// The payload is the selected PivotField, and DoDragDrop blocks until the drop or
			// cancel, so _dragSource is set for exactly the life of the drag.
			C1FlexPivotFieldListBox listBox = sender as C1FlexPivotFieldListBox;
			PivotField f = listBox.SelectedItem as PivotField;
			_dragSource = listBox;
			DragDropEffects effect = DoDragDrop(f, DragDropEffects.All);
			_dragSource = null;

			// After a drag that was not cancelled, only the fields list repaints here; target
			// lists repaint through the engine's Updating event.
			if (effect != DragDropEffects.None && listBox == _fields.ListBox)
				listBox.Invalidate();
		}
        
        private void _itemDrag(object sender, ItemDragEventArgs e)
		{
			// Nodes with children cannot be dragged; only leaf nodes carry a PivotField in Tag.
			if ((e.Item as TreeNode).Nodes.Count > 0)
				return;

			C1FlexPivotFieldTreeView treeView = sender as C1FlexPivotFieldTreeView;
			PivotField f = (e.Item as TreeNode).Tag as PivotField;
			_dragSource = treeView;
			DragDropEffects effect = DoDragDrop(f, DragDropEffects.All);
			_dragSource = null;

			if (effect != DragDropEffects.None && treeView == _cubeFields.TreeView)
				treeView.Invalidate();
		}

        private void _dragEnter(object sender, DragEventArgs e)
		{
			// Null when the sender is the tree; then Effect stays None and CreateCursor returns
			// Cursors.No without touching the list.
			C1FlexPivotFieldListBox listBox = sender as C1FlexPivotFieldListBox;
			PivotField f = e.Data.GetData(typeof(PivotField)) as PivotField;

			// A read-only field ends the handler before Effect or the cursor is set.
			if ((f != null) && (PivotFieldEx.GetReadOnly(f)))
                return; 

            // A cube drag can store its payload under the CubeField type, so that format is tried
            // when the PivotField lookup finds nothing.
            if(f == null && _fp.isCubeConnected)
                f = e.Data.GetData(typeof(C1.PivotEngine.Internal.CubeField)) as C1.PivotEngine.Internal.CubeField;

			e.Effect = DragDropEffects.None;

			if (f != null)
			{
				if (listBox != null)
				{
					// Effects: from the fields list to another list gives Copy, and back onto
					// itself None; from the cube tree gives Copy unless the target already holds
					// the field; any other source gives Move. For example, a field dragged from
					// rows to columns gets Move.
					if (_dragSource == _fields.ListBox)
					{
						if (listBox != _dragSource)
							e.Effect = DragDropEffects.Copy;
					}
					else if (_dragSource == _cubeFields.TreeView)
					{
						if (!listBox.Items.Contains(f))
							e.Effect = DragDropEffects.Copy;
					}
					else
						e.Effect = DragDropEffects.Move;

                    // A cube field the target rejects gets the No cursor, although Effect keeps
                    // its value; _dragDrop checks validity again before changing anything.
                    if (_fp.isCubeConnected && !IsFieldValid(f, listBox))
					{
						Cursor.Current = Cursors.No;
						return;
					}
				}

				// The cursor shows the field caption and the target list's image; see
				// CreateCursor.
				Cursor.Current = CreateCursor(listBox, f, e.Effect);
			}
		}

		private void _dragDrop(object sender, DragEventArgs e)
		{
            // Reads the payload the same way as _dragEnter, including the CubeField fallback for
            // cube drags.
            PivotField f = e.Data.GetData(typeof(PivotField)) as PivotField;

            if(f == null && _fp.isCubeConnected)
                f = e.Data.GetData(typeof(C1.PivotEngine.Internal.CubeField)) as C1.PivotEngine.Internal.CubeField;

            // Rejected cube drops return before BeginUpdate, so no engine update is left open.
            if (_fp.isCubeConnected && !IsFieldValid(f, sender as C1FlexPivotFieldListBox))
                return;

			if (f != null)
			{
				C1FlexPivotFieldListBox listBox = sender as C1FlexPivotFieldListBox;
				// The insert position comes from where the pointer is over the target list.
				int index = listBox.GetDropIndex();
				_fp.BeginUpdate();
				PivotFieldList fields = listBox.DataSource as PivotFieldList;

				if (listBox == _fields.ListBox)
				{
					// A drop on the fields list removes the field from whatever list holds it; a
					// field with no ParentList is left alone.
					if (f.ParentList != null)
					{
						f.ParentList.Remove(f);
						listBox.Invalidate();
					}
				}
				else
				{
					// A field dragged from the fields list that is already active is cloned, so
					// the drop adds a new entry and the original stays where it is; the clone is
					// then found at index and not moved again.
					if ((_dragSource == _fields.ListBox) && f.IsActive)
					{
						f = new PivotField(f);
						fields.Insert(index, f);
					}

					// Moving within one list removes the field first, which shifts later items up
					// by one, so the target drops by one when the old position lies before it. For
					// [A,B,C,D], dragging A to index 3 gives index 2, [B,C,D], then [B,C,A,D].
					int fIndex = fields.IndexOf(f);
					if (fIndex > -1)
					{
						if (fIndex != index)
						{
							if (fIndex < index)
								index--;
							fields.RemoveAt(fIndex);
							fields.Insert(index, f);
						}
					}
					else
					{
						// A field not yet in this list is inserted at the drop index.
						fields.Insert(index, f);
					}
				}

				// The dropped field is selected only if it ended up in the target list.
				if (listBox.Items.Contains(f))
					listBox.SelectedItem = f;

				_fp.EndUpdate();
			}
		}

		/// <summary>
		/// Sets each command's Visible and Enabled state for the field under the click, sets menu
		/// separators, and then shows the shared menu.
		/// </summary>
		private void ShowContextMenu(Control control, Point point)
		{
			bool enabled = false;
			PivotFieldList listFields = null;
			int index = -1;

			if (control is C1FlexPivotFieldListBox)
			{
				C1FlexPivotFieldListBox listBox = control as C1FlexPivotFieldListBox;
				// GetMouseIndex gives the item under the pointer, or -1 for empty space, which
				// shows no menu; the item is selected first because _c1ContextMenu_Click acts on
				// SelectedItem.
				index = listBox.GetMouseIndex();
				if (index > -1)
				{
					listBox.SelectedIndex = index;
					PivotField f = listBox.SelectedItem as PivotField;
					// Read-only fields get no menu at all.
					if (PivotFieldEx.GetReadOnly(f))
						return;

					listFields = f.ParentList;
					// Reorder commands appear only in a target list holding more than one field;
					// up and to-beginning hide at the top, down and to-end at the bottom. In rows
					// [A,B,C], right-clicking C hides Move Down and Move To End.
					enabled = (listBox != _fields.ListBox) && listFields.Count > 1;

					_cMoveUp.Visible = enabled && index > 0;
					_cMoveDown.Visible = enabled && index < listFields.Count - 1;
					_cMoveToBeginning.Visible = enabled && index > 0;
					_cMoveToEnd.Visible = enabled && index < listFields.Count - 1;
					// Add commands appear only in the fields list; Move-to commands appear only in
					// target lists, except the one already holding the field.
					_cAddToFilter.Visible = listBox == _fields.ListBox;
					_cAddToColumn.Visible = listBox == _fields.ListBox;
					_cAddToRow.Visible = listBox == _fields.ListBox;
					_cAddToValue.Visible = listBox == _fields.ListBox;
					_cMoveToRow.Visible = listBox != _fields.ListBox && listFields != null && listFields != _fp.RowFields;
					_cMoveToColumn.Visible = listBox != _fields.ListBox && listFields != null && listFields != _fp.ColumnFields;
					_cMoveToValue.Visible = listBox != _fields.ListBox && listFields != null && listFields != _fp.ValueFields;
					_cMoveToFilter.Visible = listBox != _fields.ListBox && listFields != null && listFields != _fp.FilterFields;
					_cRemoveField.Visible = listFields != null;
					// The panels, not their list boxes, are passed here, so IsFieldValid skips its
					// first branch and goes straight to the check by Name ("_rows", "_columns" and
					// so on).
					_cMoveToRow.Enabled = IsFieldValid(f, _rows);
					_cMoveToColumn.Enabled = IsFieldValid(f, _columns);
					_cMoveToValue.Enabled = IsFieldValid(f, _values);
					_cMoveToFilter.Enabled = IsFieldValid(f, _filter);

					SetMenuDelimeter();

                    _c1ContextMenu.ShowContextMenu(control, point);
                    // Highlight is turned on after the menu opens; the menu's Closed handler turns
                    // it off.
                    listBox.HighlightSelectedItem = true;
				}
			}
			else if (control is C1FlexPivotFieldTreeView)
			{
				C1FlexPivotFieldTreeView treeView = control as C1FlexPivotFieldTreeView;

				// The tree uses its selected node, not the node under the pointer, and only leaf
				// nodes get a menu.
				if (treeView.SelectedNode.Nodes.Count == 0)
				{
					PivotField f = treeView.SelectedNode.Tag as PivotField;

					if (PivotFieldEx.GetReadOnly(f))
						return;

					index = treeView.SelectedNode.Index;
					listFields = f.ParentList;
					// Only the _cubeFields tree is wired to listMouseDown, so for it enabled is
					// false and the four reorder commands stay hidden.
					enabled = (treeView != _cubeFields.TreeView) && (listFields.Count > 1);

					_cMoveUp.Visible = enabled && index > 0;
					_cMoveDown.Visible = enabled && index < listFields.Count - 1;
					_cMoveToBeginning.Visible = enabled && index > 0;
					_cMoveToEnd.Visible = enabled && index < listFields.Count - 1;
					_cAddToFilter.Visible = false;
					_cAddToColumn.Visible = false;
					_cAddToRow.Visible = false;
					_cAddToValue.Visible = false;
					// Move-to commands hide the list that already holds the field; Add commands
					// never show for the tree.
					_cMoveToRow.Visible = listFields == null || listFields != _fp.RowFields;
					_cMoveToColumn.Visible = listFields == null || listFields != _fp.ColumnFields;
					_cMoveToValue.Visible = listFields == null || listFields != _fp.ValueFields;
					_cMoveToFilter.Visible = listFields == null || listFields != _fp.FilterFields;
					_cRemoveField.Visible = listFields != null;
					_cMoveToRow.Enabled = IsFieldValid(f, _rows);
					_cMoveToColumn.Enabled = IsFieldValid(f, _columns);
					_cMoveToValue.Enabled = IsFieldValid(f, _values);
					_cMoveToFilter.Enabled = IsFieldValid(f, _filter);

                    SetMenuDelimeter();

                    _c1ContextMenu.ShowContextMenu(control, point);
				}
			}
		}

        /// <summary>
        /// Two separator groups: the move-to and add-to commands, then remove and field settings.
        /// </summary>
        private void SetMenuDelimeter()
        {
            CalviNix[] cs;
            CalviNixLink[] cls;

            cs = new CalviNix[] { _cMoveToFilter, _cMoveToColumn, _cMoveToRow, _cMoveToValue, _cAddToFilter, _cAddToColumn, _cAddToRow, _cAddToValue };
            cls = new CalviNixLink[] { _clMoveToFilter, _clMoveToColumn, _clMoveToRow, _clMoveToValue, _clAddToFilter, _clAddToColumn, _clAddToRow, _clAddToValue };
            SetMenuDelimeter(cs, cls);

            cs = new CalviNix[] { _cRemoveField, _cFieldSettings };
            cls = new CalviNixLink[] { _clRemoveField, _clFieldSettings };
            SetMenuDelimeter(cs, cls);
        }

        /// <summary>
        /// Finds the first visible command in the whole menu; in the group, the first visible
        /// command gets a separator unless it is that top item, and every other link loses its
        /// separator. In the fields list, Add To Filter is top and gets none, while Remove Field
        /// starts the second group and gets one.
        /// </summary>
        private void SetMenuDelimeter(CalviNix[] cs, CalviNixLink[] cls)
        {
            bool isFirstVisible = false;
            CalviNix firstVisibleCommand = null;
            foreach (CalviNixLink link in _c1ContextMenu.CommandLinks)
            {
                if (link.Command.Visible)
                {
                    firstVisibleCommand = link.Command;
                    break;
                }
            }

            for (int i = 0; i < cs.Length; i++)
            {
                CalviNix c = cs[i];
                CalviNixLink cl = cls[i];
                if (!isFirstVisible && (c.Visible))
                {
                    cl.Delimiter = (c != firstVisibleCommand);
                    isFirstVisible = true;
                }
                else
                {
                    cl.Delimiter = false;
                }
            }
        }

        /// <summary>
        /// Every per-command Click handler forwards here, and the menu's own Click is wired here
        /// too; e.CallerLink.Command tells which command ran.
        /// </summary>
        private void _c1ContextMenu_Click(object sender, ClickEventArgs e)
        {
            // SourceControl is the list or tree the menu opened on; its selection was set by
            // ShowContextMenu, which is how the field is found.
            Control control = _c1ContextMenu.SourceControl;
            if ((control != null))
            {
                PivotField f = null;
                _fp.BeginUpdate();
                if (control is C1FlexPivotFieldListBox)
                {
                    f = (control as C1FlexPivotFieldListBox).SelectedItem as PivotField;
                }
                else
                {
                    f = (control as C1FlexPivotFieldTreeView).SelectedNode.Tag as PivotField;
                }
                PivotFieldList fields = f.ParentList;

                // Reorder commands remove the field and reinsert it. In [A,B,C], Move Up on B
                // finds index 1, removes it to get [A,C], inserts at 0: [B,A,C].
                if (e.CallerLink.Command == _cMoveUp)
                {
                    int index = fields.IndexOf(f);
                    fields.Remove(f);
                    fields.Insert(index - 1, f);
                }
                if (e.CallerLink.Command == _cMoveDown)
                {
                    int index = fields.IndexOf(f);
                    fields.Remove(f);
                    fields.Insert(index + 1, f);
                }
                if (e.CallerLink.Command == _cMoveToBeginning)
                {
                    int index = fields.IndexOf(f);
                    fields.Remove(f);
                    fields.Insert(0, f);
                }
                if (e.CallerLink.Command == _cMoveToEnd)
                {
                    int index = fields.IndexOf(f);
                    fields.Remove(f);
                    // After removal Count has dropped by one, so inserting at Count appends the
                    // field.
                    fields.Insert(fields.Count, f);
                }
                // Move-to commands add the same field object to another engine collection.
                if (e.CallerLink.Command == _cMoveToFilter)
                {
                    _fp.FilterFields.Add(f);
                }
                else if (e.CallerLink.Command == _cMoveToRow)
                {
                    _fp.RowFields.Add(f);
                }
                else if (e.CallerLink.Command == _cMoveToColumn)
                {
                    _fp.ColumnFields.Add(f);
                }
                else if (e.CallerLink.Command == _cMoveToValue)
                {
                    _fp.ValueFields.Add(f);
                }
                else if (e.CallerLink.Command == _cAddToFilter)
                {
                    // An active field is cloned so the new entry is a separate PivotField; an
                    // inactive one is added itself.
                    if (f.IsActive)
                    {
                        f = new PivotField(f);
                    }
                    _fp.FilterFields.Add(f);
                }
                else if (e.CallerLink.Command == _cAddToColumn)
                {
                    if (f.IsActive)
                    {
                        f = new PivotField(f);
                    }
                    _fp.ColumnFields.Add(f);
                }
                else if (e.CallerLink.Command == _cAddToRow)
                {
                    if (f.IsActive)
                    {
                        f = new PivotField(f);
                    }
                    _fp.RowFields.Add(f);
                }
                else if (e.CallerLink.Command == _cAddToValue)
                {
                    if (f.IsActive)
                    {
                        f = new PivotField(f);
                    }
                    _fp.ValueFields.Add(f);
                }
                else if (e.CallerLink.Command == _cRemoveField)
                {
                    // Remove on the fields list deactivates the field; in any other list it is
                    // taken out of that list. The fields list repaints in both cases.
                    if (control == _fields.ListBox)
                        f.IsActive = false;
                    else
                        fields.Remove(f);
                    _fields.ListBox.Invalidate();
                }
                else if (e.CallerLink.Command == _cFieldSettings)
                {
                    // For the tree the cast gives null, and the dialog then opens without a list
                    // highlight.
                    ShowFieldSettings(f, control as C1FlexPivotFieldListBox);
                }
                // Closes the update opened above, then reselects the field if it is still in the
                // same list box.
                _fp.EndUpdate();
                control.Invalidate();
                if (control is C1FlexPivotFieldListBox
                    && (control as C1FlexPivotFieldListBox).Items.Contains(f))
                    (control as C1FlexPivotFieldListBox).SelectedItem = f;
            }
        }

        internal void ShowFieldSettings(PivotField field, C1FlexPivotFieldListBox listBox)
        {
            // The dialog gets the panel's font and, when a theme is set, the same theme; the list
            // highlight stays on while the modal dialog is open.
            C1FlexPivotFieldDialog dlg = new C1FlexPivotFieldDialog(field);
            dlg.Font = Font;
            if (_theme != null)
            {
                C1.Win.Themes.Shared.C1ThemeProxy proxy = new C1.Win.Themes.Shared.C1ThemeProxy(_theme);
                proxy.ApplyThemeToControlTree(dlg);
            }
            if (listBox != null)
            {
                listBox.HighlightSelectedItem = true;
            }
            dlg.ShowDialog();
            if (listBox != null)
            {
                listBox.HighlightSelectedItem = false;
            }
        }

        /// <summary>
        /// This handler and the others like it forward to _c1ContextMenu_Click, which dispatches on
        /// the command.
        /// </summary>
        private void _cMoveDown_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToBeginning_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToColumn_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToEnd_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToFilter_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToRow_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveToValue_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cAddToFilter_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cAddToColumn_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cAddToRow_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cAddToValue_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cMoveUp_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cFieldSettings_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

        private void _cRemoveField_Click(object sender, ClickEventArgs e)
        {
            _c1ContextMenu_Click(sender, e);
        }

		#endregion

		/// <summary>
		/// With a cube connected, a target list box is mapped to its panel and checked again,
		/// because the rules below match on panel Name. Cube fields from Time or Measure dimensions
		/// are refused in filter, rows and columns; Unknown or Accounts dimensions are refused in
		/// values. Anything else, including every non-cube field, is valid.
		/// </summary>
		private bool IsFieldValid(PivotField field, Control listbox)
		{
			if (listbox is C1FlexPivotFieldListBox && _fp.isCubeConnected)
			{
				if (listbox == this._rows.ListBox)
                    return IsFieldValid(field, this._rows);
				else if (listbox == this._columns.ListBox)
                    return IsFieldValid(field, this._columns);
				else if (listbox == this._values.ListBox)
                    return IsFieldValid(field, this._values);
				else if (listbox == this._filter.ListBox)
                    return IsFieldValid(field, this._filter);
			}

            if (field is C1.PivotEngine.Internal.CubeField)
            {
                if (listbox.Name == "_filter" || listbox.Name == "_rows" || listbox.Name == "_columns")
                {
                    if ((field as C1.PivotEngine.Internal.CubeField).DimensionType == C1.PivotEngine.Internal.DimensionType.Time
                        || (field as C1.PivotEngine.Internal.CubeField).DimensionType == C1.PivotEngine.Internal.DimensionType.Measure)
                        return false;
                }
                if (listbox.Name == "_values")
                {
                    if ((field as C1.PivotEngine.Internal.CubeField).DimensionType == C1.PivotEngine.Internal.DimensionType.Unknown
                        || (field as C1.PivotEngine.Internal.CubeField).DimensionType == C1.PivotEngine.Internal.DimensionType.Accounts)
                        return false;
                }
            }
			return true;
		}
        
		#region Pivot Events

        /// <summary>
        /// All five lists repaint before the panel event is raised; the tree repaints only when a
        /// cube is connected.
        /// </summary>
        private void _fp_Updating(object sender, EventArgs e)
		{
			foreach (C1FlexPivotFieldListPanel panel in new[] { _fields, _filter, _rows, _columns, _values })
			{
				panel.ListBox.Invalidate();
			}

			if (_fp.isCubeConnected)
				_cubeFields.TreeView.Invalidate();

			OnUpdating(e);
		}

		private void _fp_Updated(object sender, EventArgs e)
		{
			OnUpdated(e);
		}

		private void _fp_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}

		private void _fp_WorkspaceCreated(object sender, EventArgs e)
		{
			// A workspace the engine creates gets Workspace_Initialize attached at once.
			_fp.Workspace.Initialize += Workspace_Initialize;
		}

		/// <summary>
		/// Moves the Initialize subscription from the old workspace to the new one, then reverts to
		/// a regular data source.
		/// </summary>
		private void _fp_DataEngineWorkspaceChanged(object sender, WorkspaceEventArgs e)
		{
			if (e.OldWorkspace != null)
			{
				e.OldWorkspace.Initialize -= Workspace_Initialize;
			}

			if (e.NewWorkspace != null)
			{
				e.NewWorkspace.Initialize += Workspace_Initialize;
			}

			ConnectDataEngine(null);
		}

		private void Workspace_Initialize(object sender, EventArgs e)
		{
			// When the workspace initializes, any Data Engine connection is dropped; if none
			// exists, ConnectDataEngine does nothing.
			ConnectDataEngine(null);
		}
		#endregion

        /// <summary>
        /// Connects FlexPivot to a cube in MS SQL Server Analysis Services and clears the DataSource property.
        /// </summary>
        /// <param name="cubeName">The cube name</param>
        /// <param name="connectionString">The connection string</param>
        public void ConnectCube(string cubeName, string connectionString)
        {
            // The flat list is hidden and unbound, and the tree is bound to the engine's Fields
            // only after ConnectCube; setting its DataSource to null first makes it rebind even
            // when Fields is the same object.
            _fields.Visible = false;
            _fields.DataSource = null;
            PivotEngine.ConnectCube(cubeName, connectionString);
            _cubeFields.DataSource = null;
            _cubeFields.DataSource = _fp.Fields;
            _cubeFields.Visible = true;
            // DataSourceChanged is raised here although _dataSource is not changed by this method.
            OnDataSourceChanged(EventArgs.Empty);
        }

        private static bool ValidateLicense(C1FlexPivotPanel panel = null)
        {
            // With an empty cache and no panel, a throwaway panel is built whose constructor
            // validates against itself and fills _license; then it is disposed. The result is true
            // for a valid or a trial license.
            if (_license == null)
            {
                if (panel == null)
                {
                    new C1FlexPivotPanel().Dispose();
                }
                else
                {
                    _license = ProviderInfo.Validate(typeof(C1FlexPivotPanel), panel);
                }
            }
            bool isTrial = _license.State == ActivationState.TrialActivated;
            return _license.IsValid || isTrial;
        }

		private void _dragLeave(object sender, EventArgs e)
		{
			// Leaving a list shows the No cursor until another list's DragEnter sets a new one.
			Cursor.Current = Cursors.No;
		}

		private void _giveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// Turning default cursors off keeps Cursor.Current, as set by the drag handlers, on
			// screen.
			e.UseDefaultCursors = false;
		}

		private Cursor CreateCursor(C1FlexPivotFieldListBox listBox, PivotField f, DragDropEffects effect)
		{
			// A None effect, which includes the case of a null list box, returns before the list
			// box is used.
			if (effect == DragDropEffects.None)
				return Cursors.No;

			Size textSize = Size.Empty;
			using (Graphics g = CreateGraphics())
			{
				// Caption size is measured with the panel font in a throwaway Graphics and rounded
				// up to whole pixels.
				textSize = Size.Ceiling(g.MeasureString(f.Caption, Font));
			}

			Cursor arrow = Cursors.Arrow;
			Size arrowSize = arrow.Size;
			Image image = (listBox.Parent as C1FlexPivotFieldListPanel).Image;
			// The fields panel has no image, so drops over the fields list fall back to this
			// resource image.
			if (image == null)
				image = Properties.Resources.delete;

			// Bitmap is big enough for caption, target image and arrow. With a 60x15 caption, a
			// 16x16 image and a 32x32 arrow it is 108x63, the hot spot is (30,15), and the image
			// goes at (46,20).
			int width = textSize.Width + image.Size.Width + arrowSize.Width;
			int height = textSize.Height + image.Size.Height + arrowSize.Height;
			using (Bitmap bmp = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					g.DrawString(f.Caption, Font, Brushes.Black, 0, 0);
					// The hot spot is the bottom centre of the caption; the arrow is placed so its
					// own hot spot lands there, so the pointer tip sits under the text.
					Point hotSpot = new Point(textSize.Width / 2, textSize.Height);
					Rectangle arrowBounds = new Rectangle(hotSpot.X - arrow.HotSpot.X, hotSpot.Y - arrow.HotSpot.Y, arrowSize.Width, arrowSize.Height);
					arrow.Draw(g, arrowBounds);
					if (image != null)
						g.DrawImage(image, hotSpot.X + arrowSize.Width / 2, hotSpot.Y + 5);
					return CreateCursor(bmp, hotSpot);
				}
			}
		}

		private static Cursor CreateCursor(Bitmap bmp, Point hotSpot)
		{
			IconInfo info = new IconInfo();
			// GetHicon makes an icon from the bitmap; GetIconInfo copies out its mask and colour
			// bitmaps so the hot spot can be changed and fIcon cleared, which makes
			// CreateIconIndirect build a cursor.
			IntPtr hIcon = bmp.GetHicon();
			GetIconInfo(hIcon, ref info);
			info.xHotspot = hotSpot.X;
			info.yHotspot = hotSpot.Y;
			info.fIcon = false;
			IntPtr hCursor = CreateIconIndirect(ref info);
			// CreateIconIndirect keeps its own copies of the bitmaps, so these bitmaps and the
			// temporary icon are freed at once.
			DeleteObject(info.hbmMask);
			DeleteObject(info.hbmColor);
			DestroyIcon(hIcon);
			// The cursor of the previous drag-enter is no longer shown, so its handle is released.
			if (_dragCursorHandle != IntPtr.Zero)
				DestroyIcon(_dragCursorHandle);
			_dragCursorHandle = hCursor;
			return new Cursor(hCursor);
		}

		/// <summary>
		/// Field order matches the Win32 ICONINFO layout, since it is passed by ref to the native
		/// calls; bool marshals as a 4-byte BOOL.
		/// </summary>
		private struct IconInfo
		{
			public bool fIcon;
			public int xHotspot;
			public int yHotspot;
			public IntPtr hbmMask;
			public IntPtr hbmColor;
		}

		private void _chkDeferUpdates_CheckedChanged(object sender, EventArgs e)
		{
			// Checking opens an engine update that stays open until the box is unchecked, which
			// closes it; the Update button works only in between.
			if (_chkDeferUpdates.Checked)
			{
				_fp.BeginUpdate();
				_btnUpdate.Enabled = true;
			}
			else
			{
				_btnUpdate.Enabled = false;
				_fp.EndUpdate();
			}
		}

		private void _btnUpdate_Click(object sender, EventArgs e)
		{
			// Closes the deferred update and reopens it at once, so pending changes are applied
			// and deferral continues.
			_fp.EndUpdate();
			_fp.BeginUpdate();
		}

		#region appearance/painting
		private void _split_Paint(object sender, PaintEventArgs e)
		{
			SplitContainer split = sender as SplitContainer;
			if (split != null)
			{
				using (Pen pen = new Pen(_borderColor))
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					// A dotted line runs across the middle of the splitter: with SplitterDistance
					// 200 and SplitterWidth 4 it is drawn at y = 202.
					e.Graphics.DrawLine(pen,
						split.SplitterRectangle.Left, split.SplitterDistance + split.SplitterWidth / 2,
						split.SplitterRectangle.Right, split.SplitterDistance + split.SplitterWidth / 2);
				}
			}
		}

		private void tableLayoutPanel1_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
		{
			// Separators are drawn only when the panel background matches the fields list
			// background; otherwise nothing is painted.
			if (BackColor != _fields.ListBox.BackColor)
			{
				return;
			}

			// Cells in column 1 of the first two rows get a line on their left edge, splitting
			// filter and rows from columns and values.
			if (e.Column == 1 && e.Row <= 1)
			{
				using (Pen pen = new Pen(_borderColor))
				{
					e.Graphics.DrawLine(pen, e.CellBounds.Location, new Point(e.CellBounds.Left, e.CellBounds.Bottom));
				}
			}
			// Row 1 cells get a line on their top edge, splitting the upper two lists from the
			// lower two.
			if (e.Row == 1)
			{
				using (Pen pen = new Pen(_borderColor))
				{
					e.Graphics.DrawLine(pen, e.CellBounds.Location, new Point(e.CellBounds.Right, e.CellBounds.Top));
				}
			}
		}
		#endregion //appearance/painting

		#region Theming
        /// <summary>
        /// Updates the pivot grid drawing theme when the control theme changed
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object newTheme)
        {
            // A theme whose proxy cannot be built is handled like no theme, and _theme is cleared
            // so ShowFieldSettings won't use it.
            _theme = newTheme;

            C1.Win.Themes.Shared.C1ThemeProxy proxy = null;
            if (newTheme != null)
            {
                try
                {
                    proxy = new C1.Win.Themes.Shared.C1ThemeProxy(newTheme);
                }
                catch
                {
                    proxy = null;
                    _theme = null;
                }
            }

            if (proxy == null)
            {
                // Without a theme, the panel and its child controls are reset one by one, and the
                // border colour returns to ControlDark.
                ResetControlTheme(this);
                _borderColor = SystemColors.ControlDark;
            }
            else
            {
                // container
                try
                {
                    // Each theme value is set in its own try, so a failing key leaves only that
                    // property as it was.
                    BackColor = proxy.GetColor(c_BackColor, SystemColors.Control);
                }
                catch
                {
                }
                try
                {
                    ForeColor = proxy.GetColor(c_ForeColor, SystemColors.ControlText);
                }
                catch
                {
                }
                try
                {
                    // The theme font is used when the key exists; otherwise the font is reset to
                    // its ambient value.
                    if (proxy.HasValue(c_Font))
                        Font = proxy.GetFont(c_Font);
                    else
                        ResetFont();
                }
                catch
                {
                }
                try
                {
                    BackgroundImage = proxy.GetImage(c_BackgroundImage, null);
                }
                catch
                {
                }
                try
                {
                    BackgroundImageLayout = proxy.GetEnum<ImageLayout>(c_BackgroundImageLayout, ImageLayout.Tile);
                }
                catch
                {
                }

                // apply theme to children
                foreach (Control ctrl in Controls)
                {
                    // Child controls are themed through the proxy; the panel's own values are set
                    // above.
                    proxy.ApplyThemeToControlTree(ctrl);
                }
                try
                {
                    _borderColor = proxy.GetColor(c_BorderColor, SystemColors.ControlDark);
                }
                catch
                {
                }
            }

            // The menu is not a child control, so it is passed the theme separately, then the
            // panel repaints with the new border colour.
            _c1ContextMenu.ThemeChanged(newTheme);
            Invalidate();
        }

        // explicitly reset control theme since it will not inherit from my theme
        private void ResetControlTheme(Control control)
        {
            // C1Button, C1CheckBox and C1ListBox reset through their own ThemeChanged(null), and
            // their children are not visited; all other controls have colours, background and font
            // reset, each in its own try, and then their children are visited.
            C1Button c1Btn = control as C1Button;
            if(c1Btn != null)
            {
                c1Btn.ThemeChanged(null); 
                return;
            }
            C1CheckBox c1Chk = control as C1CheckBox;
            if (c1Chk != null)
            {
                c1Chk.ThemeChanged(null);
                return;
            }
            C1ListBox c1Lst = control as C1ListBox;
            if (c1Lst != null)
            {
                c1Lst.ThemeChanged(null);
                return;
            }

            try
            {
                control.ResetForeColor();
            }
            catch
            {
            }
            try
            {
                control.BackgroundImage = null;
            }
            catch
            {
            }
            try
            {
                control.BackgroundImageLayout = ImageLayout.None;
            }
            catch
            {
            }
            try
            {
                control.ResetBackColor();
            }
            catch
            {
            }
            try
            {
                control.ResetFont();
            }
            catch
            {
            }

            foreach (Control child in control.Controls)
            {
                ResetControlTheme(child);
            }
        }
        #endregion //Theming
    }

#pragma warning restore 1591
}
