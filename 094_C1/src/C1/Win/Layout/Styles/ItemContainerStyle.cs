using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    ///<summary>
    ///Contains display attributes which apply for the item containers of the <see cref="C1DashboardLayout"/> class.
    ///</summary>
    public class ItemContainerStyle : BaseItemContainerStyle
    {
        /// <summary>
        /// Defaults here must match the Reset values below so ShouldSerialize reports unchanged
        /// values as default.
        /// </summary>
        internal ItemContainerStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            // The default icon is loaded from an embedded resource each time a style is
            // constructed.
            ToolIcon = ImageWorkerService.GetImageFromResource("ToolIcon.png");
            // Color.Empty leaves the icon's colouring to the rendering code.
            ToolIconColor = Color.Empty;
            PlaceHolderColor = Color.Empty;
            Hot = new BaseItemContainerStyle();
        }

        #region Properties

        #region ToolIcon
        /// <summary>
        /// Gets or sets ToolIcon image
        /// </summary>
        [C1Description("ItemContainerStyle.ToolIcon", "Gets or sets ToolIcon image.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Image ToolIcon
        {
            get
            {
                return (Image)GetProperty("ToolIcon");
            }
            set
            {
                SetProperty(value, "ToolIcon");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the ToolIcon property should be persisted.
        /// </summary>
        protected bool ShouldSerializeToolIcon()
        {
            return !IsDefaultProperty("ToolIcon");
        }

        /// <summary>
        /// This method is used by a designer to reset the ToolIcon property.
        /// </summary>
        protected void ResetToolIcon()
        {
            // Must match the constructor default, the resource image.
            ResetProperty("ToolIcon", ImageWorkerService.GetImageFromResource("ToolIcon.png"));
        }
        #endregion

        #region ToolIconColor
        /// <summary>
        /// Gets or sets ToolIcon image color
        /// </summary>
        [C1Description("ItemContainerStyle.ToolIconColor", "Gets or sets ToolIcon image color.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color ToolIconColor
        {
            get
            {
                return (Color)GetProperty("ToolIconColor");
            }
            set
            {
                SetProperty(value, "ToolIconColor");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the ToolIconColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeToolIconColor()
        {
            return !IsDefaultProperty("ToolIconColor");
        }

        /// <summary>
        /// This method is used by a designer to reset the ToolIconColor property.
        /// </summary> 
        protected void ResetToolIconColor()
        {
            // Must match the constructor default, Color.Empty.
            ResetProperty("ToolIconColor", Color.Empty);
        }
        #endregion

        #region Padding
        ///<summary>
        ///Gets or sets the thickness of the padding between the element edges and
        ///its content. 
        ///</summary>
        [C1Description("Style.Padding", "Gets or sets the thickness of the padding between the element edges and its content.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetProperty("Padding");
            }
            set
            {
                SetProperty(value, "Padding");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the Padding property should be persisted.
        /// </summary>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// This method is used by a designer to reset the Padding property.
        /// </summary> 
        protected void ResetPadding()
        {
            // Must match the constructor default, Thickness.Empty.
            ResetProperty("Padding", Thickness.Empty);
        }
        #endregion

        #region Margins
        ///<summary>
        ///Gets or sets the thickness of the margins around the element.
        ///</summary>
        [C1Description("Style.Margins", "Gets or sets the thickness of the margins around the element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get
            {
                return (Thickness)GetProperty("Margins");
            }
            set
            {
                SetProperty(value, "Margins");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the Margins property should be persisted.
        /// </summary>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        /// <summary>
        /// This method is used by a designer to reset the Margins property.
        /// </summary> 
        protected void ResetMargins()
        {
            // Must match the constructor default, Thickness.Empty.
            ResetProperty("Margins", Thickness.Empty);
        }
        #endregion

        #region PlaceHolderColor
        ///<summary>
        ///Gets or sets the <see cref="Color"/>
        ///used to paint the background of the place holder.
        ///</summary>
        [C1Description("ItemContainerStyle.PlaceHolderColor", "Gets or sets the System.Drawing.Color used to paint the background of the place holder.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color PlaceHolderColor
        {
            get
            {
                return (Color)GetProperty("PlaceHolderColor");
            }
            set
            {
                SetProperty(value, "PlaceHolderColor");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the PlaceHolderColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializePlaceHolderColor()
        {
            return !IsDefaultProperty("PlaceHolderColor");
        }

        /// <summary>
        /// This method is used by a designer to reset the PlaceHolderColor property.
        /// </summary>
        protected void ResetPlaceHolderColor()
        {
            // Must match the constructor default, Color.Empty.
            ResetProperty("PlaceHolderColor", Color.Empty);
        }
        #endregion

        #endregion

        #region Hot

        /// <summary>
        /// Gets the <see cref="BaseItemContainerStyle"/> 
        /// which controls the appearance of the item container 
        /// when the mouse is over it.
        /// </summary>
        /// <remarks>
        ///	The Hot style takes precedence over the settings of the 
        /// <see cref="ItemContainerStyle"/>.
        /// 
        /// To discard the overriding settings, call the 
        /// Hot style's Reset method.
        /// </remarks>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseItemContainerStyle Hot
        {
            get
            {
                return (BaseItemContainerStyle)GetProperty("Hot");
            }
            // Private so that Hot is only created in the constructor and is never replaced.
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
            Hot.Reset();
        }

        #endregion
    }
}
