/*
 * Base view that owns a registry of named Style objects and its own Style, and disposes both.
 * Subclasses fill the registry with CreateStyle while applying a theme, then read it with GetStyle
 * from their GetActualStyle overrides. Because GetStyle does not create entries, ApplyStyle has to
 * run before any lookup.
 */
using System;
using System.Collections.Generic;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Themes;

namespace C1.Win.Input.Base.Views
{
    public abstract class InputPanel : DockPanel, IInputView, IDisposable
    {
        /// <summary>
        /// Owned by the panel: each entry is disposed and the map cleared on Dispose.
        /// </summary>
        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();

        protected InputPanel()
        {
        }

        protected bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The IsDisposed check makes a second call a no-op. Managed styles and children are
        /// released only when disposing is true, but the flag is set in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            if (disposing)
            {
                foreach (Style style in _styles.Values)
                {
                    style.Dispose();
                }

                _styles.Clear();
                Children.Clear();
                Style?.Dispose();
            }

            IsDisposed = true;
        }

        /// <summary>
        /// False unless the host is a GaldaZoControl; otherwise that control's GetShowFocusCues
        /// decides.
        /// </summary>
        protected bool ShowFocusCues
        {
            get
            {
                var control = HostControl as GaldaZoControl;
                return control != null && control.GetShowFocusCues();
            }
        }

        /// <summary>
        /// Creates the panel Style only on the first call, and on every call marks the panel dirty
        /// so the next layout runs again.
        /// </summary>
        public virtual void ApplyStyle(BaseStyle currentStyle)
        {
            if (Style == null)
                Style = new Style(this);
            SetDirty(true);
        }

        /// <summary>
        /// Returns null here; subclasses override it to choose a style by name and state.
        /// </summary>
        protected virtual Style GetActualStyle(string ownerName)
        {
            return null;
        }

        /// <summary>
        /// By default the target element is ignored and the lookup goes by name only.
        /// </summary>
        protected virtual Style GetActualStyle(string ownerName, Element targetElement)
        {
            return GetActualStyle(ownerName);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name never passed to CreateStyle.
        /// </summary>
        protected Style GetStyle(string name)
        {
            return _styles[name];
        }

        /// <summary>
        /// Get-or-add: a repeated name returns the existing Style, so re-applying a theme updates
        /// the same object instead of adding a duplicate.
        /// </summary>
        protected Style CreateStyle(string name)
        {
            if (_styles.ContainsKey(name))
                return _styles[name];
            _styles.Add(name, new Style(name));
            return _styles[name];
        }
    }
}
