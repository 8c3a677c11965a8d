/*
 * Connects a data filter view to its model and theme provider. Changes to the model's filter
 * collection and to some model properties are replayed onto the view, tooltip requests from the
 * view go to the model, and theme changes restyle the view. The constructor subscribes to all
 * three sources, registers itself with the view, and applies the style once. Dispose removes those
 * subscriptions and disposes the glyph image service that GetImage uses.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;
using C1.DataFilter;
using System.Drawing;

namespace C1.Win.DataFilter
{
    internal class DataFilterPresenter : IDisposable
    {
        private readonly IDataFilterView _view;

        private readonly DataFilterModel _model;

        private readonly DataFilterThemeProvider _themeProvider;

        public DataFilterPresenter(IDataFilterView view, DataFilterModel model, DataFilterThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            _themeProvider.PropertyChanged += ThemeProvider_PropertyChanged;

            _glyphs = new ImageWorkerService();

            _view = view;
            // The view gets the presenter before any event handler is attached.
            _view.SetPresenter(this);
            _view.BeforeTooltipShow += View_BeforeTooltipShow;

            _model = model;
            _model.Filters.CollectionChanged += Filters_CollectionChanged;
            _model.PropertyChanged += Model_PropertyChanged;

            // The first styling passes true, the same flag that a CurrentTheme change produces.
            ApplyStyle(true);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All cleanup is managed and runs only when disposing is true, so a call with false does
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_model != null)
                {
                    _model.Filters.CollectionChanged -= Filters_CollectionChanged;
                    _model.PropertyChanged -= Model_PropertyChanged;
                }

                if (_view != null)
                {
                    _view.BeforeTooltipShow -= View_BeforeTooltipShow;
                }

                if (_glyphs != null)
                {
                    _glyphs.Dispose();
                }

                if(_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= ThemeProvider_PropertyChanged;
                }
            }
        }

        public DataFilterTheme Theme { get { return (DataFilterTheme)_themeProvider.CurrentTheme; } }

        private void View_BeforeTooltipShow(object sender, BeforeTooltipShowEventArgs e)
        {
            _model?.RaiseBeforeTooltipShow(e);
        }

        private void ThemeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a CurrentTheme change sets the flag; any other theme-provider property change
            // restyles with false.
            ApplyStyle(e.PropertyName == nameof(DataFilterThemeProvider.CurrentTheme));
        }

        private void Filters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // New filters go to consecutive view positions; for example, two filters added
                    // at index 3 land at view indices 3 and 4.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        var filter = (Filter)e.NewItems[i];
                        var index = e.NewStartingIndex + i;
                        _view.AddFilter(filter, index);
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Only the old and new starting indices reach the view.
                    _view.MoveFilter(e.OldStartingIndex, e.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Removing at the same index again works because each removal shifts later
                    // view items down; for example, removing 2 items at index 1 calls
                    // RemoveFilter(1) twice.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        _view.RemoveFilter(e.OldStartingIndex);
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // A replace is handled as removal of the old items, then insertion of the new
                    // ones at their indices.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        _view.RemoveFilter(e.OldStartingIndex);
                    }
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        var filter = (Filter)e.NewItems[i];
                        var index = e.NewStartingIndex + i;
                        _view.AddFilter(filter, index);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    _view.ResetFilters();
                    break;
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these four model properties are mirrored on the view; any other property change
            // is ignored here.
            switch (e.PropertyName)
            {
                case nameof(DataFilterModel.HeaderText):
                    _view.SetHeaderText(_model.HeaderText);
                    break;
                case nameof(DataFilterModel.ShowHeader):
                    _view.ShowHeader = _model.ShowHeader;
                    break;
                case nameof(DataFilterModel.ShowClearFilterButtons):
                    _view.SetClearFilterButtonsVisible(_model.ShowClearFilterButtons);
                    break;
                case nameof(DataFilterModel.AutoWidthMode):
                    _view.SetAutoWidthMode(_model.AutoWidthMode);
                    break;
            }
        }

        private readonly ImageWorkerService _glyphs;

        public void ApplyStyle(bool themeApplied)
        {
            _view.ApplyStyle(_themeProvider, themeApplied);
        }

        public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor)
        {
            return _glyphs.GetImage(glyph, backColor, borderColor, innerColor);
        }
    }
}
