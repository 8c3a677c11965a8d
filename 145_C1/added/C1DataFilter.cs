using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using C1.DataFilter;
using C1.Util.Licensing;
using C1.Win.DataFilter.Localization;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// The data filter control (no part holds it): binds a <see cref="DataFilterModel"/> to a data
    /// source and applies its filters to the source's view. It shows the filters in the drawn view
    /// (<see cref="View.DataFilterView"/> in an element view, kept in step with the model by the
    /// <see cref="DataFilterPresenter"/>).
    /// </summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.DataFilter.Design.C1DataFilterDesigner, C1.Win.DataFilter.6.Design")]
    public class C1DataFilter : Control, ISupportInitialize
    {
        private readonly DataFilterModel _model;
        private readonly InternalXView _xview;
        private readonly View.DataFilterView _filterView;
        private readonly Styles.DataFilterThemeProvider _themeProvider;
        private readonly DataFilterPresenter _presenter;

        public C1DataFilter()
        {
            _model = new DataFilterModel { DesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime };
            _model.AutoGenerateFilters = true;
            _model.FilterAutoGenerating += (s, e) => FilterAutoGenerating?.Invoke(this, e);
            _model.FilterValueChanged += (s, e) => FilterValueChanged?.Invoke(this, e);
            _model.FilterChanging += (s, e) => FilterChanging?.Invoke(this, e);
            _model.FilterChanged += (s, e) => FilterChanged?.Invoke(this, e);
            _model.BeforeTooltipShow += (s, e) => BeforeTooltipShow?.Invoke(this, e);
            ProviderInfo.Validate(typeof(C1DataFilter), this);

            _themeProvider = new Styles.DataFilterThemeProvider(this);
            _filterView = new View.DataFilterView();
            _xview = new InternalXView
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                ScrollBars = ScrollBars.Vertical,
                AutoSizeElement = C1.Framework.AutoSizeElement.Column,
                Element = _filterView,
            };
            Controls.Add(_xview);
            _presenter = new DataFilterPresenter(_filterView, _model, _themeProvider);
        }

        /// <summary>The element view that draws the filters.</summary>
        internal C1.Framework.XView FilterView => _xview;

        [C1Category("Data"), C1Description("C1DataFilter.DataSource", "Gets or sets the data source the filters apply to.")]
        [DefaultValue(null), AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _model.DataSource; }
            set { _model.DataSource = value; }
        }

        [C1Category("Data"), C1Description("C1DataFilter.DataMember", "Gets or sets the list of the data source the filters apply to.")]
        [DefaultValue(null)]
        public string DataMember
        {
            get { return _model.DataMember; }
            set { _model.DataMember = value; }
        }

        [C1Category("Data"), C1Description("C1DataFilter.Filters", "Gets the filters.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterCollection Filters => _model.Filters;

        [C1Category("Behavior"), C1Description("C1DataFilter.AutoGenerateFilters", "Gets or sets whether filters are generated from the data source.")]
        [DefaultValue(true)]
        public bool AutoGenerateFilters
        {
            get { return _model.AutoGenerateFilters; }
            set { _model.AutoGenerateFilters = value; }
        }

        [C1Category("Behavior"), C1Description("C1DataFilter.AutoApply", "Gets or sets whether a changed filter is applied at once.")]
        [DefaultValue(true)]
        public bool AutoApply
        {
            get { return _model.AutoApply; }
            set { _model.AutoApply = value; }
        }

        [C1Category("Appearance"), C1Description("C1DataFilter.HeaderText", "Gets or sets the header text.")]
        [DefaultValue("")]
        public string HeaderText
        {
            get { return _model.HeaderText; }
            set { _model.HeaderText = value; }
        }

        [C1Category("Appearance"), C1Description("C1DataFilter.ShowHeader", "Gets or sets whether the header is shown.")]
        [DefaultValue(true)]
        public bool ShowHeader
        {
            get { return _model.ShowHeader; }
            set { _model.ShowHeader = value; }
        }

        [C1Category("Appearance"), C1Description("C1DataFilter.ShowClearFilterButtons", "Gets or sets whether the filters show clear buttons.")]
        [DefaultValue(false)]
        public bool ShowClearFilterButtons
        {
            get { return _model.ShowClearFilterButtons; }
            set { _model.ShowClearFilterButtons = value; }
        }

        [C1Category("Appearance"), C1Description("C1DataFilter.AutoWidthMode", "Gets or sets how filters fill the width of the control.")]
        [DefaultValue(AutoWidthMode.None)]
        public AutoWidthMode AutoWidthMode
        {
            get { return _model.AutoWidthMode; }
            set { _model.AutoWidthMode = value; }
        }

        /// <summary>
        /// The items of the data source that pass the applied filters (null without a source).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IReadOnlyList<object> View => _model.View;

        public event EventHandler<FilterAutoGeneratingEventArgs> FilterAutoGenerating;
        public event EventHandler<FilterChangedEventArgs> FilterValueChanged;
        public event EventHandler<CancelEventArgs> FilterChanging;
        public event EventHandler FilterChanged;
        public event EventHandler<BeforeTooltipShowEventArgs> BeforeTooltipShow;

        /// <summary>
        /// Removes the generated filters and generates them again from the data source.
        /// </summary>
        public void GenerateFilters() => _model.GenerateFilters(true);

        public Task ApplyFilterAsync() => _model.ApplyFilterAsync();

        public void ApplyFilter() => _model.ApplyFilter();

        public C1.DataCollection.FilterExpression GetFilterExpression() => _model.GetFilterExpression();

        public void ExpandAll() => _model.ExpandAll();

        public void CollapseAll() => _model.CollapseAll();

        public void SaveFilterExpression(string fileName) => _model.SaveFilterExpression(fileName);

        public void LoadFilterExpression(string fileName) => _model.LoadFilterExpression(fileName);

        void ISupportInitialize.BeginInit() => ((ISupportInitialize)_model).BeginInit();

        void ISupportInitialize.EndInit() => ((ISupportInitialize)_model).EndInit();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _presenter.Dispose();
                _themeProvider.Dispose();
                _model.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
