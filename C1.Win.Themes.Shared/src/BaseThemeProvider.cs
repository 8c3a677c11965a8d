using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Themes
{
    /// <summary>
    /// Holds a control's current theme and its default theme (both made by CreateEmptyTheme),
    /// and fills the current theme from a theme object given to ApplyTheme.
    /// </summary>
    public abstract class BaseThemeProvider : INotifyPropertyChanged, IDisposable
    {
        private BaseStyle _current, _default;

        protected BaseThemeProvider(Control control)
        {
            Control = control;
        }

        /// <summary>A provider whose control is set afterwards (the input editors set it to themselves).</summary>
        protected BaseThemeProvider()
        {
        }

        public Control Control { get; set; }

        protected abstract BaseStyle CreateEmptyTheme();

        public BaseStyle DefaultTheme => _default ?? (_default = CreateEmptyTheme());

        public BaseStyle CurrentTheme
        {
            get
            {
                if (_current == null)
                {
                    _current = CreateEmptyTheme();
                    _current.PropertyChanged += OnCurrentThemeChanged;
                }
                return _current;
            }
        }

        /// <summary>The theme object last applied, or null.</summary>
        public object Theme { get; private set; }

        public bool IsDisposed { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private int _updateCount;
        private bool _changedInUpdate;

        /// <summary>Holds the change notices back until the matching EndUpdate, which raises one.</summary>
        public void BeginUpdate() => _updateCount++;

        public void EndUpdate()
        {
            if (--_updateCount == 0 && _changedInUpdate)
            {
                _changedInUpdate = false;
                OnCurrentThemeChanged(this, null);
            }
        }

        private void OnCurrentThemeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_updateCount > 0)
            {
                _changedInUpdate = true;
                return;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentTheme)));
        }

        /// <summary>
        /// Resets the current theme to the default one, then takes every value that the theme
        /// object holds under the Root path (Root\Style\...\Property); null only resets.
        /// </summary>
        public void ApplyTheme(object theme)
        {
            Theme = theme;
            var current = CurrentTheme;
            current.PropertyChanged -= OnCurrentThemeChanged;
            try
            {
                current.Reset();
                if (theme != null)
                    Read(new ThemeReader(theme), current, current.Root);
            }
            finally
            {
                current.PropertyChanged += OnCurrentThemeChanged;
            }
            OnCurrentThemeChanged(this, null);
        }

        private static void Read(ThemeReader theme, StyledPropertyCollection style, string path)
        {
            foreach (var name in new System.Collections.Generic.List<string>(style.PropertyNames))
            {
                string p = string.IsNullOrEmpty(path) ? name : path + "\\" + name;
                object value;
                if (style.TryGetProperty(out value, name) && value is StyledPropertyCollection nested && nested.Owner == style)
                {
                    Read(theme, nested, p);
                    continue;
                }
                if (theme.TryGet(p, style.GetPropertyType(name), out value))
                    style.SetProperty(value, name);
            }
        }

        /// <summary>The theme object last applied, for providers that pass it on.</summary>
        protected internal object InnerTheme => Theme;

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_current != null)
                _current.PropertyChanged -= OnCurrentThemeChanged;
            _current?.Dispose();
            _default?.Dispose();
        }

        /// <summary>Reads typed values by path from a theme object through its public getters.</summary>
        private class ThemeReader
        {
            private readonly object _theme;
            private readonly Type _type;

            public ThemeReader(object theme)
            {
                _theme = theme;
                _type = theme.GetType();
            }

            private object Call(string method, string path)
            {
                var m = _type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
                return m?.Invoke(_theme, new object[] { path });
            }

            public bool TryGet(string path, Type type, out object value)
            {
                value = null;
                if (!(Call("HasValue", path) is bool has) || !has)
                    return false;
                if (type == typeof(Color)) value = Call("GetColor", path);
                else if (type == typeof(int)) value = Call("GetInt", path);
                else if (type == typeof(bool)) value = Call("GetBool", path);
                else if (type == typeof(double)) value = Call("GetDouble", path);
                else if (type == typeof(string)) value = Call("GetString", path);
                else if (type == typeof(Font)) value = Call("GetFont", path);
                else if (type == typeof(Image)) value = Call("GetImage", path);
                else if (type == typeof(Thickness) || type == typeof(Padding))
                {
                    if (Call("GetThickness", path) is Padding pad)
                        value = type == typeof(Padding) ? (object)pad : (Thickness)pad;
                }
                else if (type.IsEnum && Call("GetEnumStr", path) is string s)
                {
                    try { value = Enum.Parse(type, s, true); }
                    catch (ArgumentException) { }
                }
                return value != null && type.IsInstanceOfType(value);
            }
        }
    }
}
