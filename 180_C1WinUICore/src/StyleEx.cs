using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    internal static class StyleEx
    {
        /// <summary>
        /// Combines a set of styles with setters non-overriden by subsequent styles.
        /// </summary>
        /// <param name="style">The target style.</param>
        /// <param name="styles">The specified styles.</param>
        /// <returns>The combined style.</returns>
        public static Style Cascade(this Style style, params Style[] styles)
        {
            // A new style is built, so none of the inputs are modified; its TargetType may narrow
            // during merging.
            var result = new Style(style.TargetType);
            // Merging runs from the last style to the first and each setter replaces an earlier
            // one for the same property, so earlier styles win: for Cascade(a, b), a's setters
            // override b's.
            foreach (var s in new[] { style }.Concat(styles).Reverse())
            {
                Merge(result, s);
            }
            return result;
        }

        /// <summary>
        /// Merges styles avoiding duplications.
        /// </summary>
        /// <param name="style">The style to merge into.</param>
        /// <param name="withStyle">The provided style.</param>
        internal static void Merge(this Style style, Style withStyle)
        {
            if (withStyle == null) return;
            // The target type only narrows to a derived type; an unrelated type keeps the current
            // one.
            if (style.TargetType.IsAssignableFrom(withStyle.TargetType)) style.TargetType = withStyle.TargetType;
            if (withStyle.BasedOn != null)
            {
                // The base chain is merged first so the style's own setters replace inherited
                // ones.
                style.Merge(withStyle.BasedOn);
            }
            foreach (var setter in withStyle.Setters)
            {
                // Only Setter entries are de-duplicated; other SetterBase entries are appended as
                // they are.
                style.AddSetter(setter);
            }
        }

        /// <summary>
        /// Determines whether a style contains a setter with specified dependency property.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="dependencyProperty">The dependency property.</param>
        /// <returns>A value indicating whether the style contains a setter with specified dependency property.</returns>
        internal static bool Contains(this Style style, DependencyProperty dependencyProperty)
        {
            return style.Setters
                .OfType<Setter>()
                .Any(s => s.Property == dependencyProperty);
        }

        /// <summary>
        /// Retrieves the setter value for the specified dependency property.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="dependencyProperty">The dependency property.</param>
        /// <returns>The setter value for the specified dependency property, if the style contains a setter with specified dependency property; null otherwise.</returns>
        internal static object GetValue(this Style style, DependencyProperty dependencyProperty)
        {
            if (style != null)
            {
                var setter = style.Setters
                    .OfType<Setter>()
                    .Reverse()
                    .FirstOrDefault(s => s.Property == dependencyProperty);

                if (setter != null)
                {
                    // A setter whose value is null cannot be told apart from a missing setter.
                    return setter.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a new <see cref="Setter"/> element to the Style.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="dependencyProperty">The dependency property.</param>
        /// <param name="value">The setter value.</param>
        /// <param name="replaceExisting">
        /// Indicates whether to replace existing setter with the same dependency property.
        /// </param>
        internal static void AddSetter(this Style style, DependencyProperty dependencyProperty, object value, bool replaceExisting = true)
        {
            var setter = new Setter { Property = dependencyProperty, Value = value };
            style.AddSetter(setter, replaceExisting);
        }

        /// <summary>
        /// Adds a new <see cref="Setter"/> element to the Style.
        /// </summary>
        /// <param name="style">The style.</param>
        /// <param name="setter">The setter.</param>
        /// <param name="replaceExisting">
        /// Indicates whether to replace existing setter with the same dependency property.
        /// </param>
        internal static void AddSetter(this Style style, SetterBase setter, bool replaceExisting = true)
        {
            if (replaceExisting)
            {
                if (setter is Setter setter2)
                {
                    // The snapshot allows removal while looping; every earlier setter for the
                    // property is removed, and the new one goes to the end.
                    foreach (var setter1 in style.Setters.OfType<Setter>().ToList())
                    {
                        if (setter1.Property == setter2.Property)
                        {
                            style.Setters.Remove(setter1);
                        }
                    }
                }
            }

            style.Setters.Add(setter);
        }

        public static Brush GetBackground(this Style style)
        {
            if (GetValue(style, Control.BackgroundProperty) is Brush result)
            {
                return result;
            }

            // Panel's background is a separate property, consulted only when the Control one holds
            // no brush.
            return GetValue(style, Panel.BackgroundProperty) as Brush;
        }

        public static Brush GetForeground(this Style style)
        {
            return GetValue(style, Control.ForegroundProperty) as Brush;
        }

        public static void SetBackground(this Style style, Brush brush)
        {
            // Only the Control property is written; an existing Panel background setter stays.
            style.AddSetter(Control.BackgroundProperty, brush);
        }

        public static void SetForeground(this Style style, Brush brush)
        {
            style.AddSetter(Control.ForegroundProperty, brush);
        }

        public static void SetBorderBrush(this Style style, Brush brush)
        {
            style.AddSetter(Control.BorderBrushProperty, brush);
        }

        public static void SetBorderThickness(this Style style, Thickness thickness)
        {
            style.AddSetter(Control.BorderThicknessProperty, thickness);
        }

        public static void SetPadding(this Style style, Thickness padding)
        {
            style.AddSetter(Control.PaddingProperty, padding);
        }
    }
}
