/*
 * Reads scroll bar brushes and colors from a theme proxy and applies them to the scroll bars and
 * arrow images of themed panels. Every value is looked up under one root path.
 * ApplyScrollBarsTheme builds each style once and gives every element its own clone, so no two
 * parts share a Style instance. Without a proxy nothing is applied.
 */
using C1.Framework;
using C1.Win.Themes.Shared;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ScrollBarThemeLoader
    {
        private C1ThemeProxy _themeProxy;
        /// <summary>
        /// Prefix joined to each relative path: GetStyle("\\Buttons\\Hot") reads
        /// "C1ExpressionEditor\\ScrollBars\\Buttons\\Hot\\Background" and
        /// "C1ExpressionEditor\\ScrollBars\\Buttons\\Hot\\BorderColor".
        /// </summary>
        private string _root = "C1ExpressionEditor\\ScrollBars";

        public ScrollBarThemeLoader(C1ThemeProxy themeProxy)
        {
            _themeProxy = themeProxy;
        }

        public bool HasProxy
        {
            get
            {
                return _themeProxy != null;
            }
        }

        /// <summary>
        /// Leaves the panels untouched when there is no proxy; an empty array builds the styles but
        /// applies nothing.
        /// </summary>
        public void ApplyScrollBarsTheme(ThemedScrollBarPanel[] panels)
        {
            if (!HasProxy)
            {
                return;
            }

            // The track style gets only a background brush, with no border or alignment.
            C1.Framework.Style trackStyle = new C1.Framework.Style();
            C1ThemeProxyExtension.ApplyBrush(_themeProxy, (BackgroundBrushProvider)trackStyle.BackBrushProvider, _root + "\\TrackBackground");

            C1.Framework.Style buttonStyle = GetStyle("\\Buttons\\Default");
            C1.Framework.Style buttonHotStyle = GetStyle("\\Buttons\\Hot");
            C1.Framework.Style buttonPressedStyle = GetStyle("\\Buttons\\HotPressed");
            C1.Framework.Style thumbStyle = GetStyle("\\Thumb\\Default");
            C1.Framework.Style thumbHotStyle = GetStyle("\\Thumb\\Hot");
            C1.Framework.Style thumbPressedStyle = GetStyle("\\Thumb\\HotPressed");
            // A missing arrow color makes GetColor return Color.Transparent.
            Color arrowColor = GetColor("\\Buttons\\Default\\ArrowColor");

            C1.Framework.Style arrowStyle = new C1.Framework.Style();
            arrowStyle.BackImageAlignment = ImageAlignment.CenterCenter;
            arrowStyle.BackImageScaling = ImageScaling.Scale;

            // The four arrow images are created once and shared by every panel; only the styles
            // around them are cloned.
            ImageWorkerService imageService = new ImageWorkerService();
            Image arrowUp = imageService.GetColoredImage("ArrowUp", arrowColor);
            Image arrowDown = imageService.GetColoredImage("ArrowDown", arrowColor);
            Image arrowLeft = imageService.GetColoredImage("ArrowLeft", arrowColor);
            Image arrowRight = imageService.GetColoredImage("ArrowRight", arrowColor);

            foreach (ThemedScrollBarPanel panel in panels)
            {
                ApplyScrollBarStyle(panel.ScrollBarHorizontal, trackStyle, buttonStyle, buttonHotStyle, buttonPressedStyle, thumbStyle, thumbHotStyle, thumbPressedStyle);
                ApplyScrollBarStyle(panel.ScrollBarVertical, trackStyle, buttonStyle, buttonHotStyle, buttonPressedStyle, thumbStyle, thumbHotStyle, thumbPressedStyle);

                SetArrow(panel.ArrowUp, arrowStyle, arrowUp);
                SetArrow(panel.ArrowDown, arrowStyle, arrowDown);
                SetArrow(panel.ArrowLeft, arrowStyle, arrowLeft);
                SetArrow(panel.ArrowRight, arrowStyle, arrowRight);
            }
        }

        /// <summary>
        /// Both page areas share the track look; the line buttons and the thumb each get normal,
        /// hot and pressed states.
        /// </summary>
        private static void ApplyScrollBarStyle(ScrollBarElement scrollBar, C1.Framework.Style track,
            C1.Framework.Style button, C1.Framework.Style buttonHot, C1.Framework.Style buttonPressed,
            C1.Framework.Style thumb, C1.Framework.Style thumbHot, C1.Framework.Style thumbPressed)
        {
            // Cloning keeps the source styles from being changed through any single scroll bar.
            scrollBar.PageDownButton.Style = track.Clone();
            scrollBar.PageUpButton.Style = track.Clone();

            scrollBar.LineDownButton.Style = button.Clone();
            scrollBar.LineDownButton.Style.Hot = buttonHot.Clone();
            scrollBar.LineDownButton.Style.HotPressed = buttonPressed.Clone();

            scrollBar.LineUpButton.Style = button.Clone();
            scrollBar.LineUpButton.Style.Hot = buttonHot.Clone();
            scrollBar.LineUpButton.Style.HotPressed = buttonPressed.Clone();

            scrollBar.Thumb.Style = thumb.Clone();
            scrollBar.Thumb.Style.Hot = thumbHot.Clone();
            scrollBar.Thumb.Style.HotPressed = thumbPressed.Clone();
        }

        /// <summary>
        /// The element's size follows the image, so each arrow takes its image's pixel size.
        /// </summary>
        private void SetArrow(ImageElement element, C1.Framework.Style style, Image img)
        {
            element.Style = style.Clone();
            element.Style.BackImage = img;
            element.Size = element.Style.BackImage.Size;
        }

        /// <summary>
        /// Every button and thumb state gets a one-pixel border in the themed color, with content
        /// centered both ways.
        /// </summary>
        private C1.Framework.Style GetStyle(string path)
        {
            C1.Framework.Style style = new C1.Framework.Style();
            C1ThemeProxyExtension.ApplyBrush(_themeProxy, (BackgroundBrushProvider)style.BackBrushProvider, _root + path + "\\Background");
            style.BorderColor = GetColor(path + "\\BorderColor");
            style.Border = new Thickness(1);
            style.HorizontalAlignment = Alignment.Center;
            style.VerticalAlignment = Alignment.Center;
            return style;
        }

        private HorizontalAlignment GetHorizontalAlignment(string path)
        {
            path = _root + path;
            if (_themeProxy.HasValue(path))
            {
                return _themeProxy.GetEnum<HorizontalAlignment>(path, HorizontalAlignment.Left);
            }
            return HorizontalAlignment.Left;
        }

        private System.Windows.Forms.VisualStyles.VerticalAlignment GetVerticalAlignment(string path)
        {
            path = _root + path;
            if (_themeProxy.HasValue(path))
            {
                return _themeProxy.GetEnum<System.Windows.Forms.VisualStyles.VerticalAlignment>(path, System.Windows.Forms.VisualStyles.VerticalAlignment.Center);
            }
            return System.Windows.Forms.VisualStyles.VerticalAlignment.Center;
        }

        private Font GetFont(string path)
        {
            path = _root + path;
            if (_themeProxy.HasValue(path))
            {
                return _themeProxy.GetFont(path);
            }
            return C1.Framework.Style.DefaultStyle.Font;
        }

        private bool GetBool(string path)
        {
            path = _root + path;
            return _themeProxy.HasValue(path) && _themeProxy.GetBool(path);
        }

        /// <summary>
        /// Missing keys fall back to Color.Transparent rather than failing.
        /// </summary>
        private Color GetColor(string path)
        {
            path = _root + path;
            if (_themeProxy.HasValue(path))
            {
                return _themeProxy.GetColor(path);
            }
            return Color.Transparent;
        }

        private int GetInt(string path)
        {
            path = _root + path;
            if (_themeProxy.HasValue(path))
            {
                return _themeProxy.GetInt(path);
            }
            return 0;
        }
    }
}
