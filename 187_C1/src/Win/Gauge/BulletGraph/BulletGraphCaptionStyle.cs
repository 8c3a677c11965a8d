namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a style containing display attributes that determine the general appearance of the element on the screen.
    /// </summary>
    public class BulletGraphCaptionStyle : BulletGraphLabelStyle 
    {
        #region ** ctor

        /// <summary>
        /// Adds nothing to BulletGraphLabelStyle; the separate type gives the caption its own
        /// designer entry.
        /// </summary>
        public BulletGraphCaptionStyle()
            : base()
        {

        }

        #endregion
    }
}
