// WPF edition of the core's icon template (180's loads WinUI's SVG icon files by ms-appx URI, which WPF has
// not, and types its ready-made icons as DataTemplate where the WPF controls take C1IconTemplate). The
// ready-made icons the WPF controls use are path icons, drawn on a 16 x 16 box.
using System;
using System.Windows;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Represents a template for a <see cref="C1Icon"/>.
    /// </summary>
    public partial class C1IconTemplate : DataTemplate
    {
        private Func<C1Icon> _createIcon;

        public C1IconTemplate()
        {
        }

        public C1IconTemplate(Func<C1Icon> createIcon)
        {
            _createIcon = createIcon;
        }

        /// <summary>
        /// A template built with a factory uses it; otherwise the icon is created from the template's content.
        /// </summary>
        public C1Icon CreateIcon()
        {
            return _createIcon != null ? _createIcon() : this.CreateContent<C1Icon>();
        }

        /// <summary>
        /// A template whose content is a path icon with the given data.
        /// </summary>
        internal static C1IconTemplate CreatePathIconTemplate(string data)
        {
            var factory = new FrameworkElementFactory(typeof(C1PathIcon));
            factory.SetValue(C1PathIcon.DataProperty, data);
            factory.SetValue(C1VectorIcon.ViewBoxProperty, new Rect(0, 0, 16, 16));
            return new C1IconTemplate() { VisualTree = factory };
        }

        /// <summary>
        /// A chevron pointing left.
        /// </summary>
        public static C1IconTemplate ChevronLeft { get; private set; } = CreatePathIconTemplate("M10.6,2 L11.7,3.1 L6.8,8 L11.7,12.9 L10.6,14 L4.6,8 Z");

        /// <summary>
        /// A chevron pointing right.
        /// </summary>
        public static C1IconTemplate ChevronRight { get; private set; } = CreatePathIconTemplate("M5.4,2 L4.3,3.1 L9.2,8 L4.3,12.9 L5.4,14 L11.4,8 Z");

        /// <summary>
        /// A chevron pointing down.
        /// </summary>
        public static C1IconTemplate ChevronDown { get; private set; } = CreatePathIconTemplate("M2,5.4 L3.1,4.3 L8,9.2 L12.9,4.3 L14,5.4 L8,11.4 Z");

        /// <summary>
        /// Three dots in a row.
        /// </summary>
        public static C1IconTemplate ThreeDotsHorizontal { get; private set; } = CreatePathIconTemplate(
            "M2,8 A1.5,1.5 0 1 1 5,8 A1.5,1.5 0 1 1 2,8 Z M6.5,8 A1.5,1.5 0 1 1 9.5,8 A1.5,1.5 0 1 1 6.5,8 Z M11,8 A1.5,1.5 0 1 1 14,8 A1.5,1.5 0 1 1 11,8 Z");
    }
}
