using System.ComponentModel;
using C1.Framework;
using C1.Win.Accordion.Localization;

namespace C1.Win.Accordion.Styles
{
    /// <summary>
    /// The <see cref="ActiveAccordionPageHeaderStyle"/> class provides style to render header of the <see cref="C1AccordionPage"/> at the two predefined states.
    /// </summary>
    public class ActiveAccordionPageHeaderStyle : Themes.BaseC1FrameworkStyle
    {
        #region ctor

        /// <summary>
        /// Active headers have only default and hot looks; unlike AccordionPageHeaderStyle there is
        /// no disabled look.
        /// </summary>
        internal ActiveAccordionPageHeaderStyle()
        {
            Default = new BasePageHeaderStyle();
            Hot = new BasePageHeaderStyle();
        }

        #endregion

        #region Default

        /// <summary>
        /// Gets a <see cref="BasePageHeaderStyle"/> object that determines the default style of the element on the screen.
        /// </summary>
        [C1Description("Style.Default", "Gets style containing display attributes that determine the general appearance of element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageHeaderStyle Default
        {
            get => (BasePageHeaderStyle)GetProperty("Default");
            internal set => SetProperty(value, "Default");
        }
        /// <summary>
        /// Gets a value indicating whether the <see cref="Default"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to
        /// be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Default"/> property value is different from default value.</returns>
        protected bool ShouldSerializeDefault()
        {
            // Serialized only when the nested style has non-default values.
            return !Default.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Default"/> property to default value.
        /// </summary>
        protected void ResetDefault()
        {
            Default.Reset();
        }
        #endregion

        #region Hot

        /// <summary>
        /// Gets a <see cref="BasePageHeaderStyle"/> object that determines the style of the element on the screen when pointer is over the element.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BasePageHeaderStyle Hot
        {
            get => (BasePageHeaderStyle)GetProperty("Hot");
            internal set => SetProperty(value, "Hot");
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Hot"/> property value needs to be serialized.
        /// </summary>
        /// <remarks>
        /// This property is used at design time by the designer serializer to determine if the property value needs to be serialized.
        /// </remarks>
        /// <returns><b>true</b> if the <see cref="Hot"/> property value is different from default value.</returns>
        protected bool ShouldSerializeHot()
        {
            return !Hot.IsDefault;
        }

        /// <summary>
        /// Resets <see cref="Hot"/> property to default value.
        /// </summary>
        protected void ResetHot()
        {
            Hot.Reset();
        }
        #endregion

        /// <summary>
        /// Applies this style attributes to specified <see cref="Framework.Style"/>.
        /// </summary>
        /// <param name="dst">The <see cref="Framework.Style"/> to which style attributes will be applied.</param>
        /// <returns><b>true</b>if style attributes was successfully applied.</returns>
        public override bool ApplyToStyle(Framework.Style dst)
        {
            // Null dst returns false.
            if (dst == null)
                return false;

            // Base values are applied first; Default then writes dst and Hot writes dst.Hot,
            // overriding them.
            base.ApplyToStyle(dst);

            Default.ApplyToStyle(dst);
            Hot.ApplyToStyle(dst.Hot);
            return true;
        }
    }
}
