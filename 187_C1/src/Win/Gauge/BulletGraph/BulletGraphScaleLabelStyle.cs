namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a style containing display attributes that determine the general appearance of the element on the screen.
    /// </summary>
    public class BulletGraphScaleLabelStyle : BulletGraphLabelStyle
    {
        #region ** ctor

        /// <summary>
        /// Adds nothing to BulletGraphLabelStyle; the separate type gives the scale labels their
        /// own designer entry.
        /// </summary>
        public BulletGraphScaleLabelStyle()
            : base()
        {

        }

        #endregion
    }
}
