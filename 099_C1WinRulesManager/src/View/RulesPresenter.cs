/*
 * Connects a rules model, view and theme provider: the constructor pushes the current theme into
 * the view, then subscribes so theme changes restyle the view, model property changes refresh it,
 * and view tooltip requests are passed on to the model. Disposal only unsubscribes these handlers
 * and disposes none of the three objects.
 */
using System;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Model;
using System.ComponentModel;

namespace C1.Win.RulesManager.View
{
    internal class RulesPresenter : IDisposable
    {
        private IRulesModel _model;
        private IRulesView _view;
        private RulesThemeProvider _themeProvider;

        public RulesPresenter(IRulesModel model, IRulesView view, RulesThemeProvider themeProvider)
        {
            _model = model;
            _view = view;
            _themeProvider = themeProvider;
            ApplyStyle();
            _model.PropertyChanged += OnModelChanged;
            _view.BeforeTooltipShow += OnBeforeTooltipShow;
            _themeProvider.PropertyChanged += OnThemeChanged;
        }

        private void ApplyStyle()
        {
            // The cast throws if CurrentTheme is not a RulesManagerStyles; a null theme passes
            // through as null.
            _view.ApplyStyle((RulesManagerStyles)_themeProvider.CurrentTheme);
        }

        private void OnThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyStyle();
        }

        private void OnBeforeTooltipShow(object sender, BeforeTooltipShowEventArgs e)
        {
            _model?.RaiseBeforeTooltipShow(e);
        }

        private void OnModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Sources change reloads the data without the plain Update call; any other name only
            // updates, and an empty or null name, which by convention means all properties
            // changed, reloads the data first.
            if (e.PropertyName == "Sources")
            {
                _view.UpdateData();
            }
            else
            {
                if (string.IsNullOrEmpty(e.PropertyName))
                {
                    _view.UpdateData();
                }

                _view.Update();
            }
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed state (managed objects).
                if (_model?.Rules != null)
                {
                    // The model handler is removed only when both the model and its Rules are
                    // non-null.
                    _model.PropertyChanged -= OnModelChanged;
                }

                if (_view != null)
                {
                    _view.BeforeTooltipShow -= OnBeforeTooltipShow;
                }

                if (_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= OnThemeChanged;
                }
            }
        }

        #endregion IDisposable
    }
}
