using System;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Provides data for the <see cref="FlexPie.SliceRendering"/>/<see cref="FlexPie.SliceRendered"/> event.
    /// </summary>
    public class RenderSliceEventArgs: BaseRenderEventArgs
    {
        /// <summary>
        /// Gets the index of a slice.
        /// </summary>
        public int Index
        {
            // Position of the slice among the bound values.
            get;
            private set;
        }

        /// <summary>
        /// Gets X-coordinate of the center.
        /// </summary>
        public double CenterX
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets Y-coordinate of the center.
        /// </summary>
        public double CenterY
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the radius.
        /// </summary>
        public double Radius
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the inner radius.
        /// </summary>
        public double InnerRadius
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the starting angle of a slice.
        /// </summary>
        public double Angle
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the sweep angle of a slice.
        /// </summary>
        public double Sweep
        {
            get;
            private set;
        }

        /// <summary>
        /// Only the chart creates these. Geometry has private setters, so handlers cannot alter it.
        /// </summary>
        internal RenderSliceEventArgs(IRenderEngine engine, double centerX, double centerY, int index, double radius, double innerRadius, double angle, double sweep):
            base(engine)
        {
            Index = index;
            CenterX = centerX;
            CenterY = centerY;
            Radius = radius;
            InnerRadius = innerRadius;
            Angle = angle;
            Sweep = sweep;
        }
    }

    /// <summary>
    /// Provides data for the <see cref="FlexPie.LabelRendering" />/<see cref="FlexPie.LabelRendered" /> event.
    /// </summary>
    public class RenderPieDataLabelEventArgs: RenderSliceEventArgs
    {
        /// <summary>
        /// Gets or sets the data label.
        /// </summary>
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// The float arguments widen to double in the base constructor, so these values carry
        /// single precision.
        /// </summary>
        internal RenderPieDataLabelEventArgs(IRenderEngine engine, string text, float centerX, float centerY, int index, float radius, float innerRadius, float angle, float sweep): 
            base(engine, centerX, centerY, index, radius, innerRadius, angle, sweep)
        {
            // Settable because FlexPie reads Text back after LabelRendering to use a handler's
            // replacement.
            Text = text;
        }
    }
}
