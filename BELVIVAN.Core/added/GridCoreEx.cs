// Written for the build: the WPF forms of the core helpers the WPF grid (BELVIVAN.Grid, read from the WinUI grid
// 163/096) calls and the WPF core lacks: property-path expressions (the conversion work is the data-collection core's,
// as in 180's added/CoreEx.Grid.cs), the default-brush test as an extension, the clipboard's text (WPF's
// Clipboard), the resize cursors and the device's platform and screen density.
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Expression = System.Linq.Expressions.Expression;

namespace BELVIVAN.Core
{
    internal static class ExpressionEx
    {
        public static Expression GetPropertyPathExpression(this Expression expression, string path, bool safe)
        {
            return C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path, safe);
        }

        /// <summary>
        /// The assignment of <paramref name="value"/> (converted to the property's type) to the last property of a
        /// dotted path; null when that property can't be written.
        /// </summary>
        public static Expression GetPropertyPathSetterExpression(Expression expression, string path, Expression value)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            var lastDot = path.LastIndexOf('.');
            var owner = lastDot < 0 ? expression : C1.Core.ExpressionEx.GetPropertyPathExpression(expression, path.Substring(0, lastDot), false);
            var property = owner.Type.GetRuntimeProperty(path.Substring(lastDot + 1));
            if (property == null || !property.CanWrite || property.SetMethod == null || !property.SetMethod.IsPublic)
                return null;
            var convert = typeof(C1.Core.ObjectEx).GetRuntimeMethod(nameof(C1.Core.ObjectEx.Convert), new[] { typeof(object), typeof(Type) });
            var converted = Expression.Convert(Expression.Call(convert, Expression.Convert(value, typeof(object)), Expression.Constant(property.PropertyType)), property.PropertyType);
            return Expression.Assign(Expression.Property(owner, property), converted);
        }

        /// <summary>
        /// A function reading a dotted path of an item of <paramref name="itemType"/>; null where a step is null.
        /// </summary>
        public static Func<object, object> CreateBindingFunction(Type itemType, string bindingPath)
        {
            var item = Expression.Parameter(typeof(object), "item");
            var path = GetPropertyPathExpression(Expression.Convert(item, itemType), bindingPath, true);
            return Expression.Lambda<Func<object, object>>(Expression.Convert(path, typeof(object)), item).Compile();
        }
    }

    internal static class BrushDefaultEx
    {
        /// <summary>
        /// Whether the brush is none or the default one, which a cell leaves to its style.
        /// </summary>
        public static bool IsDefaultBrush(this Brush brush) => BrushEx.IsDefaultBrush(brush);
    }

    internal static class ClipboardEx
    {
        public static bool HasText()
        {
            return Clipboard.ContainsText();
        }

        public static string GetText()
        {
            return Clipboard.GetText();
        }

        public static void SetText(string text)
        {
            Clipboard.SetText(text);
        }

        /// <summary>
        /// The clipboard's text; null when it holds none or can't be read.
        /// </summary>
        public static Task<string> TryGetTextAsync()
        {
            try
            {
                return Task.FromResult(Clipboard.ContainsText() ? Clipboard.GetText() : null);
            }
            catch
            {
                return Task.FromResult<string>(null);
            }
        }
    }

    internal static class CursorEx
    {
        public static Cursor SizeWestEast { get; internal set; } = Cursors.SizeWE;

        public static Cursor SizeNorthSouth { get; internal set; } = Cursors.SizeNS;

        public static Cursor Arrow { get; internal set; } = Cursors.Arrow;
    }

    /// <summary>
    /// The device an element is shown on.
    /// </summary>
    internal class DeviceEx
    {
        public const string WPF = "WPF";

        readonly FrameworkElement _context;

        private DeviceEx(FrameworkElement context)
        {
            _context = context;
        }

        public static string RuntimePlatform
        {
            get { return WPF; }
        }

        public static DeviceEx ForContext(FrameworkElement context)
        {
            return new DeviceEx(context);
        }

        /// <summary>
        /// Device pixels per layout unit on the element's display (1 where the element is not shown).
        /// </summary>
        public double ScreenDensity
        {
            get { return _context != null ? VisualTreeHelper.GetDpi(_context).DpiScaleX : 1; }
        }
    }
}
