/*
 * Hosts a pivot field editor: it ties the control to its style, checks its license, hooks the
 * pivot engine once per instance, and binds each applied template's named parts to the engine's
 * field lists. The engine is hooked in the constructor through InitializeModel and lasts for the
 * control's lifetime. The template parts are bound in InitializeUI each time OnApplyTemplate runs,
 * and unbound by FinalizeUI. The shared IsUIInitialized flag makes FinalizeUI run only after
 * InitializeUI has run, whether the caller is a template change or Dispose.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using C1.PivotEngine;
using C1.Util.Licensing;
using BELVIVAN.Core;
using System.Windows.Controls;
using System.Windows;

namespace BELVIVAN.Pivot
{
    partial class FlexPivotPanel : Control, IComponent, IDisposable
    {
        static FlexPivotPanel() 
        {
            // The template whose named parts OnApplyTemplate fetches comes from the style keyed by
            // this type. Without this override, WPF would look up the style for the base Control
            // type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexPivotPanel), new FrameworkPropertyMetadata(typeof(FlexPivotPanel)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPivotPanel"/> class.
        /// </summary>
        public FlexPivotPanel() 
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(FlexPivotPanel), this);
            // Engine handlers are attached here, before any template exists, so they are added
            // exactly once per instance. Handlers on UI parts wait for OnApplyTemplate.
            InitializeModel();
        }

        // Called when control template is applied to the UI.
        public override void OnApplyTemplate()
        {
            // if the template is removed -> finalize visual elements
            if (IsUIInitialized)
            {
                // A new template is replacing an earlier one, so the old parts are released first.
                // The old list boxes stop showing the engine's lists, and the old menu items and
                // drop targets lose their handlers before the fields below are overwritten.
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            // get visual elements from control template
            _elementRoot = this.GetTemplateChild("Root") as Grid;
            // GetTemplateChild with "as" yields null for a missing or mistyped part. InitializeUI
            // and FinalizeUI use the five list boxes, the cube tree and the context menu directly,
            // so the template must supply them. Only BtnUpdate and ChkDeferUpdates are checked for
            // null.
            _elementCubeFields = this.GetTemplateChild("CubeFields") as BELVIVAN.TreeView.C1TreeView;
            _elementFields = this.GetTemplateChild("Fields") as ListBox;
            _elementFilter = this.GetTemplateChild("Filter") as ListBox;
            _elementRows = this.GetTemplateChild("Rows") as ListBox;
            _elementColumns = this.GetTemplateChild("Columns") as ListBox;
            _elementValues = this.GetTemplateChild("Values") as ListBox;
            _elementCtxMenu = this.GetTemplateChild("CtxMenu") as ContextMenu;
            _elementCmdMoveUp = this.GetTemplateChild("CmdMoveUp") as MenuItem;
            _elementCmdMoveDown = this.GetTemplateChild("CmdMoveDown") as MenuItem;
            _elementCmdMoveToBeg = this.GetTemplateChild("CmdMoveToBeg") as MenuItem;
            _elementCmdMoveToEnd = this.GetTemplateChild("CmdMoveToEnd") as MenuItem;
            _elementCmdMoveToRows = this.GetTemplateChild("CmdMoveToRows") as MenuItem;
            _elementCmdMoveToCols = this.GetTemplateChild("CmdMoveToCols") as MenuItem;
            _elementCmdMoveToVals = this.GetTemplateChild("CmdMoveToVals") as MenuItem;
            _elementCmdMoveToFilter = this.GetTemplateChild("CmdMoveToFilter") as MenuItem;
            _elementCmdRemoveField = this.GetTemplateChild("CmdRemoveField") as MenuItem;
            _elementCmdFieldSettings = this.GetTemplateChild("CmdFieldSettings") as MenuItem;
            _elementCmdTopSeparator = this.GetTemplateChild("CmdTopSeparator") as Separator;
            _elementBtnUpdate = this.GetTemplateChild("BtnUpdate") as C1Button;
            _elementChkDeferUpdates = this.GetTemplateChild("ChkDeferUpdates") as CheckBox;

            InitializeUI();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Site of the FlexPivotPanel.
        /// </summary>
        public System.ComponentModel.ISite Site
        {
            get;
            set;
        }

        /// <summary>
        /// Occurs when the FlexPivotPanel is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Performs the work of disposing.
        /// </summary>
        public void Dispose()
        {
            // IsUIInitialized is reset, so a later OnApplyTemplate does not unbind parts a second
            // time. Disposed is raised whether or not a template was ever applied.
            if (IsUIInitialized)
            {
                FinalizeUI();
                IsUIInitialized = false;
            }

            if (Disposed != null)
            {
                Disposed(this, new EventArgs());
            }
        }

        // Initializes FlexPivotPanel model.
        private void InitializeModel()
        {
            this._fpEngine.ShowKeyColumns = false;

            // These three handlers relay the engine's events through the matching On* methods as
            // the panel's own Updating, Updated and LoadedFields events.
            this._fpEngine.Updating += new EventHandler(FlexPivotEngine_Updating);
            this._fpEngine.Updated += new EventHandler(FlexPivotEngine_Updated);
            this._fpEngine.LoadedFields += new EventHandler(FlexPivotEngine_LoadedFields);
            // A right press anywhere on the panel hides the context menu. item_MouseRightButtonUp
            // makes it visible again when the release happens on a field.
            this.MouseRightButtonDown += (s, e) =>
            {
                this._elementCtxMenu.Visibility = System.Windows.Visibility.Collapsed;
            };
            // Progress reports disable the whole panel. The Updated lambda below re-enables it,
            // and it runs in addition to FlexPivotEngine_Updated, because both are attached to
            // Updated.
            this._fpEngine.UpdateProgressChanged += (c, e) =>
            {
                this.IsEnabled = false;
            };
            this._fpEngine.Updated += (c, e) =>
            {
                this.IsEnabled = true;
            };
        }

        // Initializes FlexPivotPanel elements.
        private void InitializeUI()
        {
            // Each list box shows one of the engine's live field collections, so moving a field in
            // the engine moves it on screen. Fields feeds both the flat list and the cube tree,
            // and ConnectCube decides which of the two is visible.
            this._elementFields.ItemsSource = _fpEngine.Fields;
            this._elementFilter.ItemsSource = _fpEngine.FilterFields;
            this._elementRows.ItemsSource = _fpEngine.RowFields;
            this._elementColumns.ItemsSource = _fpEngine.ColumnFields;
            this._elementValues.ItemsSource = _fpEngine.ValueFields;
            this._elementCubeFields.ItemsSource = _fpEngine.Fields;

            // Only MenuItem entries get the shared click handler, so separators are skipped.
            // _ctxMenu_ItemClick tells the commands apart by comparing the clicked item with the
            // stored part fields.
            foreach (object itemObj in _elementCtxMenu.Items)
            {
                if (itemObj is MenuItem)
                {
                    ((MenuItem) itemObj).Click += new RoutedEventHandler(_ctxMenu_ItemClick);
                }
            }

            foreach (ItemsControl listbox in new ItemsControl[] { _elementFields, _elementFilter, _elementRows, _elementColumns, _elementValues })
            {
                // Every zone list and the cube tree become drop targets. The DropTarget seen by
                // _dd_DragEnter and _dd_DragDrop is therefore always one of these ItemsControls.
                _dd.RegisterDropTarget(listbox, true);
            }
            _dd.RegisterDropTarget(this._elementCubeFields, true);
            _dd.DragLeave += new DragDropEventHandler(_dd_DragLeave);
            _dd.DragEnter += new DragDropEventHandler(_dd_DragEnter);
            _dd.DragDrop += new DragDropEventHandler(_dd_DragDrop);
            _dd.AutoScroll = false;

            // The Update button and the defer check box are optional parts, so their handlers are
            // attached only when the template provides them.
            if (_elementChkDeferUpdates != null)
            {
                this._elementChkDeferUpdates.Click += new RoutedEventHandler(_chkDeferUpdates_Click);
            }

            if (_elementBtnUpdate != null)
            {
                this._elementBtnUpdate.Click += new RoutedEventHandler(_elementBtnUpdate_Click);
            }
        }

        // Uninitializes FlexPivotPanel elements.
        private void FinalizeUI()
        {
            this._elementFields.ItemsSource = null;
            this._elementFilter.ItemsSource = null;
            this._elementRows.ItemsSource = null;
            this._elementColumns.ItemsSource = null;
            this._elementValues.ItemsSource = null;
            this._elementCubeFields.ItemsSource = null;

            foreach (object itemObj in _elementCtxMenu.Items)
            {
                if (itemObj is MenuItem)
                {
                    ((MenuItem) itemObj).Click -= new RoutedEventHandler(_ctxMenu_ItemClick);
                }
            }

            this._dd.DragLeave -= new DragDropEventHandler(_dd_DragLeave);
            this._dd.DragEnter -= new DragDropEventHandler(_dd_DragEnter);
            this._dd.DragDrop -= new DragDropEventHandler(_dd_DragDrop);
            // Targets are cleared because the drag-drop manager outlives the template. The next
            // InitializeUI registers the new template's lists again.
            this._dd.ClearTargets();

            if (_elementChkDeferUpdates != null)
            {
                this._elementChkDeferUpdates.Click -= new RoutedEventHandler(_chkDeferUpdates_Click);
            }

            if (_elementBtnUpdate != null)
            {
                this._elementBtnUpdate.Click -= new RoutedEventHandler(_elementBtnUpdate_Click);
            }
        }
    }
}
