using System.ComponentModel;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// Style of the whole accordion control, holding padding, margins, border visibility and
    /// Default and Disabled states.
    /// </summary>
    public class AccordionStyle : BaseC1FrameworkStyle
    {
        // Constructor
        internal AccordionStyle()
        {
            // These initial values must match the defaults used by ResetPadding, ResetMargins and
            // ResetBorder.
            Padding = Thickness.Empty;
            Margins = Thickness.Empty;
            ShowBorder = true;
            Default = new BaseAccordionStyle();
            Disabled = new BaseAccordionStyle();
        }

        /// <summary>
        /// Writes the control's margins and padding into one target state before that state's
        /// colors are applied.
        /// </summary>
        private void BaseApplyToStyle(Framework.Style dst, BaseC1FrameworkStyle src)
        {
            // A missing Disabled style on the target is skipped without error.
            if (dst != null)
            {
                dst.Margins = Margins;
                dst.Padding = Padding;
                src.ApplyToStyle(dst);
            }
        }

        override public bool ApplyToStyle(Framework.Style dst)
        {
            if (dst == null)
                return false;

            base.ApplyToStyle(dst);
            BaseApplyToStyle(dst, Default);
            BaseApplyToStyle(dst.Disabled, Disabled);
            return true;
        }

        /// <summary>
        /// This copies the given brush settings into the existing brush provider rather than
        /// replacing it.
        /// </summary>
        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }
        /// <summary>
        /// Gets or sets the thickness of the padding between the element edges and its content.
        /// </summary>
        [C1Description("Style.Padding")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Padding
        {
            get { return (Thickness)GetProperty("Padding"); }
            set { SetProperty(value, "Padding"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Padding"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Padding"/> property should be persisted.</returns>
        protected bool ShouldSerializePadding()
        {
            return !IsDefaultProperty("Padding");
        }

        /// <summary>
        /// Resets the <see cref="Padding"/> property to its default value.
        /// </summary>
        protected void ResetPadding()
        {
            ResetProperty("Padding", Thickness.Empty);
        }

        /// <summary>
        /// Gets or sets the thickness of the margins around the element.
        /// </summary>
        [C1Description("Style.Margins")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Thickness Margins
        {
            get { return (Thickness)GetProperty("Margins"); }
            set { SetProperty(value, "Margins"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Margins"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Margins"/> property should be persisted.</returns>
        protected bool ShouldSerializeMargins()
        {
            return !IsDefaultProperty("Margins");
        }

        /// <summary>
        /// Resets the <see cref="Margins"/> property to its default value.
        /// </summary>
        protected void ResetMargins()
        {
            ResetProperty("Margins", Thickness.Empty);
        }

        /// <summary>
        /// Indicates whether the border around the element is shown or not.
        /// </summary>
        [C1Description("Style.ShowBorder")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowBorder
        {
            get { return (bool)GetProperty("ShowBorder"); }
            set { SetProperty(value, "ShowBorder"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="ShowBorder"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="ShowBorder"/> property should be persisted.</returns>
        protected bool ShouldSerializeBorder()
        {
            return !ShowBorder;
        }

        /// <summary>
        /// Resets the <see cref="ShowBorder"/> property to its default value.
        /// </summary>
        protected void ResetBorder()
        {
            ResetProperty("ShowBorder", true);
        }

        /// <summary>
        /// Gets style containing display attributes that determine the default appearance of element on the screen.
        /// </summary>
        [C1Description("Style.Default")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseAccordionStyle Default
        {
            get { return (BaseAccordionStyle)GetProperty("Default"); }
            internal set { SetProperty(value, "Default"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Default"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Default"/> property should be persisted.</returns>
        protected bool ShouldSerializeDefault()
        {
            return !Default.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Default"/> property to its default value.
        /// </summary>
        protected void ResetDefault()
        {
            Default.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of disabled element on the screen.
        /// </summary>
        [C1Description("Style.Disabled")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BaseAccordionStyle Disabled
        {
            get { return (BaseAccordionStyle)GetProperty("Disabled"); }
            internal set { SetProperty(value, "Disabled"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="Disabled"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Disabled"/> property should be persisted.</returns>
        protected bool ShouldSerializeDisabled()
        {
            return !Disabled.IsDefault;
        }

        /// <summary>
        /// Resets the <see cref="Disabled"/> property to its default value.
        /// </summary>
        protected void ResetDisabled()
        {
            Disabled.Reset();
        }
    }
}
