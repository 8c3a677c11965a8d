/*
 * Loads an SVG file from an application URI whenever Source changes and reads the svg root's
 * viewBox. It parses path and polygon elements, as well as class rules in style elements, and
 * descends into g and defs. The parsed shapes become private models in _elements. UpdateChildren
 * turns those models into XAML Path and Polygon shapes on the template's Canvas. It can only do so
 * once the template has supplied that canvas, so parsing and template application may finish in
 * either order. ArrangeOverride then scales the shapes uniformly and centers them so the viewBox
 * fits the size it is given.
 */
using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Windows.Foundation;
using Windows.Storage;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a C1SVGIcon 
    /// </summary>
    [C1Control(NeedsInitializeStatic = true)]
    public partial class C1SVGIcon : C1Icon
    {
        /// <summary>
        /// This is the template part "Root", assigned in InitializeUI. It stays null until the
        /// template is applied, and until then UpdateChildren leaves the parsed models waiting.
        /// </summary>
        Canvas _elementRoot;
        /// <summary>
        /// Elements are matched by namespace-qualified names. A document whose svg root lacks this
        /// namespace yields a null root, and the resulting exception is caught in UpdateSVG.
        /// </summary>
        private const string SVG_NAMESPACE = "http://www.w3.org/2000/svg";
        /// <summary>
        /// The whole style text must be a run of ".name{...}" blocks with nothing between them.
        /// Leading whitespace, whitespace between blocks, or any non-class rule fails the match,
        /// and the element is then skipped entirely.
        /// </summary>
        private static readonly Regex STYLE_REGEX = new Regex("^(?<class>\\.[^{\\}]+\\{[^{\\}]+\\})*$", RegexOptions.Compiled);
        /// <summary>
        /// For the block ".st0{fill:#fff;opacity:.5}", className is "st0" and the setters are
        /// "fill:#fff" and "opacity:.5". Whitespace before the brace stays part of the class name.
        /// </summary>
        private static readonly Regex CLASS_REGEX = new Regex("^\\.(?<className>[^{\\}]+)\\{((?<setter>[^{\\};]+);?)*\\}$", RegexOptions.Compiled);
        /// <summary>
        /// This is built once by InitializeStatic, which the static constructor runs.
        /// </summary>
        private static Style DEFAULT_SHAPE_STYLE;
        /// <summary>
        /// The rectangle defined by the viewBox attribute of the SVG document. 
        /// </summary>
        public Rect ViewBox { get; private set; }

        /// <summary>
        /// Gets or sets the Source of <see cref="C1SVGIcon"/>
        /// </summary>
        [C1DependencyProperty] 
        private Uri _source;

        /// <summary>
        /// The identifier for the <see cref="C1SVGIcon.SourceProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
             DependencyPropertyEx.Register<C1SVGIcon, Uri>("Source", null,
            null,
            (c, o, n) => c.OnSourceChanged(),
            false
            );

        /// <summary>
        /// Creates a copy of <see cref="C1SVGIcon"/>
        /// </summary>
        public C1SVGIcon Clone()
        {
            // Only Source and the two brushes are copied. The copy reads and parses the file again
            // through its own Source callback, so no parsed state is shared with the original.
            return new C1SVGIcon() { Source = Source, Foreground = Foreground, Background = Background };
        }
        /// <summary>
        /// Holds the parsed shape models in document order. A successful load replaces the list
        /// with a new one.
        /// </summary>
        List<SVGShape> _elements = new
            List<SVGShape>();
        /// <summary>
        /// Maps each class name to its property/value pairs. Because Add is used, a duplicate class
        /// name throws and ends the whole load.
        /// </summary>
        Dictionary<string,
            SVGStyle> _styles = new
            Dictionary<string,
            SVGStyle>();
        Dictionary<string,
            SVGBrush> _brushes = new
            Dictionary<string,
            SVGBrush>();

        /// <summary>
        /// Holds the shapes currently on the canvas. ArrangeOverride positions exactly these
        /// shapes.
        /// </summary>
        List<global::Microsoft.UI.Xaml.Shapes.Shape> _nativeElements = new
            List<global::Microsoft.UI.Xaml.Shapes.Shape>();
        /// <summary>
        /// Performs the logic to decode the XML in the xaml format to a native model.
        /// </summary>
        private async void UpdateSVG(Uri source)
        {
            // Any exception is caught below. This includes a file that cannot be opened, malformed
            // XML, a bad width or height, or a duplicate class. When that happens, UpdateChildren
            // is skipped and the canvas keeps the shapes it showed before.
            try
            {
                if (source != null)
                {
                    // The stream is disposed once parsing of the document ends.
                    using (Stream stream = await GetResourceStreamAsync(source))
                    {
                        XElement svg = XDocument.Load(stream).Element(XName.Get("svg", SVG_NAMESPACE));

                        XAttribute viewBoxAttr = svg.Attribute("viewBox");
                        if (viewBoxAttr != null)
                        {
                            // An explicit viewBox takes precedence over width and height.
                            ViewBox = RectEx.Parse(viewBoxAttr.Value);
                        }
                        else
                        {
                            XAttribute widthAttr = svg.Attribute("width");
                            XAttribute heightAttr = svg.Attribute("height");
                            // Width and height are parsed with the invariant culture. For example,
                            // width="16" height="16" gives a 16 by 16 rectangle at the origin. A
                            // missing attribute passes null, and a value with a unit such as
                            // "16px" cannot be parsed, so either one throws.
                            ViewBox = new Rect(0, 0, double.Parse(widthAttr?.Value, System.Globalization.CultureInfo.InvariantCulture), double.Parse(heightAttr?.Value, System.Globalization.CultureInfo.InvariantCulture));
                        }

                        // Models and styles are reset before the new document's elements are
                        // parsed. The parse therefore never appends to an earlier document.
                        _elements = new List<SVGShape>();
                        _styles.Clear();
                        foreach (var element in svg.Elements())
                        {
                            ParseElement(element);
                        }
                    }
                }
                else
                {
                    // A null Source empties the models. UpdateChildren then removes every shape
                    // from the canvas.
                    _elements.Clear();
                    _styles.Clear();
                    _brushes.Clear();

                }
                // If the template has not been applied yet, this does nothing, and InitializeUI
                // renders the models later.
                UpdateChildren();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the children from the parsed elements.
        /// </summary>
        private void UpdateChildren()
        {
            if (_elementRoot != null && _elements != null)
            {
                // Fresh shapes are built from the models on every call rather than reusing the
                // previous ones.
                _nativeElements = _elements.Select(e => e.CreateNative(this)).ToList();

                _elementRoot.Children.Clear();
                foreach (var shape in _nativeElements)
                {
                    _elementRoot.Children.Add(shape);
                }
                
                // Triggers a new layout pass, so ArrangeOverride scales and positions the new
                // shapes.
                InvalidateMeasure();
            }
        }

        private async Task<Stream> GetResourceStreamAsync(Uri resourceUri)
        {
            // The URI is resolved as an application file through the Windows storage API, then
            // opened for reading.
            StorageFile resource = await StorageFile.GetFileFromApplicationUriAsync(resourceUri);
            return await resource.OpenStreamForReadAsync();
        }


        /// <summary>
        /// Each if block is checked independently, and any element name not listed is ignored.
        /// Recursing into g and defs appends their children to _elements in document order. The
        /// attributes of the g or defs element itself are not read.
        /// </summary>
        private void ParseElement(XElement element)
        {
            if (element.Name == XName.Get("path", SVG_NAMESPACE))
            {
                string data = element.Attribute("d")?.Value;
                string fill = element.Attribute("fill")?.Value;
                string className = element.Attribute("class")?.Value;
                double opacity = 1;
                // TryParse sets the output to 0 when it fails, so a missing or unparsable opacity
                // is reset to 1 below.
                if (!double.TryParse(element.Attribute("opacity")?.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
                {
                    opacity = 1;
                }


                SVGPath svgelement = new()
                {
                    Data = data,
                    Fill = fill,
                    Class = className,
                    Opacity = opacity
                };

                _elements.Add(svgelement);

            }

            // Opacity is not read for polygons, so the model's default of 1 applies.
            if (element.Name == XName.Get("polygon", SVG_NAMESPACE))
            {
                string points = element.Attribute("points")?.Value;
                string fill = element.Attribute("fill")?.Value;
                string className = element.Attribute("class")?.Value;

                SVGPolygon svgelement = new()
                {
                    Points = points,
                    Fill = fill,
                    Class = className,
                };

                _elements.Add(svgelement);

            }

            if (element.Name == XName.Get("style", SVG_NAMESPACE))
            {
                // If the text does not fit STYLE_REGEX, no class from this element is recorded.
                Match m = STYLE_REGEX.Match(element.Value);
                if (m.Success)
                {
                    foreach (var c in m.Groups["class"].Captures.Cast<Capture>())
                    {

                        Match classMatch = CLASS_REGEX.Match(c.Value);
                        if (classMatch.Success)
                        {
                            string className = classMatch.Groups["className"].Value;
                            SVGStyle svgStyle = new SVGStyle();
                            foreach (Capture s in classMatch.Groups["setter"].Captures)
                            {
                                // "fill:#fff" splits into two parts and is kept. A value
                                // containing a colon splits into three or more parts and is
                                // dropped. Any whitespace around the name or value is kept as part
                                // of the key and value.
                                var propedValue = s.Value.Split(":", StringSplitOptions.RemoveEmptyEntries);
                                //Add only named entries, skip the others
                                if (propedValue.Length == 2)
                                {
                                    svgStyle.Add(propedValue[0], propedValue[1]);
                                }
                            }
                            // A class name already present throws here, which abandons the entire
                            // load in UpdateSVG.
                            _styles.Add(className, svgStyle);
                        }



                    }
                }
            }

            if (element.Name == XName.Get("g", SVG_NAMESPACE))
            {
                foreach (var item in element.Elements())
                {
                    ParseElement(item);
                }
            }

            if (element.Name == XName.Get("defs", SVG_NAMESPACE))
            {
                foreach (var item in element.Elements())
                {
                    ParseElement(item);
                }
            }
        }


        /// <summary>
        /// Arranges and scales the content of the target control to fit properly inside the ViewBox, is such present in the svg file.
        /// </summary>
        /// <param name="finalSize">The size available to arrange the control.</param>
        /// <returns>The arranged size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // If either the viewBox or the final size has no positive width and height, the shapes
            // are hidden. This includes the empty ViewBox before any file has loaded.
            if (
                (ViewBox.Width > 0 && ViewBox.Height > 0)
                &&
                (finalSize.Width > 0 && finalSize.Height > 0))
            {
                // The smaller ratio keeps the aspect ratio. For a 24 by 24 viewBox in a 48 by 32
                // slot: scale = min(2, 1.333) = 1.333, offsetX = (48 - 32) / 2 = 8, and offsetY =
                // 0.
                double scaleFactor = Math.Min(finalSize.Width / ViewBox.Width, finalSize.Height / ViewBox.Height);
                double offsetX = (finalSize.Width - (ViewBox.Width * scaleFactor)) / 2;
                double offsetY = (finalSize.Height - (ViewBox.Height * scaleFactor)) / 2;

                // Adjust the offset to account for the ViewBox's origin
                offsetX -= ViewBox.Left;
                // The viewBox origin is subtracted, so a viewBox starting at (0,0) leaves the
                // centering offsets unchanged.
                offsetY -= ViewBox.Top;

                foreach (var shape in _nativeElements)
                {
                    ViewEx.SetVisible(shape, true);
                    // Each shape is arranged in unscaled viewBox coordinates, from the origin to
                    // the viewBox's right and bottom edges. Scale and offset are then applied
                    // through the ViewEx render helpers.
                    shape.Arrange(new Rect(0, 0, ViewBox.Right, ViewBox.Bottom));

                    ViewEx.SetRenderScale(shape, scaleFactor);
                    ViewEx.SetRenderTranslate(shape, offsetX, offsetY);
                }
            }
            else
            {
                foreach (var shape in _nativeElements)
                {
                    ViewEx.SetVisible(shape, false);
                }
            }

            // The icon always claims the full size it was given.
            return finalSize;
        }

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }


        /// <summary>
        /// A parsed SVG element that can build its own XAML shape bound to the owning icon.
        /// </summary>
        private abstract class SVGShape
        {
            public string Fill { get; set; }
            public string Class { get; set; }

            /// <summary>
            /// This default of 1 means fully opaque when the SVG gives no opacity.
            /// </summary>
            public double Opacity { get; set; } = 1;
            public abstract global::Microsoft.UI.Xaml.Shapes.Shape CreateNative(C1SVGIcon icon);
        }

        private class SVGPath : SVGShape
        {
            public string Data { get; set; }
            public override global::Microsoft.UI.Xaml.Shapes.Shape CreateNative(C1SVGIcon icon)
            {
                // The path data is wrapped in a Geometry element, so XamlReader parses it with the
                // XAML path mini-language; for example, "M0,0 L10,0 L5,8 Z".
                Geometry geometry = (Geometry)(XamlReader.Load("<Geometry xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>" + Data + "</Geometry>"));
                global::Microsoft.UI.Xaml.Shapes.Path path = new global::Microsoft.UI.Xaml.Shapes.Path()
                {
                    Data = geometry,
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup
                    {
                        Children =
                        {
                                  new TranslateTransform(),
                                  new ScaleTransform(),
                        }
                    },

                    Opacity = Opacity
                  
                };

                // An explicit fill is parsed to a fixed solid brush. Without one, Fill is bound
                // one-way to the icon's Foreground, so the shape recolors when Foreground changes.
                if (Fill != null)
                {
                    path.Fill = ColorEx.Parse(Fill).ToSolidBrush();
                }
                else
                {

                    path.SetBinding(Shape.FillProperty,
                          icon,
                        nameof(icon.Foreground),
                        BindingMode: BindingMode.OneWay);
                }

                return path;
            }
        }

        private class SVGPolygon : SVGShape
        {
            public string Points { get; set; }
            public override global::Microsoft.UI.Xaml.Shapes.Shape CreateNative(C1SVGIcon icon)
            {
                PointCollection pointCollection = new();
                // PointArrayTypeConverter turns the points attribute text into the points of the
                // polygon.
                foreach (var p in PointArrayTypeConverter.Parse(Points))
                {
                    pointCollection.Add(p);
                }
                global::Microsoft.UI.Xaml.Shapes.Polygon path = new Microsoft.UI.Xaml.Shapes.Polygon()
                {
                    Points = pointCollection,
                    Stretch = Stretch.None,
                    RenderTransform = new TransformGroup
                    {
                        Children =
                        {
                                  new ScaleTransform(),
                                  new TranslateTransform()
                        }
                    }
                };

                // Same rule as for paths: an explicit fill gives a fixed brush, and no fill binds
                // to the icon's Foreground.
                if (Fill != null)
                {
                    path.Fill = ColorEx.Parse(Fill).ToSolidBrush();
                }
                else
                {
                    path.SetBinding(Shape.FillProperty,
                        icon,
                        nameof(icon.Foreground),
                        BindingMode: BindingMode.OneWay);
                }

                return path;
            }
        }

        /// <summary>
        /// Maps property names to values for one CSS class, filled from the setters of a style
        /// element.
        /// </summary>
        private class SVGStyle : Dictionary<string, string>
        {
        }

        private class SVGBrush
        {
        }

        static partial void InitializeStatic()
        {
            // The style targets Shape and sets Fill to the application theme's foreground brush.
            DEFAULT_SHAPE_STYLE = new(typeof(Shape));
            DEFAULT_SHAPE_STYLE.AddSetter(Shape.FillProperty, ThemeEx.ApplicationTheme.ForegroundBrush);
        }
    }
}
