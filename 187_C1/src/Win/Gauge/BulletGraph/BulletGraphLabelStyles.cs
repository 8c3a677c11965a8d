using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides a style containing display attributes that determine the general appearance of the element on the screen.
    /// </summary>
    public class BulletGraphLabelStyles : BaseStyle
    {
        #region ** ctor

        /// <summary>
        /// Each sub-style is created once and exposed through a private setter, so callers edit it
        /// in place and never replace it.
        /// </summary>
        internal BulletGraphLabelStyles()
        {
            Caption = new BulletGraphCaptionStyle();
            Scale = new BulletGraphScaleLabelStyle();
            Value = new BulletGraphValueLabelStyle();
        }

        #endregion

        #region ** options

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the caption element on the screen.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("BulletGraphLabelStyles.Caption", " Gets style containing display attributes that determine the general appearance of the caption element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BulletGraphCaptionStyle Caption
        {
            get { return (BulletGraphCaptionStyle)GetProperty("Caption"); }
            private set { SetProperty(value, "Caption"); }
        }

        /// <summary>
        /// These members are found by name through reflection, so their names must stay exactly as
        /// they are.
        /// </summary>
        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeCaption()
        {
            // Saved only when some value in the sub-style differs from its default.
            return !Caption.IsDefault;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetCaption()
        {
            Caption.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the scale label element on the screen.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("BulletGraphLabelStyles.Scale", "Gets style containing display attributes that determine the general appearance of the scale label element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BulletGraphScaleLabelStyle Scale
        {
            get { return (BulletGraphScaleLabelStyle)GetProperty("Scale"); }
            private set { SetProperty(value, "Scale"); }
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeScale()
        {
            return !Scale.IsDefault;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetScale()
        {
            Scale.Reset();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance of the value label element on the screen.
        /// </summary>
        [C1.Win.Gauge.Localization.C1Description("BulletGraphLabelStyles.Value", "Gets style containing display attributes that determine the general appearance of the value label element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BulletGraphValueLabelStyle Value
        {
            get { return (BulletGraphValueLabelStyle)GetProperty("Value"); }
            private set { SetProperty(value, "Value"); }
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal bool ShouldSerializeValue()
        {
            return !Value.IsDefault;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal void ResetValue()
        {
            Value.Reset();
        }

        #endregion
    }
}
