/*
 * Base style for bullet graph marks. Color, Thickness and Width are kept in the BaseStyle property
 * store, and ApplyToStyle pushes them onto a single mark or a mark collection. The ShouldSerialize
 * and Reset pairs are keyed to the same names and use the constructor's defaults of black, 1 and
 * 6.
 */
using C1.Win.Gauge.Localization;
using System.Drawing;

namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a base style containing display attributes that determine how mark element is drawn.
    /// </summary>
    public abstract class BulletGraphMarkStyle : BaseStyle
    {
        #region ** ctor

        internal BulletGraphMarkStyle()
            : base()
        {
            Color = Color.Black;
            Thickness = 1;
            Width = 6;
        }

        #endregion

        #region ** public

        /// <summary>
        /// Names cross over on the gauge side: the style's Width becomes the mark's Length, its
        /// Thickness becomes the mark's Width, and its color goes into the mark's filling. Objects
        /// of any other type, or null, are ignored.
        /// </summary>
        internal void ApplyToStyle(object dst)
        {
            C1GaugeSingleMark ss = dst as C1GaugeSingleMark;
            if (ss != null)
            {
                ss.Filling.Color = Color;
                ss.Length = Width;
                ss.Width = Thickness;

                return;
            }

            C1GaugeMarks ms = dst as C1GaugeMarks;
            if (ms != null)
            {
                ms.Filling.Color = Color;
                ms.Length = Width;
                ms.Width = Thickness;
            }
        }

        #endregion

        #region ** options

        /// <summary>
        /// Gets or sets the color of the C1BulletGraph element.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
        public Color Color
        {
            get { return (Color)GetProperty("Color"); }
            set { SetProperty(value, "Color"); }
        }

        /// <summary>
        /// Gets or sets the thickness of the C1BulletGraph element.
        /// </summary>
        [C1Description("Style.Thickness", "Gets or sets the thickness of the C1BulletGraph element.")]
        public double Thickness
        {
            get { return (double)GetProperty("Thickness"); }
            set { SetProperty(value, "Thickness"); }
        }

        /// <summary>
        /// Gets or sets the width of the C1BulletGraph element.
        /// </summary>
        [C1Description("Style.Width", "Gets or sets the width of the C1BulletGraph element.")]
        public double Width
        {
            // The getter casts the stored object to double. ResetThickness and ResetWidth pass the
            // double literals 1.0 and 6.0, matching the constructor's 1 and 6.
            get { return (double)GetProperty("Width"); }
            set { SetProperty(value, "Width"); }
        }

        #endregion

        #region ** serialization / deserialization

        protected bool ShouldSerializeColor()
        {
            return !IsDefaultProperty("Color");
        }

        protected void ResetColor()
        {
            ResetProperty("Color", Color.Black);
        }

        protected bool ShouldSerializeThickness()
        {
            return !IsDefaultProperty("Thickness");
        }

        protected void ResetThickness()
        {
            ResetProperty("Thickness", 1.0);
        }

        protected bool ShouldSerializeWidth()
        {
            return !IsDefaultProperty("Width");
        }

        protected void ResetWidth()
        {
            // 6.0 matches the constructor's default width.
            ResetProperty("Width", 6.0);
        }

        #endregion
    }
}
