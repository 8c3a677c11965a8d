/*
 * Builds and tears down the page's UI from its control template. The constructors set the default
 * style key, check the license, create the report options and add a Loaded hook that forces the
 * template to be applied. OnApplyTemplate first calls FinalizeUI if an earlier template was wired,
 * then looks up every named part and calls InitializeUI. InitializeUI attaches menu, engine and
 * panel handlers, fills the chart-type and palette menus, and binds the grid and chart to the
 * panel. FinalizeUI saves the row, column and value field names into the lists that
 * BindChildElements reads back, and detaches what InitializeUI attached.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BELVIVAN.Chart;
using BELVIVAN.Grid;
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Ribbon;
using BELVIVAN.TabControl;
using C1.Chart;
using C1.PivotEngine;
using C1.Util.Licensing;
using System.ComponentModel;

namespace BELVIVAN.Pivot
{
    public partial class FlexPivotPage : IComponent
    {
        // ** template parts

        global::System.Windows.Controls.Grid _elementRoot;
        /// <summary>
        /// OnApplyTemplate fills these through GetTemplateChild with "as", so a part that is absent
        /// or has another type stays null; InitializeUI and FinalizeUI use most of them directly,
        /// so a replacement template has to supply each name with the declared type.
        /// </summary>
        FlexPivotPanel _elementFlexPivotPanel;
        FlexPivotGrid _elementFlexPivotGrid;
        FlexPivotChart _elementFlexPivotChart;
        FlexGrid _elementRawDataGrid;
        C1ToolStrip _elementMainMenu;
        C1MenuTool _elementMenuPalette;
        C1MenuTool _elementMenuChartType;
        C1ButtonTool _elementMenuOpen;
        C1ButtonTool _elementMenuSave;
        C1ButtonTool _elementMenuUndo;
        C1ButtonTool _elementMenuRedo;
        C1ButtonTool _elementMenuPrint;
        C1ButtonTool _elementMenuPrintOptions;
        C1ToggleButtonTool _elementMenuTRGrand;
        C1ToggleButtonTool _elementMenuTRSub;
        C1ToggleButtonTool _elementMenuTRNone;
        C1ToggleButtonTool _elementMenuTCGrand;
        C1ToggleButtonTool _elementMenuTCSub;
        C1ToggleButtonTool _elementMenuTCNone;
        C1ToggleButtonTool _elementMenuZeros;
        C1ToggleButtonTool _elementMenuTitle;
        C1ToggleButtonTool _elementMenuGridlines;
        C1ToggleButtonTool _elementMenuStacked;
        C1ToggleButtonTool _elementMenuTotalsOnly;
        C1TabControl _elementTab;
        C1TabItem _elementTabGrid;
        C1TabItem _elementTabChart;
        C1TabItem _elementTabRawData;
        C1ButtonTool _elementMenuExport;

        static FlexPivotPage()
        {
            // Makes WPF look up the default style keyed by the FlexPivotPage type rather than by
            // the base Control type, which is where the template with the named parts comes from.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(FlexPivotPage), new FrameworkPropertyMetadata(typeof(FlexPivotPage)));
       }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPivotPage"/> control.
        /// </summary>
        public FlexPivotPage()
        {
            // The theme is read from the context before InitializeModel runs, and so before any
            // template part exists.
            this.Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(FlexPivotPage), this);
            // Only builds the report options and the Loaded hook; the child controls are created
            // later, when the template is applied.
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            // release the previous template's UI
            if (this.IsUIInitialized)
            {
                // This has to run while the fields still point at the old template's parts,
                // because FinalizeUI reads the old panel's engine fields and unhooks handlers from
                // those objects; the lookups below overwrite every field.
                this.FinalizeUI();
            }

            // ** initialize model

            base.OnApplyTemplate();
            // Set before InitializeUI because SynchronizeMenu and OnShowRawDataChanged, which run
            // at its end, return without doing anything while this flag is false.
            this.IsUIInitialized = true;

            // ** initialize UI

            this._elementRoot = GetTemplateChild("Root") as global::System.Windows.Controls.Grid;
            // The panel has to be found, because the engine, the grid and chart data sources and
            // the saved-field restore are all reached through it.
            this._elementFlexPivotPanel = GetTemplateChild("FlexPivotPanel") as FlexPivotPanel;
            this._elementFlexPivotGrid = GetTemplateChild("FlexPivotGrid") as FlexPivotGrid;
            this._elementFlexPivotChart = GetTemplateChild("FlexPivotChart") as FlexPivotChart;
            this._elementRawDataGrid = GetTemplateChild("RawDataGrid") as FlexGrid;
            this._elementMainMenu = GetTemplateChild("MainMenu") as C1ToolStrip;
            this._elementMenuPalette = GetTemplateChild("MenuPalette") as C1MenuTool;
            this._elementMenuChartType = GetTemplateChild("MenuChartType") as C1MenuTool;
            this._elementMenuOpen = GetTemplateChild("MenuOpen") as C1ButtonTool;
            this._elementMenuSave = GetTemplateChild("MenuSave") as C1ButtonTool;
            this._elementMenuUndo = GetTemplateChild("MenuUndo") as C1ButtonTool;
            this._elementMenuRedo = GetTemplateChild("MenuRedo") as C1ButtonTool;
            this._elementMenuPrint = GetTemplateChild("MenuPrint") as C1ButtonTool;
            this._elementMenuPrintOptions = GetTemplateChild("MenuPrintOptions") as C1ButtonTool;
            this._elementMenuTRGrand = GetTemplateChild("MenuTRGrand") as C1ToggleButtonTool;
            this._elementMenuTRSub = GetTemplateChild("MenuTRSub") as C1ToggleButtonTool;
            this._elementMenuTRNone = GetTemplateChild("MenuTRNone") as C1ToggleButtonTool;
            this._elementMenuTCGrand = GetTemplateChild("MenuTCGrand") as C1ToggleButtonTool;
            this._elementMenuTCSub = GetTemplateChild("MenuTCSub") as C1ToggleButtonTool;
            this._elementMenuTCNone = GetTemplateChild("MenuTCNone") as C1ToggleButtonTool;
            this._elementMenuZeros = GetTemplateChild("MenuZeros") as C1ToggleButtonTool;
            this._elementMenuTitle = GetTemplateChild("MenuTitle") as C1ToggleButtonTool;
            this._elementMenuGridlines = GetTemplateChild("MenuGridlines") as C1ToggleButtonTool;
            this._elementMenuStacked = GetTemplateChild("MenuStacked") as C1ToggleButtonTool;
            this._elementMenuTotalsOnly = GetTemplateChild("MenuTotalsOnly") as C1ToggleButtonTool;
            this._elementTab = GetTemplateChild("Tab") as C1TabControl;
            this._elementTabGrid = GetTemplateChild("TabGrid") as C1TabItem;
            this._elementTabChart = GetTemplateChild("TabChart") as C1TabItem;
            this._elementTabRawData = GetTemplateChild("TabRawData") as C1TabItem;
            this._elementMenuExport = GetTemplateChild("MenuExport") as C1ButtonTool;


            {
                // Runs only after every part field has been assigned, because it uses both the
                // panel and the menus.
                this.InitializeUI();
            }
        }

        // ** IComponent

        /// <summary>
        /// Gets a value indicating whether the <see cref="FlexPivotPage"/> has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ISite"/> of the <see cref="FlexPivotPage"/>.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the <see cref="FlexPivotPage"/> is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases all resources used by the <see cref="FlexPivotPage"/>.
        /// </summary>
        public void Dispose()
        {
            // FinalizeUI runs only when a template was wired, and the flag is then cleared, so a
            // second Dispose skips it; the Disposed event is still raised on every call.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }
            // raise the Disposed event
            if (Disposed != null) Disposed(this, new EventArgs());
        }

        // ** object model

        void InitializeModel()
        {
            // initialize report options
            this._reportOptions = new ReportOptions()
            {
                IncludeGrid = true,
                IncludeChart = true,
                IncludeRawData = false,
                Margin = new Thickness(0),
                ChartScale = GridScaleMode.Page,
                GridScale = GridScaleMode.PageWidth,
                RawDataScale = GridScaleMode.PageWidth,
                ShowFooterSeparator = true,
                ShowHeaderSeparator = true,
                HeaderCenter = "&[ViewTitle]",
                HeaderRight = "&[Date]",
                FooterRight = "Page &[Page] of &[PageCount]",
            };

            // A page created in code has no visual parts until its template is applied, so this
            // forces ApplyTemplate once the page is in the tree and then gives it keyboard focus.
            // The single _reportOptions instance created above is the one used by WriteXml,
            // ReadXml, printing and the options dialog.
            this.Loaded += (s, e) =>
            {
                this.ApplyTemplate();
                this.Focus();
            };
        }

        void InitializeUI()
        {
            // menu events
            this._elementMenuOpen.Click += new RoutedEventHandler(_elementMenuOpen_Click);
            this._elementMenuSave.Click += new RoutedEventHandler(_elementMenuSave_Click);
            this._elementMenuExport.Click += _elementMenuExport_Click;
            this._elementMenuPrint.Click += new RoutedEventHandler(_elementMenuPrint_Click);
            this._elementMenuPrintOptions.Click += new RoutedEventHandler(_elementMenuPrintOptions_Click);

            // All totals and chart toggles share one handler, which switches on each tool's Name
            // ("MenuTRGrand" and so on), so a template's x:Name values have to match those
            // strings.
            this._elementMenuTRGrand.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTRSub.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTRNone.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTCGrand.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTCSub.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTCNone.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuZeros.Click += C1ToggleButtonTool_ItemClick;

            this._elementMenuTitle.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuGridlines.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuStacked.Click += C1ToggleButtonTool_ItemClick;
            this._elementMenuTotalsOnly.Click += C1ToggleButtonTool_ItemClick;

            // hook up undo manageer
            var undoStack = new FlexPivotPageUndoStack(this, _elementMenuUndo, _elementMenuRedo);

            // hook up events
            var engine = this._elementFlexPivotPanel.C1PivotEngine;
            // These are attached to whichever engine the new panel exposes; FinalizeUI removes
            // them from that same panel's engine. Removing a freshly created delegate works
            // because delegates with the same target and method compare equal.
            engine.Updating += new EventHandler(FlexPivotEngine_Updating);
            engine.Updated += new EventHandler(FlexPivotEngine_Updated);
            engine.LoadedFields += new EventHandler(FlexPivotEngine_LoadedFields);

            // The page raises its own DataSourceChanged and ViewDefinitionChanged events from
            // these handlers.
            this._elementFlexPivotPanel.DataSourceChanged += FlexPivotPanel_DataSourceChanged;
            this._elementFlexPivotPanel.ViewDefinitionChanged += FlexPivotPanel_ViewDefinitionChanged;

            // populate the chart type menu
            var types = from ChartType child in Util.GetEnumValues(typeof(ChartType)) select child;
            // Labels are matched to enum values by position, so the resource string needs at least
            // one '|'-separated entry per ChartType value; the third value enumerated, for
            // example, gets labels[2], and a shorter list throws IndexOutOfRangeException.
            var labels = global::BELVIVAN.Pivot.Resources.Resources.ChartTypes.Split('|');


            var i = 0;
            foreach (ChartType type in types)
            {
                // The Tag holds the enum value that _elementMenuChartType_Click and
                // SynchronizeMenu read back; the tool starts checked only if it matches the
                // chart's current type.
                var item = new C1ToggleButtonTool()
                {
                    Label = labels[i++],
                    Tag = type,
                    IsChecked = type == this.FlexPivotChart.ChartType,
                };
                item.Click += new RoutedEventHandler(_elementMenuChartType_Click);
                this._elementMenuChartType.Tools.Add(item);
            }

            // populate the color scheme menu
            var palettes = from Palette child in Util.GetEnumValues(typeof(Palette)) select child;
            foreach (Palette palette in palettes)
            {
                // No tool is created for Custom, so when Palette is Custom, SynchronizeMenu finds
                // no matching Tag and leaves every palette tool unchecked.
                if (palette != Palette.Custom)
                {
                    var item = new C1ToggleButtonTool()
                    {
                        Label = palette.ToString(),
                        Tag = palette,
                        IsChecked = palette == this.FlexPivotChart.Palette,
                    };
                    item.Click += new RoutedEventHandler(_elementMenuPalette_Click);
                    this._elementMenuPalette.Tools.Add(item);
                }
            }

            // setup column resizing event
            this._elementFlexPivotGrid.ResizedColumn += FlexPivotGrid_ResizedColumn;
            this._elementFlexPivotGrid.Loaded += _elementFlexPivotGrid_Loaded;

            // setup grid and chart binding
            this._elementFlexPivotGrid.ItemsSource = this._elementFlexPivotPanel;
            // The grid and the chart both take the panel itself as their source; FinalizeUI sets
            // both back to null when the template is replaced.
            this._elementFlexPivotChart.DataSource = this._elementFlexPivotPanel;
            // Sets up the TwoWay bindings between the page and its children, then re-adds the
            // fields that FinalizeUI saved; the engine handlers are already attached at this
            // point.
            this.BindChildElements();
            // The menus were just created or replaced, so their check marks are brought in line
            // with the current property values.
            this.SynchronizeMenu();
            // Any ShowRawData change made before the UI existed was ignored, so the raw-data tab
            // is added or removed here.
            this.OnShowRawDataChanged();
        }

        void FinalizeUI()
        {
            // save columns/rows so if we change the Template, we can create the view again.
            _lastColumnFields.Clear();
            // Clearing first keeps repeated template changes from piling up duplicates; with row
            // fields "Region" and "Year", the list then holds exactly those two, and
            // BindChildElements adds them back in that order.
            _lastRowFields.Clear();
            _lastValueFields.Clear();

            var c1PivotEngine = this.C1PivotEngine;
            foreach (PivotField f in c1PivotEngine.RowFields)
            {
                _lastRowFields.Add(f.Name);
            }
            foreach (PivotField f in c1PivotEngine.ColumnFields)
            {
                _lastColumnFields.Add(f.Name);
            }
            foreach (PivotField f in c1PivotEngine.ValueFields)
            {
                _lastValueFields.Add(f.Name);
            }


            // clear bindings to that we don't impact GC
            this._elementFlexPivotGrid.ItemsSource = null;
            // Detaching the panel from the grid and the chart lets the old template's controls be
            // released.
            this._elementFlexPivotChart.DataSource = null;

            // events
            this._elementMenuOpen.Click -= new RoutedEventHandler(_elementMenuOpen_Click);
            this._elementMenuSave.Click -= new RoutedEventHandler(_elementMenuSave_Click);
            this._elementMenuExport.Click -= _elementMenuExport_Click;
            this._elementMenuPrint.Click -= new RoutedEventHandler(_elementMenuPrint_Click);
            this._elementMenuPrintOptions.Click -= new RoutedEventHandler(_elementMenuPrintOptions_Click);

            this._elementMenuTRGrand.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTRSub.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTRNone.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTCGrand.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTCSub.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTCNone.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuZeros.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTitle.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuGridlines.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuStacked.Click -= C1ToggleButtonTool_ItemClick;
            this._elementMenuTotalsOnly.Click -= C1ToggleButtonTool_ItemClick;
        
            // detach engine and panel events
            var engine = this._elementFlexPivotPanel.C1PivotEngine;
            engine.Updating -= new EventHandler(FlexPivotEngine_Updating);
            engine.Updated -= new EventHandler(FlexPivotEngine_Updated);
            engine.LoadedFields -= new EventHandler(FlexPivotEngine_LoadedFields);
            this._elementFlexPivotPanel.DataSourceChanged -= FlexPivotPanel_DataSourceChanged;
            this._elementFlexPivotPanel.ViewDefinitionChanged -= FlexPivotPanel_ViewDefinitionChanged;

            // detach menu item handlers
            foreach (C1ToggleButtonTool item in this._elementMenuChartType.Tools)
            {
                // Removes the handler from each chart-type tool, including the ones InitializeUI
                // added at run time.
                item.Click -= new RoutedEventHandler(_elementMenuChartType_Click);
            }
            foreach (C1ToggleButtonTool item in this._elementMenuPalette.Tools)
            {
                item.Click -= new RoutedEventHandler(_elementMenuPalette_Click);
            }

            // detach column resizing event
            this._elementFlexPivotGrid.ResizedColumn -= FlexPivotGrid_ResizedColumn;

            this._elementFlexPivotGrid.Loaded -= _elementFlexPivotGrid_Loaded;
        }
    }
}
