// Written for the build: WPF forms of WinUI elements and members the grid's files use, which the reading step in
// BELVIVAN.Grid.csproj names as these: the hyperlink button of the hyperlink column, the composite render transform
// (WPF's equivalent is a group of scale, skew, rotate and translate transforms, in that order), loading a bitmap
// from a stream, the control's language as a tag and as a culture, and the drop shadow of the dragged row or column
// (WinUI draws it with a composition sprite; WPF with a drop-shadow effect on the same element).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// A button that opens its address in the default browser when clicked.
    /// </summary>
    public class GridHyperlinkButton : Button
    {
        public GridHyperlinkButton()
        {
            Cursor = System.Windows.Input.Cursors.Hand;
        }

        /// <summary>
        /// Gets or sets the address opened on click; none opens nothing.
        /// </summary>
        public Uri NavigateUri { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null && NavigateUri.IsAbsoluteUri)
            {
                Process.Start(new ProcessStartInfo(NavigateUri.AbsoluteUri) { UseShellExecute = true });
            }
        }
    }

    internal static class GridTransforms
    {
        /// <summary>
        /// A render transform that scales, skews, rotates and translates, each part settable on its own.
        /// </summary>
        public static Transform CreateComposite()
        {
            var group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new SkewTransform());
            group.Children.Add(new RotateTransform());
            group.Children.Add(new TranslateTransform());
            return group;
        }
    }

    internal static class BitmapImageEx
    {
        /// <summary>
        /// Loads the whole image from the stream at once, so the stream may be closed afterwards.
        /// </summary>
        public static Task SetSourceAsync(this BitmapImage image, Stream stream)
        {
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            return Task.CompletedTask;
        }
    }

    public partial class C1GridControl
    {
        /// <summary>
        /// The IETF tag of the control's language.
        /// </summary>
        internal string LanguageTag
        {
            get { return Language?.IetfLanguageTag; }
        }

        /// <summary>
        /// The culture of the control's language (the current culture when it has none).
        /// </summary>
        internal CultureInfo LanguageCulture
        {
            get { return Language?.GetSpecificCulture() ?? CultureInfo.CurrentCulture; }
        }
    }

    /// <summary>
    /// The drop shadow the manipulation layer puts under the dragged row or column.
    /// </summary>
    internal class GridDropShadow
    {
        public Color Color { get; set; } = Colors.Black;

        public float BlurRadius { get; set; }

        public float Opacity { get; set; } = 1;
    }

    /// <summary>
    /// A filled area that casts a shadow, set behind an element by GridCompositionPreview.SetElementChildVisual.
    /// </summary>
    internal class GridSpriteVisual
    {
        public Brush Brush { get; set; }

        public GridDropShadow Shadow { get; set; }

        /// <summary>
        /// The size relative to the element (1, 1 fills it); WPF fills the element's whole background.
        /// </summary>
        public System.Numerics.Vector2 RelativeSizeAdjustment { get; set; }
    }

    internal class GridCompositor
    {
        public GridSpriteVisual CreateSpriteVisual()
        {
            return new GridSpriteVisual();
        }

        public Brush CreateColorBrush(Color color)
        {
            return new SolidColorBrush(color);
        }

        public GridDropShadow CreateDropShadow()
        {
            return new GridDropShadow();
        }
    }

    internal class GridElementVisual
    {
        public GridCompositor Compositor { get; } = new GridCompositor();
    }

    internal static class GridCompositionPreview
    {
        public static GridElementVisual GetElementVisual(UIElement element)
        {
            return new GridElementVisual();
        }

        /// <summary>
        /// Fills the border with the sprite's brush and gives it the sprite's shadow as a drop-shadow effect.
        /// </summary>
        public static void SetElementChildVisual(UIElement element, GridSpriteVisual visual)
        {
            if (element is Border border)
            {
                border.Background = visual.Brush;
            }
            element.Effect = visual.Shadow == null ? null : new DropShadowEffect
            {
                Color = visual.Shadow.Color,
                BlurRadius = visual.Shadow.BlurRadius,
                Opacity = visual.Shadow.Opacity,
                ShadowDepth = 0,
            };
        }
    }
}
