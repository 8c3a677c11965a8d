// Written from its caller (203's PrintManager): a printed page of the OLAP report, with a header and a footer of three
// texts each (left, centre, right), each over or under an optional separator line, and the page's content (a page
// image of the grid or the chart) between them. No part holds this edition's print page (219's PrintPageTemplate is
// the Gantt view's own; 014's is the newer pivot's, in its own namespace); its look is built in code on WPF's
// ContentControl. The content is scaled into the page as Stretch says.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// A page of a printed OLAP report: header, content and footer.
    /// </summary>
    public class PrintPageTemplate : ContentControl
    {
        public static readonly DependencyProperty HeaderLeftProperty = DependencyProperty.Register("HeaderLeft", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty HeaderCenterProperty = DependencyProperty.Register("HeaderCenter", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty HeaderRightProperty = DependencyProperty.Register("HeaderRight", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty FooterLeftProperty = DependencyProperty.Register("FooterLeft", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty FooterCenterProperty = DependencyProperty.Register("FooterCenter", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty FooterRightProperty = DependencyProperty.Register("FooterRight", typeof(string), typeof(PrintPageTemplate));
        public static readonly DependencyProperty ShowHeaderSeparatorProperty = DependencyProperty.Register("ShowHeaderSeparator", typeof(bool), typeof(PrintPageTemplate), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowFooterSeparatorProperty = DependencyProperty.Register("ShowFooterSeparator", typeof(bool), typeof(PrintPageTemplate), new PropertyMetadata(false));
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch", typeof(Stretch), typeof(PrintPageTemplate), new PropertyMetadata(Stretch.None));

        public PrintPageTemplate()
        {
            Template = CreateTemplate();
        }

        /// <summary>Gets or sets the text at the left of the page header.</summary>
        public string HeaderLeft { get { return (string)GetValue(HeaderLeftProperty); } set { SetValue(HeaderLeftProperty, value); } }
        /// <summary>Gets or sets the text at the centre of the page header.</summary>
        public string HeaderCenter { get { return (string)GetValue(HeaderCenterProperty); } set { SetValue(HeaderCenterProperty, value); } }
        /// <summary>Gets or sets the text at the right of the page header.</summary>
        public string HeaderRight { get { return (string)GetValue(HeaderRightProperty); } set { SetValue(HeaderRightProperty, value); } }
        /// <summary>Gets or sets the text at the left of the page footer.</summary>
        public string FooterLeft { get { return (string)GetValue(FooterLeftProperty); } set { SetValue(FooterLeftProperty, value); } }
        /// <summary>Gets or sets the text at the centre of the page footer.</summary>
        public string FooterCenter { get { return (string)GetValue(FooterCenterProperty); } set { SetValue(FooterCenterProperty, value); } }
        /// <summary>Gets or sets the text at the right of the page footer.</summary>
        public string FooterRight { get { return (string)GetValue(FooterRightProperty); } set { SetValue(FooterRightProperty, value); } }
        /// <summary>Gets or sets whether a line separates the header from the content.</summary>
        public bool ShowHeaderSeparator { get { return (bool)GetValue(ShowHeaderSeparatorProperty); } set { SetValue(ShowHeaderSeparatorProperty, value); } }
        /// <summary>Gets or sets whether a line separates the footer from the content.</summary>
        public bool ShowFooterSeparator { get { return (bool)GetValue(ShowFooterSeparatorProperty); } set { SetValue(ShowFooterSeparatorProperty, value); } }
        /// <summary>Gets or sets how the content is scaled into the space between header and footer.</summary>
        public Stretch Stretch { get { return (Stretch)GetValue(StretchProperty); } set { SetValue(StretchProperty, value); } }

        // DockPanel: header (three texts), its separator, footer (three texts), its separator, and the content filling
        // the rest, scaled by a Viewbox as Stretch says; the control's Padding is kept round the whole page.
        static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.SetValue(FrameworkElement.MarginProperty, new TemplateBindingExtension(PaddingProperty));
            root.AppendChild(CreateLine(HeaderLeftProperty, HeaderCenterProperty, HeaderRightProperty, Dock.Top));
            root.AppendChild(CreateSeparator(ShowHeaderSeparatorProperty, Dock.Top));
            root.AppendChild(CreateLine(FooterLeftProperty, FooterCenterProperty, FooterRightProperty, Dock.Bottom));
            root.AppendChild(CreateSeparator(ShowFooterSeparatorProperty, Dock.Bottom));
            var viewbox = new FrameworkElementFactory(typeof(Viewbox));
            viewbox.SetValue(Viewbox.StretchProperty, new TemplateBindingExtension(StretchProperty));
            viewbox.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            root.AppendChild(viewbox);
            return new ControlTemplate(typeof(PrintPageTemplate)) { VisualTree = root };
        }

        static FrameworkElementFactory CreateLine(DependencyProperty left, DependencyProperty center, DependencyProperty right, Dock dock)
        {
            var line = new FrameworkElementFactory(typeof(System.Windows.Controls.Grid));
            line.SetValue(DockPanel.DockProperty, dock);
            line.AppendChild(CreateText(left, HorizontalAlignment.Left));
            line.AppendChild(CreateText(center, HorizontalAlignment.Center));
            line.AppendChild(CreateText(right, HorizontalAlignment.Right));
            return line;
        }

        static FrameworkElementFactory CreateText(DependencyProperty property, HorizontalAlignment alignment)
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(property));
            text.SetValue(HorizontalAlignmentProperty, alignment);
            return text;
        }

        static FrameworkElementFactory CreateSeparator(DependencyProperty show, Dock dock)
        {
            var separator = new FrameworkElementFactory(typeof(Border));
            separator.SetValue(DockPanel.DockProperty, dock);
            separator.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 0, 1));
            separator.SetValue(Border.BorderBrushProperty, Brushes.Black);
            separator.SetValue(Border.MarginProperty, new Thickness(0, 2, 0, 2));
            separator.SetBinding(VisibilityProperty, new Binding(show.Name)
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter(),
            });
            return separator;
        }
    }
}
