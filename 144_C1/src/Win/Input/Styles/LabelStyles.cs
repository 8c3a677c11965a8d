using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Input.Localization;
using C1.Win.Input.Theming;

namespace C1.Win.Input.Styles
{
    /// <summary>
    /// Contains methods to work with the themes of the C1.Win.GaldaZo.C1Label control.
    /// </summary>
    public class LabelStyles : InputStyles
    {
        #region Constructors.

        /// <summary>
        /// The base constructor sets empty Padding and Margins before this body runs.
        /// </summary>
        internal LabelStyles(LabelThemeProvider provider)
            : base(provider)
        {
            //set root folder for the styles.
            Root = @"GaldaZo\C1Label";

            // Border and corners start empty, so a label has no border or rounding unless a theme
            // sets them.
            Border = Thickness.Empty;
            Corners = Corners.Empty;

            // Both state styles are created up front; Disabled has no value of its own and falls
            // back to Default through StateElementBaseStyle.
            Default = new StateElementStyle();
            Disabled = new StateElementStyle();
        }

        #endregion

        #region Properties.

        #region Border

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        [C1Description("Style.Border", "The thickness of the border around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Thickness Border
        {
            // The property is virtual, but the serialization helpers read the "Border" key
            // directly and ignore any override.
            get { return ((Thickness)GetProperty("Border")); }
            set { SetProperty(value, "Border"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeBorder()
        {
            return !IsDefaultProperty("Border");
        }

        /// <exclude/>
        protected void ResetBorder()
        {
            ResetProperty("Border");
        }

        #endregion

        #region Corners

        /// <summary>
        /// Gets or sets the corners of the control.
        /// </summary>
        [C1Description("Style.Corners", "The radii of the element corners.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Corners Corners
        {
            get { return ((Corners)GetProperty("Corners")); }
            set { SetProperty(value, "Corners"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeCorners()
        {
            return !IsDefaultProperty("Corners");
        }

        /// <exclude/>
        protected void ResetCorners()
        {
            ResetProperty("Corners");
        }

        #endregion

        #region Default

        /// <summary>
        /// Gets or sets the style used to draw an element in the default state.
        /// </summary>
        [C1Description("Style.Default", "The style containing display attributes that determine the general appearance of the element in the default state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Default
        {
            get { return ((StateElementStyle)GetProperty("Default")); }
            set { SetProperty(value, "Default"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDefault()
        {
            // Nested state styles are checked for default values rather than for null, so they
            // must never be null.
            return !Default.IsDefault;
        }

        /// <exclude/>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        #endregion

        #region Disabled

        /// <summary>
        /// Gets or sets the style used to draw disabled element.
        /// </summary>
        [C1Description("Style.Disabled", "The style containing display attributes that determine the general appearance of the disabled element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StateElementStyle Disabled
        {
            get { return ((StateElementStyle)GetProperty("Disabled")); }
            set { SetProperty(value, "Disabled"); }
        }

        /// <exclude/>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <exclude/>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }

        #endregion

        #endregion
    }
}
