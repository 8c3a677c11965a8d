using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using BELVIVAN.Pivot;
using BELVIVAN.Grid;
using System.Windows.Resources;
using BELVIVAN.Core;
using BELVIVAN.Chart;
using BELVIVAN.Ribbon;
using BELVIVAN.TabControl;
using System.IO;
using System.Windows.Data;
using C1.Chart;
using C1.DataEngine;
using C1.FlexPivot;
using C1.Util.Licensing;
using C1.PivotEngine;
using BELVIVAN.Pivot.Resources;
using Microsoft.Win32;

namespace BELVIVAN.Pivot
{
    using System;
    using System.Xml;

    /// <summary>
    /// Page oriented pivot table.
    /// </summary>    
    [TemplatePart(Name = "Root", Type = typeof(global::System.Windows.Controls.Grid))]
    [TemplatePart(Name = "FlexPivotPanel", Type = typeof(FlexPivotPanel))]
    [TemplatePart(Name = "FlexPivotGrid", Type = typeof(FlexPivotGrid))]
    [TemplatePart(Name = "FlexPivotChart", Type = typeof(FlexPivotChart))]
    [TemplatePart(Name = "RawDataGrid", Type = typeof(FlexGrid))]
    [TemplatePart(Name = "MainMenu", Type = typeof(C1ToolStrip))]
    [TemplatePart(Name = "MenuPalette", Type = typeof(C1MenuTool))]
    [TemplatePart(Name = "MenuChartType", Type = typeof(C1MenuTool))]
    [TemplatePart(Name = "MenuOpen", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuSave", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuUndo", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuRedo", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuPrint", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuPrintOptions", Type = typeof(C1ButtonTool))]
    [TemplatePart(Name = "MenuTRGrand", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTRSub", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTRNone", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTCGrand", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTCSub", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTCNone", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuZeros", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTitle", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuGridlines", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuStacked", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "MenuTotalsOnly", Type = typeof(C1ToggleButtonTool))]
    [TemplatePart(Name = "Tab", Type = typeof(C1TabControl))]
    [TemplatePart(Name = "TabGrid", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "TabChart", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "TabRawData", Type = typeof(C1TabItem))]
    [TemplatePart(Name = "MenuExport", Type = typeof(C1ButtonTool))]
    public partial class FlexPivotPage
    {
        // ** fields

        List<string> _lastColumnFields = new List<string>();
        List<string> _lastRowFields = new List<string>();
        List<string> _lastValueFields = new List<string>();
        string _lastViewDefinition;
        ReportOptions _reportOptions;
        const int MAX_SERIES = 100;
        const int MAX_POINTS = 100;

        // ** event handlers

        // show the data engine view in the raw data grid when the connection changes
        void FlexPivotPanel_DataEngineConnectionChanged(object sender, EventArgs e)
        {
            if (_elementRawDataGrid != null)
            {
                _elementRawDataGrid.ItemsSource = this.FlexPivotPanel.C1PivotEngine.DataEngineView;
            }
        }

        void _elementFlexPivotGrid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void BindChildElements()
        {
            // bind raw data grid
            this._elementRawDataGrid.SetBinding(FlexGrid.ItemsSourceProperty, CreateBinding("DataSource", BindingMode.OneWay));

            // bind grid / chart to control
            this._elementFlexPivotPanel.SetBinding(FlexPivotPanel.DataSourceProperty, CreateBinding("DataSource"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ChartTypeProperty, CreateBinding("ChartType"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.StackedProperty, CreateBinding("Stacked"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ShowLegendProperty, CreateBinding("ShowLegend"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ShowTitleProperty, CreateBinding("ShowTitle"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ShowGridLinesProperty, CreateBinding("ShowGridLines"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.PaletteProperty, CreateBinding("Palette"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.MaxSeriesProperty, CreateBinding("MaxSeries"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.MaxPointsProperty, CreateBinding("MaxPoints"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ChartTotalsProperty, CreateBinding("ChartTotals"));
            this._elementFlexPivotChart.SetBinding(FlexPivotChart.ScrollPointsProperty, CreateBinding("ScrollPoints"));

            this._elementFlexPivotGrid.SetBinding(FlexPivotGrid.ShowDetailOnRightClickProperty, CreateBinding("ShowDetailOnRightClick"));
            this._elementFlexPivotGrid.SetBinding(FlexPivotGrid.SubtotalBackgroundProperty, CreateBinding("SubtotalBackground"));
            this._elementFlexPivotGrid.SetBinding(FlexPivotGrid.CollapsibleSubtotalsProperty, CreateBinding("CollapsibleSubtotals"));
            this._elementFlexPivotGrid.SetBinding(FlexPivotGrid.ThemeResourcesProperty, CreateBinding("ThemeResources"));
            this._elementFlexPivotPanel.SetBinding(FlexPivotPanel.ShowTotalsColumnsProperty, CreateBinding("ShowTotalsColumns"));
            this._elementFlexPivotPanel.SetBinding(FlexPivotPanel.ShowTotalsRowsProperty, CreateBinding("ShowTotalsRows"));
            this._elementFlexPivotPanel.SetBinding(FlexPivotPanel.ShowZerosProperty, CreateBinding("ShowZeros"));

            this._elementFlexPivotPanel.SetBinding(FlexPivotPanel.ThemeResourcesProperty, CreateBinding("ThemeResources"));

            // restore fields saved before the template was replaced
            C1PivotEngine engine = this.C1PivotEngine;
            foreach (var field in _lastRowFields)
            {
                engine.RowFields.Add(field);
            }

            foreach (var field in _lastColumnFields)
            {
                engine.ColumnFields.Add(field);
            }

            foreach (var field in _lastValueFields)
            {
                engine.ValueFields.Add(field);
            }

            // bind undo/redo buttons visibility to ShowUndoRedo
            this._elementMenuUndo.SetBinding(VisibilityProperty, new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });
            this._elementMenuRedo.SetBinding(VisibilityProperty, new Binding("ShowUndoRedo") { Source = this, Converter = new VisibilityConverter() });

            CreateFontBindings(this._elementFlexPivotChart);
            CreateFontBindings(this._elementFlexPivotPanel);
            CreateFontBindings(this._elementFlexPivotGrid);
            CreateFontBindings(this._elementRawDataGrid);
        }

        void CreateFontBindings(FrameworkElement element)
        {
            BindingEx.SetBinding(element, Control.FontSizeProperty, this, "FontSize", BindingMode.Default, null, true);
            BindingEx.SetBinding(element, Control.FontFamilyProperty, this, "FontFamily", BindingMode.Default, null, true);
            BindingEx.SetBinding(element, Control.FontStyleProperty, this, "FontStyle", BindingMode.Default, null, true);
            BindingEx.SetBinding(element, Control.FontWeightProperty, this, "FontWeight", BindingMode.Default, null, true);
            BindingEx.SetBinding(element, Control.FontStretchProperty, this, "FontStretch", BindingMode.Default, null, true);
        }

        // create binding to property with optional mode argument
        Binding CreateBinding(string path, BindingMode bindingMode = BindingMode.TwoWay)
        {
            return new Binding(path) { Source = this, Mode = bindingMode };
        }

        /// <summary>
        /// Gets or sets the maximum raw data rows to show when connected to C1 DataEngine.
        /// A large view can negatively affect user experience fro PivotPanel.
        /// Default value is 10,000.
        /// </summary>
        [Category("Behavior"), Description("Maximum raw data rows to show when connected to C1 DataEngine.")]
        [DefaultValue(10000)]
        public int RawGridLimit
        {
            get { return this.FlexPivotPanel == null ? 0 : this.FlexPivotPanel.RawViewLimit; }
            set
            {
                if (RawGridLimit == value || this.FlexPivotPanel == null)
                    return;

                this.FlexPivotPanel.RawViewLimit = value;
            }
        }

        /// <summary>
        /// Gets a FlexPivotPanel that controls the page.
        /// </summary>
        public FlexPivotPanel FlexPivotPanel
        {
            get
            {
                return this._elementFlexPivotPanel;
            }
        }

        /// <summary>
        /// Gets a FlexPivotGrid showing the pivot view.
        /// </summary>
        public FlexPivotGrid FlexPivotGrid
        {
            get
            {
                return this._elementFlexPivotGrid;
            }
        }

        /// <summary>
        /// Gets a FlexGrid showing raw data.
        /// </summary>
        public FlexGrid RawDataGrid
        {
            get
            {
                return this._elementRawDataGrid;
            }
        }

        /// <summary>
        /// Gets a FlexPivotChart showing the pivot view.
        /// </summary>
        public FlexPivotChart FlexPivotChart
        {
            get
            {
                return this._elementFlexPivotChart;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1PivotEngine"/> that supplies all content for this control.
        /// </summary>
        [Obsolete("Please use C1PivotEngine instead.")]
        public C1FlexPivotEngine FlexPivotEngine
        {
            get { return (C1FlexPivotEngine)this.FlexPivotPanel.C1PivotEngine; }
        }

        /// <summary>
        /// Gets a <see cref="FlexPivotEngine"/> that supplies all content for this control.
        /// </summary>
        public C1PivotEngine C1PivotEngine
        {
            get { return this.FlexPivotPanel.C1PivotEngine; }
        }

        /// <summary>
        /// Gets a C1ToolStrip representing the main menu for the control.
        /// </summary>
        public C1ToolStrip MainMenu
        {
            get
            {
                return this._elementMainMenu;
            }
        }

        /// <summary>
        /// Gets or sets view definition content for the page.
        /// </summary>
        public string ViewDefinition
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(sb, C1PivotEngine.GetXmlWriterSettings()))
                {
                    WriteXml(writer);
                }
                return sb.ToString();
            }
            set
            {
                var xr = XmlReader.Create(new StringReader(value));
                this.ReadXml(xr);

                this.OnViewDefinitionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves the control's view definition to a specified path.
        /// </summary>
        /// <param name="path">File path for saving view definition.</param>
        public void WriteXml(string path)
        {
            using (var fs = new FileStream(path, FileMode.Create))
            {
                using (var xw = XmlWriter.Create(fs, C1PivotEngine.GetXmlWriterSettings()))
                {
                    WriteXml(xw);
                }
            }
        }

        /// <summary>
        /// Saves the control's view definition to a specified XmlWriter.
        /// </summary>
        /// <param name="xw">XmlWriter.</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("FlexPivotPage");
            this.C1PivotEngine.WriteXml(xw);
            _reportOptions.WriteXml(xw);
            this.FlexPivotChart.WriteXml(xw);
            xw.WriteEndElement();
        }

        /// <summary>
        /// Reads the control's view definition from a specified path.
        /// </summary>
        /// <param name="path">File path from which to read the view definition.</param>
        public void ReadXml(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open))
            {
                var xr = XmlReader.Create(fs);
                ReadXml(xr);
            }
        }

        /// <summary>
        /// Reads the control's view definition from a specified XmlReader.
        /// </summary>
        /// <param name="xr">XmlReader from which to read the view definition.</param>
        public void ReadXml(XmlReader xr)
        {
            var done = false;
            while (!done)
            {
                if (xr.NodeType == XmlNodeType.Element)
                switch (xr.Name)
                {
                    case "C1FlexPivotEngine":
                        this.C1PivotEngine.ReadXml(xr.ReadSubtree());
                        break;
                    case "PivotPrintDocument":
                        _reportOptions.ReadXml(xr.ReadSubtree());
                        break;
                    case "FlexPivotChart":
                        this.FlexPivotChart.ReadXml(xr.ReadSubtree());
                        break;
                }

                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "FlexPivotPage")
                {
                    break;
                }
                done = !xr.Read();
            }
        }

        // ** events

        /// <summary>
        /// Occurs before the bound <see cref="C1PivotEngine"/> is updated.
        /// This gives the application a chance to adjust the pivot engine
        /// view over the data before it is shown to the user.
        /// </summary>
        public event EventHandler Updating;

        /// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnUpdating(EventArgs e)
        {
            if (Updating != null)
            {
                Updating(this, e);
            }
        }

        /// <summary>
        /// Occurs after the bound <see cref="C1PivotEngine"/> is updated.
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnUpdated(EventArgs e)
        {
            if (Updated != null)
            {
                Updated(this, e);
            }

            // update raw data grid
            if (_elementRawDataGrid != null)
            {
                // Without a data engine, the grid keeps its DataSource binding and a data source it already
                // shows: setting it again would regenerate the columns FlexPivotEngine_Updated renamed.
                if (!FlexPivotPanel.C1PivotEngine.IsDataEngineConnected)
                {
                    if (_elementRawDataGrid.GetBindingExpression(FlexGrid.ItemsSourceProperty) == null
                        && (object)_elementRawDataGrid.ItemsSource != FlexPivotPanel.C1PivotEngine.DataSource)
                    {
                        _elementRawDataGrid.ItemsSource = FlexPivotPanel.C1PivotEngine.DataSource;
                    }
                }
                else
                {
                    _elementRawDataGrid.ItemsSource = ClassFactory.CreateFromDataList(FlexPivotPanel.C1PivotEngine.DataEngineView);
                }
            }
        }

        /// <summary>
        /// Occurs after the bound <see cref="C1PivotEngine"/> adds new available fields.
        /// </summary>
        public event EventHandler LoadedFields;

        /// <summary>
        /// Raises the <see cref="LoadedFields"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnLoadedFields(EventArgs e)
        {
            if (LoadedFields != null)
            {
                LoadedFields(this, e);
            }
        }

        /// <summary>
        /// The event is raised after the ViewDefinition has changed.
        /// </summary>
        public event EventHandler ViewDefinitionChanged;
        /// <summary>
        /// Raises the ViewDefinitionChanged event.
        /// </summary>
        protected virtual void OnViewDefinitionChanged(EventArgs e)
        {
            var s = this.ViewDefinition;
            if (s != _lastViewDefinition)
            {
                _lastViewDefinition = s;
                if (ViewDefinitionChanged != null)
                {
                    ViewDefinitionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// The event is raised after DataSource changed.
        /// </summary>
        public event EventHandler DataSourceChanged;
        /// <summary>
        /// Raises the <see cref="DataSourceChanged"/> event.
        /// </summary>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if (DataSourceChanged != null)
            {
                DataSourceChanged(this, e);
            }
        }

        // ** implementation

        /// <summary>
        /// Shows report options dialog.
        /// </summary>
        public void ShowReportOptions()
        {
            Window dlg = new Window();
            Window owner = Application.Current.MainWindow;
            dlg.Owner = owner;
            dlg.Resources = this.ThemeResources;
            dlg.Title = global::BELVIVAN.Pivot.Resources.Resources.DocumentOptions;
            dlg.FontFamily = this.FontFamily;
            dlg.FontSize = this.FontSize;

            PivotReportOptions ropt = new PivotReportOptions(_reportOptions);
            dlg.Content = ropt;

            // apply current theme to report options dialog       
            Brush windowBackgroundBrush = null;
            Brush foregroundBrushColor = null;
            if (this.ThemeResources != null)
            {
                if (this.ThemeResources.Contains("WindowBackgroundBrush")) { windowBackgroundBrush = this.ThemeResources["WindowBackgroundBrush"] as Brush; }
                if (this.ThemeResources.Contains("ForegroundBrushColor")) { foregroundBrushColor = this.ThemeResources["ForegroundBrushColor"] as Brush; }
            }
            dlg.Background = windowBackgroundBrush ?? Brushes.White;
            dlg.Foreground = foregroundBrushColor ?? Brushes.Black;
            ropt.Foreground = dlg.Foreground;
            ropt.Background = dlg.Background;

            dlg.Width = 640;
            dlg.SizeToContent = SizeToContent.WidthAndHeight;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            dlg.ShowDialog();
        }

        // update chart when a column finished sorting
        void FlexPivotGrid_SortedColumn(object sender, GridCellRangeEventArgs e)
        {
            _elementFlexPivotChart.UpdateChart();
        }

        // update view definition when a column finished resizing
        void FlexPivotGrid_ResizedColumn(object sender, GridCellRangeEventArgs e)
        {
            OnViewDefinitionChanged(e);
        }

        // update view definition when the panel's view definition changes
        void FlexPivotPanel_ViewDefinitionChanged(object sender, EventArgs e)
        {
            OnViewDefinitionChanged(e);

        }

        // forward data source changes of the panel
        void FlexPivotPanel_DataSourceChanged(object sender, EventArgs e)
        {
            OnDataSourceChanged(e);

        }

        // open view definition XML file
        void _elementMenuOpen_Click(object sender, RoutedEventArgs e)
        {
            string filter = global::BELVIVAN.Pivot.Resources.Resources.FileDialogFilter;
            OpenFileDialog s = new OpenFileDialog();
            s.Filter = filter;
            if (s.ShowDialog().Value)
            {
                using (var reader = new FileInfo(s.FileName).OpenText())
                {
                    var xmlContent = reader.ReadToEnd();
                    ViewDefinition = xmlContent;
                }
            }
        }

        // save view definition XML file
        void _elementMenuSave_Click(object sender, RoutedEventArgs e)
        {
            string filter = global::BELVIVAN.Pivot.Resources.Resources.FileDialogFilter;
            SaveFileDialog s = new SaveFileDialog();
            s.Filter = filter;
            s.DefaultExt = global::BELVIVAN.Pivot.Resources.Resources.DefaultExtension;
            if (s.ShowDialog().Value)
            {
                using (var sw = new StreamWriter(s.OpenFile()))
                {
                    sw.Write(ViewDefinition);
                }
            }
        }

        // export grid to HTML, CSV, TXT
        void _elementMenuExport_Click(object sender, RoutedEventArgs e)
        {
            // ** gather export file info
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = global::BELVIVAN.Pivot.Resources.Resources.ExportDialogFilter;
                dlg.DefaultExt = global::BELVIVAN.Pivot.Resources.Resources.ExportDialogDefaultExt;
                if (dlg.ShowDialog().Value)
                {
                    using (var stream = dlg.OpenFile())
                    {
                        switch (Path.GetExtension(dlg.SafeFileName).ToLower())
                        {
                            case ".html":
                                this.FlexPivotGrid.Save(stream, GridFileFormat.Html);
                                break;
                            case ".csv":
                                this.FlexPivotGrid.Save(stream, GridFileFormat.Csv);
                                break;
                            default:
                            case ".txt":
                                this.FlexPivotGrid.Save(stream, GridFileFormat.Text);
                                break;
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK);
            }
        }

        // print report
        void _elementMenuPrint_Click(object sender, RoutedEventArgs e)
        {
            PivotPrintManager pm = new PivotPrintManager();
            pm.Print(this, _reportOptions);
        }

        // show report options dialog
        void _elementMenuPrintOptions_Click(object sender, RoutedEventArgs e)
        {
            ShowReportOptions();
        }

        // change chart type
        void _elementMenuChartType_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as C1ToggleButtonTool;
            this.ChartType = (ChartType)item.Tag;
            foreach (C1ToggleButtonTool child in this._elementMenuChartType.Tools)
            {
                child.IsChecked = child == item;
            }
        }

        // change color scheme
        void _elementMenuPalette_Click(object sender, RoutedEventArgs e)
        {
            var item = sender as C1ToggleButtonTool;
            this.Palette = (Palette)item.Tag;
            foreach (C1ToggleButtonTool child in this._elementMenuPalette.Tools)
            {
                child.IsChecked = child == item;
            }

        }

        // update layout options according to menu
        void C1ToggleButtonTool_ItemClick(object sender, RoutedEventArgs e)
        {
            // update engine
            var item = sender as C1ToggleButtonTool;
            bool b = item.IsChecked ?? false;
            switch (item.Name)
            {
                // row 
                case "MenuTRGrand":
                    this.ShowTotalsRows = ShowTotals.GrandTotals;
                    item.IsChecked = true;
                    break;
                case "MenuTRSub":
                    this.ShowTotalsRows = ShowTotals.Subtotals;
                    item.IsChecked = true;
                    break;
                case "MenuTRNone":
                    this.ShowTotalsRows = ShowTotals.NoTotals;
                    item.IsChecked = true;
                    break;
                // col
                case "MenuTCGrand":
                    this.ShowTotalsColumns = ShowTotals.GrandTotals;
                    item.IsChecked = true;
                    break;
                case "MenuTCSub":
                    this.ShowTotalsColumns = ShowTotals.Subtotals;
                    item.IsChecked = true;
                    break;
                case "MenuTCNone":
                    this.ShowTotalsColumns = ShowTotals.NoTotals;
                    item.IsChecked = true;
                    break;

                case "MenuZeros":
                    this.ShowZeros = b;
                    break;

                // chart
                case "MenuTitle":
                    this.ShowTitle = b;
                    break;
                case "MenuGridlines":
                    this.ShowGridLines = b;
                    break;
                case "MenuStacked":
                    this.Stacked = b;
                    break;
                case "MenuTotalsOnly":
                    this.ChartTotals = b;
                    var engine = this.FlexPivotPanel.C1PivotEngine;
                    if (b&&engine.ShowTotalsColumns==ShowTotals.NoTotals)
                        engine.ShowTotalsColumns = ShowTotals.GrandTotals;
                    break;


                default:
                    return;
            }
        }

        // pivot engine is updating
        void FlexPivotEngine_Updating(object sender, EventArgs e)
        {
            OnUpdating(e);
        }

        // pivot engine was updated
        void FlexPivotEngine_Updated(object sender, EventArgs e)
        {
            // sync menu items with engine (if IsChecked-binding is active)
            if (this._elementFlexPivotPanel.GetBindingExpression(FlexPivotPanel.ShowZerosProperty) != null)
            {
                this.ShowZeros = this.C1PivotEngine.ShowZeros;
            }
            if (this._elementFlexPivotPanel.GetBindingExpression(FlexPivotPanel.ShowTotalsRowsProperty) != null)
            {
                this.ShowTotalsRows = this.C1PivotEngine.ShowTotalsRows;
            }
            if (this._elementFlexPivotPanel.GetBindingExpression(FlexPivotPanel.ShowTotalsColumnsProperty) != null)
            {
                this.ShowTotalsColumns = this.C1PivotEngine.ShowTotalsColumns;
            }

            // update column headers of raw data grid
            if (_elementRawDataGrid != null)
            {
                foreach (var col in _elementRawDataGrid.Columns)
                {
                    try
                    {
                        var binding = col.Binding;
                        col.Header = _elementFlexPivotPanel.C1PivotEngine.Fields[binding].Caption;
                    }
                    catch
                    {
                        // if there is a error while changing header. don't care it.
                    }
                }
                // auto size rows
                _elementRawDataGrid.AutoSizeRows(0, _elementRawDataGrid.ColumnHeaderRows.Count - 1, true);
            }

            // fire event
            OnUpdated(e);
        }

        // pivot engine loaded fields
        void FlexPivotEngine_LoadedFields(object sender, EventArgs e)
        {
            OnLoadedFields(e);
        }

        #region Synchronize menu
        void SynchronizeMenu()
        {
            if (this.IsUIInitialized)
            {
                foreach (FrameworkElement child in this._elementMenuChartType.Tools)
                {
                    var item = child;
                    CheckMenuItem(item, (ChartType)item.Tag == this.ChartType);
                }

                foreach (FrameworkElement child in this._elementMenuPalette.Tools)
                {
                    var item = child;
                    CheckMenuItem(item, (Palette)item.Tag == this.Palette);
                }

                CheckMenuItem(this._elementMenuTitle, ShowTitle);
                CheckMenuItem(this._elementMenuGridlines, ShowGridLines);
                CheckMenuItem(this._elementMenuStacked, Stacked);
                CheckMenuItem(this._elementMenuTotalsOnly, ChartTotals);

                CheckMenuItem(this._elementMenuTRGrand, ShowTotalsRows == ShowTotals.GrandTotals);
                CheckMenuItem(this._elementMenuTRSub, ShowTotalsRows == ShowTotals.Subtotals);
                CheckMenuItem(this._elementMenuTRNone, ShowTotalsRows == ShowTotals.NoTotals);

                CheckMenuItem(this._elementMenuTCGrand, ShowTotalsColumns == ShowTotals.GrandTotals);
                CheckMenuItem(this._elementMenuTCSub, ShowTotalsColumns == ShowTotals.Subtotals);
                CheckMenuItem(this._elementMenuTCNone, ShowTotalsColumns == ShowTotals.NoTotals);
                
                CheckMenuItem(this._elementMenuZeros, ShowZeros);
            }
        }

        void CheckMenuItem(object item, bool value)
        {
            var tool = item as C1ToggleButtonTool;
            if (tool != null)
                tool.IsChecked = value;
        }

        bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }
        #endregion Synchronize menu
    }
}
