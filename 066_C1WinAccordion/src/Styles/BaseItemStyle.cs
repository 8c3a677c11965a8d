using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Accordion.Localization;
using C1.Win.Themes;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// C1Accordion ItemStyle.
    /// </summary>
    public abstract class BaseItemStyle : StateElementBaseStyle
    {
        internal BaseItemStyle()
        {
        }
        /// <summary>
        /// Copies into the brush provider, creating it when BackColor has cleared it.
        /// </summary>
        internal void SetBackBrush(BackgroundBrushProvider bbp)
        {
            (BackBrushProvider ?? (BackBrushProvider = new BackgroundBrushProvider())).Copy(bbp);
        }
        /// <summary>
        /// Gets or sets the Color used to paint the background.
        /// </summary>
        [C1Description("Style.BackColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BackColor
        {
            // When a brush provider exists, the color comes from the brush. Otherwise the stored
            // or inherited value is read.
            get { return BackBrushProvider != null ? BackBrushProvider.BackColor : (Color)GetProperty("BackColor"); }
            set
            {
                // Setting a plain color removes the brush, so later reads return this value.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="BackColor"/> property should be persisted.</returns>
        protected bool ShouldSerializeBackColor()
        {
            return !IsDefaultProperty("BackColor");
        }

        /// <summary>
        /// Resets the <see cref="BackColor"/> property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            // A reset stores white, while an unset value falls back to SystemColors.Window and
            // BaseAccordionStyle sets Color.Empty.
            ResetProperty("BackColor", Color.White);
        }

        /// <summary>
        /// Gets or sets the Color used to draw the border around the element.
        /// </summary>
        [C1Description("Style.BorderColor")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color BorderColor
        {
            get { return (Color)GetProperty("BorderColor"); }
            set { SetProperty(value, "BorderColor"); }
        }

        /// <summary>
        /// Indicates whether the <see cref="BorderColor"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="BorderColor"/> property should be persisted.</returns>
        protected bool ShouldSerializeBorderColor()
        {
            return !IsDefaultProperty("BorderColor");
        }

        /// <summary>
        /// Resets the <see cref="BorderColor"/> property to its default value.
        /// </summary>
        protected void ResetBorderColor()
        {
            ResetProperty("BorderColor", Color.Black);
        }

        /// <summary>
        /// These fallbacks apply when no value is stored and no parent supplies one.
        /// </summary>
        protected override object OnGetUninitializedProperty(string name)
        {
            switch (name)
            {
                case "BackColor":
                    return SystemColors.Window;
                case "BorderColor":
                    return SystemColors.WindowFrame;
                default:
                    return base.OnGetUninitializedProperty(name);
            }
        }
    }
}
