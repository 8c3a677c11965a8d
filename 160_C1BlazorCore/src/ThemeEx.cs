/*
 * Supplies the colors that controls draw with: one ThemeEx per context object, plus a shared
 * instance used when no context is given. Each color is computed on first read through a Lazy
 * field and then kept for the life of that instance. Several colors are built from others, such as
 * the cursor background from the selection background and the header text from the foreground, so
 * reading one may compute another first. The dark flag reads false here, so every dark or light
 * choice takes its light branch.
 */
using System;
using System.Collections.Generic;

namespace C1.Blazor.Core
{
    internal class ThemeEx
    {
        /// <summary>
        /// Each Lazy is created by InitializeModel. Reading a property before that would
        /// dereference null, which is why both constructors call it first.
        /// </summary>
        private Lazy<bool> _isDark;
        private Lazy<C1Color> _backgroundBrush;
        private Lazy<C1Color> _foregroundBrush;
        private Lazy<C1Color> _accentBackgroundBrush;
        private Lazy<C1Color> _accentForegroundBrush;
        private Lazy<C1Color> _selectionBackgroundBrush;
        private Lazy<C1Color> _selectionForegroundBrush;
        private Lazy<C1Color> _cursorBackgroundBrush;
        private Lazy<C1Color> _editorBackgroundBrush;
        private Lazy<C1Color> _editorForegroundBrush;
        private Lazy<C1Color> _headerBackgroundBrush;
        private Lazy<C1Color> _headerForegroundBrush;
        private Lazy<C1Color> _borderBrush;
        private Lazy<C1Color> _secondBackgroundBrush;

        /// <summary>
        /// Shared by every caller and keyed by the context object. The entries are weak, so each
        /// goes with its context.
        /// </summary>
        private static System.Runtime.CompilerServices.ConditionalWeakTable<object, ThemeEx> _themes = new System.Runtime.CompilerServices.ConditionalWeakTable<object, ThemeEx>();

        /// <summary>
        /// ForContext returns this instance whenever the context resolves to null. It is built with
        /// the public constructor, so it has no context of its own.
        /// </summary>
        internal static ThemeEx ApplicationTheme { get; private set; } = new ThemeEx();

        private object _context;

        /// <summary>
        /// Only ForContext calls this, through the weak table, so each context object gets one
        /// instance.
        /// </summary>
        private ThemeEx(object context)
        {
            _context = context;

            InitializeModel();
        }

        /// <summary>
        /// Falls back to ApplicationContext, which is null, so the application-wide instance
        /// reports a null context.
        /// </summary>
        internal object Context
        {
            get
            {
                if (_context != null)
                {
                    return _context;
                }

                return ApplicationContext;
            }
        }
        internal static object ApplicationContext
        {
            get
            {
                return null;
            }
        }

        public static ThemeEx ForContext(object context)
        {
            // ApplicationContext is null, so a null argument stays null and leads straight to
            // ApplicationTheme.
            context = context ?? ApplicationContext;

            if (context == null)
            {
                return ApplicationTheme;
            }

            // GetValue runs the factory only when the key is absent, so repeated calls with the
            // same object return the same instance.
            return _themes.GetValue(context, c => new ThemeEx(c));
        }

        public ThemeEx()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            // A Lazy built from a factory with no mode argument is thread-safe, so each value is
            // computed once even with concurrent readers.
            _isDark = new Lazy<bool>(GetIsDark);
            _backgroundBrush = new Lazy<C1Color>(GetBackgroundBrush);
            _foregroundBrush = new Lazy<C1Color>(GetForegroundBrush);
            _accentBackgroundBrush = new Lazy<C1Color>(GetAccentBackgroundBrush);
            _accentForegroundBrush = new Lazy<C1Color>(GetAccentForegroundBrush);
            _selectionBackgroundBrush = new Lazy<C1Color>(GetSelectionBackgroundBrush);
            _selectionForegroundBrush = new Lazy<C1Color>(GetSelectionForegroundBrush);
            _cursorBackgroundBrush = new Lazy<C1Color>(GetCursorBackgroundBrush);
            _editorBackgroundBrush = new Lazy<C1Color>(GetEditorBackgroundBrush);
            _editorForegroundBrush = new Lazy<C1Color>(GetEditorForegroundBrush);
            _headerBackgroundBrush = new Lazy<C1Color>(GetHeaderBackgroundBrush);
            _headerForegroundBrush = new Lazy<C1Color>(GetHeaderForegroundBrush);
            _borderBrush = new Lazy<C1Color>(GetBorderBrush);
            _secondBackgroundBrush = new Lazy<C1Color>(GetSecondBackgroundBrush);
        }

        public bool IsDark => _isDark.Value;

        /// <summary>
        /// Unlike the other colors, the two disabled colors are parsed anew on every read rather
        /// than cached.
        /// </summary>
        public C1Color DisabledBackgroundBrush => C1Color.Parse("#f1f1f1");

        public C1Color DisabledTextBrush => C1Color.Parse("#777777");

        /// <summary>
        /// Gets the brush in the current theme's background color.
        /// </summary>
        public C1Color BackgroundBrush => _backgroundBrush.Value;

        /// <summary>
        /// Gets the brush in the current theme's foreground color.
        /// </summary>
        public C1Color ForegroundBrush => _foregroundBrush.Value;

        /// <summary>
        /// Gets the accent background color in current theme.
        /// </summary>
        public C1Color AccentBackground => _accentBackgroundBrush.Value;

        /// <summary>
        /// Gets the accent color in current theme.
        /// </summary>
        public C1Color AccentForeground => _accentForegroundBrush.Value;

        public C1Color SelectionBackgroundBrush => _selectionBackgroundBrush.Value;
        public C1Color SelectionForegroundBrush => _selectionForegroundBrush.Value;
        public C1Color CursorBackgroundBrush => _cursorBackgroundBrush.Value;
        /// <summary>
        /// Shares the foreground color instead of having a Lazy of its own.
        /// </summary>
        public C1Color CursorForegroundBrush => ForegroundBrush;
        public C1Color EditorBackgroundBrush => _editorBackgroundBrush.Value;
        public C1Color EditorForegroundBrush => _editorForegroundBrush.Value;
        public C1Color HeaderBackgroundBrush => _headerBackgroundBrush.Value;
        public C1Color HeaderForegroundBrush => _headerForegroundBrush.Value;
        public C1Color BorderBrush => _borderBrush.Value;

        public C1Color SecondBackgroundBrush => _secondBackgroundBrush.Value;

        /// <summary>
        /// Returns false, so HeaderBackgroundBrush, BorderBrush and SecondBackgroundBrush return
        /// their second, light-theme color.
        /// </summary>
        private bool GetIsDark()
        {
            return false;
        }

        private C1Color GetBackgroundBrush()
        {
            return ColorEx.White;
        }


        private C1Color GetForegroundBrush()
        {
            return ColorEx.Black;
        }

        private C1Color GetAccentBackgroundBrush()
        {
            return ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 212, 234, 241));
        }

        private C1Color GetAccentForegroundBrush()
        {
            return ColorEx.Black;
        }

        private C1Color GetSelectionBackgroundBrush()
        {
            return ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 224, 224, 224));
        }

        private C1Color GetSelectionForegroundBrush()
        {
            // Reads ForegroundBrush, so the foreground Lazy runs first if it has not already.
            return ForegroundBrush;
        }

        private C1Color GetCursorBackgroundBrush()
        {
            // Starts from the selection background and passes it to BrushEx.WithAlpha with 207. A
            // change to the selection color therefore also changes the cursor color.
            return BrushEx.WithAlpha(SelectionBackgroundBrush, 207);
        }

        private C1Color GetEditorBackgroundBrush()
        {
            return ColorEx.White;
        }

        private C1Color GetEditorForegroundBrush()
        {
            return ColorEx.Black;
        }

        private C1Color GetHeaderBackgroundBrush()
        {
            return IsDark ? ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 21, 21, 22)) : ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 239, 239, 243));
        }

        private C1Color GetHeaderForegroundBrush()
        {
            // Derived from the foreground through BrushEx.WithAlpha with 153, so header text
            // follows ForegroundBrush.
            return BrushEx.WithAlpha(ForegroundBrush, 153);
        }

        private C1Color GetBorderBrush()
        {
            return IsDark ? ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 38, 38, 38)) : ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 199, 199, 204));
        }

        private C1Color GetSecondBackgroundBrush()
        {
            return IsDark ? ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 169, 169, 169)) : ColorEx.ToSolidBrush(ColorEx.FromArgb(255, 211, 211, 211));
        }
    }
}
