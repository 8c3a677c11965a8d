using System.Drawing;
using System.ComponentModel;
using C1.Framework;
using C1.Win.Themes;
using C1.Win.Layout.Localization;


namespace C1.Win.Layout.Styles
{
    ///<summary>
    ///Contains display attributes which apply for all objects of the <see cref="C1DashboardLayout"/> class.
    ///</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CommonStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// Defaults set here must match the Reset values below, or IsDefaultProperty would report
        /// freshly built styles as changed.
        /// </summary>
        internal CommonStyle()
        {
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            BackColor = SystemColors.Control;
        }

        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            // Setting BackColor drops the provider, so one is made again when missing.
            (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }

        #region Properties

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
            // Must stay equal to the constructor default, Thickness.Empty.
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
            // Must stay equal to the constructor default, Thickness.Empty.
            ResetProperty("Margins", Thickness.Empty);
        }
        #endregion

        #region BackColor
        ///<summary>
        ///Gets or sets the <see cref="Color"/>
        ///used to paint the background.
        ///</summary>
        [C1Description("Style.BackColor", "Gets or sets the System.Drawing.Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A background brush takes precedence, so the stored colour is visible only when
                // no brush is set.
                if (BackBrushProvider != null) return BackBrushProvider.BackColor;
                return (Color)GetProperty("BackColor");
            }
            set
            {
                // Setting a plain colour drops the brush so that the getter then returns this
                // colour.
                BackBrushProvider = null;
                this.SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// This method is used by a designer to determine whether or not 
        /// the BackColor property should be persisted.
        /// </summary>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        /// <summary>
        /// This method is used by a designer to reset the BackColor property.
        /// </summary> 
        protected void ResetBackColor()
        {
            // Must stay equal to the constructor default, SystemColors.Control.
            ResetProperty("BackColor", SystemColors.Control);
        }
        #endregion

        #endregion
    }
}
