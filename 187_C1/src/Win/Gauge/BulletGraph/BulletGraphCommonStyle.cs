using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a style containing display attributes that determine the general appearance of the common elements on the screen.
    /// </summary>
    public class BulletGraphCommonStyle : BaseStyle
    {
        #region ** ctor

        /// <summary>
        /// The base offset is 0; SetGraphOffset adds the value of GraphOffset to every element
        /// location.
        /// </summary>
        internal BulletGraphCommonStyle()
            : base()
        {
            GraphOffset = 0;
        }
    
        #endregion

        #region ** options

        /// <summary>
        /// Gets or sets the graph offset.
        /// </summary>
        [C1Description("BulletGraphCommonStyle.GraphOffset", "Gets or sets the graph offset.")]
        public int GraphOffset
        {
            get { return (int)GetProperty("GraphOffset"); }
            set { SetProperty(value, "GraphOffset"); }
        }

        /// <summary>
        /// Follows the WinForms ShouldSerialize and Reset naming pattern, which the designer uses
        /// to decide whether to save the value and to restore the default.
        /// </summary>
        protected bool ShouldSerializeGraphOffset()
        {
            return !IsDefaultProperty("GraphOffset");
        }

        protected void ResetGraphOffset()
        {
            ResetProperty("GraphOffset", 0);
        }

        #endregion
    }
}
