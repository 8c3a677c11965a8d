/*
 * Exposes the current and default themes, accepts a new theme as an untyped object, and reports
 * property changes and disposal.
 */
using System;
using System.ComponentModel;
using C1.Win.Themes;

namespace C1.Win.Input.DbNavigator.Themes
{
    internal interface IThemeProvider : INotifyPropertyChanged, IDisposable
    {
        BaseStyle CurrentTheme { get; }
        BaseStyle DefaultTheme { get; }
        bool IsDisposed { get; }

        void ApplyTheme(object newTheme);
    }
}
