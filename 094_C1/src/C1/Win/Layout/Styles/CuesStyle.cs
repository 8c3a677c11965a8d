using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    ///<summary>
    ///Contains display attributes which apply for the drop cues of the <see cref="C1DashboardLayout"/> class.
    ///</summary>
    public class CuesStyle : BaseCuesStyle
    {
        /// <summary>
        /// Cue style whose Hot sub-style gives the colour of the cue under the cursor.
        /// </summary>
        internal CuesStyle()
        {
            Hot = new BaseCuesHotStyle();
        }

        #region Hot

        /// <summary>
        /// Gets the <see cref="BaseCuesHotStyle"/> 
        /// which controls the appearance of a cue 
        /// when the mouse is over it.
        /// </summary>
        /// <remarks>
        ///	The Hot style takes precedence over the settings of the 
        /// <see cref="CuesStyle"/>.
        /// 
        /// To discard the overriding settings, call the 
        /// Hot style's Reset method.
        /// </remarks>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseCuesHotStyle Hot
        {
            get
            {
                return (BaseCuesHotStyle)GetProperty("Hot");
            }
            // Internal so that only this library can replace the Hot object.
            internal set
            {
                SetProperty(value, "Hot");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the Hot property should be persisted.
        /// </summary>
        protected bool ShouldSerializeHot()
        {
            // Hot is persisted only when any of its values differ from their defaults.
            return !Hot.IsDefault;
        }

        /// <summary>
        /// This method is used by a designer to reset the Hot property.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }

        #endregion
    }
}
