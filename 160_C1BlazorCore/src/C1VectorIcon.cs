using System;
using C1.CodeGeneration;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace C1.Blazor.Core
{
    [C1Control(SetDefaultStyleKey = false, CheckLicense = false)]
    public abstract partial class C1VectorIcon : C1Icon
    {
        /// <summary>
        /// The actual path's data to render in svg.
        /// </summary>
        protected virtual string ActualData
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// See Blazor documentation.
        /// </summary>
        /// <param name="builder"></param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // A given ViewBox takes precedence over any box measured in the browser and is copied
            // in on every render.
            if (!ViewBox.IsEmpty) {
                ActualViewBox = ViewBox;
            }
            builder.OpenElement(0, "svg");
            // The stroke width is scaled to the view box so that a stroke keeps the same apparent
            // thickness whatever units the path uses.
            builder.AddAttribute(1,"style", new C1Style(Style) { StrokeWidth = Math.Max(0, ActualStrokeThickness) });
            // Numbers are written with the invariant culture because SVG requires '.' as the
            // decimal separator; a culture using ',' would break the viewBox list.
            builder.AddAttribute(2, "viewBox", $"{RenderBox.X.ToString(System.Globalization.CultureInfo.InvariantCulture)} {RenderBox.Y.ToString(System.Globalization.CultureInfo.InvariantCulture)} {RenderBox.Width.ToString(System.Globalization.CultureInfo.InvariantCulture)} {RenderBox.Height.ToString(System.Globalization.CultureInfo.InvariantCulture)}");
            
            builder.OpenElement(3, "path");
            // Fill uses currentColor so the icon takes its color from the surrounding CSS color.
            builder.AddAttribute(4, "d", ActualData);
            builder.AddAttribute(7, "fill", "currentColor");
            
            builder.CloseElement();
            builder.CloseElement();
            // Rendered after the svg element, outside it, with its own sequence number.
            builder.OpenComponent<C1View.RenderSynchronizer>(20);
            builder.CloseComponent();
        }
        /// <summary>
        /// Measures the path's bounding box in the browser when no view box is known yet.
        /// </summary>
        /// <param name="firstRender">See Microsoft documentation.</param>
        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // Measurement runs only while no box is known, so after the first successful
            // measurement the JS call is not repeated.
            if (ActualViewBox.IsEmpty && !string.IsNullOrWhiteSpace(ActualData))
            {
                // The result is read as x, y, width, height; the array must hold at least four
                // values or the indexing below throws.
                var box = await Js.InvokeAsync<double[]>("C1Icon.getPathBoundingBox", ActualData);
                ActualViewBox = new C1Rect(box[0], box[1], box[2], box[3]);
                // Triggers a new render so the measured box is applied to viewBox and to the
                // stroke scale.
                Invalidate();
                Console.WriteLine($"You can improve the rendering of C1VectorIcon if set the ViewBox=\"@(new {ActualViewBox})\" in the icon with data \"{ActualData}\"");
            }
        }

        /// <summary>
        /// The svg element box computed to render. It uses the ActualViewbox and also the stroke thickness.
        /// </summary>
        private C1Rect RenderBox
        {
            get
            {
                var actualBox = ActualViewBox;
                // A non-finite box, such as the empty box before measurement, renders as 0 0 0 0
                // instead of emitting invalid numbers.
                if(!RectEx.IsFinite(actualBox))
                {
                    return new C1Rect(0, 0, 0, 0); 
                }
                // Inflating by the stroke thickness keeps a stroke drawn on the path's edge from
                // being clipped by the viewBox.
                RectEx.Inflate(ref actualBox, ActualStrokeThickness, ActualStrokeThickness);
                return actualBox;
            }
        }
        /// <summary>
        /// The actual stroke thickness considering the scale ratio among SVG dimension and the actual vector render dimensions.
        /// </summary>
        private double ActualStrokeThickness
        {
            get
            {
                // Stroke thickness is considered relative to the default icon size.
                var ratio = (float)Math.Max(ActualViewBox.Width / DEFAULT_WIDTH, ActualViewBox.Height / DEFAULT_HEIGHT);
                // A missing or negative StrokeWidth counts as 0. Example: a box 48 wide against a
                // default width of 24 gives ratio 2, so a width of 1 becomes 2.
                return Math.Max(0,Style.StrokeWidth ?? 0) * ratio ;
            }
        }

        /// <summary>
        /// Wether the nodes of the icon will be filled or just stroked.
        /// </summary>
        internal virtual bool IsFilled => true;

        /// <summary>
        /// The actual ViewBox used to measure and layout the icon.
        /// </summary>
        private C1Rect ActualViewBox { get; set; } = C1Rect.Empty;
        private void UpdateActualViewBox()
        {
            // Copies the parameter, including an empty box, which makes the next render measure
            // again in the browser.
            ActualViewBox = ViewBox;
        }
        private void UpdatePath()
        {
        }
        /// <summary>
        /// Called when a property that defines the geometry changes.
        /// </summary>
        protected void UpdateGeometry()
        {

        }
    }
}
