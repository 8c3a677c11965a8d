using System;
using C1.Win.Themes.Shared;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
	/// <summary>
	/// Represents a class that apply styles to UI (C1RulesManager control).
	/// </summary>
	internal class RulesPresenter : IDisposable
	{
		#region fields
		private readonly RulesModel _model;
		private readonly IRulesView _view;
		private readonly RulesThemeProvider _themeProvider;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of RulesPresenter class.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="view">The view.</param>
		/// <param name="provider">The theme provider with styles to apply.</param>
		public RulesPresenter(RulesModel model, IRulesView view, RulesThemeProvider provider)
		{
			_model = model;
			_view = view;
			_themeProvider = provider;
            
			// Applies the current styles at once, then follows later style changes.
			Init();
		}
		#endregion
		#region fuctional

		private void Init()
		{
			ApplyStyles();
			_themeProvider.StylesChanged += OnStylesChanged;
		}

		private void ApplyStyles()
		{
			if (_themeProvider == null)
				return;

			RulesManagerStyles style = _themeProvider.CurrentTheme as RulesManagerStyles;

			if (style != null)
			{
                // Replaces the default rule with a fresh one taking the theme's default color as
                // background.
                _model.DefaultRule = new Rule() { Style = new StyleSettings() { Background = style.DefaultColor } };
            }
		}

		#endregion
		#region event handlers

		private void OnStylesChanged(object sender, EventArgs e)
		{
			ApplyStyles();
		}

        #endregion

        #region Dispose
        public void Dispose()
        {
            if (_themeProvider != null)
            {
                // The provider is disposed here, and the control's own Dispose disposes it again.
                _themeProvider.Dispose();
                _themeProvider.StylesChanged -= OnStylesChanged;
            }
        }
        #endregion
    }
}
