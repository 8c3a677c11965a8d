// The older core's helper class that 203's WPF controls call (as Util and, from the panel, Extended.Util), which no
// part holds; written from its callers: the brushes of a modal window's backdrop and of a box with a bad value, the
// nearest ancestor of a type, an enum's values and the type code of a field's type.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Extended
{
    internal static class Util
    {
        private static Brush _modalBackground;
        private static Brush _errorBrush;

        /// <summary>
        /// Gets the brush laid over the application behind a modal window.
        /// </summary>
        internal static Brush ModalBackground
        {
            get
            {
                if (_modalBackground == null)
                {
                    var brush = new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0));
                    brush.Freeze();
                    _modalBackground = brush;
                }
                return _modalBackground;
            }
        }

        /// <summary>
        /// Gets the background brush of a box whose text is not a valid value.
        /// </summary>
        internal static Brush ErrorBrush
        {
            get
            {
                if (_errorBrush == null)
                {
                    var brush = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xC0, 0xC0));
                    brush.Freeze();
                    _errorBrush = brush;
                }
                return _errorBrush;
            }
        }

        /// <summary>
        /// Returns the element itself when it is a <typeparamref name="T"/>, else its nearest ancestor (in the visual
        /// tree, or the logical tree where it has no visual parent) that is one; null when there is none.
        /// </summary>
        internal static T FindAncestorOrSelf<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null)
            {
                if (element is T found)
                {
                    return found;
                }
                DependencyObject parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(element)
                    : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        /// <summary>
        /// Returns the values of an enum type, in the order of their numbers.
        /// </summary>
        internal static IEnumerable GetEnumValues(Type enumType)
        {
            return Enum.GetValues(enumType);
        }

        /// <summary>
        /// Returns the type code of a type, of its underlying type for a nullable type.
        /// </summary>
        internal static TypeCode GetTypeCode(Type type)
        {
            return Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type);
        }
    }
}
