/*
 * Supplies theme-dependent brushes and a dark-theme flag for controls, one instance per
 * FrameworkElement or a shared application-wide instance. ForContext hands out instances: a null
 * context maps to the shared ApplicationTheme, and any other element gets its own instance from a
 * weak table. Each brush is produced by a private Get method wrapped in a Lazy, so it is computed
 * on first read and then kept for the life of that instance. Some brushes are built from others
 * (cursor from selection and background, header foreground from foreground), so their first read
 * also forces those values. All resource lookups go through Application.Current.Resources,
 * whatever the context.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;
using Windows.UI;

#nullable enable
#pragma warning disable CS8618

namespace C1.WinUI.Core
{
    /// <summary>
    /// Wraps a FrameworkElement to provide utilities that depend on the current theme.
    /// Allows for both the global application theme and local themes set around dialogs.
    /// </summary>
    internal class ThemeEx
    {
        /// <summary>
        /// Each Lazy is evaluated at most once, so a theme change after the first read is not seen
        /// by this instance. A factory that read its own Lazy would make Lazy throw, so
        /// dependencies between the Get methods must stay acyclic.
        /// </summary>
        private Lazy<bool> _isDark;
        private Lazy<Brush> _backgroundBrush;
        private Lazy<Brush> _foregroundBrush;
        private Lazy<Brush> _accentBackgroundBrush;
        private Lazy<Brush> _accentForegroundBrush;
        private Lazy<Brush> _selectionBackgroundBrush;
        private Lazy<Brush> _selectionForegroundBrush;
        private Lazy<Brush> _cursorBackgroundBrush;
        private Lazy<Brush> _editorBackgroundBrush;
        private Lazy<Brush> _editorForegroundBrush;
        private Lazy<Brush> _headerBackgroundBrush;
        private Lazy<Brush> _headerForegroundBrush;
        private Lazy<Brush> _borderBrush;
        private Lazy<Brush> _secondBackgroundBrush;
        /// <summary>
        /// Null for the shared application instance; otherwise the element this instance was
        /// created for.
        /// </summary>
        private FrameworkElement? _context;

        internal static ThemeEx ApplicationTheme { get; private set; } = new ThemeEx();
        /// <summary>
        /// One instance per element; the entries are weak, so each goes with its element.
        /// </summary>
        private static System.Runtime.CompilerServices.ConditionalWeakTable<FrameworkElement, ThemeEx> _themes = new();

        /// <summary>
        /// Get the context to use to look up theme resources. Defaults to application context if not applicable.
        /// </summary>
        internal FrameworkElement Context
        {
            get
            {
                if (_context != null)
                {
                    return _context;
                }
                else
                {
                    // ApplicationContext is null, so an instance without an element also returns
                    // null here.
                    return ApplicationContext;
                }
            }
        }

        /// <summary>
        /// Reached only through ForContext, which supplies a non-null element.
        /// </summary>
        private ThemeEx(FrameworkElement? context)
        {
            _context = context;
            InitializeModel();
        }

        internal static FrameworkElement? ApplicationContext
        {
            get
            {
                return null;
            }
        }

        public static ThemeEx ForContext(FrameworkElement? context)
        {
            // ApplicationContext is always null, so a null argument stays null and takes the
            // shared instance.
            context = context ?? ApplicationContext;
            if (context == null)
            {
                return ThemeEx.ApplicationTheme;
            }

            // GetValue runs the factory only when the element has no entry yet, so repeated calls
            // for one element return the same instance and its cached brushes.
            return _themes.GetValue(context, c => new ThemeEx(c));
        }

        /// <summary>
        /// Public parameterless constructor; the instance has no element, so Context falls back to
        /// ApplicationContext.
        /// </summary>
        public ThemeEx()
        {
            InitializeModel();
        }

        /// <summary>
        /// Only wraps the factories; no resource is read until a property is first accessed.
        /// </summary>
        private void InitializeModel()
        {
            _isDark = new(GetIsDark);
            _backgroundBrush = new(GetBackgroundBrush);
            _foregroundBrush = new(GetForegroundBrush);
            _accentBackgroundBrush = new(GetAccentBackgroundBrush);
            _accentForegroundBrush = new(GetAccentForegroundBrush);
            _selectionBackgroundBrush = new(GetSelectionBackgroundBrush);
            _selectionForegroundBrush = new(GetSelectionForegroundBrush);
            _cursorBackgroundBrush = new(GetCursorBackgroundBrush);
            _editorBackgroundBrush = new(GetEditorBackgroundBrush);
            _editorForegroundBrush = new(GetEditorForegroundBrush);
            _headerBackgroundBrush = new(GetHeaderBackgroundBrush);
            _headerForegroundBrush = new(GetHeaderForegroundBrush);
            _borderBrush = new(GetBorderBrush);
            _secondBackgroundBrush = new(GetSecondBackgroundBrush);
        }

        /// <summary>
        /// Returns whether the application requests the dark theme.
        /// </summary>
        public bool IsDark { get { return _isDark.Value; } }
        public Brush BackgroundBrush { get { return _backgroundBrush.Value; } }
        public Brush ForegroundBrush { get { return _foregroundBrush.Value; } }
        public Brush AccentBackground { get { return _accentBackgroundBrush.Value; } }
        public Brush AccentForeground { get { return _accentForegroundBrush.Value; } }
        public Brush SelectionBackgroundBrush { get { return _selectionBackgroundBrush.Value; } }
        public Brush SelectionForegroundBrush { get { return _selectionForegroundBrush.Value; } }
        public Brush CursorBackgroundBrush { get { return _cursorBackgroundBrush.Value; } }
        public Brush CursorForegroundBrush { get { return ForegroundBrush; } }
        public Brush EditorBackgroundBrush { get { return _editorBackgroundBrush.Value; } }
        public Brush EditorForegroundBrush { get { return _editorForegroundBrush.Value; } }
        public Brush HeaderBackgroundBrush { get { return _headerBackgroundBrush.Value; } }
        public Brush HeaderForegroundBrush { get { return _headerForegroundBrush.Value; } }
        public Brush BorderBrush { get { return _borderBrush.Value; } }
        public Brush SecondBackgroundBrush { get { return _secondBackgroundBrush.Value; } }

        /// <summary>
        /// Reads the application-wide requested theme, not any theme set locally on Context.
        /// </summary>
        private bool GetIsDark()
        {
            return (Application.Current.RequestedTheme == Microsoft.UI.Xaml.ApplicationTheme.Dark);
        }

        private Brush? GetBackgroundBrush()
        {
            return GetResource("ApplicationPageBackgroundThemeBrush") as Brush;
        }

        private Brush? GetForegroundBrush()
        {
            return GetResource("ApplicationForegroundThemeBrush") as Brush;
        }

        private Brush? GetAccentBackgroundBrush()
        {
            // The resource is unboxed straight to Color, so a missing or null entry throws here
            // rather than yielding null.
            return new SolidColorBrush((Windows.UI.Color)GetResource("SystemAccentColor"));
        }

        private Brush? GetAccentForegroundBrush()
        {
            return new SolidColorBrush(Colors.White);
        }

        private Brush? GetSelectionBackgroundBrush()
        {
            return (Microsoft.UI.Xaml.Media.Brush)GetResource("SystemControlHighlightListAccentLowBrush");
        }

        private Brush? GetSelectionForegroundBrush()
        {
            return (Microsoft.UI.Xaml.Media.Brush)GetResource("SystemControlForegroundBaseHighBrush");
        }

        /// <summary>
        /// Reading this forces both SelectionBackgroundBrush and BackgroundBrush to be computed
        /// first; 0.6 is the weight passed to BrushEx.Blend.
        /// </summary>
        private Brush? GetCursorBackgroundBrush()
        {
            return BrushEx.Blend(SelectionBackgroundBrush, this.BackgroundBrush, 0.6);
        }

        private Brush? GetEditorBackgroundBrush()
        {
            return new SolidColorBrush(Colors.White);
        }

        private Brush? GetEditorForegroundBrush()
        {
            return new SolidColorBrush(Colors.Black);
        }

        private Brush? GetHeaderBackgroundBrush()
        {
            // Fixed opaque colors chosen by IsDark: RGB 21,21,22 for dark, 239,239,243 for light.
            return IsDark ?
                ColorEx.FromArgb(255, 21, 21, 22).ToSolidBrush() :
                ColorEx.FromArgb(255, 239, 239, 243).ToSolidBrush();
        }

        private Brush? GetHeaderForegroundBrush()
        {
            // Derived from ForegroundBrush with alpha 153 out of 255, about 60 percent opacity.
            return ForegroundBrush.WithAlpha(153);
        }

        private Brush? GetBorderBrush()
        {
            return IsDark ?
                ColorEx.FromArgb(255, 38, 38, 38).ToSolidBrush() :
                ColorEx.FromArgb(255, 199, 199, 204).ToSolidBrush();
        }

        private Brush? GetSecondBackgroundBrush()
        {
            // The pattern match returns null when the entry is not a Color, unlike
            // GetAccentBackgroundBrush which would throw.
            return GetResource("SystemBaseLowColor") is Windows.UI.Color color ? new SolidColorBrush(color) : null;
        }


        /// <summary>
        /// Always reads the application resources; the element in Context is not consulted.
        /// </summary>
        private object GetResource(string resourceKey)
        {
            return Application.Current.Resources[resourceKey];
        }
    }
}
