// The members of RenvaLin's ISite and IC1ThemeControl interfaces, which no part holds: the view is
// the site of the components it hosts (its dialogs and storages), and a theme reaches both panes.
using System;
using System.ComponentModel;

namespace C1.Win.GanttView
{
    public partial class RenvaLin
    {
        IComponent ISite.Component
        {
            get { return this; }
        }

        bool ISite.DesignMode
        {
            get { return DesignMode; }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        /// <summary>
        /// Applies a theme (a C1Theme) to the view and both panes, or clears it when null.
        /// </summary>
        public void ThemeChanged(object newTheme)
        {
            _themeApplied = newTheme != null;
            _grid.ThemeChanged(newTheme);
            _chart.ThemeChanged(newTheme);
            if (newTheme != null)
                UpdateTheme(new C1.Win.Themes.Shared.C1ThemeProxy(newTheme));
            else
                ResetThemedFont();
            Invalidate(true);
        }

        /// <summary>
        /// Gets whether a theme is applied to the view.
        /// </summary>
        internal bool ThemeApplied
        {
            get { return _themeApplied; }
        }

        /// <summary>
        /// Drops the font an earlier theme set, when the view still uses it.
        /// </summary>
        private void ResetThemedFont()
        {
            if (_themedFont != null && Equals(Font, _themedFont))
            {
                _themedFont = null;
                base.ResetFont();
            }
            else
            {
                _themedFont = null;
            }
        }
    }
}
