using System;
using System.Xml.Linq;
using C1.Chart;

namespace C1.Blazor.Chart.Interaction
{
    /// <summary>
    /// Provides a base class for AxisScrollbar.
    /// </summary>
    public class SliderBase
    {
        private static XNamespace xn = "http://www.w3.org/2000/svg";
        /// <summary>
        /// Each slider gets a unique element id so that each emitted element can be found on its
        /// own.
        /// </summary>
        internal string id = "asb" + Guid.NewGuid().ToString();

        /// <summary>
        /// Gets or sets current upper value of the slider.
        /// </summary>
        public double UpperValue { get; set; }

        /// <summary>
        /// Gets or sets current lower value of the slider.
        /// </summary>
        public double LowerValue { get; set; }

        /// <summary>
        /// Renders the slider on the RenderEngine.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        /// <param name="rect">The rectangle where the layer is rendered.</param>
        protected void RenderSlider(IRenderEngine engine, _Rect rect, bool isVertical, string ctrlName = null)
        {
            SvgRenderEngine e = (SvgRenderEngine)engine;

            // A foreignObject inside SVG acts as the host for the slider; its data attributes
            // carry the state.
            XElement xe = new XElement(xn + "foreignObject");
            xe.SetAttributeValue("id", id);

            _Rect r = rect;
            xe.SetAttributeValue("x", r.Left.ToString() + "px");
            xe.SetAttributeValue("y", r.Top.ToString() + "px");
            xe.SetAttributeValue("width", r.Width.ToString() + "px");
            xe.SetAttributeValue("height", r.Height.ToString() + "px");
            // NaN values are omitted, so an unset slider carries no bound attributes.
            if (!Double.IsNaN(LowerValue))
                xe.SetAttributeValue("data-lower-value", LowerValue);
            if (!Double.IsNaN(UpperValue))
                xe.SetAttributeValue("data-upper-value", UpperValue);
            if (isVertical)
                xe.SetAttributeValue("data-is-vertical", true);
            if (ctrlName != null)
                xe.SetAttributeValue("data-control", ctrlName);
            e.Add(xe);
        }
    }
}
