// The rules manager's theme provider; no part holds it. Written from its callers (C1RulesManager,
// RulesManagerStyles, RulesPresenter): its themes are RulesManagerStyles. The empty (default) theme
// draws text in the control's font: every style font it leaves unset is the control's default font,
// as the view measures its text with it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
    internal class RulesThemeProvider : BaseThemeProvider
    {
        public RulesThemeProvider(Control control)
            : base(control)
        {
        }

        protected override BaseStyle CreateEmptyTheme()
        {
            var theme = new RulesManagerStyles(this);
            SetDefaultFonts(theme, new HashSet<object>());
            return theme;
        }

        /// <summary>Gives every Font of the style and its sub-styles that is not set the control's default font.</summary>
        private static void SetDefaultFonts(BaseStyle style, HashSet<object> visited)
        {
            if (style == null || !visited.Add(style))
                return;
            foreach (var property in style.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                // Only the style properties this assembly declares (the theme layer's own, such as its
                // default counterpart, are not sub-styles).
                if (property.GetIndexParameters().Length != 0 || !property.CanRead || property.DeclaringType.Assembly != typeof(RulesThemeProvider).Assembly)
                    continue;
                object value;
                try
                {
                    value = property.GetValue(style, null);
                }
                catch (TargetInvocationException)
                {
                    continue;
                }
                if (property.PropertyType == typeof(Font))
                {
                    if (value == null && property.CanWrite)
                        property.SetValue(style, Control.DefaultFont, null);
                }
                else if (value is BaseStyle sub)
                {
                    SetDefaultFonts(sub, visited);
                }
            }
        }
    }
}
