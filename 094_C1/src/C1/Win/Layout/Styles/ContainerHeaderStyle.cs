using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    ///<summary>
    ///Contains display attributes which apply for the item container headers of the <see cref="C1DashboardLayout"/> class.
    ///</summary>
    public class ContainerHeaderStyle : BaseContainerHeaderStyle
    {
        /// <summary>
        /// Hot is created once here; its setter is private, so callers change only its properties.
        /// </summary>
        internal ContainerHeaderStyle()
        {
            Hot = new BaseContainerHeaderStyle();
        }

        #region Hot

        /// <summary>
        /// Gets the <see cref="BaseContainerHeaderStyle"/> 
        /// which controls the appearance of the container header 
        /// when the mouse is over it.
        /// </summary>
        /// <remarks>
        ///	The Hot style takes precedence over the settings of the 
        /// <see cref="ContainerHeaderStyle"/>.
        /// 
        /// To discard the overriding settings, call the 
        /// Hot style's Reset method.
        /// </remarks>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseContainerHeaderStyle Hot
        {
            get
            {
                return (BaseContainerHeaderStyle)GetProperty("Hot");
            }
            private set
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
            // Hot is persisted as content and only when any of its values differ from their
            // defaults.
            return !Hot.IsDefault;
        }

        /// <summary>
        /// This method is used by a designer to reset the Hot property.
        /// </summary>
        protected void ResetHot()
        {
            // Resets the existing Hot object in place instead of replacing it.
            Hot.Reset();
        }

        #endregion
    }
}
