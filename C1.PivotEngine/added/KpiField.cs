namespace C1.PivotEngine.Internal
{
    /// <summary>
    /// The images a key performance indicator of a cube is shown with.
    /// </summary>
    public enum KpiGraphics
    {
        /// <summary>Road-sign flags.</summary>
        Flag,
        /// <summary>Traffic lights.</summary>
        TrafficLight,
        /// <summary>A cylinder filled to the value.</summary>
        LinearScale,
        /// <summary>Variance arrows.</summary>
        VarianceArrow,
        /// <summary>A gauge.</summary>
        Gauge,
        /// <summary>Standard arrows.</summary>
        StandardArrow,
        /// <summary>Status arrows, up for good.</summary>
        StatusArrowAscending,
        /// <summary>Status arrows, down for good.</summary>
        StatusArrowDescending
    }

    /// <summary>
    /// A cube field of a key performance indicator, drawn by the grid with the images of its <see cref="KpiGraphics"/>.
    /// </summary>
    internal partial class KpiField : CubeField
    {
        public KpiField(C1PivotEngine engine, string caption, KpiGraphics graphics)
            : base(engine, caption, DimensionType.Kpi, true)
        {
            KpiGraphics = graphics;
        }

        /// <summary>
        /// Gets or sets the images the indicator is shown with.
        /// </summary>
        public KpiGraphics KpiGraphics { get; set; }
    }
}
